/*
 * The button is kept only on CourtLost messages; other types destroy it at Start. Clicking reads a
 * court from the "object" table of the first attachment, sets the court's center as an explicit
 * location, starts the location service and calls GameMode.TransitionToMP.
 */
using System;
using System.Collections;

using UnityEngine;
using Object = UnityEngine.Object;

public class MessageItemMapItButton : GPBehavior
{
	public MessageItem item;
	
	void Start()
	{
		if (item.message.type != Message.Type.CourtLost)
		{
			Object.Destroy(gameObject);
			return;
		}
	}

	void OnClick()
	{
		Court court;
		Hashtable attachment = (Hashtable)((Hashtable)item.message.attachments[0])["object"];
		Reflect.FromJson(out court, attachment);

		GPLocationService.SetExplicitLocation(court.center);
		GPLocationService.StartService(false);

		GameMode.TransitionToMP();
	}
}
