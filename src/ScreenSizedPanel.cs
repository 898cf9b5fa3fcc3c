using UnityEngine;

[RequireComponent(typeof(UIPanel))]
class ScreenSizedPanel : GPBehavior
{
	void Start()
	{
		// HACK: NGUI is supposed to do this for us, but it currently doesn't take the side panel into account!  So do it manually.
		UIRoot root = NGUITools.FindInParents<UIRoot>(gameObject);
		UIPanel panel = GetComponent<UIPanel>();
		Vector4 clipRange = panel.clipRange;
		// Width keeps the screen's aspect at the root's fixed height, e.g. 768 / 1536 * 2048 =
		// 1024.
		clipRange.z = ((float)root.manualHeight / (float)Screen.height) * Screen.width;
		clipRange.w = root.manualHeight;
		panel.clipRange = clipRange;
	}
}
