/*
 * Describes a named, versioned asset bundle at a URL, with runtime update and loaded-bundle
 * fields.
 */
using UnityEngine;

public class AssetBundleRep : GPBase
{
	#region Externally editable fields
	public string name;
	public int version;
	public string url;
	#endregion
	
	#region Internal state
	public bool updateInProgress = false;
	public AssetBundle bundle = null;
	#endregion
}
