using UnityEngine;

[ExecuteInEditMode]
public class SkewedCamera : MonoBehaviour {
   public float skewDegreesY = 16;
   
   // On enable we want the skew matrix applied right away.
   private void OnEnable() {
      OnPreCull();
   }

   private void OnPreCull() {
      // Full scale ndc skew matrix.
      Matrix4x4 skew = Matrix4x4.identity;
      // Tangent of the skew angle scaled by aspect, placed so y shears with x.
      skew.m10 = Mathf.Tan(skewDegreesY * camera.aspect * Mathf.Deg2Rad); // Scale this by the aspect ratio.
      
      // Pre-multipy the projection matrix with the skewing matrix.
      camera.ResetProjectionMatrix();
      // The skew is applied after the projection, in clip space.
      camera.projectionMatrix = skew * camera.projectionMatrix;

      // Transmit scaled skew down to the fragment shader.
      Matrix4x4 scaledSkew = Matrix4x4.identity;
      scaledSkew.m10 = skew.m10 * camera.projectionMatrix.m00;  // Don't know why this is scaled by this value. Gotten by trial and error.
      // Shaders read the scaled skew as _SkewMatrix.
      Shader.SetGlobalMatrix("_SkewMatrix", scaledSkew);
   }
   
   // On disable restore the projection matrix just to be safe.
   private void OnDisable() {
      camera.ResetProjectionMatrix();
   }
}
