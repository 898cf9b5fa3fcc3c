/*
 * Each frame sets the rotation to the inverse of the game camera's rotation, then rotates it by a
 * fixed Euler offset.
 */
using UnityEngine;

class PinBillboard : GPBehavior {
	
	private static Transform ourTransform = null;
	private static Transform cameraTransform = null;
	private static Vector3 fixup = new Vector3(90, 180, 180);

	void Awake ()
	{
		ourTransform = transform;
		cameraTransform = Broker.GameCamera.transform;
	}
	
	void Update ()
	{
		ourTransform.rotation = Quaternion.Inverse(cameraTransform.rotation);
		ourTransform.Rotate(fixup);
	}
}
