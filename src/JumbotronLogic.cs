/*
 * Publishes this object as Broker.jumbotron while it exists and clears it on destroy.
 */
#region Using Statements
using UnityEngine;

#endregion

class JumbotronLogic : GPBehavior
{
	void Awake()
	{
		Broker.jumbotron = gameObject;
	}
	
	void OnDestroy()
	{
		Broker.jumbotron = null;
	}
}
