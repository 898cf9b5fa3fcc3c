/*
 * Builds the locker sub-screen for the category held in the static type, which LockerTypeButton
 * sets. Start sets the title and coming-soon text for that category, clears the regular grid, then
 * adds one LockerSubItem per item and repositions the grid. Only the power-up category loads
 * items, so the other cases leave the grid empty with the coming-soon text shown.
 */
using UnityEngine;
using System.Collections.Generic;

class LockerSubLogic : GPBehavior {
    public UICenteredGrid regularGrid;
    public UICenteredGrid featuredGrid;
    public GameObject itemPrefab;
    public UILabel comingSoonText;
    /// <summary>
    /// Shared by all instances and must be set before Start runs; a value with no case gives an
    /// empty grid and leaves the title as it was.
    /// </summary>
    public static Item.Type type;
    List<Item> items;
    
    void Start() {
        items = new List<Item>();
        switch (type) {
        case Item.Type.CommonBall:
            Title.Text = "Goofballs".ToUpper();
            comingSoonText.text = 
                "Coming Soon! \n\n Unlock awesome bonuses with all new " + 
                "basketballs!";
            break;
        case Item.Type.PowerUpBall:
            items.AddRange(ItemAgent.FindItemsByType(Item.Type.PowerUpBall));
            Title.Text = "Power-ups".ToUpper();
            // Power-ups have real items, so the coming-soon text is blanked.
            comingSoonText.text = string.Empty;
            break;
        case Item.Type.GameChanger:
            Title.Text = "Game Changers".ToUpper();
            comingSoonText.text = 
                "Coming soon! \n\n Take your game to the next level with " + 
                "powerful Game Changers!";
            break;
        case Item.Type.Custom:
            Title.Text = "Team Store".ToUpper();
            comingSoonText.text = 
                "Coming Soon! \n\n Customize your Courts with cheerleaders, " + 
                "team mascots and other cool items!";
            break;
        default: break;
        }
        GameObject grid = regularGrid.gameObject;
        foreach (Transform child in grid.transform) {
            // Hidden now, so the layout skips them until Destroy takes them at the frame's end.
            child.gameObject.active = false;
            Destroy(child.gameObject);
        }
        foreach (Item item in items) {
            GameObject parent = grid;
            GameObject go = NGUITools.AddChild(parent, itemPrefab);
            LockerSubItem instance = go.GetComponent<LockerSubItem>();
            // Names each cell by priority, e.g. priority 120 and name "Ball" give "120. Ball",
            // while priority 50 gives "x 50. Ball".
            go.name = item.priority + ". " + item.display_name;
            if (item.priority < 100) {
                go.name = "x " + go.name;
            }
            instance.Initialize(item);
        }
        // Lays out the grid once, after every new cell exists.
        regularGrid.Reposition();
    }
}
