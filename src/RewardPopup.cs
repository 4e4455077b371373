/*
 * Runs a dialog for a single reward. Awake finds its children and the scene's LobbyEvent object.
 * Init turns an item kind and quantity into a RewardType and a message. ReceiveReward, called
 * later, credits the reward through DataManager; for card kinds it instead builds a card in
 * LobbyEvent.tempCardData and adds it to the inventory. Init must run before ReceiveReward, which
 * acts only on the stored type and quantity.
 */
using UnityEngine;

public class RewardPopup : MonoBehaviour 
{
    private Transform _myTrans;
    private Transform _popupObj;
    
    public GameObject confirmBtn;
        
    private GameObject _msglb;    
    private UILabel _lbConfirm;
    
    enum RewardType
    {
        none,
        fatque,
        gold,
        cash,
        item1,
        item2,
        item3,
        card1,
        card2,
        card3,
        max
    }

    /// <summary>
    /// Stays none until Init receives a kind from 1 to 9. With none, ReceiveReward grants nothing
    /// but still calls ConfirmBtn.
    /// </summary>
    RewardType rewardType = RewardType.none;

    int _rewardqty = 0;

    LobbyEvent _lobbyEvent;

    void Awake()
    {
        _myTrans        = gameObject.transform;        
        _popupObj       = _myTrans.FindChild("popupObj").transform;
        _msglb          = _popupObj.FindChild("msglb").gameObject;
        confirmBtn      = _popupObj.FindChild("confirmBtn").gameObject;
        _lbConfirm      = confirmBtn.transform.FindChild("lbConfirm").gameObject.GetComponent<UILabel>();

        // Looked up by name in the scene. If no object named LobbyEvent exists, Find returns null
        // and Awake throws.
        _lobbyEvent = GameObject.Find("LobbyEvent").GetComponent<LobbyEvent>();

        _lbConfirm.text = DataManager.Instance.GetTextData(22);
    }

    public void Init(int itemkind, int itemqty)
    {
        string item = string.Empty;

        // Kinds 1–9 follow the enum's order after none. An unknown kind leaves rewardType
        // unchanged and the item text empty.
        switch(itemkind)
        {
            case 1:
                rewardType = RewardType.fatque;
                item = DataManager.Instance.GetTextData(68);
                break;
            case 2:
                rewardType = RewardType.gold;
                item = DataManager.Instance.GetTextData(64);
                break;
            case 3:
                rewardType = RewardType.cash;
                item = DataManager.Instance.GetTextData(65);
                break;
            case 4:
                rewardType = RewardType.item1;
                item = DataManager.Instance.GetTextData(93);
                break;
            case 5:
                rewardType = RewardType.item2;
                item = DataManager.Instance.GetTextData(94);
                break;
            case 6:
                rewardType = RewardType.item3;
                item = DataManager.Instance.GetTextData(95);
                break;
            case 7:
                rewardType = RewardType.card1;
                item = DataManager.Instance.GetTextData(96);
                break;
            case 8:
                rewardType = RewardType.card2;
                item = DataManager.Instance.GetTextData(97);
                break;
            case 9:
                rewardType = RewardType.card3;
                item = DataManager.Instance.GetTextData(98);
                break;
        }

        _rewardqty = itemqty;
        // For kind 2 and quantity 500, the message is text 91, then text 64, then " 500", then
        // text 92.
        _msglb.GetComponent<UILabel>().text = DataManager.Instance.GetTextData(91) + item + " " + itemqty + DataManager.Instance.GetTextData(92);
    }

    public void ReceiveReward()
    {
        switch(rewardType)
        {
            case RewardType.fatque:
                DataManager.Instance.SetFatique(_rewardqty);
                break;
            case RewardType.gold:
                DataManager.Instance.SetGoldUpdate(_rewardqty);
                break;
            case RewardType.cash:
                DataManager.Instance.SetCashUpdate(_rewardqty);
                break;
            case RewardType.item1:
                DataManager.Instance.SetItemUpdate(0, _rewardqty);
                break;
            case RewardType.item2:
                DataManager.Instance.SetItemUpdate(1, _rewardqty);
                break;
            case RewardType.item3:
                DataManager.Instance.SetItemUpdate(2, _rewardqty);
                break;
            case RewardType.card1:
                // Card rewards ignore _rewardqty and set up one fresh card at level 0 with no
                // experience in the shared tempCardData before InvenUpdate. Ids 15, 30 and 45 are
                // the top of the 1–15, 16–30 and 31–45 bands that RankInfo maps to frame tiers 0,
                // 1 and 2.
                _lobbyEvent.tempCardData.index = 0;
                _lobbyEvent.tempCardData.equip = 0;
                _lobbyEvent.tempCardData.characterId = 15;
                _lobbyEvent.tempCardData.level = 0;
                _lobbyEvent.tempCardData.currExp = 0;
                _lobbyEvent.InvenUpdate(0);
                break;
            case RewardType.card2:
                _lobbyEvent.tempCardData.index = 0;
                _lobbyEvent.tempCardData.equip = 0;
                _lobbyEvent.tempCardData.characterId = 30;
                _lobbyEvent.tempCardData.level = 0;
                _lobbyEvent.tempCardData.currExp = 0;
                _lobbyEvent.InvenUpdate(1);
                break;
            case RewardType.card3:
                _lobbyEvent.tempCardData.index = 0;
                _lobbyEvent.tempCardData.equip = 0;
                _lobbyEvent.tempCardData.characterId = 45;
                _lobbyEvent.tempCardData.level = 0;
                _lobbyEvent.tempCardData.currExp = 0;
                _lobbyEvent.InvenUpdate(2);
                break;
        }

        // Runs for every reward type, before the new-card popup is opened.
        DataManager.Instance.ConfirmBtn();

        if(rewardType == RewardType.card1 || rewardType == RewardType.card2 || rewardType == RewardType.card3)
        {
            _lobbyEvent.NewCardPopup();
        }
    }
}
