/*
 * Runs the end-of-game results sequence. Once the intro finishes, it reports results, pushes an
 * empty jumbotron view and attaches a ScreenFlow whose screen order depends on whether the court
 * is multiplayer, a tutorial or ordinary single-player. The close, shoot-again and powerup buttons
 * are hidden from Start until the flow reports its first finished cycle, and then they appear
 * according to tutorial state. The cycle handler unsubscribes itself, so the buttons are revealed
 * only once per instance.
 */
using UnityEngine;
using System;

class ResultsLogic : GPBehavior
{
    public GameObject closeButton;
    public GameObject shootAgainButton;
    public GameObject setPowerupButton;
    public ScreenFlow flow;

    private Type[] spSequence = new Type[] {
        typeof(SpinToWinResultsScreen),
        typeof(ResultsScreenLogic),
        typeof(ChallengeCompletedScreen),
        typeof(ChallengesScreen),
        typeof(AchievementsScreenLogic)
    };

    private Type[] mpSequence = new Type[] {
        typeof(SpinToWinResultsScreen),
        typeof(ResultsScreenLogic),
        typeof(CourtLeadersScreen),
        typeof(BecameKingScreenLogic),
        typeof(AchievementsScreenLogic)
    };

    private Type[] tutorialSequence = new Type[] {
        typeof(SpinToWinResultsScreen),
        typeof(TutorialResultScreen),
        typeof(ChallengeCompletedScreen),
        typeof(ChallengesScreen),
        typeof(AchievementsScreenLogic)
    };

    /// <summary>
    /// Outside a tutorial, shoot-again follows the court's CanShoot and powerup is offered. In a
    /// tutorial, powerup is never shown and shoot-again stays available only while the tutorial
    /// city is not completed. Every button is also gated by active, so false hides all three.
    /// </summary>
    private void SetControlsActive(bool active)
    {
        bool shootAgain;
        bool powerup;

        if (SPTutorialLogic.activeTutorial == SPTutorialLogic.TutorialType.None)
        {
            shootAgain = Broker.SelectedCourt.CanShoot;
            powerup = true;
        }
        else
        {
            powerup = false;
            shootAgain = !Broker.SelectedCourt.SPCity.IsCompleted;
        }

        NGUITools.SetActive(closeButton, active);
        NGUITools.SetActive(shootAgainButton, shootAgain && active);
        NGUITools.SetActive(setPowerupButton, powerup && active);
    }

    void Start()
    {
        SetControlsActive(false);

        ScreenFlow.onCycleFinished += OnCycleFinished;
    }

    void OnIntroFinished()
    {
        EffectsConduit.TriggerEvent(Broker.GameCamera, EffectEvent.Type.Visible, "Main");

        ViewManager.Tag("Powerup Flow Start");
        BeginResultsFlow();
    }

    void OnDestroy()
    {
        ScreenFlow.onCycleFinished -= OnCycleFinished;
    }

    void OnCycleFinished()
    {
        SetControlsActive(true);

        ScreenFlow.onCycleFinished -= OnCycleFinished;
    }

    void BeginResultsFlow()
    {
        KingUpdateAgent.kingUpdate = null;

        SendResults();
        Messenger.OnResultsFlowStart();
        ViewManager.Push(new string[0], true);
        ViewManager.Tag("JumbotronScreen");

        ScreenFlow flow = gameObject.AddComponent<ScreenFlow>();

        Court court = Broker.SelectedCourt;
        // The multiplayer check comes first, so an MP court uses the MP sequence even if a
        // tutorial is flagged active.
        if (court.IsMPCourt)
        {
            flow.sequence = mpSequence;
        }
        else if (SPTutorialLogic.activeTutorial != SPTutorialLogic.TutorialType.None)
        {
            flow.sequence = tutorialSequence;
        }
        else
        {
            flow.sequence = spSequence;
        }

        ScreenFlow.Start();
    }

    private void SendResults()
    {
        Court court = Broker.SelectedCourt;

        PlayerChangeAgent.UpdateServer();

        // Player changes are uploaded after every game; only MP courts also save the score to the
        // server.
        if (!court.IsMPCourt)
        {
            return;
        }

        ResultsAgent.SaveAndUpdateServer(Scorekeeper.score);
    }
}
