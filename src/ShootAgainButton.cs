/*
 * Pauses the results flow and pops the results view; once popped, it resets and restarts the
 * shooting game.
 */
using UnityEngine;

class ShootAgainButton : GPBehavior
{
    private void OnClick()
    {
        ScreenFlow.Pause();
        ViewManager.Pop("ResultsView", true, OnResultsPopped);
    }

    private void OnResultsPopped()
    {
        ShootingGame.Instance.Reset();
        ShootingGame.Instance.StartGame();
    }
}
