/*
 * Switches the game into single-player mode on click, without any alert or connection check.
 */
using UnityEngine;

class SPButton : GPBehavior {
    public void OnClick() {
        GameMode.TransitionToSP();
    }
}
