/*
 * Turns the game camera about world up so the basket stays within a configured fraction of its
 * field of view. Each Update reapplies the stored look angles, then adds any horizontal angle past
 * the allowed half-width to look.y, which persists until Reset.
 */
using static ELMERIA.Config;
using Config = ELMERIA.Config;
using UnityEngine;

class PlayerBasketWatcher : GPBehavior
{
    public GameObject basket;

    private Camera gameCameraComponent;
    private Transform gameCameraTransform;
    private FloatOption keepBasketInFOVFraction;
    private Vector3 look = Vector3.zero;

    private void Awake()
    {
        gameCameraComponent = Broker.GameCamera.GetComponent<Camera>();
        gameCameraTransform = Broker.GameCamera.transform;
        keepBasketInFOVFraction = Config.GetFloat("keepBasketInFOVFraction");
    }

    public void Reset()
    {
        look = Vector3.zero;
    }

    private void Update()
    {
        gameCameraTransform.Rotate(Vector3.up, look.y, Space.World);
        gameCameraTransform.Rotate(Vector3.right, look.x);

        var normal = basket.transform.position - gameCameraTransform.position;
        normal.y = 0;
        var forward = gameCameraTransform.forward;
        forward.y = 0;
        // Angle is measured on the horizontal plane, so basket height and camera pitch don't count.
        var angle = Vector3.Angle(normal, forward);

        // For example, a 60° field of view with fraction 0.8 allows 24°. A basket 30° off adds 6°
        // toward its side, with the sign taken from which side of the camera's right it lies.
        var maxAngle = gameCameraComponent.fieldOfView * (float)keepBasketInFOVFraction * 0.5f;
        var delta = angle - maxAngle;
        
        if (delta > 0)
        {
            var a = gameCameraTransform.position - basket.transform.position;
            a.y = 0;
            var n = Vector3.Dot(normal, gameCameraTransform.right);
            delta *= Mathf.Sign(n);
            look.y += delta;
        }   
    }
}
