/*
 * Keeps the round's remaining time as static state. Reset loads the configured initial time and
 * clears modifiers. Update counts down only while StartClock has the single instance enabled, and
 * reaching zero asks ShootingGame to consider ending. Modifiers scale both the countdown rate and
 * time added through AddTime. AddRawTime caps the total at maximumTime and reports the approved
 * amount to listeners.
 */
using System.Collections.Generic;

using ELMERIA;
using static ELMERIA.Config;

using UnityEngine;

class ShotClock : GPBehavior {
    public delegate void OnTimeAdded(float timeToAdd);
    public static event OnTimeAdded onTimeAdded;

    static BoolOption infiniteTimer = null;
	public static FloatOption maximumTime = null;

	static ShotClock instance = null;

	public static float Seconds { get; private set; }
    public static float ElapsedTime { get; private set; }

    class Modifier {
        public float timeScale = 1;
        public float amountScale = 1;
    }

    /// <summary>
    /// Each modifier multiplies into both scales; the gameover modifier makes both 0, freezing the
    /// countdown and cancelling AddTime.
    /// </summary>
    static List<Modifier> activeModifiers = new List<Modifier>();
    static float timeScale = 1;
    static float amountScale = 1;

    public static void Reset() {
        activeModifiers.Clear();
        RecalculateModifiers();

		Seconds = Config.GetFloat("initialTime");
        ElapsedTime = 0;
    }

    public static void StartClock() {
        instance.enabled = true;
    }

    public static void StopClock() {
        instance.enabled = false;
    }

    public static void AddModifier(string modifier) {
        switch (modifier) {
            case "gameover" :
                var m = new Modifier();
                m.timeScale = 0;
                m.amountScale = 0;
                activeModifiers.Add(m);
                break;
        }
        RecalculateModifiers();
    }

    public static void RemoveModifier(string modifier) {
        RecalculateModifiers();
    }

    public static void AddTime(float seconds) {
        AddRawTime(seconds * amountScale);
    }

    public static void AddRawTime(float seconds) {
        float approved = seconds;
        // With 55 seconds left and a maximum of 60, adding 10 approves only 5; the approved amount
        // is negative when Seconds already exceeds the maximum.
        if (Seconds + seconds > maximumTime) {
            approved = maximumTime - Seconds;
        }
        Seconds += approved;

        if (onTimeAdded != null) {
            onTimeAdded(approved);
        }
    }

    public static bool IsExpired {
        get { return !infiniteTimer && Seconds <= 0; }
    }

    private static void RecalculateModifiers() {
        timeScale = 1;
        amountScale = 1;

        foreach (var modifier in activeModifiers) {
            timeScale *= modifier.timeScale;
            amountScale *= modifier.amountScale;
        }
    }

    void Awake() {
		infiniteTimer = Config.GetBool("infiniteTimer");
		maximumTime = Config.GetFloat("maximumTime");
		instance = this;
	}

	void OnDestroy() {
		instance = null;
	}

	void Update() {
        float dt = Time.deltaTime * timeScale;
		Seconds -= dt;
        ElapsedTime += dt;

		// Clamps at zero and, while time still ticks, calls ConsiderEndingGame every frame until
		// the clock is stopped.
		if (Seconds < 0) {
			Seconds = 0;
			ShootingGame.Instance.ConsiderEndingGame();
		}
	}
}
