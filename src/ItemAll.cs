/*
 * A bundle button that buys one of every item for a single price, the costData entry at itemIndex.
 * It uses the same Yes/No popup flow as Item, with consume on OK when affordable and the shop
 * otherwise. It also moves the tutorial on at steps 25 and 26. After a purchase it asks the parent
 * ItemPanel to run Init on every slot again, which redraws all the counts.
 */
using UnityEngine;

public class ItemAll : MonoBehaviour {

	GameObject _popupBtn;
	public int itemIndex;

	Transform _myTrans;
	UISprite _itemSpr;
	ItemPanel _itemPanel;
	UISprite _icon;
	UILabel _cost;
	
	LobbyEvent _lobbyEvent;


	// Use this for initialization
	void Awake () {

		_myTrans		= gameObject.GetComponent<Transform>();
		_itemSpr		= _myTrans.GetComponent<UISprite>();
		_itemPanel		= _myTrans.parent.GetComponent<ItemPanel>();
		_icon		= _myTrans.FindChild("icon").GetComponent<UISprite>();
		_cost		= _myTrans.FindChild("cost").GetComponent<UILabel>();

		_lobbyEvent = GameObject.Find("LobbyEvent").GetComponent<LobbyEvent>();
	}

	/// <summary>
	/// Unlike Item.Init, this takes no index, so itemIndex must already be set on the component to
	/// select the bundle's price row and sprite.
	/// </summary>
	public void Init(){
		
		if(DataManager.Instance.gameMode == GameMode.VsGame){
			_cost.text = string.Format("{0:#,###}",DataManager.Instance.costData.list[itemIndex].item_cost_online);
			_icon.spriteName = "icon_1";
		}else{
			_cost.text = string.Format("{0:#,###}",DataManager.Instance.costData.list[itemIndex].item_cost);
			_icon.spriteName = "icon_0";
		}
		_itemSpr.spriteName = "item" + (itemIndex+1);
	}
	
	public void OnClick(){
		
		string txt = DataManager.Instance.GetTextData(99 + itemIndex);
		
		_itemPanel.SetDescription(txt, itemIndex+1);
		
		if(DataManager.Instance.gameMode == GameMode.VsGame){
			OnlineItemClick();
		}else{
			ItemClick();
		}

		// The tutorial step runs only while the saved tutorial count is below secondTuto.
		if(DataManager.Instance.myData.tutoCnt < DataManager.Instance.secondTuto)
		{
			ShowTutorial();
		}
	}
	
	void ItemClick(){
		
		if(DataManager.Instance.myData.gold >= DataManager.Instance.costData.list[itemIndex].item_cost){
			
			_popupBtn = LobbyBase.LoadPanel("Popup");
			_popupBtn.GetComponent<Popup>().popupState = PopupState.YesNo;
			_popupBtn.GetComponent<Popup>().SetMessageLabel (DataManager.Instance.GetTextData (7), string.Format("{0:#,###}",DataManager.Instance.costData.list[itemIndex].item_cost) + " " + DataManager.Instance.GetTextData(64));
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

		// The tutorial moves on before the shop opens, so going to the shop also completes step 25
		// or 26.
		ShowTutorial();
		if(DataManager.Instance.gameMode == GameMode.VsGame){
			_lobbyEvent.GoToCashShop();
			
		}else{
			_lobbyEvent.GoToGoldShop();
		}
	}
	
	public void consume(){
		
		if(_popupBtn != null){
			Destroy(_popupBtn);
		}

		ShowTutorial();

		if(DataManager.Instance.gameMode == GameMode.VsGame){

			DataManager.Instance.myData.cash -= DataManager.Instance.costData.list[itemIndex].item_cost_online;

			// Adds one to each of the ITEM_COUNT counters, and Save and Load run inside the loop
			// once per item. For example, 5 items means 5 saves.
			for (int i = 0; i < DataManager.ITEM_COUNT; i++) {
				DataManager.Instance.myData.OnlineitemList[i]++;
				
				DataManager.Instance.DataSave();
				DataManager.Instance.Load();
			}
			// Here the sound plays after the counts change, while Item plays it before.
			SystemManager.Instance.PlaySfx(Sfx.UI_cash,0.2f,1);
			
			
		}else{

			DataManager.Instance.myData.gold -= DataManager.Instance.costData.list[itemIndex].item_cost;

			for (int i = 0; i < DataManager.ITEM_COUNT; i++) {
				DataManager.Instance.myData.itemList[i]++;
				
				DataManager.Instance.DataSave();
				DataManager.Instance.Load();
			}
			SystemManager.Instance.PlaySfx(Sfx.UI_cash,0.2f,1);
		}
		
		ItemQuantityUpdate();
	}

	/// <summary>
	/// The refresh goes through the panel, which runs Init on every Item and on this bundle, so all
	/// prices and counts are redrawn.
	/// </summary>
	public void ItemQuantityUpdate (){
		_itemPanel.ItemInit();
	}

	/// <summary>
	/// Reads the tutorial manager's current step; only steps 25 and 26 do anything here.
	/// </summary>
	void ShowTutorial(){
		
		int tutoIndex = TutorialManager.Instance.TutoCount;
		
		Debug.Log("tutoIndex" + tutoIndex);

		switch (tutoIndex) {
			
		case 25:

			TutorialManager.Instance.TutoComplate(tutoIndex);
			TutorialManager.Instance.SetTutoCount ();
			break;
			
		// Step 26 also saves the step, which step 25 does not.
		case 26:
			
			TutorialManager.Instance.TutoComplate(tutoIndex);
			TutorialManager.Instance.SetTutoCount ();
			TutorialManager.Instance.SaveTuto ( tutoIndex );

			break;
		}
	}
}
