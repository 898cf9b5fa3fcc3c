/*
 * Lists the elements that make up the profile view and maps each profile button to the view type
 * it opens, and to whether that view needs a web connection.
 */
using System;
using UnityEngine;

public class ProfileView
	: View
{
	public enum Buttons
	{
		Kingdom, Statistics, Achievements, Messages
	}

	public static string[]
		view = new string[] {
		"Asphalt Background Element",
		"Top Border Element",
		"Menu",
		"Profile Title Element",
		"Bottom Border Element",
		"Profile Data Element",
		"Favorite Team Logo Element",
		"Profile Element",
		"Back Button Element"
	};

	public static bool ViewRequiresWeb(Buttons button)
	{
		switch (button)
		{
			// MetaView which will require a web connection.
			case Buttons.Kingdom:
			case Buttons.Messages:
				// Kingdom and Messages are the only buttons reported as needing the web.
				return true;

			// MetaView's which work entirely on device.
			case Buttons.Statistics:
			case Buttons.Achievements:
			
			// Statistics falls through to the default case and returns false.
			default:
				return false;
		}
	}
	
	public static Type SelectView(Buttons button)
	{
		switch (button)
		{
			case Buttons.Kingdom:
				return typeof(KingdomView);
			case Buttons.Statistics:
				// Statistics maps to null, as does any unknown value, and ProfileViewButton passes
				// the result straight to ViewManager.Push.
				return null;
			case Buttons.Achievements:
				return typeof(AchievementsView);
			case Buttons.Messages:
				return typeof(MessagesView);
			default:
				return null;
		}
	}
}
