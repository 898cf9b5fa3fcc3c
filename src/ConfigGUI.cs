/*
 * Keeps this component across scene loads when the config menu is enabled, otherwise removes it,
 * and forwards each OnGUI pass to Config.
 */
using ELMERIA;
using UnityEngine;

class ConfigGUI : GPBehavior
{
	public Font font;
	public Texture2D crumbBackground;
	public Texture2D captionBackground;

	void Start()
	{
		if (ELMERIA.Config.IsGUIEnabled()) {
			DontDestroyOnLoad(this);
		}
		else {
			Destroy(this);
		}
	}

	void OnGUI()
	{
		ELMERIA.Config.OnGUIProxy();
	}
}
