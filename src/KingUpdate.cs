/*
 * Records whether the player became king and the previous king's name.
 */
using System.Net.Mime;

public class KingUpdate : GPBase
{
    #region Externally editable fields
    public bool becameKing;
    public string previousKingName;
    #endregion
}
