/*
 * Drives one in-game skill button: its fill sprite refills over time, and a click fires the skill
 * from stock or buys it with currency. Init is called by the parent SkillFillIcon with the button
 * index. It uses the online item list and cash prices in versus mode, and the normal item list and
 * gold prices otherwise. Update raises fillAmount by 0.2 per second and plays the scale tween once
 * when the fill is full. OnClick spends one stocked item if there is one, otherwise ConsumeCost
 * charges the price or opens a purchase popup routed through AndroidManager.
 */
using UnityEngine;

public class SkillBtnFillUpdate : MonoBehaviour
{
    /// <summary>
    /// Cooldown fill sprite; the skill can be used only after its fillAmount has reached 1.
    /// </summary>
    public UISprite _mySpr;
    private Transform _myTrans;
    private TweenScale _tweenSc;

    private int skillIndex;
    private int qty;
    private UILabel _lbQty;
    private UILabel _cost;
    private UISprite _icon;

    private SkillFillIcon _skillFill;

    private GameObject _popupBtn;

    /// <summary>
    /// Becomes true once the fill reaches 1 and the tween has played; OnClick ignores clicks until
    /// then.
    /// </summary>
    private bool isFillEnd;

    void Awake()
    {
        _myTrans = GetComponent<Transform>();
        _lbQty = _myTrans.FindChild("qtybg").FindChild("qty").GetComponent<UILabel>();
        _cost = _myTrans.FindChild("cost").GetComponent<UILabel>();
        _icon = _myTrans.FindChild("icon").GetComponent<UISprite>();
        _skillFill = _myTrans.parent.GetComponent<SkillFillIcon>();

        _tweenSc = _mySpr.gameObject.GetComponent<TweenScale>();
    }

    void OnEnable()
    {
        // Registers this button with AndroidManager while it is enabled; OnDisable clears the
        // reference.
        AndroidManager.Instance.skillBtn = this;
    }

    void OnDisable()
    {
        AndroidManager.Instance.skillBtn = null;
    }

    public void Init(int idx)
    {
        // idx picks both the item stock slot and the cost entry, and ActiveSkill maps indexes 0 to
        // 2 onto the three skills.
        skillIndex = idx;

        if(DataManager.Instance.gameMode == GameMode.VsGame)
        {
            qty = DataManager.Instance.myData.OnlineitemList[skillIndex];
            _cost.text = "" + DataManager.Instance.costData.list[skillIndex].item_cost_online;
            _icon.spriteName = "icon_1";
        }
        else
        {
            qty = DataManager.Instance.myData.itemList[skillIndex];
            _cost.text = "" + DataManager.Instance.costData.list[skillIndex].item_cost;
            _icon.spriteName = "icon_0";
        }

        // Stocks of 10 or more are shown as "+9".
        if(qty >= 10)
        {
            _lbQty.text = "+9";
        }
        else
        {
            _lbQty.text = "" + qty;
        }
    }

    void Update()
    {
        // At 0.2 per second an empty fill takes five seconds. isFillEnd is cleared while filling,
        // so resetting the fill blocks clicks again.
        if(_mySpr.fillAmount < 1.0f)
        {
            _mySpr.fillAmount += 0.2f * Time.deltaTime;

            isFillEnd = false;
        }
        else
        {
            // The flag restarts the tween once per completed fill, not on every frame.
            if(!isFillEnd)
            {
                isFillEnd = true;
                _tweenSc.ResetToBeginning();
                _tweenSc.PlayForward();
            }
        }
    }

    void OnClick()
    {
        // Clicks do nothing until the fill is complete, or while the game is in INIT, READY or
        // END.
        if(!isFillEnd || GameManager.Instance.gameState == GameManager.GameState.INIT || GameManager.Instance.gameState == GameManager.GameState.READY ||
        GameManager.Instance.gameState == GameManager.GameState.END)
        {
            return;
        }

        if(DataManager.Instance.gameMode == GameMode.VsGame)
        {
            // With no stock, the count is clamped to 0 and the skill has to be bought through
            // ConsumeCost; otherwise one item is spent and the skill fires at once.
            if(DataManager.Instance.myData.OnlineitemList[skillIndex] <= 0)
            {
                DataManager.Instance.myData.OnlineitemList[skillIndex] = 0;

                qty = DataManager.Instance.myData.OnlineitemList[skillIndex];

                if(qty >= 10)
                {
                    _lbQty.text = "+9";
                }
                else
                {
                    _lbQty.text = "" + qty;
                }

                ConsumeCost();
            }
            else
            {
    			DataManager.Instance.myData.OnlineitemList[skillIndex]--;

    		    qty = DataManager.Instance.myData.OnlineitemList[skillIndex];

    			if(qty >= 10)
    			{
    				_lbQty.text = "+9";
    			}
    			else
    			{
    				_lbQty.text = "" + qty;
    			}

    			ActiveSkill();
            }

        }
        else
        {
            if(DataManager.Instance.myData.itemList[skillIndex] <= 0)
            {
                DataManager.Instance.myData.itemList[skillIndex] = 0;

                qty = DataManager.Instance.myData.itemList[skillIndex];

                if(qty >= 10)
                {
                    _lbQty.text = "+9";
                }
                else
                {
                    _lbQty.text = "" + qty;
                }

                ConsumeCost();
            }
            else
            {
    			DataManager.Instance.myData.itemList[skillIndex]--;

    		    qty = DataManager.Instance.myData.itemList[skillIndex];

    			if(qty >= 10)
    			{
    				_lbQty.text = "+9";
    			}
    			else
    			{
    				_lbQty.text = "" + qty;
    			}

    			ActiveSkill();
            }
        }        
    }

    void SkillItemQty()
    {
    }

    /// <summary>
    /// Versus mode pays in cash and other modes pay in gold, using the indexed cost entry. If the
    /// player can afford it, the price is deducted and the skill fires; if not, a yes/no purchase
    /// popup opens. The cost label is refreshed in either case.
    /// </summary>
    void ConsumeCost()
    {
        if(DataManager.Instance.gameMode == GameMode.VsGame)
        {
            if(DataManager.Instance.myData.cash >= DataManager.Instance.costData.list[skillIndex].item_cost_online)
            {
                DataManager.Instance.myData.cash -= DataManager.Instance.costData.list[skillIndex].item_cost_online;

                ActiveSkill();
            }

            else
            {
                //popup Btn
                _popupBtn = LobbyBase.LoadPanel("Popup");
                _popupBtn.GetComponent<Popup>().popupState = PopupState.YesNo;
                _popupBtn.GetComponent<Popup>().SetMessageLabel(DataManager.Instance.GetTextData(107), string.Empty);                        

                //android market call
                _popupBtn.GetComponent<Popup>().okBtn.GetComponent<UIButton>().onClick.Add (new EventDelegate(this, "GoToAndroidPurchaseCash"));
                _popupBtn.GetComponent<Popup>().noBtn.GetComponent<UIButton>().onClick.Add(new EventDelegate(this, "Exit"));
            }                        
        }
        else
        {
            if(DataManager.Instance.myData.gold >= DataManager.Instance.costData.list[skillIndex].item_cost)
            {
                DataManager.Instance.myData.gold -= DataManager.Instance.costData.list[skillIndex].item_cost;
                ActiveSkill();
            }

            else
            {
                // A gold shortfall pauses the game by setting timeScale to 0; Exit, GoldUpdate and
                // CashUpdate set it back to 1.
                Time.timeScale = 0f;

                //popup Btn
                _popupBtn = LobbyBase.LoadPanel("Popup");
                _popupBtn.GetComponent<Popup>().popupState = PopupState.YesNo;
                _popupBtn.GetComponent<Popup>().SetMessageLabel(DataManager.Instance.GetTextData(106), string.Empty);                        

                //android market call
                _popupBtn.GetComponent<Popup>().okBtn.GetComponent<UIButton>().onClick.Add (new EventDelegate(this, "GoToAndroidPurchaseGold"));
                _popupBtn.GetComponent<Popup>().noBtn.GetComponent<UIButton>().onClick.Add(new EventDelegate(this, "Exit"));
            }
        }       

        _skillFill.CostUpdate();        
    }

    /// <summary>
    /// Handler for the popup's no button: closes the popup and restores normal time.
    /// </summary>
    public void Exit()
    {
        if(_popupBtn != null)
        {
            Object.Destroy(_popupBtn);
        }

        Time.timeScale = 1f;
    }

    /// <summary>
    /// Handler for the yes button: closes the popup and hands the gold purchase to AndroidManager.
    /// </summary>
    void GoToAndroidPurchaseGold()
    {
        if(_popupBtn != null)
        {
            Object.Destroy(_popupBtn);
        }

        AndroidManager.Instance.PurcharseGoldSkill();
    }

    void GoToAndroidPurchaseCash()
    {
        if(_popupBtn != null)
        {
            Object.Destroy(_popupBtn);
        }

        AndroidManager.Instance.PurcharseCashSkill();
    }

    /// <summary>
    /// Adds 10000 gold, saves, restores normal time and refreshes the cost label.
    /// </summary>
    public void GoldUpdate()
    {
        if(_popupBtn != null)
        {
            Object.Destroy(_popupBtn);
        }

        DataManager.Instance.myData.gold += 10000;
        DataManager.Instance.DataSave();
        Time.timeScale = 1f;

        _skillFill.CostUpdate();
    }

    /// <summary>
    /// Works like GoldUpdate but adds 100 cash.
    /// </summary>
    public void CashUpdate()
    {
        if(_popupBtn != null)
        {
            Object.Destroy(_popupBtn);
        }

        DataManager.Instance.myData.cash += 100;
        DataManager.Instance.DataSave();
        Time.timeScale = 1f;

        _skillFill.CostUpdate();
    }

    /// <summary>
    /// Fires skill 1, 2 or 3 for index 0, 1 or 2, then saves so the changed stock or currency
    /// persists. Any other index only saves.
    /// </summary>
    void ActiveSkill()
    {
        switch(skillIndex)
        {
            case 0 : SkillManager.Instance.BtnSkill1(); break;
            case 1 : SkillManager.Instance.BtnSkill2(); break;
            case 2 : SkillManager.Instance.BtnSkill3(); break;
        }

        DataManager.Instance.DataSave();
    }

}
