/// <summary>
/// One round's tally, kept by Scorekeeper and posted to the server with the results.
/// </summary>
[System.Serializable]
public class Score
{
	public int court_id;
	public int points;
	public int shotsMade;
	public int shotsMissed;
	public int shotsAssisted;
	public int shotsStolen;
	public int spinTokensWon;
	public int streakLevel;
	public int streakUnits;
}
