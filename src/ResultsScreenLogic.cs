/*
 * Declares the two screen elements for the results step, which is always valid.
 */
using UnityEngine;

class ResultsScreenLogic : GPBehavior
{
    public static string[] screen = new string[] {
        "Team Background Screen",
        "Results Screen"
    };

    public static bool IsValid(ref bool wait)
    {
        return true;
    }
}
