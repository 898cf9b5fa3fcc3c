/*
 * Lets a drag pan the map across a bounded area, while movement in x also turns its heading. Awake
 * reads pan and rotate speeds from config and keeps the starting local position that Recenter
 * animates back to over one second. OnExternalDrag feeds drags from other objects into the same
 * OnDrag.
 */
using UnityEngine;

public class MapControl : GPBehavior
{
  ELMERIA.Config.FloatOption panSpeed;
  ELMERIA.Config.FloatOption rotateSpeed;
  /// <summary>
  /// OnDrag offsets these bounds by the collider centre, e.g. max x 42 with centre x 2 lets x reach
  /// 40.
  /// </summary>
  Vector3 minPosition = new Vector3(-42.0f, 0.0f, -30.0f);
  Vector3 maxPosition = new Vector3(42.0f, 0.0f, 42.0f);
  BoxCollider boxCollider;
  Transform cachedTransform;
  Vector3 defaultPosition;
  
  
  
  void Awake()
  {
    panSpeed = ELMERIA.Config.GetFloat("mapPanSpeed");
    rotateSpeed = ELMERIA.Config.GetFloat("mapRotateSpeed");
    boxCollider = (collider as BoxCollider);
    cachedTransform = transform;
    defaultPosition = cachedTransform.localPosition;
  }
  
  public void Recenter()
  {
    AnimateTo.Target(gameObject, defaultPosition, Quaternion.identity, 1.0f, 
                     0.0f, "AnimateTo", null, 1.0f, false);
  }
   
  public void OnExternalDrag(GameObject obj, Vector2 delta)
  {
    // Set before forwarding, so this touch's click notification depends on how far it moved.
    UICamera.currentTouch.clickNotification = 
        UICamera.ClickNotification.BasedOnDelta;
    OnDrag(delta);
  }
  
	void OnDrag(Vector2 delta)
	{
		// Scales the drag by frame time, e.g. a delta of (10, 0) over 0.02 seconds with pan speed
		// 5 moves x by 1.
		Vector2 deltaTime = delta * Time.deltaTime;
		Vector3 position = cachedTransform.position;
		Vector3 newPosition = position;
		newPosition.z += deltaTime.y * (float)panSpeed;
		newPosition.x += deltaTime.x * (float)panSpeed;
		// Each axis is checked on its own: an out-of-bounds axis keeps its old value while the
		// other may still move.
		if (newPosition.z > maxPosition.z - boxCollider.center.z ||
		    newPosition.z < minPosition.z - boxCollider.center.z)
		{
			newPosition.z = position.z;
		}
		if (newPosition.x > maxPosition.x - boxCollider.center.x ||
		    newPosition.x < minPosition.x - boxCollider.center.x)
		{
			newPosition.x = position.x;
		}
		else
		{
			Quaternion rotation = transform.rotation;
			// Turns the heading about the vertical axis while x is moving, and skips it when x is
			// clamped; the speed is half the turn in radians per unit of drag.
			rotation = Quaternion.AngleAxis(2.0f * deltaTime.x * (float)rotateSpeed * Mathf.Rad2Deg, Vector3.up) * rotation;
			transform.rotation = rotation;
		}
		transform.position = newPosition;
	}
}
