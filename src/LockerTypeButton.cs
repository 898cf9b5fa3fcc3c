/*
 * Opens the locker category screen and sets which category LockerSubLogic shows.
 */
using UnityEngine;

class LockerTypeButton : GPBehavior {
    public Item.Type type;
    
    void OnClick() {
        ViewManager.Push(typeof(LockerSubView), false, null, null);
        LockerSubLogic.type = type;
    }
}
