/*
 * Fades the shadow as the pin rises. It starts transparent on enable.
 */
using UnityEngine;

public class PinShadow : GPBehavior
{
	public Transform pin;
	
	Material material;
	Color alphaColor;
	float maximumPinHeight = 20;

	void Awake ()
	{
		material = renderer.material;
		alphaColor = new Color();
	}
	
	void OnEnable ()
	{
		alphaColor.a = 0.0f;
		material.color = alphaColor;
	}
	
	void LateUpdate ()
	{
		float pinHeight = Mathf.Clamp(pin.position.y, 0, maximumPinHeight);
		// A pin height of 5 gives 1 - 5/20 = 0.75.
		alphaColor.a = 1 - (pinHeight / maximumPinHeight);
		material.color = alphaColor;
	}
}
