/*
 * Drives the game camera's rotation each frame. It clears the rotation, turns the camera toward
 * the hoop on the horizontal plane (eased by autoAimHardness), then adds a pitch and yaw offset
 * that a subclass fills in through UpdateCameraControl. While engaged, that offset can be smoothed
 * over the last four frames, and Perlin noise can be layered on top. Subclasses hook lifecycle
 * points through the virtual *CameraControl methods, and ComputePitchAndYaw turns a rotation into
 * an offset relative to a calibration captured while not released.
 */
using UnityEngine;

public class CameraControl : GPBehavior {

    protected bool applyNoise        = false;

    private float interpolateTime = 3.0f;

    protected bool lowPassFilter   = true;

    private Transform   cameraTransform;

    private Camera      cameraComponent;

    private ELMERIA.Config.FloatOption  keepBasketInFOVFraction;

    private ELMERIA.Config.FloatOption  autoAimHardness;

    private ELMERIA.Config.FloatOption  noiseAmplitude;

    private ELMERIA.Config.FloatOption  noiseFrequency;
    private PerlinNoise     noise;
    private float           awakeTime;

    protected bool          engaged = false;

    protected float         yawLimit = 25.0f; // Degress from baseline to yaw.

    protected Quaternion    calibration = Quaternion.identity;
    /// <summary>
    /// Last four pitch/yaw offsets, newest at index 0, feeding the low-pass filter in Update.
    /// </summary>
    private Vector2[]       history = new Vector2[4];

    /// <summary>
    /// Current auto-aim yaw in degrees, eased toward the hoop direction; Reset sets it back to 90
    /// so aiming re-eases from there.
    /// </summary>
    private float           yawToBasket = 90.0f; // 90.0f degrees is looking at the basket.

    protected virtual void AwakeCameraControl() {
    }

    protected virtual void OnEnableCameraControl() {
    }

    protected virtual void OnDisableCameraControl() {
    }

    protected virtual void ResetCameraControl() {
    }

    protected virtual void UpdateCameraControl(ref Transform camera, ref Vector2 pitchYaw, bool engaged) {
    }

    /// <summary>
    /// While released is false this only stores the inverse of the current rotation as the zero
    /// point and leaves pitchYaw untouched. Once released, the rotation is taken relative to that
    /// zero point and DeltaAngle maps each Euler angle from 0..360 into -180..180 (350 becomes
    /// -10). Only yaw is then clamped to ±yawLimit; pitch is not.
    /// </summary>
    protected void ComputePitchAndYaw(Quaternion rotation, ref Vector2 pitchYaw, bool released) {
        if (!released) {
            calibration = Quaternion.Inverse(rotation);
            return;
        }
        Vector3 angles = (calibration * rotation).eulerAngles;
        pitchYaw.x = Mathf.DeltaAngle(0.0f, angles.x);
        pitchYaw.y = Mathf.Clamp(Mathf.DeltaAngle(0.0f, angles.y), -yawLimit, yawLimit);
    }

    void Awake() {
        cameraTransform   = Broker.GameCamera.transform;
        cameraComponent   = Broker.GameCamera.GetComponent<Camera>();

        keepBasketInFOVFraction = ELMERIA.Config.GetFloat("keepBasketInFOVFraction");

        autoAimHardness   = ELMERIA.Config.GetFloat("autoAimHardness");

        noiseAmplitude  = ELMERIA.Config.GetFloat("noiseAmplitude");
        noiseFrequency  = ELMERIA.Config.GetFloat("noiseFrequency");

        noise     = new PerlinNoise(noiseFrequency,
                                    noiseAmplitude,
                                    0.65f, 4);
        awakeTime = Time.time;

        AwakeCameraControl();
    }

    void OnEnable() {
        OnEnableCameraControl();
    }

    void OnDisable() {
        OnDisableCameraControl();
    }

    private void OnTransitionToShootingEnd() {
        engaged = true;
    }


    public void Engage(bool engaged) {
        this.engaged = engaged;
        Reset();
    }

    void Start() {
        Reset();
    }

    public void Reset() {
        yawToBasket = 90.0f;
        ResetCameraControl();
    }
    void Update() {
        // Starting from identity every frame makes all rotations below absolute for this frame
        // instead of piling up across frames.
        cameraTransform.rotation = Quaternion.identity;

        Vector3 hoopLocation = ShootingGame.Instance.hoop.transform.position;
        Vector3 cameraToBasket = hoopLocation - cameraTransform.position;
        // Dropping height means Vector3.Angle measures only horizontal direction, and it returns
        // an unsigned angle from 0 to 180.
        cameraToBasket.y = 0.0f;

        if (autoAimHardness > 0.0f) {
          float goalYawToBasket = Vector3.Angle(cameraToBasket,
                                                Vector3.forward);
          // The blend factor is deltaTime times hardness: at 0.016 s and hardness 5, each frame
          // closes 8% of the remaining gap. A factor of 1 or more snaps straight to the goal.
          yawToBasket = Mathf.Lerp(yawToBasket,
                                   goalYawToBasket,
                                   Time.deltaTime * autoAimHardness);
        }

        cameraTransform.Rotate(Vector3.up, yawToBasket, Space.World);

        Vector2 pitchYaw = Vector2.zero;
        UpdateCameraControl(ref cameraTransform, ref pitchYaw, engaged);

        /*
           A low-pass filter. When the camera is engaged by the player, we
           filter the amount that the camera is rotating before we apply it.
        */
        if (lowPassFilter) {
            // History shifts even when not engaged, so the buffer already holds recent values when
            // engagement starts.
            history[3] = history[2];
            history[2] = history[1];
            history[1] = history[0];
            history[0] = pitchYaw;

            if (engaged) {
                // The nested lerps weight the newest sample 0.4, the next 0.3, then about 0.198
                // and 0.102, which sum to 1.
                pitchYaw.x = Mathf.LerpAngle(Mathf.LerpAngle(Mathf.LerpAngle(history[3].x, history[2].x, 0.66f), history[1].x, 0.5f), history[0].x, 0.4f);
                pitchYaw.y = Mathf.LerpAngle(Mathf.LerpAngle(Mathf.LerpAngle(history[3].y, history[2].y, 0.66f), history[1].y, 0.5f), history[0].y, 0.4f);
            }
        }

        // Yaw turns about world up and pitch about the already turned local right axis, so pitch
        // follows the new heading.
        cameraTransform.Rotate(Vector3.up, pitchYaw.y, Space.World);
        cameraTransform.Rotate(Vector3.right, pitchYaw.x);

        if (applyNoise) {
            float   time  = (Time.time - awakeTime);

            float   pitch = (float)noise.Function2D(time, 0.25f);
            float   yaw   = (float)noise.Function2D(time, 0.75f);

            // Noise fades in linearly over the first interpolateTime seconds after Awake; at 1.5 s
            // of 3 s it runs at half strength.
            if (time < interpolateTime) {
                time   /= interpolateTime;
                pitch  = Mathf.Lerp(0.0f, pitch, time);
                yaw    = Mathf.Lerp(0.0f, yaw, time);
            }

            cameraTransform.Rotate(Vector3.up, yaw, Space.World);
            cameraTransform.Rotate(Vector3.right, pitch);
        }

        // With a 60 degree field of view and a fraction of 0.5 this gives 15. It is set after the
        // subclass ran this frame, so the initial 25 applies only during the first Update.
        yawLimit = cameraComponent.fieldOfView * keepBasketInFOVFraction * 0.5f;
    }
}
