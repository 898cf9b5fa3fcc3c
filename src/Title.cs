/*
 * Lets any code set the title text through a static property that updates one shared label and its
 * shadow together.
 */
using UnityEngine;

class Title : GPBehavior
{
    public UILabel label;
    public UILabel shadow;
	
	private static UILabel _label = null;
	private static UILabel _shadow;
	private static Transform cachedTransform;
	
	private void Awake()
	{
		_label = label;
		_shadow = shadow;
		cachedTransform = transform;
		_label.maxLineCount = 1;
		_shadow.maxLineCount = 1;
	}
	
	public static string Text
	{
		set
		{
			if(_label.text == value)
			{
				return;
			}
			_label.text = value;
			_shadow.text = value;
			// Width 0 measures unwrapped text; 620 wide caps at 500, 300 stays 0.
			_label.lineWidth = _shadow.lineWidth = 0;
			Bounds bounds = NGUIMath.CalculateRelativeWidgetBounds(cachedTransform);
			_label.lineWidth = bounds.size.x > 500 ? 500 : 0;
			_shadow.lineWidth = _label.lineWidth;
        }
	}
}
