/*
 * Keeps the player's saved state and the static data tables for the whole session in one object
 * that survives scene loads. Awake keeps the first instance and loads the tables from Resources,
 * Start creates an empty MyData and the timers, and DataLoad then fills MyData from PlayerPrefs or
 * from starting defaults. Most changes end in DataSave, which writes a Base64 BinaryFormatter
 * image of MyData back to PlayerPrefs. Two star gauges, fatique[0] for single play and fatique[1]
 * for online play, refill toward 5 in Update while logged in, and SettingFatique credits time
 * spent offline. Spending or granting stars goes through coroutines that wait 0.1 s before writing
 * and saving, and the server rank replies are parsed from JSON into RankData.
 */
using UnityEngine;
using System.Collections;
using System.Runtime.Serialization.Formatters.Binary;
using System.Runtime.Serialization;
using System.Collections.Generic;
using System.IO;
using System;
using Boomlagoon.JSON;

/// <summary>
/// Singleton reached through Instance. The popup methods share one _popupBtn slot, and most of them
/// destroy whatever popup it holds before opening the next one.
/// </summary>
public class DataManager : MonoBehaviour {
	public GameMode gameMode;
	public InternationalCode code;
	
	/// <summary>
	/// Created in Start and then either filled in place or replaced wholesale by DataLoad, so
	/// DataLoad must not run before Start.
	/// </summary>
	MyData _myData;

	HexaData _hexaData;
	PickData _pickData;
	TextData _textData;
	InfiniteData _infiniteData; 
	MapData _mapData;
	MapInfoData _mapInfoData;
	CostData _costData;
	IDData _idData;
	AttendData _attendData;
	RankData _vsModeData;
	RankData _myRankData;
	
	/// <summary>
	/// Read and written only through TotalRanKUser.
	/// </summary>
	int _totalRankuser;

	/// <summary>
	/// Keyed 1 to MAX_CHARACTER, one entry per "Data/Player_N_Data" resource, filled once in Init.
	/// </summary>
	Dictionary<int, CharacterLevelData> _playerDataList;
	Dictionary<string, int> _challengeList; //이름, 이용자 서버 타이머

	int _myRankOrder;
	bool _isLogin;
	bool _welcomMsg;
	DateTime _baseDate;

	/// <summary>
	/// Counts down to the next single-play star; read for display through FartiqueTimer.
	/// </summary>
	Timer _fatiqueTimer;
	Timer _attendTimer;
	Timer _onlineTimer;

	bool _isCounting;
	bool _isOnlineCounting;
	bool _IsItemUpdate;

	/// <summary>
	/// CalculateTime second at which the current single-play refill cycle started, or 0 when no
	/// cycle is running; OnFatiqueUpdate persists it into myData.timer.
	/// </summary>
	int _resetTimer;
	int _resetOnlineTimer;

	#region 스타게이지 충전시간
	/// <summary>
	/// Seconds per refill step, 15 minutes for single play and 30 for online, plus the 24-hour gap
	/// between attendance rewards.
	/// </summary>
	public int CHARGE_TIME = 900;
	public int ONLINE_CHARGE_TIME = 1800;
	public int ATTEND_TIME = 86400;
	#endregion

	#region 출석체크 제한 수
	/// <summary>
	/// MAX_CHARACTER bounds the Player_N_Data resources loaded in Init, and ATTEND_MAX_COUNT is the
	/// length of the attendance cycle before attendIdx wraps to 0.
	/// </summary>
	public const int MAX_CHARACTER = 60;	
	public const int CHAR_COUNT = 3; //최대 착용 캐릭수		
	public const int INFINITE_CHAR_COUNT = 15; //최대 착용 캐릭수		
	public const int ITEM_COUNT = 3; //최대 착용 아이템수		
	public const int ATTEND_MAX_COUNT = 25;	
	#endregion
	public int SelectMapIndex;

	#region 서버 URL 
	public const string SERVER_URL = "http://203.0.113.10/Hexagame/"; 
	#endregion 

	#region AccountInfo
	string _account = string.Empty;
	string _strID = string.Empty;
	#endregion
	
	int _gameMenu;

	bool _nextMapCheck;
	bool _mapLoadComplete;

	/// <summary>
	/// The spinner panel shown while a server request is in flight; it is reused if it already
	/// exists.
	/// </summary>
	GameObject _loadingProgress;
	/// <summary>
	/// The one popup currently open; EventDelegate callbacks on its buttons call back into the
	/// methods named by string.
	/// </summary>
	GameObject _popupBtn;

	public int firstTuto = 10;
	public int secondTuto = 28;

	public bool rankUpdate;

	/// <summary>
	/// Set by the first Awake; any later DataManager destroys its own GameObject, so scene reloads
	/// never produce a second copy.
	/// </summary>
	static DataManager _instance;
	public static DataManager Instance {
		get { return _instance; }
	}

	void Awake() {
		if(_instance == null) {
			_instance = this;
			DontDestroyOnLoad(this);
			Init();
		}
		else {
			Destroy(gameObject);
		}
	}

	#region Properity Get/Set

	#region property
	public MyData myData {
		get { return _myData; }
	}

	public HexaData hexaData {
		get { return _hexaData; }
	}

	public PickData pickData {
		get { return _pickData; }
	}

	public MapData mapData {
		get { return _mapData; }
	}

	public MapInfoData mapInfoData {
		get { return _mapInfoData; }
	}

	public CostData costData {
		get { return _costData; }
	}

	public InfiniteData infniteData {
		get { return _infiniteData; }
	}

	public IDData idData {
		get { return _idData; }
	}

	public AttendData attendDate {
		get { return _attendData; }
	}

	public bool FartiqueCount {
		get { return _isCounting; }
	}

	public bool OnlineFartiqueCount {
		get { return _isOnlineCounting; }
	}

	public string FartiqueTimer {
		get { return _fatiqueTimer.Time; }
	}

	public string OnlineTimer {
		get { return _onlineTimer.Time; }
	}

	public bool IsItemUpdate {
		get { return _IsItemUpdate; }
	}

	public RankData VSModeData {
		get {return _vsModeData;}
		set {_vsModeData = value;}
	}

	public RankData MyRankData {
		get {return _myRankData;}
	}

	public int GameMenu {
		get {return _gameMenu;}
		set {_gameMenu = value;}
	}

	public bool MapLoadComplete {
		get { return _mapLoadComplete; }
		set { _mapLoadComplete = value; }
	}

	public int TotalRanKUser {
		get {return _totalRankuser;}
		set {_totalRankuser = value;}
	}

	/// <summary>
	/// Walks the whole dictionary and returns null for any key outside 1 to MAX_CHARACTER.
	/// </summary>
	public CharacterLevelData characterLevelData(int idx) {
		foreach(KeyValuePair<int, CharacterLevelData> data in _playerDataList) {
			if(data.Key == idx)	return data.Value;
		}

		return null;
	}
	
	/// <summary>
	/// Any language code other than Korea falls through to chinaText; an index outside the table
	/// throws.
	/// </summary>
	public string GetTextData(int idx) {		
		if(code == InternationalCode.Korea) {
			return _textData.list[idx].text;
		}
		else {
			return _textData.list[idx].chinaText;
		}
	}

	#region ChallengeList
	/// <summary>
	/// Dictionary.Add throws on a name that is already present, so callers check CheckChallengeUser
	/// first; ChallengerUserLoad must have run, since it is the only code that creates
	/// _challengeList.
	/// </summary>
	public void AddChallengeUser(string name, int activeTimer) {
		_challengeList.Add(name, activeTimer);
	}

	/// <summary>
	/// Returns 0 when the name is absent, which callers cannot tell apart from a stored timer of 0.
	/// </summary>
	public int ChallengeUser(string name) {
		foreach(KeyValuePair<string, int> data in _challengeList) {
			if(data.Key == name) return data.Value;
		}

		return 0;
	}

	public void RemoveChallengeUser(string name) {
		_challengeList.Remove(name);
	}

	public bool CheckChallengeUser(string name) {
		return _challengeList.ContainsKey(name);
	}
	#endregion

	#region CheckProperity
	public bool isLogin {
		get {return _isLogin;}
		set {_isLogin = value;}
	}

	public bool IsOnline {
		get {return _isOnline;}
		set {_isOnline = value;}
	}
	#endregion

	public void ResetPlayerDataList() {
		_playerDataList.Clear();
	}

	#endregion

	#region Function

	bool _isOnline;

	#region Init
	/// <summary>
	/// Runs after Awake, so the tables loaded by Init exist before MyData and the timers do.
	/// </summary>
	void Start() {
		_myData = new MyData();

		_baseDate = new DateTime(2014, 1, 1, 0, 0, 0);
		_fatiqueTimer = new Timer();
		_onlineTimer = new Timer();
		_attendTimer = new Timer();
	}

	/// <summary>
	/// Each Resources.Load uses an "as" cast, so a missing or mistyped asset leaves its field null
	/// rather than throwing here.
	/// </summary>
	void Init() {		
		_hexaData = Resources.Load("Data/HexaData") as HexaData;
		_pickData = Resources.Load("Data/PickData") as PickData;
		_textData= Resources.Load("Data/TextData") as TextData;
		_mapData= Resources.Load("Data/MapData") as MapData;
		_costData= Resources.Load("Data/CostData") as CostData;
		_infiniteData= Resources.Load("Data/InfiniteData") as InfiniteData;
		_idData= Resources.Load("Data/IDData") as IDData;
		_attendData= Resources.Load("Data/AttendData") as AttendData;

		_playerDataList = new Dictionary<int, CharacterLevelData>();
		// Dictionary key is i + 1, so the data for character id 1 sits under key 1 and key 0 is
		// never used.
		for(int i = 0; i < MAX_CHARACTER; i++) {
			CharacterLevelData tempData = Resources.Load("Data/Player_" + (i + 1) + "_Data") as CharacterLevelData;
			_playerDataList.Add(i + 1, tempData);
		}

		_myRankData = new RankData();
		_vsModeData = new RankData();
	}
	#endregion

	/// <summary>
	/// Nothing refills until isLogin is set, which keeps the gauges still while MyData is still
	/// being loaded.
	/// </summary>
	void Update() {
		if(_isLogin) {
			#region 도전게이지 충전
			// A full gauge keeps its timer held at a fresh CHARGE_TIME, so the first spend starts
			// a full 15-minute wait.
			if(myData.fatique[0] >= 5) {
				_isCounting = false;
				_fatiqueTimer.Reset(CHARGE_TIME);
			}
			else {
				_isCounting = true;
				// When the timer reports it has run out, one star is added and a new cycle starts
				// from the current second; the in-memory increment is written the next time
				// DataSave runs.
				if(_fatiqueTimer.TimeUpdate()) {
					_fatiqueTimer.Reset(CHARGE_TIME);
					_resetTimer = (int)CalculateTime();
					myData.fatique[0]++;
				}
			}
			#endregion

			#region 온라인게이지 충전
			// Same scheme as above for the online gauge, using ONLINE_CHARGE_TIME and
			// _resetOnlineTimer.
			if(myData.fatique[1] >= 5) {
				_isOnlineCounting = false;
				_onlineTimer.Reset(ONLINE_CHARGE_TIME);
			}
			else {
				_isOnlineCounting = true;
				if(_onlineTimer.TimeUpdate()) {
					_onlineTimer.Reset(ONLINE_CHARGE_TIME);
					_resetOnlineTimer = (int)CalculateTime();
					myData.fatique[1]++;
				}
			}
			#endregion
		}
	}

	/// <summary>
	/// Shows the attendance popup only when more than ATTEND_TIME seconds (86400) have passed since
	/// the last confirmed attendance. The stamp counts seconds from the base date, so a stamp of 0
	/// on new data always passes.
	/// </summary>
	public void AttendCheck() {
		int calTimer = (int)CalculateTime() - myData.attendtimer;
		
		if(calTimer > ATTEND_TIME) {			
			_popupBtn = LobbyBase.LoadPanel("AttendPopup");
			// The seal animation is chained to the end of the popup's scale tween, which starts
			// after a one-second delay.
			_popupBtn.transform.GetChild(0).GetComponent<TweenScale>().delay = 1.0f;
			_popupBtn.transform.GetChild(0).GetComponent<TweenScale>().onFinished.Add(new EventDelegate(this, "SealAnimation"));
			
			int attendCount = myData.attendIdx;
			_popupBtn.GetComponent<AttendPopup>().SetAttendCount(attendCount);
		}		
	}

	void SealAnimation() {
		_popupBtn.GetComponent<AttendPopup>().SealAnimation();
	}
	
	/// <summary>
	/// Grants the reward for the current attendIdx, then advances the index and stamps the time
	/// before saving. With ATTEND_MAX_COUNT 25, index 24 grants its reward and wraps back to 0.
	/// </summary>
	public void AttendConfirm() {
		if(_popupBtn != null) {
			Destroy(_popupBtn);
		}
		
		_popupBtn = LobbyBase.LoadPanel("RewardPopup");
		_popupBtn.GetComponent<RewardPopup>().Init(attendDate.list[myData.attendIdx].reward, attendDate.list[myData.attendIdx].ea);
		
		myData.attendIdx++;
		if(myData.attendIdx >= ATTEND_MAX_COUNT) {
			myData.attendIdx = 0;
		}
		
		myData.attendtimer = (int)CalculateTime();
		DataSave();
	}
	#endregion

	#region DataProcess

	/// <summary>
	/// Rebuilds the CHAR_COUNT equipped slots: first as empty slots carrying the saved slot lock,
	/// then overwritten by every inventory character whose equip value is above 0. equip is a
	/// 1-based slot number, so it must stay within 1 to CHAR_COUNT or the index throws.
	/// </summary>
	public void Load() {
		myData.charDataList.Clear();
		for(int i = 0; i < CHAR_COUNT; i++) {
			CharacterData data = new CharacterData();
			data.pid = 0;
			data.slotlock = _myData.slot[i];
			data.index = i;
			data.equip = 0;
			data.characterId = 0;
			data.level = 0;
			data.currExp = 0;
			myData.charDataList.Add(data);
		}

		for(int i = 0; i < CHAR_COUNT; i++) {
			foreach(CharacterData data in myData.invenDataList) {			
				// An equipped character goes to slot equip - 1 with slotlock 3; for example equip
				// 2 fills charDataList[1].
				if(0 < data.equip ) {
					myData.charDataList[data.equip - 1].pid = data.pid;												
					myData.charDataList[data.equip - 1].slotlock = 3;
					myData.charDataList[data.equip - 1].index = data.equip - 1;
					myData.charDataList[data.equip - 1].equip = data.equip;
					myData.charDataList[data.equip - 1].characterId = data.characterId;
					myData.charDataList[data.equip - 1].level = data.level;
					myData.charDataList[data.equip - 1].currExp = data.currExp;
				}		
			}		
		}
	}
	
	/// <summary>
	/// Credits the offline refill for both gauges; needs MyData loaded and the timers from Start.
	/// </summary>
	public void SettingFatique() {
		SetFatique();
		SetFatique2();
	}
	#endregion

	#region Rank

	/// <summary>
	/// 내 랭킹 등수 계산
	/// </summary>
	public void LoadMyRankOrder(JSONObject _json) {
		_myRankData.rank = (int)_json.GetNumber("rank");
		Debug.Log("GetMyRankOrder!!!!!!!!!!!!!");
	}

	/// <summary>
	/// 내 랭킹 정보 로드
	/// </summary>
	public void LoadMyRankInfo(JSONObject _json) {
		// Each char_i string packs two two-digit numbers, the first two characters holding the
		// character id and the next two the level, so "0512" gives id 5 and level 12. A string
		// shorter than four characters makes Substring throw.
		myData.uid = (int)_json.GetNumber("pid");
		_myRankData.CharID = new int[3];
		_myRankData.CharLv = new int[3];

		_myRankData.account = _json.GetString("account");
		_myRankData.userID = _json.GetString("userID");

		string[] tempCharData = new string[3];
		for(int i=0; i < 3; i++) {
			tempCharData[i] = _json.GetString("char_" + i);
			_myRankData.CharID[i] = int.Parse(tempCharData[i].Substring(0,2));
			_myRankData.CharLv[i] = int.Parse(tempCharData[i].Substring(2,2));
		}		

		_myRankData.score = (int)_json.GetNumber("score");
		Debug.Log("GetMyRankInfo!!!!!!!!!!!!!");
	}



	/// <summary>
	/// 내 랭킹 추천 이용자 정보 로드
	/// </summary>
	public void LoadRecommendRank(JSONObject _json) {
		// Replaces the list, so earlier recommendations are dropped; it then reloads the saved
		// challenge timers.
		myData.recommendRankDataList = new List<RankData>();
		myData.recommendRankDataList.Clear();
		JSONArray rankList = _json.GetArray("rankList");

		for(int i = 0; i < rankList.Length; i++) {
			RankData rankData = new RankData();
			rankData.CharID = new int[3];
			rankData.CharLv = new int[3];
			rankData.rank = (int)rankList[i].Obj.GetNumber("rank");			
			rankData.account = rankList[i].Obj.GetString("account");
			rankData.userID = rankList[i].Obj.GetString("userID");			

			string[] tempCharData = new string[3];
			for(int j=0; j < 3; j++) {
				tempCharData[j] = rankList[i].Obj.GetString("char_" + j);
				rankData.CharID[j] = int.Parse(tempCharData[j].Substring(0,2));
				rankData.CharLv[j] = int.Parse(tempCharData[j].Substring(2,2));
			}

			rankData.score = (int)rankList[i].Obj.GetNumber("score");
			myData.recommendRankDataList.Add(rankData);
		}

		Debug.Log("GetRecommendRank!!!!!!!!!!!!!");
		ChallengerUserLoad();
	}

	/// <summary>
	/// 랭킹 이용자 정보 로드
	/// </summary>
	public void LoadRank(JSONObject _json) {
		// Uses the same record layout as LoadRecommendRank and ends by rebuilding the equipped
		// slots through Load.
		myData.rankDataList = new List<RankData>();
		myData.rankDataList.Clear();
		JSONArray rankList = _json.GetArray("rankList");

		for(int i = 0; i < rankList.Length; i++) {
			RankData rankData = new RankData();
			rankData.CharID = new int[3];
			rankData.CharLv = new int[3];
			rankData.rank = (int)rankList[i].Obj.GetNumber("rank");			
			rankData.account = rankList[i].Obj.GetString("account");
			rankData.userID = rankList[i].Obj.GetString("userID");			

			string[] tempCharData = new string[3];
			for(int j=0; j < 3; j++) {
				tempCharData[j] = rankList[i].Obj.GetString("char_" + j);
				rankData.CharID[j] = int.Parse(tempCharData[j].Substring(0,2));
				rankData.CharLv[j] = int.Parse(tempCharData[j].Substring(2,2));
			}

			rankData.score = (int)rankList[i].Obj.GetNumber("score");

			myData.rankDataList.Add(rankData);
		}

		Debug.Log("GetRank!!!!!!!!!!!!!");
		Load();
	}
	#endregion
	
	#region GetMessage
	public void CheckUserID() {
		StartCoroutine(FirstMenuStart());
	}
	
	/// <summary>
	/// Waits for the end of the frame so the lobby panels exist before the tutorial or attendance
	/// popups open.
	/// </summary>
	IEnumerator FirstMenuStart() {
		yield return new WaitForEndOfFrame();

		TutorialManager.Instance.Init();
		TutorialManager.Instance.TutoCount = myData.tutoCnt;

		#region 튜토리얼
		// Any tutoCnt below secondTuto (28) puts the game in tutorial mode; attendance is only
		// checked once the tutorial is past that point.
		if(TutorialManager.Instance.TutoCount < secondTuto) {			
			TutorialManager.Instance.isTuto = true;

			// A count of 0 means no ID has been chosen yet, so the ID input popup opens and its
			// confirm button leads to InputConfirmBtn.
			if(TutorialManager.Instance.TutoCount == 0) {
				_popupBtn = LobbyBase.LoadPanel("Popup");			
				_popupBtn.GetComponent<Popup>().popupState = PopupState.InputID;
				_popupBtn.GetComponent<Popup>().SetMessageLabel(GetTextData(11), string.Empty);
				_popupBtn.GetComponent<Popup>().confirmBtn.GetComponent<UIButton>().onClick.Add(new EventDelegate(this, "InputConfirmBtn"));
			}
			else {
				TutorialManager.Instance.SetTutoCount();
				int tutoCount = Instance.myData.tutoCnt;
				Debug.Log(tutoCount);
				if(tutoCount == (int)Tutorial.About) {
					TutorialManager.Instance.TutoComplate((int)Tutorial.Event);
					TutorialManager.Instance.SaveTuto((int)Tutorial.Event);
					TutorialManager.Instance.SetTutoCount();
				}
			}
		}
		else {
			AttendCheck();
		}
		#endregion
	}
	#endregion
	
	#region StarFatiqueProcess
	/// <summary>
	/// Credits stars earned while the app was closed. calTimer is the number of seconds since
	/// myData.timer, and each whole CHARGE_TIME adds one star, capped at 5 by both checks. For
	/// example, with timer 1000 at second 3000, calTimer is 2000, temp is 2, the countdown is set
	/// to 2*900 + 900 - 2000 = 700 seconds and the cycle start moves to 1000 + 1800 = 2800.
	/// </summary>
	void SetFatique() {
		int calTimer = (int)CalculateTime() - myData.timer;
		int temp = calTimer / CHARGE_TIME;
		temp = temp >= 5 ? 5 : temp;				

		if(myData.fatique[0] < 5) {
			myData.fatique[0] += temp;
			myData.fatique[0] = myData.fatique[0] >= 5 ? 5 : myData.fatique[0];
			_fatiqueTimer.Reset(temp * CHARGE_TIME + CHARGE_TIME - calTimer);
			_resetTimer = myData.timer + temp * CHARGE_TIME;
		}

		// Bonus stars are added after the cap, so they can lift the gauge above 5; they are
		// consumed at once.
		myData.fatique[0] += myData.bonusfatique[0];
		myData.bonusfatique[0] = 0;

		if(myData.fatique[0] < 5) {							
			_isCounting = true;
		}
		else {
			_fatiqueTimer.Reset(CHARGE_TIME);
			_resetTimer = 0;			
			_isCounting = false;
			
			// Passes fatique + 1 because OnFatiqueUpdate stores its argument minus one, which
			// leaves the count unchanged while saving a cycle start of 0.
			StartCoroutine(OnFatiqueUpdate(myData.fatique[0] + 1, myData.bonusfatique[0], _resetTimer));		
		}
	}

	/// <summary>
	/// Same calculation as SetFatique for the online gauge, using onlinetimer and
	/// ONLINE_CHARGE_TIME (1800).
	/// </summary>
	void SetFatique2() {
		int calTimer = (int)CalculateTime() - myData.onlinetimer;
		int temp = calTimer / ONLINE_CHARGE_TIME;
		temp = temp >= 5 ? 5 : temp;			

		if(myData.fatique[1] < 5) {
			myData.fatique[1] += temp;
			myData.fatique[1] = myData.fatique[1] >= 5 ? 5 : myData.fatique[1];
			_onlineTimer.Reset(temp * ONLINE_CHARGE_TIME + ONLINE_CHARGE_TIME - calTimer);
			_resetOnlineTimer = myData.onlinetimer + temp * ONLINE_CHARGE_TIME;
		}

		myData.fatique[1] += myData.bonusfatique[1];
		myData.bonusfatique[1] = 0;

		if(myData.fatique[1] < 5) {							
			_isOnlineCounting = true;
		}
		else {
			_onlineTimer.Reset(ONLINE_CHARGE_TIME);
			_resetOnlineTimer = 0;			
			_isOnlineCounting = false;
			
			StartCoroutine(OnFatiqueUpdate2(myData.fatique[1] + 1, myData.bonusfatique[1], _resetOnlineTimer));		
		}
	}

	/// <summary>
	/// Purchases only start from the "Menu" scene; the game mode chooses between the online-star
	/// and single-star products.
	/// </summary>
	public void GoToFatiqueShop() {
		if(_popupBtn != null) Destroy(_popupBtn);
		
		if(Application.loadedLevelName == "Menu") {
			LobbyEvent lobbyEvent = GameObject.Find("LobbyEvent").GetComponent<LobbyEvent>();
			if(gameMode == GameMode.VsGame) {
				AndroidManager.Instance.PurcharseOnlineFatique();
			}
			else {
				AndroidManager.Instance.PurcharseSingleFatique();
			}
		}
	}

	public void FatiqueCharge() {
		_popupBtn = LobbyBase.LoadPanel("Popup");			
		_popupBtn.GetComponent<Popup>().popupState = PopupState.YesNo;
		_popupBtn.GetComponent<Popup>().SetMessageLabel(Instance.GetTextData(108), string.Empty);
		_popupBtn.GetComponent<Popup>().okBtn.GetComponent<UIButton>().onClick.Add(new EventDelegate(this, "GoToFatiqueShop"));
	}

	public void BuyInfiniteFatique() {
		if(_popupBtn != null) Destroy(_popupBtn);
		
		Debug.Log("BuyInfiniteFatique");
		SystemManager.Instance.PlaySfx(Sfx.PopUp, 0.2f, 1f);
		
		_popupBtn = LobbyBase.LoadPanel("Popup");			
		_popupBtn.GetComponent<Popup>().popupState = PopupState.YesNo;

		// The "#,###" format adds group separators, so a cost of 1500 is shown as "1,500".
		string costAmount = string.Format("{0:#,###}", Instance.costData.list[0].fatique_cost) + " " + Instance.GetTextData(66);			
		_popupBtn.GetComponent<Popup>().SetMessageLabel(Instance.GetTextData(110), costAmount);
		_popupBtn.GetComponent<Popup>().okBtn.GetComponent<UIButton>().onClick.Add(new EventDelegate(this, "InfiniteFatiqueUpdate"));
	}

	void InfiniteFatiqueUpdate() {
		AndroidManager.Instance.PurcharsInfiniteFatique();
		
		if(_popupBtn != null) Destroy(_popupBtn);
	}

	/// <summary>
	/// Returns true without spending when infinite stars are owned. An empty gauge opens the
	/// purchase popup and returns false.
	/// </summary>
	public bool ConsumeFatique() {
		
		bool fatiqueEmpty = false;
		
		if(myData.isInfiniteFatique) return true;
		if(myData.fatique[0] <= 0) {
			fatiqueEmpty = true;
		}
		else {
			// No refill runs while the meter is full (a _resetTimer of 0 says so too). Counting
			// starts from now, so the refill time is measured from the first spend.
			if(_resetTimer == 0 || myData.fatique[0] >= 5) {
				_resetTimer = (int)CalculateTime();
				_fatiqueTimer.Reset(CHARGE_TIME);
			}
			// Passing the current count makes OnFatiqueUpdate store it minus one, so one star is
			// spent 0.1 s later rather than at once.
			StartCoroutine(OnFatiqueUpdate(myData.fatique[0], myData.bonusfatique[0], _resetTimer));
		}
		
		if(fatiqueEmpty) {
			BuyInfiniteFatique();
		}
		
		return !fatiqueEmpty;
	}

	/// <summary>
	/// Online counterpart of ConsumeFatique without the infinite-star bypass or a purchase popup;
	/// it only reports false when the online gauge is empty.
	/// </summary>
	public bool ConsumeFatique2() {
		
		#region 온라인 발전기 제한 시간 없음
		if(myData.fatique[1] > 0) {
			if(_resetOnlineTimer == 0 || myData.fatique[1] >= 5) {
				_resetOnlineTimer = (int)CalculateTime();
				_onlineTimer.Reset(ONLINE_CHARGE_TIME);
			}
			
			StartCoroutine(OnFatiqueUpdate2(myData.fatique[1], myData.bonusfatique[1], _resetOnlineTimer));
			return true;
		}
		else {
			return false;
		}
		#endregion
	}

	public void WelcomeStart() {
		if(_popupBtn != null) Destroy(_popupBtn);
		
		TutorialManager.Instance.Init();
		TutorialManager.Instance.TutoCount = myData.tutoCnt;
		
		if(TutorialManager.Instance.TutoCount < secondTuto) {
			TutorialManager.Instance.isTuto = true;
			TutorialManager.Instance.SetTutoCount();
		}
	}
	#endregion

	#region StarCashProcess
	/// <summary>
	/// Retries a cash or gold grant with the amount remembered by the last OnCashUpdate or
	/// OnGoldUpdate.
	/// </summary>
	public void ReCashUpdate() {
		if(_popupBtn != null) Destroy(_popupBtn);
		StartCoroutine(OnCashUpdate(_tempGetCash));
	}

	public void ReGoldUpdate() {
		if(_popupBtn != null) Destroy(_popupBtn);
		StartCoroutine(OnGoldUpdate(_tempGetGold));
	}
	
	public void ReFatiqueUpdate() {
		if(_popupBtn != null) Destroy(_popupBtn);
	}

	public void ReItemUpdate() {
		if(_popupBtn != null) Destroy(_popupBtn);
	}
	#endregion
	
	#region ConfirmBtn
	/// <summary>
	/// Confirm handler of the network-error popup. rankLoadingCount counts failures: after the
	/// first failure the request is retried, and after the second the counter resets and the lobby
	/// moves on to Play without rank info.
	/// </summary>
	public void MyRankInfo() {
		if(_popupBtn != null) Destroy(_popupBtn);
		
		if(rankLoadingCount < 2) {
			StartCoroutine(OnGetMyRankInfo());
		}
		else {
			rankLoadingCount = 0;
			LobbyManager.Instance.LobbyState = (int)LobbyFlow.Play;
		}
	}	

	public void ConfirmBtn() {
		if(_popupBtn != null) {
			Destroy(_popupBtn);
		}
	}
	#endregion

	#region ID
	/// <summary>
	/// An empty ID re-prompts in the still-open popup; otherwise the popup closes and the ID is
	/// stored after the usual 0.1 s delay.
	/// </summary>
	public void InputConfirmBtn() {
		if(_strID == string.Empty) {
			if(_popupBtn != null) {
				_popupBtn.GetComponent<Popup>().SetMessageLabel(GetTextData(11), string.Empty);
			}
		}
		else {
			if(_popupBtn != null)
				Destroy(_popupBtn);

			StartCoroutine(OnUserIDUpdate());
		}
	}

	public void SetInputID(string id) {
		_strID = id;
	}
	#endregion

	public void SetMyScore(int score) {
		_myRankData.score = score;
	}

	/// <summary>
	/// mapLv is the index of the last map entry the player has. SelectMapIndex is set only on the
	/// first call and is clamped to the last defined map; for example, 12 entries against 10 maps
	/// give mapLv 11 and SelectMapIndex 9.
	/// </summary>
	public void SetMapLv() {		
		myData.mapLv = myData.mapInfoDataList.Count - 1;
		if(!_nextMapCheck) {
			_nextMapCheck = true;
			SelectMapIndex = myData.mapInfoDataList.Count - 1;
			if(mapData.list.Count <= myData.mapLv) {
				SelectMapIndex = mapData.list.Count - 1;
			}
		}

		_mapLoadComplete = true;
	}

	/// <summary>
	/// Replaces gold and the first ITEM_COUNT item counts after the delay; IsItemUpdate reads false
	/// until they are written.
	/// </summary>
	public void SetItemUpdate(int gold, int[] _item) {		
		StartCoroutine(OnItemUpdate(gold, _item));
	}

	/// <summary>
	/// Adds to one item count and saves at once, with no coroutine delay; qty may be negative to
	/// spend.
	/// </summary>
	public void SetItemUpdate(int itemIdx, int qty) {
		myData.itemList[itemIdx] += qty;
		DataSave();
	}

	public void SetInfiniteFatiqueUpdate() {
		myData.isInfiniteFatique = true;
		DataSave();
	}
	public void SetCashUpdate(int getCash) {
		StartCoroutine(OnCashUpdate(getCash));
	}

	public void SetGoldUpdate(int getGold) {
		StartCoroutine(OnGoldUpdate(getGold));
	}

	/// <summary>
	/// The + 1 offsets the minus one inside OnFatiqueUpdate, so the gauge grows by exactly
	/// _fatique; isGameStart also starts the VS scene change once it is written.
	/// </summary>
	public void SetFatique(int _fatique, bool isGameStart = false) {
		StartCoroutine(OnFatiqueUpdate(myData.fatique[0] + 1 + _fatique, 0, _resetTimer, isGameStart));
	}

	public void SetFatique2(int _fatique, bool isGameStart = false) {
		StartCoroutine(OnFatiqueUpdate2(myData.fatique[1] + 1 + _fatique, 0, _resetOnlineTimer, isGameStart));
	}

	public void SaveTuto(int cnt) {
		StartCoroutine(OnTutoUpdate(cnt));
	}

	public void GetMapInfo() {
		if(_popupBtn != null) Destroy(_popupBtn);
		StartCoroutine(OnGetMap());
	}

	/// <summary>
	/// The last amounts requested, kept so that ReCashUpdate and ReGoldUpdate can repeat them.
	/// </summary>
	int _tempGetCash;
	int _tempGetGold;
	/// <summary>
	/// Failures of the rank-info request, reset on success or after the second failure.
	/// </summary>
	int	rankLoadingCount;

	int	tempIdx;

	public void TutoComplete() {
		if(_popupBtn != null) Destroy(_popupBtn);
		StartCoroutine(OnTutoUpdate(tempIdx));
	}

	/// <summary>
	/// Deleting the PlayerPrefs key before ChallengerUserLoad leaves an empty challenge dictionary.
	/// </summary>
	public void ContinueRecommendRank() {
		myData.recommendRankDataList = new List<RankData>();
		myData.recommendRankDataList.Clear();

		PlayerPrefs.DeleteKey("ChallengerUserList");
		ChallengerUserLoad();
	}

	public void ConinueRank() {
		myData.rankDataList = new List<RankData>();
		myData.rankDataList.Clear();

		Load();
	}
	#endregion

	#region 데이터 시간체크
	/// <summary>
	/// Seconds from _baseDate, which Start sets, to the local clock; every timer stamp in MyData is
	/// cast to int from this value.
	/// </summary>
	public double CalculateTime() {
		return (DateTime.Now - _baseDate).TotalSeconds;
	}
	#endregion

	#region 맵 잠금 확인 함수
	/// <summary>
	/// true = 잠금, false = 잠금 아님
	/// </summary>	
	public bool MapConditionCheck(int index) {
		// Infinite mode and owned stage unlocks never lock a map.
		if(Instance.gameMode == GameMode.InfiniteGame) return false;
		if(Instance.myData.isUnlockStage) return false;
		
		// num is 0 only for every fifth map, at indexes 4, 9, 14 and so on. For index 9 with
		// condition 0, the map stays locked until every map 0 to 8 has count 3.
		int num = (index + 1) % 5;

		// 각 스테이지에서 마지막 스테이지에만 true
		// 이전 스테이지에서 클리어(condition == 0) 되지 않았을경우
		if(index != 0 && num == 0 && myData.mapInfoDataList[index].condition == 0) {			

			for(int j = 0; j < index; j++) {
				Debug.Log(myData.mapInfoDataList[j].count);
				if(myData.mapInfoDataList[j].count != 3) {
					return true;
				}
			}

			return false;
		}
		
		return false;
	}

	/// <summary>
	/// Sums the star counts of every map entry.
	/// </summary>
	public int MapAllStar() {
		int star = 0;
		for(int j = 0; j < myData.mapInfoDataList.Count; j++) {
			star = star + myData.mapInfoDataList[j].count;
		}
		Debug.Log(star);
		return star;
	}
	#endregion
	
	#region coroutine
	/// <summary>
	/// Grants 120 cash and one each of items 0 to 2, then returns to the menu through the loading
	/// scene.
	/// </summary>
	public void ItemPackageBuyComplete() {
		myData.cash += 120;
		Instance.myData.itemList[0]++;
		Instance.myData.itemList[1]++;
		Instance.myData.itemList[2]++;
		
		StartCoroutine(GoMenuScene());
	}

	/// <summary>
	/// SceneManager reads sceneName as the destination once the "Loading" scene is up.
	/// </summary>
	public IEnumerator GoMenuScene() {
		SceneManager.Instance.sceneName = "menu";
		
		yield return new WaitForSeconds(0.5f);
		Application.LoadLevelAsync("Loading");
		yield return null;
	}

	/// <summary>
	/// Stores the amount before the delay so that a retry can reuse it, then adds it and saves.
	/// </summary>
	IEnumerator OnCashUpdate(int getCash) {		
		_tempGetCash = getCash;
		yield return new WaitForSeconds(0.1f);

		myData.cash += getCash;
		Debug.Log("OnCashUpdate");
		DataSave();		
	}

	IEnumerator OnGoldUpdate(int getGold) {		
		_tempGetGold = getGold;
		yield return new WaitForSeconds(0.1f);

		myData.gold += getGold;
		Debug.Log("OnGoldUpdate");
		DataSave();		
	}
	
	/// <summary>
	/// Stores _fatique - 1, so callers pass count + 1 to keep a value, count to spend one, or count
	/// + 1 + n to add n. It also persists _timer as the refill cycle start.
	/// </summary>
	IEnumerator OnFatiqueUpdate(int _fatique, int _bonusfatique, int _timer, bool isStartGame = false) {		
		yield return new WaitForSeconds(0.1f);

		myData.fatique[0] = _fatique - 1;
		myData.bonusfatique[0] = _bonusfatique;
		myData.timer = _timer;
		
		if(isStartGame) {
			MenuChange menuChange = new MenuChange();
			
			StartCoroutine(menuChange.GoVsScene());
		}

		DataSave();		
	}

	IEnumerator OnFatiqueUpdate2(int _fatique, int _bonusfatique, int _timer, bool isStartGame = false) {		
		yield return new WaitForSeconds(0.1f);

		myData.fatique[1] = _fatique - 1;
		myData.bonusfatique[1] = _bonusfatique;
		myData.onlinetimer = _timer;

		if(isStartGame) {
			MenuChange menuChange = new MenuChange();
			
			StartCoroutine(menuChange.GoVsScene());
		}

		DataSave();		
	}

	/// <summary>
	/// Stores the ID, resumes the tutorial through WelcomeStart and saves.
	/// </summary>
	public IEnumerator OnUserIDUpdate() {		
		yield return new WaitForSeconds(0.1f);
		myData.userID = _strID;
		WelcomeStart();

		_welcomMsg = true;
		Debug.Log("OnUserIDUpdate");
		DataSave();		
	}

	/// <summary>
	/// Posts the account and ID to the rank-info page. A reply with error 0 fills MyRankData,
	/// another error value only logs, and a network error counts a failure and offers a retry
	/// through MyRankInfo.
	/// </summary>
	IEnumerator OnGetMyRankInfo() {		
		if(_loadingProgress == null) {
			_loadingProgress = LobbyBase.LoadPanel("LoadingProgress");
		}

		yield return new WaitForSeconds(0.1f);

		string url = SERVER_URL + "user_rankInfo.php";

		WWWForm sendData = new WWWForm();
		sendData.AddField("account", myData.account);
		sendData.AddField("userID", myData.userID);

		WWW web = new WWW(url, sendData);
		yield return web;

		if(web.error == null) {
			if(_loadingProgress != null) {
				LobbyBase.DestroyPanel(_loadingProgress);
			}

			Debug.Log(web.text);

			JSONObject json = JSONObject.Parse(web.text);
			double error = json.GetNumber("error");
			print("error" + error);

			if((int)error == 0) {
				rankLoadingCount = 0;
				LoadMyRankInfo(json);
			}
			else {
				Debug.Log("error: query fail");
			}
		}
		else {
			Debug.Log("Disable access network!!");

			if(_loadingProgress != null) {
				LobbyBase.DestroyPanel(_loadingProgress);
			}
			
			rankLoadingCount++;
			_popupBtn = LobbyBase.LoadPanel("Popup");			
			_popupBtn.GetComponent<Popup>().popupState = PopupState.Confirm;
			_popupBtn.GetComponent<Popup>().SetMessageLabel(GetTextData(2), string.Empty);
			_popupBtn.GetComponent<Popup>().confirmBtn.GetComponent<UIButton>().onClick.Add(new EventDelegate(this, "MyRankInfo"));
		}
	}

	IEnumerator OnTutoUpdate(int idx) {		
		tempIdx = idx;
		yield return new WaitForSeconds(0.1f);

		myData.tutoCnt = idx;
		Debug.Log("OnTutoUpdate");
		DataSave();		
	}

	IEnumerator OnGetMap() {		
		yield return new WaitForSeconds(0.1f);
		SetMapLv();
	}	

	/// <summary>
	/// _IsItemUpdate stays false for the whole 0.1 s wait and turns true only after the values are
	/// written, so callers can poll IsItemUpdate.
	/// </summary>
	IEnumerator OnItemUpdate(int gold, int[] _item) {		
		_IsItemUpdate = false;
		yield return new WaitForSeconds(0.1f);

		myData.gold = gold;
		for(int i = 0; i < ITEM_COUNT; i++) {
			myData.itemList[i] = _item[i];
		}

		_IsItemUpdate = true;
		DataSave();		
	}

	/// <summary>
	/// Asks the server to delete the record for this device ID. On success all PlayerPrefs are
	/// wiped, login and mode are reset and the Title scene loads, while a network error offers a
	/// retry through DataAllDelete.
	/// </summary>
	IEnumerator OnDeleteMyInfo() {
		if(_loadingProgress == null) {
			_loadingProgress = LobbyBase.LoadPanel("LoadingProgress");
		}

		yield return new WaitForSeconds(0.1f);

		string url = SERVER_URL + "delete_user_info.php";

		WWWForm sendData = new WWWForm();
		sendData.AddField("account", SystemInfo.deviceUniqueIdentifier);

		WWW web = new WWW(url, sendData);
		yield return web;

		if(web.error == null) {
			if(_loadingProgress != null) {
				LobbyBase.DestroyPanel(_loadingProgress);
			}

			Debug.Log(web.text);

			JSONObject json = JSONObject.Parse(web.text);
			double error = json.GetNumber("error");
			print("error" + error);

			if((int)error == 0) {
				PlayerPrefs.DeleteAll();
				isLogin = false;
				rankUpdate = false;
				gameMode = GameMode.SingleGame;
				Application.LoadLevel("Title");				
			}
			else {
				Debug.Log("error: query fail");
			}
		}
		else {
			Debug.Log("Disable access network!!");
			
			_popupBtn = LobbyBase.LoadPanel("Popup");			
			_popupBtn.GetComponent<Popup>().popupState = PopupState.Confirm;
			_popupBtn.GetComponent<Popup>().SetMessageLabel(Instance.GetTextData(2), string.Empty);
			_popupBtn.GetComponent<Popup>().confirmBtn.GetComponent<UIButton>().onClick.Add(new EventDelegate(this, "DataAllDelete"));
		}
	}

	/// <summary>
	/// Stores the name-to-timer dictionary as Base64 BinaryFormatter bytes under
	/// "ChallengerUserList".
	/// </summary>
	public void ChallengerUserSave() {
		BinaryFormatter bf = new BinaryFormatter(); 
		MemoryStream ms = new MemoryStream(); 
		bf.Serialize(ms, _challengeList);
		PlayerPrefs.SetString("ChallengerUserList", System.Convert.ToBase64String(ms.GetBuffer()));
	}

	/// <summary>
	/// With no stored list, a new empty dictionary is created; stored data is read through
	/// SaveDataBinder so that only the types it admits are rebuilt.
	/// </summary>
	public void ChallengerUserLoad() {
		string temp = PlayerPrefs.GetString("ChallengerUserList");
		if(!string.IsNullOrEmpty(temp)) {
			BinaryFormatter bf = new BinaryFormatter(); 
			bf.Binder = new SaveDataBinder();
			MemoryStream ms = new MemoryStream(System.Convert.FromBase64String(temp)); 
			_challengeList = (Dictionary<string, int>)bf.Deserialize(ms);
		}
		else {
			_challengeList = new Dictionary<string, int>();
		}
	}
	
	#region 데이터 세이브 로드
	/// <summary>
	/// Resets the lists of the current MyData first. With saved data present, MyData is replaced by
	/// the stored copy and the slots are rebuilt; otherwise a new player is created with 5000 gold,
	/// 100 cash, both gauges at 5, one starter character of id 1 and one map entry, and then saved.
	/// </summary>
	public void DataLoad() {
		_welcomMsg = false;
		
		myData.charDataList = new List<CharacterData>();
		myData.charDataList.Clear();
		myData.invenDataList = new List<CharacterData>();
		myData.invenDataList.Clear();
		myData.mapInfoDataList = new List<MapInfoData>();
		myData.mapInfoDataList.Clear();
		myData.itemList = new List<int>();
		myData.itemList.Clear();
		myData.OnlineitemList = new List<int>();
		myData.OnlineitemList.Clear();
		myData.mapLv = 0;
		myData.slot = new int[CHAR_COUNT];
		myData.fatique = new int[2];
		myData.bonusfatique = new int[2];
		
		string savedData = PlayerPrefs.GetString("MyData");
		if(!string.IsNullOrEmpty(savedData)) {
			BinaryFormatter bf = new BinaryFormatter();
			bf.Binder = new SaveDataBinder();
			MemoryStream ms = new MemoryStream(System.Convert.FromBase64String(savedData));
			_myData = (MyData)bf.Deserialize(ms);
			
			// Rebuilds charDataList from the loaded inventory, since the equipped slots depend on
			// invenDataList.
			Load();

			return;
		}

		_myData.uid = 0;
		_myData.account = SystemInfo.deviceUniqueIdentifier;
		_myData.userID = string.Empty;
		_myData.gold = 5000;
		_myData.cash = 100;		
		_myData.tutoCnt = 0;
		_myData.timer = 0;
		_myData.onlinetimer = 0;
		_myData.attendtimer = 0;		
		_myData.slot = new int[CHAR_COUNT];
		_myData.attendIdx = 0;
		_myData.mapLv = 0;
		_myData.isUnlockStage = false;
		_myData.isInfiniteFatique = false;

		for(int i = 0; i < _myData.fatique.Length; i++) {
			_myData.fatique[i] = 5;
			_myData.bonusfatique[i] = 0;
		}
		
		for(int i = 0; i < CHAR_COUNT; i++) {
			_myData.slot[i] = i;
		}

		#region 로비 화면처음 시작
		// The single-pass loops seed one starter character and the first map entry.
		for(int i = 0; i < 1; i++) {
			CharacterData data = new CharacterData();
			data.index = 0;
			data.equip = 0;
			data.slotlock = i;
			data.characterId = 1;
			data.level = 0;
			data.currExp = 0;
			_myData.invenDataList.Add(data);
		}			
		
		for(int i = 0; i < 1; i++) {
			MapInfoData data = new MapInfoData();
			data.index = i;
			data.score = 0;
			data.count = 0;
			data.condition = 0;
			_myData.mapInfoDataList.Add(data);
		}

		// Both item lists get one zero per item kind, so later code can index them directly.
		for(int i = 0; i < (int)InGameData.ItemItemCount; i++) {
			_myData.itemList.Add(0);
			_myData.OnlineitemList.Add(0);
		}

		#endregion
		Debug.Log("Data Init.......");

		DataSave();
	}	
	
	/// <summary>
	/// Builds a new MyData that refers to the same lists and arrays as the live one, serializes it
	/// and stores it under "MyData".
	/// </summary>
	public void DataSave() {
		MyData saveData = new MyData();
		saveData.uid = _myData.uid;
		saveData.account = _myData.account;
		saveData.userID = _myData.userID;
		saveData.gold = _myData.gold;
		saveData.fatique = _myData.fatique;
		saveData.bonusfatique= _myData.bonusfatique;
		saveData.cash = _myData.cash;		
		saveData.tutoCnt = _myData.tutoCnt;
		saveData.timer = _myData.timer;
		saveData.onlinetimer = _myData.onlinetimer;
		saveData.attendtimer = _myData.attendtimer;
		saveData.charDataList = _myData.charDataList;
		saveData.invenDataList = _myData.invenDataList;
		saveData.mapInfoDataList = _myData.mapInfoDataList;
		saveData.mapLv = _myData.mapLv;
		saveData.itemList = _myData.itemList;
		saveData.OnlineitemList = _myData.OnlineitemList;
		saveData.slot = _myData.slot;
		saveData.isUnlockStage = _myData.isUnlockStage;
		saveData.attendIdx = _myData.attendIdx;
		saveData.isInfiniteFatique = _myData.isInfiniteFatique;
		
		BinaryFormatter bf = new BinaryFormatter(); 
		MemoryStream ms = new MemoryStream(); 
		bf.Serialize(ms, saveData);
		PlayerPrefs.SetString("MyData", System.Convert.ToBase64String(ms.GetBuffer()));
		
		// On the first save ever, "firstGame" reads 0; it is set to 1 and DataLoad runs again, now
		// finding the saved data and rebuilding the slots through Load. The flag stops a second
		// round.
		if(PlayerPrefs.GetInt("firstGame") == 0) {
			PlayerPrefs.SetInt("firstGame", 1);
			DataLoad();
		}
	}

	/// <summary>
	/// Closes any popup and starts the server-side delete; this is also the retry target when the
	/// delete fails.
	/// </summary>
	public void DataAllDelete() {
		if(_popupBtn != null) {
			Destroy(_popupBtn);
		}
		
		StartCoroutine(OnDeleteMyInfo());
	}
	#endregion
	#endregion

	/// <summary>
	/// 저장 데이터에 허용된 타입만 역직렬화
	/// </summary>
	sealed class SaveDataBinder : SerializationBinder {
		/// <summary>
		/// Resolves each type named in the stream from its assembly-qualified name and throws
		/// SerializationException for a type that cannot be found or is not admitted.
		/// </summary>
		public override Type BindToType(string assemblyName, string typeName) {
			Type type = Type.GetType(typeName + ", " + assemblyName);
			if(type != null && IsAllowed(type)) return type;
			throw new SerializationException("Unexpected type in save data: " + typeName);
		}

		/// <summary>
		/// Arrays are reduced to their element type before checking. Delegates are refused;
		/// primitives, enums, string, DateTime, types from this game's assembly and types in
		/// System.Collections.Generic are admitted.
		/// </summary>
		static bool IsAllowed(Type type) {
			while(type.IsArray) type = type.GetElementType();
			if(typeof(Delegate).IsAssignableFrom(type)) return false;
			if(type.IsPrimitive || type.IsEnum || type == typeof(string) || type == typeof(DateTime)) return true;
			if(type.Assembly == typeof(DataManager).Assembly) return true;
			return type.Namespace == "System.Collections.Generic";
		}
	}
}
