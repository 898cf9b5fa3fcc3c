/*
 * Intro screen shown before a tutorial game, with text chosen by the active tutorial type and
 * upper-cased into the label. It is valid only when the selected map pin is a tutorial court.
 */
using UnityEngine;

class TutorialIntroScreen : GPBehavior
{
		public UILabel label;

    public static string[] screen = new string[] {
        "Team Background Screen",
        "Tutorial Intro Screen"
    };


    void Awake()
    {
        label.text = GetIntroText().ToUpper();
    }

    public static bool IsValid(ref bool wait)
    {
        // Setting advanceTime here is a side effect of the validity check, applied whether or not
        // the screen turns out to be valid.
        ScreenFlow.advanceTime = 7f;
        return Broker.SelectedMapCourt is SPTutorialCourt;
    }

    static string GetIntroText()
    {
        switch (SPTutorialLogic.activeTutorial)
        {
            case SPTutorialLogic.TutorialType.Shooting:
                return "Welcome to training camp!\n\n" +
                    "If you want to make it to the pros, you'll have to practice.  Let's see what your shot looks like.";
            case SPTutorialLogic.TutorialType.Passing:
                return "Teamwork!\n\n" +
					"Ok, lets see how you move the ball.\n\n" +
					"Remember, talent wins games but teamwork wins championships.";
			case SPTutorialLogic.TutorialType.Recovery:
				return "Scramble!\n\nNow let's see how tough you are. Your ability to recover from steals will give you an edge in the big leagues.";
            case SPTutorialLogic.TutorialType.ShootingAdvance:
                return "Spin 2 Win!\n\nYou landed a pick-up game with some serious players.  These guys play tough, so learn how to raise your game with a little something extra.";
            case SPTutorialLogic.TutorialType.Graduation:
                return "Mr Big Shot!\n\nOk, this is your chance.\n\n" +
                    "Wow them here at college and you'll be drafted into the MELTANIA!";
            default:
                // Any other type, including None, throws, so Awake must run only while a tutorial
                // is active.
                throw new System.InvalidOperationException();
        }
    }
}
