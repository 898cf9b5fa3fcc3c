using UnityEngine;

/// <summary>
/// Viewport camera positions the camera so that its centers on the transparent hole in the scene.
/// </summary>

[ExecuteInEditMode]
[RequireComponent(typeof(Camera))]
[AddComponentMenu("NGUI/UI/Viewport Camera")]
public class UIViewport : MonoBehaviour
{
	public Camera sourceCamera;
	public Transform topLeft;
	public Transform bottomRight;
	public float fullSize = 1f;

	Camera mCam;

	void Start ()
	{
		mCam = camera;
		if (sourceCamera == null) sourceCamera = Camera.main;
	}

	void LateUpdate ()
	{
		if (topLeft != null && bottomRight != null)
		{
			var v0 = sourceCamera.WorldToScreenPoint(topLeft.position);
			var v1 = sourceCamera.WorldToScreenPoint(bottomRight.position);

			// Screen corners become a normalized viewport rect. Screen y grows upward, so the
			// bottom comes from bottomRight and the height is v0.y minus v1.y.
			var rect = new Rect(v0.x / Screen.width,
				v1.y / Screen.height,
				(v1.x - v0.x) / Screen.width,
				(v0.y - v1.y) / Screen.height);

			// Adjust the camera's size to cover the region
			var size = fullSize * rect.height;

			// Update the rect and size
			if (rect != mCam.rect) mCam.rect = rect;
			// With fullSize 1 and a hole covering half the screen height, the orthographic size
			// becomes 0.5.
			if (mCam.orthographicSize != size) mCam.orthographicSize = size;
		}
	}
}
