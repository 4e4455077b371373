/*
 * Handles lobby actions that change the player's saved card data in DataManager.Instance.myData.
 * These are equipping cards into character slots, drawing a card and adding it or its experience
 * to the inventory, buying slots, and opening shop or confirm popups. Equip and draw changes are
 * made at once in charDataList and invenDataList; short coroutines then write the inventory entry
 * again and call DataSave after 0.1 s. Those coroutines first store their arguments in the _temp
 * fields, so the Re* methods can rerun the last one. One popup is tracked in _popupBtn, and the
 * button handlers destroy it before acting.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class LobbyEvent : MonoBehaviour {

  #region === public
  //curr info
  public int clickCharIdx;        //현재 캐릭터 정보 슬롯 인덱스값 (0~2)
  public int clickInvenIdx;       //현재 인벤 정보 슬롯 인덱스 값 (캐릭터 아이디..)
                                  //EquipUpdate 캐릭터 장착 해제 이벤트에서 사용됨
  public bool isChange;           //현재 위치가 (메인->가방) , (업그레이드->가방)상황인지 확인
                                  //가방에서 [카드 선택]버튼 액션에서 사용됨
  public int pickCard;            //뽑은 카드의 번호 (1,2,3) 1 star, 2 star, 3 star

  //##새로운 카드 획득 여부
  public bool isNewCard;

  //##신규 종족개방 여부
  public bool isShowMap;


  //current Log
  public CharacterData tempCardData = new CharacterData();    //뽑기에서 선택된 카드 정보

  //사운드 이펙트
  public AudioSource audioSrc;
  #endregion

  #region === private

  //자주쓰이는 팝업
  private GameObject _popupBtn;

  //bug 확인
  private GameObject _loadingProgress;
  #endregion

  #region temp
  public RankData tempVsUserData = new RankData();
  //bug fix 캐릭터 개방 팝업
  private int _tempSlot;
  /// <summary>
  /// _tempCharId, _tempLv and _tempExp keep the arguments of the last OnExpUpdate so ReExpUpdate
  /// can repeat it.
  /// </summary>
  private int _tempCharId;
  private int _tempLv;
  private int _tempExp;

  /// <summary>
  /// _tempPlayinfo and _tempSlot are set by OnBuySlot and reused by ReBuySlot.
  /// </summary>
  private PlayerInfo _tempPlayinfo = new PlayerInfo();
  //신규 카드 획득 시 팝업 확인버튼에서 사용
  private CharacterData _tempData = new CharacterData();
  #endregion

  void OnEnable()
  {
    // Registers this instance as AndroidManager's lobbyEvent while the object is enabled;
    // OnDisable sets it back to null so no disabled lobby stays referenced.
    AndroidManager.Instance.lobbyEvent = this;
  }

  void OnDisable()
  {
    AndroidManager.Instance.lobbyEvent = null;
  }

  void Start()
  {
    DataManager.Instance.CheckUserID();
  }

  //각 캐릭터 장착 해제 Action Event
  //캐릭터가 장착된 상태인지 가방의 가격정보에도 장착이 해제된 상태로 변화해주어야 한다.
  //이전에는 게임상에 막대한 부담으로 인해 SaveData를 넘길때마다 이런 정보 루틴을 한번씩 진행해주었지만
  //로비에서 장착, 해제 관련 이벤트에서 루틴을 처리하도록 변화시켜서 부담이 줄어든 버전이다.
  public void EquipUpdate(CharacterData charData)
  {
    //선택된 카드 장착 해제 방식 - > 먼저 장착되있는 캐릭터를 찾는다.
    for (int i = 0;i < DataManager.CHAR_COUNT;i++)
    {
      // First empty every slot already holding the same character, so the character ends up in at
      // most one slot; a cleared slot keeps only its index and pid.
      if (charData.characterId == DataManager.Instance.myData.charDataList[i].characterId)
      {
        DataManager.Instance.myData.charDataList[i].index = i;
        DataManager.Instance.myData.charDataList[i].equip = 0;
        DataManager.Instance.myData.charDataList[i].slotlock = 0;
        DataManager.Instance.myData.charDataList[i].characterId = 0;
        DataManager.Instance.myData.charDataList[i].level = 0;
        DataManager.Instance.myData.charDataList[i].currExp = 0;
      }
    }

    //다른 곳에 장착되있는 곳이 없다면 다른 슬롯에 해당 장착정보를 저장한다.
    if (DataManager.Instance.myData.charDataList[clickCharIdx].slotlock == 0 || DataManager.Instance.myData.charDataList[clickCharIdx].slotlock == 3)
    {
      // The clicked slot is written only when its slotlock is 0 or 3. If it still holds a
      // different character, that character's inventory entry is marked unequipped before being
      // replaced.
      if (DataManager.Instance.myData.charDataList[clickCharIdx].characterId > 0)
      {
        InvenSetEquipInfo(DataManager.Instance.myData.charDataList[clickCharIdx].characterId);
      }
      //로컬 데이터 갱신 부분 
      DataManager.Instance.myData.charDataList[clickCharIdx].pid = charData.pid;
      DataManager.Instance.myData.charDataList[clickCharIdx].index = clickCharIdx;
      DataManager.Instance.myData.charDataList[clickCharIdx].equip = charData.equip;
      // 3 is the slotlock this method gives a filled slot; the clearing loop above and
      // RemoveUpdate put 0 back.
      DataManager.Instance.myData.charDataList[clickCharIdx].slotlock = 3;
      DataManager.Instance.myData.charDataList[clickCharIdx].characterId = charData.characterId;
      DataManager.Instance.myData.charDataList[clickCharIdx].level = charData.level;
      DataManager.Instance.myData.charDataList[clickCharIdx].currExp = charData.currExp;
    }

    // Copies each slot's equip value onto inventory entries with the same characterId, each match
    // starting its own save coroutine. Example: equipping id 20 into slot 1 after it sat in slot 0
    // leaves slot 0 empty, slot 1 holding 20, and inventory entry 20 taking slot 1's equip value.
    for (int i = 0;i < DataManager.CHAR_COUNT;i++)
    {
      InvenSetEquipInfo(DataManager.Instance.myData.charDataList[i]);
    }
  }

  //가방 창에서 전체 해제 버튼 action Event
  //게임에 진입하기 위해 장착된 카드가 없을 경우 오류 메세지를 새로이 갱신한다.
  //이때 해제된 caracter ID를 검색하여 slotLock를 갱신한다.
  public void RemoveUpdate(int equip)
  {
    // Clears every slot whose equip equals the given value; inventory entries are left as they are
    // and nothing is saved here.
    foreach (CharacterData charinfo in DataManager.Instance.myData.charDataList)
    {
      if (charinfo.equip == equip)
      {
        //로컬 데이터 갱신 부분 
        charinfo.equip = 0;
        charinfo.slotlock = 0;
        charinfo.characterId = 0;
        charinfo.level = 0;
        charinfo.currExp = 0;
      }
    }
  }

  //로비에서 캐릭터가 장착된 상태인지 체크하는 로직
  //장착되지 않은 상태 일 경우 false, 레디버튼을 눌럿을때 강제로 캐릭터 선택창으로 이동한다.
  public bool CharacterReadyCheck()
  {
    // Returns true at the first of the CHAR_COUNT slots with equip above 0.
    for (int i = 0;i < DataManager.CHAR_COUNT;i++)
    {
      if (DataManager.Instance.myData.charDataList[i].equip > 0)
        return true;
    }
    return false;
  }


  //최초로 뽑기 페이지 혹은 cardpick에 들어왔을때 호출하는 액

  public void CardPick(int grade)
  {
    int temp = 0;

    // rate is uniform over 0 to 1000, and rarePb and uniqPb are scaled by 10 to that range.
    // Example: rarePb 10 and uniqPb 5 give temp1 = 850 and temp2 = 950, so a rate above 950 (5%)
    // gives a 3-star id, 850 to 950 (10%) a 2-star id, and the rest a 1-star id.
    float rate = Random.Range(0f, 1000f);
    //yellow
    float temp1 = 1000f - ((DataManager.Instance.pickData.list[grade].rarePb * 10f) + (DataManager.Instance.pickData.list[grade].uniqPb * 10f));
    //red
    float temp2 = 1000f - (DataManager.Instance.pickData.list[grade].uniqPb * 10f);
    if (rate <= 1000f && rate > temp2)
    {
      // Unity's integer Random.Range excludes its maximum, so the three bands draw ids 31 to 44,
      // 16 to 29 and 1 to 14.
      temp = Random.Range(31, 45);
      Debug.Log(grade + 1 + " 등급 - " + rate + " : 3성 Get!!  " + temp);
    }
    else if (rate <= temp2 && rate > temp1)
    {
      temp = Random.Range(16, 30);
      Debug.Log(grade + 1 + " 등급 - " + rate + " : 2성 Get!!  " + temp);
    }
    else
    {
      temp = Random.Range(1, 15);
      Debug.Log(grade + 1 + " 등급 - " + rate + " : 1성 Get!!  " + temp);
    }

    // During the tutorial, while TutoCount is below secondTuto, the drawn id is replaced by 2
    // whatever the roll.
    if(TutorialManager.Instance.isTuto && TutorialManager.Instance.TutoCount < DataManager.Instance.secondTuto)
    {
      temp = 2;
    }

    // The drawn card is staged in tempCardData; InvenUpdate and the delayed OnInvenNewCard both
    // read its characterId, so it must be set before InvenUpdate runs.
    tempCardData.index = 0;
    tempCardData.equip = 0;
    tempCardData.characterId = temp;
    tempCardData.level = 0;
    tempCardData.currExp = 0;

    InvenUpdate(grade);
    pickCard = grade+1;
  }

  //카드 획득시 경험치 갱신
  public void InvenUpdate(int _grade)
  {
    // An owned card gains the grade's exp and may level up; an unowned one is added by
    // OnInvenNewCard after its delay. isNewCard records which case happened, for NewCardPopup.
    for (int i = 0;i < DataManager.Instance.myData.invenDataList.Count;i++)
    {
      //이미 카드를 보유하고 있는 경우
      if (DataManager.Instance.myData.invenDataList[i].characterId == tempCardData.characterId)
      {
        //신규 카드 획득 유무
        isNewCard = false;
        DataManager.Instance.myData.invenDataList[i].currExp += DataManager.Instance.pickData.list[_grade].exp;
        CharacterLevelData ChLevel = DataManager.Instance.characterLevelData(DataManager.Instance.myData.invenDataList[i].characterId);
        // reqExp is read at the current level, before any increase.
        int reqExp = ChLevel.list[DataManager.Instance.myData.invenDataList[i].level].reqExp;

        // At most one level is gained per draw and leftover experience is dropped. Example: level
        // 0, reqExp 100, currExp 90 plus 20 exp gives 110, so the card becomes level 1 with 0 exp.
        if(DataManager.Instance.myData.invenDataList[i].currExp >= reqExp)
        {
          DataManager.Instance.myData.invenDataList[i].level += 1;
          // The level is capped at the last index of the level table; both branches reset currExp
          // to 0.
          int _maxCharLevel = ChLevel.list.Count - 1;

          if (DataManager.Instance.myData.invenDataList[i].level < _maxCharLevel)
            DataManager.Instance.myData.invenDataList[i].currExp = 0;
          else
          {
            DataManager.Instance.myData.invenDataList[i].level = _maxCharLevel;
            DataManager.Instance.myData.invenDataList[i].currExp = 0;
          }
        }
        // The values are already in memory; the coroutine writes them again and saves after 0.1 s.
        StartCoroutine(OnExpUpdate(DataManager.Instance.myData.invenDataList[i].characterId , DataManager.Instance.myData.invenDataList[i].level , DataManager.Instance.myData.invenDataList[i].currExp));

        //인벤에 해당 캐릭터 정보를 갱신 해 주었다면 현재 소유하고 있는 카드중에서 해당 카드의 정보도 갱신해준다.
        int _lv = DataManager.Instance.myData.invenDataList[i].level;
        int _exp = DataManager.Instance.myData.invenDataList[i].currExp;
        // Slot copies of the same character get the new level and exp so slots and inventory
        // agree.
        for (int j = 0; j < DataManager.Instance.myData.charDataList.Count;j++)
        {
          if (DataManager.Instance.myData.charDataList[j].characterId == tempCardData.characterId)
          {
            //로컬 데이터 갱신 부분 
            DataManager.Instance.myData.charDataList[j].level = _lv;
            DataManager.Instance.myData.charDataList[j].currExp = _exp;
          }
        }
        // Returns after the first match, so only one inventory entry per id is updated.
        return;
      }
    }
    isNewCard = true;
    StartCoroutine(OnInvenNewCard());
  }

  /// <summary>
  /// Copies the slot's equip value to every inventory entry with the same characterId and starts
  /// one save coroutine per match.
  /// </summary>
  private void InvenSetEquipInfo(CharacterData data)
  {
    for (int i = 0;i < DataManager.Instance.myData.invenDataList.Count;i++)
    {
      if (DataManager.Instance.myData.invenDataList[i].characterId == data.characterId)
      {
        DataManager.Instance.myData.invenDataList[i].equip = data.equip;
        StartCoroutine(OnInvenEquip(DataManager.Instance.myData.invenDataList[i]));
      }
    }
  }

  /// <summary>
  /// Sets equip to 0 on every inventory entry with this characterId and saves each through
  /// OnInvenEquip.
  /// </summary>
  public void InvenSetEquipInfo(int charid)
  {
    for (int i = 0;i < DataManager.Instance.myData.invenDataList.Count;i++)
    {
      if (DataManager.Instance.myData.invenDataList[i].characterId == charid)
      {
        DataManager.Instance.myData.invenDataList[i].equip = 0;
        StartCoroutine(OnInvenEquip(DataManager.Instance.myData.invenDataList[i]));
      }
    }
  }

  //카드 성장시 작동하는 로직
  public void CharacterCardInfo(int charid,int charLevel,int charExp)
  {
    // Sets the given level and exp on every matching entry in both lists; no save coroutine is
    // started here.
    for (int i = 0;i < DataManager.Instance.myData.invenDataList.Count;i++)
    {
      if (DataManager.Instance.myData.invenDataList[i].characterId == charid)
      {
        //로컬 데이터 갱신 부분 
        DataManager.Instance.myData.invenDataList[i].level = charLevel;
        DataManager.Instance.myData.invenDataList[i].currExp = charExp;
      }
    }
    for (int i = 0;i < DataManager.Instance.myData.charDataList.Count;i++)
    {
      if (DataManager.Instance.myData.charDataList[i].characterId == charid)
      {
        //로컬 데이터 갱신 부분 
        DataManager.Instance.myData.charDataList[i].level = charLevel;
        DataManager.Instance.myData.charDataList[i].currExp = charExp;
      }
    }
  }

  //슬롯 구매 가능여부 확인
  //bug 확인중
  public void ReBuySlot()
  {
    if (_popupBtn != null)
    { Destroy(_popupBtn); }
    // Repeats the last slot purchase with the slot number and PlayerInfo stored by OnBuySlot.
    BuySlot(_tempSlot,_tempPlayinfo);
  }
  public void BuySlot(int _slotNum,PlayerInfo _playerInfo)
  {
    if (_popupBtn != null)
    {
      Destroy(_popupBtn);
    }
    StartCoroutine(OnBuySlot(_slotNum,_playerInfo));
  }

  public void ReExpUpdate()
  {
    if (_popupBtn != null)
    {
      Destroy(_popupBtn);
    }
    // Repeats the last experience save with the stored id, level and exp.
    StartCoroutine(OnExpUpdate(_tempCharId,_tempLv,_tempExp));
  }

  public void ReEquipUpdate()
  {
    if (_popupBtn != null)
    {
      Destroy(_popupBtn);
    }
    // Resends the last entry given to OnInvenEquip.
    StartCoroutine(OnInvenEquip(_tempData));
  }

  public void InvenNewCardBtn()
  {
    if (_popupBtn != null)
    { Destroy(_popupBtn); }
    // Repeats the new card save, which reads tempCardData's characterId as it is now.
    StartCoroutine(OnInvenNewCard());
  }
  public void InvenAllUpdateBtn()
  {
    if (_popupBtn != null)
    {
      Destroy(_popupBtn);
    }
    StartCoroutine(OnInvenAllUpdate());
  }

  public void ConfirmBtn()
  {
    if (_popupBtn != null)
    { Destroy(_popupBtn); }
  }


  public void GoToFatiqueShop()
  {
    if (_popupBtn != null)
    { Destroy(_popupBtn); }
    // The shop switch happens only once TutoCount is strictly above secondTuto; before that the
    // button just closes the popup.
    if (TutorialManager.Instance.TutoCount > DataManager.Instance.secondTuto)
    {
      StartCoroutine(LobbyChange(3));
    }
  }

  public void GoToGoldShop()
  {
    if (_popupBtn != null)
    { Destroy(_popupBtn); }
    if (TutorialManager.Instance.TutoCount > DataManager.Instance.secondTuto)
    {
      StartCoroutine(LobbyChange(4));
    }
  }

  public void GoToCashShop()
  {
    if (_popupBtn != null)
    {
      Destroy(_popupBtn);
    }
    if (TutorialManager.Instance.TutoCount > DataManager.Instance.secondTuto)
    {
      StartCoroutine(LobbyChange(5));
    }
  }

  IEnumerator LobbyChange(int lobby)
  {
    yield return new WaitForSeconds(0.2f);
    LobbyManager.Instance.LobbyState = lobby;
  }

  #region bug Test

  //로컬 카드 갱신 루틴
  IEnumerator OnInvenNewCard()
  {
    yield return new WaitForSeconds(0.1f);

    //로컬 데이터 갱신 부분 
    CharacterData charData = new CharacterData();

    charData.characterId = tempCardData.characterId;
    // The new entry's index is the list count before Add, which is its position in the list;
    // OnInvenEquip matches inventory entries by this index.
    charData.index = DataManager.Instance.myData.invenDataList.Count;
    DataManager.Instance.myData.invenDataList.Add(charData);
    Debug.Log("OnInvenNewCard");

    DataManager.Instance.DataSave();
  }
  //로컬 장착 상태 갱신 루틴
  IEnumerator OnInvenEquip(CharacterData data)
  {
    // Stored before the wait so ReEquipUpdate can resend it.
    _tempData = data;
    yield return new WaitForSeconds(0.1f);

    //로컬 데이터 갱신 부분 
    for (int i = 0;i < DataManager.Instance.myData.invenDataList.Count;i++)
    {
      // Matches by index, not characterId, and copies data.equip onto that entry before saving.
      if (DataManager.Instance.myData.invenDataList[i].index == data.index)
        DataManager.Instance.myData.invenDataList[i].equip = data.equip;
    }

    Debug.Log("OnInvenEquip");

    DataManager.Instance.DataSave();
  }

  IEnumerator OnExpUpdate(int charId,int charLevel,int charExp)
  {
    _tempCharId = charId;
    _tempLv = charLevel;
    _tempExp = charExp;
    yield return new WaitForSeconds(0.1f);

    //로컬 데이터 갱신 부분 
    for (int i = 0;i < DataManager.Instance.myData.invenDataList.Count;i++)
    {
      if (DataManager.Instance.myData.invenDataList[i].characterId == charId)
      {
        DataManager.Instance.myData.invenDataList[i].level = charLevel;
        DataManager.Instance.myData.invenDataList[i].currExp = charExp;
      }
    }

    Debug.Log("OnExpUpdate");

    DataManager.Instance.DataSave();
  }

  IEnumerator OnInvenAllUpdate()
  {
    yield return new WaitForSeconds(0.1f);
    Debug.Log("OnInvenAllUpdate");
    DataManager.Instance.Load();
  }
  #region 로컬 슬롯 구매 루틴 - bug 발견
  IEnumerator OnBuySlot(int _slotN,PlayerInfo _playerInfo)
  {
    // Arguments are stored for ReBuySlot before the wait.
    _tempSlot = _slotN;
    _tempPlayinfo = _playerInfo;
    Debug.Log(_slotN);
    yield return new WaitForSeconds(0.1f);
    // Slot 1 is paid in gold at costData.list[0].slot_cost and slot 2 in cash at
    // costData.list[1].slot_cost.
    if (_slotN == 1)
    {
      if (DataManager.Instance.myData.gold < DataManager.Instance.costData.list[0].slot_cost)
      {
        // Not enough gold: a confirm popup is shown at panel depth 10, its confirm button leads to
        // GoToGoldShop, and the coroutine ends without saving.
        _popupBtn = LobbyBase.LoadPanel("Popup");
        _popupBtn.transform.FindChild("popupObj").GetComponent<UIPanel>().depth = 10;
        _popupBtn.GetComponent<Popup>().popupState = PopupState.Confirm;
        _popupBtn.GetComponent<Popup>().SetMessageLabel(DataManager.Instance.GetTextData(4),string.Empty);
        _popupBtn.GetComponent<Popup>().confirmBtn.GetComponent<UIButton>().onClick.Add(new EventDelegate(this,"GoToGoldShop"));
        yield break;
      }
      else
      {
        // On payment the cost is deducted and slot[_slotN] is set to 0, which is how the slot is
        // opened.
        DataManager.Instance.myData.gold -= DataManager.Instance.costData.list[0].slot_cost;
        //개방 하고자 하는 슬롯 번호
        DataManager.Instance.myData.slot[_slotN] = 0;
      }
    }
    else if (_slotN == 2)
    {
      if (DataManager.Instance.myData.cash < DataManager.Instance.costData.list[1].slot_cost)
      {
        // The same flow for cash, with the confirm button leading to GoToCashShop.
        _popupBtn = LobbyBase.LoadPanel("Popup");
        _popupBtn.transform.FindChild("popupObj").GetComponent<UIPanel>().depth = 10;
        _popupBtn.GetComponent<Popup>().popupState = PopupState.Confirm;
        _popupBtn.GetComponent<Popup>().SetMessageLabel(DataManager.Instance.GetTextData(5),string.Empty);
        _popupBtn.GetComponent<Popup>().confirmBtn.GetComponent<UIButton>().onClick.Add(new EventDelegate(this,"GoToCashShop"));
        yield break;
      }
      else
      {
        DataManager.Instance.myData.cash -= DataManager.Instance.costData.list[1].slot_cost;
        //개방 하고자 하는 슬롯 번호
        DataManager.Instance.myData.slot[_slotN] = 0;
      }
    }
    Debug.Log("OnBuySlot");
    // Saves, reloads DataManager, then has the given PlayerInfo refresh its cards.
    DataManager.Instance.DataSave();
    DataManager.Instance.Load();
    _playerInfo.CardUpdate();
  }
  #endregion
  #region 로컬 맵 구매 루틴 - 정상 작동
  IEnumerator OnBuyMap()
  {
    yield return new WaitForSeconds(0.1f);
    if (_loadingProgress != null)
      LobbyBase.DestroyPanel(_loadingProgress);
    DataManager.Instance.myData.mapInfoDataList[DataManager.Instance.SelectMapIndex].condition = 1;
    DataManager.Instance.GetMapInfo();
    isShowMap = false;
  }
  #endregion 
  #region 체력 추가 구매
  public void UpdateSingleFatique()
  {
    if (_popupBtn != null)
    { Destroy(_popupBtn); }
    DataManager.Instance.SetFatique(4,true);
  }

  public void UpdateOnlineFatique()
  {
    if (_popupBtn != null)
    { Destroy(_popupBtn); }
    DataManager.Instance.SetFatique2(5,false);
  }

  public void CancelPurchaseFatique()
  {
    if (_popupBtn != null)
    { Destroy(_popupBtn); }
  }
  #endregion
  #region 스테이지 추가 구매
  public void BuyMap()
  {
    if (_popupBtn != null)
    { Destroy(_popupBtn); }
    AndroidManager.Instance.PurcharseStage();
  }

  public void UnLockStage()
  {
    DataManager.Instance.myData.isUnlockStage = true;
    DataManager.Instance.DataSave();
    DataManager.Instance.myData.mapInfoDataList[DataManager.Instance.SelectMapIndex].condition = 1;
    DataManager.Instance.GetMapInfo();
    isShowMap = false;
  }

  public void CancelStage()
  {
    if (_popupBtn != null)
    {
      Destroy(_popupBtn);
    }
  }
  #endregion

  #region 최초로 추가된 카드 획득
  public void NewCardPopup()
  {
    // isNewCard comes from the last InvenUpdate, so this is meant to follow a draw; the two cases
    // differ only in the text id shown, and confirm closes the popup through ConfirmBtn.
    if (isNewCard)
    {
      _popupBtn = LobbyBase.LoadPanel("Popup");
      _popupBtn.GetComponent<Popup>().popupState = PopupState.Confirm;
      _popupBtn.GetComponent<Popup>().SetMessageLabel(DataManager.Instance.GetTextData(81),string.Empty);
      _popupBtn.GetComponent<Popup>().confirmBtn.GetComponent<UIButton>().onClick.Add(new EventDelegate(this,"ConfirmBtn"));
    }
    else
    {
      _popupBtn = LobbyBase.LoadPanel("Popup");
      _popupBtn.GetComponent<Popup>().popupState = PopupState.Confirm;
      _popupBtn.GetComponent<Popup>().SetMessageLabel(DataManager.Instance.GetTextData(82),string.Empty);
      _popupBtn.GetComponent<Popup>().confirmBtn.GetComponent<UIButton>().onClick.Add(new EventDelegate(this,"ConfirmBtn"));
    }
  }
  #endregion
  #endregion
}
