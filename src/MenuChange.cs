/*
 * Routes lobby button clicks to lobby-state changes, popups, scene loads and the online ranking
 * fetch. One component sits on each button, and the btn_menu value set in the inspector picks the
 * branch in OnClick. Most branches defer the state change through LobbyChange. The start button
 * checks the team, spends fatigue and runs GoVsScene, which records the opponent and plays the
 * fatigue animation before switching state. _popupBtn holds the most recently opened popup so that
 * Confirm and GoToBuyMap can destroy it.
 */
using UnityEngine;
using System.Collections;

public class MenuChange : MonoBehaviour
{
    /// <summary>
    /// Values are chosen per button in the inspector and OnClick switches on them; Btn_None
    /// together with a null sceneName makes the button do nothing.
    /// </summary>
    public enum BtnMenu
    {
        Btn_None = 0,
        Btn_Main,
        Btn_Gacha,
        Btn_MyInfo,
        Btn_Fatique,
        Btn_Gold,
        Btn_Cash,
        Btn_Rank,
        Btn_Map,
        Btn_Item,
        Btn_Vs,
        Btn_Option,
        Btn_Back,
        Btn_NextScene,
        Btn_PlayerDic,
        Btn_MAX
    }

	private OnlineEnter			_onlineEnter;
	private LobbyEvent			_lobbyEvent;
	private GameObject			_popupBtn;

	/// <summary>
	/// GoVsScene shows this object, and while it is active OnClick ignores further start clicks;
	/// when it is null, the start path skips the animation and its 2.1 s wait.
	/// </summary>
	public GameObject			moveFatique;
	public BtnMenu				btn_menu;
	public string 				sceneName;


	/// <summary>
	/// Both helpers are looked up by object name, so the scene must contain objects named
	/// LobbyEvent and OnlineEnter or these lines throw.
	/// </summary>
	void Awake() {
		_lobbyEvent = GameObject.Find("LobbyEvent").GetComponent<LobbyEvent>();
		_onlineEnter = GameObject.Find("OnlineEnter").GetComponent<OnlineEnter>();
	}

	public void OnClick() {
		// Clicks are dropped while an object named Popup(Clone) exists or _lobbyEvent.pickCard is
		// non-zero, so menus cannot stack on an open popup.
		if(GameObject.Find("Popup(Clone)")!=null || _lobbyEvent.pickCard!=0)
			return;

		if(btn_menu==BtnMenu.Btn_None && sceneName==null)
			return;
		Debug.Log(btn_menu);
		switch(btn_menu)
		{
		case BtnMenu.Btn_Main :	// 메인으로 가기
			StartCoroutine(LobbyChange((int)LobbyFlow.Play));
			break;
		case BtnMenu.Btn_Gacha :	// 가차를 누르면
			StartCoroutine(LobbyChange(1));
			break;
		case BtnMenu.Btn_MyInfo :	// 마이인포를 누르면
			StartCoroutine(LobbyChange(2));
			break;
		case BtnMenu.Btn_Fatique :	// 피로도를 누르면
			StartCoroutine(LobbyChange(3));
			break;
		case BtnMenu.Btn_Gold :	// 골드를 누르면
			StartCoroutine(LobbyChange(4));
			break;
		case BtnMenu.Btn_Cash :	// 캐쉬를 누르면
			StartCoroutine(LobbyChange(5));
			break;
		case BtnMenu.Btn_Rank :	// 랭킹을 누르면
			DataManager.Instance.gameMode = GameMode.VsGame;
			// RankOnline starts the fetch only when IsOnline is false, and OnlineModeEnter sets it
			// to true, so repeated taps during the fetch start no second request chain.
			RankOnline();			// server에서 받아옴
			break;
		case BtnMenu.Btn_Map :	// 1인용을 누르면
			DataManager.Instance.gameMode = GameMode.SingleGame;
			StartCoroutine(LobbyChange(7));
			break;
		case BtnMenu.Btn_Item :	// 아이템선택으로 가는 버튼
			// When MapConditionCheck passes for the selected map, a yes/no popup offers GoToBuyMap
			// instead of moving on to state 8.
			if(DataManager.Instance.MapConditionCheck(DataManager.Instance.SelectMapIndex)) {
				_popupBtn = LobbyBase.LoadPanel("Popup");
				_popupBtn.GetComponent<Popup>().popupState = PopupState.YesNo;
				_popupBtn.GetComponent<Popup>().SetMessageLabel(DataManager.Instance.GetTextData(104), string.Empty);
				// NGUI's EventDelegate binds by method name, so renaming GoToBuyMap, GoToTitle or
				// Confirm breaks these buttons without a compile error.
				_popupBtn.GetComponent<Popup>().okBtn.GetComponent<UIButton>().onClick.Add(new EventDelegate(this, "GoToBuyMap"));
			}
			else
				StartCoroutine(LobbyChange(8));
				
			break;
		case BtnMenu.Btn_Vs :	// 게임 start버튼
			// The scene name is stored before any check, so it is set even when the team check or
			// the fatigue spend fails.
			SceneManager.Instance.sceneName = sceneName;
			// 우선 출전 카드가 세장인지 체크하자. 다른 조건은 게임에 진입했을때 체크하도록 하자.
			if(CharacterReadyCheck()) {
				if(moveFatique!=null) {
					// An active moveFatique means the start animation is already running, and
					// returning here prevents a second fatigue spend.
					if(moveFatique.activeInHierarchy) {
						return;
					}
					// Versus games spend through ConsumeFatique2 and other modes through
					// ConsumeFatique; GoVsScene runs only when the spend returns true.
					if(DataManager.Instance.gameMode == GameMode.VsGame) {
						if(DataManager.Instance.ConsumeFatique2())
							StartCoroutine(GoVsScene());
					}
					else {
						if(DataManager.Instance.ConsumeFatique())
							StartCoroutine(GoVsScene());
					}
				}
				else {
					if(DataManager.Instance.gameMode == GameMode.VsGame) {
						if(DataManager.Instance.ConsumeFatique2())
							StartCoroutine(GoVsScene());
					}
					else {
						if(DataManager.Instance.ConsumeFatique())
							StartCoroutine(GoVsScene());
					}
				}
			}
			else {
				// When the team is not ready, a confirm popup shows text 10 and Confirm closes it.
				_popupBtn = LobbyBase.LoadPanel("Popup");
				_popupBtn.GetComponent<Popup>().popupState = PopupState.Confirm;
				_popupBtn.GetComponent<Popup>().SetMessageLabel(DataManager.Instance.GetTextData(10), string.Empty);
				_popupBtn.GetComponent<Popup>().confirmBtn.GetComponent<UIButton>().onClick.Add(new EventDelegate(this, "Confirm"));
			}
			break;
		case BtnMenu.Btn_Back :	// 뒤로가기
			// In the World state, the player is asked before returning to the title; No only
			// closes the popup.
			if(LobbyManager.Instance.LobbyState == LobbyState.World) {
				_popupBtn = LobbyBase.LoadPanel("Popup");
				_popupBtn.GetComponent<Popup>().popupState = PopupState.YesNo;
				_popupBtn.GetComponent<Popup>().SetMessageLabel(DataManager.Instance.GetTextData(9), string.Empty);
				_popupBtn.GetComponent<Popup>().okBtn.GetComponent<UIButton>().onClick.Add(new EventDelegate(this, "GoToTitle"));
				_popupBtn.GetComponent<Popup>().noBtn.GetComponent<UIButton>().onClick.Add(new EventDelegate(this, "Confirm"));
			}
			// Coming back from state 8, versus mode returns to state 6 and other modes to state 7;
			// every other state goes to LobbyFlow.Play.
			if(LobbyManager.Instance.LobbyState == 8) {	// 여기에선 맵 선택에서 온 경우 맵 선택으로 돌아감.
				if(DataManager.Instance.gameMode == GameMode.VsGame) {
					StartCoroutine(LobbyChange(6));
				}
				else {
					StartCoroutine(LobbyChange(7));
				}
			}
			else
				StartCoroutine(LobbyChange((int)LobbyFlow.Play));
			break;
		case BtnMenu.Btn_Option :
			_popupBtn = LobbyBase.LoadPanel("Popup");
			_popupBtn.GetComponent<Popup>().popupState = PopupState.MenuOption;
			_popupBtn.GetComponent<Popup>().SetMessageLabel(string.Empty, string.Empty);
			_popupBtn.GetComponent<Popup>().confirmBtn.GetComponent<UIButton>().onClick.Add(new EventDelegate(this, "Confirm"));
			break;
		case BtnMenu.Btn_NextScene :
			SceneManager.Instance.sceneName = sceneName;
			// The Loading scene is loaded rather than sceneName itself; the target travels through
			// SceneManager.Instance.sceneName.
			Application.LoadLevelAsync("Loading");
			break;
		case BtnMenu.Btn_PlayerDic :
			StartCoroutine(LobbyChange(12));
			break;
		}
	}

	/// <summary>
	/// This coroutine finishes the start button. In versus mode it stores the opponent's account
	/// with the current CalculateTime value and saves the list. When moveFatique exists, it shows
	/// the object and waits 2.1 s before playing the sounds and setting state 9.
	/// </summary>
	public IEnumerator GoVsScene() {
		// 버튼 누르면 팝업창 띄우도록
		if(moveFatique!=null) {
			if(DataManager.Instance.gameMode == GameMode.VsGame) {
				// Any existing entry for the account is removed before the add, so the account is
				// stored with the newest time.
				if(DataManager.Instance.CheckChallengeUser(_lobbyEvent.tempVsUserData.account))
					DataManager.Instance.RemoveChallengeUser(_lobbyEvent.tempVsUserData.account);
				DataManager.Instance.AddChallengeUser(_lobbyEvent.tempVsUserData.account, (int)DataManager.Instance.CalculateTime());
				DataManager.Instance.ChallengerUserSave();
				moveFatique.SetActive(true);
				SystemManager.Instance.PlaySfx(14, 0.1f, 1);
				moveFatique.GetComponent<TweenPosition>().from = new Vector3(192f, 155f, 0f);
			}
			else {
				moveFatique.SetActive(true);
				SystemManager.Instance.PlaySfx(14, 0.1f, 1);
				moveFatique.GetComponent<TweenPosition>().from = new Vector3(-272f, 215f, 0f);
			}
			yield return new WaitForSeconds(2.0f+0.1f);
			SystemManager.Instance.PlaySfx(2, 0f, 1);
			SystemManager.Instance.PlaySfx(17, 0.5f, 1);
			LobbyManager.Instance.LobbyState = 9;
		}
		else {
			if(DataManager.Instance.gameMode == GameMode.VsGame) {
				if(DataManager.Instance.CheckChallengeUser(_lobbyEvent.tempVsUserData.account))
					DataManager.Instance.RemoveChallengeUser(_lobbyEvent.tempVsUserData.account);
				DataManager.Instance.AddChallengeUser(_lobbyEvent.tempVsUserData.account, (int)DataManager.Instance.CalculateTime());
				DataManager.Instance.ChallengerUserSave();
			}
			Debug.Log("moveFatique == null");
			SystemManager.Instance.PlaySfx(2, 0f, 1);
			SystemManager.Instance.PlaySfx(17, 0.5f, 1);
			LobbyManager.Instance.LobbyState = 9;
		}
	}

	/// <summary>
	/// The coroutine waits 0.2 s and then sets LobbyState, so the change lands a moment after the
	/// click.
	/// </summary>
	private IEnumerator LobbyChange(int lobby) {
		yield return new WaitForSeconds(0.2f);
		LobbyManager.Instance.LobbyState = lobby;
	}

	/// <summary>
	/// Closes the popup this component opened last, and does nothing when none is held.
	/// </summary>
	public void Confirm() {
		if(_popupBtn!=null)
			Destroy(_popupBtn);
	}

	private bool CharacterReadyCheck() {
		return _lobbyEvent.CharacterReadyCheck();
	}

	/// <summary>
	/// Clears the login flag before loading the Title scene asynchronously.
	/// </summary>
	public void GoToTitle() {
		DataManager.Instance.isLogin = false;
		Application.LoadLevelAsync("Title");
	}

	/// <summary>
	/// Closes the buy-map popup before handing the purchase to LobbyEvent.BuyMap.
	/// </summary>
	public void GoToBuyMap() {
		if(_popupBtn!=null)
			Destroy(_popupBtn);
		_lobbyEvent.BuyMap();
	}

	private void ShowTutorial() {
		switch(TutorialManager.Instance.TutoCount) {
		case 5: //메뉴 페널에서 랭킹을 누르면 되는 튜토리얼
			TutorialManager.Instance.TutoComplate(5);
			TutorialManager.Instance.SetTutoCount();
			break;
		case 16: //랭킹 창에서 전투시작을 누르면 되는 튜토리얼
			TutorialManager.Instance.TutoComplate(16);
			TutorialManager.Instance.SetTutoCount();
			break;
		}
	}

	/// <summary>
	/// Starts OnlineEnter's ranking fetch unless IsOnline is already true.
	/// </summary>
	private void RankOnline() {
		if(!DataManager.Instance.IsOnline) {
			_onlineEnter.OnlineModeEnter();
		}
	}
}
