/*
 * Builds the help tree from two web results. "helpScene" items are stored by id, and
 * "helpSubScene" items are appended to the subItems list of the item named by their parent field.
 */
using UnityEngine;
using System.Collections.Generic;

public static class HelpViewItemAgent
{
    static Dictionary<int, HelpViewItem> helpViewItems;

    static HelpViewItemAgent()
    {
        helpViewItems = new Dictionary<int, HelpViewItem>();
        WebAgent.HandleWebResults("helpScene", HelpViewItemHandler, false);
        WebAgent.HandleWebResults("helpSubScene", HelpViewSubItemHandler, false);
    }

    public static Dictionary<int, HelpViewItem> HelpViewItems
    {
        get { return helpViewItems; }
    }

    public static void Initialize()
    {

    }

    private static void HelpViewItemHandler(object json, ref bool interrupt)
    {
        HelpViewItem[] HelpViewItemObj;
        Reflect.FromJson(out HelpViewItemObj, json);

        foreach (HelpViewItem helpViewItem in HelpViewItemObj)
        {
            helpViewItems[helpViewItem.id] = helpViewItem;
        }
    }

    private static void HelpViewSubItemHandler(object json, ref bool interrupt)
    {
        HelpViewItem[] HelpViewItemObj;
        Reflect.FromJson(out HelpViewItemObj, json);

        foreach (HelpViewItem helpViewItem in HelpViewItemObj)
        {
            // Indexes by parent directly, so the parent scene must already have arrived through
            // the other handler, or KeyNotFoundException is thrown.
            helpViewItems[helpViewItem.parent].subItems.Add(helpViewItem);
        }
    }
}
