/*
 * Lists the view elements for the division challenge view.
 */
using UnityEngine;

class SPDivisionChallengeView : View
{
    public static string[] view = new string[] {
        "Jumbotron Element",
        "SP Division Challenge Element"
    };
}
