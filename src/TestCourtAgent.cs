/*
 * Dispatches the same one-court JSON twice and looks up court 1 after each, exercising the court
 * agent on a repeated record.
 */
using UnityEngine;

internal class TestCourtAgent : GPBehavior {
   private void Start() {
      string jsonText = "{\"court\":{\"id\":1, \"name\":\"test\", \"royal_level\":1, \"center\":{\"x\":-118, \"y\":34.0517}, \"extents\":{\"x\":0.01633, \"y\":0.007199}}}";
      
      WebAgent.DispatchExplicitResults(jsonText);
      Court firstCourt = CourtAgent.GetCourtById(1);

      WebAgent.DispatchExplicitResults(jsonText);
      Court course = CourtAgent.GetCourtById(1);
   }
}
