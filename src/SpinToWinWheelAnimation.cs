/// <summary>
/// Spins the prize wheel, easing its velocity (degrees per second) toward targetVelocity.
/// </summary>
internal class SpinToWinWheelAnimation : GPBehavior {
   public float velocity;
   public float targetVelocity;

   public void ResetAngles() {
      transform.localRotation = UnityEngine.Quaternion.identity;
   }

   private void Update() {
      velocity = UnityEngine.Mathf.Lerp(velocity, targetVelocity, UnityEngine.Time.deltaTime);
      transform.Rotate(0, velocity * UnityEngine.Time.deltaTime, 0);
   }
}
