/*
 * Shows the gacha page and drives its card-pick display by polling LobbyEvent.pickCard in Update.
 * A positive value shows the CardPick child at one of three slots and starts its move once per
 * pick; zero or below hides it. Enter also advances the tutorial at step 10. Leave parks the panel
 * and resets pickCard to 0.
 */
using UnityEngine;

public class GachaLobby : LobbyBase {
	LobbyEvent _lobbyEvent;
	GameObject _gachaPanel;
	GameObject _cardPick;
	Vector3 _gachaPanelPos;
	
	bool _isCardPick;
	
	Vector3[] _cardPos = new Vector3[3];
	
	public override void Init(){
		_lobbyEvent = GameObject.Find("LobbyEvent").GetComponent<LobbyEvent>();
		
		_gachaPanel = LoadPanel("GachaPanel");
		_cardPick= _gachaPanel.transform.FindChild("CardPick").gameObject;
		_cardPick.SetActive(false);
		
		// Slot positions are x -240, 0 and 240, chosen in Update by pickCard 1, 2 and 3.
		for(int i = 0; i < 3 ; i++){
			_cardPos[i] = new Vector3(i*240 - 240, 0, 0);
		}
		
		_gachaPanelPos = _gachaPanel.transform.localPosition;
		_gachaPanel.transform.localPosition = new Vector3(2000, 0, 0);
	}
	
	public override void Enter(){
		Debug.Log("Gacha Lobby Enter!!!");
		ShowTutorial();
		
		_gachaPanel.transform.localPosition = _gachaPanelPos;
		
		_commonPanel.transform.localPosition = _commonPanelPos;
		_menuPanel.transform.localPosition = _menuPanelPos;
		
		_bgPanel.GetComponent<BgPanel>().MenuBgChange(false);
		_menu_bg.SetActive(true);
		
		_cardPick.SetActive(false);
	}
	
	/// <summary>
	/// Only the gacha panel is parked here; the common and menu panels stay where they are.
	/// </summary>
	public override void Leave(){
		_gachaPanel.transform.localPosition = new Vector3(2000, 0, 0);
		
		_cardPick.SetActive(false);
		_lobbyEvent.pickCard =0;
	}
	
	public override void Update(){
		if(_lobbyEvent.pickCard > 0){
			_cardPick.SetActive(true);
			
			_cardPick.GetComponent<CardPick>().SetCardInfo();
			// SetCardInfo runs on every frame a pick is active. Placement and CardMove happen only
			// on the first such frame, guarded by _isCardPick until pickCard drops back.
			if(!_isCardPick){
				_isCardPick = true;
				_cardPick.transform.localPosition = _cardPos[_lobbyEvent.pickCard-1];
				_cardPick.GetComponent<CardPick>().CardMove(_cardPos[_lobbyEvent.pickCard-1]);
			}
		}else{
			_isCardPick = false;
			_cardPick.SetActive(false);
		}
	}
	
	//!@# 튜토리얼 컨트롤
	void ShowTutorial(){
		int tutoIndex = TutorialManager.Instance.TutoCount;
		Debug.Log("tutoIndex" + tutoIndex);
		
		switch(tutoIndex){
		case 10 : 
			TutorialManager.Instance.TutoComplate(tutoIndex);
			TutorialManager.Instance.SetTutoCount();
		break;
		}
	}
}
