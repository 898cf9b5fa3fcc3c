/// <summary>
/// Turns horizontal drags into wheel velocity, with a leftward drag raising it. Backward spin does
/// not build up and decays over time; once velocity passes 120, the trigger deactivates itself,
/// sets the wheel's target velocity to 800, and raises onTrigger and a Spun effect.
/// </summary>
internal class SpinToWinSpinWheelTrigger : GPBehavior {
   public SpinToWinWheelAnimation wheel;
   public System.Action onTrigger;

   private void OnDrag(UnityEngine.Vector2 delta) {
      if (enabled) {
         if (wheel.velocity < 0 && delta.x > 0) {
            wheel.velocity = 0;
         }

         wheel.velocity -= delta.x;
         if (wheel.velocity < 0) {
            wheel.velocity -= wheel.velocity * 0.5f * UnityEngine.Time.deltaTime;
         } else if (wheel.velocity > 120) {
            gameObject.active = false;
            wheel.targetVelocity = 800;
            if (onTrigger != null) {
               onTrigger();
            }
            
            EffectsConduit.TriggerEvent(Broker.GameCamera, EffectEvent.Type.Spun);
         }
      }
   }
}
