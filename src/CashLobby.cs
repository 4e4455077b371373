/*
 * Builds the cash shop page. Init loads CashPanel, stores its layout position and parks it at
 * local x 2000. It then adds five shop items sold as in-app CashItem purchases. Enter restores
 * that panel with the shared common and menu panels, and Leave parks all three again.
 */
using UnityEngine;

public class CashLobby : LobbyBase {
	GameObject _cashPanel;
	Vector3 _cashPanelPos;
	
	public override void Init(){
		_cashPanel = LoadPanel("CashPanel");
	
		_cashPanelPos = _cashPanel.transform.localPosition;
		_cashPanel.transform.localPosition = new Vector3(2000, 0, 0);
		
		// The five items sit 147 apart around the centre: i 0 gives x -294, i 2 gives 0 and i 4
		// gives 294.
		for(int i = 0; i < 5 ; ++i){
			GameObject _item = LoadPanel("ShopItemInfo");
			_item.transform.parent = _cashPanel.transform;
			_item.transform.localPosition = new Vector3((i-2) * 147, 20, 0);
			
			ShopItemInfo sii =_item.GetComponent<ShopItemInfo>();
			sii.Index = i;
			sii.purchasetype = ShopItemInfo.PurchaseType.Inapp;
			sii.shopType = ShopItemInfo.ShopType.CashItem;

		}
	}
		
	public override void Enter(){
		Debug.Log("Cash Lobby Enter!!!");
		_cashPanel.transform.localPosition = _cashPanelPos;
		
		_commonPanel.transform.localPosition = _commonPanelPos;
		_menuPanel.transform.localPosition = _menuPanelPos;
		
		_menu_bg.SetActive(true);
		_bgPanel.GetComponent<BgPanel>().MenuBgChange(false);
	}
	
	public override void Leave(){
		_cashPanel.transform.localPosition = new Vector3(2000, 0, 0);
		
		_commonPanel.transform.localPosition = new Vector3(2000, 0, 0);
		_menuPanel.transform.localPosition = new Vector3(2000, 0, 0);
	}
	
	public override void Update(){
	}
}
