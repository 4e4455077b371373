/*
 * Builds the Fatique shop page. Init loads FatiquePanel, stores its position, parks it at x 2000
 * and adds five FatiqueItem entries under it. Enter restores the panel with the shared common and
 * menu panels, shows _menu_bg and switches the menu background. Leave parks all three panels
 * again.
 */
using UnityEngine;

public class FatiqueLobby : LobbyBase {
	GameObject _fatiauePanel;
	Vector3 _fatiauePanelPos;
	
	public override void Init(){
		_fatiauePanel = LoadPanel("FatiquePanel");
	
		_fatiauePanelPos = _fatiauePanel.transform.localPosition;
		_fatiauePanel.transform.localPosition = new Vector3(2000, 0, 0);
		
		// Items are placed at x -294, -147, 0, 147 and 294, one step of 147 on either side of
		// centre.
		for(int i = 0; i < 5 ; ++i){
			GameObject _item = LoadPanel("ShopItemInfo");
			_item.transform.parent = _fatiauePanel.transform;
			_item.transform.localPosition = new Vector3((i-2) * 147, 20, 0);
			
			ShopItemInfo sii =_item.GetComponent<ShopItemInfo>();
			sii.Index = i;
			
			// Only slot 0 is an in-app purchase; slots 1 to 4 are bought with cash, and all five
			// are FatiqueItem entries.
			if(i == 0){
				sii.purchasetype = ShopItemInfo.PurchaseType.Inapp;
				sii.shopType = ShopItemInfo.ShopType.FatiqueItem;
			}
			else{
				sii.purchasetype = ShopItemInfo.PurchaseType.Cash;
				sii.shopType = ShopItemInfo.ShopType.FatiqueItem;
			}
		}
	}
	
	public override void Enter(){
		Debug.Log("Fatique Lobby Enter!!!");
		_fatiauePanel.transform.localPosition = _fatiauePanelPos;
		
		_commonPanel.transform.localPosition = _commonPanelPos;
		_menuPanel.transform.localPosition = _menuPanelPos;
		
		_menu_bg.SetActive(true);
		_bgPanel.GetComponent<BgPanel>().MenuBgChange(false);
	}
	
	public override void Leave(){
		_fatiauePanel.transform.localPosition = new Vector3(2000, 0, 0);
		
		_commonPanel.transform.localPosition = new Vector3(2000, 0, 0);
		_menuPanel.transform.localPosition = new Vector3(2000, 0, 0);
	}
	
	public override void Update(){
	}
}
