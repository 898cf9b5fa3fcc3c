/*
 * Division button on the map. It stays hidden until the tutorial is completed, then fades its
 * image in if the division is unlocked or hides the image if locked. At zoom 0, a single click
 * opens the division details after half a second, while a double click zooms in and cancels that
 * pending open.
 */
using UnityEngine;

class SPMapDivisionButton : GPBehavior
{
    public string spDivisionName;
    public GameObject image;

    private SPDivision spDivision;


    void Start()
    {
        spDivision = SPDivisionAgent.FindSPDivisionByName(spDivisionName);

        if (!SPTutorialLogic.IsCompleted)
        {
            NGUITools.SetActive(gameObject, false);
        }
        else if (spDivision.IsUnlocked)
        {
            TweenColor tc = TweenColor.Begin(image, 2f, Color.white);
            tc.from = new Color(1f, 1f, 1f, 0f);
        }
        else
        {
            NGUITools.SetActive(image, false);
        }
    }

    void OnClick()
    {
        if (SPMapLogic.Zoom == 0)
        {
            // CancelInvoke clears any earlier pending open, so rapid clicks schedule just one.
            CancelInvoke();
            Invoke("ShowDivisionDetails", 0.50f);
        }
    }

    private void ShowDivisionDetails()
    {
        SPDivisionViewLogic.spDivision = spDivision;
        ViewManager.Push(typeof(SPDivisionChallengeView));
        ViewManager.Tag("Jumbotron");
    }

    void OnDoubleClick()
    {
        if (SPMapLogic.Zoom == 0)
        {
            SPMapLogic.Zoom = 1;
            CancelInvoke();
        }
    }
}
