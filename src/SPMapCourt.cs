/*
 * Map pin for a single-player city. Initialize picks the pin sprite from lock and completion state
 * and shows the team logo. Edge cities start a queued pulse animation one second after being
 * enabled.
 */
using UnityEngine;

public class SPMapCourt : MapCourt
{
    public UISprite pin;
    public UISprite logo;
    public bool isUnLocked;
    public bool isCompleted;
    public bool isEdgeCity;

    public override void Initialize(Court court, bool isUnLocked, bool isCompleted)
    {
        this.court = court;

        // Locked pins ignore completion: locked gives red_locked_city, unlocked and completed
        // gives blue_city_completed, and otherwise the pin is blue_city.
        string pin_icon = isUnLocked ? isCompleted ? "blue_city_completed" : "blue_city" : "red_locked_city";
        pin.spriteName = pin_icon;
        pin.MakePixelPerfect();

        // logo
        string logoName = court.SPCity.Team.code_name;
        logo.spriteName = logoName;
        logo.MakePixelPerfect();

        this.isUnLocked = isUnLocked;
        this.isCompleted = isCompleted;
    }

    void OnEnable()
    {
        if (isEdgeCity)
        {
            Invoke("StartPulseAnimation", 1.0f);
        }
    }

    void StartPulseAnimation()
    {
        animation.Play("pulse", AnimationPlayMode.Queue);
    }
}
