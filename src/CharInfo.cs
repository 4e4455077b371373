/*
 * A character slot in the lobby roster. Start uses charId to decide whether the slot is open
 * (holds a card) or closed. For an open slot it reads max level, required exp and cost from
 * DataManager's level table, then wires the upgrade button and calls CharacterUpdate.
 * CharacterUpdate picks sprites by id group and calls CardInfoUpdate, which fills the stat labels
 * and the exp bar. Clicking an unequipped open slot may equip the card through LobbyEvent and goes
 * to the play lobby; a closed slot goes to lobby state 1. Confirming an upgrade either levels up
 * directly or first checks and deducts gold, then writes the new level into
 * myData.invenDataList[index], notifies LobbyEvent and saves.
 */
using UnityEngine;
using System.Collections;

public class CharInfo : MonoBehaviour
{
    /// <summary>
    /// This character's position in DataManager.Instance.myData.invenDataList. OnlevelUpdate writes
    /// the new level and exp there.
    /// </summary>
    public int          index           = 0;

    public string     name            = string.Empty;
    public UILabel      lbName;

    public UISprite     sprChar;
    public UIButton     btnEquip;
    public UIButton     btnUpgrade;

    Transform           _myTrans;

    /// <summary>
    /// Set to OpenSlot when charId is positive at Start, otherwise CloseSlot. OnClick and
    /// CharacterUpdate both branch on it.
    /// </summary>
    public SlotState    slotState;

    UISprite            _slotSprtie;
    /// <summary>
    /// Slot background names: entry 0 for a closed slot, entry 1 for an open one, so the array
    /// needs at least two entries.
    /// </summary>
    public string[]     sprName;

    public int          slotNum;

    GameObject          _loadingProgress;

    LobbyEvent          _lobbyEvent;

    GameObject          _cardInfo;
    GameObject          _equipMark;
    GameObject          _upgrade;
    GameObject          _popupBtn;
    GameObject          _plusBtn;

    /// <summary>
    /// These are public and read from Start on, so charId, charLevel, charExp and charEquip must be
    /// set before the first frame. A charEquip above 0 marks an equipped card.
    /// </summary>
    public int          charPid;
    public int          charEquip;
    public int          charIndex;
    public int          charId;
    public int          charLevel;
    public int          charExp;
    public int          reqExp;
    /// <summary>
    /// Starts as the level's full upCost; CardInfoUpdate then lowers it in proportion to the exp
    /// already earned.
    /// </summary>
    public int          reqCost;
    public int          maxLevel;

    public int          hp;
    public int          att;
    public int          def;
    /// <summary>
    /// The fraction of the current level's exp earned: charExp divided by reqExp.
    /// </summary>
    public float        exp;

    UISprite            _cardSprite;
    UISprite            _medal;
    UIButton            _upgradeBtn;
    UILabel             _lbEquip;
    UILabel             _name;
    UILabel             _att;
    UILabel             _next_att;
    UILabel             _def;
    UILabel             _next_def;
    UILabel             _hp;
    UILabel             _next_hp;
    UILabel             _charLevel;
    UISlider            _expSlider;
    UILabel             _upgradeLb;

    UISprite            _cardbg;
    UISprite            _cardframe;

    void Awake()
    {
        _lobbyEvent     = GameObject.Find("LobbyEvent").GetComponent<LobbyEvent>();
        _myTrans        = transform;
        // Every child is found by name. A renamed or missing child makes Awake throw and leaves
        // the later calls without references.
        _slotSprtie     = _myTrans.FindChild("playerSlot").GetComponentInChildren<UISprite>();

        _cardInfo       = _myTrans.FindChild("cardInfo").gameObject;

        _cardSprite     = _cardInfo.transform.FindChild("charId").GetComponent<UISprite>();
        _medal          = _cardInfo.transform.FindChild("medal").GetComponent<UISprite>();
        _name           = _cardInfo.transform.FindChild("name").GetComponent<UILabel>();
        _att            = _cardInfo.transform.FindChild("att").GetComponent<UILabel>();
        _next_att       = _cardInfo.transform.FindChild("next_att").GetComponent<UILabel>();
        _def            = _cardInfo.transform.FindChild("def").GetComponent<UILabel>();
        _next_def       = _cardInfo.transform.FindChild("next_def").GetComponent<UILabel>();
        _hp             = _cardInfo.transform.FindChild("hp").GetComponent<UILabel>();
        _next_hp        = _cardInfo.transform.FindChild("next_hp").GetComponent<UILabel>();
        _charLevel      = _cardInfo.transform.FindChild("charLevel").GetComponent<UILabel>();
        _expSlider      = _cardInfo.transform.FindChild("expBar").GetComponent<UISlider>();
        _cardbg         = _cardInfo.transform.FindChild("cardbg").GetComponent<UISprite>();
        _cardframe      = _cardInfo.transform.FindChild("cardframe").GetComponent<UISprite>();

        _equipMark      = _myTrans.FindChild("equipMark").gameObject;
        _lbEquip        = _equipMark.transform.FindChild("lbEquip").GetComponent<UILabel>();

        _upgrade        = _myTrans.FindChild("upgrade").gameObject;
        _upgradeBtn     = _upgrade.GetComponent<UIButton>();
        _upgradeLb      = _upgrade.transform.FindChild("Label").GetComponent<UILabel>();

        _plusBtn        = _myTrans.FindChild("plusBtn").gameObject;
    }

    void Start()
    {
        if ( charId > 0)
        {
            slotState = SlotState.OpenSlot;
            _slotSprtie.spriteName = sprName[1];
            CharacterLevelData levelArray = DataManager.Instance.characterLevelData(charId);

            if (levelArray == null)
            {
                // An early return here skips the upgrade label text, the click handler and
                // CharacterUpdate.
                Debug.Log("PlayerData 생성을 확인 하세요");
                return;
            }

            // maxLevel is the last row index, so a table of 10 rows gives 9. The next two reads
            // need a row at charLevel.
            maxLevel = levelArray.list.Count - 1;
            reqExp = levelArray.list[charLevel].reqExp;
            reqCost = levelArray.list[charLevel].upCost;

        }
        else
        {
            slotState = SlotState.CloseSlot;
            _slotSprtie.spriteName = sprName[0];
        }

        _upgradeLb.text = DataManager.Instance.GetTextData(111);
        _upgradeBtn.onClick.Add(new EventDelegate(this, "UpgradeClickBtn"));

        CharacterUpdate();


    }


    void OnClick()
    {

        // Clicks on equipped cards are ignored.
        if (charEquip > 0)
        {
            return;
        }

        switch (slotState)
        {
            case SlotState.OpenSlot:

                // An open slot first equips this card when LobbyEvent.isChange is set, then runs
                // the tutorial step and moves to the play lobby.
                if (_lobbyEvent.isChange)
                    CardUpdate();

                ShowTutorial();
                LobbyManager.Instance.changeLobbyState.SetLobby((int)LobbyFlow.Play, 0f);
                break;

            case SlotState.CloseSlot:
                LobbyManager.Instance.changeLobbyState.SetLobby(1, 0f);
                break;
        }
    }

    void CharacterUpdate()
    {
        // The equip mark follows charEquip. The open branch sets sprites by id group and fills the
        // stats; the closed branch shows only the plus button.
        if(charEquip > 0)
        {
            _equipMark.SetActive(true);
        }
        else
        {
            _equipMark.SetActive(false);
        }

        switch (slotState)
        {
            case SlotState.OpenSlot:
                _plusBtn.SetActive(false);
                _cardInfo.SetActive(true);
                int cardIdx = 0;
                int idx = charId;
                // The same three blocks of fifteen ids are used as for the pick card. Example:
                // charId 33 uses medal2, cardbg2 and cardframe2, with the card3 sprite. Ids
                // outside 1 to 45 keep cardIdx 0 and leave the medal, background and frame sprites
                // unchanged.
                if (idx >= 1 && idx <= 15)
                {
                    _medal.spriteName   = "medal0";
                    _cardbg.spriteName  = "cardbg0";
                    _cardframe.spriteName = "cardframe0";
                    cardIdx = idx;
                }
                else if (idx >= 16 && idx <= 30)
                {
                    _medal.spriteName   = "medal1";
                    _cardbg.spriteName  = "cardbg1";
                    _cardframe.spriteName = "cardframe1";

                    cardIdx = idx - 15;
                }
                else if (idx >= 31 && idx <= 45)
                {
                    _medal.spriteName   = "medal2";
                    _cardbg.spriteName  = "cardbg2";
                    _cardframe.spriteName = "cardframe2";

                    cardIdx = idx - 30;
                }

                _cardSprite.spriteName = "card" + cardIdx;
                _upgrade.SetActive(true);
                CardInfoUpdate();

                break;

            case SlotState.CloseSlot:
                _plusBtn.SetActive(true);
                _cardInfo.SetActive(false);
                _upgrade.SetActive(false);
                break;
        }
    }
    

    void CardUpdate()
    {
        // Builds the record that LobbyEvent equips, placed in slot clickCharIdx + 1, so the stored
        // equip value is 1-based and above 0. A card already equipped elsewhere is removed from
        // its old slot before being equipped again.
        CharacterData tempData  = new CharacterData();
        tempData.pid                = charPid;
        tempData.index              = charIndex;
        tempData.characterId        = charId;
        tempData.equip              = _lobbyEvent.clickCharIdx + 1;
        tempData.level              = charLevel;
        tempData.currExp            = charExp;

        if (charEquip > 0)
        {
            _lobbyEvent.RemoveUpdate(charEquip);
            _lobbyEvent.EquipUpdate(tempData);
        }
        else
            _lobbyEvent.EquipUpdate(tempData);

        CharacterUpdate();
    }



    public void CardInfoUpdate()
    {
        // Reads row charLevel of the level table. With no table, it logs and returns and the
        // labels stay as they were.
        CharacterLevelData levelArray = DataManager.Instance.characterLevelData(charId);

        if (levelArray == null)
        {
            Debug.Log("PlayerData 생성을 확인 하세요");
            return;
        }

        maxLevel    = levelArray.list.Count - 1;
        reqExp      = levelArray.list[charLevel].reqExp;
        reqCost     = levelArray.list[charLevel].upCost;

        _charLevel.text = string.Empty + levelArray.list[charLevel].level;

        hp = levelArray.list[charLevel].baseHP;
        _hp.text = string.Empty + hp;

        att = levelArray.list[charLevel].baseAttack;
        _att.text = string.Empty + att;

        def = levelArray.list[charLevel].baseDefence;
        _def.text = string.Empty + def;


        // Float division: charExp 30 with reqExp 120 gives 0.25. A reqExp of 0 gives Infinity, or
        // NaN when charExp is also 0, rather than an exception.
        exp = (float)charExp / (float)reqExp;

        name = levelArray.list[charLevel].charName;
        _name.text = name;

        // Below max level, the next row fills the preview labels and the exp bar. At max level the
        // previews are blank and the bar is empty.
        if (charLevel < maxLevel)
        {
            _next_hp.text = string.Empty + levelArray.list[charLevel + 1].baseHP;
            _next_att.text = string.Empty + levelArray.list[charLevel + 1].baseAttack;
            _next_def.text = string.Empty + levelArray.list[charLevel + 1].baseDefence;

            _expSlider.value = exp;
        }
        else
        {
            _next_hp.text = string.Empty;
            _next_att.text = string.Empty;
            _next_def.text = string.Empty;

            _expSlider.value = 0;
        }

        _lbEquip.text   = DataManager.Instance.GetTextData(18);

        // The cost scales with the exp still missing and is truncated: upCost 1000 with exp 0.25
        // gives 750.
        reqCost         = (int)(levelArray.list[charLevel].upCost * (1 - exp));
    }


   
    public void UpgradeClickBtn()
    {
        // Below max level, a yes/no popup shows the cost and its OK button leads to CardUpgrade.
        // At max level, a confirm popup says MaxLevel.
        if (charLevel < maxLevel)
        {
            _popupBtn = LobbyBase.LoadPanel("Popup");
            _popupBtn.GetComponent<Popup>().popupState = PopupState.YesNo;
            // With "#,###", a zero cost shows as an empty string.
            _popupBtn.GetComponent<Popup>().SetMessageLabel(DataManager.Instance.GetTextData(3), string.Format("{0:#,###}", reqCost) + " " + DataManager.Instance.GetTextData(64));
            _popupBtn.GetComponent<Popup>().okBtn.GetComponent<UIButton>().onClick.Add(new EventDelegate(this, "CardUpgrade"));
        }
        else
        {
            _popupBtn = LobbyBase.LoadPanel("Popup");
            _popupBtn.GetComponent<Popup>().popupState = PopupState.Confirm;
            _popupBtn.GetComponent<Popup>().SetMessageLabel("MaxLevel", string.Empty);
            _popupBtn.GetComponent<Popup>().confirmBtn.GetComponent<UIButton>().onClick.Add(new EventDelegate(this, "ConfirmBtn"));
        }
    }

    
    IEnumerator OnConsumeGold()
    {
        // After 0.1 seconds, either opens a confirm popup drawn at panel depth 10 that leads to
        // GoToGoldShop, or deducts reqCost and starts the level-up.
        yield return new WaitForSeconds(0.1f);

        if(DataManager.Instance.myData.gold < reqCost)
        {
            _popupBtn = LobbyBase.LoadPanel("Popup");
            _popupBtn.transform.FindChild("popupObj").GetComponent<UIPanel>().depth = 10;
            _popupBtn.GetComponent<Popup>().popupState = PopupState.Confirm;
            _popupBtn.GetComponent<Popup>().SetMessageLabel(DataManager.Instance.GetTextData(4), string.Empty);
            _popupBtn.GetComponent<Popup>().confirmBtn.GetComponent<UIButton>().onClick.Add(new EventDelegate(this, "GoToGoldShop"));
        }
        else
        {
            DataManager.Instance.myData.gold -= reqCost;
            StartCoroutine(OnlevelUpdate());
        }
    }

    IEnumerator OnlevelUpdate()
    {
        yield return new WaitForSeconds(0.1f);

        // Raises the level by one and clears exp before anything reads them. CardInfoUpdate then
        // recomputes reqCost for the new level at its full upCost, since exp is now 0 whenever
        // reqExp is positive.
        charLevel++;
        charExp = 0;
        Debug.Log(index);
        // index must be a valid position in invenDataList, or this line throws.
        DataManager.Instance.myData.invenDataList[index].level = charLevel;
        DataManager.Instance.myData.invenDataList[index].currExp = charExp;
        _lobbyEvent.CharacterCardInfo(charId, charLevel, charExp);
        CardInfoUpdate();

        SystemManager.Instance.PlaySfx(5, 0.1f, 1.0f);
        // Saves only after the in-memory list, LobbyEvent and the labels all hold the new level.
        DataManager.Instance.DataSave();

    }

    public void CardUpgrade()
    {
        if (_popupBtn != null)
            Object.Destroy(_popupBtn);

        // While TutoCount is below secondTuto the level-up is free. From secondTuto on, gold is
        // checked and charged first.
        if (TutorialManager.Instance.TutoCount < DataManager.Instance.secondTuto)
            StartCoroutine(OnlevelUpdate());
        else
            StartCoroutine(OnConsumeGold());
    }


    public void levelUpdate()
    {
        if (_popupBtn != null)
            Object.Destroy(_popupBtn);

        // Closes the popup and levels up with no gold check.
        StartCoroutine(OnlevelUpdate());
        
    }

    public void ConfirmBtn()
    {
        if (_popupBtn != null)
            Object.Destroy(_popupBtn);
    }

    public void GoToGoldShop()
    {
        if (_popupBtn != null)
            Object.Destroy(_popupBtn);

        // The popup always closes, but the shop opens only when TutoCount is above secondTuto.
        if (TutorialManager.Instance.TutoCount > DataManager.Instance.secondTuto)
            _lobbyEvent.GoToGoldShop();
    }

    public void GoToCashShop()
    {
        if (_popupBtn != null)
            Object.Destroy(_popupBtn);

        // The same rule as GoToGoldShop: close first, and navigate only past secondTuto.
        if (TutorialManager.Instance.TutoCount > DataManager.Instance.secondTuto)
            _lobbyEvent.GoToCashShop();
    }

    void ShowTutorial()
    {
        // Reads the count without advancing it first. At 9 the step is completed and the count
        // advanced. At 10 the same happens plus SaveTuto(12). At 22 the same happens plus
        // SaveTuto(22).
        int tutoIndex = TutorialManager.Instance.TutoCount;
        Debug.Log("tutoIndex" + tutoIndex);
        switch (tutoIndex)
        {
            case 9:
                TutorialManager.Instance.TutoComplate(tutoIndex);
                TutorialManager.Instance.SetTutoCount();
                break;


            case 10:
                TutorialManager.Instance.TutoComplate(tutoIndex);
                TutorialManager.Instance.SetTutoCount();
                TutorialManager.Instance.SaveTuto(tutoIndex + 2);
                break;

            case 22:
                TutorialManager.Instance.TutoComplate(tutoIndex);
                TutorialManager.Instance.SetTutoCount();
                TutorialManager.Instance.SaveTuto(tutoIndex);

                break;
        }
    }


}
