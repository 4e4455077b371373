/*
 * Runs an enemy opponent that fights the player through up to three character slots, or through an
 * endless rotating list in infinite mode. Awake loads the sprites, fills the slots from VS, map or
 * infinite data, draws the slot box and loads the first enemy. FSMBase then runs the coroutine
 * named after the current state: Idle moves to Battle once play starts, Damage switches to Hit,
 * and Hit returns to Battle. Each frame, Update runs timed attacks on the player FSM, a
 * five-second random skill roll and the buff timers. When a slot's HP runs out the next slot
 * loads, and outside infinite mode running past the third slot enters Dead, which reports a player
 * win.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Random = UnityEngine.Random;

public class EnemyFSM : FSMBase
{
    /// <summary>
    /// Seconds between enemy attacks. Battle overwrites it every time it is entered: 1.5 outside VS
    /// mode, and a random value based on rank grade in VS mode.
    /// </summary>
    public float ATTACK_TIME = 3.0f;

    int _infiniteCharId = 0;
    int _infiniteCharLv = 0;

    /// <summary>
    /// Three enemy slots. An id of 0 marks an empty slot, which is skipped and drawn blank. A level
    /// is used directly as an index into that character's level list.
    /// </summary>
    private int[] _charId = new int[3];
    private int[] _charLv = new int[3];
    private int _mapLevel = 0;

    /// <summary>
    /// The slot currently fighting, 0 to 2. Slots below it are drawn as defeated, and reaching 3
    /// ends the match outside infinite mode.
    /// </summary>
    private int _characterIndex = 0;

    /// <summary>
    /// In infinite mode both start at -1, so the first SetEnemyCharacter call raises them to 0.
    /// After that _level grows by one per enemy, while _InfiniteChar wraps around the list.
    /// </summary>
    private int _level = 0;
    private int _InfiniteChar = 0;

    private int _baseAtt = 0;
    private int _baseDef = 0;
    private int _baseHp = 0;
    /// <summary>
    /// HP of the current slot only, reset from _baseHp whenever a new enemy loads. _totalHp and
    /// _startHp instead sum all slots for CharacterTotalHP.
    /// </summary>
    private float _currentHP = 0;
    private float _startHp;
    public float _totalHp;

    /// <summary>
    /// Frame-time accumulators: _attTimer counts toward ATTACK_TIME, and _AITimer counts toward the
    /// five-second skill roll.
    /// </summary>
    private float _attTimer = 0;

    private float _AITimer = 0;


    public int GetBaseAtt { get { return _baseAtt; } }
    public int GetBaseDef { get { return _baseDef; } }

    private Transform _myTrans;
    private SpriteRenderer _sprRender;
    private Animator _anim;
    /// <summary>
    /// Indexed by character id minus one; filled in Awake.
    /// </summary>
    public Sprite[] _charSprite;

    private ShowHudDamage _damageHud;

    private CharacterBox _charBox;
    /// <summary>
    /// Difficulty grade 0 to 4, derived from the VS opponent's rank in CreateEnemyInfo. Higher
    /// grades attack more often and land bigger combos.
    /// </summary>
    private int _vsRankGrade = 0;


    protected override void Awake()
    {
         _myTrans = GetComponent<Transform>();
         _anim = _myTrans.FindChild("PlayerChar").GetComponent<Animator>();
        _sprRender = _myTrans.FindChild("PlayerChar/players").GetComponent<SpriteRenderer>();
        _charSprite = new Sprite[DataManager.MAX_CHARACTER];
        // Ids come in groups of fifteen that share the same fifteen textures. Index 15 (id 16) and
        // index 30 (id 31) both load player1, and index 20 loads player6. Index 45 and above load
        // player(i+1), so index 45 loads player46.
        for (int i = 0; i < DataManager.MAX_CHARACTER; i++)
        {
            if (i < 15)
            {
                _charSprite[i] = Resources.Load("Texture/character/player" + (i + 1), typeof(Sprite)) as Sprite; //player1 = 1, player15 = 15
            }
            else if (i >= 15 && i < 30)
            {
                _charSprite[i] = Resources.Load("Texture/character/player" + ((i - 15) + 1), typeof(Sprite)) as Sprite; //player1 = 16, player15 = 30
            }
            else if (i >= 30 && i < 45)
            {
                _charSprite[i] = Resources.Load("Texture/character/player" + ((i - 30) + 1), typeof(Sprite)) as Sprite; //player1 = 31, player15 = 45
            }
            else if (i >= 45)
            {
                _charSprite[i] = Resources.Load("Texture/character/player" + (i + 1), typeof(Sprite)) as Sprite;
            }
        }

        _damageHud = _myTrans.FindChild("hudPos").GetComponent<ShowHudDamage>();
        _charBox = GameObject.Find("enemyBox").GetComponent<CharacterBox>();

        // CreateEnemyInfo must run first, because CreateCharacterBox and SetEnemyCharacter both
        // read the _charId and _charLv arrays it fills. It also sets _vsRankGrade and the HP
        // totals.
        CreateEnemyInfo();
        CreateCharacterBox();
        SetEnemyCharacter();

        base.Awake();
    }

    /// <summary>
    /// Polls once per frame. It ends when another state has been set, or when the game enters PLAY,
    /// in which case it switches to Battle.
    /// </summary>
    protected override IEnumerator Idle()
    {
        while (true)
        {
            yield return null;

            if (_isNewState)
                break;

            if (GameManager.Instance.gameState == GameManager.GameState.PLAY)
            {
                SetState(CharacterState.Battle);
                break;
            }
        }
    }

    /// <summary>
    /// Sets the attack interval once on entry, then only waits. A game END sends it back to Idle,
    /// and that SetState raises _isNewState, so the next loop pass breaks. In VS mode higher grades
    /// get shorter random intervals: grade 4 draws from 0.5 to 1.2 seconds, grade 0 from 2.0 to
    /// 3.0.
    /// </summary>
    IEnumerator Battle()
    {

        if (DataManager.Instance.gameMode == GameMode.VsGame)
        {
            float attTime = 1.5f;
            switch(_vsRankGrade)
            {
                case 0:
                    attTime = Random.Range(2.0f, 3.0f);
                    break;

                case 1:
                    attTime = Random.Range(2.0f, 2.5f);
                    break;

                case 2:
                    attTime = Random.Range(1.5f, 2.0f);
                    break;

                case 3:
                    attTime = Random.Range(1.0f, 1.5f);
                    break;

                case 4:
                    attTime = Random.Range(0.5f, 1.2f);
                    break;
            }

            ATTACK_TIME = attTime;

        }
        else
        {
            ATTACK_TIME = 1.5f;
        }

        while (true)
        {
            yield return null;

            if (_isNewState)
                break;

            if (GameManager.Instance.gameState == GameManager.GameState.END)
            {
                SetState(CharacterState.Idle);
            }

        }

    }

    /// <summary>
    /// In single mode, while tutoCnt is below secondTuto, maps 0 and 1 get the scripted tutorial
    /// attacks with no AI skills. Every other case uses the normal attack and skill routines.
    /// SkillTimer runs every frame either way, so buffs still expire.
    /// </summary>
    void Update()
    {
        if (DataManager.Instance.gameMode == GameMode.SingleGame && DataManager.Instance.myData.tutoCnt < DataManager.Instance.secondTuto)
        {
            if (DataManager.Instance.SelectMapIndex == 0 || DataManager.Instance.SelectMapIndex == 1)
            {
                TutorialEnemyAttackProcess();
            }
            else
            {
                EnemyAttackProcess();
                EnemyAIProcess();
            }
        }
        else
        {
            EnemyAttackProcess();
            EnemyAIProcess();
        }

        SkillTimer();
    }

    /// <summary>
    /// Each time _attTimer reaches ATTACK_TIME, this reads GetPlayerHP. It lands 3 hits above 0.75,
    /// 1 hit above 0.65, and none at or below 0.65. The timer resets in all three cases. Nothing
    /// happens outside PLAY or while playTime equals 60.
    /// </summary>
    void TutorialEnemyAttackProcess()
    {
        if (GameManager.Instance.gameState == GameManager.GameState.PLAY)
        {
            if (GameManager.Instance.playTime == 60)
                return;


            _attTimer += Time.deltaTime;

            if (_attTimer >= ATTACK_TIME)
            {
                float currentHP = GameManager.Instance.GetPlayerFsm().GetPlayerHP();

                if (currentHP > 0.65f)
                {
                    int n = 0;
                    if (currentHP > 0.75f)
                    {
                        n = 3;
                    }
                    else
                    {
                        n = 1;
                    }

                    for (int i = 0; i < n; i++)
                    {
                        // Hit i passes i * 0.1f to the player's Damage coroutine, giving 0, 0.1
                        // and 0.2 for three hits. Each hit also spawns one random effect from 1 to
                        // 5.
                        StartCoroutine(GameManager.Instance.GetPlayerFsm().Damage(i * 0.1f, false));
                        CreateEffect(Random.Range(1, 6));
                    }
                }

                _attTimer = 0.0f;
            }

        }
    }

    /// <summary>
    /// Once _attTimer reaches ATTACK_TIME, the player gets a dodge roll. On a dodge only the dodge
    /// effect shows. Otherwise a hit count n is chosen and n staggered Damage coroutines start on
    /// the player FSM. The timer resets either way, and nothing runs outside PLAY or while playTime
    /// equals 60.
    /// </summary>
    void EnemyAttackProcess()
    {
        if (GameManager.Instance.gameState == GameManager.GameState.PLAY)
        {

			if (GameManager.Instance.playTime == 60)
				return;


            _attTimer += Time.deltaTime;
            if (_attTimer >= ATTACK_TIME)
            {
                bool playerDodge = GameManager.Instance.PlayerDodgeCalculate();

                int n = 0;
                if (playerDodge == false)
                {
                    if (DataManager.Instance.gameMode == GameMode.VsGame)
                    {
                        // The VS hit count comes from one roll between 0 and 100. Above 50 gives 1
                        // hit, above 10 gives 2 to 4, above 2 gives 7. A roll of 2 or less gives a
                        // grade-based combo of 10 to 24 hits with the combined effect 6. The
                        // integer Random.Range excludes its upper bound, so Random.Range(2, 5)
                        // yields 2, 3 or 4.
                        float randCh = Random.Range(0f, 100f);
                        if (randCh <= 100.0f && randCh > 50.0f)
                        {
                            n = 1;
                            CreateEffect(Random.Range(1, 6));
                        }
                        else if (randCh <= 50.0f && randCh > 10.0f)
                        {
                            n = Random.Range(2, 5);
                            CreateEffect(Random.Range(1, 6));
                        }
                        else if (randCh <= 10.0f && randCh > 2.0f)
                        {
                            n = 7;
                            CreateEffect(Random.Range(1, 6));
                        }
                        else
                        {
                            // Combo size by grade: 0 gives 10, 1 gives 10 to 14, 2 gives 15, 3
                            // gives 15 to 19, and 4 gives 20 to 24.
                            switch (_vsRankGrade)
                            {
                                case 0:
                                    n = 10;
                                    break;

                                case 1:
                                    n = Random.Range(10, 15);
                                    break;

                                case 2:
                                    n = 15;
                                    break;

                                case 3:
                                    n = Random.Range(15, 20);
                                    break;

                                case 4:
                                    n = Random.Range(20, 25);
                                    break;
                            }
                            CreateEffect(6);
                        }
                    }
                    else
                    {
                        // Outside VS mode, every attack that isn't dodged lands 1 to 3 hits.
                        n = Random.Range(1, 4);
                        CreateEffect(Random.Range(1, 6));
                    }

                    // Hits from the fifth on are flagged critical. For n = 7, hits 0 to 3 are
                    // normal and hits 4 to 6 are critical. Any attack of more than three hits also
                    // shows the critical display once, after the loop.
                    for (int i = 0; i < n; i++)
                    {
                        bool isCritical = false;
                        if (i > 3)
                            isCritical = true;

                        StartCoroutine(GameManager.Instance.GetPlayerFsm().Damage(i * 0.1f, isCritical));
                    }

                    if (n > 3)
                    {
                        GameManager.Instance.ShowCritcal(0.1f, true);
                    }
                }
                else
                {
                    CreateDodge();
                }
                _attTimer = 0.0f;
            }

        }
    }

    /// <summary>
    /// Applies the buffs every frame from the unbuffed tempAtt and tempDef. While a buff is active
    /// the stat is twice the base, with each copy truncated to int: tempAtt 14 gives _baseAtt 28.
    /// After 7 seconds the flag clears, and the next frame restores the base value. Because this
    /// rewrites _baseAtt and _baseDef every frame, changing them elsewhere without also changing
    /// tempAtt and tempDef does not last.
    /// </summary>
    void SkillTimer()
    {
        if (isIncreaseAttack)
        {
            attackTimer += Time.deltaTime;
            _baseAtt = (int)tempAtt + (int)(tempAtt);

            if (attackTimer > 7.0f)
            {
                isIncreaseAttack = false;
            }
        }
        else
        {
            _baseAtt = (int)tempAtt;
        }

        if (isIncreaseDodge)
        {

            dodgeTimer += Time.deltaTime;
            _baseDef = (int)tempDef + (int)(tempDef);


            if (dodgeTimer > 7.0f)
            {
                isIncreaseDodge = false;
            }
        }
        else
        {
            _baseDef = (int)tempDef;
        }
    }

    /// <summary>
    /// Plays a sound and calls PlayerWin once on entry, then checks for a new state every two
    /// seconds.
    /// </summary>
    IEnumerator Dead()
    {

        SystemManager.Instance.PlaySfx(3, 0.1f);

        GameManager.Instance.PlayerWin();

        while (true)
        {
            yield return new WaitForSeconds(2.0f);

            if (_isNewState)
                break;

        }
    }

    /// <summary>
    /// Buff flags and their elapsed times. The skill methods set a flag and zero its timer, so
    /// using a buff again while it is active restarts its seven seconds.
    /// </summary>
    private bool isIncreaseAttack = false;
    private bool isIncreaseDodge = false;

    private float attackTimer = 0.0f;
    private float dodgeTimer = 0.0f;

    /// <summary>
    /// Unbuffed attack and defence of the current enemy, copied in SetEnemyCharacter after any
    /// tutorial override. SkillTimer derives _baseAtt and _baseDef from them.
    /// </summary>
    float tempAtt = 0.0f;
    float tempDef = 0.0f;


    /// <summary>
    /// Holds the Hit state until layer 0 of the base class animator passes 0.95 normalized time,
    /// then returns to Battle. A new state set in the meantime ends it early.
    /// </summary>
    private IEnumerator Hit()
    {
        while (true)
        {
            yield return null;

            if (_isNewState)
                break;

            if (_a.GetCurrentAnimatorStateInfo(0).normalizedTime > 0.95f)
            {
                SetState(CharacterState.Battle);
                break;
            }
        }
    }

    /// <summary>
    /// Fills the three slots for the current mode. VS mode takes ids and levels as given and grades
    /// the opponent. Infinite mode only primes the counters to -1 and sums no HP. Other modes read
    /// the selected map's entry and subtract one from each level before it is used as a list index.
    /// </summary>
    private void CreateEnemyInfo()
    {
        if (DataManager.Instance.gameMode == GameMode.VsGame)
        {
            _charId[0] = DataManager.Instance.VSModeData.CharID[0];
            _charId[1] = DataManager.Instance.VSModeData.CharID[1];
            _charId[2] = DataManager.Instance.VSModeData.CharID[2];

            _charLv[0] = DataManager.Instance.VSModeData.CharLv[0];
            _charLv[1] = DataManager.Instance.VSModeData.CharLv[1];
            _charLv[2] = DataManager.Instance.VSModeData.CharLv[2];

            float LevelResult = 1.0f;
            // Computes (total - (rank - 1)) / total. With 100 users, rank 1 gives 1.0 and grade 4,
            // rank 41 gives 0.60 and grade 2, and rank 86 gives 0.15 and grade 0. A result above
            // 1.0 matches no branch and leaves the grade at 0.
            LevelResult = (float)( DataManager.Instance.TotalRanKUser - (DataManager.Instance.VSModeData.rank - 1)) / (float)DataManager.Instance.TotalRanKUser;

            Debug.Log(DataManager.Instance.TotalRanKUser + " : " + DataManager.Instance.VSModeData.rank);

            if (LevelResult <= 1.0f && LevelResult >= 0.9f)
            {
                _vsRankGrade = 4;
            }
            else if (LevelResult < 0.9f && LevelResult >= 0.7f)
            {
                _vsRankGrade = 3;
            }
            else if (LevelResult < 0.7f && LevelResult >= 0.5f)
            {
                _vsRankGrade = 2;
            }
            else if (LevelResult < 0.5f && LevelResult >= 0.2f)
            {
                _vsRankGrade = 1;
            }
            else if (LevelResult < 0.2f)
            {
                _vsRankGrade = 0;
            }

            Debug.Log(LevelResult + "  :  " + _vsRankGrade);

            TotalCharacterHP();
        }
        else if (DataManager.Instance.gameMode == GameMode.InfiniteGame)
        {
            _level = -1;
            _InfiniteChar = -1;
        }
        else
        {
            _mapLevel = DataManager.Instance.SelectMapIndex;
            _charId[0] = DataManager.Instance.mapData.list[_mapLevel].enemyID_1;
            _charId[1] = DataManager.Instance.mapData.list[_mapLevel].enemyID_2;
            _charId[2] = DataManager.Instance.mapData.list[_mapLevel].enemyID_3;

            _charLv[0] = DataManager.Instance.mapData.list[_mapLevel].enemyLV_1 - 1;
            _charLv[1] = DataManager.Instance.mapData.list[_mapLevel].enemyLV_2 - 1;
            _charLv[2] = DataManager.Instance.mapData.list[_mapLevel].enemyLV_3 - 1;

            TotalCharacterHP();
        }
    }

    /// <summary>
    /// Loads sprite, stats, tempAtt/tempDef and the GameManager's enemy info for the current slot.
    /// In infinite mode each call instead moves to the next list entry, wrapping to 0 at the end,
    /// and raises _level by one, so a character that comes around again is one level higher.
    /// Outside infinite mode, empty slots are skipped recursively and running past slot 2 enters
    /// Dead.
    /// </summary>
    private void SetEnemyCharacter()
    {
        if (DataManager.Instance.gameMode == GameMode.InfiniteGame)
        {
            _InfiniteChar++;

			GameManager.Instance.enemyCount ++;

            if (DataManager.Instance.infniteData.list.Count <= _InfiniteChar)
                _InfiniteChar = 0;    

             _sprRender.sprite = _charSprite[DataManager.Instance.infniteData.list[_InfiniteChar].charId - 1];

            _level++;

            CharacterLevelData _charLevelData = DataManager.Instance.characterLevelData(DataManager.Instance.infniteData.list[_InfiniteChar].charId);

            _baseAtt = _charLevelData.list[_level].baseAttack;
            _baseDef = _charLevelData.list[_level].baseDefence;
            _baseHp = _charLevelData.list[_level].baseHP;
            _currentHP = _baseHp;   
            tempAtt = _baseAtt;
            tempDef = _baseDef;

            GameManager.Instance.SetEnemyInfo(_charLevelData.list[_level].baseAttack, _charLevelData.list[_level].baseDefence, _charLevelData.list[_level].baseHP, 0, 0, 0, _level, _charLevelData.list[_level].charName);

            _charBox.gameObject.SetActive(false);
        }
        else
        {
            if (_characterIndex >= 3)
            {
                SetState(CharacterState.Dead);
                return;
            }

            // An empty slot moves the index on and retries. With ids 0, 5, 0 the call loads slot 1
            // directly; with all three empty it reaches Dead.
            if (_charId[_characterIndex] == 0)
            {
                _characterIndex++;
                SetEnemyCharacter();
                return;
            }

            if (DataManager.Instance.gameMode == GameMode.SingleGame)
            {
                if (_charId[_characterIndex] == 0)
                {
                    _characterIndex++;
                    SetEnemyCharacter();
                    return;
                }
            }

            _sprRender.sprite = _charSprite[_charId[_characterIndex] - 1];
            
            _level = _charLv[_characterIndex];


            CharacterLevelData _charLevelData = DataManager.Instance.characterLevelData(_charId[_characterIndex]);

            // By this point the sprite and _level have already changed, but the previous enemy's
            // stats remain.
            if (_charLevelData == null)
            {
                return;
            }

            _baseAtt = _charLevelData.list[_level].baseAttack;
            _baseDef = _charLevelData.list[_level].baseDefence;
            _baseHp = _charLevelData.list[_level].baseHP;
            _currentHP = _baseHp;

            if (DataManager.Instance.gameMode == GameMode.SingleGame)
            {
                // During the early tutorial, maps 0 and 1 replace the table stats with fixed ones,
                // such as 80 HP on map 0. SetEnemyInfo below still receives the level-table row.
                if (DataManager.Instance.myData.tutoCnt < DataManager.Instance.secondTuto)
                {
                    if (DataManager.Instance.SelectMapIndex == 0)
                    {
                        _baseAtt = 1;
						_baseDef = 0;
						_baseHp = 80;
						_currentHP = _baseHp;
                    }
                    if (DataManager.Instance.SelectMapIndex == 1)
                    {
                        _baseAtt = 14;
						_baseDef = 0;
						_baseHp = 300;
                        _currentHP = _baseHp;
                    }
                }
            }

            tempAtt = _baseAtt;
            tempDef = _baseDef;

            GameManager.Instance.SetEnemyInfo(_charLevelData.list[_level].baseAttack, _charLevelData.list[_level].baseDefence, _charLevelData.list[_level].baseHP, 0, 0, 0, _level, _charLevelData.list[_level].charName);

            ShowCharacterBox();
        }
    }

    /// <summary>
    /// Sets the y and z of every slot sprite's local position to 0, keeping x, then redraws the box
    /// for the current _characterIndex.
    /// </summary>
    void ShowCharacterBox()
    {
        for (int i = 0; i < 3; i++)
        {
            if (i == _characterIndex)
            {
                _charBox.charBoxSpr[i].transform.localPosition = new Vector3(_charBox.charBoxSpr[i].transform.localPosition.x, 0, 0);
            }
            else
            {
                _charBox.charBoxSpr[i].transform.localPosition = new Vector3(_charBox.charBoxSpr[i].transform.localPosition.x, 0, 0);
            }
        }

        CreateCharacterBox();
    }

    /// <summary>
    /// Ids 1 to 45 map to a frame group of fifteen and an icon number from 1 to 15: id 20 gives
    /// frame 1 and icon 5, so "com_dino5_a". Ids 46 and up use frame 0 and their own id. Defeated
    /// slots show the "_b" icon with a blank frame. In single mode the icon uses the raw id and the
    /// frame is always blank, so id 20 shows "com_dino20_a".
    /// </summary>
    void CreateCharacterBox()
    {
        for (int i = 0; i < 3; i++)
        {
            if (_charId[i] == 0)
            {
                _charBox.charBoxSpr[i].spriteName = "com_dino_blank";
                _charBox.charFrame[i].spriteName = "com_dino_blank";
                continue;
            }
            int idx = 0;
            int charId = _charId[i];
            int frameIdx = 0;

            if (charId >= 1 && charId < 16)
            {
                frameIdx = 0;
                idx = charId;
            }
            else if (charId >= 16 && charId < 31)
            {
                frameIdx = 1;
                idx = charId - 15;
            }
            else if (charId >= 31 && charId < 46)
            {
                frameIdx = 2;
                idx = charId - 30;
            }
            else if (charId >= 46)
            {
                frameIdx = 0;
                idx = charId;
            }


            if (i < _characterIndex)
            {
                _charBox.charFrame[i].spriteName = "com_dino_blank";
                _charBox.charBoxSpr[i].spriteName = "com_dino" + idx + "_b";
            }
            else
            {
                _charBox.charFrame[i].spriteName = "com_dino_frame" + frameIdx;
                _charBox.charBoxSpr[i].spriteName = "com_dino" + idx + "_a";
            }

            if (DataManager.Instance.gameMode == GameMode.SingleGame)
            {
                idx = charId;

                if (i < _characterIndex)
                {
                    _charBox.charFrame[i].spriteName = "com_dino_blank";
                    _charBox.charBoxSpr[i].spriteName = "com_dino" + idx + "_b";
                }
                else
                {
                    _charBox.charFrame[i].spriteName = "com_dino_blank";
                    _charBox.charBoxSpr[i].spriteName = "com_dino" + idx + "_a";
                }
            }
        }
    }


    /// <summary>
    /// Applies one player hit and is ignored once Dead. The damage is the player's base attack
    /// truncated to int, raised to 1 when it is 0 or less. It comes off both the current slot HP
    /// and _totalHp. A true argument also triggers the GameManager's critical calculation. The
    /// enemy then enters Hit unless it is already there.
    /// </summary>
    public void Damage(bool b)
    {
        if (_state == CharacterState.Dead)
            return;
        
        PlayerFSM playerFsm = GameManager.Instance.GetPlayerFsm();

		float PlayerAP = 0f;
		float Result = 0f;


        PlayerAP = playerFsm.GetBaseAtt;
        Result = PlayerAP;  

        if ( Result <= 0 )
            Result = 1;

        _currentHP -= (int)Result;
        _totalHp -= (int)Result;
        _damageHud.DamagePrint("" + (int)Result);

        if (b)
        {
            GameManager.Instance.CalculationCrit();
        }

        if (_state != CharacterState.Dead)
        {
            if (_state != CharacterState.Hit)
                SetState(CharacterState.Hit);
        }


        // At 0 HP the next slot loads, which resets _currentHP and _baseHp, so the ratio sent
        // below is the new enemy's. After the last slot the ratio stays 0. Example: _baseHp 300 at
        // 300 HP, hit for 14, leaves 286 and sends about 0.953.
        if (_currentHP <= 0)
        {
            _currentHP = 0;
            _characterIndex++;
            SetEnemyCharacter();

        }

        float a = _currentHP / _baseHp;

        StartCoroutine(SkillManager.Instance.CreateSound(SkillManager.Instance.sfx_damage[0], Vector3.zero));
        GameManager.Instance.SetEnemyHP(a);
    }

    /// <summary>
    /// Starts the attack doubling that SkillTimer applies, and shows the buff effect at the enemy's
    /// position.
    /// </summary>
    public void IncreaseAttackSkill()
    {
        EffectManager.Instance.GetEffectForType("attack_buff", GameManager.Instance.GetEnemy().transform.position, true);

        StartCoroutine(GameManager.Instance.CreateSound(SkillManager.Instance.sfx_destroyBlock[3], Vector3.zero));

        attackTimer = 0.0f;
        isIncreaseAttack = true;
    }

    /// <summary>
    /// Starts the defence doubling that SkillTimer applies through _baseDef.
    /// </summary>
    public void IncreaseDodgeSkill()
    {
        EffectManager.Instance.GetEffectForType("dodge_buff", GameManager.Instance.GetEnemy().transform.position, true);

        StartCoroutine(GameManager.Instance.CreateSound(SkillManager.Instance.sfx_destroyBlock[4], Vector3.zero));

        dodgeTimer = 0.0f;
        isIncreaseDodge = true;
    }

    /// <summary>
    /// Heals a quarter of _baseHp, or half for a big heal, capped at the missing HP, and adds the
    /// same amount to _totalHp. Example: _baseHp 300 at 250 HP; the small heal of 75 is cut to 50,
    /// ending at 300. The new ratio is passed to SetEnemyHP.
    /// </summary>
    public void HealSkill(bool isBigHeal)
    {
		

		float _Result = 0f;
		float _Terms = 0f;


        if (!isBigHeal)
		{
			_Terms 	= _baseHp - _currentHP;
			_Result = _baseHp * 0.25f;

			if ( _Result >= _Terms )
				_Result = _Terms;


            _currentHP 	+= _Result;
            _totalHp 	+= _Result;


            EffectManager.Instance.GetEffectForType("heal_buff", GameManager.Instance.GetEnemy().transform.position, true);

            StartCoroutine(GameManager.Instance.CreateSound(SkillManager.Instance.sfx_destroyBlock[0], Vector3.zero));

        }
        else
        {
			_Terms = _baseHp - _currentHP;
			_Result = _baseHp * 0.5f;

			if ( _Result >= _Terms )
				_Result = _Terms;


            _currentHP 	+= _Result;
            _totalHp 	+= _Result;

            EffectManager.Instance.GetEffectForType("heal_buff", GameManager.Instance.GetEnemy().transform.position, true);

            StartCoroutine(GameManager.Instance.CreateSound(SkillManager.Instance.sfx_destroyBlock[0], Vector3.zero));
        }

        GameManager.Instance.SetEnemyHP(_currentHP / _baseHp);
    }

    /// <summary>
    /// Spawns attack effects at the player's current position. Values 1 to 5 each play one effect;
    /// 6 plays all five plus the skill effect; any other value plays nothing.
    /// </summary>
    private void CreateEffect(int idx)
    {
        string _effName = string.Empty;
        var target = GameManager.Instance.GetPlayer();
        switch (idx)
        {
            case 1:
                
                _effName = "attackEff_1_a";
                StartCoroutine(ShowAttackEffect(target, _effName, 0.0f));
                break;
            case 2:
                
                _effName = "attackEff_2_a";
                StartCoroutine(ShowAttackEffect(target, _effName, 0.0f));
                break;
            case 3:
                
                _effName = "attackEff_3_a";
                StartCoroutine(ShowAttackEffect(target, _effName, 0.0f));
                break;
            case 4:
                
                _effName = "attackEff_4_a";
                StartCoroutine(ShowAttackEffect(target, _effName, 0.0f));
                break;
            case 5:
              
                _effName = "attackEff_5_a";
                StartCoroutine(ShowAttackEffect(target, _effName, 0.0f));
                break;
            case 6:
                
                _effName = "attackEff_1_a";
                StartCoroutine(ShowAttackEffect(target, _effName, 0.0f));
                _effName = "attackEff_2_a";
                StartCoroutine(ShowAttackEffect(target, _effName, 0.0f));
                _effName = "attackEff_3_a";
                StartCoroutine(ShowAttackEffect(target, _effName, 0.0f));
                _effName = "attackEff_4_a";
                StartCoroutine(ShowAttackEffect(target, _effName, 0.0f));
                _effName = "attackEff_5_a";
                StartCoroutine(ShowAttackEffect(target, _effName, 0.0f));
                _effName = "attackEff_6_skill";
                StartCoroutine(ShowAttackEffect(target, _effName, 0.0f));
                break;
        }
    }

    /// <summary>
    /// Shows the dodge effect on the player; no damage is dealt.
    /// </summary>
    private void CreateDodge()
    {
        StartCoroutine(ShowAttackEffect(GameManager.Instance.GetPlayer(), "dodge", 0.0f));

    }

    /// <summary>
    /// Waits delay seconds, then spawns the named effect at the target's position as it is at that
    /// moment.
    /// </summary>
    IEnumerator ShowAttackEffect(GameObject target, string effname, float delay)
    {
        yield return new WaitForSeconds(delay);
        EffectManager.Instance.GetEffectForType(effname, target.transform.position, true);
        yield return null;
    }

    /// <summary>
    /// After _t seconds, takes a pooled "GoSound" object at pos and plays the clip on its
    /// AudioSource.
    /// </summary>
    private IEnumerator CreateSound(AudioClip ac, Vector3 pos, float _t = 0.0f)
    {
        yield return new WaitForSeconds(_t);
        GameObject _goSound = ObjectManager.Instance.GetObjectForType("GoSound", pos, true);
        _goSound.GetComponent<AudioSource>().clip = ac;
        _goSound.GetComponent<AudioSource>().Play();
    }

    /// <summary>
    /// In VS and single modes, adds the level-table base HP of every non-empty slot to _totalHp.
    /// The sum is then kept in _startHp as the full-health reference. Slots of 300 HP, empty and
    /// 500 HP give 800.
    /// </summary>
    void TotalCharacterHP()
    {
        if (DataManager.Instance.gameMode == GameMode.VsGame || DataManager.Instance.gameMode == GameMode.SingleGame)
        {
            for (int i = 0; i < 3; i++)
            {
                if (_charId[i] == 0)
                    continue;

                _totalHp += DataManager.Instance.characterLevelData(_charId[i]).list[_charLv[i]].baseHP;

            }
        }

        _startHp = _totalHp;

    }

    /// <summary>
    /// Remaining share of all slots' HP: 400 left of 800 gives 0.5.
    /// </summary>
    public float CharacterTotalHP()
    {
        return _totalHp / _startHp;
    }

    /// <summary>
    /// Sends the enemy back to Idle, where it waits for the game to enter PLAY before fighting
    /// again.
    /// </summary>
    public void ContinueBattle()
    {
        SetState(CharacterState.Idle);
    }

    /// <summary>
    /// Every five seconds, outside Idle and Dead, rolls 0 to 4. A 0 heals (big at or below 20
    /// percent HP), 1 buffs attack, 2 buffs dodge, and 3 or 4 give a big heal only at low HP and
    /// otherwise do nothing. At 50 of 300 HP the ratio is 0.167, so three of the five rolls heal.
    /// </summary>
    void EnemyAIProcess()
    {
        if (_state == CharacterState.Dead || _state == CharacterState.Idle)
        {
            return;
        }

        _AITimer += Time.deltaTime;
        bool isLittleHp = false;
        if (_AITimer > 5.0f)
        {
            _AITimer = 0;

            float hp = _currentHP / _baseHp;

            if (hp <= 0.2f)
            {
                isLittleHp = true;
                
            }

            int skillIndex = Random.Range(0, 5);

            switch(skillIndex)
            {
                case 0:
                    if (isLittleHp)
                        HealSkill(true);
                    else
                        HealSkill(false);
                    break;
                case 1:
                    IncreaseAttackSkill();
                    break;
                case 2:
                    IncreaseDodgeSkill();
                    break;
                case 3:
                    if (isLittleHp) HealSkill(true);
                    break;
                case 4:
                    if (isLittleHp) HealSkill(true);
                    break;
            }
        }

    }
}
