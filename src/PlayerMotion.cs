/*
 * Wanders the player over the court using the current level's motion fields. A level-up stores the
 * parameters and starts a move when none is running. Each move's OnReachTarget waits the dwell
 * time and then picks a new random target, looping until motionSpeed is 0. MoveToTarget is also
 * public, and with forceDwell set, level-ups leave that move alone until the next random pick.
 */
using UnityEngine;
using static ELMERIA.Config;

class PlayerMotion : GPBehavior
{
    private GameObject court;
    private Vector3 courtScale;
    private LevelPlayParams levelPlayParams;
    private FloatOption playerHeight;

    private bool everSelectedTarget = false;
    private bool forceDwell = false;
    private float dwellTime;

    private void Awake()
    {
        playerHeight = ShootingGame.Instance.playerHeight;
    }

    private void Start()
    {
        court = ShootingGame.Instance.floor;

        var bc = court.GetComponent<BoxCollider>();
        var bounds = bc.bounds;
        courtScale = new Vector3(bounds.extents.x, 1f, bounds.extents.z);

        ShootingGame.Instance.onLevelUp += OnLevelUp;
    }

    private void OnLevelUp(int level, LevelPlayParams levelPlayParams)
    {
        if (this.levelPlayParams != levelPlayParams)
        {
            this.levelPlayParams = levelPlayParams;
        }
        if (!forceDwell)
        {
            // A level-up starts a move only when none is animating or none was ever started, so it
            // never cuts a move short.
            if (!animation.isPlaying || !everSelectedTarget)
            {
                SelectNewTarget();
                everSelectedTarget = true;
            }
        }
    }

    public void MoveToTarget(Vector3 target, float speed, float dwell, bool forceDwell = false)
    {
        if (!enabled)
        {
            return;
        }

        this.forceDwell = forceDwell;

        CancelInvoke("SelectNewTarget");
        animation.Stop();

        dwellTime = dwell;
        var floorPos = court.transform.position;
        target.y = floorPos.y + (float)playerHeight;
        var finalSpeed = speed;
        AnimateToTarget(target, null, 0, finalSpeed, "PlayerMotion", "OnReachTarget", 1, false);
    }

    private void OnDisable()
    {
        CancelInvoke("SelectNewTarget");
        animation.Stop("PlayerMotion");
    }

    private void SelectNewTarget()
    {
        forceDwell = false;
        // A speed of 0, as for levels up to 3 and most special keys, ends the wandering.
        if (levelPlayParams.motionSpeed == 0)
        {
            return;
        }
        // For example, level 10 with half extents of 7 by 7.5 gives x between 1.4 and 2.1 and z
        // between -3 and 3.
        Vector3 target = new Vector3(Random.Range(levelPlayParams.motionDepthMin, levelPlayParams.motionDepthMax), 0, Random.Range(-levelPlayParams.motionWidth, levelPlayParams.motionWidth));
        var scaledTarget = Vector3.Scale(target, courtScale);
        float dwell = Random.Range(levelPlayParams.motionDwellMin, levelPlayParams.motionDwellMax);
        MoveToTarget(scaledTarget, levelPlayParams.motionSpeed, dwell);
    }

    private void OnReachTarget()
    {
        Invoke("SelectNewTarget", dwellTime);
    }
}
