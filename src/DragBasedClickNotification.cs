/*
 * Dragging makes the current touch decide clicks by its delta.
 */
using UnityEngine;


class DragBasedClickNotification : GPBehavior {
	public DragBasedClickNotification() {}


	void OnDrag(Vector2 delta) {
		UICamera.currentTouch.clickNotification = UICamera.ClickNotification.BasedOnDelta;
	}
}
