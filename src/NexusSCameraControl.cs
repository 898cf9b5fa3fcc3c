/*
** For some reason, this device under certain circumstances (rare)
** reports orientation incorrectly.
*/
using UnityEngine;

class NexusSCameraControl : GyroDroidOrientationCameraControl
{
    protected override void UpdateCameraControl(ref Transform camera, ref Vector2 pitchYaw, bool released)
    {
        base.UpdateCameraControl(ref camera, ref pitchYaw, released);
        if (released && calibration.x > 180.0f)
        {
            calibration.x -= 360;
        }
    }
}
