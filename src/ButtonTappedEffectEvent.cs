/*
 * On click, fires a Tapped effect event on the game camera, tagged with effectTag.
 */
using UnityEngine;

public class ButtonTappedEffectEvent : GPBehavior {
   public string effectTag = "Button";

   private void OnClick() {
      EffectsConduit.TriggerEvent(Broker.GameCamera, EffectEvent.Type.Tapped, effectTag);
   }
}
