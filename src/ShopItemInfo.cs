/*
 * Drives one shop entry. Start writes its name and price labels from
 * DataManager.costData.list[Index], picked by shopType, with a currency suffix picked by
 * purchasetype. A click either hands in-app purchases to DataManager or AndroidManager, or opens a
 * yes/no Popup whose OK button calls ConsumeGold or ConsumeCash. Those close the popup and start a
 * coroutine that, 0.1 s later, deducts the price and credits the goods, or else opens a Confirm
 * popup leading to the matching shop. _popupBtn holds whichever popup was opened last, so each
 * follow-up method can close it.
 */
using System.Collections;
using UnityEngine;

public class ShopItemInfo : MonoBehaviour 
{
    public enum PurchaseType
    {
        Gold,
        Cash,
        Inapp
    }
    public enum ShopType
    {
        FatiqueItem,
        GoldItem,
        CashItem
    }

    /// <summary>
    /// Selects the row in costData.list and the sprite suffix, so it must be a valid index into
    /// that list.
    /// </summary>
    public int Index = 0;
    public PurchaseType purchasetype = PurchaseType.Gold;
    public ShopType shopType = ShopType.FatiqueItem;

    private LobbyEvent _lobbyEvent;
    private GameObject _loadingProgress;    
    private GameObject _popupBtn;
    private Transform _myTrans;
    private UIButton _shopBtn;
    private UILabel _lbName;
    private UILabel _lbCost;
    private UISprite _sprInfo;
    private UISprite _sprType;
    
    void Awake()
    {
        _lobbyEvent = GameObject.Find("LobbyEvent").GetComponent<LobbyEvent>();

        _myTrans = gameObject.GetComponent<Transform>();
        _shopBtn = _myTrans.GetComponent<UIButton>();
        _lbName = _myTrans.FindChild("lbName").GetComponent<UILabel>();
        _lbCost = _myTrans.FindChild("lbCost").GetComponent<UILabel>();
        _sprInfo = _myTrans.FindChild("sprInfo").GetComponent<UISprite>();
        _sprType = _myTrans.FindChild("sprType").GetComponent<UISprite>();
    }

    void Start()
    {
        // The suffix starts with a space, for example " " plus text 64 for gold prices, and is
        // appended after the formatted number.
        string puchaseType = string.Empty;

        switch(purchasetype)
        {
            case PurchaseType.Gold:
                puchaseType = " " + DataManager.Instance.GetTextData(64);
                // Gold prices clear the info icon. Cash and in-app prices use icon_1 and icon_2.
                _sprInfo.spriteName = string.Empty;
                break;
            case PurchaseType.Cash:
                puchaseType = " " + DataManager.Instance.GetTextData(65);
                _sprInfo.spriteName = "icon_1";
                break;
            case PurchaseType.Inapp:
                puchaseType = " " + DataManager.Instance.GetTextData(66);
                _sprInfo.spriteName = "icon_2";
                break;
        }

        switch(shopType)
        {
            case ShopType.FatiqueItem:
                // Row 0 of a fatique entry has its own sprite and the fixed name text 117, instead
                // of an amount.
                if(Index == 0)
                {
                    _sprType.spriteName = "infinite_chocobi";
                    _lbName.text = string.Format("{0}", DataManager.Instance.GetTextData(117));
                    // "#,###" groups thousands, so a cost of 1500 prints as 1,500 followed by the
                    // suffix.
                    _lbCost.text = string.Format("{0:#,###}", DataManager.Instance.costData.list[Index].fatique_cost) + puchaseType;
                }
                else
                {
                    _sprType.spriteName = "fatique_" + Index;
                    _lbName.text = string.Format("{0:#,###}", DataManager.Instance.costData.list[Index].get_fatique) + " " + DataManager.Instance.GetTextData(68);
                    _lbCost.text = string.Format("{0:#,###}", DataManager.Instance.costData.list[Index].fatique_cost) + puchaseType;
                }
                break;

            case ShopType.GoldItem:
                _sprType.spriteName = "gold_" + Index;
                _lbName.text = string.Format("{0:#,###}", DataManager.Instance.costData.list[Index].get_gold) + " " + DataManager.Instance.GetTextData(64);
                _lbCost.text = string.Format("{0:#,###}", DataManager.Instance.costData.list[Index].gold_cost) + puchaseType;
                break;

            case ShopType.CashItem:
                _sprType.spriteName = "cash_" + Index;
                _lbName.text = string.Format("{0:#,###}", DataManager.Instance.costData.list[Index].get_cash) + " " + DataManager.Instance.GetTextData(65);
                _lbCost.text = string.Format("{0:#,###}", DataManager.Instance.costData.list[Index].cash_cost) + puchaseType;
                break;
        }
    }

    public void OnBtnClick()
    {
        switch(purchasetype)
        {
            case PurchaseType.Gold:                
                _popupBtn = LobbyBase.LoadPanel("Popup");
                // popupState must be set before the popup's Start runs, because Start reads it
                // only once. Using okBtn here relies on Popup.Awake having already filled it in.
                // The second message line repeats this entry's price text.
                _popupBtn.GetComponent<Popup>().popupState = PopupState.YesNo;
                _popupBtn.GetComponent<Popup>().SetMessageLabel(DataManager.Instance.GetTextData(7), _lbCost.text);
                // Bound by method name, so ConsumeGold must keep its name.
                _popupBtn.GetComponent<Popup>().okBtn.GetComponent<UIButton>().onClick.Add(new EventDelegate(this, "ConsumeGold"));
                break;

            case PurchaseType.Cash:                
                _popupBtn = LobbyBase.LoadPanel("Popup");
                _popupBtn.GetComponent<Popup>().popupState = PopupState.YesNo;
                _popupBtn.GetComponent<Popup>().SetMessageLabel(DataManager.Instance.GetTextData(8), _lbCost.text);
                _popupBtn.GetComponent<Popup>().okBtn.GetComponent<UIButton>().onClick.Add(new EventDelegate(this, "ConsumeCash"));
                break;

            case PurchaseType.Inapp:
                // Only fatique and cash entries start an in-app purchase. A gold entry does
                // nothing here.
                if(shopType == ShopType.FatiqueItem)
                {
                    DataManager.Instance.BuyInfiniteFatique();
                }
                else if(shopType == ShopType.CashItem)
                {
                    AndroidManager.Instance.PurcharseCash(Index);
                }
                break;
        }
    }        

    public void ConsumeGold()
    {        
        // Closes the yes/no popup first. _popupBtn is reassigned later if the balance check fails.
        if(_popupBtn != null)
        {
            Destroy(_popupBtn);
        }       
        
    	Debug.Log("ConsumeGold");
        
        SystemManager.Instance.PlaySfx(Sfx.UI_cash, 0.2f, 1f);

        // The price field follows shopType: fatique_cost for fatique entries and gold_cost for
        // gold entries. Cash entries start no coroutine.
        switch(shopType)
        {
            case ShopType.FatiqueItem:
                StartCoroutine(OnGoldUpdate(DataManager.Instance.costData.list[Index].fatique_cost));
                break;

            case ShopType.GoldItem:
                StartCoroutine(OnGoldUpdate(DataManager.Instance.costData.list[Index].gold_cost));
                break;

            case ShopType.CashItem:
                break;
        }
   	}

   	public void ConsumeCash()
    {        
        if(_popupBtn != null)
        {
            Destroy(_popupBtn);
        }
        
        Debug.Log("ConsumeCash");
        
        SystemManager.Instance.PlaySfx(Sfx.UI_cash, 0.2f, 1f);

        switch(shopType)
        {
            case ShopType.FatiqueItem:
                StartCoroutine(OnCashUpdate(DataManager.Instance.costData.list[Index].fatique_cost));
                break;

            case ShopType.GoldItem:
                StartCoroutine(OnCashUpdate(DataManager.Instance.costData.list[Index].gold_cost));
                break;

            case ShopType.CashItem:
                break;
        }
   	}

    /// <summary>
    /// Handler for the not-enough-gold popup: closes it and switches to the gold shop.
    /// </summary>
    public void NotConsumeGold()
    {
        if(_popupBtn != null)
        {
            Destroy(_popupBtn);
        }
        
        _lobbyEvent.GoToGoldShop();
    }

    /// <summary>
    /// Handler for the not-enough-cash popup: closes it and switches to the cash shop.
    /// </summary>
    public void NotConsumeCash()
    {
        if(_popupBtn != null)
        {
            Destroy(_popupBtn);
        }
        
        _lobbyEvent.GoToCashShop();
    }

    IEnumerator OnGoldUpdate(int consumeGold)
    {
        // The check runs 0.1 s after the click. Unity defers Destroy to the end of the frame, so
        // the yes/no popup is already gone by then.
        yield return new WaitForSeconds(0.1f);
        // A balance equal to the price is enough. With 300 gold and a price of 300, the balance
        // drops to 0 and the goods are credited. With 200 gold, nothing is deducted and the
        // Confirm popup opens.
        if(DataManager.Instance.myData.gold >= consumeGold)
        {
            // The deduction writes to myData directly; only the credit goes through a DataManager
            // setter.
            DataManager.Instance.myData.gold -= consumeGold;

            switch(shopType)
            {
                case ShopType.FatiqueItem:
                    DataManager.Instance.SetFatique(DataManager.Instance.costData.list[Index].get_fatique);
                    break;

                case ShopType.GoldItem:
                    break;

                case ShopType.CashItem:
                    DataManager.Instance.SetCashUpdate(DataManager.Instance.costData.list[Index].get_cash);
                    break;
            }
        }
        else
        {
            // Replaces _popupBtn with the Confirm popup, so NotConsumeGold closes this one.
            // Confirm mode hides OK/No, which is why the handler goes on confirmBtn.
            _popupBtn = LobbyBase.LoadPanel("Popup");
            _popupBtn.GetComponent<Popup>().popupState = PopupState.Confirm;
            _popupBtn.GetComponent<Popup>().SetMessageLabel(DataManager.Instance.GetTextData(4), string.Empty);
            _popupBtn.GetComponent<Popup>().confirmBtn.GetComponent<UIButton>().onClick.Add(new EventDelegate(this, "NotConsumeGold"));
        }
    }

    IEnumerator OnCashUpdate(int consumeCash)
    {
        yield return new WaitForSeconds(0.1f);
        // Same rule as for gold: the balance must be at least the price.
        if(DataManager.Instance.myData.cash >= consumeCash)
        {
            DataManager.Instance.myData.cash -= consumeCash;

            switch(shopType)
            {
                case ShopType.FatiqueItem:
                    DataManager.Instance.SetFatique(DataManager.Instance.costData.list[Index].get_fatique);
                    break;

                case ShopType.GoldItem:
                    // Gold bought with cash is credited from get_gold in the same row.
                    DataManager.Instance.SetGoldUpdate(DataManager.Instance.costData.list[Index].get_gold);
                    break;

                case ShopType.CashItem:
                    break;
            }
        }
        else
        {
            // Mirrors the gold path, using text 5 and NotConsumeCash.
            _popupBtn = LobbyBase.LoadPanel("Popup");
            _popupBtn.GetComponent<Popup>().popupState = PopupState.Confirm;
            _popupBtn.GetComponent<Popup>().SetMessageLabel(DataManager.Instance.GetTextData(5), string.Empty);
            _popupBtn.GetComponent<Popup>().confirmBtn.GetComponent<UIButton>().onClick.Add(new EventDelegate(this, "NotConsumeCash"));
        }
    }
}
