/*
 * Sets the map zoom to its configured level when clicked, and stays disabled while that level is
 * current by listening for zoom changes.
 */
using UnityEngine;

class SPMapZoomButton : GPBehavior
{
    public int zoom;

    void Awake()
    {
        SPMapLogic.onZoomChanged += OnZoomChanged;
        OnZoomChanged();
    }

    void OnDestroy()
    {
        SPMapLogic.onZoomChanged -= OnZoomChanged;
    }

    void OnClick()
    {
        SPMapLogic.Zoom = zoom;
    }

    void OnZoomChanged()
    {
        UIButton button = GetComponent<UIButton>();
        button.isEnabled = SPMapLogic.Zoom != zoom;
    }
}
