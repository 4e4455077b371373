using System;
using System.Collections.Generic;
using Boomlagoon.JSON;
using UnityEngine;
using Xunit;

/// <summary>The online jobs through the host against the game server stand-in on a free loopback port.</summary>
public class OnlineTests : Play
{
	/// <summary>
	/// xUnit makes a new class instance for each test, so each test gets its own server. The
	/// records that Rival adds last only for that test.
	/// </summary>
	readonly Server.GameServer _server = new Server.GameServer(0);

	public OnlineTests()
	{
		// ServerUp reads _server.Port, so the server is started first.
		_server.Start();
		ServerUp();
	}

	/// <summary>
	/// The server stops and the mapping is cleared first, so the next test cannot inherit a stale
	/// host. The base class then resets the engine and deletes the prefs folder.
	/// </summary>
	public override void Dispose()
	{
		_server.Stop();
		Environment.SetEnvironmentVariable("WWW_HOSTS", null);
		base.Dispose();
	}

	/// <summary>The server out of reach: its address leads to a port nobody listens on.</summary>
	static void ServerDown()
	{
		// Binding to port 0 yields a free port. Stopping the probe leaves that port with nothing
		// listening, so the game's requests fail to connect.
		System.Net.Sockets.TcpListener probe = new System.Net.Sockets.TcpListener(System.Net.IPAddress.Loopback, 0);
		probe.Start();
		int closed = ((System.Net.IPEndPoint)probe.LocalEndpoint).Port;
		probe.Stop();
		Environment.SetEnvironmentVariable("WWW_HOSTS", new Uri(DataManager.SERVER_URL).Host + "=127.0.0.1:" + closed);
	}

	void ServerUp()
	{
		Environment.SetEnvironmentVariable("WWW_HOSTS", new Uri(DataManager.SERVER_URL).Host + "=127.0.0.1:" + _server.Port);
	}

	/// <summary>
	/// This uses the same clock as onlinetimer and the challenge times. The last test uses it to
	/// place locks 3600 and 3590 seconds back.
	/// </summary>
	static int Now() { return (int)DataManager.Instance.CalculateTime(); }

	/// <summary>The Rank button, and the time its chain of five requests takes.</summary>
	static void Rank(Host host)
	{
		host.Tap("networkStartBtn");
		host.Wait(1f);
	}

	/// <summary>The Game scene's result panel as ResultPanel and its online results use it.</summary>
	static ResultPanel ResultPanel()
	{
		// The object names form the paths the assertions read, such as
		// resultObj/winOnline/lbPoint. Both online panels and both buttons start inactive, so a
		// test can see which ones SetResultPanel turns on.
		GameObject root = new GameObject("resultObj");
		ResultPanel panel = root.AddComponent<ResultPanel>();
		panel.winOnline = Online<WinOnline>(root, "winOnline");
		panel.loseOnline = Online<LoseOnline>(root, "loseOnline");
		GameObject buttons = new GameObject("ResultBtn");
		buttons.transform.parent = root.transform;
		ResultBtn resultBtn = buttons.AddComponent<ResultBtn>();
		resultBtn.lbWinClose = Child(buttons, "lbWinClose").AddComponent<UILabel>();
		resultBtn.lbLoseClose = Child(buttons, "lbLoseClose").AddComponent<UILabel>();
		resultBtn.lbRestart = Child(buttons, "lbRestart").AddComponent<UILabel>();
		(resultBtn.winBtn = Child(buttons, "winBtn")).SetActive(false);
		(resultBtn.loseBtn = Child(buttons, "loseBtn")).SetActive(false);
		Child(root, "itemPurchasePanel").SetActive(false);
		return panel;
	}

	/// <summary>
	/// The child starts inactive. Its three labels are in place before T is added.
	/// </summary>
	static GameObject Online<T>(GameObject root, string name) where T : Component
	{
		GameObject go = Child(root, name);
		go.SetActive(false);
		foreach(string label in new[] { "lbScore", "lbPoint", "lbPointText" })
			Child(go, label).AddComponent<UILabel>();
		go.AddComponent<T>();
		return go;
	}

	/// <summary>
	/// The name becomes one segment of the object's printed path.
	/// </summary>
	static GameObject Child(GameObject parent, string name)
	{
		GameObject go = new GameObject(name);
		go.transform.parent = parent.transform;
		return go;
	}

	[Fact]
	public void RankButtonShowsMyRankTheChallengersAndTheWholeListThenReusesThem()
	{
		// Mid-table: the challengers' first rank, 33, is above their count, 31.
		for(int i = 1; i <= 62; i++)
			Rival(_server, "r" + i.ToString("00"), 6300 - 100 * i);
		// Rivals score 6200 down to 100 (r01 has 6300 - 100 = 6200). Rex, with 0, is last at rank
		// 63, and r33 has 3000.
		Host host = Racer();
		Rank(host);
		string challengers = host.Screen();
		Assert.Contains("MyRankInfo(Clone)/rankOrder: 63", challengers);
		Assert.Contains("MyRankInfo(Clone)/name: rex", challengers);
		Assert.Contains("MyRankInfo(Clone)/score: 0", challengers);
		Assert.Contains("RankInfo(Clone)/rankOrder: 33\n", challengers);
		Assert.Contains("RankInfo(Clone)/name: r33", challengers);
		Assert.Contains("RankInfo(Clone)/score: 3,000", challengers);
		// Text(23) is the label of a challenge button that is not locked.
		Assert.Contains("RankInfo(Clone)/challengeBtn/lbBtn: " + Text(23), challengers);
		Assert.DoesNotContain("name: r32", challengers);
		Assert.Equal(63, DataManager.Instance.TotalRanKUser);

		// This switches to the whole list.
		host.Tap("userRankBtn");
		host.Wait(0.1f);
		// The rows as the grid holds them: the host lays the new tab out below the rows the tap
		// destroys, off the printed screen.
		List<string> rows = new List<string>();
		foreach(RankInfo row in Host.Find("RankPanel(Clone)/grid").GetComponentsInChildren<RankInfo>())
			rows.Add(row.name);
		// The list is ordered by score: r01 is first and rex is last at index 62, so all 63
		// players are there.
		Assert.Equal("r01", rows[0]);
		Assert.Equal("rex", rows[62]);
		Assert.Equal(63, DataManager.Instance.myData.rankDataList.Count);

		host.Tap("backBtn");
		host.Wait(0.5f);
		// With the server unreachable, Rank still shows the loaded ranks and raises no network
		// popup.
		ServerDown();
		Rank(host);
		string again = host.Screen();
		Assert.Contains("MyRankInfo(Clone)/rankOrder: 63", again);
		Assert.DoesNotContain("Popup(Clone)", again);
	}

	[Fact]
	public void ChallengeSpendsOnlineStaminaGoesThroughItemsToTheRivalThenLocksThemForAnHour()
	{
		Rival(_server, "bob", 500);
		Host host = Racer();
		Rank(host);
		host.Tap("challengeBtn");
		host.Wait(0.5f);
		Assert.Contains("ItemPanel(Clone)/lbItem", host.Screen());
		host.Tap("gameStartBtn");
		host.Wait(2.3f);
		string vs = host.Screen();
		Assert.Contains("VsPanel(Clone)/playerName: rex", vs);
		Assert.Contains("VsPanel(Clone)/enemyName: bob", vs);
		Assert.Contains("charPanel(Clone)/enemy0: player3", vs);
		// Saved reloads the profile, so 4 shows that the stamina spend was saved.
		Assert.Equal(4, Saved.fatique[1]);

		// The engine is reset and the game started again, so only saved prefs and the server carry
		// over.
		Engine.Reset();
		host = Start();
		Rank(host);
		// The number before Text(49) is the whole minutes left in the hour. A fresh lock shows 59.
		// In the last test, a lock ten seconds from its end shows 0.
		Assert.Contains("challengeBtn/lbBtn: 59 " + Text(49), host.Screen());
		host.Tap("challengeBtn");
		host.Wait(0.5f);
		// A locked rival opens no item panel.
		Assert.DoesNotContain("ItemPanel(Clone)/lbItem", host.Screen());
		Assert.Contains("MyRankInfo(Clone)", host.Screen());
	}

	[Fact]
	public void AutoMatchFindsTheOnlyRivalPricesTheWinByTheirRankThenFindsNoneWhileTheyAreLocked()
	{
		Rival(_server, "bob", -100);   // bob ranks 2nd under rex's 0
		Host host = Racer();
		Rank(host);
		host.Tap("autoMatchBtn");
		// Text(88) is shown while the search runs, and Text(89) after five seconds.
		Assert.Contains("VsPopup(Clone)/popupObj/msglb2: " + Text(88), host.Screen());
		host.Wait(5f);
		Assert.Contains("VsPopup(Clone)/popupObj/msglb2: " + Text(89), host.Screen());
		host.Wait(1f);
		host.Tap("gameStartBtn");
		host.Wait(2.3f);
		Assert.Contains("VsPanel(Clone)/enemyName: bob", host.Screen());
		Assert.Equal(4, Saved.fatique[1]);
		// The result is forced after the race runs. Rex ranks 1st and bob 2nd, so the gap is -1,
		// which falls in the band that pays 10 for a win.
		host.Wait(7f);
		GameManager.Instance.resultObj.SetActive(true);
		GameManager.Instance.resultObj.GetComponent<ResultPanel>().SetResultPanel(true);
		host.Wait(1f);
		Assert.Contains("resultObj/winOnline/lbPoint: 10\n", host.Screen());
		// Spaces are stripped so the pattern can match the server's JSON however it is spaced.
		Assert.Matches("\"userID\":\"rex\"[^}]*\"score\":10[,}]", Post(_server, "show_rank.php").Replace(" ", ""));

		Engine.Reset();
		host = Start();
		Rank(host);
		host.Tap("autoMatchBtn");
		host.Wait(5f);
		// With bob locked, auto match ends on Text(90).
		Assert.Contains("VsPopup(Clone)/popupObj/msglb2: " + Text(90), host.Screen());
		host.Tap("confirmBtn");
		host.Wait(0.5f);
		Assert.DoesNotContain("VsPopup(Clone)", host.Screen());
		Assert.DoesNotContain("ItemPanel(Clone)/lbItem", host.Screen());
	}

	[Fact]
	public void WithNoOnlineStaminaAChallengeOrAutoMatchOffersTheRefillWhichGrantsNothingUnpaid()
	{
		Rival(_server, "bob", 500);
		// Online stamina is 0, and onlinetimer is set to the present moment.
		Host host = Racer(data => { data.fatique[1] = 0; data.onlinetimer = Now(); });
		Rank(host);
		Assert.Contains("RankFatiguePanel(Clone)/lbFatiqueNum: 0", host.Screen());
		host.Tap("challengeBtn");
		// Text(6) is the refill offer.
		Assert.Contains("Popup(Clone)/popupObj/msglb: " + Text(6), host.Screen());
		host.Tap("okBtn");
		host.Wait(0.5f);
		host.Tap("autoMatchBtn");
		Assert.Contains("Popup(Clone)/popupObj/msglb: " + Text(6), host.Screen());
		host.Tap("okBtn");
		host.Wait(6f);
		string screen = host.Screen();
		Assert.DoesNotContain("Popup(Clone)", screen);
		Assert.DoesNotContain("ItemPanel(Clone)/lbItem", screen);
		// Taking the offer without paying adds no stamina.
		Assert.Equal(0, Saved.fatique[1]);
	}

	[Fact]
	public void VersusLossSendsItsRankPointsAndShowsTheScoreTheServerReturns()
	{
		Rival(_server, "bob", 500);
		// Rex, at 0, ranks 2nd under bob, so the gap is 1 and a loss costs 200. Both lbPoint and
		// lbScore read -200, because the score goes from 0 to -200.
		Host host = Racer();
		Rank(host);
		host.Tap("challengeBtn");
		host.Wait(0.5f);
		Assert.Equal("bob", DataManager.Instance.VSModeData.userID);

		ResultPanel loss = ResultPanel();
		loss.SetResultPanel(false);
		host.Wait(1f);
		Assert.Contains("resultObj/loseOnline/lbPoint: -200", host.Screen());
		Assert.Contains("resultObj/loseOnline/lbScore: -200", host.Screen());
		Assert.True(loss.transform.FindChild("ResultBtn/loseBtn").gameObject.activeSelf);
		Assert.False(loss.transform.FindChild("ResultBtn/winBtn").gameObject.activeSelf);

		Engine.Reset();
		host = Start();
		Rank(host);
		string again = host.Screen();
		// After the restart, MyRankInfo shows -200 while rex's row in the full list still reads 0.
		Assert.Contains("MyRankInfo(Clone)/score: -200", again);
		Assert.Contains("RankInfo(Clone)/name: rex\nlabel Camera/RankPanel(Clone)/grid/RankInfo(Clone)/score: 0\n"
			+ "sprite Camera/RankPanel(Clone)/grid/RankInfo(Clone)/char_0: com_dino1_a", again);
	}

	[Fact]
	public void LeavingAVersusRaceEarlyCostsThreeHundredPoints()
	{
		Rival(_server, "ann", 600);
		Rival(_server, "bob", 500);
		// Ann has 600, bob 500 and rex 0.
		Host host = Racer();
		Rank(host);
		host.Tap("challengeBtn");
		host.Wait(0.5f);
		host.Tap("gameStartBtn");
		host.Wait(9f);
		Assert.Equal(GameManager.GameState.PLAY, GameManager.Instance.gameState);
		host.Tap("pauseBtn");
		host.Tap("okBtn");
		host.Wait(3f);
		Assert.Equal("Menu", host.Scene);
		// Quitting through pause costs 300 points.
		Assert.Contains("MyRankInfo(Clone)/score: -300", host.Screen());

		// The tap at (290, 10) hits the second row's challenge button.
		host.TapAt(290, 10);
		host.Wait(0.5f);
		host.Tap("gameStartBtn");
		host.Wait(9f);
		Assert.Equal(GameManager.GameState.PLAY, GameManager.Instance.gameState);
		// Escape during the race raises the quit popup, Text(30). Confirming it quits the game and
		// takes another 300, for a total of -600.
		host.Key(KeyCode.Escape);
		Assert.Contains("Popup(Clone)/popupObj/msglb: " + Text(30), host.Screen());
		host.Tap("okBtn");
		host.Wait(0.5f);
		Assert.True(host.Quit);
		Assert.Contains("\"score\":-600", Post(_server, "show_rank.php"));
	}

	[Fact]
	public void DeleteMyDataAsksTheServerThenStartsANewProfileAtTitle()
	{
		Rival(_server, "bob", 500);
		Host host = Racer();
		Rank(host);
		// The account is read before the delete, so the server list can be checked for its
		// absence.
		string account = DataManager.Instance.myData.account;
		host.Tap("optionBtn");
		host.Tap("deleteBtn");
		host.Wait(1f);
		Assert.Equal("Title", host.Scene);
		Assert.DoesNotContain(account, Post(_server, "show_rank.php"));

		host.Tap("touchToStart");
		host.Wait(4f);
		Assert.Equal("Menu", host.Scene);
		Assert.Contains("msglb: " + Text(11), host.Screen());
		Assert.Contains("MenuPanel(Clone)/networkStartBtn", host.Screen());
		MyData saved = Saved;
		// The new profile has no ID, no finished tutorials and no equipped card.
		Assert.Equal(string.Empty, saved.userID);
		Assert.Equal(0, saved.tutoCnt);
		Assert.Equal(0, saved.invenDataList[0].equip);

		host.Type("inputID", "max");
		host.Tap("confirmBtn");
		host.Wait(1f);
		Rank(host);
		Assert.Contains("MyRankInfo(Clone)/name: max", host.Screen());
		// Max, a new player at 0, ranks 2nd under bob's 500.
		Assert.Contains("MyRankInfo(Clone)/rankOrder: 2", host.Screen());
	}

	[Fact]
	public void WithTheServerDownRankAndDeleteShowTheNetworkPopupAndTheGameGoesOn()
	{
		Host host = Racer();
		ServerDown();
		Rank(host);
		Assert.Contains("Popup(Clone)/popupObj/msglb: " + Text(2), host.Screen());
		host.Tap("confirmBtn");
		host.Wait(0.5f);
		Assert.DoesNotContain("Popup(Clone)", host.Screen());
		Assert.Contains("MenuPanel(Clone)/networkStartBtn", host.Screen());

		host.Tap("optionBtn");
		host.Tap("deleteBtn");
		host.Wait(1f);
		Assert.Contains("Popup(Clone)/popupObj/msglb: " + Text(2), host.Screen());
		Assert.Equal("Menu", host.Scene);
		// The delete failed, so the profile is unchanged.
		Assert.Equal("rex", Saved.userID);

		ServerUp();
		// With the server back, a tap at (0, -90) ends at Title.
		host.TapAt(0, -90);
		host.Wait(1f);
		Assert.Equal("Title", host.Scene);
	}

	[Fact]
	public void AVersusResultTheServerDoesNotTakeAsksAgainUntilItDoes()
	{
		Rival(_server, "bob", 500);
		Host host = Racer();
		Rank(host);
		host.Tap("challengeBtn");
		host.Wait(0.5f);
		// First the server answers with an error (it holds no record of that uid), then it is out of reach.
		int uid = DataManager.Instance.myData.uid;
		// Shifting the uid by 100 makes the server answer with an error, as the comment above
		// explains. The online panel stays hidden while each popup is shown.
		DataManager.Instance.myData.uid = uid + 100;
		ResultPanel win = ResultPanel();
		win.SetResultPanel(true);
		host.Wait(1f);
		Assert.Contains("Popup(Clone)/popupObj/msglb: " + Text(2), host.Screen());
		Assert.False(win.winOnline.activeSelf);

		DataManager.Instance.myData.uid = uid;
		ServerDown();
		// Confirming the popup sends the result again.
		host.Tap("confirmBtn");
		host.Wait(1f);
		Assert.Contains("Popup(Clone)/popupObj/msglb: " + Text(2), host.Screen());
		Assert.False(win.winOnline.activeSelf);

		ServerUp();
		host.Tap("confirmBtn");
		host.Wait(1f);
		Assert.DoesNotContain("Popup(Clone)", host.Screen());
		// Rex ranks 2nd under bob, so the gap is 1 and a win adds 100, taking the score from 0 to
		// 100.
		Assert.Contains("resultObj/winOnline/lbScore: 100", host.Screen());
	}

	[Fact]
	public void RankPointsFollowTheRankGapToTheRival()
	{
		// Start alone is enough; no profile or server is needed.
		Start();
		// gap = my rank - the rival's rank: { gap, points for a win, points for a loss }
		int[][] table = {
			new[] { -5, 10, -300 }, new[] { 0, 10, -300 }, new[] { 1, 100, -200 }, new[] { 9, 100, -200 },
			new[] { 10, 200, -100 }, new[] { 19, 200, -100 }, new[] { 20, 300, -50 }, new[] { 29, 300, -50 },
			new[] { 30, 400, -10 }, new[] { 45, 400, -10 } };
		DataManager.Instance.gameMode = GameMode.VsGame;
		foreach(int[] row in table)
			for(int won = 0; won < 2; won++)
			{
				DataManager.Instance.MyRankData.rank = 50;
				// The rival's rankOrder is 50 - gap, so my rank minus theirs is the gap. For
				// example, gap 19 puts the rival at 31, which gives 200 for a win and -100 for a
				// loss.
				DataManager.Instance.VSModeData = new RankData { rankOrder = 50 - row[0] };
				Assert.Equal(won == 1 ? row[1] : row[2], Points(won == 1));
			}

		// With no rank of my own yet, the full list's length stands in for it.
		DataManager.Instance.MyRankData.rank = 0;
		DataManager.Instance.myData.rankDataList = new List<RankData>(new RankData[40]);
		DataManager.Instance.VSModeData = new RankData { rankOrder = 10 };
		// Forty rows stand in for my rank, and 40 - 10 = 30 falls in the band that pays 400.
		Assert.Equal(400, Points(true));
	}

	/// <summary>The points SetResultPanel settles on; the panel goes before its request is sent.</summary>
	static int Points(bool won)
	{
		// Each call builds a throwaway panel, reads back the point it settled on, then destroys
		// the panel.
		ResultPanel panel = new GameObject("resultObj").AddComponent<ResultPanel>();
		panel.SetResultPanel(won);
		UnityEngine.Object.DestroyImmediate(panel.gameObject);
		return panel.point;
	}

	[Fact]
	public void LoadRankReadsEachCharAsATwoDigitCardAndATwoDigitLevel()
	{
		Start();
		// Each four-digit char string splits into a card and a level: "0712" gives card 7 at level
		// 12, "4509" gives 45 at 9, and "0000" gives 0 at 0.
		DataManager.Instance.LoadRank(JSONObject.Parse(
			"{\"error\":0,\"rankList\":[{\"pid\":3,\"rank\":1,\"account\":\"a\",\"userID\":\"ann\",\"char_0\":\"0712\",\"char_1\":\"4509\",\"char_2\":\"0000\",\"score\":900}]}"));
		RankData row = DataManager.Instance.myData.rankDataList[0];
		Assert.Equal(new[] { 7, 45, 0 }, row.CharID);
		Assert.Equal(new[] { 12, 9, 0 }, row.CharLv);
		Assert.Equal("ann", row.userID);
		Assert.Equal(900, row.score);
	}

	[Fact]
	public void AChallengeLocksThatRivalForAnHourFromItsStart()
	{
		Rival(_server, "ann", 600);
		Rival(_server, "bob", 500);
		Host host = Racer();
		// The load comes before the adds so the adds build on the stored list. The save persists
		// the list before Rank reads it.
		DataManager.Instance.ChallengerUserLoad();
		// Ann's lock is exactly an hour old, so her button is free again. Bob's has ten seconds
		// left.
		DataManager.Instance.AddChallengeUser("ann", Now() - 3600);
		DataManager.Instance.AddChallengeUser("bob", Now() - 3590);
		DataManager.Instance.ChallengerUserSave();
		Rank(host);
		string screen = host.Screen();
		// Rows sit by score: ann at y 90 and bob at y 10.
		Assert.Contains("challengeBtn at 290 90\nlabel Camera/RankPanel(Clone)/grid/RankInfo(Clone)/challengeBtn/lbBtn: " + Text(23), screen);
		Assert.Contains("challengeBtn at 290 10\nlabel Camera/RankPanel(Clone)/grid/RankInfo(Clone)/challengeBtn/lbBtn: 0 " + Text(49), screen);

		host.TapAt(290, 10);
		host.Wait(0.5f);
		Assert.DoesNotContain("ItemPanel(Clone)/lbItem", host.Screen());
		host.TapAt(290, 90);
		host.Wait(0.5f);
		Assert.Contains("ItemPanel(Clone)/lbItem", host.Screen());
		Assert.Equal("ann", DataManager.Instance.VSModeData.userID);
	}
}
