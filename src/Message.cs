/*
 * Message record with id, raw long creation stamp, text, subject, read flag, type, author and
 * original message id, plus a non-serialized attachment list.
 */
using System;
using System.Collections;

public class Message : GPBase 
{
	#region Externally editable fields
	public int id;
	public long created_at;
	public string message;
    public string subject;
    public bool read_flag;
    public Type type;
    public int author;
    public int original_message;
	#endregion
	
	#region Internal state
	[System.NonSerialized]
	public System.Collections.ArrayList attachments;
    /// <summary>
    /// Held alongside created_at as a DateTime; nothing here sets it.
    /// </summary>
    public DateTime createdAt;
	#endregion
	
    public enum Type
    {
        GenericMessage,
        FriendInvite,
        FriendAccept,
        FriendReject,
        FriendRemove,
        Alert,
        CourtLost,
        NewNumber2,
        CourtRenamed,
        RewardEarned,
    }
}
