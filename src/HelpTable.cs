/*
 * Fills the help table when it starts. It clears old rows, then adds one row per help item: the
 * children of HelpLogic.currentHelpViewItem, or every top-level item when none is chosen. Items
 * with children get the category prefab, and the rest get the plain item prefab.
 */
#region Using Statements
using UnityEngine;

using System.Collections;
using System.Collections.Generic;
#endregion

public class HelpTable : GPBehavior
{
	public UITable table;
	public GameObject helpItemPrefab;
	public GameObject helpCategoryItemPrefab;
	
	void Start()
	{
		foreach( Transform child in table.transform )
		{
			Destroy( child.gameObject );
		}
		
		GameObject go;
		GameObject go2 = table.gameObject;
		
		// Shows the chosen category's children if there is one, otherwise every item from
		// HelpViewItemAgent.
		IEnumerable<HelpViewItem> listOfItems = null;
		if( HelpLogic.currentHelpViewItem != null )
		{
			listOfItems = HelpLogic.currentHelpViewItem.subItems;
		}
		else
		{
			listOfItems = HelpViewItemAgent.HelpViewItems.Values;
		}
		
		foreach( HelpViewItem hvi in listOfItems )
		{		
			if( hvi.subItems.Count > 0 )
			{
				go = NGUITools.AddChild( go2, helpCategoryItemPrefab );
				HelpCategoryItem hci = go.GetComponent<HelpCategoryItem>();
				hci.helpViewItem = hvi;
				hci.Initialize();
			}
			else
			{
				go = NGUITools.AddChild( go2, helpItemPrefab );
				HelpItem item = go.GetComponent<HelpItem>();
				item.helpViewItem = hvi;
				item.Initialize();
			}
			
			// Rows are named from list_order and title, e.g. "3. Scoring".
			go.name = hvi.list_order + ". " + hvi.title;
		}
		// Cleared so the next table built falls back to the top-level list unless a category is
		// chosen again.
		HelpLogic.currentHelpViewItem = null;
		
		table.Reposition();
	}
}
