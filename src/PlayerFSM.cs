/*
 * Runs the player side of a battle as a state machine over a team of slots in
 * DataManager.Instance.myData.charDataList. One slot is active at a time, and SetPlayerCharacter
 * loads its stats and passes them to GameManager. Damage takes the enemy's attack off both the
 * active character's HP and the team total. When the active HP reaches zero, Damage moves to the
 * next filled slot, and past the last slot the state becomes Dead. Idle and Battle follow
 * GameManager's gameState. Skill calls double attack or defence for seven seconds, or heal a share
 * of base HP.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System.Collections.Generic;

public class PlayerFSM : FSMBase
{
	/// <summary>
	/// Index of the active slot; it passes CHAR_COUNT once every slot is defeated.
	/// </summary>
	int _characterIndex;
	int _level;
	int _exp;
	int _gold;
	int _baseAtt;
	int _baseDef;
	int _baseHp;
	int _bonusAtt;
	int _bonusDef;
	int _bonusHp;
	/// <summary>
	/// _currentHP belongs to the active character, while _totalHp is the whole team's remaining HP,
	/// which is compared with _startHp for the star ratio.
	/// </summary>
	float _currentHP;
	int _characterCount;

	float _startHp;
	public float _totalHp;

	Transform _myTrans;
	SpriteRenderer _sprRender;
	Animator _anim;
	Sprite[] _charSprite;

	public int GetBaseAtt
	{
		get
		{
			return _baseAtt;
		}
	}

	public int GetBaseDef
	{
		get
		{
			return _baseDef;
		}
	}

	ShowHudDamage _damageHud;

	CharacterBox _charBox;

	public GameObject reviveEff;

	protected override void Awake()
	{
		_myTrans = GetComponent<Transform>();

		_anim = _myTrans.FindChild("PlayerChar").GetComponent<Animator>();
		_sprRender = _myTrans.FindChild("PlayerChar").FindChild("players").GetComponent<SpriteRenderer>();

		_charSprite = new Sprite[DataManager.MAX_CHARACTER];

		// Each band of 15 indices (0 to 14, 15 to 29, 30 to 44, 45 onward) starts again at
		// player1; for example, index 20 loads player6.
		for (int i = 0; i < DataManager.MAX_CHARACTER; ++i)
		{
			if (i < 15)
			{
				_charSprite[i] = Resources.Load("Texture/character/player" + (i + 1), typeof(Sprite)) as Sprite;
			}
			else if (i >= 15 && i < 30)
			{
				_charSprite[i] = Resources.Load("Texture/character/player" + (i - 15 + 1), typeof(Sprite)) as Sprite;
			}
			else if (i >= 30 && i < 45)
			{
				_charSprite[i] = Resources.Load("Texture/character/player" + (i - 30 + 1), typeof(Sprite)) as Sprite;
			}
			else if (i >= 45)
			{
				_charSprite[i] = Resources.Load("Texture/character/player" + (i - 45 + 1), typeof(Sprite)) as Sprite;
			}
		}

		_damageHud = _myTrans.FindChild("hudPos").GetComponent<ShowHudDamage>();

		// Needs a scene object named playerBox that carries a CharacterBox.
		_charBox = GameObject.Find("playerBox").GetComponent<CharacterBox>();
		CreateCharacterBox();

		SetPlayerCharacter();
		// TotalCharacterHP must run before SetStarCount, which divides by the _startHp it sets.
		TotalCharacterHP();
		SetStarCount();

		base.Awake();
	}

	void Update()
	{
		// Buff timers advance in every state except READY, END and INIT.
		if (GameManager.Instance.gameState == GameManager.GameState.READY || GameManager.Instance.gameState == GameManager.GameState.END || GameManager.Instance.gameState == GameManager.GameState.INIT)
			return;

		SkillTimer();
	}

	float attackTimer;
	float dodgeTimer;
	float tempAtt;
	float tempDef;

	public bool isIncreaseAttack;
	public bool isIncreaseDodge;

	/// <summary>
	/// Rebuilds _baseAtt and _baseDef each frame from the unbuffed tempAtt and tempDef. An active
	/// buff doubles the value, so 30 becomes 60, until its timer passes 7 seconds, and the next
	/// frame restores the base value.
	/// </summary>
	void SkillTimer()
	{
		if (isIncreaseAttack)
		{
			attackTimer += Time.deltaTime;

			_baseAtt = (int)tempAtt + (int)tempAtt;
			if (attackTimer > 7f)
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

			_baseDef = (int)tempDef + (int)tempDef;
			if (dodgeTimer > 7f)
			{
				isIncreaseDodge = false;
			}
		}
		else
		{
			_baseDef = (int)tempDef;
		}
	}

	protected override IEnumerator Idle()
	{
		do
		{
			yield return null;

			if (_isNewState)
				break;

			// Polls each frame and moves to Battle once play starts.
			if (GameManager.Instance.gameState == GameManager.GameState.PLAY)
			{
				SetState(CharacterState.Battle);
			}
		} while (!_isNewState);
	}

	IEnumerator Battle()
	{
		do
		{
			yield return null;

			if (_isNewState)
				break;

			if (GameManager.Instance.gameState == GameManager.GameState.END)
			{
				SetState(CharacterState.Idle);
			}
		} while (!_isNewState);
	}

	/// <summary>
	/// Plays the sound and reports EnemyWin once on entry, then waits in 2-second steps until
	/// another state is set, for example Idle by ReviveCharacter.
	/// </summary>
	IEnumerator Dead()
	{
		SystemManager.Instance.PlaySfx(3, 0.1f, 1f);

		GameManager.Instance.EnemyWin();

		while (true)
		{
			yield return new WaitForSeconds(2.0f);

			if (_isNewState)
				break;

		}
	}

	IEnumerator Hit()
	{
		while (true)
		{
			yield return null;

			if (_isNewState)
				break;

			// Returns to Battle once the current animation is past 95 percent.
			if (_a.GetCurrentAnimatorStateInfo(0).normalizedTime > 0.95f)
			{
				SetState(CharacterState.Battle);
				break;
			}
		}
	}

	/// <summary>
	/// Loads the slot at _characterIndex, skipping empty ones recursively; an index of
	/// CHAR_COUNT or more means the whole team is down.
	/// </summary>
	void SetPlayerCharacter()
	{
		if (_characterIndex >= DataManager.CHAR_COUNT)
		{
			SetState(CharacterState.Dead);
			return;
		}

		if (DataManager.Instance.myData.charDataList[_characterIndex].characterId == 0)
		{
			_characterIndex++;
			SetPlayerCharacter();
			return;
		}

		CharacterLevelData charLevelData = DataManager.Instance.characterLevelData(DataManager.Instance.myData.charDataList[_characterIndex].characterId);
		// Sprites are looked up at characterId minus 1, so character ids start at 1, and _level is
		// used directly as a row index in the level data.
		_sprRender.sprite = _charSprite[DataManager.Instance.myData.charDataList[_characterIndex].characterId - 1];

		_level = DataManager.Instance.myData.charDataList[_characterIndex].level;
		_baseAtt = charLevelData.list[_level].baseAttack + _bonusAtt;
		_baseDef = charLevelData.list[_level].baseDefence + _bonusDef;
		_baseHp = charLevelData.list[_level].baseHP + _bonusHp;

		// A newly loaded character starts at full HP.
		_currentHP = _baseHp;

		// Snapshot of the unbuffed values that SkillTimer doubles or restores, so a buff still
		// running applies to the next character as well.
		tempAtt = _baseAtt;
		tempDef = _baseDef;

		GameManager.Instance.SetPlayerInfo(charLevelData.list[_level].baseAttack,
										   charLevelData.list[_level].baseDefence,
										   charLevelData.list[_level].baseHP,
										   _bonusAtt, _bonusDef, _bonusHp,
										   _level,
										   charLevelData.list[_level].charName);

		ShowCharacterBox();

		_characterCount++;
	}

	void ShowCharacterBox()
	{
		for (int i = 0; i < DataManager.CHAR_COUNT; i++)
		{
			if (i == _characterIndex)
			{
				_charBox.charBoxSpr[i].gameObject.transform.localPosition = new Vector3(_charBox.charBoxSpr[i].gameObject.transform.localPosition.x,
				                                                                        0f);
			}
			else
			{
				_charBox.charBoxSpr[i].gameObject.transform.localPosition = new Vector3(_charBox.charBoxSpr[i].gameObject.transform.localPosition.x,
				                                                                        0f);
			}
		}

		CreateCharacterBox();
	}

	/// <summary>
	/// Redraws every slot. Empty slots are blank. Ids 1 to 45 form three grades of 15, and the
	/// portrait number is the id minus grade times 15. Slots before the active one show the _b
	/// portrait with no frame, and the rest show _a with the grade frame; for example, id 17 gives
	/// com_dino2_a and com_dino_frame1.
	/// </summary>
	void CreateCharacterBox()
	{
		for (int i = 0; i < DataManager.CHAR_COUNT; i++)
		{
			if (DataManager.Instance.myData.charDataList[i].characterId == 0)
			{
				_charBox.charBoxSpr[i].spriteName = "com_dino_blank";
				_charBox.charFrame[i].spriteName = "com_dino_blank";
			}
			else
			{
				int charNum = 0;
				int characterId = DataManager.Instance.myData.charDataList[i].characterId;
				int charGrade = 0;

				if (characterId <= 45)
				{
					if (characterId >= 1 && characterId < 16)
					{
						charGrade = 0;
						charNum = characterId;
					}
					else if (characterId >= 16 && characterId < 31)
					{
						charGrade = 1;
						charNum = characterId - 15;
					}
					else if (characterId >= 31 && characterId < 46)
					{
						charGrade = 2;
						charNum = characterId - 30;
					}

					if (i < _characterIndex)
					{
						_charBox.charFrame[i].spriteName = "com_dino_blank";
						_charBox.charBoxSpr[i].spriteName = "com_dino" + charNum + "_b";
					}
					else
					{
						_charBox.charFrame[i].spriteName = "com_dino_frame" + charGrade;
						_charBox.charBoxSpr[i].spriteName = "com_dino" + charNum + "_a";
					}
				}
				else
				{
					// Ids above 45 are drawn only in a single game; otherwise the slot keeps its
					// previous sprite.
					if (DataManager.Instance.gameMode == GameMode.SingleGame)
					{
						if (DataManager.Instance.myData.charDataList[i].characterId <= 45)
						{
							_charBox.charBoxSpr[i].spriteName = "com_dino_blank";
							_charBox.charFrame[i].spriteName = "com_dino_blank";
						}
						else
						{
							// On this path charGrade stays 0, so the frame is com_dino_frame0.
							charNum = characterId - 45;

							if (i < _characterIndex)
							{
								_charBox.charFrame[i].spriteName = "com_dino_blank";
								_charBox.charBoxSpr[i].spriteName = "com_dino" + charNum + "_b";
							}
							else
							{
								_charBox.charFrame[i].spriteName = "com_dino_frame" + charGrade;
								_charBox.charBoxSpr[i].spriteName = "com_dino" + charNum + "_a";
							}
						}
					}
				}
			}
		}
	}

	/// <summary>
	/// Waits t seconds, then applies one hit; nothing happens if the state is already Dead when the
	/// call starts.
	/// </summary>
	public IEnumerator Damage(float t, bool b)
	{
		if (_state == CharacterState.Dead)
			yield break;

		yield return new WaitForSeconds(t);

		EnemyFSM _enemy = GameManager.Instance.GetEnemyFsm();

		float enemyAtt = 0f;
		float damage = 0f;

		enemyAtt = _enemy.GetBaseAtt;
		// The damage is the enemy's attack cast to int, or 1 when that attack is zero or negative.
		damage = enemyAtt <= 0f ? 1f : enemyAtt;

		_currentHP -= (int)damage;
		// The full damage also comes off the team total, even past the active character's
		// remaining HP; only _currentHP is clamped.
		_totalHp -= (int)damage;

		_damageHud.DamagePrint("" + (int)damage);

		// Not entering Hit again while already in Hit keeps the hit animation from restarting.
		if (_state != CharacterState.Dead && _state != CharacterState.Hit)
		{
			SetState(CharacterState.Hit);	
		}

		gameObject.GetComponent<ObjectShake>().Shake(0.1f, 0.0f, 0.03f);

		// On a knockout the device vibrates unless the state is Idle, and SetPlayerCharacter then
		// loads the next filled slot at full HP or enters Dead.
		if (_currentHP <= 0f)
		{
			if (_state != CharacterState.Idle)
			{
				SystemManager.Instance.HandHeldVibrate();
			}

			_currentHP = 0f;

			++_characterIndex;
			
			SetPlayerCharacter();
		}

		// The ratio uses whichever character is now active, so after a swap the bar shows the new
		// character at full HP.
		float playerHp = _currentHP / _baseHp;

		StartCoroutine(SkillManager.Instance.CreateSound(SkillManager.Instance.sfx_damage[0], Vector3.zero, 0f));

		GameManager.Instance.SetPlayerHP(playerHp);
		SetStarCount();

		yield return null;
	}

	public void IncreaseAttackSkill()
	{
		EffectManager.Instance.GetEffectForType("attack_buff", GameManager.Instance.GetPlayer().transform.position, true);

		attackTimer = 0f;
		// Casting again restarts the 7-second window that SkillTimer measures.
		isIncreaseAttack = true;
	}

	public void IncreaseDodgeSkill()
	{
		EffectManager.Instance.GetEffectForType("dodge_buff", GameManager.Instance.GetPlayer().transform.position, true);

		dodgeTimer = 0f;
		isIncreaseDodge = true;
	}

	/// <summary>
	/// Heals 25 or 50 percent of base HP, capped at the HP missing; with base 200 and current 180,
	/// the small heal of 50 is cut to 20. The same amount goes to the team total.
	/// </summary>
	public void HealSkill(bool isBigHeal)
	{
		float heal = 0f;
		float calc = 0f;
		if (!isBigHeal)
		{
			calc = _baseHp - _currentHP;

			heal = _baseHp * 0.25f;
			if (heal >= calc)
			{
				heal = calc;
			}

			_currentHP += heal;
			_totalHp += heal;

			EffectManager.Instance.GetEffectForType("heal_buff", GameManager.Instance.GetPlayer().transform.position, true);
		}
		else
		{
			calc = _baseHp - _currentHP;

			heal = _baseHp * 0.5f;
			if (heal >= calc)
			{
				heal = calc;
			}

			_currentHP += heal;
			_totalHp += heal;

			EffectManager.Instance.GetEffectForType("heal_buff", GameManager.Instance.GetPlayer().transform.position, true);
		}

		float playerHp = _currentHP / _baseHp;

		GameManager.Instance.SetPlayerHP(playerHp);
	}

	/// <summary>
	/// Sums the level-based HP of every filled slot onto whatever _totalHp already holds, and
	/// _startHp takes that sum.
	/// </summary>
	void TotalCharacterHP()
	{
		for (int i = 0; i < DataManager.CHAR_COUNT; ++i)
		{
			if (DataManager.Instance.myData.charDataList[i].characterId == 0)
				continue;

			_totalHp += DataManager.Instance.characterLevelData(DataManager.Instance.myData.charDataList[i].characterId).list[DataManager.Instance.myData.charDataList[i].level].baseHP;
		}

		_startHp = _totalHp;
	}

	void SetStarCount()
	{
		// Star fraction is the remaining team HP over the starting total; for example, 300 of 500
		// gives 0.6.
		GameManager.Instance.SetStarCount(_totalHp / _startHp);
	}

	public float CharacterTotalHP()
	{
		return _totalHp / _startHp;
	}

	public void ReviveCharacter()
	{
		// Restarts from slot 0 and reloads the first filled character at full HP. Setting Idle
		// ends the Dead coroutine.
		_characterIndex = 0;
		CreateCharacterBox();
		SetPlayerCharacter();
		TotalCharacterHP();
		SetState(CharacterState.Idle);
		reviveEff.SetActive(true);

		float playerHp = _currentHP / _baseHp;

		GameManager.Instance.SetPlayerHP(playerHp);
		GameManager.Instance.ReviveCharacter();
	}

	public float GetPlayerHP()
	{
		return _currentHP / _baseHp;
	}
}
