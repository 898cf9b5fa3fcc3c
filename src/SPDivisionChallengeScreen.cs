/*
 * Shows the challenges of the division chosen on the map, filling one label and icon per challenge
 * tracker from the owning city's challenge details. It is valid only for unlocked divisions, the
 * complement of the locked screen in the same flow.
 */
using UnityEngine;
using System.Collections.Generic;

class SPDivisionChallengeScreen : GPBehavior
{
    public UILabel[] challengeLabels;
    public UISprite[] challengeIcons;

    public static string[] screen = new string[] {
        "Team Background Screen",
        "SP Division Challenge Screen"
    };

    void Awake()
    {
        List<ChallengeProgressTracker> trackers =
            ChallengeProgressTrackerAgent.FindTrackersBySPDivision(SPDivisionViewLogic.spDivision);

        // Trackers beyond the available label slots are dropped, and extra labels keep their
        // existing content.
        int count = Mathf.Min(trackers.Count, challengeLabels.Length);
        for (int i = 0; i < count; ++i)
        {
            ChallengeProgressTracker tracker = trackers[i];
            // A tracker without a positive city id falls back to the division's first city.
            SPCity spcity = SPCityAgent.GetSPCityById(tracker.sp_city > 0 ? tracker.sp_city : SPDivisionViewLogic.spDivision.sp_cities[0]);

            string details;
            string image_resource;
            spcity.ChallengeDetails(tracker, out details, out image_resource);

            challengeLabels[i].text = details.ToUpper();
            challengeIcons[i].spriteName = image_resource.ToLower();
        }
    }

    void Start()
    {
        ViewManager.Tag("Screen");
    }

    public static bool IsValid(ref bool wait)
    {
        return SPDivisionViewLogic.spDivision.IsUnlocked;
    }
}
