/*
 * Acts as one locker grid cell: Initialize shows an item's name, glow, icon and owned count, and a
 * click opens the details popup for that same item.
 */
using UnityEngine;

class LockerSubItem : GPBehavior {
    public GameObject glow;
    public UILabel label;
    public UISprite image;
    public UILabel quantityLabel;
    Item item;
    
    public void Initialize(Item item) {
        this.item = item;
        label.text = item.display_name.ToUpper();
        glow.active = item.priority >= 100;
        image.spriteName = "basketball_icon_" + item.code_name;
        int quantity = PlayerItemAgent.GetPlayerItemQuantity(item.id);
        quantityLabel.enabled = quantity > 0;
        quantityLabel.text = quantity.ToString();
    }
    
    public void OnClick() {
        LogWarning("Clicked LockerSubItem");
        ViewManager.Push(new [] { "Locker Details Popup Element" }, 
                         true, null, null);
        // Runs after the push, relying on it having woken the popup so that LockerDetailsPopup's
        // static instance refers to it.
        LockerDetailsPopup.Initialize(item);
    }
}
