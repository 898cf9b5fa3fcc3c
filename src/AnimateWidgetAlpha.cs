/*
 * Every frame, sets each listed widget's alpha to alpha and the shadow widget's to shadowalpha,
 * keeping RGB, so animating these two fields fades them.
 */
using UnityEngine;

public class AnimateWidgetAlpha : GPBehavior
{
    public UIWidget[] widgets;
    public UIWidget shadowWidget;
    public float alpha = 1.0f;
    public float shadowalpha= 0.7f;

    private void Update()
    {
        for (int i = 0; i < widgets.Length; i++)
        {
            UIWidget widget = widgets[i];
            widget.color = new Color(widget.color.r, widget.color.g, widget.color.b, alpha);
        }

        shadowWidget.color = new Color(shadowWidget.color.r, shadowWidget.color.g, shadowWidget.color.b, shadowalpha);
    }
}
