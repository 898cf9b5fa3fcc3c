/*
 * Holds a single-player city: names, team, target texts for backgrounds, dancers and mascot, a
 * starting level and the ids of its city challenges. ChallengeDetails builds the display text and
 * icon name for a challenge, either from a city challenge entry or from a progress tracker, both
 * going through ChallengeText.
 */
using UnityEngine;

public class SPCity : GPBase 
{
	#region Externally editable fields
	public int id;
	public string display_name;
	public string code_name;
	public int team;
	public string background_1;
	public string background_2;
	public string background_1and2;
	public string dancers;
	public string mascot;
    public int starting_level;
	public int[] sp_city_challenges;
	#endregion

    /// <summary>
    /// id is not copied and keeps its value; the challenge array is cloned, so a null source array
    /// throws.
    /// </summary>
    public void CopyData(SPCity source)
    {
        display_name = source.display_name;
        code_name = source.code_name;
        team = source.team;
        background_1 = source.background_1;
        background_2 = source.background_2;
        background_1and2 = source.background_1and2;
        dancers = source.dancers;
        mascot = source.mascot;
        sp_city_challenges = (int[])source.sp_city_challenges.Clone(); 
        starting_level = source.starting_level;
    }

    #region Model Links
    public Team Team
    {
        get { return team == 0 ? null : TeamAgent.GetTeamById(team); }
    }

    public bool IsCompleted
    {
        // Completion is computed from challenge trackers on every read, not stored.
        get { return ChallengeProgressTrackerAgent.IsSPCityCompleted(id); }
    }
    #endregion

    /// <summary>
    /// The target tag chooses which city text fills placeholder {3}; other tags give an empty
    /// string. Example: description "Hit the {3} {0} times in {2}", tag Mascot, param0 5 gives the
    /// mascot text, 5 and display_name in those places. An index above {3} in the description makes
    /// string.Format throw.
    /// </summary>
    private string ChallengeText(Challenge challenge, int param0, int param1)
    {
        string target;
        if (challenge.target_tag == TargetTag.Background1)
        {
            target = background_1;
        }
        else if (challenge.target_tag == TargetTag.Background2)
        {
            target = background_2;
        }
        else if (challenge.target_tag == TargetTag.Background1and2)
        {
            target = background_1and2;
        }
        else if (challenge.target_tag == TargetTag.Cheerleader)
        {
            target = dancers;
        }
        else if (challenge.target_tag == TargetTag.Mascot)
        {
            target = mascot;
        }
        else
        {
            target = string.Empty;
        }
        var text = string.Format(challenge.description,
                                 param0, param1, display_name, target);
        return text;
    }


    /// <summary>
    /// i indexes sp_city_challenges; the parameters come from that city challenge entry.
    /// </summary>
    public void ChallengeDetails(int i, out string text, out string icon)
    {
        var spcc = SPCityChallengeAgent.GetSPCityChallengeById(
            sp_city_challenges[i]
        );
        var challenge = ChallengeAgent.GetChallengeById(spcc.challenge);
        text = ChallengeText(challenge, spcc.param0, spcc.param1);
        icon = "challenges_icon_" + challenge.icon;
    }

    /// <summary>
    /// Uses the tracker's own parameters rather than the city challenge entry's.
    /// </summary>
    public void ChallengeDetails(ChallengeProgressTracker tracker,
                                 out string text, out string icon)
    {
        var challenge = tracker.Challenge;
        text = ChallengeText(challenge, tracker.param0, tracker.param1);
        icon = "challenges_icon_" + challenge.icon;

        /* PATCH: This is really the responsibiliy of the view, but
         * since we're actually building a separate progress tracker
         * for each challenge, we can get away with including it here.
         * */
        if (challenge.cumulative
            && (tracker.progress > 0)
            && !tracker.isCompleted)
        {
            // Appended only for cumulative challenges that have started and are not completed;
            // progress 3 adds " (3)".
            text += " (" + tracker.progress + ")";
        }


    }
}
