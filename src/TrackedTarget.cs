/*
 * Moves a spawned target along the court's z axis at a fixed depth. It starts off one side edge,
 * then either crosses straight to the other edge or stops at a chosen point, waits, optionally
 * turns around, and leaves by an edge. Initialize must run first: it caches court geometry, rolls
 * speed, pause and stop point, resolves the enter and exit sides against the previous target, and
 * sets depth. It then starts the DoEnter, DoPause, TurnAround, DoExit, Cleanup chain, where each
 * step returns early once KnockDown sets dead.
 */
using UnityEngine;

public class TrackedTarget : GPBehavior {
    public enum Enter { Left, Right, Random, SameAsPrevious, OppositeFromPrevious };
    
    public enum Exit { Left, Right, SameAsEnter, OppositeFromEnter, Random, SameAsPrevious, OppositeFromPrevious };

    public enum Sort { Any, BehindPrevious, InFrontOfPrevious };

    /// <summary>
    /// Spawn settings: speeds and stop points are fractions of the court's z half-extent, and a
    /// maxPause of zero or less means no pause.
    /// </summary>
    public class Spec {
        public Sort sort;
        public GameObject prefab;
        public float minSpeed;
        public float maxSpeed;
        public float minPause;
        public float maxPause;
        public Enter enter = Enter.Random;
        public Exit exit = Exit.Random;
        public float minPoint = 0.2f;
        public float maxPoint = 0.8f;
    }

    Spec spec;
    Enter enter = Enter.Random;
    Exit exit = Exit.Random;
    float speed;
    float pause;
    float point;
    float depth;
    public bool dead;

    GameObject court;
    float courtY;
    Vector3 courtScale;
    
    public void Initialize(Spec spec, TrackedTarget previous, float depth) {
        this.spec = spec;

        court = ShootingGame.Instance.floor;
        BoxCollider courtCollider = court.GetComponent<BoxCollider>();
        Bounds courtBounds = courtCollider.bounds;
        Vector3 courtPosition = court.transform.localPosition;
        courtY = courtPosition.y;
        // x and z hold the floor collider's half-extents, which scale unit positions; y is 1, so
        // courtY passes through Vector3.Scale unchanged.
        courtScale = new Vector3(courtBounds.extents.x, 1, courtBounds.extents.z);

        dead = false;

        SelectSpeed();
        SelectPause();
        SelectPoint();
        
        // After both switches, enter and exit are each Left or Right. SameAsPrevious and
        // OppositeFromPrevious read previous, so they need a non-null previous target.
        switch(spec.enter) {
            default: this.enter = spec.enter; break;
            case Enter.Random: enter = Random.value < 0.5f ? Enter.Left : Enter.Right; break;
            case Enter.SameAsPrevious: enter = previous.enter; break;
            case Enter.OppositeFromPrevious: enter = previous.enter == Enter.Left ? Enter.Right : Enter.Left; break;
        }

        switch(spec.exit) {
            default: this.exit = spec.exit; break;
            case Exit.Random: exit = Random.value < 0.5f ? Exit.Left : Exit.Right; break;
            case Exit.SameAsPrevious: exit = previous.exit; break;
            case Exit.OppositeFromPrevious: exit = previous.exit == Exit.Left ? Exit.Right : Exit.Left; break;
            case Exit.SameAsEnter: exit = enter == Enter.Left ? Exit.Left : Exit.Right; break;
            case Exit.OppositeFromEnter: exit = enter == Enter.Left ? Exit.Right : Exit.Left; break;
        }

        this.depth = SelectDepth(depth);
        // Swaps depths so that BehindPrevious ends with the larger depth and InFrontOfPrevious
        // with the smaller. For example, depth 2 against a previous depth of 5 with BehindPrevious
        // gives this 5 and previous 2. The test reads the depth argument, not the SelectDepth
        // result.
        bool needsSwap = previous != null && ((spec.sort == Sort.BehindPrevious && depth < previous.depth) || (spec.sort == Sort.InFrontOfPrevious && depth > previous.depth));
        if(needsSwap) {
            float a = this.depth;
            this.depth = previous.depth;
            previous.depth = a;
        }

        DoEnter();
    }

    protected virtual void SelectSpeed() {
        // Set speed /w range
        float normalizedSpeed = Random.Range(spec.minSpeed, spec.maxSpeed);
        // For example, a roll of 0.2 on a court with a z half-extent of 10 gives a speed of 2.
        speed = normalizedSpeed * courtScale.z;
    }

    protected virtual void SelectPause() {
        pause = spec.maxPause > 0 ? Random.Range(spec.minPause, spec.maxPause) : 0;
    }

    protected virtual void SelectPoint() {
        point = Random.Range(spec.minPoint, spec.maxPoint);
    }

    protected virtual float SelectDepth(float depth) {
        return(depth);
    }

    protected virtual void DoEnter() {
        if(dead) return;

        Vector3 from = new Vector3(depth, courtY, enter == Enter.Left ? -1f : 1);
        // z is -1 or 1 times the z half-extent, so the target starts at a side edge; x is depth
        // times the x half-extent.
        Vector3 to = Vector3.Scale(from, courtScale);

        // Start out of view
        transform.position = to;
        transform.rotation = court.transform.rotation;
        
        float startRotation = (enter == Enter.Right && spec.prefab == Coach.prefabs.ally) ? 90f : -90f;
        transform.Rotate(0f, startRotation, 0f);

        // Left and Right are 0 and 1 in both enums, so the int comparison tests for opposite
        // sides. With no pause, the target crosses straight to the exit edge with Cleanup as the
        // next step.
        if(pause == 0 && (int) exit != (int) enter) {
            // Animate into place
            Vector3 fromExit = new Vector3(depth, courtY, exit == Exit.Left ? -1f : 1);
            Vector3 toExit = Vector3.Scale(fromExit, courtScale);
            float exitSpeed = speed;
            AnimateToTarget(toExit, transform.rotation, 0f, exitSpeed, "AnimateTo", "Cleanup");
        } else {
            Vector3 veer = from;
            // point replaces the side sign, so the stop lies at point times the z half-extent (0.5
            // of 10 gives z 5), on the +z side whichever side the target entered.
            veer.z = point;
            Vector3 veerDirection = Vector3.Scale(veer, courtScale);
            float veerSpeed = speed;
            AnimateToTarget(veerDirection, transform.rotation, 0f, veerSpeed, "AnimateTo", "DoPause");
        }
    }
    
    bool ExitSameAsEnter() {
        if(exit == Exit.Left && enter != Enter.Left) return false;
        if(exit == Exit.Right && enter != Enter.Right) return false;
        return true;
    }

    protected virtual void DoPause() {
        if(dead) return;

        if(spec.prefab == Coach.prefabs.ally && ExitSameAsEnter()) {
            Invoke("TurnAround", pause);
        } else {
            Invoke("DoExit", pause);
        }
    }
    
    protected virtual void TurnAround() {
        if(dead) return;

        AnimationState turnAroundState = animation["TurnAround"];
        if(enter == Enter.Left) {
            // Entering from the left plays the clip backwards from its end; the wait below still
            // uses the clip's full length.
            turnAroundState.speed = -1f;
            turnAroundState.normalizedTime = 1f;
        }
        animation.Play("TurnAround");
        float turnAroundDuration = turnAroundState.length;
        Invoke("DoExit", turnAroundDuration);
    }

    protected virtual void DoExit() {
        if(dead) return;

        // Animate into place
        Vector3 from = new Vector3(depth, courtY, exit == Exit.Left ? -1f : 1);
        Vector3 to = Vector3.Scale(from, courtScale);
        float exitSpeed = speed;
        AnimateToTarget(to, null, 0f, exitSpeed, "AnimateTo", "Cleanup");
    }
    
    void Cleanup() {
        GameObject.Destroy(gameObject);
    }
    
    void OnDestroy() {
        // Releases the depth this target ended with, which after a swap in Initialize differs from
        // the one it was given.
        Coach.FreeDepth(depth);
    }
    
    public void KnockDown() {
        dead = true;
        animation.Play("KnockDown");
    }
}
