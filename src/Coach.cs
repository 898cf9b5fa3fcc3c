/*
 * Spawns the moving targets for each play in the shooting game. Awake loads four prefabs, builds a
 * fixed set of plays and splits the configured depth range into coachMaxTargets depth slots.
 * NewPlay picks a play from one of three selectors depending on which side is disabled. CallPlay
 * instantiates the play's targets, subject to per-type config limits and, for tracked targets, to
 * a free depth slot. Slots and per-type counts are static and are handed back through FreeDepth
 * and FreeTargetType, so each spawned target has to release them for later plays to keep spawning.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class Coach : GPBehavior {
    /// <summary>
    /// Set in Awake, so it refers to whichever Coach woke last.
    /// </summary>
    public static Coach Instance {
        get {
            return instance;
        }
    }

    private ELMERIA.Config.IntOption   coachMaxTargets;
    private ELMERIA.Config.FloatOption coachTargetMinDepth;
    private ELMERIA.Config.FloatOption coachTargetMaxDepth;

    /// <summary>
    /// Time.time until which a side is left out of play selection; negative infinity means it is
    /// not disabled.
    /// </summary>
    float alliesDisabledUntil;
    float opponentsDisabledUntil;

    public static TargetPrefabs prefabs;

    ShootingPlaySelector          defaultPlaySelector    = new ShootingPlaySelector();
    /// <summary>
    /// The opponent selector is given the ally and alley-oop prefabs and is used while allies are
    /// disabled. The ally selector is given the opponent and blocker prefabs and is used while
    /// opponents are disabled.
    /// </summary>
    FilteredShootingPlaySelector  opponentPlaySelector   = new FilteredShootingPlaySelector();
    FilteredShootingPlaySelector  allyPlaySelector       = new FilteredShootingPlaySelector();

    /// <summary>
    /// Per-instance cache of each target type's config limit. The live counts beside it are static
    /// and shared.
    /// </summary>
    Dictionary<Type,int> targetTypeToLimit = new Dictionary<Type,int>();
    static Dictionary<Type,int> targetTypeToCount = new Dictionary<Type,int>();

    /// <summary>
    /// Free depth slots. SelectDepth removes one at random and FreeDepth puts one back.
    /// </summary>
    static List<float> availableDepths = new List<float>();
    float depthInc;

    /// <summary>
    /// Both are set during CallPlay so each tracked target is initialized with its spec and with
    /// the target spawned before it in the same play.
    /// </summary>
    TrackedTarget previousTrackedTarget;
    TrackedTarget.Spec currentSpec;

    /// <summary>
    /// Each Play registers here by name in its constructor; a later play with the same name
    /// replaces the earlier entry.
    /// </summary>
    static Dictionary<string,Play> plays = new Dictionary<string,Play>();
    public static Play powerdownPlay,
                    alleyOopPlay,
                    assistPassPlay,
                    assistHookPlay,
                    assistZonePlay,
                    defendPassPlay,
                    defendHookPlay,
                    defendZonePlay,
                    guardPassPlay,
                    guardHookPlay,
                    guardZonePlay,
                    zoneDefensePlay,
                    blockerPlay;

    static Coach instance = null;


    void Awake() {
        instance = this;

        coachMaxTargets     = ELMERIA.Config.GetInt("coachMaxTargets");
        coachTargetMinDepth = ELMERIA.Config.GetFloat("coachTargetMinDepth");
        coachTargetMaxDepth = ELMERIA.Config.GetFloat("coachTargetMaxDepth");

        prefabs = new TargetPrefabs();
        prefabs.ally      = ResourcesAgent.Load("Shooting/AssistTeammate", null) as GameObject;
        prefabs.opponent  = ResourcesAgent.Load("Shooting/Defender", null) as GameObject;
        prefabs.alleyOop  = ResourcesAgent.Load("Shooting/AlleyOopTeammate", null) as GameObject;
        prefabs.blocker   = ResourcesAgent.Load("Shooting/Blocker", null) as GameObject;

        // PopulatePlays reads the prefabs, so it must run after they are loaded.
        PopulatePlays();
        // Splits the depth range into coachMaxTargets slots, e.g. min 1, max 5, 4 targets gives
        // step 1 and depths 1, 2, 3, 4.
        depthInc = ((float)coachTargetMaxDepth - coachTargetMinDepth) / (int)coachMaxTargets;
        // The static list may still hold the previous round's slots, handed back as its targets went.
        availableDepths.Clear();
        for (int i=0; i<(int)coachMaxTargets; ++i) {
            availableDepths.Add(coachTargetMinDepth + i*depthInc);
        }

        defaultPlaySelector.Initialize();
        opponentPlaySelector.Initialize(new GameObject[]{prefabs.ally, prefabs.alleyOop});
        allyPlaySelector.Initialize(new GameObject[]{prefabs.opponent, prefabs.blocker});

        alliesDisabledUntil    =float.NegativeInfinity; 
        opponentsDisabledUntil =float.NegativeInfinity;
    }

    /// <summary>
    /// Each call replaces the deadline instead of extending it: calling with 5 at time 10 disables
    /// allies until 15.
    /// </summary>
    public void DisableAllies(float seconds) {
        alliesDisabledUntil = Time.time + seconds;
    }

    public void DisableOpponents(float seconds) {
        opponentsDisabledUntil = Time.time + seconds;
    }

    public void NewPlay() {
        Play play;
        // With both sides disabled the play is null and CallPlay does nothing.
        if (alliesDisabledUntil > Time.time) {
            if (opponentsDisabledUntil > Time.time) {
                play = null;
            } else {
                play = opponentPlaySelector.Select(ShootingGame.Level) as Play;
            }
        } else {
            if (opponentsDisabledUntil > Time.time) {
                play = allyPlaySelector.Select(ShootingGame.Level) as Play;
            } else {
                play = defaultPlaySelector.Select(ShootingGame.Level) as Play;
            }
        }
        CallPlay(play);
    }

    public void CancelPlay() {
        // Knocks down every TrackedTarget under the Coach object, including inactive ones, since
        // GetComponentsInChildren finds them only if active.
        TrackedTarget[] trackers = instance.GetComponentsInChildren<TrackedTarget>();
        foreach (TrackedTarget t in trackers) {
            t.KnockDown();
        }
    }

    public void CallPlay(Play play) {
        if (play == null) return;
        // Cleared so the first tracked target of a play has no predecessor.
        previousTrackedTarget = null;
        foreach (TrackedTarget.Spec spec in play.trackedTargets) {
            currentSpec = spec;
            MaybeInstantiateTarget(spec.prefab, play.name);
        }
        // Extra targets spawn after the tracked ones and do not set a spec of their own.
        foreach (GameObject prefab in play.extraTargets) {
            MaybeInstantiateTarget(prefab, play.name);
        }
        if (play.givePowerdown) {
            BallRack.Instance.AwardRandomPowerdown();
        }
    }

    private void MaybeInstantiateTarget(GameObject prefab, string playName) {
        // The type comes from the prefab's CoachedTarget component, and that concrete type keys
        // both the limit and the count.
        CoachedTarget coachedTarget = prefab.GetComponent<CoachedTarget>();
        Type type                   = coachedTarget.GetType();

        TrackedTarget trackedTarget = prefab.GetComponent<TrackedTarget>();
        // Tracked targets are skipped when no depth slot is free; targets without TrackedTarget
        // need no slot.
        if (trackedTarget != null && availableDepths.Count == 0) {
            return;
        }

        if (!targetTypeToLimit.ContainsKey(type)) {
            // The key is built from the type name, so a type Foo reads "maxFoos"; a missing option
            // means no limit.
            string key           = "max" + type.ToString() + "s";
            ELMERIA.Config.IntOption limit     = ELMERIA.Config.GetInt(key);
            targetTypeToLimit.Add(type, (limit == null) ? int.MaxValue : (int)limit);
        }

        int max = targetTypeToLimit[type];

        int current;
        // TryGetValue leaves current at 0 for a type not seen yet, and spawning stops once the
        // count equals the limit.
        targetTypeToCount.TryGetValue(type, out current);
        if (current == max) return;

        GameObject go      = Instantiate(prefab) as GameObject;
        trackedTarget          = go.GetComponent<TrackedTarget>();
        // The count rises before setup, and FreeTargetType lowers it again.
        targetTypeToCount[type] = current + 1;
        // Parenting under the Coach is what lets CancelPlay find the target.
        go.transform.parent     = instance.transform;
        
        if ((trackedTarget!=null)) {
          float depth = SelectDepth();
          trackedTarget.Initialize(currentSpec,
                                   previousTrackedTarget, depth);
          // The queue is 3000 plus the slot index counted from the far end. With min 1, max 5 and
          // step 1, depth 4 gives 3001 and depth 1 gives 3004, so smaller depths draw later.
          trackedTarget.renderer.material.renderQueue =
                       3000 + Mathf.FloorToInt((coachTargetMaxDepth
                                                - depth) / depthInc);
          previousTrackedTarget = trackedTarget;
        }
    }

    private float SelectDepth() {
        // Random.Range with ints excludes the upper bound, so the index is valid.
        // MaybeInstantiateTarget only calls this after checking that a slot is free.
        int   depthIndex   = UnityEngine.Random.Range(0, availableDepths.Count);
        float depth        = availableDepths[depthIndex];
        availableDepths.RemoveAt(depthIndex);
        return depth;
    }

    /// <summary>
    /// Returned slots go to the end of the list; order does not matter because selection is random.
    /// </summary>
    public static void FreeDepth(float depth) {
        availableDepths.Add(depth);
    }

    public static void FreeTargetType(Type type) {
        // The type must already have a count, set when a target of that type spawned; otherwise
        // the dictionary indexer throws.
        targetTypeToCount[type]--;
    }

    /// <summary>
    /// Speeds range from 0.06 to 0.12. Pass and hook plays never pause, while zone plays pause
    /// between 0.5 and 1.5. Guard plays pair an ally with an opponent that follows it. The blocker
    /// play has only an extra target, and the powerdown play spawns nothing and only awards a
    /// powerdown.
    /// </summary>
    private static void PopulatePlays() {
        float minS = 0.06f;
        float maxS = 0.12f;
        float minP = 0.5f;
        float maxP = 1.5f;

        powerdownPlay = new Play("alleyOop");
        powerdownPlay.givePowerdown = true;

        alleyOopPlay = new Play("alleyOop");
        TrackedTarget.Spec sp = new TrackedTarget.Spec();
        sp.prefab      = prefabs.alleyOop;
        sp.enter       = TrackedTarget.Enter.Random;
        sp.exit        = TrackedTarget.Exit.OppositeFromEnter;
        sp.minSpeed    = minS;
        sp.maxSpeed    = maxS;
        sp.minPause    = minP;
        sp.maxPause    = maxP;
        alleyOopPlay.trackedTargets.Add(sp);

        assistPassPlay = new Play("assistPass");
        sp = new TrackedTarget.Spec();
        sp.prefab      = prefabs.ally;
        sp.enter       = TrackedTarget.Enter.Random;
        sp.exit        = TrackedTarget.Exit.OppositeFromEnter;
        sp.minSpeed    = minS;
        sp.maxSpeed    = maxS;
        sp.minPause    = 0f;
        sp.maxPause    = 0f;
        assistPassPlay.trackedTargets.Add(sp);

        assistHookPlay = new Play("assistHook");
        sp = new TrackedTarget.Spec();
        sp.prefab      = prefabs.ally;
        sp.enter       = TrackedTarget.Enter.Random;
        sp.exit        = TrackedTarget.Exit.SameAsEnter;
        sp.minSpeed    = minS;
        sp.maxSpeed    = maxS;
        sp.minPause    = 0f;
        sp.maxPause    = 0f;
        assistHookPlay.trackedTargets.Add(sp);

        assistZonePlay = new Play("assistZone");
        sp = new TrackedTarget.Spec();
        sp.prefab      = prefabs.ally;
        sp.enter       = TrackedTarget.Enter.Random;
        sp.exit        = TrackedTarget.Exit.OppositeFromEnter;
        sp.minSpeed    = minS;
        sp.maxSpeed    = maxS;
        sp.minPause    = minP;
        sp.maxPause    = maxP;
        assistZonePlay.trackedTargets.Add(sp);

        defendPassPlay = new Play("defendPass");
        sp = new TrackedTarget.Spec();
        sp.prefab      = prefabs.opponent;
        sp.enter       = TrackedTarget.Enter.Random;
        sp.exit        = TrackedTarget.Exit.OppositeFromEnter;
        sp.minSpeed    = minS;
        sp.maxSpeed    = maxS;
        sp.minPause    = 0f;
        sp.maxPause    = 0f;
        defendPassPlay.trackedTargets.Add(sp);

        defendHookPlay = new Play("defendHook");
        sp = new TrackedTarget.Spec();
        sp.prefab      = prefabs.opponent;
        sp.enter       = TrackedTarget.Enter.Random;
        sp.exit        = TrackedTarget.Exit.SameAsEnter;
        sp.minSpeed    = minS;
        sp.maxSpeed    = maxS;
        sp.minPause    = 0f;
        sp.maxPause    = 0f;
        defendHookPlay.trackedTargets.Add(sp);

        defendZonePlay = new Play("defendZone");
        sp = new TrackedTarget.Spec();
        sp.prefab      = prefabs.opponent;
        sp.enter       = TrackedTarget.Enter.Random;
        sp.exit        = TrackedTarget.Exit.OppositeFromEnter;
        sp.minSpeed    = minS;
        sp.maxSpeed    = maxS;
        sp.minPause    = minP;
        sp.maxPause    = maxP;
        defendZonePlay.trackedTargets.Add(sp);

        guardPassPlay = new Play("guardPass");
        sp = new TrackedTarget.Spec();
        sp.prefab      = prefabs.ally;
        sp.enter       = TrackedTarget.Enter.Random;
        sp.exit        = TrackedTarget.Exit.OppositeFromEnter;
        sp.minSpeed    = minS;
        sp.maxSpeed    = maxS;
        sp.minPause    = 0f;
        sp.maxPause    = 0f;
        guardPassPlay.trackedTargets.Add(sp);

        sp = new TrackedTarget.Spec();
        // This spec copies the ally's entry and exit and sorts in front of it through
        // previousTrackedTarget, so it must follow the ally in the list.
        sp.sort        = TrackedTarget.Sort.InFrontOfPrevious;
        sp.prefab      = prefabs.opponent;
        sp.enter       = TrackedTarget.Enter.SameAsPrevious;
        sp.exit        = TrackedTarget.Exit.SameAsPrevious;
        sp.minSpeed    = minS;
        sp.maxSpeed    = maxS;
        sp.minPause    = 0f;
        sp.maxPause    = 0f;
        guardPassPlay.trackedTargets.Add(sp);

        guardHookPlay = new Play("guardHook");
        sp = new TrackedTarget.Spec();
        sp.prefab      = prefabs.ally;
        sp.enter       = TrackedTarget.Enter.Random;
        sp.exit        = TrackedTarget.Exit.SameAsEnter;
        sp.minSpeed    = minS;
        sp.maxSpeed    = maxS;
        sp.minPause    = 0f;
        sp.maxPause    = 0f;
        guardHookPlay.trackedTargets.Add(sp);

        sp = new TrackedTarget.Spec();
        sp.sort        = TrackedTarget.Sort.InFrontOfPrevious;
        sp.prefab      = prefabs.opponent;
        sp.enter       = TrackedTarget.Enter.SameAsPrevious;
        sp.exit        = TrackedTarget.Exit.SameAsPrevious;
        sp.minSpeed    = minS;
        sp.maxSpeed    = maxS;
        sp.minPause    = 0f;
        sp.maxPause    = 0f;
        guardHookPlay.trackedTargets.Add(sp);

        guardZonePlay = new Play("guardZone");
        sp = new TrackedTarget.Spec();
        sp.prefab      = prefabs.ally;
        sp.enter       = TrackedTarget.Enter.Random;
        sp.exit        = TrackedTarget.Exit.OppositeFromEnter;
        sp.minSpeed    = minS;
        sp.maxSpeed    = maxS;
        sp.minPause    = minP;
        sp.maxPause    = maxP;
        guardZonePlay.trackedTargets.Add(sp);

        sp = new TrackedTarget.Spec();
        sp.sort        = TrackedTarget.Sort.InFrontOfPrevious;
        sp.prefab      = prefabs.opponent;
        sp.enter       = TrackedTarget.Enter.SameAsPrevious;
        sp.exit        = TrackedTarget.Exit.SameAsPrevious;
        sp.minSpeed    = minS;
        sp.maxSpeed    = maxS;
        sp.minPause    = minP;
        sp.maxPause    = maxP;
        guardZonePlay.trackedTargets.Add(sp);

        zoneDefensePlay = new Play("zoneDefense");
        sp = new TrackedTarget.Spec();
        sp.prefab      = prefabs.opponent;
        sp.enter       = TrackedTarget.Enter.Random;
        sp.exit        = TrackedTarget.Exit.OppositeFromEnter;
        sp.minSpeed    = minS;
        sp.maxSpeed    = maxS;
        sp.minPause    = minP;
        sp.maxPause    = maxP;
        zoneDefensePlay.trackedTargets.Add(sp);

        blockerPlay = new Play("blocker");
        GameObject go  = prefabs.blocker;
        blockerPlay.extraTargets.Add(go);
    }

    public class Play {
        public string name;
        public List<TrackedTarget.Spec>  trackedTargets = new List<TrackedTarget.Spec>();
        public List<GameObject> extraTargets    = new List<GameObject>();
        public bool givePowerdown;
        /// <summary>
        /// Registering in the static dictionary happens as a side effect of construction.
        /// </summary>
        public Play(string name) {
            this.name = name;
            plays[name] = this;
        }
    }

    public struct TargetPrefabs {
        public GameObject ally;
        public GameObject opponent;
        public GameObject alleyOop;
        public GameObject blocker;
    }
}
