/*
 * Picks the camera control class to use from saved settings and device sensors. Touch is chosen
 * when the player picked it or, with no saved choice, when DefaultToTouch says so. Otherwise the
 * order is the device-specific class for one device type, then rotation vector when a gyroscope is
 * present, else orientation.
 */
using System;
using ELMERIA;
using static ELMERIA.Config;

static class CameraControlSelector
{
    public static Type Select()
    {
        BoolOption cameraControlsSet = Config.GetBool("cameraControlsSet");
        BoolOption cameraControlsUseTouch = Config.GetBool("cameraControlsUseTouch");

        if (cameraControlsSet)
        {
            // A saved non-touch choice falls through to the sensor-based picks below.
            if (cameraControlsUseTouch)
            {
                return typeof(TouchCameraControl);
            }
        }
        else if (DefaultToTouch())
        {
            return typeof(TouchCameraControl);
        }

        switch (Device.Type)
        {
            case "SPH-D710":
                return typeof(GalaxyS2CameraControl);
        }

        if (HasGyro)
        {
            return typeof(GyroDroidRotationVectorCameraControl);
        }
        else
        {
            return typeof(GyroDroidOrientationCameraControl);
        }
    }

    public static bool HasGyro { get {
        var sensorInfo = Sensor.Get(Sensor.Type.Gyroscope);
        return sensorInfo != null && sensorInfo.available;
    }}

    public static bool DefaultToTouch()
    {
        switch (Device.Type)
        {
            case "SPH-D710":
                return true;
        }
        return !HasGyro;
    }
}
