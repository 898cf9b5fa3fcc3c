/*
 * Keeps a label and its shadow copy showing identical text.
 */
using UnityEngine;

class ShadowedLabel : GPBehavior
{
    public UILabel label;
    public UILabel shadow;
	
	public void SetText(string text)
	{
		label.text = text;
		shadow.text = text;
	}
}
