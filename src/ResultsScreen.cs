/*
 * Fills the results panel from the current score and shot clock, then sends a Results analytics
 * event carrying the score counters as strings.
 */
using UnityEngine;
using System.Collections.Generic;

class ResultsScreen : GPBehavior
{
    public UILabel assists;
    public UILabel score;
    public UILabel time;
    public Color backgroundColor = Color.white;


    void Start()
    {
        ScreenBackground.ChangeColor(backgroundColor);

        // The assists and score labels use their existing text as a format string, so that text
        // must contain a {0} placeholder.
        assists.text = string.Format(assists.text, Scorekeeper.score.shotsAssisted);
        score.text = string.Format(score.text, Scorekeeper.score.points);

        // Time is floored to whole seconds and shown as minutes and zero-padded seconds; for
        // example, 125.7 s becomes 125 and prints as 2:05.
        int totalseconds = Mathf.FloorToInt(ShotClock.ElapsedTime);
        time.text = string.Format("Time:\n[FF7B00]{0}:{1:00}", totalseconds / 60, totalseconds % 60);

        Dictionary<string, string> parameters = new Dictionary<string, string>();
        parameters.Add("points", Scorekeeper.score.points.ToString());
        parameters.Add("shots", Scorekeeper.score.shotsMade.ToString());
        parameters.Add("assists", Scorekeeper.score.shotsAssisted.ToString());
        parameters.Add("steals", Scorekeeper.score.shotsStolen.ToString());
        parameters.Add("misses", Scorekeeper.score.shotsMissed.ToString());
        parameters.Add("tokens", Scorekeeper.score.spinTokensWon.ToString());
        parameters.Add("streakLevel", Scorekeeper.score.streakLevel.ToString());
        parameters.Add("streakUnits", Scorekeeper.score.streakUnits.ToString());

        Analytics.TriggerEvent("Results", parameters, false);
    }
}
