/*
 * Keeps one selected button per group and shows selection by tweening button backgrounds between
 * two colors.
 */
using UnityEngine;

class RadioButtonGroup : GPBehavior
{
	public RadioButton selectedButton;
	public Color onColor = Color.magenta;
	public Color offColor = Color.magenta;
	
	public void OnRadioButtonClick(RadioButton button)
	{
		// Clicking the selected button again does nothing, so it is never faded out.
		if (button == selectedButton)
		{
			return;
		}
		
		if (selectedButton != null)
		{
			// The previous button fades to offColor over 0.05 seconds before the new one fades to
			// onColor.
			TweenColor.Begin(selectedButton.background.gameObject, 0.05f, offColor);				
		}
        
        selectedButton = button; 
		TweenColor.Begin(selectedButton.background.gameObject, 0.05f, onColor);
	}
	
	public bool IsSelected(GameObject button)
	{
		return selectedButton != null && selectedButton.gameObject == button;
	}
}
