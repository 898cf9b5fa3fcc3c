/*
 * Turns screen drags with mouse button 0 into camera pitch and yaw. Awake derives a sensitivity
 * from the configured digit and a ratio that evens out screen density. While the button is held,
 * each frame's drag grows a look offset within fixed limits. That offset is added to pitchYaw
 * while released and zeroed otherwise.
 */
using UnityEngine;
using static ELMERIA.Config;
using Config = ELMERIA.Config;

class TouchCameraControl : CameraControl
{
    private Vector2 look = Vector2.zero;
    private Vector3 lastMousePosition = Vector3.zero;
    private BoolOption touchPitchInvert;
    private IntOption sensitivityDigit;
    private FloatOption sensitivityBase;
    private FloatOption sensitivityPower;
    private FloatOption referenceDPI;
    private float sensitivity;
    private float dpiRatio = 1.0f;

    protected override void AwakeCameraControl()
    {
        touchPitchInvert = Config.GetBool("touchPitchInvert");
        sensitivityDigit = Config.GetInt("touchSensitivityDigit");
        sensitivityBase = Config.GetFloat("touchSensitivityBase");
        sensitivityPower = Config.GetFloat("touchSensitivityPower");
        referenceDPI = Config.GetFloat("referenceDPI");

        lowPassFilter = false;
        applyNoise = true;
        
        // Screen.dpi reports 0 when unknown, so 160 is used instead. For example, a reference of
        // 160 on a 320 dpi screen gives 0.5, halving the turn per pixel.
        var dpi = Screen.dpi;
        if (dpi == 0f)
        {
            dpi = 160f;
        }
        
        dpiRatio = referenceDPI / dpi;
        
        // Sensitivity equals base·(digit/5)^power. Digit 5 gives the base value, and digit 10 with
        // power 2 gives four times it.
        float normalize = Mathf.Pow(5.0f, sensitivityPower);
        float power = Mathf.Pow(sensitivityDigit, sensitivityPower);

        sensitivity = (sensitivityBase / normalize) * power;
    }

    protected override void UpdateCameraControl(ref Transform camera, ref Vector2 pitchYaw, bool released)
    {
        if (Input.GetMouseButtonDown(0))
        {
            lastMousePosition = Input.mousePosition;
        }

        if (Input.GetMouseButton(0))
        {
            var delta = Input.mousePosition - lastMousePosition;
            var l = look;

            // The delta is per frame, so it is scaled by a fixed 1/30 s frame (Unity's default mobile
            // rate) rather than the frame time: the same drag turns the same at any frame rate.
            float t = sensitivity * (1.0f / 30.0f) * dpiRatio;
            l.y += delta.x * t;

            if (touchPitchInvert)
            {
                l.x += delta.y * t;
            }
            else
            {
                l.x -= delta.y * t;
            }

            // An axis whose new value would pass 35 (pitch) or 25 (yaw) keeps its old value
            // instead of clamping. For example, pitch 34 plus 2 stays 34.
            if (Mathf.Abs(l.x) < 35)
            {
                look.x = l.x;
            }
            if (Mathf.Abs(l.y) < 25)
            {
                look.y = l.y;
            }
            lastMousePosition = Input.mousePosition;
        }

        /*
        ** Look is a delta operation which then combines with
        ** the existing two.
        */
        if (released)
        {
            pitchYaw += look;
        }
        else
        {
            look = Vector2.zero;
        }
    }
}
