/*
 * Switches off its GameObject and every child as soon as it wakes.
 */
using UnityEngine;

internal class DeactivateInPlayMode : MonoBehaviour {
   public DeactivateInPlayMode() {}
   private void Awake() {
      gameObject.SetActiveRecursively(false);
   }
}
