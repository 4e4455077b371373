/*
 * Builds the gold shop page. Init loads GoldPanel, stores its position, parks it at x 2000 and
 * adds five GoldItem entries, all bought with cash. Enter restores it with the shared common and
 * menu panels and switches the menu background. Unlike the cash and Fatique lobbies, Enter does
 * not activate _menu_bg. Leave parks all three panels.
 */
using UnityEngine;

public class GoldLobby : LobbyBase {
	GameObject _goldPanel;
	Vector3 _goldPanelPos;
	
	public override void Init(){
		_goldPanel = LoadPanel("GoldPanel");
		
		_goldPanelPos = _goldPanel.transform.localPosition;
		_goldPanel.transform.localPosition = new Vector3(2000, 0, 0);
		
		for(int i = 0; i < 5; ++i){
			GameObject _item = LoadPanel("ShopItemInfo");
			_item.transform.parent = _goldPanel.transform;
			_item.transform.localPosition = new Vector3((i-2) * 147, 20, 0);
			
			ShopItemInfo sii =_item.GetComponent<ShopItemInfo>();
			sii.Index = i;
			sii.purchasetype = ShopItemInfo.PurchaseType.Cash;
			sii.shopType = ShopItemInfo.ShopType.GoldItem;
		}
	}
	
	public override void Enter(){
		Debug.Log("Gold Lobby Enter!!!");
		_goldPanel.transform.localPosition = _goldPanelPos;
		
		_commonPanel.transform.localPosition = _commonPanelPos;
		_menuPanel.transform.localPosition = _menuPanelPos;
		
		_bgPanel.GetComponent<BgPanel>().MenuBgChange(false);
	}
	
	public override void Leave(){
		_goldPanel.transform.localPosition = new Vector3(2000, 0, 0);
		
		_commonPanel.transform.localPosition = new Vector3(2000, 0, 0);
		_menuPanel.transform.localPosition = new Vector3(2000, 0, 0);
	}
	
	public override void Update(){
	}
}
