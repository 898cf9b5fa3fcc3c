using UnityEngine;

/// <summary>
/// This hackery is necessary to work around a known issue with Unity.
/// The StreamingUpdate trait makes it so some MonoBehaviours don't get
/// their Awake called properly (http://forum.unity3d.com/threads/195874-Camera-object-Awake-is-not-called-when-its-mesh-is-baked-in-scene).
/// This behavior is part of the MegaModifyObject components.
/// So, we cannot attach agents to the hierarchy.
/// </summary>
class AgentAgent : GPBehavior
{
    /// <summary>
    /// Touching each agent runs its static constructor, which registers its web handlers.
    /// Destroying the component afterwards leaves the registrations in place.
    /// </summary>
    void Awake()
    {
        AlertAgent.Initialize();
        AchievementAgent.Initialize();
        SocialAchievementAgent.Initialize();
        AchievementUnlockedEventAgent.Initialize();
        AchievementProgressTrackerAgent.Initialize();
        BallSelectorLootAgent.Initialize();
        ChallengeAgent.Initialize();
        ChallengeProgressTrackerAgent.Initialize();
        // Only the agents listed here are touched; any static constructor that loads data, such as
        // the progress tracker agents', runs at this point.
        ConfigAgent.Initialize();
        CourtAgent.Initialize();
        CourtLeadersAgent.Initialize();
        CourtSearchAgent.Initialize();
        HelpViewItemAgent.Initialize();
        ItemAgent.Initialize();
        KingUpdateAgent.Initialize();
        MessageAgent.Initialize();
        PlayerAgent.Initialize();
        PlayerCourtAgent.Initialize();
        PlayerItemAgent.Initialize();
        PlayerChangeAgent.Initialize();
        PromotionAgent.Initialize();
        ResultsAgent.Initialize();
        SPCourtAgent.Initialize();
        SPCityAgent.Initialize();
        SPCityChallengeAgent.Initialize();
        SPCityLinkAgent.Initialize();
        SPDivisionAgent.Initialize();
        SPDivisionChallengeLootAgent.Initialize();
        SPDivisionPlayerChallengeLevelAgent.Initialize();
        SpinToWinPrizeAgent.Initialize();
        SponsorAgent.Initialize();
        TeamAgent.Initialize();
        ResourcesAgent.Initialize();

        RemoteResourcesAgent.Initialize();
        
        // Only this component is destroyed, not its game object.
        Destroy(this);
    }
}
