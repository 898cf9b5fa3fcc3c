/// <summary>
/// Stores a challenge's level for a division, keyed by guid, with a runtime dirty flag. CopyData
/// copies every field including that flag.
/// </summary>
[System.Serializable]
public class SPDivisionPlayerChallengeLevel : GPBase
{
	#region Externally editable fields
	public int id;
	public int sp_division;
    public int challenge;
    public int level;
    public string guid;
	#endregion
	
    #region Information we track at runtime
	public bool isDirty;
	#endregion
	
	public void CopyData(SPDivisionPlayerChallengeLevel source)
	{
		id = source.id;
		sp_division = source.sp_division;
        challenge = source.challenge;
		level = source.level;
		guid = source.guid;
		isDirty = source.isDirty;
	}
}
