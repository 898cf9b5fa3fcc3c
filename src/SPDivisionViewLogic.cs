/*
 * After the intro, pushes an empty jumbotron view and runs a ScreenFlow over the challenge and
 * locked screens; only one of the two is valid for the division stored in the shared static
 * spDivision.
 */
using UnityEngine;
using System;

class SPDivisionViewLogic : GPBehavior
{
    public ScreenFlow flow;
    public static SPDivision spDivision = null;

    private Type[] sequence = new Type[] {
        typeof(SPDivisionChallengeScreen),
        typeof(SPDivisionLockedScreen)
    };


    void OnIntroFinished()
    {
        ViewManager.Tag("Jumbotron");
        ViewManager.Push(new string[0], true);
        ViewManager.Tag("JumbotronScreen");

        ScreenFlow flow = gameObject.AddComponent<ScreenFlow>();
        flow.sequence = sequence;
        ScreenFlow.Start();
    }
}
