/*
 * Builds the Game scene in code, wiring inspector fields and button callbacks as it goes. Game
 * adds the managers and the HUD, then the board and its pools, then the two fighters, and last the
 * tutorial and the result panels. Each small helper returns what it made, so calls nest, and every
 * helper sets a local position relative to its parent. The load helpers fill arrays from numbered
 * resources by appending an index to a path. Pool prefab names count, because ObjectManager
 * matches requests by prefab name.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The Game scene: the managers, the board with its pools, the two teams, the HUD and skill
/// buttons, the tutorial steps and the result panels. Prefabs the pools copy are built under an
/// inactive holder. UI sits under Camera in pixels; the board and the teams in world units.
/// </summary>
public static partial class Scenes
{
	/// <summary>The game tutorial's texts are TextData rows GameTutoTextBase + step; the last step's dialogue starts at LastTutoText.</summary>
	const int GameTutoTextBase = 146, LastTutoText = 158, GameTutoSteps = 12;
	/// <summary>The tutorial steps shown during play: a finger on them holds the timer (fingerAnim).</summary>
	static readonly int[] FingerSteps = { 0, 1, 2, 5, 6, 7, 8, 9, 10 };

	static void Game()
	{
		// GameManager wakes first: the characters call it in their Awake.
		GameManager gm = Add<GameManager>(Obj("GameManager"));
		// Templates go under prefabs, which starts inactive, so they stay inactive in the
		// hierarchy and only the pools' copies run.
		GameObject cam = Camera(), prefabs = Obj("Prefabs", null, false);

		// HUD: the names GameManager.Awake finds.
		foreach(string n in new[] { "GamePlayBg", "GamePlayBottom", "Back_eff" }) Add<Animator>(Obj(n, cam));
		Add<TweenRotation>(Spr(cam, "vs", "vs", 0, 520).gameObject);
		GameObject time = Place(Label(cam, "GameTime", "60").gameObject, 0, 600);
		// Added disabled, so these tweens wait until code enables them.
		Add<TweenScale>(time).enabled = false;
		Add<TweenColor>(time).enabled = false;
		// Both health bars start full.
		foreach(string n in new[] { "playerHPbar", "enemyHPbar" }) Add<UISlider>(Obj(n, cam)).value = 1f;
		GameObject info = Obj("BottomInfo", cam);
		// Each info background gets eight empty labels, one per space-separated name.
		foreach(string n in new[] { "playerInfoBg", "enemyInfoBg" }) Labels(Obj(n, info), "baseAtt baseDef baseHp attUp defUp hpUp level name");
		GameObject crit = Obj("ShowCritical", cam);
		// Both critical sprites start inactive.
		foreach(string n in new[] { "enemyCrit", "playerCrit" }) Add<ShowCritcal>(Spr(crit, n, "critical", 0, 0, false).gameObject);
		Spr(cam, "feverBg", "fever_bg", 0, 0);
		Box(cam, "playerBox");
		Box(cam, "enemyBox");
		Button(Place(Obj("pauseBtn", cam), 300, 600), gm, "PauseClick");

		// Skill buttons: BtnSkill1 (paint), BtnSkill2 (heal), BtnSkill3 (one colour).
		GameObject skills = Place(Obj("SkillBtn", cam), 0, -560);
		// Each button's fill sprite is stored twice: in its own SkillBtnFillUpdate and in
		// fill.skillbg at the same index.
		SkillFillIcon fill = Add<SkillFillIcon>(skills);
		Label(skills, "MyCost", "");
		Spr(skills, "icon", "", 0, 0);
		fill.skillbg = new UISprite[3];
		for(int i = 0; i < 3; i++)
		{
			// (i - 1) * 220 puts the three buttons at x -220, 0 and 220.
			GameObject btn = Place(Obj("skill" + i, skills), (i - 1) * 220, 0);
			// Same collider size as the Button helper, but no UIButton or onClick is added here.
			Add<BoxCollider>(btn).size = new Vector3(200, 80, 1);
			SkillBtnFillUpdate update = Add<SkillBtnFillUpdate>(btn);
			// The fill sprite names run skill0 to skill2.
			update._mySpr = fill.skillbg[i] = Spr(btn, "fill", "skill" + i, 0, 0);
			Add<TweenScale>(update._mySpr.gameObject).enabled = false;
			Label(Obj("qtybg", btn), "qty", "");
			Label(btn, "cost", "");
			Spr(btn, "icon", "", 0, 0);
		}

		// Ready, go: the ready effect's move ends in GameManager.PlayReadyEff, the way to PLAY.
		GameObject ready = Spr(cam, "ReadyEff", "ready", 0, 0, false).gameObject;
		ObjectMove move = Add<ObjectMove>(ready);
		move.Type = ObjectMove.types.Once;
		move.from = new Vector3(0, 300, 0);
		// Keyframes (0,0) and (1,1) make the move from y 300 linear.
		move.Curve = new AnimationCurve(new Keyframe(0, 0), new Keyframe(1, 1));
		move.EndCallObject = gm.gameObject;
		move.EndCallFunction = "PlayReadyEff";
		Add<UIDisableObj>(ready).disableTime = 1.5f;
		gm.ReadyEff = ready;
		gm.playerWin = Spr(cam, "playerWin", "win", 0, 200, false).gameObject;
		gm.enemyWin = Spr(cam, "enemyWin", "lose", 0, 200, false).gameObject;
		gm.timeOver = Add<TimeOver>(Spr(cam, "Alram", "timeover", 0, 0).gameObject);
		UISprite overChar = Spr(gm.timeOver.gameObject, "overChar", "", 0, 0);
		Add<TimeOverChar>(overChar.gameObject).charSpr = overChar;
		// Both music objects loop; the array's order is bgm, then feverBgm.
		gm.bgmSnd = new[] { Obj("bgm"), Obj("feverBgm") };
		foreach(GameObject bgm in gm.bgmSnd) Add<AudioSource>(bgm).loop = true;
		gm.timelimit = Add<AudioSource>(Obj("timelimit"));
		// Loads Sound/block0 to Sound/block5.
		gm.sfxBlock = Clips("Sound/block", 6);

		// The board, its fever gauge and the pools.
		HexaManager hexa = Add<HexaManager>(Obj("HexaManager"));
		hexa.board = Obj("board");
		hexa.blockBoard = Obj("blockBoard");
		Add<ObjectShake>(hexa.blockBoard);
		GameObject noMove = Spr(cam, "noMoreMoves", "no_more_moves", 0, 0, false).gameObject;
		Add<UIDisableObj>(noMove).disableTime = 1f;
		hexa.noMoreMoves = noMove;
		hexa.comboObj = Obj("comboObj", cam);
		Add<UIComboCount>(hexa.comboObj).label = Label(hexa.comboObj, "count", "");
		gm.boardPanel = Add<BoardPanel>(Obj("boardPanel"));
		// Makes children fever0 to fever5, each showing Texture/fever0 to fever5.
		gm.boardPanel.feverSpr = Renderers(gm.boardPanel.gameObject, "fever", Arts("Texture/fever", 6));
		ShowPaint paint = Add<ShowPaint>(Obj("ShowPaint"));
		// The array holds three nulls, so paint0 to paint2 start with no sprite.
		paint.blockcolorSpr = Renderers(paint.gameObject, "paint", new Sprite[3]);
		paint.paintspr = Arts("Texture/paint", 5);
		SkillManager skill = Add<SkillManager>(Obj("SkillManager"));
		skill.sfx_flyStar = Clips("Sound/flyStar", 7);
		skill.sfx_destroyBlock = Clips("Sound/destroyBlock", 5);
		skill.sfx_skill = Clips("Sound/skill", 3);
		skill.sfx_damage = Clips("Sound/damage", 1);

		GameObject block = Obj("block", prefabs);
		Add<SpriteRenderer>(block);
		Add<Animator>(block);
		Add<BoxCollider>(block).size = new Vector3(0.5f, 0.55f, 1);
		// Gives the block thirteen sprites, Texture/block/block0 to block12.
		Add<Block>(block).sprite = Arts("Texture/block/block", 13);
		GameObject blockBg = Obj("blockBg", prefabs);
		Add<Animator>(blockBg);
		Add<BlockBg>(blockBg);
		// The star child starts inactive inside each block background.
		Add<SpriteRenderer>(Obj("showStar", blockBg, false)).sprite = Art("Texture/block/star");
		GameObject sound = Obj("GoSound", prefabs);
		Add<AudioSource>(sound);
		Add<SettingSound>(sound).stopTime = 0.5f;
		// Pool sizes are 60 blocks, 48 backgrounds and 50 sounds. ObjectManager finds an entry by
		// prefab name, so "block", "blockBg" and "GoSound" are the request keys.
		Add<ObjectManager>(Obj("ObjectManager")).Entries = new[]
		{
			new ObjectManager.ObjectPoolEntry { Prefab = block, Count = 60 },
			new ObjectManager.ObjectPoolEntry { Prefab = blockBg, Count = 48 },
			new ObjectManager.ObjectPoolEntry { Prefab = sound, Count = 50 },
		};

		// Effects by the names the code asks for; most go back to the pool by themselves.
		GameObject star = Obj("starPaticle", prefabs);
		Add<MoveEffect>(star);
		Add<SpriteRenderer>(Obj("star", star)).sprite = Art("Texture/effect/star");
		GameObject electric = Obj("Electric", prefabs);
		Add<LineRenderer>(electric);
		Add<Electric>(electric);
		GameObject line = Obj("Line", prefabs);
		Add<LineRenderer>(line);
		// A stopTime of -1 adds no StopEffect, so Dot stays out until something returns it; Line,
		// star and Electric also get none.
		GameObject dot = Effect(prefabs, "Dot", -1);
		Add<Dot>(dot);
		List<EffectManager.EffectPoolEntry> pools = new List<EffectManager.EffectPoolEntry> { Pool(dot, 50), Pool(line, 50), Pool(star, 60), Pool(electric, 20) };
		// Each token is name:count. For example "heal_buff:5" builds the effect heal_buff with a 1
		// second StopEffect and a pool of 5, and "dodge:10" gets 0.5 seconds and 10 copies; only
		// names containing "buff" get 1 second.
		foreach(string n in "destroy_block:60 destroy_block_4:45 destroy_skill:40 destroy_skill_1:20 destroy_skill_4:5 dodge:10 attackEff_1_a:10 attackEff_2_a:10 attackEff_3_a:10 attackEff_4_a:10 attackEff_5_a:10 attackEff_6_skill:10 attack_buff:5 dodge_buff:5 heal_buff:5".Split(' '))
			pools.Add(Pool(Effect(prefabs, n.Split(':')[0], n.Contains("buff") ? 1f : 0.5f), int.Parse(n.Split(':')[1])));
		Add<EffectManager>(Obj("EffectManager")).Entries = pools.ToArray();

		// The teams: GameManager.Awake finds them by name and wakes before them.
		Transform hud = Add<HUDText>(Obj("HUDText", prefabs)).transform;
		// The player stands at world x -1.3 and the enemy at 1.3, both at y 3.2.
		GameObject player = Fighter("playerCharacter", -1.3f, cam.transform, hud);
		// The revive effect is an inactive child of the player.
		Add<PlayerFSM>(player).reviveEff = Obj("reviveEff", player, false);
		Add<EnemyFSM>(Fighter("enemyCharacter", 1.3f, cam.transform, hud));

		// Both build under the camera, after the rest of the scene.
		GameTutorial(cam);
		Results(cam, gm);
	}

	/// <summary>Steps 0-2 (stage 1) and 5-11 (stage 2) show as the player plays, 4 and 11 on the result; 11 holds the last dialogue.</summary>
	static void GameTutorial(GameObject cam)
	{
		// Steps tuto0 to tuto11 start inactive under the tutorial object.
		GameTutorial tutorial = Add<GameTutorial>(Obj("GameTutorial", cam));
		tutorial.tuto = new GameObject[GameTutoSteps];
		for(int i = 0; i < GameTutoSteps; i++)
		{
			GameObject step = tutorial.tuto[i] = Obj("tuto" + i, tutorial.gameObject, false);
			// Step i reads text row 146 + i, so 146 to 157; each label sits at y 300.
			Add<GameTutoLabel>(Place(Label(step, "text", "").gameObject, 0, 300)).textIndex = GameTutoTextBase + i;
			// Only FingerSteps get a finger. Steps 6 to 8 get index 0, and 0, 1, 2, 5, 9 and 10
			// get 1.
			if(Array.IndexOf(FingerSteps, i) >= 0) Add<fingerAnim>(Add<Animator>(Obj("finger", step)).gameObject).index = i >= 6 && i <= 8 ? 0 : 1;
		}
		// The last step, tuto11, also carries the dialogue, which starts at row 158.
		GameObject last = tutorial.tuto[GameTutoSteps - 1];
		LastTuto dialogue = Add<LastTuto>(last);
		dialogue.textIndex = LastTutoText;
		dialogue.mimi = Spr(last, "mimi", "mimi", -275, -16).gameObject;
		Add<TweenPosition>(dialogue.mimi).enabled = false;
		// The dialogue label sits at y 200 and gets a TypewriterEffect below.
		dialogue.tutoLabel = Place(Label(last, "lastText", "").gameObject, 0, 200).GetComponent<UILabel>();
		dialogue.tweff = Add<TypewriterEffect>(dialogue.tutoLabel.gameObject);
		// The next button at y -450 calls LastTuto.BtnClick.
		Button(Place(Obj("next", last), 0, -450), dialogue, "BtnClick");
	}

	/// <summary>resultObj: ResultPanel and its panels, the cards' exp panel, the result buttons and the offer after a loss.</summary>
	static void Results(GameObject cam, GameManager gm)
	{
		// The whole result tree starts inactive under the camera.
		GameObject result = gm.resultObj = Obj("resultObj", cam, false);
		ResultPanel panel = Add<ResultPanel>(result);
		// Seven label names shared by the single-play and infinite panels.
		const string Single = "lbScore lbBestScore lbBestScoreText lbGold lbGoldText lbExp lbExpText";
		panel.winSingle = Panel(result, "winSingle", Single);
		// Three inactive stars at x -100, 0 and 100, y 150.
		Add<WinSingle>(panel.winSingle)._star = new GameObject[3];
		for(int i = 0; i < 3; i++)
			panel.winSingle.GetComponent<WinSingle>()._star[i] = Spr(panel.winSingle, "star" + i, "star", (i - 1) * 100, 150, false).gameObject;
		panel.loseSingle = Panel(result, "loseSingle", Single);
		LoseSingle lose = Add<LoseSingle>(panel.loseSingle);
		// Panel added exactly one TweenScale, so this finds it; LoseSingle.FailEffEnd runs when it
		// finishes.
		panel.loseSingle.GetComponent<TweenScale>().onFinished.Add(new EventDelegate(lose, "FailEffEnd"));
		Add<WinOnline>(panel.winOnline = Panel(result, "winOnline", "lbScore lbPoint lbPointText"));
		Add<LoseOnline>(panel.loseOnline = Panel(result, "loseOnline", "lbScore lbPoint lbPointText"));
		// Infinite gets the seven shared labels plus eight more, fifteen in all.
		Add<InfiniteResult>(panel.InfiniteResult = Panel(result, "InfiniteResult", Single + " lbEnemy lbEnemyText lbDest lbDestText lbCombo lbComboTex"));

		// The card panel starts inactive; its seven arrays are indexed by the same slot number.
		CharInfoPanel chars = Add<CharInfoPanel>(Obj("charExpPanel", result, false));
		chars.slider = new UISlider[3]; chars.lbLv = new UILabel[3]; chars.lbName = new UILabel[3];
		chars.sprFrame = new UISprite[3]; chars.sprChr = new UISprite[3]; chars.lvUpObj = new GameObject[3]; chars.expObj = new GameObject[3];
		for(int i = 0; i < 3; i++)
		{
			// Slots sit at x -200, 0 and 200.
			GameObject slot = Place(Obj("slot" + i, chars.gameObject), (i - 1) * 200, 0);
			chars.slider[i] = Add<UISlider>(Obj("exp", slot));
			chars.lbLv[i] = Label(slot, "lbLv", "");
			chars.lbName[i] = Label(slot, "lbName", "");
			chars.sprFrame[i] = Spr(slot, "frame", "", 0, 0);
			chars.sprChr[i] = Spr(slot, "char", "", 0, 0);
			// The level-up and exp marks sit above and below each slot, both inactive.
			chars.lvUpObj[i] = Spr(slot, "lvUp", "lvup", 0, 60, false).gameObject;
			chars.expObj[i] = Spr(slot, "expUp", "exp_up", 0, -60, false).gameObject;
		}
		Button(Place(Obj("panelBtn", chars.gameObject), 0, 250), chars, "OnPanelClick");

		ResultBtn btns = Add<ResultBtn>(Obj("ResultBtn", result));
		// The win and lose buttons share (0, -350) and both start inactive.
		Button(btns.winBtn = Place(Obj("winBtn", btns.gameObject, false), 0, -350), btns, "CloseBtn");
		btns.lbWinClose = Label(btns.winBtn, "lbWinClose", "");
		Button(btns.loseBtn = Place(Obj("loseBtn", btns.gameObject, false), 0, -350), btns, "LoseCloseBtn");
		btns.lbLoseClose = Label(btns.loseBtn, "lbLoseClose", "");
		btns.lbRestart = Label(Obj("restart", btns.gameObject, false), "lbRestart", "");

		// The offer starts inactive; confirm sits at x -120 and close at x 120, both at y -450.
		ItemPurchasePanel offer = Add<ItemPurchasePanel>(Obj("itemPurchasePanel", result, false));
		offer.msgLb = Label(offer.gameObject, "msgLb", "");
		offer.msgLb1 = Label(offer.gameObject, "msgLb1", "");
		offer.confirmBtn = Button(Place(Obj("confirmBtn", offer.gameObject), -120, -450), offer, "ConfirmBtnClick");
		Label(offer.confirmBtn.gameObject, "Label", "");
		offer.closeBtn = Button(Place(Obj("closeBtn", offer.gameObject), 120, -450), offer, "CloseBtnClick");
	}

	/// <summary>A result panel: its labels, a next button with its label, and a scale tween that plays as it shows.</summary>
	static GameObject Panel(GameObject parent, string name, string labels)
	{
		GameObject go = Obj(name, parent, false);
		Labels(go, labels);
		// A null target adds the collider and UIButton but no onClick, so this next button calls
		// nothing until one is added.
		Label(Button(Place(Obj("nextBtn", go), 0, -200), null, null).gameObject, "Label", "");
		TweenScale scale = Add<TweenScale>(go);
		// The panel scales up from nothing over 0.3 seconds.
		scale.from = Vector3.zero;
		scale.duration = 0.3f;
		return go;
	}

	/// <summary>A fighter: PlayerChar (Animator) with its sprite players, hudPos (ShowHudDamage) and ObjectShake.</summary>
	static GameObject Fighter(string name, float x, Transform hudRoot, Transform hud)
	{
		GameObject go = Obj(name);
		// A world position, not local, since the fighter has no parent.
		go.transform.position = new Vector3(x, 3.2f, 0);
		GameObject body = Obj("PlayerChar", go);
		Add<Animator>(body);
		Add<SpriteRenderer>(Obj("players", body));
		ShowHudDamage damage = Add<ShowHudDamage>(Obj("hudPos", go));
		damage.hudRoot = hudRoot;
		damage.damageHud = hud;
		Add<ObjectShake>(go);
		return go;
	}

	/// <summary>
	/// Three slots, slot0 to slot2, each a sprite with a frame child; charBoxSpr[i] and
	/// charFrame[i] belong to the same slot.
	/// </summary>
	static void Box(GameObject parent, string name)
	{
		CharacterBox box = Add<CharacterBox>(Obj(name, parent));
		box.charBoxSpr = new UISprite[3];
		box.charFrame = new UISprite[3];
		for(int i = 0; i < 3; i++)
			box.charFrame[i] = Spr((box.charBoxSpr[i] = Spr(box.gameObject, "slot" + i, "", 0, 0)).gameObject, "frame", "", 0, 0);
	}

	/// <summary>An effect prefab with a sprite; stopTime >= 0 sends it back to the pool after that long.</summary>
	static GameObject Effect(GameObject prefabs, string name, float stopTime)
	{
		GameObject go = Obj(name, prefabs);
		Add<SpriteRenderer>(go).sprite = Art("Texture/effect/" + name);
		// Only a stopTime of zero or more adds a StopEffect.
		if(stopTime >= 0) Add<StopEffect>(go).stopTime = stopTime;
		return go;
	}

	static EffectManager.EffectPoolEntry Pool(GameObject prefab, int count) { return new EffectManager.EffectPoolEntry { Prefab = prefab, Count = count }; }

	static GameObject Place(GameObject go, float x, float y)
	{
		go.transform.localPosition = new Vector3(x, y, 0);
		return go;
	}

	/// <summary>
	/// active defaults to true; passing false builds the sprite hidden.
	/// </summary>
	static UISprite Spr(GameObject parent, string name, string sprite, float x, float y, bool active = true)
	{
		UISprite s = Add<UISprite>(Place(Obj(name, parent, active), x, y));
		s.spriteName = sprite;
		return s;
	}

	static UILabel[] Labels(GameObject parent, string names) { return Array.ConvertAll(names.Split(' '), n => Label(parent, n, "")); }

	static SpriteRenderer[] Renderers(GameObject parent, string name, Sprite[] art)
	{
		SpriteRenderer[] list = new SpriteRenderer[art.Length];
		// One renderer per array entry, named name + index; a null entry leaves that renderer with
		// no sprite.
		for(int i = 0; i < art.Length; i++) (list[i] = Add<SpriteRenderer>(Obj(name + i, parent))).sprite = art[i];
		return list;
	}

	static Sprite Art(string path) { return (Sprite)Resources.Load(path, typeof(Sprite)); }
	static Sprite[] Arts(string path, int n) { return Load<Sprite>(path, n); }
	static AudioClip[] Clips(string path, int n) { return Load<AudioClip>(path, n); }

	/// <summary>
	/// Appends indexes 0 to n - 1 to the path; for example Clips("Sound/block", 6) loads
	/// Sound/block0 to Sound/block5.
	/// </summary>
	static T[] Load<T>(string path, int n) where T : UnityEngine.Object
	{
		T[] list = new T[n];
		for(int i = 0; i < n; i++) list[i] = (T)Resources.Load(path + i, typeof(T));
		return list;
	}
}
