/*
 * Lists the view elements shown together for the results view.
 */
using UnityEngine;

class ResultsView : View
{
    public static string[] view = new string[] {
        "Jumbotron Element",
        "Results Element"
    };
}
