/*
 * Holds per-level tuning for player motion, level-up chance and spin tokens in a table sorted by
 * level. Initialize fills it with positive level breakpoints and negative special keys. Select
 * returns the entry at the first key not below the requested level, so each breakpoint covers the
 * levels up to and including it. Several keys share one LevelPlayParams object, so changing a
 * field changes it for every key holding that object.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One level's tuning. PlayerMotion multiplies the motion width and depth fractions by the court's
/// half extents.
/// </summary>
public class LevelPlayParams
{
    public float durationMin;
    public float durationMax;
    public float motionWidth;
    public float motionDepthMin;
    public float motionDepthMax;
    public float motionSpeed;
    public float motionDwellMin;
    public float motionDwellMax;
    public float levelUpChance;
    public float spinTokenOnAssistChance;
}

public class PlayParams
{
    private SortedDictionary<int, LevelPlayParams> table = new SortedDictionary<int, LevelPlayParams>();

    /// <summary>
    /// Must run once before Select: Add throws on a key already present, and an empty table makes
    /// Select return null.
    /// </summary>
    public void Initialize()
    {
        // Every positive level shares this configured chance; the special entries set their own.
        var spinTokenChance = ELMERIA.Config.GetFloat("spinTokenOnAssistChance");

        // 0
        var defaultLevelParams = new LevelPlayParams {
            durationMin = 3.0f,
            durationMax = 5.0f,
            motionWidth = 0.2f,
            motionDepthMin = 0.1f,
            motionDepthMax = 0.1f,
            motionSpeed = 0,
            motionDwellMin = 1,
            motionDwellMax = 1,
            levelUpChance = 0.8f,
            spinTokenOnAssistChance = spinTokenChance
        };
        
        // Levels 0 and 3 share one object, and 3 is a breakpoint so that levels 1 to 3 select it
        // rather than level 5's moving entry.
        table.Add(0, defaultLevelParams);
        table.Add(3, defaultLevelParams);

        // 5
        defaultLevelParams = new LevelPlayParams {
            durationMin = 3.0f,
            durationMax = 5.0f,
            motionWidth = 0.2f,
            motionDepthMin = 0.1f,
            motionDepthMax = 0.1f,
            motionSpeed = 1,
            motionDwellMin = 1,
            motionDwellMax = 1,
            levelUpChance = 0.8f,
            spinTokenOnAssistChance = spinTokenChance
        };
        table.Add(5, defaultLevelParams);

        // 10
        defaultLevelParams = new LevelPlayParams {
            durationMin = 3.0f,
            durationMax = 5.0f,
            motionWidth = 0.4f,
            motionDepthMin = 0.2f,
            motionDepthMax = 0.3f,
            motionSpeed = 1.4f,
            motionDwellMin = 5,
            motionDwellMax = 8,
            levelUpChance = 0.8f,
            spinTokenOnAssistChance = spinTokenChance
        };
        table.Add(10, defaultLevelParams);

        // 15
        defaultLevelParams = new LevelPlayParams {
            durationMin = 3.0f,
            durationMax = 5.0f,
            motionWidth = 0.8f,
            motionDepthMin = 0.4f,
            motionDepthMax = 0.5f,
            motionSpeed = 1.4f,
            motionDwellMin = 3,
            motionDwellMax = 5,
            levelUpChance = 0.8f,
            spinTokenOnAssistChance = spinTokenChance
        };
        table.Add(15, defaultLevelParams);

        // 20
        defaultLevelParams = new LevelPlayParams {
            durationMin = 3.0f,
            durationMax = 5.0f,
            motionWidth = 0.8f,
            motionDepthMin = 0.2f,
            motionDepthMax = 0.5f,
            motionSpeed = 2.0f,
            motionDwellMin = 2,
            motionDwellMax = 4,
            levelUpChance = 0.8f,
            spinTokenOnAssistChance = spinTokenChance
        };
        table.Add(20, defaultLevelParams);

        // Freeze ball
        defaultLevelParams = new LevelPlayParams {
            durationMin = 3.0f,
            durationMax = 5.0f,
            motionWidth = 0.0f,
            motionDepthMin = 0.0f,
            motionDepthMax = 0.0f,
            motionSpeed = 0f,
            motionDwellMin = 0,
            motionDwellMax = 0,
            levelUpChance = -Mathf.Infinity,
            spinTokenOnAssistChance = 0
        };
        // Negative keys are special modes. Their levelUpChance of negative infinity lies below any
        // probability, and these four keys share one motionless entry.
        table.Add(-100, defaultLevelParams);
        table.Add(-101, defaultLevelParams);
        table.Add(-102, defaultLevelParams);
        table.Add(-106, defaultLevelParams);

        // Freeze ball
        defaultLevelParams = new LevelPlayParams {
            durationMin = 3.0f,
            durationMax = 5.0f,
            motionWidth = 0.0f,
            motionDepthMin = 0.0f,
            motionDepthMax = 0.0f,
            motionSpeed = 0f,
            motionDwellMin = 0,
            motionDwellMax = 0,
            levelUpChance = -Mathf.Infinity,
            spinTokenOnAssistChance = 2
        };
        // Same as the entry above except spinTokenOnAssistChance is 2.
        table.Add(-103, defaultLevelParams);

        // Zones only.
        defaultLevelParams = new LevelPlayParams {
            durationMin = 3.0f,
            durationMax = 5.0f,
            motionWidth = 0.0f,
            motionDepthMin = 0.0f,
            motionDepthMax = 0.0f,
            motionSpeed = 0f,
            motionDwellMin = 0,
            motionDwellMax = 0,
            levelUpChance = -Mathf.Infinity,
            spinTokenOnAssistChance = 0.0f
        };
        table.Add(-105, defaultLevelParams);

        // Zones only with motion.
        defaultLevelParams = new LevelPlayParams {
            durationMin = 3.0f,
            durationMax = 5.0f,
            motionWidth = 0.2f,
            motionDepthMin = 0.1f,
            motionDepthMax = 0.1f,
            motionSpeed = 1,
            motionDwellMin = 1,
            motionDwellMax = 1,
            levelUpChance = -Mathf.Infinity,
            spinTokenOnAssistChance = 0.0f
        };
        // Motion matches level 5's, with no level-up and no spin tokens.
        table.Add(-104, defaultLevelParams);
    }

    /// <summary>
    /// Walks the keys in ascending order. Level 4 returns key 5, level 5 returns key 5 and level 12
    /// returns key 15. Above 20 no key qualifies, so the fallback from the largest positive key,
    /// 20, comes back. Level -103 returns key -103, and any level below -106 returns -106 because
    /// it is the smallest key.
    /// </summary>
    public LevelPlayParams Select(int level)
    {
        // Starting at 0 means only positive keys can become the fallback.
        var highestKey = 0;
        LevelPlayParams selected = null;
        foreach (var kv in table)
        {
            if (kv.Key >= level)
            {
                return kv.Value;
            }
            if (highestKey < kv.Key)
            {
                selected = kv.Value;
                highestKey = kv.Key;
            }
        }

        return selected;
    }
}
