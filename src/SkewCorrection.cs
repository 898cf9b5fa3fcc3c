/*
 * Each frame, sets this object's local y to cancel the UI camera's skew, using the first camera
 * that renders its layer: y is minus the sum of the parent's and its own local x, times the
 * projection's m10.
 */
using UnityEngine;

[ExecuteInEditMode]
public class SkewCorrection : MonoBehaviour {
	private Camera uiCamera;
   
   private void FindCamera() {   
      Object[] cameraObjs = Object.FindObjectsOfType(typeof(Camera));
      foreach (Camera camera in cameraObjs) {
         if ((camera.cullingMask & 1 << gameObject.layer) != 0) {
            uiCamera = camera;
            break;
         }
      }
   }
   
   private void Awake() {
      FindCamera();
      Update();
   }
   
	private void Update() {
      Vector3 toCorrect = transform.localPosition;

     // Only ever need to move up or down.
     toCorrect.y = -(transform.parent.localPosition.x + toCorrect.x) * uiCamera.projectionMatrix.m10;
     transform.localPosition = toCorrect;
   }
}
