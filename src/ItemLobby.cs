/*
 * Shows the item page. Enter restores the common, item and map info panels, refreshes the item
 * panel through ItemInit and has the map info panel show the player. It also advances the tutorial
 * at steps 6 and 24. In VsGame mode the rank Fatique panel is shown too, and Leave parks it under
 * the same test.
 */
using UnityEngine;

public class ItemLobby : LobbyBase {
	GameObject _itemPanel;
	ItemPanel _itemPanelScript;
	Vector3 _itemPanelPos;
	
	public override void Init(){
		_itemPanel = LoadPanel("ItemPanel");
		// Cached once, so each Enter can call ItemInit without another lookup.
		_itemPanelScript = _itemPanel.GetComponent<ItemPanel>();
		
		_itemPanelPos = _itemPanel.transform.localPosition;
		_itemPanel.transform.localPosition = new Vector3(2000, 0, 0);
	}
	
	public override void Enter(){
		Debug.Log("Item Lobby Enter!!!");
		ShowTutorial();
		
		_commonPanel.transform.localPosition = _commonPanelPos;
		
		_itemPanel.transform.localPosition = _itemPanelPos;
		_mapInfoPanel.transform.localPosition = _mapInfoPanelPos;
		
		_menu_bg.SetActive(true);
		_bgPanel.GetComponent<BgPanel>().MenuBgChange(false);
		
		_itemPanelScript.ItemInit();
		
		_mapInfoPanelScrip.ShowPlayer();
		
		if(DataManager.Instance.gameMode == GameMode.VsGame){
			_rankFatiquePanel.transform.localPosition = _rankFatiquePos;
		}
	}
	
	public override void Leave(){
		_commonPanel.transform.localPosition = new Vector3(2000, 0, 0);
		
		_itemPanel.transform.localPosition = new Vector3(2000, 0, 0);
		_mapInfoPanel.transform.localPosition = new Vector3(2000, 0, 0);
		
		if(DataManager.Instance.gameMode == GameMode.VsGame){
			_rankFatiquePanel.transform.localPosition = new Vector3(2000, 0, 0);
		}
	}
	
	public override void Update(){
	}
	
	//!@# 튜토리얼 컨트롤
	void ShowTutorial(){
		int tutoIndex = TutorialManager.Instance.TutoCount;
		
		// Steps 6 and 24 are handled alike: the current step is marked complete, then the counter
		// is advanced.
		switch(tutoIndex){
		case 6 : 
			TutorialManager.Instance.TutoComplate(tutoIndex);
			TutorialManager.Instance.SetTutoCount();
		break;
		
		case 24 : 
			TutorialManager.Instance.TutoComplate(tutoIndex);
			TutorialManager.Instance.SetTutoCount();
		break;
		
		}
	}
}
