/*
 * Tags the current view "JumbotronScreen" on wake, then on start moves under Broker.jumbotron and
 * sets the screen background color.
 */
#region Using Statements
using UnityEngine;
#endregion

class JumbotronScreen : GPBehavior
{
	public Color backgroundColor = Color.black;
	
	void Awake()
	{
		ViewElement viewElement = GetComponent<ViewElement>();
		
		ViewManager.Tag( "JumbotronScreen" );
	}
	
	void Start()
	{
		// JumbotronLogic must already have registered the jumbotron, or this dereferences null.
		transform.parent = Broker.jumbotron.transform;
		ScreenBackground.ChangeColor( backgroundColor );
	}
}
