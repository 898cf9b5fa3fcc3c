/*
 * Removes its own object at start while the tutorial is visible.
 */
using UnityEngine;

class SPDestroyInTutorial : GPBehavior
{
    void Start()
    {
        if (SPTutorialLogic.IsVisible)
        {
            Destroy(gameObject);
        }
    }
}
