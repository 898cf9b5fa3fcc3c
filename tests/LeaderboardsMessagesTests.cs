/*
 * Tests the leaderboard and message screens from their buttons to their rows. Each test boots a
 * Game and builds the screens' element prefabs with LeaderboardScreens or MessageScreens, both of
 * which register the menu, the title and the wait indicator. It stores the server's answer
 * (Leaders or Inbox), opens the screen through its button, and checks the request bodies the
 * server received. It also checks the labels and colors of rows cloned from the row prefab.
 * Settings such as the leaderboard group and sort are read through ELMERIA.Config, so the group
 * chosen on one visit carries into the next request.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;
using static Game;

/// J15 leaderboards and J16 messages, from the menu and profile buttons to the rows the player sees.
public class LeaderboardsMessagesTests
{
	/// <summary>
	/// Three players ranked 1 to 3. The profile's id 7 matches the second player, whose row is
	/// expected to be highlighted.
	/// </summary>
	const string Leaders = "{\"profile\":{\"id\":7,\"player_name\":\"me\"},\"players\":[" +
		"{\"id\":5,\"player_name\":\"ann\",\"lbRank\":1,\"lbKingdomSize\":9,\"lbHighScore\":90}," +
		"{\"id\":7,\"player_name\":\"me\",\"lbRank\":2,\"lbKingdomSize\":4,\"lbHighScore\":70}," +
		"{\"id\":9,\"player_name\":\"bob\",\"lbRank\":3,\"lbKingdomSize\":1,\"lbHighScore\":50}]," +
		"\"leaderBoard\":{\"leaderIds\":[5,7,9]},\"priority\":[\"profile\",\"players\",\"leaderBoard\"]}";

	/// The slide-out menu and the title, as the elements of every screen hold them.
	static void MenuAndTitle(string title)
	{
		// Every screen's elements include the menu and a title, and requests show the wait
		// indicator, so all three are registered before the screen opens.
		Register(MenuElement(), TitleElement(title));
		WaitIndicatorPrefab();
	}

	static void LeaderboardScreens()
	{
		MenuAndTitle("Leaderboards Title Element");
		Game.Element("Leaderboards Element", typeof(LeaderboardsLogic));
		GameObject filters = Game.Element("Leaderboards Filter Buttons Element");
		LeaderboardsFilterButton filter = Child(filters, "Filter", typeof(LeaderboardsFilterButton)).GetComponent<LeaderboardsFilterButton>();
		filter.buttonGroup = Child(filters, "Groups");
		// The group row starts offset by 240, so the test can see opening the filter slide it to
		// zero.
		filter.buttonGroup.transform.localPosition = new Vector3(240, 0, 0);
		foreach (LeaderboardsGroup g in Enum.GetValues(typeof(LeaderboardsGroup)))
			Child(filter.buttonGroup, g.ToString(), typeof(LeaderboardsFilterSubButton)).GetComponent<LeaderboardsFilterSubButton>().group = g;
		foreach (LeaderboardsSort s in Enum.GetValues(typeof(LeaderboardsSort)))
			Child(filters, s.ToString(), typeof(LeaderboardsSortButton), typeof(UICheckbox)).GetComponent<LeaderboardsSortButton>().sort = s;
		LeaderboardsTable table = Game.Element("Leaderboards Table Element", typeof(LeaderboardsTable)).GetComponent<LeaderboardsTable>();
		table.noLeadersLabel = Child<UILabel>(table.gameObject, "No Leaders");
		table.table = Child(table.gameObject, "Table", typeof(UITable)).GetComponent<UITable>();
		GameObject row = new GameObject("Row");
		// The row prefab is inactive, so its item does not wake before the table clones it.
		row.active = false;
		LeaderboardsItem item = row.AddComponent<LeaderboardsItem>();
		item.rank = Child<UILabel>(row, "Rank");
		item.playerName = Child<UILabel>(row, "Name");
		item.kingdom = Child<UILabel>(row, "Kingdom");
		item.highScore = Child<UILabel>(row, "High Score");
		item.button = Child(row, "Button", typeof(UISlicedSprite), typeof(LeaderboardsItemButton)).GetComponent<LeaderboardsItemButton>();
		item.selectedColor = Color.yellow;
		table.leaderboardsItemPrefab = Host.Prefab("Row", row);
		Game.Blanks(typeof(LeaderboardsTableView));
	}

	static LeaderboardsItem[] Rows()
	{
		// Sorting by object name gives the assertions a fixed row order.
		return GameObject.Find("Table").GetComponentsInChildren<LeaderboardsItem>().OrderBy(r => r.name).ToArray();
	}

	[Fact]
	public void GlobalLeadersShowInRankOrderAndTheGroupIsRememberedForTheNextVisit()
	{
		using (Game game = new Game())
		{
			// The location service is running, so the request carries the player's latitude and
			// longitude.
			Host.SetLocation(true, LocationServiceStatus.Running, 34f, -118f);
			LeaderboardScreens();
			game.Answer("playercourt/leaderboard", Leaders);
			game.Frames(1f);
			GameObject menuButton = new GameObject("Leaderboards Button", typeof(MenuLeaderboardsButton));
			menuButton.SendMessage("OnClick");
			game.Frames(2f);
			// With no group saved, the first request asks for the Local group.
			Assert.Contains("\"group\":\"Local\"", game.Requests("playercourt/leaderboard")[0].body);
			Assert.Contains("\"lat\":34", game.Requests("playercourt/leaderboard")[0].body);

			LeaderboardsFilterButton filter = LeaderboardsFilterButton.instance;
			filter.SendMessage("OnClick");
			game.Frames(0.3f);
			// After 0.3 s the group buttons have slid fully into place.
			Assert.Equal(Vector3.zero, filter.buttonGroup.transform.localPosition);
			GameObject.Find("Global").SendMessage("OnClick");
			game.Frames(2f);

			Assert.Contains("\"group\":\"Global\"", game.Requests("playercourt/leaderboard").Last().body);
			Assert.Equal("GLOBAL LEADERS", GameObject.Find("Leaderboards Title Element(Clone)").GetComponent<Title>().label.text);
			Assert.Contains("Leaderboards Table Element", Game.OpenElements);
			LeaderboardsItem[] rows = Rows();
			Assert.Equal(new[] { "1", "2", "3" }, rows.Select(r => r.rank.text));
			// Names show upper-cased, in rank order.
			Assert.Equal(new[] { "ANN", "ME", "BOB" }, rows.Select(r => r.playerName.text));
			// The player's own row (id 7) is highlighted in the selected color, and the others
			// stay white.
			Assert.Equal(Color.yellow, rows[1].button.GetComponent<UISlicedSprite>().color);
			Assert.Equal(Color.white, rows[0].button.GetComponent<UISlicedSprite>().color);

			ViewManager.Pop();
			game.Frames(1f);
			int asked = game.Requests("playercourt/leaderboard").Count;
			menuButton.SendMessage("OnClick");
			game.Frames(2f);
			// Reopening after popping the view asks for the Global group chosen last time, read
			// from the request made after the first "asked" ones.
			Assert.Contains("\"group\":\"Global\"", game.Requests("playercourt/leaderboard")[asked].body);
			Assert.Empty(Game.Errors);
		}
	}

	[Fact]
	public void AnEmptyAnswerShowsTheNoLeadersTextAndASortButtonAsksAgain()
	{
		using (Game game = new Game())
		{
			ELMERIA.Config.GetString("leaderboardGroup").Set("Team");
			LeaderboardScreens();
			// An empty list of leader ids is what brings up the no-leaders label.
			game.Answer("playercourt/leaderboard", "{\"leaderBoard\":{\"leaderIds\":[]}}");
			game.Frames(1f);
			ViewManager.Push(typeof(LeaderboardsView));
			game.Frames(2f);
			// The saved Team group sends a team field, here 0.
			Assert.Contains("\"team\":0", game.Requests("playercourt/leaderboard")[0].body);
			Assert.Equal("BECOME THE KING OF A COURT TO REPRESENT YOUR FAVORITE MELTANIA TEAM!", GameObject.Find("No Leaders").GetComponent<UILabel>().text);

			GameObject kingdom = GameObject.Find("KingdomSize");
			kingdom.SendMessage("OnClick");
			game.Frames(1f);
			Assert.Contains("\"sort\":\"KingdomSize\"", game.Requests("playercourt/leaderboard").Last().body);
			// The sort button repeats the request with its sort and stores that sort for later
			// visits.
			Assert.Equal("KingdomSize", (string)ELMERIA.Config.GetString("leaderboardSort"));
		}
	}

	/// <summary>
	/// Three messages, two of them unread. The first subject holds a line break, which splits it
	/// across the two title lines.
	/// </summary>
	const string Inbox = "{\"messagesCount\":3,\"newMessagesCount\":2,\"messages\":[" +
		"{\"id\":1,\"subject\":\"COURT LOST\\nRUCKER PARK\",\"message\":\"Take it back\",\"type\":\"CourtLost\",\"created_at\":86400000}," +
		"{\"id\":2,\"subject\":\"HELLO\",\"message\":\"Welcome\",\"type\":\"GenericMessage\"}," +
		"{\"id\":3,\"subject\":\"REWARD\",\"message\":\"Coins\",\"type\":\"RewardEarned\",\"read_flag\":true}]}";

	static void MessageScreens()
	{
		MenuAndTitle("Messages Title Element");
		MessagesLogic logic = Game.Element("Messages Element", typeof(MessagesLogic)).GetComponent<MessagesLogic>();
		logic.noMessagesLabel = Child<UILabel>(logic.gameObject, "No Messages");
		logic.countMessages = Child<UILabel>(logic.gameObject, "Count");
		GameObject filters = Game.Element("Messages Filter Buttons Element");
		MessagesFilterButton filter = Child(filters, "Filter", typeof(MessagesFilterButton)).GetComponent<MessagesFilterButton>();
		filter.buttonGroup = Child(filters, "Group");
		filter.buttonClearGroup = Child(filters, "Clear Group");
		Child(filter.buttonGroup, "Read All", typeof(UIButton), typeof(MessagesFilterReadAllButton));
		MessagesTable table = Game.Element("Messages Table Element", typeof(MessagesTable)).GetComponent<MessagesTable>();
		table.table = Child(table.gameObject, "Table", typeof(UITable)).GetComponent<UITable>();
		GameObject row = new GameObject("Message Row");
		row.active = false;
		// The delete button is given its message item so it knows which message to remove.
		MessageItem item = Child(row, "Item", typeof(UISlicedSprite), typeof(MessageItem)).GetComponent<MessageItem>();
		item.icon = Child(item.gameObject, "Icon", typeof(UISprite)).GetComponent<UISprite>();
		item.titleLine1 = Child<UILabel>(item.gameObject, "Title 1");
		item.titleLine2 = Child<UILabel>(item.gameObject, "Title 2");
		item.content = Child<UILabel>(item.gameObject, "Content");
		item.time = Child<UILabel>(item.gameObject, "Time");
		item.readColor = Color.gray;
		Child(item.gameObject, "Delete", typeof(MessageItemDeleteButton)).GetComponent<MessageItemDeleteButton>().item = item;
		table.itemPrefab = Host.Prefab("Message Row", row);
		Game.Blanks(typeof(MessagesTableView));
	}

	[Fact]
	public void MessagesListThenOneIsDeletedAndReadAllReadsTheRestAndDisablesItself()
	{
		using (Game game = new Game())
		{
			MessageScreens();
			game.Answer("message/list", Inbox);
			game.Frames(1f);
			GameObject profileButton = new GameObject("Messages Button", typeof(ProfileViewButton));
			profileButton.GetComponent<ProfileViewButton>().filter = ProfileView.Buttons.Messages;
			profileButton.SendMessage("OnClick");
			game.Frames(2f);

			// A single list request is made, and it carries a page size.
			Assert.Contains("\"maxResults\":", game.Requests("message/list").Single().body);
			Assert.Equal("ALL MESSAGES", GameObject.Find("Count").GetComponent<UILabel>().text);
			MessageItem[] rows = GameObject.Find("Table").GetComponentsInChildren<MessageItem>().OrderBy(r => r.message.id).ToArray();
			Assert.Equal(new[] { "COURT LOST", "HELLO", "REWARD" }, rows.Select(r => r.titleLine1.text));
			Assert.Equal("RUCKER PARK", rows[0].titleLine2.text);
			Assert.Equal("courtlost", rows[0].icon.spriteName);
			// Only the message flagged as read shows the read color.
			Assert.Equal(new[] { Color.white, Color.white, Color.gray }, rows.Select(r => r.GetComponent<UISlicedSprite>().color));
			rows[1].transform.Find("Delete").SendMessage("OnClick");
			game.Frames(0.5f);
			// Deleting collapses the row's parent to zero height, and unread messages drop from 2
			// to 1.
			Assert.Equal(0f, rows[1].transform.parent.localScale.y);
			Assert.Equal(1, MessageAgent.localUnreadCount); // the count that Read All is enabled by

			MessagesFilterButton.instance.SendMessage("OnClick");
			game.Frames(0.5f);
			UIButton readAll = GameObject.Find("Read All").GetComponent<UIButton>();
			// With one unread message left, Read All is enabled.
			Assert.True(readAll.isEnabled);
			readAll.SendMessage("OnClick");
			game.Frames(0.5f);

			Assert.Contains("\"messageId\":2", game.Requests("message/removeOne").Single().body);
			Assert.Single(game.Requests("message/markAllRead"));
			Assert.Equal(Color.gray, rows[0].GetComponent<UISlicedSprite>().color);
			// After marking all as read, every row shows the read color and Read All disables
			// itself, since no unread messages remain.
			Assert.False(readAll.isEnabled);
			Assert.Empty(Game.Errors);
		}
	}
}
