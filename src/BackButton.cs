/*
 * Clicking this object calls ViewManager.Pop, with no other checks.
 */
using UnityEngine;


class BackButton : GPBehavior {
	public BackButton() {}

	void OnClick() {
		ViewManager.Pop();
	}
}
