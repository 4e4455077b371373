/*
 * Fetches the player's ranking data from the server before the ranking lobby opens.
 * OnlineModeEnter shows a loading panel and starts a chain of coroutines. Each one posts to one
 * PHP endpoint, reads the JSON error field and starts the next: my order, my rank info,
 * recommended ranks, the rank list and the total count. The last step removes the panel, sets
 * state 6 and sets rankUpdate. A transport error at any step ends in NetWorkError.
 */
using UnityEngine;
using System.Collections;
using Boomlagoon.JSON;

public class OnlineEnter : MonoBehaviour
{
	private GameObject				_loadingProgress;
	private GameObject				_popupBtn;

	void Awake() {
		// The component outlives scene loads, so a request chain that is in flight keeps running
		// across a level change.
		DontDestroyOnLoad(gameObject);
	}

	private void NetWorkError() {
		// Any coroutine still running on this component is stopped before the error popup is shown
		// at panel depth 10 and IsOnline is cleared.
		StopAllCoroutines();	// 실험적으로 사용
		_popupBtn = LobbyBase.LoadPanel("Popup");
		_popupBtn.transform.FindChild("popupObj").GetComponent<UIPanel>().depth = 10;
		_popupBtn.GetComponent<Popup>().popupState = PopupState.Confirm;
		_popupBtn.GetComponent<Popup>().SetMessageLabel(DataManager.Instance.GetTextData(2), string.Empty);
		_popupBtn.GetComponent<Popup>().confirmBtn.GetComponent<UIButton>().onClick.Add(new EventDelegate(this, "Confirm"));
		DataManager.Instance.IsOnline = false;
	}

	/// <summary>
	/// Closing the error popup also removes the loading panel and sends the lobby back to
	/// LobbyFlow.Play.
	/// </summary>
	public void Confirm() {
		if(_popupBtn!=null)
			Destroy(_popupBtn);
		if(_loadingProgress!=null)
			Destroy(_loadingProgress);

		LobbyManager.Instance.LobbyState = (int)LobbyFlow.Play;
	}

	public void OnlineModeEnter() {// 멀티모드 버튼 누르면 할 것. server에서 game data와 user data를 요청함.
		DataManager.Instance.IsOnline = true;
		if(_loadingProgress==null)
			_loadingProgress = LobbyBase.LoadPanel("LoadingProgress");
		// The fetch is skipped only when rankUpdate is set and rankDataList has entries; in that
		// case the panel closes and state 6 opens at once.
		if(!DataManager.Instance.rankUpdate || DataManager.Instance.myData.rankDataList.Count==0) {
			StartCoroutine(OnGetMyRankOrder());
		}
		else {
			if(_loadingProgress!=null)
				LobbyBase.DestroyPanel(_loadingProgress);
			LobbyManager.Instance.LobbyState = 6;
		}
	}

	/// <summary>
	/// Sends the rank-info request again; this runs when that request answers with code 2.
	/// </summary>
	private void ReSearchMyRankInfo() {
		StopCoroutine("OnGetMyRankInfo");
		StartCoroutine(OnGetMyRankInfo());
	}

	IEnumerator OnGetMyRankOrder() {
		// 자신의 랭킹을 불러오는 부분.
		string url = DataManager.SERVER_URL + "user_myOrder.php";

		// Each step of the chain waits 0.1 s before sending its request.
		yield return new WaitForSeconds(0.1f);

		WWWForm sendData = new WWWForm();
		sendData.AddField("account", DataManager.Instance.myData.account);

		WWW web = new WWW(url, sendData);

		yield return web;

		if(web.error==null) {
			Debug.Log(web.text);
			JSONObject json = JSONObject.Parse(web.text);

			// Only code 0 continues the chain from this step; any other code is logged, the chain
			// stops, and the loading panel stays open.
			long error = (long)json.GetNumber("error");
			print("error"+error);
			// 데이터 처리
			if(error==0) {
				DataManager.Instance.LoadMyRankOrder(json);
				StartCoroutine(OnGetMyRankInfo());
			}
			else
				Debug.Log("error: query fail");
		}
		else {
			Debug.Log("Disable access network!!");
			NetWorkError();
		}
	}

	IEnumerator OnGetMyRankInfo() {
		string url = DataManager.SERVER_URL + "user_rankInfo.php";
		
		yield return new WaitForSeconds(0.1f);

		WWWForm sendData = new WWWForm();
		sendData.AddField("account", DataManager.Instance.myData.account);
		sendData.AddField("userID", DataManager.Instance.myData.userID);
		
		WWW web = new WWW(url, sendData);
		
		yield return web;
		
		if(web.error==null) {
			Debug.Log(web.text);
			JSONObject json = JSONObject.Parse(web.text);
			
			long error = (long)json.GetNumber("error");
			print("error"+error);
			// 데이터 처리
			if(error==0) {
				DataManager.Instance.LoadMyRankInfo(json);
				StartCoroutine(OnGetRecommendRank());
			}
			else if(error==2) {
				ReSearchMyRankInfo();
			}
			else
				Debug.Log("error: query fail");
		}
		else {
			Debug.Log("Disable access network!!");
			NetWorkError();
		}
	}
	
	IEnumerator OnGetRecommendRank() {
		string url = DataManager.SERVER_URL + "show_recommend_rank.php";

		yield return new WaitForSeconds(0.1f);

		WWWForm sendData = new WWWForm();
		sendData.AddField("myorder", DataManager.Instance.MyRankData.rank);
		
		WWW web = new WWW(url, sendData);
		
		yield return web;
		
		if(web.error==null) {
			Debug.Log(web.text);
			JSONObject json = JSONObject.Parse(web.text);
			
			long error = (long)json.GetNumber("error");
			print("error"+error);
			// 데이터 처리
			if(error==0) {
				DataManager.Instance.LoadRecommendRank(json);
				StartCoroutine(OnGetRank());
			}
			else if(error==2) {
				// 추천 유저 db가 정비상태일때 첫번째 페이지를 내가 속한 페이지로 바꾸어주기.
				DataManager.Instance.ContinueRecommendRank();
				StartCoroutine(OnGetRank());
			}
			else
				Debug.Log("error: query fail");
		}
		else {
			Debug.Log("Disable access network!!");
			NetWorkError();
		}
	}
	
	IEnumerator OnGetRank() {
		yield return new WaitForSeconds(0.1f);
		string url = DataManager.SERVER_URL + "show_rank.php";
		
		// The rank list and the total count are fetched with plain GET requests that carry no form
		// data.
		WWW web = new WWW(url);
		
		yield return web;
		
		if(web.error==null) {
			Debug.Log(web.text);
			JSONObject json = JSONObject.Parse(web.text);
			
			long error = (long)json.GetNumber("error");
			print("error"+error);
			// 데이터 처리
			if(error==0) {
				DataManager.Instance.LoadRank(json);
				StartCoroutine(OnTotalRankUser());
			}
			else if(error==2) {
				// 정보를 초기화시키고 계속 진행되도록....
				DataManager.Instance.ConinueRank();
				StartCoroutine(OnTotalRankUser());
			}
			else
				Debug.Log("error: query fail");
		}
		else {
			Debug.Log("Disable access network!!");
			NetWorkError();
		}
	}

	IEnumerator OnTotalRankUser() {
		yield return new WaitForSeconds(0.1f);
		string url = DataManager.SERVER_URL + "user_totalrank.php";
		
		WWW web = new WWW(url);
		
		yield return web;
		
		if(web.error==null) {
			Debug.Log(web.text);
			JSONObject json = JSONObject.Parse(web.text);
			
			long error = (long)json.GetNumber("error");
			print("error"+error);
			// 데이터 처리
			if(error==0) {
				if(_loadingProgress!=null)
					LobbyBase.DestroyPanel(_loadingProgress);
				// On success the panel is removed, state 6 opens, IsOnline is cleared, and
				// rankUpdate is set, so a later OnlineModeEnter with rank data already loaded
				// skips the network.
				DataManager.Instance.TotalRanKUser = (int)json.GetNumber("totalRank");
				LobbyManager.Instance.LobbyState = 6;
				DataManager.Instance.IsOnline = false;
				DataManager.Instance.rankUpdate = true;
			}
			else
				Debug.Log("error: query fail");
		}
		else {
			Debug.Log("Disable access network!!");
			NetWorkError();
		}
	}
}
