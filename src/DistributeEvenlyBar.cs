/*
 * Spreads the children across the screen width in equal columns, placing each child's local x at
 * its column's center and zeroing y and z.
 */
using UnityEngine;

[ExecuteInEditMode]
internal class DistributeEvenlyBar : GPBehavior {
	private void Awake() {
		Transform transform = base.transform;
		int numChildren = transform.GetChildCount();
		// Width in units where the screen height is 1024; e.g. a 1920x1080 screen gives about
		// 1820.4.
		float virtualWidth = 1024f / Screen.height * Screen.width;
		
		float columnWidth = virtualWidth / numChildren;
		float halfColumnWidth = columnWidth / 2;
		
		for (int i = 0; i < numChildren; i++) {
			Vector3 position = Vector3.zero;

			position.x = halfColumnWidth + (columnWidth * i);
			Transform child = transform.GetChild(i);
         if (child.localPosition != position) {
			   child.localPosition = position;
         }
		}

	}
}
