/*
 * Runs one match of a block puzzle battle. Awake caches scene objects and labels, and Update acts
 * on a state machine, counts down the play time and handles fever mode. Start waits 0.5 seconds
 * and builds the board through HexaManager. After another 0.8 seconds the state becomes READY and
 * ReadyEff is shown; PlayReadyEff then switches to PLAY after 0.2 seconds. In ANIMATION, each
 * frame checks whether block moves are done before play resumes. PlayerWin, EnemyWin and
 * InfiniteEnd share the isGameEnd flag, so only the first of them ends the match.
 */
using UnityEngine;
using System;
using System.Collections; // ieunmerator 사용하기 위해
using System.Collections.Generic;
using Holoville.HOTween;

/// <summary>
/// Holds per-game statistics as plain fields and has no behaviour of its own.
/// </summary>
public class GameScore
{
    public int combo;
    public int teamLv;
    public int gameTime;
    public int destroyblock;
    public int mapLv;
}

public class GameManager : MonoBehaviour {
	/// <summary>
	/// Backed by _instance, which Awake sets only when no instance exists yet.
	/// </summary>
	public static GameManager Instance {
		get { return _instance; }
	}

	public enum GameState
	{
		INIT, //블럭 리젠
		READY,
		ANIMATION,  //블럭이동 중 
		PLAY, //플레이 중
		END //끝났을 경우
	}
	
	/// <summary>
	/// Update acts only on READY, PLAY and ANIMATION, and the countdown runs only in PLAY and
	/// ANIMATION.
	/// </summary>
	public GameState gameState = GameState.INIT;
	
    /// <summary>
    /// Seconds left in the match. GameTimer counts it down and ReviveCharacter tops it up.
    /// </summary>
    public float playTime = 60; //진행시간 
    /// <summary>
    /// timer holds the two-digit text for playTime and oldtimer holds the text last shown, so
    /// ShowTimer redraws only when the text changes.
    /// </summary>
    string timer=string.Empty;
    string oldtimer=string.Empty;
	
	public GameObject ReadyEff;	
	public GameObject playerWin;
    public GameObject enemyWin;
	public GameObject resultObj;
    /// <summary>
    /// Index of the next tutorial step to show, or -1 when no tutorial runs; Awake sets it.
    /// </summary>
    public int tutoCount;
    /// <summary>
    /// GetInfiniteResultScore counts enemyCount minus one as kills.
    /// </summary>
    public int enemyCount;
    
	GameTutorial _gameTutorial;
	GameObject _playerCharacter;
	PlayerFSM _playerFsm;
	GameObject _enemyCharacter;
	EnemyFSM _enemyFsm;
	ResultPanel _resultPanel;
	GameObject _enemyCrit;
	GameObject _playerCrit;
	Animator _gameBgAnim;
	Animator _gameBgBottomAnim;
	Animator _skillBgAnim;
	SkillFillIcon _skillFillIcon;
	
	/// <summary>
	/// Set by the first of PlayerWin, EnemyWin or InfiniteEnd so that the match ends only once;
	/// ReviveCharacter clears it.
	/// </summary>
	bool isGameEnd = false;
	int _starCount = 0;
	int _destroyBlock = 0;
	int _critcalCount=0;
	int _comboCount =0;

	//피버
	public BoardPanel boardPanel;
	public bool isFever = false;
	/// <summary>
	/// Counts fever-filling events; at 7 or more, FeverProcess starts fever.
	/// </summary>
	int feverCount = 0;
	public bool isEnemyDodge = false;
	GameObject _feverBg;
	/// <summary>
	/// Seconds elapsed in the current fever; the fever ends at 10.
	/// </summary>
	float _feverTime = 0;
		
	//인포 정보
	Transform _playerInfo;
	UILabel _pBaseAtt;
	UILabel _pBaseDef;
	UILabel _pBaseHp;
	UILabel _pAttUp;
	UILabel _pDefUp;
	UILabel _pHpUp;
	UILabel _pLevel;
	UILabel _pName;
	
	Transform _enemyInfo;
	UILabel _eBaseAtt;
	UILabel _eBaseDef;
	UILabel _eBaseHp;
	UILabel _eAttUp;
	UILabel _eDefUp;
	UILabel _eHpUp;
	UILabel _eLevel;
	UILabel _eName;	
		
	//캐릭터 피 정보
	UISlider _playerHPbar;
	UISlider _enemyHPbar;
	
	//게임 타임
	UILabel _gameTime;
    TweenRotation vsTimeRot;

	//sfx
    public AudioClip[] sfxBlock;
    public AudioSource timelimit;

    int sfxblockIdx = 0;

    public GameObject[] bgmSnd;

    /// <summary>
    /// Both sides' total HP, saved when time runs out and compared by CalculateWinner.
    /// </summary>
    public float playerTotalHP;
    public float enemyTotalHP;

    public TimeOver timeOver;

    public bool tutoPlay;
    void Awake()
	{
		HOTween.Init(true,true,true);
		if( _instance == null)
		{
			_instance = this;
		}
		
		// These lookups rely on fixed scene object names. If one is missing, Find returns null and
		// the chained call throws.
		_gameBgAnim = GameObject.Find("GamePlayBg").GetComponent<Animator>();
		_gameBgBottomAnim = GameObject.Find("GamePlayBottom").GetComponent<Animator>();
		_skillBgAnim = GameObject.Find("Back_eff").GetComponent<Animator>();
		_skillFillIcon = GameObject.Find("SkillBtn").GetComponent<SkillFillIcon>();
		
		_playerCharacter = GameObject.Find("playerCharacter");
		_playerFsm = _playerCharacter.GetComponent<PlayerFSM>();
		_enemyCharacter = GameObject.Find("enemyCharacter");				
		_enemyFsm = _enemyCharacter.GetComponent<EnemyFSM>();
		_resultPanel = resultObj.GetComponent<ResultPanel>();
        _gameTutorial = GameObject.Find("GameTutorial").GetComponent<GameTutorial>();
		
		_playerInfo = GameObject.Find("BottomInfo").transform.FindChild("playerInfoBg").transform;
		_pBaseAtt = _playerInfo.FindChild("baseAtt").GetComponent<UILabel>();
		_pBaseDef = _playerInfo.FindChild("baseDef").GetComponent<UILabel>();
		_pBaseHp = _playerInfo.FindChild("baseHp").GetComponent<UILabel>();
		_pAttUp = _playerInfo.FindChild("attUp").GetComponent<UILabel>();
		_pDefUp = _playerInfo.FindChild("defUp").GetComponent<UILabel>();
		_pHpUp = _playerInfo.FindChild("hpUp").GetComponent<UILabel>();
		_pLevel = _playerInfo.FindChild("level").GetComponent<UILabel>();
		_pName = _playerInfo.FindChild("name").GetComponent<UILabel>();
		
		_enemyInfo = GameObject.Find("BottomInfo").transform.FindChild("enemyInfoBg").transform;
		_eBaseAtt = _enemyInfo.FindChild("baseAtt").GetComponent<UILabel>();
		_eBaseDef = _enemyInfo.FindChild("baseDef").GetComponent<UILabel>();
		_eBaseHp = _enemyInfo.FindChild("baseHp").GetComponent<UILabel>();
		_eAttUp = _enemyInfo.FindChild("attUp").GetComponent<UILabel>();
		_eDefUp = _enemyInfo.FindChild("defUp").GetComponent<UILabel>();
		_eHpUp = _enemyInfo.FindChild("hpUp").GetComponent<UILabel>();
		_eLevel = _enemyInfo.FindChild("level").GetComponent<UILabel>();
		_eName = _enemyInfo.FindChild("name").GetComponent<UILabel>();

		_playerHPbar = GameObject.Find("playerHPbar").GetComponent<UISlider>();
		_enemyHPbar = GameObject.Find("enemyHPbar").GetComponent<UISlider>();
		
		_enemyCrit = GameObject.Find("ShowCritical").transform.FindChild("enemyCrit").gameObject;
		_playerCrit = GameObject.Find("ShowCritical").transform.FindChild("playerCrit").gameObject;
		
		// Found while still active, because GameObject.Find skips inactive objects, then hidden
		// until fever starts.
		_feverBg = GameObject.Find("feverBg");
		_feverBg.SetActive(false);
		
		_gameTime = GameObject.Find("GameTime").GetComponent<UILabel>();

        vsTimeRot = GameObject.Find("vs").GetComponent<TweenRotation>();
        vsTimeRot.enabled = false;
        //tuto
        if (DataManager.Instance.myData.tutoCnt < DataManager.Instance.firstTuto && DataManager.Instance.SelectMapIndex == 0)
        {
            // The first map starts the tutorial at step 0 while tutoCnt is below firstTuto. The
            // second map starts at step 5 while tutoCnt is from firstTuto up to below secondTuto.
            // Anything else disables the tutorial with -1.
            tutoCount = 0;
        }else if(DataManager.Instance.myData.tutoCnt >= DataManager.Instance.firstTuto && DataManager.Instance.myData.tutoCnt < DataManager.Instance.secondTuto && DataManager.Instance.SelectMapIndex == 1)
        {
            tutoCount = 5;
        }else
        {
            tutoCount = -1;
        }
        //sfx
        bgmSnd[0].SetActive(true);
        // bgmSnd[0] plays outside fever and bgmSnd[1] during it, as FeverProcess switches them.
        bgmSnd[1].SetActive(false);
        timelimit.mute = true;
	}
	
	static GameManager _instance;
	
	// Getter
	public GameObject GetPlayer() { return _playerCharacter; }
	public GameObject GetEnemy() { return _enemyCharacter; }
	public PlayerFSM GetPlayerFsm() { return _playerFsm; }
	public EnemyFSM GetEnemyFsm() { return _enemyFsm; }

	// 게임의 Timer 스테이트
	void Start () 
	{
        timeOver.gameObject.SetActive(false);
		// Board data is prepared before Init starts the timed setup sequence.
		HexaManager.Instance.DataInit();
		StartCoroutine(Init());
	}

	void LagTest()
	{
		// Needs a pooled starPaticle effect, because the lookup returns null when none is
		// available. The effect moves linearly from (1000, 1000) to (2000, 2000) over 0.7 seconds.
		GameObject effa = EffectManager.Instance.GetEffectForType("starPaticle", new Vector2(1000, 1000));
		effa.GetComponent<MoveEffect>().stopTime = 0.7f;
		StartCoroutine(effa.GetComponent<MoveEffect>().TimerStop());
		effa.GetComponent<MoveEffect>().StartTween(0.7f, new Vector3(2000, 2000), EaseType.Linear);

	}

	//init-블럭생성
	IEnumerator Init()
	{
		gameState = GameState.INIT;

		// The wait also lets every Start in the scene run first, including the EffectManager pool
		// setup that LagTest uses.
		yield return new WaitForSeconds(0.5f);

		BlockInit();
		LagTest();
	}
	void Update()
	{
		// READY and PLAY refill empty cells every frame; ANIMATION waits for block destruction and
		// moves to finish.
		switch(gameState)
		{
		case GameState.READY:
				EmptyBlockFill();
			break;
		case GameState.PLAY:
				EmptyBlockFill();
			break;
		case GameState.ANIMATION:
				BlockMoveEnd();
			break;
		case GameState.END:			
			break;
		}
        // The countdown pauses while tutoPlay is set.
        if (!tutoPlay)
        {
            GameTimer();
        }
		FeverProcess();
	}
	public int GetFeverCount()
	{
		// Callers get at most 6, while the raw count can reach 7 or more.
		if(feverCount > 6)
		{
			return 6;
		}
		return feverCount;
	}
	public void SetFeverCount(bool b)
	{
		// Ignored during fever, so the count and the sprites stay as they are until the fever
		// ends.
		if(isFever)	return;		
		if(b)
		{
			// The sprite lit is one behind the count. The call taking the count from 1 to 2 lights
			// sprite 0, and the one from 6 to 7 lights sprite 5.
			if(feverCount<7 && feverCount >0)
				boardPanel.feverSpr[feverCount-1].enabled = b;
			feverCount++;
		}else
		{
			for(int i=0; i<boardPanel.feverSpr.Length; i++)
			{
				boardPanel.feverSpr[i].enabled = b;
			}
			feverCount = 0;
		}
	}	
	void FeverProcess()
	{
		// Runs every frame, so the fever background and both music objects are set to match
		// isFever on each frame.
		if(isFever)
		{
			_feverTime += Time.deltaTime;
			_feverBg.SetActive(true);
			if(gameState ==GameState.END)
			{
				_feverBg.SetActive(false);
			}
            bgmSnd[0].SetActive(false);
            bgmSnd[1].SetActive(true);
		}else
		{
			_feverBg.SetActive(false);
            bgmSnd[0].SetActive(true);
            bgmSnd[1].SetActive(false);
		}
		// Fever can neither start nor end before play begins.
		if(gameState == GameState.READY || gameState == GameState.INIT)	return;
		if(feverCount >= 7 && !isFever)
		{
			_feverTime =0;
			isFever = true;
			_feverBg.SetActive(true);
			SystemManager.Instance.PlaySfx(15,0.3f);
		}
		// isFever is cleared before SetFeverCount(false) because that method returns early during
		// fever and would leave the count and sprites unchanged.
		if(_feverTime >=10 && isFever)
		{
			isFever = false;
			feverCount = 0;
			_feverTime =0;
			SetFeverCount(false);
		}
	}
	void GameTimer()
    {
        // Counts only while playing or animating, so INIT, READY and END freeze the clock.
        if (gameState == GameManager.GameState.PLAY || gameState==GameManager.GameState.ANIMATION)
        {            
            playTime -= Time.deltaTime;
            // The 00 format rounds to a two-digit whole number: 9.4 becomes 09 and 59.6 becomes
            // 60.
            timer = string.Format("{0:00}", playTime);           
            ShowTimer(timer);            
            if (playTime <= 0)
            {
                // At zero the state switches to END and both HP totals are saved before the
                // time-over display runs.
                _gameTime.text = string.Format("{0:00}", 0);
                gameState = GameManager.GameState.END;
                playerTotalHP = _playerFsm.CharacterTotalHP();
                enemyTotalHP = _enemyFsm.CharacterTotalHP();
                timeOver.gameObject.SetActive(true);
                timeOver.OverTime();
            }
        }        
    }
	void ShowTimer( string timeText)
    {
        // Runs once each time the shown number changes, not on every frame.
        if (oldtimer != timer)
        {
            oldtimer = timer;
            _gameTime.text = string.Format("{0:00}", timer);
            // The thresholds use the exact playTime, not the rounded text: at 10.3 the label shows
            // 10 but no warning tween starts.
            if(playTime <= 10)
            {
                _gameTime.gameObject.GetComponent<TweenScale>().enabled = true;
                _gameTime.gameObject.GetComponent<TweenScale>().ResetToBeginning();
                _gameTime.gameObject.GetComponent<TweenColor>().enabled = true;
                _gameTime.gameObject.GetComponent<TweenColor>().ResetToBeginning();
            }
            // From 10 down to 5 seconds the vs icon rotates with 0.3 second tweens and the
            // time-limit sound is unmuted. Below 5 the tween speeds up to 0.1 and the sound stays
            // on.
            if (playTime <= 10 && playTime > 5)
            {
                vsTimeRot.duration = 0.3f;
                if (!vsTimeRot.enabled)
                {
                    vsTimeRot.enabled = true;
                    vsTimeRot.ResetToBeginning();
                }
                timelimit.mute = false;
            }else if (playTime <= 5 && playTime > 0)
            {
                vsTimeRot.duration = 0.1f;
                if(!vsTimeRot.enabled)
                {
                    vsTimeRot.enabled = true;
                    vsTimeRot.ResetToBeginning();
                }
            }
            else
            {
                // Above 10 seconds, or at zero and below, the rotation stops and resets and the
                // time-limit sound is muted.
                vsTimeRot.enabled = false;
                vsTimeRot.transform.localRotation = Quaternion.identity;
                timelimit.mute = true;
            }
        }
    }
    public void CalculateWinner()
    {        
        timelimit.mute = true;
        // If both totals are equal, the enemy wins.
        if (playerTotalHP > enemyTotalHP)
            PlayerWin();            
        else
            EnemyWin();
    }
	//블럭 초기화
	void BlockInit()
	{		
		HexaManager.Instance.BlockInit();
		
		//Check
		StartCoroutine(Ready());
		 // 그리드에 맞춰 false true 자동 만들기 - >체킹
	    StartCoroutine(HexaManager.Instance.ComboSystem());
	}
	
	public void PlayReadyEff() //타이머 끝나면 시작 부분 
	{
		StartCoroutine(GameStart());
	}

	void EmptyBlockFill()
	{
		HexaManager.Instance.EmptyBlockFill();
	}
	
	void BlockMoveEnd()
	{
		// While SkillManager.Instance.BlockDestroyEnd() returns true, nothing else runs this
		// frame. After that, empty cells refill each frame until HexaManager reports the moves
		// done, and then play resumes.
		if(SkillManager.Instance.BlockDestroyEnd())
		{
			return;
		}		
		EmptyBlockFill();		
		if(!HexaManager.Instance.BlockMoveEnd())
		{
			return;
		}			
		gameState = GameState.PLAY;
	}
	
	IEnumerator Ready()
	{
		yield return new WaitForSeconds(0.8f);
		
		gameState = GameState.READY;
		ReadyEff.SetActive(true);
	}
	IEnumerator GameStart()
	{
		yield return new WaitForSeconds(0.2f);		
		gameState = GameState.PLAY;
		HexaManager.Instance.Checking();
		TutorialCounting();
	}
	//배경 상태값 0 == 기본 , 1== 스킬쓸때, 2== 피버 
	public void SetGameBgState(int state)
	{
		// During fever both background animators are held at state 0, whatever state is passed.
		if(Instance.isFever)
		{
			_gameBgAnim.SetInteger("state",0);
			_gameBgBottomAnim.SetInteger("state",0);	
			return;
		}
		_gameBgAnim.SetInteger("state",state);
		_gameBgBottomAnim.SetInteger("state",state );		
	}
	//스킬 state 0 == 기본 , 1== 스킬쓸때
	public void SetSkillState(int state)
	{
		// Entering state 1 also starts the skill button's cooldown.
		if(state == 1)
			_skillFillIcon.SetCoolTime();
		_skillBgAnim.SetInteger("state",state );
	}
	public void PlayerAttack(float t, bool b)
	{
		StartCoroutine (EnemyHit (t,b));
	}
	public void ShowCritcal(float t, bool playerCrit = false)
	{
		StartCoroutine (CreateCritcal (t,playerCrit));
	}
	
	
	//UI 캐릭터 정보 셋팅
	public void SetPlayerInfo(int ba, int bd, int bh, int au, int du, int hu,int lv, string name)
	{
		_pBaseAtt.text = string.Empty+ba;
		_pBaseDef.text = string.Empty+bd;
		_pBaseHp.text = string.Empty+bh;
		// A bonus of zero or below is shown as + 0.
		if(au >0)
		{
			_pAttUp.text =" + "+au;
		}else
		{
			_pAttUp.text =" + "+0;
		}
		if(du >0)
		{
			_pDefUp.text =" + "+du;
		}else
		{
			_pDefUp.text =" + "+0;
		}
		if(hu >0)
		{
			_pHpUp.text =" + "+hu;
		}else
		{
			_pHpUp.text =" + "+0;
		}
		// The level is shown one higher, so lv 0 reads as 1.
		_pLevel.text = string.Empty+(lv+1);
		_pName.text = name;
	}
	public void SetEnemyInfo(int ba, int bd, int bh, int au, int du, int hu,int lv, string name)
	{
		_eBaseAtt.text = string.Empty+ba;
		_eBaseDef.text = string.Empty+bd;
		_eBaseHp.text = string.Empty+bh;
		if(au >0)
		{
			_eAttUp.text =" + "+au;
		}else
		{
			_eAttUp.text =" + "+0;
		}
		if(du >0)
		{
			_eDefUp.text =" + "+du;
		}else
		{
			_eDefUp.text =" + "+0;
		}
		if(hu >0)
		{
			_eHpUp.text =" + "+hu;
		}else
		{
			_eHpUp.text =" + "+0;
		}
		_eLevel.text = string.Empty+(lv+1);
		_eName.text = name;
	}
	public void SetPlayerHP(float hp)
	{
		_playerHPbar.value = hp;
	}
	public void SetEnemyHP(float hp)
	{
		_enemyHPbar.value = hp;
	}
	public void SetStarCount(float totalhp)
	{
		// Each range includes its upper bound: 0.45 and 0.6 give 2 stars and 0.61 gives 3. Values
		// above 1, or at or below 0.3, give 1 star.
		if(totalhp > 0.6f && totalhp <= 1)
		{
			_starCount = 3;
		}else if(totalhp > 0.3f && totalhp <= 0.6f)
		{
			_starCount = 2;
		}else
		{
			_starCount = 1;
		}
	}
	
	//result score
	public void GetSingleResultScore()
	{
		_comboCount = HexaManager.Instance.scoreComboCnt;
		_destroyBlock = HexaManager.Instance.scoreDestroyCnt;
		// For example, 5 combos, 40 blocks and 2 stars give 500 + 400 + 2000 = 2900. The star
		// count comes from the last SetStarCount call and is 0 if it was never made.
		int comboScore = _comboCount *100;
		int destroycomboScore = _destroyBlock *10;
		int starScore = _starCount *1000;
		int totalScore = comboScore + destroycomboScore +starScore; 
		// The reward is a tenth of the selected map's clear gold and exp, rounded: 154 clear gold
		// gives 15.
		int gold = Mathf.RoundToInt(DataManager.Instance.mapData.list[DataManager.Instance.SelectMapIndex].clearGold *0.1f);
		int exp = Mathf.RoundToInt(DataManager.Instance.mapData.list[DataManager.Instance.SelectMapIndex].clearExp *0.1f);
        Debug.Log("Gold : "+ gold+" - Exp : "+exp);
		_resultPanel.SetResultSingleScore(totalScore,gold,exp,_starCount);
	}
	public void GetInfiniteResultScore()
	{
		_comboCount = HexaManager.Instance.scoreComboCnt;
		_destroyBlock = HexaManager.Instance.scoreDestroyCnt;
		int comboScore = _comboCount *10;
		int destroycomboScore = _destroyBlock *10;
		// One less than enemyCount is counted as kills.
		int killCount = enemyCount-1;
		int enemyScore = killCount*100;
		int totalScore = comboScore + destroycomboScore + enemyScore;
		int gold = 0;
		int exp = 0;
		// The score is cut to a multiple of ten: 347 becomes 34.7, is truncated to 34, and then
		// becomes 340.
		int score = Mathf.RoundToInt((int)(totalScore *0.1f))*10;
		// There is no reward without a kill. Otherwise the reward row is killCount minus one, held
		// to the last row: 1 kill reads row 0, and kill counts beyond the table reuse the last
		// row.
		if(killCount > 0)
		{
			int num   = killCount-1;
			if(num >= DataManager.Instance.infniteData.list.Count-1)
			{
				num = DataManager.Instance.infniteData.list.Count -1;
			}
			gold = DataManager.Instance.infniteData.list[num].gold;
			exp = DataManager.Instance.infniteData.list[num].exp;
		}
		_resultPanel.SetInifiniteResultScore(score,gold,exp,killCount,_destroyBlock,_critcalCount,_comboCount);
	}
	//크리티컬 셋팅
	public void CalculationCrit()
	{
		_critcalCount++;
	}
	//게임 끝
	public void InfiniteEnd()
	{
		if(isGameEnd) return;
		isGameEnd = true;
		gameState = GameState.END;
		StartCoroutine( Result(true,2.0f));
	}
	public void PlayerWin()
	{
		if(isGameEnd) return;
		isGameEnd = true;		
		gameState = GameState.END;
		HexaManager.Instance.ReGameBlockReset();
		// In infinite mode the win banner is skipped and only the result panel appears.
		if(DataManager.Instance.gameMode == GameMode.InfiniteGame)
		{
			StartCoroutine( Result(true,2.0f));
			return;
		}
		playerWin.SetActive(true);
		StartCoroutine( Result(true,2.0f));
	}

	public void EnemyWin()
	{
		if(isGameEnd) return;
		isGameEnd = true;
		gameState = GameState.END;
		HexaManager.Instance.ReGameBlockReset();	
		// In VsGame a loss goes straight to a losing result panel.
		if(DataManager.Instance.gameMode == GameMode.VsGame)
		{
			if(DataManager.Instance.gameMode == GameMode.InfiniteGame)
			{
				enemyWin.SetActive(true);
				StartCoroutine(Result(true,2.0f));
			}else
			{
				StartCoroutine( Result(false,2.0f));
			}
			return;
		}
		// Infinite mode shows the enemy win banner but still opens the result panel with true.
		if(DataManager.Instance.gameMode == GameMode.InfiniteGame)
		{
			enemyWin.SetActive(true);
			StartCoroutine(Result(true,2.0f));
			return;
		}

		// Other modes show the banner and offer a revive after 0.5 seconds.
		enemyWin.SetActive(true);
		StartCoroutine(CreateRevivePopup());
	}

    public void ReviveCharacter()
    {
        enemyWin.SetActive(false);
        // Adds 60 seconds and then caps at 60, so any remaining time of zero or more becomes 60: 0
        // gives 60, and 12 gives 72, which is capped to 60.
        playTime += 60;
        // Undoes the mute that Result puts on both music sources.
        bgmSnd[0].GetComponent<AudioSource>().mute = false;
        bgmSnd[1].GetComponent<AudioSource>().mute = false;
        if (playTime >= 60)
        {
            playTime = 60;
        }
        // Clearing isGameEnd lets the end methods fire again in the resumed match.
        isGameEnd = false;
        gameState = GameState.PLAY;
        _enemyFsm.ContinueBattle();
        HexaManager.Instance.ReGameBlockReset();
    }
	
    public void TutorialCounting()
    {
        // -1 means no tutorial is running.
        if (tutoCount == -1) return;
        // Step 3 hides every step and stops counting, so a tutorial starting at 0 shows steps 0, 1
        // and 2 and then clears. An index past the array also hides them all.
        if(tutoCount == 3)
        {
            for (int i = 0; i < _gameTutorial.tuto.Length; ++i)
                _gameTutorial.tuto[i].SetActive(false);
            return;
        }
        for(int i=0; i< _gameTutorial.tuto.Length; ++i)
        {
            if(i==tutoCount)
            {
                _gameTutorial.tuto[i].SetActive(true);
            }else
            {
                _gameTutorial.tuto[i].SetActive(false);
            }
        }
        tutoCount++;
    }
	public IEnumerator CreateCritcal(float t,bool b)
	{
		yield return new WaitForSeconds(t);
		if(b)
		{	
			// Turned off first if it is already showing, so activating it again restarts it.
			if(_playerCrit.activeSelf)
			{
				_playerCrit.SetActive(false);
			}
			_playerCrit.SetActive(true);
		}else
		{
			if(_enemyCrit.activeSelf)
			{
				_enemyCrit.SetActive(false);
			}
			_enemyCrit.SetActive(true);
		}
	}
	
	public bool EnemyDodgeCalculate()
	{
		// The dodge chance is about GetBaseDef percent: with 15, rolls up to 150 out of the 0 to
		// 1000 range dodge, which is about 15%.
		float _dodge = UnityEngine.Random.Range(0,1000f);
		if(_dodge <= (_enemyFsm.GetBaseDef*10))
		{
			Debug.Log("Enemy Dodge!!!");
			return true;
		}
		return false;
	}
	public bool PlayerDodgeCalculate()
	{
		float _dodge = UnityEngine.Random.Range(0,1000f);
		if(_dodge <= (_playerFsm.GetBaseDef*10))
		{
			return true;
		}
		return false;
	}
	
	IEnumerator EnemyHit(float t, bool b)
	{
		yield return new WaitForSeconds(t);
		// After the delay t, the shake plays before the damage is applied.
		_enemyCharacter.GetComponent<ObjectShake>().Shake (0.1f,0,0.03f);	
		_enemyFsm.Damage(b);
	}

	IEnumerator Result(bool b, float t = 2.0f)
	{
		yield return new WaitForSeconds(t);
        // Muting is what keeps the music silent, because FeverProcess reactivates one of the two
        // sources every frame.
        bgmSnd[0].GetComponent<AudioSource>().mute = true;
        bgmSnd[1].GetComponent<AudioSource>().mute = true;
        bgmSnd[0].SetActive(false);
        bgmSnd[1].SetActive(false);

        resultObj.SetActive(true);	
		_resultPanel.SetResultPanel(b);
	}

	IEnumerator SceneChange()
	{
		// The target scene name is set before the Loading scene loads.
		SceneManager.Instance.sceneName = "menu";
		yield return new WaitForSeconds(1.0f);

		Application.LoadLevel("Loading");	
		yield return null;
	}

	public void PauseClick()
	{
		// The pause popup opens only while playing or animating.
		if(gameState == GameManager.GameState.PLAY || gameState==GameManager.GameState.ANIMATION)
			SystemManager.Instance.CreatePausePopup ();
	}
	IEnumerator CreateRevivePopup()
	{	
		yield return new WaitForSeconds(0.5f);
		// Tells the revive popup whether the loss came from time running out.
		if(playTime <= 0)
			SystemManager.Instance.CreateRevivePopup (true);
		else
			SystemManager.Instance.CreateRevivePopup (false);
	}
	public void Revive()
	{
		_playerFsm.ReviveCharacter();
	}

	public void GameEnd()
	{
		// Shows a losing result after 0.2 seconds without changing gameState or isGameEnd.
		StartCoroutine(Result(false,0.2f));
	}
    public void FirstTouchBlockSoundPlay()
    {
        // A first touch restarts the block sound sequence from clip 0.
        sfxblockIdx = 0;
        StartCoroutine(CreateSound(sfxBlock[sfxblockIdx], Vector3.zero));
    }
    public void SecondTouchBlockSoundPlay()
    {
        sfxblockIdx++;
        // Cycles through the clips: with 4 clips, the touches after the first play clips 1, 2, 3,
        // 0, 1.
        if (sfxblockIdx >= sfxBlock.Length)
            sfxblockIdx = 0;
        StartCoroutine(CreateSound(sfxBlock[sfxblockIdx], Vector3.zero));

    }
    public IEnumerator CreateSound(AudioClip ac,Vector3 pos,float _t = 0)
    {        
        yield return new WaitForSeconds(_t);
        // The sound object comes from ObjectManager's GoSound pool at the given position, and its
        // clip is swapped in and played.
        GameObject _goSound = ObjectManager.Instance.GetObjectForType("GoSound", (Vector2)pos);
        _goSound.GetComponent<AudioSource>().clip = ac;
        _goSound.GetComponent<AudioSource>().Play();
    }
}
