/*
 * A single shop slot for one item. Init(idx) fills its sprite, price, currency icon and owned
 * count from the current game mode: VsGame uses cash, online prices and OnlineitemList, and any
 * other mode uses gold, item_cost and itemList. OnClick shows the item's description in the parent
 * ItemPanel, then opens a Yes/No popup. Its OK button calls consume when the balance covers the
 * price and GoToShop when it does not. consume takes the price, adds one to the count, saves and
 * refreshes the label.
 */
using UnityEngine;

public class Item : MonoBehaviour {

	/// <summary>
	/// Holds the most recently opened popup; consume and GoToShop each destroy it before they act.
	/// </summary>
	GameObject _popupBtn;
	public int itemIndex;
	public int itemQt;
	
	Transform _myTrans;
	UILabel _lbQuantity;
	UISprite _itemSpr;
	ItemPanel _itemPanel;
	UISprite _icon;
	UILabel _cost;
	
	LobbyEvent _lobbyEvent;


	// Use this for initialization
	void Awake () {

		_myTrans		= gameObject.GetComponent<Transform>();
		_lbQuantity		= _myTrans.FindChild("lbQuantity").GetComponent<UILabel>();
		_itemSpr		= _myTrans.GetComponent<UISprite>();
		// The slot must sit directly under the object carrying ItemPanel, since the panel is read
		// from the parent.
		_itemPanel		= _myTrans.parent.GetComponent<ItemPanel>();
		_icon		= _myTrans.FindChild("icon").GetComponent<UISprite>();
		_cost		= _myTrans.FindChild("cost").GetComponent<UILabel>();
	
		_lbQuantity.gameObject.SetActive (true);
		

		// The lobby event handler is looked up by object name, so the scene needs an object called
		// exactly "LobbyEvent".
		_lobbyEvent = GameObject.Find("LobbyEvent").GetComponent<LobbyEvent>();
	}

	public void Init(int idx){

		itemIndex = idx;
		
		// Sprite names are one-based, so index 0 shows "item1".
		_itemSpr.spriteName = "item" + (itemIndex+1);
		
		if(DataManager.Instance.gameMode == GameMode.VsGame){
			// "#,###" groups thousands, for example 12500 shows as "12,500", and a cost of 0
			// formats as an empty string.
			_cost.text = string.Format("{0:#,###}",DataManager.Instance.costData.list[itemIndex].item_cost_online);
			_icon.spriteName = "icon_1";
		}else{
			_cost.text = string.Format("{0:#,###}",DataManager.Instance.costData.list[itemIndex].item_cost);
			_icon.spriteName = "icon_0";
		}
		ItemQuantityUpdate();
	}
	
	public void OnClick(){
		
		// Description text ids start at 99, so index 2 reads entry 101, and the panel then shows
		// sprite "item3".
		string txt = DataManager.Instance.GetTextData(99 + itemIndex);
		
		// The panel keeps this description for 10 seconds before going back to its default
		// caption.
		_itemPanel.SetDescription(txt, itemIndex+1);
		
		if(DataManager.Instance.gameMode == GameMode.VsGame){
			OnlineItemClick();
		}else{
			ItemClick();
		}
	}

	void ItemClick(){
		
		// The test is >=, so a balance exactly equal to the price can still buy.
		if(DataManager.Instance.myData.gold >= DataManager.Instance.costData.list[itemIndex].item_cost){
			
			_popupBtn = LobbyBase.LoadPanel("Popup");
			_popupBtn.GetComponent<Popup>().popupState = PopupState.YesNo;
			_popupBtn.GetComponent<Popup>().SetMessageLabel (DataManager.Instance.GetTextData (7), string.Format("{0:#,###}",DataManager.Instance.costData.list[itemIndex].item_cost) + " " + DataManager.Instance.GetTextData(64));
			// The OK handler is bound by method name, so renaming consume or GoToShop requires
			// changing these strings too.
			_popupBtn.GetComponent<Popup>().okBtn.GetComponent<UIButton>().onClick.Add(new EventDelegate(this, "consume"));
			
		} else {
			_popupBtn = LobbyBase.LoadPanel("Popup");
			_popupBtn.GetComponent<Popup>().popupState = PopupState.YesNo;
			_popupBtn.GetComponent<Popup>().SetMessageLabel (DataManager.Instance.GetTextData (4), "");
			_popupBtn.GetComponent<Popup>().okBtn.GetComponent<UIButton>().onClick.Add(new EventDelegate(this, "GoToShop"));
		}
	}
	
	void OnlineItemClick(){
		
		if(DataManager.Instance.myData.cash >= DataManager.Instance.costData.list[itemIndex].item_cost_online){
			_popupBtn = LobbyBase.LoadPanel("Popup");
			_popupBtn.GetComponent<Popup>().popupState = PopupState.YesNo;
			_popupBtn.GetComponent<Popup>().SetMessageLabel (string.Format("{0:#,###}",DataManager.Instance.costData.list[itemIndex].item_cost_online) + " " + DataManager.Instance.GetTextData(65), "");
			_popupBtn.GetComponent<Popup>().okBtn.GetComponent<UIButton>().onClick.Add(new EventDelegate(this, "consume"));
			
		} else {
			_popupBtn = LobbyBase.LoadPanel("Popup");
			_popupBtn.GetComponent<Popup>().popupState = PopupState.YesNo;
			_popupBtn.GetComponent<Popup>().SetMessageLabel (DataManager.Instance.GetTextData (5), "");
			_popupBtn.GetComponent<Popup>().okBtn.GetComponent<UIButton>().onClick.Add(new EventDelegate(this, "GoToShop"));
		}
	}
	
	void GoToShop(){
		if(_popupBtn != null){
			Destroy(_popupBtn);
		}
		if(DataManager.Instance.gameMode == GameMode.VsGame){
			_lobbyEvent.GoToCashShop();
			
		}else{
			_lobbyEvent.GoToGoldShop();
		}
	}
	
	/// <summary>
	/// Nothing is checked here; the balance test ran when the popup opened, and this only runs from
	/// the OK button wired at that point.
	/// </summary>
	public void consume(){
		
		if(_popupBtn != null){
			Destroy(_popupBtn);
		}
		
		if(DataManager.Instance.gameMode == GameMode.VsGame){
			SystemManager.Instance.PlaySfx(Sfx.UI_cash,0.2f,1);
			
			DataManager.Instance.myData.cash -= DataManager.Instance.costData.list[itemIndex].item_cost_online;
			DataManager.Instance.myData.OnlineitemList[itemIndex]++;
			
			// Writes the new balance and count, then calls Load before the label is refreshed
			// below.
			DataManager.Instance.DataSave();
			DataManager.Instance.Load();
			
		}else{
			SystemManager.Instance.PlaySfx(Sfx.UI_cash,0.2f,1);
			
			DataManager.Instance.myData.gold -= DataManager.Instance.costData.list[itemIndex].item_cost;
			DataManager.Instance.myData.itemList[itemIndex]++;
			
			DataManager.Instance.DataSave();
			DataManager.Instance.Load();
		}
		
		ItemQuantityUpdate();
	}
	
	/// <summary>
	/// itemQt and the label both take the count for the current mode, so switching mode and calling
	/// Init shows the other list.
	/// </summary>
	void ItemQuantityUpdate (){
		if(DataManager.Instance.gameMode == GameMode.VsGame){
			itemQt = DataManager.Instance.myData.OnlineitemList[itemIndex];
			_lbQuantity.text = "" + DataManager.Instance.myData.OnlineitemList[itemIndex];
			
		}else{
			itemQt = DataManager.Instance.myData.itemList[itemIndex];
			_lbQuantity.text = "" + DataManager.Instance.myData.itemList[itemIndex];
		}
		
		Debug.Log("ItemBuy Item_" + itemIndex);
	}
}
