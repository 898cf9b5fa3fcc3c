/*
 * Orientation camera control for one device type. After the base update, while released, a
 * calibration.x above 180 is lowered by 360.
 */
using UnityEngine;

class GalaxyS2CameraControl : GyroDroidOrientationCameraControl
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
