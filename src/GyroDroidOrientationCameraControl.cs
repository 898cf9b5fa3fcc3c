/*
 * Turns the Android orientation sensor's rotation into camera pitch and yaw. Enabling reads the
 * filter options, clears SensorHelper's filters and starts the sensor. Each engaged frame,
 * UpdateSensors converts the calibrated rotation to two angles and runs each through a
 * second-order low-pass filter. The filter history lives in static arrays shared by every
 * instance, and UpdateCameraControl copies out the newest outputs.
 */
using static ELMERIA.Config;
using Config = ELMERIA.Config;
using UnityEngine;

/*
** GyroDroid Specific Code
**
** This uses the Android Orientation Sensor
** plus biquad low pass filtering.
*/
class GyroDroidOrientationCameraControl : CameraControl
{
    private static float[] phi_in = new float[3];
    private static float[] phi_out = new float[3];
    private static float[] theta_in = new float[3];
    private static float[] theta_out = new float[3];

    private FloatOption filterResonance;
    private FloatOption filterCutoff;

    protected override void OnEnableCameraControl()
    {
        filterResonance = Config.GetFloat("biquadFilterResonance");
        filterCutoff = Config.GetFloat("biquadFilterCutoff");
        
        SensorHelper.orientationXFilter = null;
        SensorHelper.accFilter = null;
        
        // The base flag is off because the angles are filtered here instead.
        lowPassFilter = false;
        SensorHelper.ActivateRotation(Sensor.Type.Orientation);
    }

    protected override void OnDisableCameraControl()
    {
        SensorHelper.DeactivateRotation();
    }

    /// <summary>
    /// While not engaged the current orientation becomes the calibration; engaged, the filtered
    /// angles away from it turn the camera: phi, about x, as pitch and theta, about y, as yaw
    /// within the yaw limit.
    /// </summary>
    protected override void UpdateCameraControl(ref Transform camera, ref Vector2 pitchYaw, bool released)
    {
        if (!released)
        {
            calibration = Quaternion.Inverse(SensorHelper.rotation);
            return;
        }
        UpdateSensors();
        pitchYaw.x = phi_out[0];
        pitchYaw.y = Mathf.Clamp(theta_out[0], -yawLimit, yawLimit);
    }

    private void UpdateSensors()
    {
        Quaternion q = SensorHelper.rotation;

        // The calibration holds the inverse of the last rotation seen before engagement, so c is
        // the turn made since then.
        Quaternion c = calibration * q;

        float phi_k = Mathf.Atan2(2.0f * (c.y * c.z + c.w * c.x), c.w*c.w - c.x*c.x - c.y*c.y + c.z*c.z) * Mathf.Rad2Deg;
        float theta_k = Mathf.Asin(-2.0f * (c.x * c.z - c.w * c.y)) * Mathf.Rad2Deg;

        // Coefficients are recomputed each frame from the frame rate, so the cutoff stays in Hz as
        // the rate changes. For example, a cutoff of 2 at 60 fps gives K = 1/tan(0.105) ≈ 9.5.
        float Fs = 1.0f / Time.deltaTime;
        float Wc = Mathf.PI * (float)filterCutoff;
        float K = 1.0f / Mathf.Tan(Wc / Fs);
        float Q = (float)filterResonance;
        float denom = 1.0f / (1.0f + Q * K + K * K);

        //
        // Biquad filter
        //
        float n0 = denom;
        float n1 = 2.0f * denom;
        float n2 = denom;
        // The numerator taps sum to 4·denom, and 1 + d1 + d2 also equals 4·denom, so a steady
        // angle passes through at gain 1.
        float d1 = 2.0f * (1.0f - K * K) * denom;
        float d2 = (1.0f - Q * K + K * K) * denom;

        // Index 0 is the newest sample; each history shifts back one step before the new value
        // goes in.
        phi_in[2] = phi_in[1];
        phi_in[1] = phi_in[0];
        phi_in[0] = phi_k;

        phi_out[2] = phi_out[1];
        phi_out[1] = phi_out[0];
        phi_out[0] = n0 * phi_k + n1 * phi_in[1] + n2 * phi_in[2] - d1 * phi_out[1] - d2 * phi_out[2];

        theta_in[2] = theta_in[1];
        theta_in[1] = theta_in[0];
        theta_in[0] = theta_k;

        theta_out[2] = theta_out[1];
        theta_out[1] = theta_out[0];
        theta_out[0] = n0 * theta_k + n1 * theta_in[1] + n2 * theta_in[2] - d1 * theta_out[1] - d2 * theta_out[2];
    }
}
