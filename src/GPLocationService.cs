/*
 * Wraps Unity's Input.location in one scene component whose state is reached through static
 * members. Awake records the instance and reads timeout, accuracy and distance threshold from
 * config, so it must run before StartService or UpdateLocation. StartService moves status from
 * None to Initializing and starts MonitorStatus, which settles it; each change raises
 * onStatusChanged. A fix is dropped unless forced or moved at least the threshold, then goes to
 * onLocationChanged, or onBackgroundLocationChanged while an explicit location holds focus.
 */
using System.Collections;
using UnityEngine;
using System.Diagnostics;

using Debug = UnityEngine.Debug;

public class GPLocationService : GPBehavior
{
    private static float EarthRadius = 6367000;
    private static GPLocationService instance = null;
    private static Status _status = Status.None;
    /// <summary>
    /// lastLocation is what Location reports, explicit or tracked; realLocation is the last device
    /// fix that passed the threshold; both are (longitude, latitude) in degrees.
    /// </summary>
    private static Vector2 lastLocation = Vector2.zero;
    private static Vector2 realLocation = Vector2.zero;
    private static bool focusIsExplicit = false;

    public static Vector2 editorLocation = new Vector2 ( -118.44709f,34.060764f);

    public delegate void OnStatusChanged(Status oldStatus, Status newStatus);
    public delegate void OnLocationChanged(Vector2 location);
    public delegate void OnBackgroundLocationChanged(Vector2 location);

    public static event OnStatusChanged onStatusChanged;
    public static event OnLocationChanged onLocationChanged;
    public static event OnBackgroundLocationChanged onBackgroundLocationChanged;

    public static ELMERIA.Config.FloatOption desiredAccuracyInMeters;
    static ELMERIA.Config.FloatOption distanceChangeThreshold;
    /// <summary>
    /// Kept squared to compare with ApproxDistanceSquared without a square root; e.g. a 50 m
    /// threshold is stored as 2500.
    /// </summary>
    static float distanceChangeThresholdSquared;
    ELMERIA.Config.FloatOption timeout;

    public static void StartService(bool forceNotification = false)
    {
        // instance is null until a component's Awake runs, so calling earlier throws.
        instance.InstanceStartService(forceNotification);
    }

    public static void StopService()
    {
        // Returning to None lets a later StartService start the device service and monitor again.
        Input.location.Stop();
        status = Status.None;
        lastLocation = Vector2.zero;
        realLocation = Vector2.zero;
    }

    public enum Status
    {
        None,
        Stopped,
        Initializing,
        Running,
        Timeout,
        Failed,
        Refused,
    }

    public static Status status
    {
        get { return _status; }

        private set
        {
            if(_status != value)
            {
                Status oldStatus = _status;
                _status = value;
                if(onStatusChanged != null)
                {
                    onStatusChanged(oldStatus, value);
                }
            }
        }
    }

    public static bool IsRunning
    {
        get { return status == Status.Running; }
    }

    public static bool IsDisabled
    {
        get { return status == Status.Refused || status == Status.Failed; }
    }

    public static bool FocusIsExplicit
    {
        get{ return focusIsExplicit; }
        // Turning focus off forces a notification, so listeners switch from the explicit point
        // back to the device location.
        set
        {
            bool oldValue = focusIsExplicit;
            focusIsExplicit = value;
            if(oldValue && !value)
            {
                StartService(true);
            }
        }
    }

    public static void UpdateLocation()
    {
        instance.InstanceUpdateLocation();
    }

    public static Vector2 Location
    {
        get{ return lastLocation; }
    }

    public static Vector2 RealLocation
    {
        get{ return realLocation; }
    }

    /// <summary>
    /// Later device fixes go to onBackgroundLocationChanged until FocusIsExplicit is set false.
    /// </summary>
    public static void SetExplicitLocation(Vector2 location)
    {
        lastLocation = location;
        focusIsExplicit = true;
        if(onLocationChanged != null)
        {
            onLocationChanged(lastLocation);
        }
    }

    void Awake()
    {
        instance = this;
        timeout = ELMERIA.Config.GetFloat("locationServiceTimeout");
        desiredAccuracyInMeters = ELMERIA.Config.GetFloat("desiredAccuracyInMeters");
        distanceChangeThreshold = ELMERIA.Config.GetFloat("distanceChangeThreshold");
        distanceChangeThresholdSquared = distanceChangeThreshold * distanceChangeThreshold;
    }

    private void InstanceStartService(bool forceNotification)
    {
        // Any status other than Running or None is left untouched, so after Timeout, Failed,
        // Refused or Stopped a StopService is needed before starting again.
        if (status == Status.Running)
        {
            InstanceUpdateLocation(forceNotification);
        }
        else if (status == Status.None)
        {
            status = Status.Initializing;

            Debug.Log ("desiredAccuracyInMeters=" + (float)desiredAccuracyInMeters);
            Input.location.Start(desiredAccuracyInMeters);

            // Started by name, so the method must keep the name MonitorStatus.
            StartCoroutine ("MonitorStatus");
        }
    }

    void InitializedInEditor()
    {
        status = Status.Running;
        UpdateLocation();
    }

    IEnumerator MonitorStatus()
    {
        if (!Input.location.isEnabledByUser)
        {
            status = Status.Refused;
        }
        else
        {
            float startTime = Time.time;
            // Polls once a second; with a 20 s timeout, the first check after 20 s have passed
            // sets Timeout and leaves the loop.
            while (Input.location.status == LocationServiceStatus.Initializing)
            {
                if ((Time.time - startTime) > timeout)
                {
                    status = Status.Timeout;
                    break;
                }
                yield return new WaitForSeconds(1);
            }
            // After a timeout the device status may still be Initializing, which reaches the
            // default branch: a warning is logged and status stays Timeout.
            switch (Input.location.status)
            {
                case LocationServiceStatus.Running:
                    status = Status.Running;
                    // lastLocation is still zero here, so this first fix passes the threshold
                    // unless it lies within it of (0, 0).
                    UpdateLocation();
                    break;
                case LocationServiceStatus.Failed:
                    status = Status.Failed;
                    break;
                case LocationServiceStatus.Stopped:
                    status = Status.Stopped;
                    break;
                default:
                    LogWarning("Unexpected LocationServiceStatus " + Input.location.status);
                    break;
            }
        }
    }

    void InstanceUpdateLocation(bool forceNotification = false)
    {
        if (status != Status.Running)
        {
            return;
        }
        Vector2 newLocation = new Vector2 (Input.location.lastData.longitude, Input.location.lastData.latitude);
        // Measured from lastLocation, so while focus is explicit the distance is taken from the
        // explicit point, not the last device fix.
        float distSqr = ApproxDistanceSquared(newLocation, lastLocation);
        if(!forceNotification && distSqr < distanceChangeThresholdSquared)
        {
            return;
        }
        realLocation = newLocation;
        if(focusIsExplicit)
        {
            if(onBackgroundLocationChanged != null)
            {
                onBackgroundLocationChanged(realLocation);
            }
        }
        else
        {
            lastLocation = newLocation;
            if(onLocationChanged != null)
            {
                onLocationChanged(lastLocation);
            }
        }
    }

    /// <summary>
    /// Equirectangular approximation on a unit sphere: the longitude gap is scaled by the cosine of
    /// the mean latitude and summed in squares with the latitude gap, all in radians; e.g. one
    /// degree of latitude apart gives about 0.000305, which ApproxDistance turns into 0.01745 ×
    /// 6367000 ≈ 111 km.
    /// </summary>
    public static float ApproxDistanceSquaredUnitRadius(Vector2 source, Vector2 target)
    {
        float x1 = source.x * Mathf.Deg2Rad;
        float x2 = target.x * Mathf.Deg2Rad;;
        float y1 = source.y * Mathf.Deg2Rad;;
        float y2 = target.y * Mathf.Deg2Rad;;
        float dlon = (x2 - x1) * Mathf.Cos((y1 + y2)/2.0f);
        float dlat = y2 - y1;
        float dsqr = dlon * dlon + dlat * dlat;
        return dsqr;
    }

    public static float ApproxDistanceSquared(Vector2 source, Vector2 target)
    {
        float unitDistSqr = ApproxDistanceSquaredUnitRadius(source, target);
        float distSqr = unitDistSqr * EarthRadius * EarthRadius;
        return distSqr;
    }

    public static float ApproxDistance(Vector2 source, Vector2 target)
    {
        float unitDistSqr = ApproxDistanceSquaredUnitRadius(source, target);
        float dist = Mathf.Sqrt(unitDistSqr) * EarthRadius;
        return dist;
    }
}
