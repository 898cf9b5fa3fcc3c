/*
 * Static hub that decouples game code from listeners: senders call an On method, which invokes
 * whatever handlers are subscribed to the matching delegate. Events cover screen transitions, map
 * visibility, shots, power ups and integer payloads such as points or coins; plain Action fields
 * cover streak, game, results, promotion and king changes. Every call is synchronous on the
 * caller's thread, so handlers finish before the sender continues.
 */
using System;

static class Messenger
{
    /// <summary>
    /// Callback shapes: a ball alone, an integer payload, or a ball plus the target tag it reached.
    /// </summary>
    public delegate void BallEvent(Ball ball);
    public delegate void IntEvent(int count);
    public delegate void ShotEvent(Ball ball, TargetTag targetTag);

    /// <summary>
    /// These are public fields, not events, so outside code can invoke them directly or assign with
    /// =, which discards every earlier subscriber; add handlers with += instead. onPromotionChanged
    /// has no raise method in this class.
    /// </summary>
    public static Action onPromotionChanged;
    public static Action onLocationServiceDisabled;
    public static Action onStreakChanged;
    public static Action onAllStarStreakStart;
    public static Action onAllStarStreakEmpty;
    public static Action onShootingGameStart;
    public static Action onShootingGameEnd;
    public static Action onResultsFlowStart;
    public static Action onBecameKing;

    /// <summary>
    /// As events, these can only be subscribed or unsubscribed from outside, so raising them must
    /// go through the matching On method.
    /// </summary>
    public static event Action onTransitionToShootingEnd;
    public static event Action onTransitionToMapStart;
    public static event Action onTransitionToMapEnd;
    public static event Action onMapViewVisible;
    public static event Action onMapViewHidden;

    /// <summary>
    /// Shot outcomes each deliver the ball and the tag of the target involved.
    /// </summary>
    public static event ShotEvent onShotMade;
    public static event ShotEvent onAssist;
    public static event ShotEvent onAlleyOop;
    public static event ShotEvent onSteal;
    public static event ShotEvent onHitActive;
    public static event ShotEvent onMissed;

    public static event BallEvent onPowerDownAvoided;
    public static event BallEvent onPowerUpApplied;

    public static event IntEvent onPointsAwarded;
    public static event IntEvent onSpinTokensAwarded;
    public static event IntEvent onClockExpiredWithBalls;
    public static event IntEvent onPowerUpBallsWon;
    public static event IntEvent onCoinWon;
    public static event IntEvent onPrizesWon;
    public static event IntEvent onSPCityCompleted;

    /// <summary>
    /// Each raise method follows this pattern: the null check skips the call when nobody has
    /// subscribed, since invoking a null delegate throws. Handlers then run in subscription order,
    /// and an exception from one stops the remaining ones.
    /// </summary>
    public static void OnTransitionToShootingEnd()
    {
        if (onTransitionToShootingEnd != null)
        {
            onTransitionToShootingEnd();
        }
    }

    public static void OnTransitionToMapStart()
    {
        if (onTransitionToMapStart != null)
        {
            onTransitionToMapStart();
        }
    }

    public static void OnTransitionToMapEnd()
    {
        if (onTransitionToMapEnd != null)
        {
            onTransitionToMapEnd();
        }
    }

    public static void OnMapViewVisible()
    {
        if (onMapViewVisible != null)
        {
            onMapViewVisible();
        }
    }

    public static void OnMapViewHidden()
    {
        if (onMapViewHidden != null)
        {
            onMapViewHidden();
        }
    }

    /// <summary>
    /// onLocationServiceDisabled is a public field, so it can also be invoked without this method.
    /// </summary>
    public static void OnLocationServiceDisabled()
    {
        if (onLocationServiceDisabled != null)
        {
            onLocationServiceDisabled();
        }
    }

    /// <summary>
    /// The same ball and tag go to every subscriber in turn.
    /// </summary>
    public static void OnShotMade(Ball ball, TargetTag targetTag)
    {
        if (onShotMade != null)
        {
            onShotMade(ball, targetTag);
        }
    }

    public static void OnAssist(Ball ball, TargetTag targetTag)
    {
        if (onAssist != null)
        {
            onAssist(ball, targetTag);
        }
    }

    public static void OnAlleyOop(Ball ball, TargetTag targetTag)
    {
        if (onAlleyOop != null)
        {
            onAlleyOop(ball, targetTag);
        }
    }

    public static void OnSteal(Ball ball, TargetTag targetTag)
    {
        if (onSteal != null)
        {
            onSteal(ball, targetTag);
        }
    }

    public static void OnHitActive(Ball ball, TargetTag targetTag)
    {
        if (onHitActive != null)
        {
            onHitActive(ball, targetTag);
        }
    }

    public static void OnMissed(Ball ball, TargetTag targetTag)
    {
        if (onMissed != null)
        {
            onMissed(ball, targetTag);
        }
    }

    public static void OnPowerDownAvoided(Ball ball)
    {
        if (onPowerDownAvoided != null)
        {
            onPowerDownAvoided(ball);
        }
    }

    public static void OnPowerUpApplied(Ball ball)
    {
        if (onPowerUpApplied != null)
        {
            onPowerUpApplied(ball);
        }
    }

    /// <summary>
    /// The count is forwarded unchecked, so zero or negative values reach handlers unchanged.
    /// </summary>
    public static void OnPointsAwarded(int count)
    {
        if (onPointsAwarded != null)
        {
            onPointsAwarded(count);
        }
    }

    public static void OnSpinTokensAwarded(int count)
    {
        if (onSpinTokensAwarded != null)
        {
            onSpinTokensAwarded(count);
        }
    }

    public static void OnClockExpiredWithBalls(int count)
    {
        if (onClockExpiredWithBalls != null)
        {
            onClockExpiredWithBalls(count);
        }
    }

    public static void OnPowerUpBallsWon(int count)
    {
        if (onPowerUpBallsWon != null)
        {
            onPowerUpBallsWon(count);
        }
    }

    public static void OnCoinWon(int count)
    {
        if (onCoinWon != null)
        {
            onCoinWon(count);
        }
    }

    public static void OnPrizesWon(int count)
    {
        if (onPrizesWon != null)
        {
            onPrizesWon(count);
        }
    }

    /// <summary>
    /// The integer passed here is a city id, carried through IntEvent whose parameter is named
    /// count.
    /// </summary>
    public static void OnSPCityCompleted(int sp_city)
    {
        if (onSPCityCompleted != null)
        {
            onSPCityCompleted(sp_city);
        }
    }

    /// <summary>
    /// The remaining raisers wrap public Action fields but behave the same way as the event raisers
    /// above.
    /// </summary>
    public static void OnStreakChanged()
    {
        if (onStreakChanged != null)
        {
            onStreakChanged();
        }
    }

    public static void OnAllStarStreakStart()
    {
        if (onAllStarStreakStart != null)
        {
            onAllStarStreakStart();
        }
    }

    public static void OnAllStarStreakEmpty()
    {
        if (onAllStarStreakEmpty != null)
        {
            onAllStarStreakEmpty();
        }
    }

    public static void OnShootingGameStart()
    {
        if (onShootingGameStart != null)
        {
            onShootingGameStart();
        }
    }

    public static void OnShootingGameEnd()
    {
        if (onShootingGameEnd != null)
        {
            onShootingGameEnd();
        }
    }

    public static void OnResultsFlowStart()
    {
        if (onResultsFlowStart != null)
        {
            onResultsFlowStart();
        }
    }

    public static void OnBecameKing()
    {
        if (onBecameKing != null)
        {
            onBecameKing();
        }
    }
}
