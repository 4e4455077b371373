/*
 * Picks the player's first non-empty saved character slot and shows it with its level-table stats.
 * Awake prepares the animator, renderer and sprites, and Start makes the selection.
 */
using UnityEngine;

/// <summary>
/// 플레이어 캐릭터에 대한 데이터 담당(레벨, 획득한 골드 경험치)
/// </summary>
public class PlayerChar : MonoBehaviour {

	private const int maxCharacterIndex = 3;

    public int characterIndex = 0;

    public int level = 0;
    public int exp = 0;
    public int gold = 0;

    public int baseAtt = 0;
    public int baseDef = 0;
    public int baseHp = 0;
    public float currentHP = 0;



    private Transform _myTrans;
    private SpriteRenderer _sprRender;
    private Animator _anim;
    private PlayerFSM _playerFsm;

    private Sprite[] _charSprite;

    public void Awake()
    {
         _myTrans = GetComponent<Transform>();

        _anim = _myTrans.FindChild("PlayerChar").GetComponent<Animator>();
        _playerFsm = GetComponent<PlayerFSM>();
        _sprRender = _myTrans.FindChild("PlayerChar/players").GetComponent<SpriteRenderer>();

        _charSprite = new Sprite[DataManager.MAX_CHARACTER];
        for (int i = 0; i < DataManager.MAX_CHARACTER; i++)
        {
            // No id grouping here: index i always loads player(i+1).
            _charSprite[i] = Resources.Load("Texture/character/player" + (i+1), typeof(Sprite)) as Sprite;
        }
    }

    void Start()
    {
        SetPlayerCharacter();
    }

    /// <summary>
    /// Empty slots are skipped. Animation state 2 is set when none remain.
    /// </summary>
    private void SetPlayerCharacter()
    {
        // The bound is checked before the list is read, so with all three slots empty the loop
        // stops at 3.
        while (characterIndex < maxCharacterIndex && DataManager.Instance.myData.charDataList[characterIndex].characterId == 0)
        {
            characterIndex++;
        }

        if (characterIndex >= maxCharacterIndex)
        {
            SetAnimState((int)CharacterState.Dead);
            return;
        }

        CharacterLevelData _charLevelData = DataManager.Instance.characterLevelData(DataManager.Instance.myData.charDataList[characterIndex].characterId);

        _sprRender.sprite = _charSprite[DataManager.Instance.myData.charDataList[characterIndex].characterId - 1];


        // The saved level is the level-list index as is, with no subtraction, and HP starts full.
        level = DataManager.Instance.myData.charDataList[characterIndex].level;

        baseAtt = _charLevelData.list[level].baseAttack;
        baseDef = _charLevelData.list[level].baseDefence;
        baseHp  = _charLevelData.list[level].baseHP;
        currentHP = baseHp;
    }

    public void SetAnimState(int i)
    {
        _anim.SetInteger("state", i);
    }
}
