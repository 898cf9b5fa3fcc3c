/*
 * Each frame after movement, keeps blobObject under this object at the fixed height offsetY,
 * copying only the x and z position.
 */
using UnityEngine;

public class ShadowBlob : MonoBehaviour {
  public GameObject blobObject;
  public float offsetY = 0.1f;

  void LateUpdate(){
    blobObject.transform.rotation =
        Quaternion.FromToRotation(Vector3.zero, Vector3.up);
    blobObject.transform.position = new Vector3(transform.position.x,
                                                offsetY,
                                                transform.position.z);
  }
}
