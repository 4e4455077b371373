using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

/// <summary>
/// The Game scene: the puzzle, the battle, the single-stage and infinite results and the
/// first stages' tutorial, played through the host from a race started in the menu; and a versus
/// race against the game server stand-in.
/// </summary>
public class GameTests : Play
{
	/// <summary>Each test plays the same game: the board, the enemy's rolls and the rewards' draws follow this seed unless the test sets another.</summary>
	public GameTests() { UnityEngine.Random.InitState(1); }

	// ---- 1. the puzzle ----

	[Fact]
	public void ARaceFromTheMenuPlaysAfterTheReadyEffectAndAChainOfThreeClearsRefillsAndHitsTheEnemy()
	{
		Host host = Racer();
		host.Tap("singleStartBtn");
		host.Wait(1f);
		host.Tap("gameStartBtn");
		host.Wait(1f);
		host.Tap("gameStartBtn");
		Until(host, () => host.Scene == "Game" && GameManager.Instance.gameState == GameManager.GameState.READY, 10f);
		host.Wait(0.3f);
		string ready = host.Screen();
		Assert.Contains("sprite Camera/ReadyEff: ready", ready);
		Assert.Contains("label Camera/GameTime: 60", ready);
		Assert.Equal(48, Board(host).Count);
		Assert.NotEqual(GameManager.GameState.PLAY, GameManager.Instance.gameState);

		Settle(host);
		host.Wait(1.1f);
		Assert.DoesNotContain("ReadyEff", host.Screen());
		Assert.Contains("label Camera/GameTime: 59", host.Screen());

		// Two hexes, or three of two colours, clear nothing.
		List<Hex> board = Board(host);
		Drag(host, Chain(board, 2));
		Drag(host, Chain(board, 3, (path, h) => path.Count == 1 ? h.Type == path[0].Type : h.Type != path[0].Type));
		host.Wait(1.5f);
		Assert.Equal(Show(board), Show(Board(host)));
		Assert.Equal(1f, EnemyHp());

		List<Hex> three = Chain(board, 3);
		Drag(host, three);
		Assert.Equal(3, Count(host.Screen(), "sprite destroy_block: "));
		Settle(host);
		List<Hex> after = Board(host);
		Assert.Equal(48, after.Count);
		Assert.NotEqual(Show(board), Show(after));
		host.Wait(1f);
		Assert.Equal(0.95f, EnemyHp(), 3);
		Assert.Contains("10", Hud("enemyCharacter"));
	}

	[Fact]
	public void FiveInAChainLeaveASpecialTileWhoseTapRunsItsSkill()
	{
		UnityEngine.Random.InitState(5);   // a first board with a chain of five
		Host host = Racer(Stages(2));
		Race(host, "stage2");
		Settle(host);
		List<Hex> five = Chain(Board(host), 5);
		Assert.NotNull(five);
		Drag(host, five);
		Settle(host);
		List<Hex> board = Board(host);
		Hex special = Assert.Single(board, h => h.Type > 5);
		Assert.InRange(special.Type, 6, 8);
		host.Wait(1.5f);
		float hp = EnemyHp();

		Press(host, special);
		host.Wait(0.3f);
		Assert.Contains("sprite destroy_skill_1: ", host.Screen());
		Settle(host);
		List<Hex> after = Board(host);
		Assert.Equal(48, after.Count);
		Assert.DoesNotContain(after, h => h.Type > 5);
		Assert.True(Show(board).Split(' ').Except(Show(after).Split(' ')).Count() > 2, "the skill cleared more than the tile");
		host.Wait(1f);
		Assert.True(EnemyHp() < hp, "the skill hit the enemy");
		Assert.Contains("sprite Camera/ShowCritical/enemyCrit: critical", host.Screen());
	}

	[Fact]
	public void SevenCombosStartTenSecondsOfFeverWhoseChainsAlsoClearTheRingAround()
	{
		Host host = Racer();
		Race(host);
		for(int combo = 1; combo <= 7; combo++)
		{
			Settle(host);
			Assert.DoesNotContain("feverBg", host.Screen());
			List<Hex> three = Chain(Board(host), 3);
			Assert.NotNull(three);
			Drag(host, three);
			host.Frame();
		}
		string fever = host.Screen();
		Assert.Contains("sprite Camera/feverBg: fever_bg", fever);
		for(int i = 0; i < 6; i++) Assert.Contains("sprite boardPanel/fever" + i + ": Texture/fever" + i, fever);
		Assert.Contains("label Camera/comboObj/count: 5", fever);

		Settle(host);
		Until(host, () => !host.Screen().Contains("sprite destroy_block: "), 1f);
		Drag(host, Chain(Board(host), 3));
		Assert.True(Count(host.Screen(), "sprite destroy_block: ") > 3, "the ring around the chain goes too");
		host.Wait(10f);
		Assert.DoesNotContain("feverBg", host.Screen());
		Assert.DoesNotContain("sprite boardPanel/fever0", host.Screen());
	}

	[Fact]
	public void ABoardWithNoMoveShowsNoMoreMovesAndIsDealtAnew()
	{
		Host host = Racer();
		GoToRace(host);
		// Dealt and at rest while the ready effect plays.
		Until(host, () => GameManager.Instance.gameState == GameManager.GameState.READY && HexaManager.Instance.blocks.Cast<Block>().All(b => b != null && !b.IsBlockMove()), 3f);
		Paint(NoMove);
		List<Hex> dealt = Board(host);
		Assert.Null(Chain(dealt, 3));

		Settle(host);
		Assert.Contains("sprite Camera/noMoreMoves: no_more_moves", host.Screen());
		List<Hex> anew = Board(host);
		Assert.Equal(48, anew.Count);
		Assert.NotEqual(Show(dealt), Show(anew));
		host.Wait(1f);
		Assert.DoesNotContain("noMoreMoves", host.Screen());
	}

	[Fact]
	public void SkillButtonsUseAnItemThenGoldAndShortOfGoldOfferTheGoldShop()
	{
		Host host = Racer(d => { d.itemList[1] = 1; d.gold = 800; });
		Race(host);
		Settle(host);
		Assert.Contains("label Camera/SkillBtn/skill1/qtybg/qty: 1", host.Screen());
		Assert.Contains("label Camera/SkillBtn/MyCost: 800", host.Screen());
		host.Wait(3f);
		Assert.True(PlayerHp() < 1f, "the enemy has hit");

		host.Tap("skill1");
		Assert.Equal(1f, PlayerHp());
		Assert.Contains("sprite heal_buff: ", host.Screen());
		Assert.Contains("label Camera/SkillBtn/skill1/qtybg/qty: 0", host.Screen());
		Assert.Equal(0, Saved.itemList[1]);
		Assert.Equal(800, Saved.gold);

		host.Wait(5.1f);
		host.Tap("skill1");
		Assert.Contains("label Camera/SkillBtn/MyCost: 300", host.Screen());
		Assert.Equal(300, Saved.gold);

		host.Wait(5.1f);
		host.Tap("skill1");
		string offer = host.Screen();
		Assert.Contains("Popup(Clone)/popupObj/msglb: " + Text(106), offer);
		string clock = Clock(host);
		host.Wait(2f);
		Assert.Equal(clock, Clock(host));
		host.Tap("noBtn");
		host.Wait(1.1f);
		Assert.DoesNotContain("Popup(Clone)", host.Screen());
		Assert.NotEqual(clock, Clock(host));
		Assert.Contains("label Camera/SkillBtn/MyCost: 300", host.Screen());
		Assert.Equal(300, Saved.gold);
	}

	[Fact]
	public void PauseStopsTheClockUntilResumedAndItsMenuButtonLeavesForTheMenu()
	{
		Host host = Racer();
		Race(host);
		Settle(host);
		host.Tap("pauseBtn");
		Assert.Contains("Popup(Clone)/popupObj/okBtn", host.Screen());
		Assert.Contains("Popup(Clone)/popupObj/noBtn", host.Screen());
		string clock = Clock(host);
		float hp = PlayerHp();
		host.Wait(3f);
		Assert.Equal(clock, Clock(host));
		Assert.Equal(hp, PlayerHp());
		host.Tap("noBtn");
		host.Wait(1.1f);
		Assert.DoesNotContain("Popup(Clone)", host.Screen());
		Assert.NotEqual(clock, Clock(host));

		host.Tap("pauseBtn");
		host.Tap("okBtn");
		host.Wait(3f);
		Assert.Equal("Menu", host.Scene);
		Assert.Contains("MenuPanel(Clone)/singleStartBtn", host.Screen());
	}

	[Fact]
	public void TheClockRunsOutIntoTimeOverAndALossOffersTheReviveThenShowsTheLossResult()
	{
		Host host = Racer(d => d.invenDataList[0].level = 15);   // lasts the minute
		Race(host);
		Settle(host);
		host.Wait(60.2f);
		string over = host.Screen();
		Assert.Contains("label Camera/GameTime: 00", over);
		Assert.Contains("sprite Camera/Alram: timeover", over);
		int stars = Stars(GameManager.Instance.playerTotalHP);
		host.Wait(3f);
		Assert.Contains("Popup(Clone)/popupObj/msglb: " + Text(105), host.Screen());

		host.Tap("noBtn");
		host.Wait(2f);
		host.Tap("loseSingle/nextBtn");
		string loss = host.Screen();
		Assert.Contains("label Camera/resultObj/loseSingle/lbScore: " + stars * 1000, loss);
		Assert.Contains("label Camera/resultObj/loseSingle/lbGold: 20", loss);
		Assert.Contains("label Camera/resultObj/loseSingle/lbExp: 0", loss);
		Assert.DoesNotContain("winSingle", loss);
		MyData saved = Saved;
		Assert.Equal(5020, saved.gold);
		Assert.Equal(stars * 1000, saved.mapInfoDataList[0].score);
		Assert.Equal(0, saved.mapInfoDataList[0].count);
		Assert.Equal(0, saved.mapLv);
	}

	// ---- 2. the battle ----

	[Fact]
	public void EnemyAttacksWearTheTeamDownOneCharacterAtATimeAndTheLastFallLoses()
	{
		Host host = Racer(d =>
		{
			Stages(14)(d);
			d.slot[1] = 0;
			d.invenDataList.Add(Card(2, 1, 2));
		});
		Race(host, "stage14");
		Settle(host);
		string start = host.Screen();
		Assert.Contains("label Camera/BottomInfo/playerInfoBg/name: Rex", start);
		Assert.Contains("sprite Camera/playerBox/slot0: com_dino1_a", start);
		Assert.Contains("sprite Camera/playerBox/slot1: com_dino2_a", start);
		int attack = int.Parse(Regex.Match(start, @"enemyInfoBg/baseAtt: (\d+)").Groups[1].Value);
		host.Wait(2f);
		Assert.True(PlayerHp() < 1f, "the enemy's attacks lower the team's HP");
		Assert.Contains(Hud("playerCharacter"), d => d == attack.ToString() || d == (2 * attack).ToString());

		Until(host, () => host.Screen().Contains("playerInfoBg/name: Trike"), 40f);
		string second = host.Screen();
		Assert.Contains("label Camera/BottomInfo/playerInfoBg/name: Trike", second);
		Assert.Contains("sprite Camera/playerBox/slot0: com_dino1_b", second);
		Assert.Contains("sprite Camera/playerBox/slot1: com_dino2_a", second);
		Assert.Equal(GameManager.GameState.PLAY, GameManager.Instance.gameState);

		Until(host, () => host.Screen().Contains("sprite Camera/enemyWin: lose"), 40f);
		Assert.Equal(GameManager.GameState.END, GameManager.Instance.gameState);
		Assert.True(GameManager.Instance.playTime > 0, "lost before the clock ran out");
		host.Wait(1f);
		Assert.Contains("Popup(Clone)/popupObj/msglb: " + Text(105), host.Screen());
	}

	[Fact]
	public void ADodgedAttackShowsItsDodgeAndDoesNoHarmAndAFiveChainHitsCritically()
	{
		Host host = Racer();
		// Rex's defence raised to 100 in the loaded table: every enemy attack is dodged.
		DataManager.Instance.characterLevelData(1).list[0].baseDefence = 100;
		Race(host);
		Settle(host);
		for(int i = 0; i < 150 && Dodges().Count == 0; i++) host.Frame();
		Assert.True(Dodges().Count > 0 && Dodges().All(x => x < 0), "a dodge shows on the player's side");
		host.Wait(3f);
		Assert.Equal(1f, PlayerHp());
		Assert.Empty(Hud("playerCharacter"));

		Drag(host, Chain(Board(host), 3));
		Settle(host);
		host.Wait(1f);
		Assert.DoesNotContain("enemyCrit", host.Screen());
		int hits = Hud("enemyCharacter").Count;
		float hp = EnemyHp();
		List<Hex> five = Chain(Board(host), 5);
		Assert.NotNull(five);
		Drag(host, five);
		host.Wait(0.8f);
		Assert.Contains("sprite Camera/ShowCritical/enemyCrit: critical", host.Screen());
		host.Wait(0.5f);
		Assert.Equal(hits + 3, Hud("enemyCharacter").Count(d => d == "10"));
		Assert.Equal(hp - 0.15f, EnemyHp(), 3);
	}

	// ---- 3. the single result, with the enemy team's fall ----

	[Fact]
	public void AStageWonAtFullHpScoresThreeStarsPaysGoldAndExpLevelsTheCardAndOpensTheNextStage()
	{
		Host host = Racer(Stages(2));
		// Rex's defence raised to 100 in the loaded table: never hit, the team wins at full HP.
		DataManager.Instance.characterLevelData(1).list[0].baseDefence = 100;
		Race(host, "stage2");
		Assert.Contains("label Camera/BottomInfo/enemyInfoBg/name: Mossback", host.Screen());
		PlayOn(host, () => host.Screen().Contains("enemyInfoBg/name: Fang"));
		Assert.Contains("sprite Camera/enemyBox/slot0: com_dino46_b", host.Screen());
		PlayOn(host, () => GameManager.Instance.gameState == GameManager.GameState.END);
		Assert.Contains("sprite Camera/playerWin: win", host.Screen());
		int score = HexaManager.Instance.scoreComboCnt * 100 + HexaManager.Instance.scoreDestroyCnt * 10 + 3000;

		host.Wait(3f);
		host.Tap("winSingle/nextBtn");
		host.Wait(2f);
		string result = host.Screen();
		Assert.Contains("label Camera/resultObj/winSingle/lbScore: " + score, result);
		Assert.Contains("label Camera/resultObj/winSingle/lbBestScore: " + score, result);
		Assert.Contains("label Camera/resultObj/winSingle/lbGold: 400", result);
		Assert.Contains("label Camera/resultObj/winSingle/lbExp: 80", result);
		for(int i = 0; i < 3; i++) Assert.Contains("sprite Camera/resultObj/winSingle/star" + i + ": star", result);

		host.Tap("winSingle/nextBtn");
		host.Wait(1f);
		host.Tap("panelBtn");
		host.Wait(2f);
		string cards = host.Screen();
		Assert.Contains("label Camera/resultObj/charExpPanel/slot0/lbLv: Lv. 3", cards);
		Assert.Contains("sprite Camera/resultObj/charExpPanel/slot0/lvUp: lvup", cards);
		Assert.Contains("collider Camera/resultObj/ResultBtn/winBtn", cards);
		MyData saved = Saved;
		Assert.Equal(5400, saved.gold);
		Assert.Equal(3, saved.mapLv);
		Assert.Equal(new[] { score, 3, 1 }, new[] { saved.mapInfoDataList[2].score, saved.mapInfoDataList[2].count, saved.mapInfoDataList[2].condition });
		Assert.Equal(3, saved.mapInfoDataList[3].index);
		Assert.Equal(new[] { 2, 22 }, new[] { saved.invenDataList[0].level, saved.invenDataList[0].currExp });

		host.Tap("winBtn");
		host.Wait(4f);
		Assert.Equal("Menu", host.Scene);
		string map = host.Screen();
		Assert.Contains("label Camera/MapPanel(Clone)/worldmap/stage2/lbScore: " + score, map);
		Assert.Contains("sprite Camera/MapPanel(Clone)/worldmap/stage2/star2: star", map);
		Assert.Contains("collider Camera/MapPanel(Clone)/worldmap/stage3", map);
		Assert.Contains("label Camera/MapPanel(Clone)/worldmap/stage3/lbStage: 4", map);
	}

	// ---- 4. infinite mode ----

	[Fact]
	public void InfiniteModeBringsTheNextEnemyFromItsTableForEachKillAndPaysByKills()
	{
		Host host = Racer();
		InfiniteData table = DataManager.Instance.infniteData;
		Race(host, "infiniteStage");
		Assert.Contains("label Camera/BottomInfo/enemyInfoBg/name: " + CardName(table.list[0].charId), host.Screen());
		Assert.Contains("label Camera/BottomInfo/enemyInfoBg/level: 1", host.Screen());
		Assert.DoesNotContain("enemyBox", host.Screen());

		PlayOn(host, () => host.Screen().Contains("enemyInfoBg/level: 2"));
		Assert.Contains("label Camera/BottomInfo/enemyInfoBg/name: " + CardName(table.list[1].charId), host.Screen());
		Assert.Contains("sprite enemyCharacter/PlayerChar/players: Texture/character/player" + table.list[1].charId, host.Screen());

		Until(host, () => GameManager.Instance.gameState == GameManager.GameState.END, 70f);
		int kills = GameManager.Instance.enemyCount - 1;
		Assert.Equal(1, kills);
		int score = (HexaManager.Instance.scoreComboCnt + HexaManager.Instance.scoreDestroyCnt) * 10 + kills * 100;
		host.Wait(3f);
		host.Tap("InfiniteResult/nextBtn");
		string result = host.Screen();
		Assert.Contains("label Camera/resultObj/InfiniteResult/lbEnemy: 1", result);
		Assert.Contains("label Camera/resultObj/InfiniteResult/lbScore: " + score, result);
		Assert.Contains("label Camera/resultObj/InfiniteResult/lbGold: " + table.list[0].gold, result);
		Assert.Contains("label Camera/resultObj/InfiniteResult/lbExp: " + table.list[0].exp, result);
		host.Tap("InfiniteResult/nextBtn");
		host.Wait(1f);
		host.Tap("panelBtn");
		host.Wait(2f);
		Assert.Contains("collider Camera/resultObj/ResultBtn/winBtn", host.Screen());
		Assert.Equal(5000 + table.list[0].gold, Saved.gold);
		Assert.Equal(score, PlayerPrefs.GetInt("InfiniteScore"));
	}

	// ---- 5. the first stage's tutorial ----

	[Fact]
	public void TheFirstStagesTutorialShowsItsStepsAndGoesOnAsEachIsDone()
	{
		Host host = NewPlayer();
		host.Wait(3.1f);
		host.Tap("tuto0/next");
		host.Wait(0.5f);
		host.Tap("playerInfo0");
		host.Wait(0.5f);
		host.Tap("CharInfo(Clone)");
		host.Wait(0.5f);
		host.Tap("singleStartBtn");
		host.Wait(4.1f);
		host.Tap("tuto4/next");
		host.Wait(0.5f);
		host.Tap("stage0");
		host.Tap("gameStartBtn");
		host.Wait(1f);
		host.Tap("gameStartBtn");
		Until(host, () => host.Scene == "Game", 10f);
		Settle(host);
		host.Wait(1.5f);
		Assert.Equal(new[] { "tuto0" }, Steps(host));
		Assert.Contains("label Camera/GameTutorial/tuto0/text: " + Text(146), host.Screen());
		string clock = Clock(host);
		host.Wait(2f);
		Assert.Equal(clock, Clock(host));

		Drag(host, Chain(Board(host), 3));
		Settle(host);
		Assert.Equal(new[] { "tuto1" }, Steps(host));
		List<Hex> board = Board(host);
		Drag(host, Chain(board, 3));
		host.Wait(0.5f);
		Assert.Equal(Show(board), Show(Board(host)));
		Assert.Equal(new[] { "tuto1" }, Steps(host));

		List<Hex> five = Chain(board, 5);
		Assert.NotNull(five);
		Drag(host, five);
		Settle(host);
		Assert.Equal(new[] { "tuto2" }, Steps(host));
		Drag(host, Chain(Board(host), 3) ?? new List<Hex> { Board(host).First(h => h.Type > 5) });
		Settle(host);
		Assert.Empty(Steps(host));

		PlayOn(host, () => GameManager.Instance.gameState == GameManager.GameState.END);
		host.Wait(3f);
		Assert.False(GameManager.Instance.tutoPlay, "a step done within a second of showing leaves nothing to hold the clock");
		host.Tap("winSingle/nextBtn");
		host.Wait(2f);
		host.Tap("winSingle/nextBtn");
		host.Wait(1f);
		host.Tap("panelBtn");
		host.Wait(2f);
		Assert.Equal(new[] { "tuto4" }, Steps(host));
	}

	[Fact]
	public void TheSecondStagesTutorialAsksForABigChainItsSpecialTileAndTheSkillButtons()
	{
		Host host = Racer(d => { Stages(1)(d); d.tutoCnt = DataManager.Instance.firstTuto; });
		Race(host, "stage1");
		Settle(host);
		Assert.Equal(new[] { "tuto5" }, Steps(host));
		List<Hex> board = Board(host);
		Drag(host, Chain(board, 3));
		host.Wait(0.5f);
		Assert.Equal(Show(board), Show(Board(host)));

		Drag(host, Chain(board, 8));
		Settle(host);
		Assert.Equal(new[] { "tuto6" }, Steps(host));
		board = Board(host);
		Drag(host, Chain(board, 3));
		host.Wait(0.5f);
		Assert.Equal(Show(board), Show(Board(host)));
		Press(host, Assert.Single(board, h => h.Type > 5));
		Settle(host);
		Assert.Equal(new[] { "tuto7" }, Steps(host));
		Assert.Contains("label Camera/GameTutorial/tuto7/text: " + Text(153), host.Screen());
		host.Tap("skill1");
		Assert.Equal(new[] { "tuto8" }, Steps(host));
	}

	// ---- versus: a race against a rival on the game server stand-in ----

	[Fact]
	public void AVersusRaceWonAgainstAChallengedRivalSendsItsRankPointsAndShowsTheNewScore()
	{
		Server.GameServer server = new Server.GameServer(0);
		server.Start();
		try
		{
			Environment.SetEnvironmentVariable("WWW_HOSTS", new Uri(DataManager.SERVER_URL).Host + "=127.0.0.1:" + server.Port);
			Rival(server, "bob", 500, "0100");                      // bob: 500 points, Rex at level 1
			Host host = Racer(d => d.invenDataList[0].level = 19);   // rex: 0 points, Rex at level 20
			host.Tap("networkStartBtn");
			host.Wait(1f);
			host.Tap("challengeBtn");
			host.Wait(0.5f);
			host.Tap("gameStartBtn");
			Until(host, () => host.Scene == "Game" && GameManager.Instance.gameState == GameManager.GameState.PLAY, 10f);
			Assert.Contains("label Camera/BottomInfo/enemyInfoBg/name: Rex", host.Screen());
			PlayOn(host, () => GameManager.Instance.gameState == GameManager.GameState.END);
			Assert.Equal(0f, EnemyHp());
			host.Wait(3f);
			string result = host.Screen();
			Assert.Contains("label Camera/resultObj/winOnline/lbPoint: 100", result);
			Assert.Contains("label Camera/resultObj/winOnline/lbScore: 100", result);
			Assert.DoesNotContain("loseOnline", result);
			Assert.Matches("\"userID\":\"rex\"[^}]*\"score\":100", Post(server, "show_rank.php").Replace(" ", ""));
		}
		finally
		{
			server.Stop();
			Environment.SetEnvironmentVariable("WWW_HOSTS", null);
		}
	}

	// ---- the rules ----

	[Fact]
	public void AChainGoesOnOnlyToTheSixHexesAroundItsLastAndOnlyInItsColourOrTheWildcard()
	{
		Host host = Racer();
		Race(host);
		Settle(host);
		HexaManager hexa = HexaManager.Instance;
		Block[,] blocks = hexa.blocks;

		// An even column's sides are its row and the row below; an odd column's its row and the row above.
		hexa.matchBlock.Clear();
		hexa.matchBlock.Add(blocks[2, 2]);
		Assert.Equal(new[] { "1,2", "1,3", "2,1", "2,3", "3,2", "3,3" }, Around(hexa));
		hexa.matchBlock[0] = blocks[3, 2];
		Assert.Equal(new[] { "2,1", "2,2", "3,1", "3,3", "4,1", "4,2" }, Around(hexa));

		Paint(new[,] { { 0, 2, 5 } });
		hexa.matchBlock[0] = blocks[0, 0];
		Assert.True(hexa.CheckBlockType(0));
		Assert.False(hexa.CheckBlockType(1));
		Assert.True(hexa.CheckBlockType(5));
		hexa.matchBlock[0] = blocks[0, 2];
		Assert.True(hexa.CheckBlockType(3));
		hexa.matchBlock.Add(blocks[0, 1]);
		Assert.True(hexa.CheckBlockType(2));
		Assert.False(hexa.CheckBlockType(3));
		hexa.matchBlock.Clear();
	}

	[Fact]
	public void TheNoMoveCheckWantsAHexWithTwoOfItsColourOrTheWildcardAroundIt()
	{
		Host host = Racer();
		Race(host);
		// (column, row, colour) painted over a board where no two touching hexes share a colour.
		Assert.False(HasMove(host));
		Assert.False(HasMove(host, new[] { 3, 2, 2 }));                                  // a pair: (3,2) and (3,1) above it
		Assert.True(HasMove(host, new[] { 3, 2, 2 }, new[] { 3, 3, 2 }));                // (3,2) between two of its colour
		Assert.True(HasMove(host, new[] { 0, 0, 3 }, new[] { 2, 0, 3 }));                // odd (1,1) is 3: its sides above it
		Assert.True(HasMove(host, new[] { 6, 4, 0 }, new[] { 5, 5, 0 }, new[] { 7, 5, 0 })); // even (6,4): its sides below it
		Assert.False(HasMove(host, new[] { 2, 3, 3 }, new[] { 4, 3, 3 }));               // odd (3,2) is 3: the hexes below its sides do not touch it
		Assert.True(HasMove(host, new[] { 3, 2, 2 }, new[] { 3, 3, 5 }));                // one of its colour and the wildcard
		Assert.True(HasMove(host, new[] { 5, 5, 9 }));                                   // a special tile is a move
	}

	[Fact]
	public void DamageIsTheAttackersAttackAtLeastOneAndDefenceIsTheChanceInAHundredToDodge()
	{
		Host host = Racer();
		CharacterLevelData.Attribute rex = DataManager.Instance.characterLevelData(1).list[0], enemy = DataManager.Instance.characterLevelData(46).list[0];
		rex.baseAttack = 0;
		rex.baseDefence = 100;
		enemy.baseAttack = 7;
		GoToRace(host);
		Until(host, () => GameManager.Instance.gameState == GameManager.GameState.READY, 3f);
		GameManager game = GameManager.Instance;

		game.GetEnemyFsm().Damage(false);
		Assert.Equal(199f, game.GetEnemyFsm()._totalHp);
		Assert.Equal(0.995f, EnemyHp(), 4);
		Assert.Equal(new[] { "1" }, Hud("enemyCharacter"));
		game.StartCoroutine(game.GetPlayerFsm().Damage(0f, false));
		host.Wait(0.05f);
		Assert.Equal(293f, game.GetPlayerFsm()._totalHp);
		Assert.Equal(293f / 300f, PlayerHp(), 4);
		Assert.Equal(new[] { "7" }, Hud("playerCharacter"));

		// Rex's defence raised to 100 dodges every time; the enemy's 1 about once in a hundred.
		Assert.All(Enumerable.Range(0, 1000), i => Assert.True(game.PlayerDodgeCalculate()));
		Assert.InRange(Enumerable.Range(0, 10000).Count(i => game.EnemyDodgeCalculate()), 70, 130);
	}

	[Fact]
	public void StarsRateTheHpLeftAndAWinPaysTenthOfTheStagesRewardByStarsAndFirstClear()
	{
		Host host = Racer(Stages(12));
		Race(host, "stage2");
		GameManager game = GameManager.Instance;
		ResultPanel panel = game.resultObj.GetComponent<ResultPanel>();
		game.resultObj.SetActive(true);
		DataManager data = DataManager.Instance;
		// Stage 3 (index 2) pays 200 gold and 40 exp; a result pays a tenth, times ten, by stars.
		// { HP left in hundredths, first clear?, gold }
		int[][] table = {
			new[] { 61, 1, 400 }, new[] { 60, 1, 320 }, new[] { 31, 1, 320 }, new[] { 30, 1, 260 }, new[] { 0, 1, 260 },
			new[] { 100, 0, 200 }, new[] { 60, 0, 160 }, new[] { 30, 0, 130 } };
		foreach(int[] row in table)
		{
			data.SelectMapIndex = 2;
			data.myData.mapLv = row[1] == 1 ? 2 : 5;
			game.SetStarCount(row[0] / 100f);
			int gold = data.myData.gold;
			panel.SetResultPanel(true);
			Assert.True(row[2] == data.myData.gold - gold, "HP " + row[0] + "% first " + row[1] + ": " + (data.myData.gold - gold) + " gold");
		}
		int before = data.myData.gold;
		panel.SetResultPanel(false);
		Assert.Equal(40, data.myData.gold - before);

		// The score: 100 a combo, 10 a hex, 1000 a star.
		data.SelectMapIndex = 2;
		data.myData.mapLv = 2;
		HexaManager.Instance.scoreComboCnt = 5;
		HexaManager.Instance.scoreDestroyCnt = 40;
		game.SetStarCount(0.5f);
		panel.SetResultPanel(true);
		host.Wait(1f);
		host.Tap("winSingle/nextBtn");
		Assert.Contains("label Camera/resultObj/winSingle/lbScore: 2900", host.Screen());
		Assert.Contains("label Camera/resultObj/winSingle/lbExp: 60", host.Screen());
	}

	[Fact]
	public void InfiniteModePaysTheRowOfItsKillsHeldAtTheLastRowAndScoresAHundredAKill()
	{
		Host host = Racer();
		InfiniteData table = DataManager.Instance.infniteData;
		Race(host, "infiniteStage");
		GameManager game = GameManager.Instance;
		ResultPanel panel = game.resultObj.GetComponent<ResultPanel>();
		game.resultObj.SetActive(true);
		HexaManager.Instance.scoreComboCnt = 3;
		HexaManager.Instance.scoreDestroyCnt = 17;
		// { enemies met (the last one unbeaten), gold }
		int[][] rows = { new[] { 1, 0 }, new[] { 2, table.list[0].gold }, new[] { 4, table.list[2].gold }, new[] { 20, table.list[table.list.Count - 1].gold } };
		foreach(int[] row in rows)
		{
			game.enemyCount = row[0];
			int gold = DataManager.Instance.myData.gold;
			panel.SetResultPanel(true);
			Assert.Equal(row[1], DataManager.Instance.myData.gold - gold);
		}
		Assert.Equal(30 + 170 + 1900, PlayerPrefs.GetInt("InfiniteScore"));
	}

	// ---- helpers ----

	/// <summary>A hex as the screen prints it: its sprite number (0-4 a colour, 5 the wildcard, 6-12 a special tile) and where it is.</summary>
	public record Hex(int Type, float X, float Y)
	{
		public override string ToString() { return string.Format(CultureInfo.InvariantCulture, "{0}@{1:0.##},{2:0.##}", Type, X, Y); }
	}

	static readonly Regex BlockLine = new Regex(@"^sprite blockBoard/block: Texture/block/block(\d+)\ncollider blockBoard/block at (\S+) (\S+)$", RegexOptions.Multiline);

	/// <summary>The hexes on the screen, column by column, top down.</summary>
	static List<Hex> Board(Host host)
	{
		return BlockLine.Matches(host.Screen()).Select(m => new Hex(int.Parse(m.Groups[1].Value),
			float.Parse(m.Groups[2].Value, CultureInfo.InvariantCulture), float.Parse(m.Groups[3].Value, CultureInfo.InvariantCulture)))
			.OrderBy(h => Math.Round(h.X, 1)).ThenByDescending(h => h.Y).ToList();
	}

	static string Show(List<Hex> board) { return string.Join(" ", board); }

	static int Count(string screen, string line) { return Regex.Matches(screen, "^" + Regex.Escape(line), RegexOptions.Multiline).Count; }

	/// <summary>Hexes that touch on the screen: the six around a hex are one pitch (0.635) away, the next ring 1.1.</summary>
	static bool Touch(Hex a, Hex b)
	{
		double d = Math.Sqrt((a.X - b.X) * (a.X - b.X) + (a.Y - b.Y) * (a.Y - b.Y));
		return d > 0.3 && d < 0.8;
	}

	/// <summary>A path of n touching hexes, each of the first's colour unless fits says otherwise; or null.</summary>
	static List<Hex> Chain(List<Hex> board, int n, Func<List<Hex>, Hex, bool> fits = null)
	{
		fits = fits ?? ((path, h) => h.Type == path[0].Type);
		foreach(Hex start in board.Where(h => h.Type < 5))
		{
			List<Hex> found = Extend(board, new List<Hex> { start }, n, fits);
			if(found != null) return found;
		}
		return null;
	}

	static List<Hex> Extend(List<Hex> board, List<Hex> path, int n, Func<List<Hex>, Hex, bool> fits)
	{
		if(path.Count == n) return path;
		foreach(Hex next in board)
		{
			if(next.Type >= 5 || path.Contains(next) || !Touch(path[path.Count - 1], next) || !fits(path, next)) continue;
			List<Hex> found = Extend(board, new List<Hex>(path) { next }, n, fits);
			if(found != null) return found;
		}
		return null;
	}

	/// <summary>The pointer pressed on the first hex, dragged through the others, released on the last.</summary>
	static void Drag(Host host, IList<Hex> path)
	{
		for(int i = 0; i < path.Count; i++) host.Pointer(path[i].X, path[i].Y, i == 0 ? 0 : 1);
		host.Pointer(path[path.Count - 1].X, path[path.Count - 1].Y, 2);
	}

	/// <summary>A tap on a hex: pressed and released on it.</summary>
	static void Press(Host host, Hex hex)
	{
		host.Pointer(hex.X, hex.Y, 0);
		host.Pointer(hex.X, hex.Y, 2);
	}

	/// <summary>In play with a full board at rest: chains and special tiles are only played on a still board.</summary>
	static bool Still()
	{
		HexaManager hexa = HexaManager.Instance;
		return GameManager.Instance.gameState == GameManager.GameState.PLAY && hexa.blocks != null
			&& hexa.blocks.Cast<Block>().All(b => b != null && !b.IsBlockMove()) && !SkillManager.Instance.BlockDestroyEnd();
	}

	/// <summary>Runs frames until the condition holds, failing if it does not within the time given.</summary>
	static void Until(Host host, Func<bool> condition, float seconds)
	{
		for(float t = 0; !condition(); t += Host.Step)
		{
			Assert.True(t < seconds, "waited " + seconds + " s in vain");
			host.Frame();
		}
	}

	static void Settle(Host host)
	{
		for(int i = 0; i < 500 && !Still(); i++) host.Frame();
		Assert.True(Still(), "the board came to rest in play");
	}

	/// <summary>Plays as a player would until done: the longest chain on a still board, else a special tile, else waits.</summary>
	static void PlayOn(Host host, Func<bool> done)
	{
		for(int moves = 0; !done(); moves++)
		{
			Assert.True(moves < 2000, "the game went on too long");
			if(!Still()) { host.Frame(); continue; }
			List<Hex> board = Board(host);
			List<Hex> chain = Enumerable.Range(3, 6).Reverse().Select(n => Chain(board, n)).FirstOrDefault(c => c != null);
			Hex special = board.FirstOrDefault(h => h.Type > 5);
			if(chain != null) Drag(host, chain);
			else if(special != null) Press(host, special);
			else host.Wait(0.1f);
		}
	}

	/// <summary>Where the dodges on show are: left of the middle the player's side, right of it the enemy's.</summary>
	static List<float> Dodges()
	{
		return Engine.Objects.Where(go => go.name == "dodge" && go.activeInHierarchy).Select(go => go.transform.position.x).ToList();
	}

	static float EnemyHp() { return Host.Find("enemyHPbar").GetComponent<UISlider>().value; }
	static float PlayerHp() { return Host.Find("playerHPbar").GetComponent<UISlider>().value; }

	static string Clock(Host host) { return Regex.Match(host.Screen(), @"label Camera/GameTime: (\d+)").Groups[1].Value; }

	/// <summary>The damage numbers on show over a fighter.</summary>
	static List<string> Hud(string fighter)
	{
		return Engine.Objects.Select(go => go.GetComponent<UIFollowTarget>()).Where(f => f != null && f.target != null && f.target.parent != null && f.target.parent.name == fighter)
			.SelectMany(f => f.GetComponent<HUDText>().entries.Select(e => e.text)).ToList();
	}

	/// <summary>The game tutorial's steps on the screen.</summary>
	static string[] Steps(Host host)
	{
		return Regex.Matches(host.Screen(), @"^label Camera/GameTutorial/(tuto\d+)/text", RegexOptions.Multiline).Select(m => m.Groups[1].Value).ToArray();
	}

	/// <summary>SetStarCount's rule as the player sees it: above 60% of the team's HP left 3 stars, above 30% 2, else 1.</summary>
	static int Stars(float hpLeft) { return hpLeft > 0.6f ? 3 : hpLeft > 0.3f ? 2 : 1; }

	/// <summary>A board on which no two touching hexes share a colour: a hex's six neighbours differ from it by 1, 2 or 3 (mod 5).</summary>
	static int[,] NoMove
	{
		get
		{
			int[,] colours = new int[8, 6];
			for(int x = 0; x < 8; x++) for(int y = 0; y < 6; y++) colours[x, y] = (2 * x + y) % 5;
			return colours;
		}
	}

	/// <summary>Sets the hexes' colours (column, row from the top) as a dealt board would have them.</summary>
	static void Paint(int[,] colours)
	{
		for(int x = 0; x < colours.GetLength(0); x++)
			for(int y = 0; y < colours.GetLength(1); y++)
				HexaManager.Instance.blocks[x, y].SetBlockType(colours[x, y]);
	}

	/// <summary>The cells the chain rule lets follow the chain's last hex, as "column,row".</summary>
	static string[] Around(HexaManager hexa)
	{
		List<string> cells = new List<string>();
		for(int x = 0; x < 8; x++)
			for(int y = 0; y < 6; y++)
				if(hexa.CheckNearBlock(new Vector2(x, y))) cells.Add(x + "," + y);
		return cells.ToArray();
	}

	/// <summary>The no-move check on the no-move board with the given (column, row, colour) hexes painted over it: whether it keeps the board.</summary>
	static bool HasMove(Host host, params int[][] hexes)
	{
		Settle(host);
		Paint(NoMove);
		foreach(int[] h in hexes) HexaManager.Instance.blocks[h[0], h[1]].SetBlockType(h[2]);
		HexaManager.Instance.Checking();
		return Board(host).Count == 48;
	}

	static CharacterData Card(int id, int index, int equip)
	{
		return new CharacterData { characterId = id, index = index, equip = equip };
	}

	/// <summary>Stages 1 to last+1 played with three stars, so the stage of that index is the newest one open.</summary>
	static Action<MyData> Stages(int last)
	{
		return d =>
		{
			d.mapInfoDataList.Clear();
			for(int i = 0; i <= last; i++) d.mapInfoDataList.Add(new MapInfoData { index = i, score = i < last ? 100 : 0, count = i < last ? 3 : 0, condition = i < last ? 1 : 0 });
			d.mapLv = last;
		};
	}

	/// <summary>From the main screen as a player starts a race: the map (and a stage on it), the items, the race.</summary>
	static void GoToRace(Host host, string stage = null)
	{
		host.Tap("singleStartBtn");
		host.Wait(1f);
		if(stage != null) host.Tap(stage);
		host.Tap("gameStartBtn");
		host.Wait(1f);
		host.Tap("gameStartBtn");
		Until(host, () => host.Scene == "Game", 10f);
	}

	/// <summary>A race started from the main screen, on until play starts.</summary>
	static void Race(Host host, string stage = null)
	{
		GoToRace(host, stage);
		Until(host, () => GameManager.Instance.gameState == GameManager.GameState.PLAY, 5f);
	}

}
