/*
 * These tests drive the lobby through the host by tapping named objects or screen coordinates,
 * then check the text dump that host.Screen() returns, using substring and regex matches. A Wait
 * follows each tap that opens or animates a screen, so the dump is read after the change has taken
 * place. Most tests then call Restart and read Saved to show the change outlived a restart. The
 * rules tests instead set values in DataManager and LobbyEvent directly and call their methods.
 * The helpers at the end build card and stage records and compare the set of visible panels.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

/// <summary>The menu's screens: team, cards, card pick, shops, items, stage select and dictionary, played through the host by a player past the menu tutorial.</summary>
public class MenuTests : Play
{
	// ---- the jobs ----

	[Fact]
	public void TeamSlotsOfferChangeRemoveAndCloseAndAnEmptySlotOpensMyCards()
	{
		// Equipping card 0 puts Rex in slot 0; after removal its equip flag reads 0 and the slot
		// shows clickBtn, which marks it as empty.
		Host host = Veteran(d => d.invenDataList[0].equip = 1);
		host.Tap("playerInfo0");
		string screen = host.Screen();
		Assert.Contains("playerInfo0/cardInfo/name: Rex", screen);
		Assert.Contains("playerInfo0/cardchange/changeBtn", screen);
		Assert.Contains("playerInfo0/cardchange/removeBtn", screen);
		host.Tap("disableBtn");
		Assert.DoesNotContain("cardchange", host.Screen());

		// The wait gives the removal time to finish before the empty slot and the saved flag are
		// checked.
		host.Tap("playerInfo0");
		host.Tap("removeBtn");
		host.Wait(1f);
		Assert.Contains("playerInfo0/num/clickBtn", host.Screen());
		Assert.Equal(0, Saved.invenDataList[0].equip);

		// After the restart the slot is still empty, and tapping it moves the lobby to state 2
		// with Rex listed in MyInfoPanel.
		host = Restart();
		Assert.Contains("playerInfo0/num/clickBtn", host.Screen());
		host.Tap("playerInfo0");
		host.Wait(1f);
		Assert.Equal(2, LobbyManager.Instance.LobbyState);
		Assert.Contains("MyInfoPanel(Clone)/grid/CharInfo(Clone)/cardInfo/name: Rex", host.Screen());
	}

	[Fact]
	public void MyCardsListsEveryCardEquipsTheTappedOneAndLevelsItUpForGold()
	{
		// Card builds the record and sets its index, so the new card sits at index 1 after Rex at
		// index 0.
		Host host = Veteran(d => d.invenDataList.Add(Card(22, 1)));
		host.Tap("playerInfo0");
		host.Wait(1f);
		string screen = host.Screen();
		Assert.Contains("CharInfo(Clone)/cardInfo/name: Rex", screen);
		Assert.Contains("CharInfo(Clone)/cardInfo/name: " + CardName(22), screen);
		Assert.Contains("CharInfo(Clone)/plusBtn", screen);
		// This coordinate lands on the second card's entry, and the slot then shows card 22 as
		// equipped.
		host.TapAt(0, 20);
		host.Wait(1f);
		Assert.Contains("playerInfo0/cardInfo/name: " + CardName(22), host.Screen());

		host.Tap("myinfoBtn");
		host.Wait(1f);
		// The plus button for Rex asks for 200 Gold, so 5,000 drops to 4,800. The saved level
		// becomes 1, which the card shows as charLevel 2.
		host.TapAt(-240, -150);
		Assert.Contains("msglb: " + Text(3), host.Screen());
		Assert.Contains("msglb2: 200 Gold", host.Screen());
		host.Tap("okBtn");
		host.Wait(1f);
		Assert.Contains("CharInfo(Clone)/cardInfo/charLevel: 2", host.Screen());
		Assert.Contains("lbGold: 4,800", host.Screen());

		// Gold is set below the 200 cost so that the same tap takes the short-gold path.
		// Confirming it moves the lobby to state 4 and spends nothing.
		DataManager.Instance.myData.gold = 100;
		host.TapAt(-240, -150);
		host.Tap("okBtn");
		host.Wait(1f);
		Assert.Contains("msglb: " + Text(4), host.Screen());
		host.Tap("confirmBtn");
		host.Wait(1f);
		Assert.Equal(4, LobbyManager.Instance.LobbyState);

		host = Restart();
		Assert.Contains("playerInfo0/cardInfo/name: " + CardName(22), host.Screen());
		MyData saved = Saved;
		Assert.Equal(4800, saved.gold);
		Assert.Equal(1, saved.invenDataList[0].level);
		Assert.Equal(1, saved.invenDataList[1].equip);
	}

	[Fact]
	public void GoldPickTakesTheCostAndShowsTheNewCardThenItsPopup()
	{
		Host host = Veteran();
		host.Tap("gachaBtn");
		host.Wait(1f);
		host.Tap("pickChar0");
		Assert.Contains("msglb: " + Text(7), host.Screen());
		Assert.Contains("msglb2: 1,000 Gold", host.Screen());
		// Seeding Unity's random generator before okBtn makes the draw repeatable.
		UnityEngine.Random.InitState(PickSeed);
		host.Tap("okBtn");
		host.Wait(3f);
		// The drawn id is read from LobbyEvent, so the test does not need to predict which card is
		// drawn.
		int id = GameObject.Find("LobbyEvent").GetComponent<LobbyEvent>().tempCardData.characterId;
		Assert.NotEqual(1, id);
		Assert.Contains("CardPick/cardInfo/name: " + CardName(id), host.Screen());
		// The 1,000 Gold pick takes 5,000 down to 4,000.
		Assert.Contains("lbGold: 4,000", host.Screen());
		host.Tap("CardPick");
		Assert.Contains("msglb: " + Text(81), host.Screen());
		host.Tap("confirmBtn");

		host = Restart();
		// The drawn card is appended after Rex, so the saved order is 1 and then the new id.
		Assert.Equal(new[] { 1, id }, Saved.invenDataList.Select(c => c.characterId));
		Assert.Equal(4000, Saved.gold);
		host.Tap("myinfoBtn");
		host.Wait(1f);
		Assert.Contains("CharInfo(Clone)/cardInfo/name: " + CardName(id), host.Screen());
	}

	[Fact]
	public void StaminaAndGoldShopsSpendCashAndShortCashLeadsToTheCashShop()
	{
		Host host = Veteran();
		host.Tap("fatique");
		host.Wait(1f);
		// One stamina point costs 10 Cash.
		host.TapAt(-147, 20);
		Assert.Contains("msglb2: 10 Cash", host.Screen());
		host.Tap("okBtn");
		host.Wait(1f);
		Assert.Contains("lbFatiqueNum: 6", host.Screen());

		host.Tap("gold");
		host.Wait(1f);
		host.TapAt(-294, 20);
		host.Tap("okBtn");
		host.Wait(1f);
		string screen = host.Screen();
		Assert.Contains("lbGold: 6,000", screen);
		Assert.Contains("lbCash: 80", screen);

		// This offer costs more Cash than is left, so it brings up the Text(5) message, and
		// confirming it opens CashPanel.
		host.TapAt(294, 20);
		host.Tap("okBtn");
		host.Wait(1f);
		Assert.Contains("msglb: " + Text(5), host.Screen());
		host.Tap("confirmBtn");
		host.Wait(1f);
		Assert.Contains("CashPanel(Clone)", host.Screen());

		host = Restart();
		screen = host.Screen();
		Assert.Contains("lbFatiqueNum: 6", screen);
		Assert.Contains("lbGold: 6,000", screen);
		Assert.Contains("lbCash: 80", screen);
	}

	[Fact]
	public void ItemsBeforeAStageBuyTheBundleAndAnItemForGold()
	{
		Host host = Veteran();
		host.Tap("singleStartBtn");
		host.Wait(1f);
		host.Tap("gameStartBtn");
		host.Wait(1f);
		host.Tap("itemAll");
		// The bundle costs 1,500 and gives one of each item. The single item1 then takes gold from
		// 3,500 to 3,000, so it costs 500 and leaves the saved items at {1, 2, 1}.
		Assert.Contains("msglb2: 1,500 Gold", host.Screen());
		host.Tap("okBtn");
		host.Wait(1f);
		string screen = host.Screen();
		Assert.Contains("item0/lbQuantity: 1", screen);
		Assert.Contains("item2/lbQuantity: 1", screen);
		host.Tap("item1");
		host.Tap("okBtn");
		host.Wait(1f);
		Assert.Contains("item1/lbQuantity: 2", host.Screen());
		Assert.Contains("lbGold: 3,000", host.Screen());

		Restart();
		Assert.Equal(new[] { 1, 2, 1 }, Saved.itemList);
		Assert.Equal(3000, Saved.gold);
	}

	[Fact]
	public void StageSelectShowsOpenGatedAndLockedStagesAndTheChosenStagesBest()
	{
		Host host = Veteran(d =>
		{
			d.mapInfoDataList.Clear();
			// The stars add up to 3+3+2+3+0 = 11, which is the value lbStarCount must show.
			int[] scores = { 1200, 3400, 800, 5000, 0 }, stars = { 3, 3, 2, 3, 0 };
			for(int i = 0; i < scores.Length; i++) d.mapInfoDataList.Add(Stage(i, scores[i], stars[i]));
			PlayerPrefs.SetInt("InfiniteScore", 7777);
		});
		host.Tap("singleStartBtn");
		host.Wait(1f);
		string screen = host.Screen();
		Assert.Contains("stage1/lbStage: 2", screen);
		Assert.Contains("stage1/lbScore: 3400", screen);
		// Stage 2 has two stars, so star1 is shown and star2 is absent.
		Assert.Contains("stage2/star1: star", screen);
		Assert.DoesNotContain("stage2/star2", screen);
		// Stage 4 is held back because stage 1 has only two stars. It keeps its sprite but has no
		// label. Stage 5 is drawn with no collider, so it cannot be tapped.
		Assert.Contains("worldmap/stage4: stage_3", screen);
		Assert.DoesNotContain("stage4/lbStage", screen);
		Assert.Contains("worldmap/stage5: stage_0", screen);
		Assert.DoesNotContain("collider Camera/MapPanel(Clone)/worldmap/stage5", screen);
		Assert.Contains("lbStarCount: 11", screen);

		host.Tap("stage1");
		Assert.Contains("lbStageBestScore: 3,400", host.Screen());
		// Tapping a stage selects its index and shows its best score with grouping commas. The
		// infinite stage reads its best score from PlayerPrefs and switches gameMode.
		Assert.Equal(1, DataManager.Instance.SelectMapIndex);
		host.Tap("infiniteStage");
		Assert.Contains("lbStageBestScore: 7,777", host.Screen());
		Assert.Equal(GameMode.InfiniteGame, DataManager.Instance.gameMode);
	}

	[Fact]
	public void RaceStartNeedsACardThenSpendsStaminaShowsVersusAndLoadsTheGame()
	{
		// Ten minutes into refilling the fifth point.
		int now = 0;
		// The lambda stores now so that the saved timer can later be compared with it. Setting the
		// timer 600 seconds back puts the refill ten minutes along.
		Host host = Veteran(d => { now = (int)DataManager.Instance.CalculateTime(); d.fatique[0] = 4; d.timer = now - 600; });
		host.Tap("singleStartBtn");
		host.Wait(1f);
		host.Tap("gameStartBtn");
		host.Wait(1f);
		host.Tap("gameStartBtn");
		// With no card equipped, Start shows the Text(10) message. The test then backs out to the
		// lobby and equips a card through slot 0 before trying again.
		Assert.Contains("msglb: " + Text(10), host.Screen());
		host.Tap("confirmBtn");
		host.Tap("backBtn");
		host.Wait(1f);
		host.Tap("backBtn");
		host.Wait(1f);
		host.Tap("playerInfo0");
		host.Wait(1f);
		host.TapAt(-240, 20);
		host.Wait(1f);
		// A bought point fills the meter, so the refill stops.
		host.Tap("fatique");
		host.Wait(1f);
		host.TapAt(-147, 20);
		host.Tap("okBtn");
		host.Wait(1f);
		Assert.Contains("lbFatiqueTime: FULL", host.Screen());
		host.Tap("singleStartBtn");
		host.Wait(1f);
		host.Tap("gameStartBtn");
		host.Wait(1f);

		// Starting the race spends one point, taking the meter from 5 to 4.
		host.Tap("gameStartBtn");
		host.Wait(0.5f);
		Assert.Contains("MapInfoPanel(Clone)/moveFatique: icon_fatique", host.Screen());
		Assert.Contains("lbFatiqueNum: 4", host.Screen());
		host.Wait(2f);
		string screen = host.Screen();
		Assert.Contains("VsPanel(Clone)/playerName: rex", screen);
		Assert.Contains("VsPanel(Clone)/enemyName: Stage 1", screen);
		Assert.Contains("charPanel(Clone)/player0: player1", screen);
		host.Wait(3f);
		Assert.Equal("Loading", host.Scene);
		Assert.Equal("Game", SceneManager.Instance.sceneName);
		Assert.Equal(4, Saved.fatique[0]);
		// The refill is timed from this spend, not from the one before the meter filled.
		Assert.InRange(Saved.timer, now, now + 60);
	}

	[Fact]
	public void EmptyStaminaMeterOffersUnlimitedStaminaInsteadOfARace()
	{
		Host host = Veteran(d =>
		{
			d.invenDataList[0].equip = 1;
			d.fatique[0] = 0;
			d.timer = (int)DataManager.Instance.CalculateTime();
		});
		host.Tap("singleStartBtn");
		host.Wait(1f);
		host.Tap("gameStartBtn");
		host.Wait(1f);
		host.Tap("gameStartBtn");
		host.Wait(1f);
		Assert.Contains("msglb: " + Text(110), host.Screen());
		// At zero stamina, Start offers the Text(110) deal instead of a race. Declining it with
		// noBtn moves the lobby to state 8, opens no VsPanel and leaves the saved meter at 0.
		Assert.Contains("msglb2: 3,300 " + Text(66), host.Screen());
		host.Tap("noBtn");
		host.Wait(3f);
		Assert.Equal(8, LobbyManager.Instance.LobbyState);
		Assert.DoesNotContain("VsPanel", host.Screen());
		Assert.Equal(0, Saved.fatique[0]);
	}

	[Fact]
	public void DictionaryShowsFourteenLinesAndALinesThreeCardsOwnedOrNot()
	{
		Host host = Veteran();
		host.Tap("dicBtn");
		host.Wait(1f);
		// Each dictionary line has one dicplayer collider, so counting the matches gives 14 lines.
		Assert.Equal(14, Regex.Matches(host.Screen(), @"collider \S+/dicplayer\(Clone\) at").Count);
		host.TapAt(-240, 120);
		string screen = host.Screen();
		Assert.Contains("card0/cardInfo/name: " + CardName(1), screen);
		Assert.Contains("card1/cardInfo/name: " + CardName(16), screen);
		Assert.Contains("card2/cardInfo/name: " + CardName(31), screen);
		// The line's cards are ids 1, 16 and 31, one from each star band. Rex is owned and drawn
		// at full alpha, while the unowned id 16 is drawn faded.
		Assert.Equal(1f, Host.Find("DicPopup(Clone)/popupObj/card0/cardInfo/charId").GetComponent<UISprite>().color.a);
		Assert.True(Host.Find("DicPopup(Clone)/popupObj/card1/cardInfo/charId").GetComponent<UISprite>().color.a < 1f);
		host.Tap("confirmBtn");
		host.Wait(0.1f);
		Assert.DoesNotContain("DicPopup", host.Screen());
	}

	[Fact]
	public void MenuAndBackButtonsShowEachScreensPanelsAndHideTheLast()
	{
		Host host = Veteran();
		string[] main = { "CommonPanel", "MainPanel", "MenuPanel" };
		Assert.Equal(main, Panels(host));
		Assert.DoesNotContain("backBtn", host.Screen());
		Go(host, "gachaBtn", "CommonPanel", "GachaPanel", "MenuPanel");
		Go(host, "myinfoBtn", "CommonPanel", "MyInfoPanel");
		Go(host, "fatique", "CommonPanel", "FatiquePanel", "MenuPanel");
		Go(host, "gold", "CommonPanel", "GoldPanel", "MenuPanel");
		Go(host, "cash", "CashPanel", "CommonPanel", "MenuPanel");
		// Back from the cash shop returns to the main set of panels, the same as from the other
		// menu screens.
		Go(host, "backBtn", main);
		Go(host, "dicBtn", "CommonPanel", "PlayerDicPanel");
		Go(host, "backBtn", main);
		Go(host, "singleStartBtn", "CommonPanel", "MapInfoPanel", "MapPanel");
		Go(host, "gameStartBtn", "CommonPanel", "ItemPanel", "MapInfoPanel");
		Go(host, "backBtn", "CommonPanel", "MapInfoPanel", "MapPanel");
		Go(host, "backBtn", main);
	}

	// ---- the rules ----

	[Fact]
	public void LockedGoldSlotIsBoughtWithEnoughGoldAndStaysOpen()
	{
		Host host = Veteran();
		host.Tap("playerInfo1");
		Assert.Contains("msglb: " + Text(7), host.Screen());
		Assert.Contains("msglb2: 3,000 Gold", host.Screen());
		host.Tap("okBtn");
		host.Wait(1f);
		Assert.Contains("playerInfo1/num/clickBtn", host.Screen());
		Assert.Contains("lbGold: 2,000", host.Screen());

		host = Restart();
		Assert.Contains("playerInfo1/num/clickBtn", host.Screen());
		// In the saved slot array, a bought slot reads 0, so buying slot 1 turns {0, 1, 2} into
		// {0, 0, 2}. The 3,000 cost leaves 2,000 gold.
		Assert.Equal(new[] { 0, 0, 2 }, Saved.slot);
		Assert.Equal(2000, Saved.gold);
	}

	[Fact]
	public void LockedCashSlotShortOfCashSpendsNothingAndOffersTheCashShop()
	{
		// With 49 Cash, one short of the 50 price, the purchase fails. The slot stays locked and
		// confirming moves the lobby to state 5.
		Host host = Veteran(d => d.cash = 49);
		host.Tap("playerInfo2");
		Assert.Contains("msglb2: 50 Cash", host.Screen());
		host.Tap("okBtn");
		host.Wait(1f);
		Assert.Contains("msglb: " + Text(5), host.Screen());
		Assert.Contains("playerInfo2/num/lockBtn", host.Screen());
		host.Tap("confirmBtn");
		host.Wait(1f);
		Assert.Equal(5, LobbyManager.Instance.LobbyState);
		Assert.Equal(new[] { 0, 1, 2 }, Saved.slot);
		Assert.Equal(49, Saved.cash);
	}

	[Fact]
	public void PickRollsTheStarBandPickDataGives()
	{
		Veteran();
		LobbyEvent lobby = GameObject.Find("LobbyEvent").GetComponent<LobbyEvent>();
		// Setting the grade's chances to 100 or 0 forces each band in turn. The unique chance
		// gives ids 31–44 and pickCard 2, the rare chance gives 16–29, and neither gives 1–14.
		PickData.Attribute grade = DataManager.Instance.pickData.list[1];
		grade.rarePb = 0; grade.uniqPb = 100;
		lobby.CardPick(1);
		Assert.InRange(lobby.tempCardData.characterId, 31, 44);
		Assert.Equal(2, lobby.pickCard);
		grade.rarePb = 100; grade.uniqPb = 0;
		lobby.CardPick(1);
		Assert.InRange(lobby.tempCardData.characterId, 16, 29);
		grade.rarePb = 0; grade.uniqPb = 0;
		lobby.CardPick(1);
		Assert.InRange(lobby.tempCardData.characterId, 1, 14);
	}

	[Fact]
	public void DuplicatePickAddsItsGradesExpToTheCardHeld()
	{
		// This adds ids 2 to 14 beside Rex, so the player holds every card in the 1–14 band. Each
		// new card's index is the list count before it is added.
		Host host = Veteran(d => { for(int id = 2; id <= 14; id++) d.invenDataList.Add(Card(id, d.invenDataList.Count)); });
		PickData.Attribute grade = DataManager.Instance.pickData.list[0];
		// With both chances at 0, only the 1–14 band can be drawn, so the pick must be a
		// duplicate. The count stays at 14, and exactly one card gains the grade's exp while
		// staying at level 0.
		grade.rarePb = 0; grade.uniqPb = 0;
		host.Tap("gachaBtn");
		host.Wait(1f);
		host.Tap("pickChar0");
		host.Tap("okBtn");
		host.Wait(3f);
		host.Tap("CardPick");
		Assert.Contains("msglb: " + Text(82), host.Screen());

		List<CharacterData> cards = Saved.invenDataList;
		Assert.Equal(14, cards.Count);
		CharacterData drawn = Assert.Single(cards, c => c.currExp > 0);
		Assert.Equal(grade.exp, drawn.currExp);
		Assert.Equal(0, drawn.level);
	}

	[Fact]
	public void FifthStageIsGatedUntilEveryEarlierStageHasThreeStars()
	{
		Veteran();
		DataManager data = DataManager.Instance;
		List<MapInfoData> stages = data.myData.mapInfoDataList;
		stages.Clear();
		for(int i = 0; i < 10; i++) stages.Add(Stage(i, 100, 3));
		stages[1].count = 2;
		// Every stage has three stars except stage 1, so MapConditionCheck returns true for the
		// gate stages 4 and 9 and false for stage 3.
		stages[4].count = stages[9].count = 0;

		Assert.True(data.MapConditionCheck(4));
		Assert.True(data.MapConditionCheck(9));
		Assert.False(data.MapConditionCheck(3));
		// Giving stage 1 a third star clears the gate. Each of these also makes the check return
		// false: condition 1 on stage 4, InfiniteGame mode, or isUnlockStage.
		stages[1].count = 3;
		Assert.False(data.MapConditionCheck(4));
		stages[1].count = 2;
		stages[4].condition = 1;
		Assert.False(data.MapConditionCheck(4));
		data.gameMode = GameMode.InfiniteGame;
		Assert.False(data.MapConditionCheck(9));
		data.gameMode = GameMode.SingleGame;
		data.myData.isUnlockStage = true;
		Assert.False(data.MapConditionCheck(9));
	}

	// ---- helpers ----

	/// <summary>Any pick seed whose gold pick draws a card other than the Rex a new player holds.</summary>
	const int PickSeed = 7;

	/// <summary>
	/// Only the id and the list index are set; every other field keeps its default.
	/// </summary>
	static CharacterData Card(int id, int index)
	{
		CharacterData card = new CharacterData();
		card.characterId = id;
		card.index = index;
		return card;
	}

	/// <summary>
	/// The stars count is stored in count, the same field that MapConditionCheck and the star
	/// display read.
	/// </summary>
	static MapInfoData Stage(int index, int score, int stars)
	{
		MapInfoData stage = new MapInfoData();
		stage.index = index;
		stage.score = score;
		stage.count = stars;
		return stage;
	}

	/// <summary>The lobby panels on the screen (the background aside).</summary>
	static string[] Panels(Host host)
	{
		// The pattern captures the panel name that follows each camera line. The names are sorted
		// by ordinal order, so CashPanel comes before CommonPanel and the expected lists in Go
		// must follow that order.
		return Regex.Matches(host.Screen(), @"^\w+ Camera/(\w+)\(Clone\)", RegexOptions.Multiline)
			.Select(m => m.Groups[1].Value).Where(p => p != "BgPanel").Distinct().OrderBy(p => p, StringComparer.Ordinal).ToArray();
	}

	/// <summary>
	/// Go taps the button, waits a second for the screens to change, and compares the visible
	/// panels with the expected list.
	/// </summary>
	static void Go(Host host, string button, params string[] panels)
	{
		host.Tap(button);
		host.Wait(1f);
		Assert.Equal(panels, Panels(host));
	}
}
