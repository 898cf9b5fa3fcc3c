/*
 * Holds the game's user-facing text as public string constants, grouped by screen, so the text is
 * kept in one place. TryGetValue fetches any of them at run time by constant name through
 * reflection, for callers that hold the name only as a string. Several constants contain
 * string.Format placeholders such as {0}, so callers must format them before display.
 */
using System;
using System.Reflection;

/*
	Strings that can be accessed using StringTable.{Key}
	This table is used so we can remove a single point in the code where we query a some more complex database and go to the existing one key instead
*/
class StringTable
{
	/// <summary>
	/// Empty-leaderboard messages, one per scope: local, global, team and season.
	/// </summary>
	public const string noLeadersLocal = "Become the first King at your current location to rule this leaderboard!";
	public const string noLeadersGlobal = "Become the King of a World court to rule this leaderboard!";
	public const string noLeadersTeam = "Become the King of a court to represent your favorite MELTANIA Team!";
	public const string noLeadersSeason = "Become the King of court at this level to rule this leaderboard!";
	
	/// <summary>
	/// Locker tab subtitles; three of these tabs have a matching comingSoon body further down.
	/// </summary>
	public const string lockerSubTitlePowerups = "Power-ups";
	public const string lockerSubTitleGameChangers = "Game Changers";
	public const string lockerSubTitleTeamStore = "Team Store";
    public const string lockerSubTitleGoofballs = "Goofballs";
	
	/// <summary>
	/// Uppercase header captions.
	/// </summary>
	public const string royalCourt = "ROYAL COURT";
	public const string courts = "COURTS";
	public const string meltaniaCities = "MELTANIA CITIES";
	public const string leaders = "LEADERS";
	
	/// <summary>
	/// Location-service dialogs come as Title/Body pairs. The MP bodies also tell the player they
	/// return to the Main screen, while the SP bodies only state the requirement. The "no" pairs
	/// are for location services being missing and the "failed" pairs for a location that could not
	/// be determined.
	/// </summary>
	public const string noLocationServiceMPTitle = "LOCATION SERVICE";
	public const string noLocationServiceMPBody = "You need location services to play multiplayer.\nYou will return to the Main screen, and you may play single-player.";

	public const string failedLocationServiceMPTitle = "LOCATION SERVICE";
	public const string failedLocationServiceMPBody = "Your location could not be determined.\nYou will return to the Main screen, and you may play single-player.";
	
	public const string noLocationServiceSPTitle = "LOCATION SERVICE";
	public const string noLocationServiceSPBody = "This feature requires location services.";
	
	public const string failedLocationServiceSPTitle = "LOCATION SERVICE";
	public const string failedLocationServiceSPBody = "Your location could not be determined.";
	
	/// <summary>
	/// Connection dialogs follow the same Title/Body pairing and the same MP/SP split as the
	/// location dialogs above.
	/// </summary>
	public const string noConnectionMPTitle = "OFFLINE";
	public const string noConnectionMPBody = "You need a data connection to play multiplayer.\nProgress is saved on your mobile device.\nYou will return to the Main screen, and you may play single-player.";

	public const string noConnectionSPTitle = "OFFLINE";
	public const string noConnectionSPBody = "This feature requires a data connection.";
	
	/// <summary>
	/// Tutorial text is numbered 1 to 5 in three parallel sets, Intro, Success and Failure, so
	/// level n's keys differ only in the digit (e.g. "tutorial3SuccessText") and can be built from
	/// the level number for TryGetValue. A double "\n\n" leaves a blank line between paragraphs.
	/// </summary>
	public const string tutorial1IntroText = "Welcome to training camp!\n\nIf you want to make it to the pros, you'll have to practice.  Let's see what your shot looks like.";
	public const string tutorial2IntroText = "Teamwork!\n\nOk, lets see how you move the ball.\n\nRemember, talent wins games but teamwork wins championships.";
	public const string tutorial3IntroText = "Scramble!\n\nNow let's see how tough you are. Your ability to recover from steals will give you an edge in the big leagues.";
	public const string tutorial4IntroText = "Spin 2 Win!\n\nYou landed a pick-up game with some serious players.  These guys play tough, so learn how to raise your game with a little something extra.";
	public const string tutorial5IntroText = "Mr Big Shot!\n\nOk, this is your chance.\n\nWow them here at college and you'll be drafted into the MELTANIA!";
	
	public const string tutorial1SuccessText = "Not bad for a rookie. You're ready to practice with a team now.\n\nHead over to the park to learn about teamwork and Power-Ups.";
	public const string tutorial2SuccessText = "Good work! Passing to your teammates will earn you Power-Ups and more time on the clock.\n\nNow head over to the high school and let's see what you're made of.";
	public const string tutorial3SuccessText = "Nicely done! You have some talent. But you're going to need help if you want to go Pro.\n\nHead to the gym to learn another way to earn Power-Up balls.";
	public const string tutorial4SuccessText = "You've got touch!\n\nTry to earn Spin Tokens every time you play to win Power-Ups and Coin!";
	public const string tutorial5SuccessText = "Congratulations! You're ready for the pros!\n\nPick your team to start your career and earn a 500 Coin signing bonus!";

	/// <summary>
	/// Failure texts describe the goal of each level again.
	/// </summary>
	public const string tutorial1FailureText = "Nice Try! Make three baskets before the clock runs down to complete this level.";
	public const string tutorial2FailureText = "Almost! Pass the ball to a teammate to earn more time on the clock and to earn Power-Up balls like Slam Dunk.";
	public const string tutorial3FailureText = "Oops! Throw to a red defender to get a power-down then pass to a blue teammate to swap it for a Slam Dunk.";
	public const string tutorial4FailureText = "Try again! Pass to your teammate to earn a Spin Token.";
	public const string tutorial5FailureText = "Sooo close! Make baskets and assists as quickly as you can to fill all three stars on the streak meter.";
	
	/// <summary>
	/// Uppercase captions for the three account forms.
	/// </summary>
	public const string login = "LOGIN";
	public const string register = "REGISTER";
	public const string forgot = "FORGOT";
	
	/// <summary>
	/// All three forms use the same title text but keep separate keys, so any one can be reworded
	/// without touching the others.
	/// </summary>
	public const string loginErrorTitle = "Try Again";
	public const string registerErrorTitle = "Try Again";
	public const string forgotErrorTitle = "Try Again";
	
	public const string loginAboutMP = "Log-in to an existing account or register now to win cool MELTANIA prizes!";
	public const string loginAboutSuper = "Please register to play on Super Courts and win cool MELTANIA prizes and gear!";
	public const string loginAboutFavorite = "Register now to pick your nickname and begin your legacy!";
	
	/// <summary>
	/// Validation messages as Title/Body pairs. The minimum lengths of 6 and 3 exist here only as
	/// wording; nothing in this class checks them.
	/// </summary>
	public const string emailErrorTitle = "Email";
	public const string emailErrorBody = "Email is not formatted correctly.";
	public const string passwordLengthErrorTitle = "Password";
	public const string passwordLengthError = "Password must be at least 6 characters.";
	public const string nameLengthErrorTitle = "Nickname";
	public const string nameLengthError = "Nickname must be at least 3 characters.";
	
	public const string supercourtDownloadingTitle = "Updating";
	public const string supercourtDownloadingBody = "Super Courts are updating right now.  Please come back in a minute.";
	
	/// <summary>
	/// Shown when the server gives no response.
	/// </summary>
	public const string timeoutError = "Server did not respond, please try again.";

	/// <summary>
	/// xofyMessages takes two format arguments, e.g. string.Format(xofyMessages, 3, 10) gives "3 OF
	/// 10 MESSAGES".
	/// </summary>
	public const string allMessages = "ALL MESSAGES";
	public const string xofyMessages = "{0} OF {1} MESSAGES";

	/// <summary>
	/// One locked message per division, six in all, each naming the five cities whose city
	/// challenges unlock it.
	/// </summary>
	public const string divisionLockedPacific = "Complete all city challenges in Golden State, LA Clippers, LA Lakers, Phoenix and Sacramento to unlock Division Challenges!";
	public const string divisionLockedNorthwest = "Complete all city challenges in Denver, Portland, Minnesota, Seattle and Utah to unlock Division Challenges!";
	public const string divisionLockedSouthwest = "Complete all city challenges in Dallas, Houston, Memphis, New Orleans and San Antonio to unlock Division Challenges!";
	public const string divisionLockedCentral = "Complete all city challenges in Chicago, Cleveland, Detroit, Indiana and Milwaukee to unlock Division Challenges!";
	public const string divisionLockedAtlantic = "Complete all city challenges in Boston, Brooklyn, New York, Philadelphia and Toronto to unlock Division Challenges!";
	public const string divisionLockedSoutheast = "Complete all city challenges in Atlanta, Charlotte, Miami, Orlando and Washington to unlock Division Challenges!"; 
		
	/// <summary>
	/// Each takes one format argument: a power-up name for the question, an amount for coinCount,
	/// e.g. 25 gives "25 coin".
	/// </summary>
	public const string powerupPurchaseQuestion = "Add one {0} power-up?";
	public const string coinCount = "{0} coin";

	/// <summary>
	/// Coming-soon bodies; the spaces around "\n\n" stay in the displayed text.
	/// </summary>
	public const string comingSoonGameChangers = "Coming soon! \n\n Take your game to the next level with powerful Game Changers!"; 
	public const string comingSoonTeamStore = "Coming Soon! \n\n Customize your Courts with cheerleaders, team mascots and other cool items!";
	public const string comingSoonGoofballs = "Coming Soon! \n\n Unlock awesome bonuses with all new basketballs!";
	public const string comingSoonSuperCourts = "Check back here for exclusive Super Courts, where you can win real prizes and MELTANIA gear!";

	/// <summary>
	/// Reasons a court can't be shot on. The locked messages form a chain: Pro needs King of a
	/// Local Court, All-Star needs Pro, MVP needs All-Star, and Royal needs any MVP Court.
	/// </summary>
	public const string outOfRange = "Court out of range. Move closer to shoot on this court";
	public const string spCityLocked = "Complete this MELTANIA City's Challenges in Single Player to shoot at this court";
	public const string proCourtLocked = "Become the King of a Local Court in this area to shoot on this court";
	public const string allStarCourtLocked = "Become the King of a Pro Court in this area to shoot on this court";
	public const string mvpCourtLocked = "Become the King of an All-Star Court in this area to shoot on this court";
	public const string royalCourtLocked = "Become the King of any MVP Court to shoot on this court";
	public const string divisionChallengesUnlocked = "New Division Challenges!\n\nEarn Coin!";
	/// <summary>
	/// e.g. string.Format(challengeCoinEarned, 50) gives "+50 Coin!".
	/// </summary>
	public const string challengeCoinEarned = "+{0} Coin!";
	/// <summary>
	/// {1:00} pads the second argument to at least two digits, e.g. arguments 2 and 7 give "2:07"
	/// after the line break. The bracketed hex is NGUI inline colour markup applied to the time.
	/// </summary>
	public const string resultsTimeElapsed = "Time:\n[FF7B00]{0}:{1:00}";
	
	public const string interstitialTitleDivision = "\uE000 Divisions";
	public const string interstitialDivision = "You can now earn Coin for completing Division Challenges!\n\nUnlock all 6 Divisions to Rule the MELTANIA!";
	
	public const string interstitialTitleSPCompleted = "\uE000 MELTANIA Champ!";
	public const string interstitialSPCompleted = "You rule the MELTANIA!\n\n Keep completing Challenges to earn Coin, and look for more cities coming soon!";
	
	public const string interstitialTitleMELTANIACities = "\uE000 MELTANIA Cities";
	public const string interstitialMELTANIACities = "To compete live at the 30 MELTANIA cities from any location, complete city challenges in MELTANIA COURTS (Single Player mode)!";
	public const string interstitialSecondaryButtonMELTANIACities = "MELTANIA Courts";
	
	public const string interstitialTitleMPWelcome = "Welcome";
	public const string interstitialMPWelcome = "Before competing with other players, do you want to go to training camp to learn the basics?";
	public const string interstitialPrimaryButtonMPWelcome = "Dive in!";
	public const string interstitialSecondaryButtonMPWelcome = "Train";
	
	public const string interstitialTitleSPWelcome = "\uE000 MELTANIA Courts";
	public const string interstitialSPWelcome = "Complete skill challenges to unlock all 30 MELTANIA Cities and 6 Divisions.\n\nFirst, prove you're ready for the Pros by completing Training Camp.";
	public const string interstitialPrimaryButtonSPWelcome = "Start!";
	
	public const string interstitialTitleSeason = "Season Courts";
	public const string interstitialSeason = "Work your way up the ranks by becoming the King of Pro, All-Star and MVP Courts\n\nDo you have what it takes to be the King of the Royal Court?!";
	
	public const string interstitialTitleRoadShow = "\uE000 MELTANIA Roadshow";
	public const string interstitialRoadShow = "You've made it to the MELTANIA!\n\nStart at the home court of your favorite team and complete challenges to unlock all 30 MELTANIA Cities.";

	/// <summary>
	/// Shown for a promotion that can no longer be used.
	/// </summary>
	public const string promotionNotAvailable = "This promotion is no longer available.";

	public const string serverErrorPrefix = "[SERVER]";

	/// <summary>
	/// Control hints for devices with and without gyroscope support.
	/// </summary>
	public const string controlsGyroYes = "Adjust your aim by moving your device left, right, up and down.";
	public const string controlsGyroNo = "This device does not support gyroscope and will use other device sensors. If you are having difficulty aiming, please try playing with Touch control.";

	/// <summary>
	/// GetField matches the key case-sensitively and only against public static fields; const
	/// fields count as static, so GetValue(null) returns the constant. E.g. "login" yields "LOGIN",
	/// while "Login" returns false with value null. A null key makes GetField throw
	/// ArgumentNullException.
	/// </summary>
	public static bool TryGetValue(string key, out string value)
	{
		FieldInfo fi = typeof(StringTable).GetField(key, BindingFlags.Static | BindingFlags.Public);
		if(fi != null)
		{
			// The cast holds because every public static field of this class is a string.
			value = (string)fi.GetValue(null);
			return true;
		}
		value = null;
		return false;
	}
}
