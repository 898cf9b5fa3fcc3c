/*
 * Sets Title.Text from the public static StringTable field named "interstitialTitle" plus
 * InterstitialView.content, matched by reflection with case ignored.
 */
#region Using Statements
using UnityEngine;

using System.Reflection;
#endregion

class InterstitialTitle : GPBehavior
{
	void Start()
	{
		string fieldName = "interstitialTitle"+InterstitialView.content;
		// GetField returns null when no field matches, so the field must exist for GetValue to
		// succeed.
		FieldInfo f = typeof( StringTable ).GetField( fieldName, BindingFlags.Static|BindingFlags.Public|BindingFlags.IgnoreCase );
		Title.Text = (string)f.GetValue( null );
	}
}
