/*
 * Starts an automatic match against the opponent held in rankData. SetAutoMatchInfo decides
 * whether that opponent may be challenged, using a one-hour cooldown since the last recorded
 * challenge. OnClick then checks for an opponent, a ready team and fatique[1], and shows a
 * matching popup. After five seconds ResultSearch either enters the versus lobby or offers a new
 * search, depending on that cooldown result.
 */
using UnityEngine;
using System.Collections;

public class AutoMatchBtn : MonoBehaviour {
	
	const double CHALLENGER_TIME = 3600d;
	
	Transform _myTrans;
	
	LobbyEvent _lobbyEvent;
	
	GameObject _popupBtn;
	
	RankData rankData;
	
	UILabel _lbBtn;
	
	System.DateTime baseDate;
	Timer challengerTimer;
	
	bool isChallenger;
	bool isReset;
	
	void Awake () {
		_myTrans = gameObject.transform;
		
		_lobbyEvent = GameObject.Find("LobbyEvent").GetComponent<LobbyEvent>();	
		
		_lbBtn = _myTrans.FindChild("lbBtn").GetComponent<UILabel>();
		
		// Placeholder whose account is left at its default, so a click before SetAutoMatchInfo
		// takes the no-opponent popup path.
		rankData = new RankData();
		rankData.CharID = new int[3];
		rankData.CharLv = new int[3];
		
	}
	void Start(){
		_lbBtn.text = DataManager.Instance.GetTextData(24);
	}
			
	double CalculateTime(){
		return (System.DateTime.Now - baseDate).TotalSeconds;		
	}
	
	public void SetAutoMatchInfo(RankData _rankData){
		rankData = _rankData;
		
		baseDate = new System.DateTime(2014, 1, 1, 0, 0, 0);
		
		challengerTimer = new Timer();
		
		isChallenger = false;
		
		if(DataManager.Instance.CheckChallengeUser(rankData.account)){
			int challengeTime = DataManager.Instance.ChallengeUser(rankData.account);
			
			// Both values are counted in seconds from the same fixed base date; for example,
			// stored 1000 and now 3000 give 2000 seconds elapsed, which is under 3600, so the
			// timer gets the 1600 seconds left and the opponent is not challengeable.
			int challengerTime = (int)CalculateTime() - challengeTime;
			
			if( challengerTime < CHALLENGER_TIME ){				
				challengerTimer.Reset(CHALLENGER_TIME-challengerTime);
				isChallenger = false;
			}
			else{
				isChallenger = true;
			}
		}
		else{
			// An opponent with no recorded challenge can be challenged straight away.
			isChallenger = true;
		}
	}
	
	void OnClick(){
		Debug.Log("Auto Match!!!!!");
		
		// 상대 데이터
		DataManager.Instance.VSModeData = rankData;
		
		if(string.IsNullOrEmpty(rankData.account)){
			_popupBtn = LobbyBase.LoadPanel("Popup");		
			_popupBtn.GetComponent<Popup>().popupState = PopupState.Confirm;	
			_popupBtn.GetComponent<Popup>().SetMessageLabel(DataManager.Instance.GetTextData(28), string.Empty);
			_popupBtn.GetComponent<Popup>().confirmBtn.GetComponent<UIButton>().onClick.Add(new EventDelegate(this,"ConfirmBtn"));
		}
		// Ready btn 체크							
		else if(CharacterReadyCheck()){
			// 초보비 체크
			if(DataManager.Instance.myData.fatique[1] > 0){
				
				_popupBtn = LobbyBase.LoadPanel("VsPopup");	
				_popupBtn.GetComponent<VsPopup>().SetMessageLabel(DataManager.Instance.GetTextData(87), DataManager.Instance.GetTextData(88));
				
				StartCoroutine( ResultSearch() );
			}
			// 초보비 딸림
			else{
				Debug.Log("초보비 부족");
				
				_popupBtn = LobbyBase.LoadPanel("Popup");		
				_popupBtn.GetComponent<Popup>().popupState = PopupState.YesNo;	
				_popupBtn.GetComponent<Popup>().SetMessageLabel(DataManager.Instance.GetTextData(6), string.Empty);
				
				// Value Setting
				_popupBtn.GetComponent<Popup>().okBtn.GetComponent<UIButton>().onClick.Add(new EventDelegate(this,"GoToFatiqueShop"));

			}
		}
		else{			
			
			_popupBtn = LobbyBase.LoadPanel("Popup");		
			_popupBtn.GetComponent<Popup>().popupState = PopupState.Confirm;		
			_popupBtn.GetComponent<Popup>().SetMessageLabel(DataManager.Instance.GetTextData(10), string.Empty);
			_popupBtn.GetComponent<Popup>().confirmBtn.GetComponent<UIButton>().onClick.Add(new EventDelegate(this,"ConfirmBtn"));
			
		}
	}
	
	void GoToFatiqueShop(){
		if(_popupBtn != null)Destroy(_popupBtn);
		DataManager.Instance.GoToFatiqueShop();
	}
	
	IEnumerator ResultSearch(){		
		// The popup shows the searching message for five seconds before the outcome replaces it.
		yield return new WaitForSeconds(5);
		
		if(isChallenger){
			_popupBtn.GetComponent<VsPopup>().SetMessageLabel(DataManager.Instance.GetTextData(87), DataManager.Instance.GetTextData(89));
			StartCoroutine( VsEnter() );
		}
		else{
			_popupBtn.GetComponent<VsPopup>().SetMessageLabel(DataManager.Instance.GetTextData(87), DataManager.Instance.GetTextData(90));
			_popupBtn.GetComponent<VsPopup>().ShowBtn();
		    // Value Setting
			_popupBtn.GetComponent<VsPopup>().confirmBtn.GetComponent<UIButton>().onClick.Add(new EventDelegate(this,"SearchPlayer"));	
		}
	}
	
	IEnumerator VsEnter(){
		
		yield return new WaitForSeconds(0.5f);
		
		if(_popupBtn != null)Destroy(_popupBtn);

		// The opponent is handed to LobbyEvent before LobbyChange switches the lobby state to 8
		// after a further 0.2 seconds.
		_lobbyEvent.tempVsUserData = rankData;
		StartCoroutine( LobbyChange(8) );	
	}
	
	public void SearchPlayer(){
		if(_popupBtn != null)Destroy(_popupBtn);
		
		// Reached from the popup button shown when the opponent is still inside the cooldown, and
		// asks LobbyManager for a new rank setting.
		LobbyManager.Instance.ChallengeRankSetting();
		
		Debug.Log("isChallenger == false");
	}
	
	public void ConfirmBtn(){
		if(_popupBtn != null)Destroy(_popupBtn);
	}
	
	IEnumerator LobbyChange(int lobby){
		yield return new WaitForSeconds(.2f);
		LobbyManager.Instance.LobbyState = lobby;
	}
	bool CharacterReadyCheck(){
		return _lobbyEvent.CharacterReadyCheck();
	}
}
