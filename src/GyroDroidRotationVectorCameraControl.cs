/*
 * Camera control on the Android rotation vector sensor. It starts that sensor with the base
 * low-pass flag on, hands each frame's rotation to the base ComputePitchAndYaw, and stops the
 * sensor when disabled.
 */
using UnityEngine;

/*
** GyroDroid Specific Code
**
** This will use the Android Rotation Vector Sensor.
*/
class GyroDroidRotationVectorCameraControl : CameraControl
{
    protected override void OnEnableCameraControl()
    {
        SensorHelper.ActivateRotation(Sensor.Type.RotationVector);
        lowPassFilter = true;
    }

    protected override void OnDisableCameraControl()
    {
        SensorHelper.DeactivateRotation();
    }

    protected override void UpdateCameraControl(ref Transform camera, ref Vector2 pitchYaw, bool released)
    {
        var rotation = SensorHelper.rotation;
        ComputePitchAndYaw(rotation, ref pitchYaw, released);
    }
}
