/*
 * Finds the MapControl under MapLogic's instance on Awake and recenters it on click.
 */
using UnityEngine;

class MPRecenterMapButton : GPBehavior {
  MapControl control;
  
  void Awake() {
    control = MapLogic.instance.GetComponentInChildren<MapControl>();
  }
  
  void OnClick() {
    control.Recenter();
  }
}
