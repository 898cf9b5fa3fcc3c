/*
 * On destruction, releases this object's concrete type back to Coach.
 */
using UnityEngine;

public abstract class CoachedTarget : GPBehavior {
    void OnDestroy() {
        Coach.FreeTargetType(GetType());
    }
}
