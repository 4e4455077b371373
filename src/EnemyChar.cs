/*
 * Shows one enemy for the selected map and loads its stats. Awake loads the character sprites and
 * finds the Animator and SpriteRenderer. Start then copies the map's three enemy IDs and levels
 * from DataManager and picks the first slot, from characterIndex on, whose ID is nonzero. That ID
 * chooses the sprite and level table, and the level picks the attack, defence and HP row; with no
 * such slot the Animator is set to the Dead state.
 */
using UnityEngine;

public class EnemyChar : MonoBehaviour 
{
	private const int maxCharacterIndex = 3;
	private int _mapLevel;

	//キャラ
	public int characterIndex;
	public int level;
	public int baseAtt;
	public int baseDef;
	public int baseHp;
	public float currentHP;

	//トランスフォーム
	private Transform _myTrans;
	//スプライト描画部
	private SpriteRenderer _sprRender;
	//アニメーション部
	private Animator _anim;
	private int[] charId = new int[maxCharacterIndex];
	private int[] charLv = new int[maxCharacterIndex];
	
	//イメージ
	public Sprite[] _charSprite;
	// Use this for initialization
	public void Awake () 
	{
		_myTrans = GetComponent<Transform> ();
		_anim = _myTrans.FindChild ("PlayerChar").GetComponent<Animator>();
		_sprRender = _myTrans.FindChild ("PlayerChar").FindChild ("players").GetComponent<SpriteRenderer> ();
	
		_charSprite = new Sprite[DataManager.MAX_CHARACTER];
		for(int i=0; i<DataManager.MAX_CHARACTER; i++)
		{
			// Slot i holds sprite player(i+1), which is why an enemy ID of n reads slot n - 1.
			_charSprite[i] = Resources.Load("Texture/character/player"+(i+1), typeof(Sprite)) as Sprite;
		}
	}

	private void Start ()
	{
		// Must run first, since SetEnemyCharacter reads the IDs and levels it fills.
		CreateEnemyInfo ();
		SetEnemyCharacter ();
	}

	private void CreateEnemyInfo ()
	{
		_mapLevel = DataManager.Instance.SelectMapIndex;

		charId[0] = DataManager.Instance.mapData.list[_mapLevel].enemyID_1;
		charId[1] = DataManager.Instance.mapData.list[_mapLevel].enemyID_2;
		charId[2] = DataManager.Instance.mapData.list[_mapLevel].enemyID_3;
		charLv[0] = DataManager.Instance.mapData.list[_mapLevel].enemyLV_1;
		charLv[1] = DataManager.Instance.mapData.list[_mapLevel].enemyLV_2;
		charLv[2] = DataManager.Instance.mapData.list[_mapLevel].enemyLV_3;
	}

	private void SetEnemyCharacter ()
	{
		// A zero ID marks an empty slot; every empty slot is skipped.
		while (characterIndex < maxCharacterIndex && charId [characterIndex] == 0)
			characterIndex ++;
		

		// No enemy is left in the three slots, so the Dead state is set and no stats are loaded.
		if (characterIndex >= maxCharacterIndex)
		{
			SetAnimState ((int)CharacterState.Dead);
			return;
		}

		_sprRender.sprite = _charSprite [charId [characterIndex] - 1];
		
		//キャラレベルデータベース取得
		level = charLv [characterIndex] - 1;
		CharacterLevelData levelList = DataManager.Instance.characterLevelData (charId [characterIndex]);
		// Level rows are zero-based: an enemy listed at LV 1 reads row 0.
		baseAtt = levelList.list [level].baseAttack;
		baseDef = levelList.list [level].baseDefence;
		baseHp  = levelList.list [level].baseHP;
		currentHP = baseHp;
	}

	public void SetAnimState (int i)
	{
		_anim.SetInteger ("state", i);
	}
}
