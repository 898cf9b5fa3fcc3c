/*
 * Tints a control item's background to show whether it is selected.
 */
using UnityEngine;

public class ControlsItem : GPBehavior
{
    public GameObject background;

    public Color unselectedColor = Color.white;
    public Color selectedColor = Color.white;

    public void SetSelected(bool selected)
    {
        // The background object must carry a UISlicedSprite. Both colours default to white, so the
        // tint only changes once they are set.
        background.GetComponent<UISlicedSprite>().color = selected ? selectedColor : unselectedColor;
    }
}
