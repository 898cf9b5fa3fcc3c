/*
 * Post-game tutorial screen. Success is read from whether the selected court's city is completed,
 * and the label shows that tutorial's success or failure text in upper case. The screen is always
 * valid and sets a seven-second advance time when checked.
 */
using UnityEngine;

class TutorialResultScreen : GPBehavior
{
    public UILabel label;

    public static string[] screen = new string[] {
        "Team Background Screen",
        "Tutorial Result Screen"
    };

    void Awake()
    {
        // Completion of the selected court's city stands for passing the tutorial; no score is
        // checked here.
        bool tutorialSuccess = Broker.SelectedCourt.SPCity.IsCompleted;
        label.text = (tutorialSuccess ? GetSuccessText() : GetFailureText()).ToUpper();
    }

    public static bool IsValid(ref bool wait)
    {
        // advanceTime is a static on ScreenFlow, so this 7 s value applies to the flow from the
        // moment validity is checked.
        ScreenFlow.advanceTime = 7f;
        return true;
    }

    static string GetSuccessText()
    {
        switch (SPTutorialLogic.activeTutorial)
        {
            case SPTutorialLogic.TutorialType.Shooting:
                return "Not bad for a rookie. You're ready to practice with a team now.\n\nHead over to the park to learn about teamwork and Power-Ups.";
            case SPTutorialLogic.TutorialType.Passing:
                return "Good work! Passing to your teammates will earn you Power-Ups and more time on the clock.\n\nNow head over to the high school and let's see what you're made of.";
            case SPTutorialLogic.TutorialType.Recovery:
				return "Nicely done! You have some talent. But you're going to need help if you want to go Pro.\n\nHead to the gym to learn another way to earn Power-Up balls.";
			case SPTutorialLogic.TutorialType.ShootingAdvance:
                return "You've got touch!\n\nTry to earn Spin Tokens every time you play to win Power-Ups and Coin!";
            case SPTutorialLogic.TutorialType.Graduation:
                return "Congratulations! You're ready for the pros!\n\nPick your team to start your career and earn a 500 Coin signing bonus!";
            default:
                // The success and failure texts cover the same five tutorial types; any other
                // active type throws InvalidOperationException.
                throw new System.InvalidOperationException();
        }
    }

    /// <summary>
    /// Each failure text restates what the player must do to pass that tutorial.
    /// </summary>
    static string GetFailureText()
    {
        switch (SPTutorialLogic.activeTutorial)
        {
            case SPTutorialLogic.TutorialType.Shooting:
				return "Nice Try! Make three baskets before the clock runs down to complete this level.";
            case SPTutorialLogic.TutorialType.Passing:
                return "Almost! Pass the ball to a teammate to earn more time on the clock and to earn Power-Up balls like Slam Dunk.";
            case SPTutorialLogic.TutorialType.Recovery:
                return "Oops! Throw to a red defender to get a power-down then pass to a blue teammate to swap it for a Slam Dunk.";
            case SPTutorialLogic.TutorialType.ShootingAdvance:
                return "Try again! Pass to your teammate to earn a Spin Token.";
            case SPTutorialLogic.TutorialType.Graduation:
                return "Sooo close! Make baskets and assists as quickly as you can to fill all three stars on the streak meter.";
            default:
                throw new System.InvalidOperationException();
        }
    }
}
