/*
 * Help entry with title, text and icon, ordered by list_order under a parent id; subItems starts
 * empty.
 */
using System.Collections.Generic;
using UnityEngine;

public class HelpViewItem : GPBase {
    #region Externally editable fields
    public int id;
    public int parent;
    public int list_order;
    public string icon;
    public string text;
    public string title;
    #endregion
    public List<HelpViewItem> subItems = new List<HelpViewItem>();
}
