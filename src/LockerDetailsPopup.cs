/*
 * Fills a popup with one item's details. Awake records the latest instance in a static field, and
 * the static Initialize stores the item there and copies its name, description, highlight, icon
 * and owned count into the widgets.
 */
using UnityEngine;

class LockerDetailsPopup : GPBehavior
{
    static LockerDetailsPopup instance = null;
    
    public GameObject glow;
    public UILabel title;
    public UILabel body;
    public UISprite image;
    public UILabel quantityLabel;
    Item item;
    
    void Awake()
    {
        instance = this;
    }
    
    /// <summary>
    /// Works on whichever popup woke last, so a popup must have run Awake before this is called.
    /// </summary>
    static public void Initialize(Item item)
    {
        instance.item = item;
        instance.InstanceInitialize();
    }
    
    void InstanceInitialize()
    {
        title.text = item.display_name.ToUpper();
        body.text = item.description.ToUpper();
        // Glow marks items of priority 100 or more, the same threshold LockerSubItem uses.
        glow.active = item.priority >= 100;
        image.spriteName = "basketball_icon_" + item.code_name;
        int quantity = PlayerItemAgent.GetPlayerItemQuantity(item.id);
        // The count label is hidden at zero but still given its text, e.g. "0".
        quantityLabel.enabled = quantity > 0;
        quantityLabel.text = quantity.ToString();
    }
}
