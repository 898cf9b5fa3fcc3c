/*
 * Persists across scene loads and hands each OnGUI pass to ELMERIA.Assert.OnGUI.
 */
using UnityEngine;

class AssertProxy : GPBehavior
{
	public Font font = null;
	public Texture2D titleBackground = null;
	public Texture2D bodyBackground = null;

	void Awake() { DontDestroyOnLoad(this); }
	void OnGUI()
	{
		ELMERIA.Assert.OnGUI();
	}
}
