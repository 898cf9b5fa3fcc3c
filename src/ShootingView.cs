/*
 * Lists the element names that make up the shooting view.
 */
using UnityEngine;

class ShootingView : View
{
	public static string[] view	= new string[] { 
		"Shooting Element",
		"Score Display Element",
		"Spin Token Display Element",
		"Streak Display Element",
	};
}
