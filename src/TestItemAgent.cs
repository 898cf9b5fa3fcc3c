/*
 * Dispatches a one-item JSON result, looks the item up by its id, then removes it from the item
 * agent.
 */
using UnityEngine;

internal class TestItemAgent : GPBehavior {
   private void Start() {
      string jsonText = "{\"items\":[{\"id\":1000001, \"display_name\":\"test\", \"cost_coins\":10, \"parameters\":{\"speed\":1, \"force\":1.5}, \"type\":\"Custom\"}]}";
      
      WebAgent.DispatchExplicitResults(jsonText);
      Item firstItem = ItemAgent.GetItemById(1000001);
      
      ItemAgent.RemoveItem(1000001);
   }
}
