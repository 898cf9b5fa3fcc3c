using UnityEngine;

/// <summary>
/// This component is intended to be added to views and notifies the ViewLayerManager when the panel and all panel children are visible or hidden. Its implementation is a little hacky and makes several assumptions based on the current view structure. Don't expect it to find all possible child panels unless it's added in a limited way to top level compositional views.
/// </summary>
class RequiresViewLayer : GPBehavior
{
    /// <summary>
    /// Layers captured on enable, so disable releases exactly the same set even if children change.
    /// </summary>
    int[] layerReferences;

    private void OnEnable()
    {
        // gather referenced layers
        UIPanel[] children = GetComponentsInChildren<UIPanel>();
        layerReferences = new int[children.Length];
        for (int i = 0; i < layerReferences.Length; i++)
        {
            layerReferences[i] = (children[i]).gameObject.layer;
            ViewLayerManager.NotifyVisible(layerReferences[i]);
        }
        ViewLayerManager.NotifyVisible(gameObject.layer);
    }
    private void OnDisable()
    { 
        for (int i = 0; i < layerReferences.Length; i++)
        {
            ViewLayerManager.NotifyHidden(layerReferences[i]);
        }
        ViewLayerManager.NotifyHidden(gameObject.layer);
    }
}
