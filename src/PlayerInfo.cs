/*
 * Controls one lobby party slot. The saved slotlock value decides its look and click behaviour: 0
 * shows the click button, 1 and 2 are locked slots bought with gold or cash, and 3 shows a
 * character card. CardUpdate copies the matching record by slotNum and then calls SlotUpdate,
 * which sets playerSlot, sprites and visible children. For a card slot, CardInfoUpdate reads stats
 * for the current level. Clicking a card slot shows the change/remove buttons, a slot with
 * slotlock 0 switches the lobby to state 2, and a locked slot offers a purchase through
 * LobbyEvent.BuySlot.
 */
using UnityEngine;

public class PlayerInfo : MonoBehaviour
{
    private LobbyEvent _lobbyEvent;
    /// <summary>
    /// Indexes sprName in Awake, then SlotUpdate overwrites it from slotlock, so the Inspector
    /// value only matters until Start.
    /// </summary>
    public PlayerSlot playerSlot;
    /// <summary>
    /// Needs four entries, indexed by slotlock 0–3 in SlotUpdate and by the playerSlot enum value
    /// in Awake.
    /// </summary>
    public string[] sprName;
    private Transform _myTrans;
    private GameObject _cardInfo;
    private GameObject _cardChage;
    private GameObject _popupBtn;
    private GameObject _clickBtn;
    private GameObject _lockBtn;
    private GameObject _pocus;
    
    private MainPanel _mainPanel;
    private BoxCollider _boxCollider;
    private UISprite _sprite;

    private UISprite _cardSprite;

    private UISprite _medal;

    private UISprite _icon;
    private UIButton _myBtn;

    private UIButton _changeBtn;
    private UIButton _removeBtn;
    private UIButton _disableBtn;
    public string name = string.Empty;
    private UILabel _name;
    private UILabel _att;
    private UILabel _next_att;
    private UILabel _def;
    private UILabel _next_def;
    private UILabel _hp;
    private UILabel _next_hp;
    private UILabel _charLevel;
    private UILabel _lbCost;
    private UISlider _expSlider;
    private UISprite _cardbg;
    private UISprite _cardframe;

    /// <summary>
    /// Matched against CharacterData.index to find this slot's saved record, and handed to
    /// LobbyEvent as clickCharIdx and to BuySlot.
    /// </summary>
    public int slotNum;
    /// <summary>
    /// Copied from the saved record; SlotUpdate maps 0–3 to the four PlayerSlot states, and any
    /// other value leaves the slot's display unchanged.
    /// </summary>
    public int slotlock;
    public int charPid;
    public int charIndex;
    public int charEquip;

    public int charId;
    public int charLevel;
    public int charExp;
    public int maxLevel;
    public int hp;
    public int att;
    public int def;    
    public int reqExp;
    /// <summary>
    /// currExp divided by the current level's reqExp, fed to the exp slider below max level.
    /// </summary>
    public float exp;


    /// <summary>
    /// Needs a MainPanel on the parent and a child tree with cardInfo, cardchange and num/clickBtn,
    /// num/lockBtn. sprName is indexed here before any slot data is read.
    /// </summary>
    void Awake()
    {
        _myBtn = GetComponent<UIButton>();
        _sprite = GetComponent<UISprite>();
        _lobbyEvent = GameObject.Find("LobbyEvent").GetComponent<LobbyEvent>();
        _mainPanel = transform.parent.GetComponent<MainPanel>();
        _sprite.spriteName = sprName[(int)playerSlot];

        _myTrans = transform;
        _cardInfo = _myTrans.FindChild("cardInfo").gameObject;
        _cardSprite = _cardInfo.transform.FindChild("charId").GetComponent<UISprite>();
        _cardChage = _myTrans.FindChild("cardchange").gameObject;
        _changeBtn = _cardChage.transform.FindChild("changeBtn").GetComponent<UIButton>();
        _removeBtn = _cardChage.transform.FindChild("removeBtn").GetComponent<UIButton>();
        _disableBtn = _cardChage.transform.FindChild("disableBtn").GetComponent<UIButton>();

        _name = _cardInfo.transform.FindChild("name").GetComponent<UILabel>();
        _att = _cardInfo.transform.FindChild("att").GetComponent<UILabel>();
        _next_att = _cardInfo.transform.FindChild("next_att").GetComponent<UILabel>();
        _def = _cardInfo.transform.FindChild("def").GetComponent<UILabel>();
        _next_def = _cardInfo.transform.FindChild("next_def").GetComponent<UILabel>();
        _hp = _cardInfo.transform.FindChild("hp").GetComponent<UILabel>();
        _next_hp = _cardInfo.transform.FindChild("next_hp").GetComponent<UILabel>();
        _charLevel = _cardInfo.transform.FindChild("charLevel").GetComponent<UILabel>();
        _expSlider = _cardInfo.transform.FindChild("expBar").GetComponent<UISlider>();
        _clickBtn = _myTrans.FindChild("num").FindChild("clickBtn").gameObject;
        _lockBtn = _myTrans.FindChild("num").FindChild("lockBtn").gameObject;
        _lbCost = _lockBtn.transform.FindChild("Label").GetComponent<UILabel>();
        _icon = _lockBtn.transform.FindChild("icon").GetComponent<UISprite>();
        _medal = _cardInfo.transform.FindChild("medal").GetComponent<UISprite>();
        _pocus = _cardInfo.transform.FindChild("pocus").gameObject;
        _cardbg = _cardInfo.transform.FindChild("cardbg").GetComponent<UISprite>();
        _cardframe = _cardInfo.transform.FindChild("cardframe").GetComponent<UISprite>();

    }

    /// <summary>
    /// Hooks the three change-panel buttons by method name and hides the focus marker, then loads
    /// slot data. CardUpdate already ends by calling SlotUpdate, so the second call repeats the
    /// same work.
    /// </summary>
    void Start()
    {
        _changeBtn.onClick.Add(new EventDelegate(this, "GoMyInfoLobby"));
        _removeBtn.onClick.Add(new EventDelegate(this, "removeCard"));
        _disableBtn.onClick.Add(new EventDelegate(this, "RemoveChangeCard"));
        _boxCollider = GetComponent<BoxCollider>();
        _boxCollider.enabled = true;
        _pocus.SetActive(false);
        CardUpdate();
        SlotUpdate();
    }

    /// <summary>
    /// Every click first runs RemoveChangeCard, which clears isChange and calls
    /// MainPanel.DisableChangeBtn, before acting on playerSlot.
    /// </summary>
    void OnClick()
    {
        RemoveChangeCard();
        switch (playerSlot)
        {
            case PlayerSlot.NormalSlot:
                GoMyInfoLobby();
                _boxCollider.enabled = true;
                ShowTutorial();
                break;

            // Gold slots price from costData.list[0].slot_cost and cash slots from list[1]; in
            // both cases OK calls OpenSlot.
            case PlayerSlot.GoldSlot:
                _popupBtn = LobbyBase.LoadPanel("Popup");
                _popupBtn.GetComponent<Popup>().popupState = PopupState.YesNo;
                _popupBtn.GetComponent<Popup>().SetMessageLabel(DataManager.Instance.GetTextData(7),
                    string.Format("{0:#,###}", DataManager.Instance.costData.list[0].slot_cost) + " " + DataManager.Instance.GetTextData(64));
                _popupBtn.GetComponent<Popup>().okBtn.GetComponent<UIButton>().onClick.Add(new EventDelegate(this, "OpenSlot"));
                _boxCollider.enabled = true;
                break;

            case PlayerSlot.CashSlot:
                _popupBtn = LobbyBase.LoadPanel("Popup");
                _popupBtn.GetComponent<Popup>().popupState = PopupState.YesNo;
                _popupBtn.GetComponent<Popup>().SetMessageLabel(DataManager.Instance.GetTextData(8),
                    string.Format("{0:#,###}", DataManager.Instance.costData.list[1].slot_cost) + " " + DataManager.Instance.GetTextData(65));
                _popupBtn.GetComponent<Popup>().okBtn.GetComponent<UIButton>().onClick.Add(new EventDelegate(this, "OpenSlot"));
                break;

            // A card slot shows its change panel and focus marker and disables its own collider,
            // until removeCard or RemoveChangeCard enables it again.
            case PlayerSlot.OpenSlot:
                _cardChage.SetActive(true);
                _pocus.SetActive(true);
                _boxCollider.enabled = false;
                ShowTutorial();
                break;
        }
    }


    /// <summary>
    /// Completes and advances the tutorial only when its count is 1 or 20; clicks on slots in the
    /// NormalSlot and OpenSlot states call it.
    /// </summary>
    void ShowTutorial()
    {
        int tutoIndex = TutorialManager.Instance.TutoCount;
        Debug.Log("tutoIndex" + tutoIndex);
        switch (tutoIndex)
        {
            case 1:
                TutorialManager.Instance.TutoComplate(tutoIndex);
                TutorialManager.Instance.SetTutoCount();
                break;
            case 20:
                TutorialManager.Instance.TutoComplate(tutoIndex);
                TutorialManager.Instance.SetTutoCount();
                break;
        }
    }


    /// <summary>
    /// Sets LobbyEvent.isChange and clickCharIdx = slotNum before switching the lobby to state 2
    /// with no delay. Both the NormalSlot click and the change button reach it.
    /// </summary>
    public void GoMyInfoLobby()
    {
        SystemManager.Instance.PlaySfx(SfxClips.worldConfirm, 0.1f, 1f);
        _lobbyEvent.isChange = true;
        _lobbyEvent.clickCharIdx = slotNum;
        LobbyManager.Instance.changeLobbyState.SetLobby(2, 0f);
        _boxCollider.enabled = true;
    }

    public void RemoveChangeCard()
    {
        SystemManager.Instance.PlaySfx(SfxClips.worldConfirm, 0.1f, 1f);
        _boxCollider.enabled = true;
        _lobbyEvent.isChange = false;
        _mainPanel.DisableChangeBtn();   
    }

    /// <summary>
    /// Hides the change panel and passes charEquip and charId to LobbyEvent. It then reloads this
    /// slot from saved data so the display reflects whatever LobbyEvent changed.
    /// </summary>
    public void removeCard()
    {
        SystemManager.Instance.PlaySfx(SfxClips.worldConfirm, 0.1f, 1f);
        Debug.Log("remove Btn");
        _cardChage.SetActive(false);
        _pocus.SetActive(false);
        _boxCollider.enabled = true;
        _lobbyEvent.RemoveUpdate(charEquip);
        _lobbyEvent.InvenSetEquipInfo(charId);
        CardUpdate();
    }

    /// <summary>
    /// Passes this instance to BuySlot, then destroys the yes/no popup.
    /// </summary>
    public void OpenSlot()
    {
        _lobbyEvent.BuySlot(slotNum, this);
        Destroy(_popupBtn);
    }

    /// <summary>
    /// Sets the slot state, background sprite, visible children and the button's sprites and tween
    /// target from slotlock. Locked slots show their price with thousands separators.
    /// </summary>
    public void SlotUpdate()
    {
        switch (slotlock)
        {
            case 0:
                playerSlot = PlayerSlot.NormalSlot;
                _sprite.spriteName = sprName[0];
                _cardInfo.SetActive(false);
                _clickBtn.SetActive(true);
                _lockBtn.SetActive(false);
                _myBtn.tweenTarget = _clickBtn;
                _myBtn.normalSprite = "main13_1";
                _myBtn.pressedSprite = "main13_2";
                break;
            case 1:
                playerSlot = PlayerSlot.GoldSlot;
                _sprite.spriteName = sprName[1];
                _cardInfo.SetActive(false);
                _clickBtn.SetActive(false);
                _lockBtn.SetActive(true);
                _myBtn.tweenTarget = _lockBtn;
                _myBtn.normalSprite = "mainlock_1";
                _myBtn.pressedSprite = "mainlock_2";
                _icon.spriteName = "icon_0";
                _lbCost.text = string.Format("{0:#,###}", DataManager.Instance.costData.list[0].slot_cost);
                break;
            case 2:
                playerSlot = PlayerSlot.CashSlot;
                _sprite.spriteName = sprName[2];
                _cardInfo.SetActive(false);
                _clickBtn.SetActive(false);
                _lockBtn.SetActive(true);
                _myBtn.tweenTarget = _lockBtn;
                _myBtn.normalSprite = "mainlock_1";
                _myBtn.pressedSprite = "mainlock_2";
                _icon.spriteName = "icon_1";
                _lbCost.text = string.Format("{0:#,###}", DataManager.Instance.costData.list[1].slot_cost);
                break;
            case 3:
                playerSlot = PlayerSlot.OpenSlot;
                _sprite.spriteName = sprName[3];
                _cardInfo.SetActive(true);
                _clickBtn.SetActive(false);
                _lockBtn.SetActive(false);
                
                int num = 0;
                // Same band mapping as the collection card: ids 1–15, 16–30 and 31–45 pick sprite
                // set 0, 1 or 2, and num restarts at 1 per band. Example: charId 33 gives "card3"
                // with medal2.
                if (charId >= 1 && charId < 16)
                {
                    num = charId;
                    _medal.spriteName = "medal0";
                    _cardbg.spriteName = "cardbg0";
                    _cardframe.spriteName = "cardframe0";
                }
                else if (charId >= 16 && charId < 31)
                {
                    num = charId - 15;
                    _medal.spriteName = "medal1";
                    _cardbg.spriteName = "cardbg1";
                    _cardframe.spriteName = "cardframe1";
                }
                else if (charId >= 31 && charId < 46)
                {
                    num = charId - 30;
                    _medal.spriteName = "medal2";
                    _cardbg.spriteName = "cardbg2";
                    _cardframe.spriteName = "cardframe2";
                }
                _cardSprite.spriteName = "card" + num;

                CardInfoUpdate();
                break;
       
        }
    }

    /// <summary>
    /// Resets isChange, then copies fields from the last charDataList record whose index equals
    /// slotNum, since the loop has no break; if none matches, the previous values stay.
    /// </summary>
    public void CardUpdate()
    {
        _lobbyEvent.isChange = false;
        foreach (CharacterData charData in DataManager.Instance.myData.charDataList)
        {
            if (charData.index == slotNum)
            {
                charPid = charData.pid;
                charEquip = charData.equip;
                slotlock = charData.slotlock;
                charId = charData.characterId;
                charLevel = charData.level;
                charExp = charData.currExp;
            }
        }
        SlotUpdate();
    }

    /// <summary>
    /// Treats charLevel as a zero-based index into the level list. A missing table only logs and
    /// returns, leaving the labels as they were.
    /// </summary>
    public void CardInfoUpdate()
    {
        CharacterLevelData charLevelData = DataManager.Instance.characterLevelData(charId);

        if (charLevelData == null)
        {
            Debug.Log("PlayerData 생성을 확인 하세요");
            return;
        } 

        maxLevel = charLevelData.list.Count -1;
        _charLevel.text = string.Empty + charLevelData.list[charLevel].level;
        hp = charLevelData.list[charLevel].baseHP;
        _hp.text = string.Empty + hp;
        att = charLevelData.list[charLevel].baseAttack;
        _att.text = string.Empty + att;
        def = charLevelData.list[charLevel].baseDefence;
        _def.text = string.Empty + def;
        reqExp = charLevelData.list[charLevel].reqExp;
        name = charLevelData.list[charLevel].charName;
        _name.text = name;
        // Example: charExp 30 with reqExp 120 gives 0.25. A reqExp of 0 makes the float division
        // give infinity, or NaN when charExp is also 0.
        exp = (float)charExp / (float)reqExp;

        // Below max level, the next level's stats and the exp bar are shown. At max level, the
        // next-level labels are blanked and the bar is set to 0.
        if (charLevel < maxLevel)
        {
            _next_hp.text = string.Empty + charLevelData.list[charLevel +1].baseHP;
            _next_att.text = string.Empty + charLevelData.list[charLevel + 1].baseAttack;
            _next_def.text = string.Empty + charLevelData.list[charLevel + 1].baseDefence;
            _expSlider.value = exp;
        }
        else
        {
            _next_hp.text = string.Empty;
            _next_att.text = string.Empty;
            _next_def.text = string.Empty;
            _expSlider.value = 0f;
        }
    }

}
