/*
 * Tutorial map pin. Initialize copies its callout to the court, and only when unlocked does it
 * show the team icon and accept clicks. Clicking selects this pin, sets the active tutorial from
 * id and opens court details. Pressing fades a glow in; releasing fades it out and then hides it.
 */
using UnityEngine;

class SPTutorialCourt : MapCourt
{
    public int id;
    public string callout = string.Empty;

    public UISprite icon;
    public GameObject locked;
    public GameObject glow;
    public GameObject pressedGlow;

    public override void Initialize(Court court, bool unlocked, bool completed)
    {
        this.court = court;

        court.callout = callout;

        locked.active = !unlocked;

        if (unlocked)
        {
            icon.spriteName = court.SPCity.Team.code_name;
            icon.MakePixelPerfect();
        }
        else
        {
            icon.enabled = false;
        }

        collider.enabled = unlocked;

        glow.active = false;
        pressedGlow.active = false;
    }

    void OnClick()
    {
        Broker.SelectedMapCourt = this;
        // id is cast directly to the tutorial enum, so each pin's id must match a TutorialType
        // value.
        SPTutorialLogic.activeTutorial = (SPTutorialLogic.TutorialType)id;

        ViewManager.Push(typeof(CourtDetailsView));
    }

    void OnPress(bool pressed)
    {
        if (pressed)
        {
            pressedGlow.active = true;
            TweenColor.Begin(pressedGlow, 0.2f, Color.white);
        }
        else
        {
            TweenColor tc = TweenColor.Begin(pressedGlow, 0.2f, new Color(1f, 1f, 1f, 0f));
            // The glow is deactivated only after the fade-out finishes, so the tween stays
            // visible.
            tc.onFinished = delegate(UITweener tweener)
            {
                pressedGlow.active = false;
            };
        }
    }
}
