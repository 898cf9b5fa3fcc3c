using UnityEngine;


[ExecuteInEditMode]
[AddComponentMenu("Talrora/UI/Attach to Screen Edge")]

class AttachToScreenEdge : GPBehavior {
	public enum Edge { Left, Right }

	public Edge edge;
	public float offset;


	public AttachToScreenEdge() {}


	void Awake() {
		var myTransform = transform;
		// We can assume that we're always dealing with a camera as a parent.
		// The width of the camera's view frustum depends on the screen height.
		var pos = myTransform.localPosition;
		// Half the view width in units for a 1024-unit-tall view. Example: 2048x1536 gives
		// 1024/1536*2048/2 = 682.67, minus offset.
		pos.x = 1024f / Screen.height * Screen.width / 2f - offset;

		if (edge == Edge.Left) {
			pos.x = -pos.x;
		}

		// Assigning only on change avoids touching the transform every Awake in edit mode.
		if (myTransform.localPosition != pos) {
			myTransform.localPosition = pos;
		}
	}
}
