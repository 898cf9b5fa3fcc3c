/*
 * Explains why a division is locked, reading its text from a StringTable static field selected by
 * the division's display name; the screen is valid only while the division is locked.
 */
using UnityEngine;
using System.Reflection;

class SPDivisionLockedScreen : GPBehavior
{
    public UILabel about;

    public static string[] screen = new string[] {
        "Team Background Screen",
        "SP Division Locked Screen"
    };

    void Awake()
    {
        string key = "divisionLocked" + SPDivisionViewLogic.spDivision.display_name;
        // The lookup ignores case. If no public static field matches, GetField returns null and
        // the next line throws.
        FieldInfo field = typeof(StringTable).GetField(key, BindingFlags.IgnoreCase | BindingFlags.Static | BindingFlags.Public);
        about.text = (string)field.GetValue(null);
    }

    void Start()
    {
        ViewManager.Tag("Screen");
    }

    public static bool IsValid(ref bool wait)
    {
        return !SPDivisionViewLogic.spDivision.IsUnlocked;
    }
}
