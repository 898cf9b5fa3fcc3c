/*
 * A filter button that, when activated, waits until ViewManager is idle and then replaces the
 * current view with the element list for its filter.
 */
using System;
using System.Collections;
using UnityEngine;

class AchievementsFilterButton : GPBehavior
{
    private IEnumerator ReplaceWithView( string[] view )
    {
        // Replacing the view while ViewManager is busy is avoided by waiting each frame in a loop
        // until it reports idle.
        while( ViewManager.IsBusy() )
        {
            yield return ViewManager.WaitForIdle();
        }
        ViewManager.Replace( view );
    }
    
    public AchievementsView.FilterType filter;

    private void OnActivate(bool isActive)
    {
        if (isActive)
        {
            StartCoroutine(ReplaceWithView( AchievementsView.GetFilterView(filter)));
        }
    }
}
