/*
 * Plain alert record with a title, text and a blocking flag.
 */
using UnityEngine;


public class Alert
{
    #region Externally editable fields
	public int id;
	public string title;
    public string text;
    public bool blocking;
    #endregion
}
