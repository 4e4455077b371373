/*
 * Keeps one system object alive across scenes that owns the sound and vibration settings, plays
 * sound effects, and builds the shared Popup panels for the Escape key, pausing and reviving. The
 * settings persist in PlayerPrefs, with 0 meaning on. _popupBtn holds the popup this class opened,
 * and several entry points also look for an existing "Popup(Clone)" so that popups do not stack.
 * In a VsGame in the Game scene, quitting, going to the menu, or regaining focus on Android first
 * posts a 300 point loss to the rank server, and the game only leaves once the server reports no
 * error.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class SystemManager : MonoBehaviour {
	
	public bool assetLoaded = false;
	GameObject _popupBtn; 
	bool _isVibrate;
	bool _isSound;
	public AudioClip[] soundSfx;
	
	/// <summary>
	/// Indexes of soundSfx: WIN is 6, the jingle the result panels play when shown (lose is 7);
	/// OK, one per star won, takes the free slot 10.
	/// </summary>
	public enum AudioClipName
	{
		WIN = 6,
		OK = 10
	}
	
	static SystemManager _instance; 
	
	public static SystemManager Instance
	{
		get { return _instance; }
	}
	public bool IsVibrate{
		get { return _isVibrate; }
	}
	public bool IsSound{
		get { return _isSound; }
	}
	
	void Awake ()
	{		
		if (_instance == null){
			_instance = this;
			// Keeps this object when scenes change; a later copy destroys itself, and the sleep
			// timeout below still runs for that copy.
			DontDestroyOnLoad(this);
		} else{
			Destroy( gameObject );
		}
		Screen.sleepTimeout = SleepTimeout.NeverSleep;	
	}
	void Start(){
		// A missing key reads as 0, so vibration and sound default to on.
		int virate = PlayerPrefs.GetInt("Virate");
		int sound = PlayerPrefs.GetInt("Audio");
		
		if(virate == 0){
			_isVibrate = true;
		}
		else{
			_isVibrate = false;
		}
		
		if(sound == 0){
			_isSound = true;
		}
		else{
			_isSound = false;
		}
		
		// Writing the values back stores both keys and applies the volume to AudioListener.
		VibrateSetting(_isVibrate);
		AudioSetting(_isSound);
	}
	void Update(){
		// Polled every frame because the Escape key is read with Input.GetKey.
		CreatePopup();
	}
	
	void OnApplicationFocus(bool b){
		// Only a regained focus during a VsGame in the Game scene counts; on Android it charges
		// the rank penalty and returns to Title.
		if(b && Application.loadedLevelName == "Game" && DataManager.Instance.gameMode == GameMode.VsGame){
			switch (Application.platform){
				case RuntimePlatform.Android:
					StartCoroutine( OnApplicastionExit() );
					break;		
				default:
					break;	
			}	
		}
	}
	public void CreateRevivePopup(bool isTimeover = false){
		
		// Acts as a toggle: an existing popup is closed and no revive popup is shown.
		if(GameObject.Find("Popup(Clone)")){
			GameObject gameObj = GameObject.Find("Popup(Clone)");
			Destroy(gameObj);
			return;
		}
		_popupBtn = LobbyBase.LoadPanel("Popup");
		_popupBtn.GetComponent<Popup>().popupState = PopupState.YesNo;
		// Depth 10 puts this popup above any panel with a lower depth.
		_popupBtn.transform.FindChild("popupObj").GetComponent<UIPanel>().depth = 10;	
		_popupBtn.GetComponent<Popup>().SetMessageLabel(DataManager.Instance.GetTextData(105),string.Empty);
		// Value Setting
		_popupBtn.GetComponent<Popup>().okBtn.GetComponent<UIButton>().onClick.Add(new EventDelegate(this,"Revive"));
		_popupBtn.GetComponent<Popup>().noBtn.GetComponent<UIButton>().onClick.Add(new EventDelegate(this,"GameEnd"));	
		
		// 게임 씬에서만 체크
		if(Application.loadedLevelName == "Game" && isTimeover){
			TimeOver _timeOverCtrl = GameObject.Find("Alram").GetComponent<TimeOver>();
			_popupBtn.GetComponent<Popup>().okBtn.GetComponent<UIButton>().onClick.Add(new EventDelegate(_timeOverCtrl,"Result"));
			_popupBtn.GetComponent<Popup>().noBtn.GetComponent<UIButton>().onClick.Add(new EventDelegate(_timeOverCtrl,"Result"));					
		}
	}
	void Revive(){
		if(GameObject.Find("Popup(Clone)")){
			GameObject gameObj = GameObject.Find("Popup(Clone)");
			Destroy(gameObj);
		}	
		// 게임 씬에서만 체크
		if(Application.loadedLevelName == "Game"){
			// The revive purchase only starts in the Game scene; elsewhere the popup just closes.
			AndroidManager.Instance.PurcharseRevive();
		}
	}
	
	public void GameEnd(){
		if(GameObject.Find("Popup(Clone)")){
			GameObject gameObj = GameObject.Find("Popup(Clone)");
			Destroy(gameObj);
		}	
		// 게임 씬에서만 체크
		if(Application.loadedLevelName == "Game"){
			GameManager.Instance.GameEnd();		
		}		
	}
	
	public void CreatePopup(){
		if(Input.GetKey(KeyCode.Escape)){
			// Holding Escape fires on every frame, and this null check stops repeats; Unity treats
			// a destroyed popup as null, so Escape works again once the popup closes.
			if(_popupBtn == null && Application.loadedLevelName != "Loading"){
				
				if(GameObject.Find("Popup(Clone)")){
					return;
				}
				
				// 게임 씬에서만 체크
				if(HexaManager.Instance != null){
					HexaManager.Instance.ReGameBlockReset();
				}
				_popupBtn = LobbyBase.LoadPanel("Popup");
				_popupBtn.GetComponent<Popup>().popupState = PopupState.YesNo;
				_popupBtn.transform.FindChild("popupObj").GetComponent<UIPanel>().depth = 10;
				// 게임 씬에서만 체크
				if(Application.loadedLevelName == "Game" && DataManager.Instance.gameMode == GameMode.VsGame){
					_popupBtn.GetComponent<Popup>().SetMessageLabel(DataManager.Instance.GetTextData(30),string.Empty);	
				}
				else{
					_popupBtn.GetComponent<Popup>().SetMessageLabel(DataManager.Instance.GetTextData(14),string.Empty);
				}
				
				// Value Setting
				_popupBtn.GetComponent<Popup>().okBtn.GetComponent<UIButton>().onClick.Add(new EventDelegate(this,"GameExit"));
		
			}
		}			
	}
	
	public void CreatePausePopup(){
		if(GameObject.Find("Popup(Clone)")){
			return;
		}
		// 게임 씬에서만 체크
		if(HexaManager.Instance != null){
			HexaManager.Instance.ReGameBlockReset();
		}
		_popupBtn = LobbyBase.LoadPanel("Popup");
		_popupBtn.transform.FindChild("popupObj").GetComponent<UIPanel>().depth = 10;
		_popupBtn.GetComponent<Popup>().popupState = PopupState.GameOption;
		_popupBtn.GetComponent<Popup>().SetMessageLabel(string.Empty,string.Empty);
		
		// OK btn event
		_popupBtn.GetComponent<Popup>().okBtn.GetComponent<UIButton>().onClick.Add(new EventDelegate(this,"GotoMenu"));
		// No btn event
		_popupBtn.GetComponent<Popup>().noBtn.GetComponent<UIButton>().onClick.Add(new EventDelegate(this,"Confirm"));		
		// Pauses by stopping time, except in a VsGame, which keeps running under the popup.
		if(DataManager.Instance.gameMode != GameMode.VsGame){
			Time.timeScale = 0;
		}
	}
	
	public void Confirm(){
		if(GameObject.Find("Popup(Clone)")){
			GameObject gameObj = GameObject.Find("Popup(Clone)");
			Destroy(gameObj);
		}	
		// Undoes the pause set by CreatePausePopup.
		Time.timeScale = 1;
	}
	
	public void GameExit(){
		// Restores the time scale before leaving, which undoes any pause from CreatePausePopup.
		Time.timeScale = 1;	
		// 게임 씬에서만 체크
		if(Application.loadedLevelName == "Game" && DataManager.Instance.gameMode == GameMode.VsGame){
			StartCoroutine( OnGameExit() );
		}
		else{
			Application.Quit();	
		}
	}
	
	public void GotoMenu(){
		Time.timeScale = 1;
		// 게임 씬에서만 체크
		if(Application.loadedLevelName == "Game" && DataManager.Instance.gameMode == GameMode.VsGame){
			StartCoroutine( OnGameMenu() );
		}
		else{
			SceneManager.Instance.sceneName = "Menu";
			// The menu is reached by setting SceneManager's target name and then loading the
			// Loading scene.
			Application.LoadLevel("Loading");	
		}
	}
	
	public void AudioSetting(bool b){
		if(b){
			// AudioListener.volume mutes or unmutes all audio at once; the stored flag is
			// inverted, with 0 meaning on.
			AudioListener.volume = 1f;
			PlayerPrefs.SetInt("Audio",0);
		}
		else{
			AudioListener.volume = 0f;
			PlayerPrefs.SetInt("Audio",1);
		}
		_isSound = b;
	}
	/// <summary>
	/// Vibration is only stored here; HandHeldVibrate checks the flag before each vibration.
	/// </summary>
	public void VibrateSetting(bool b){
		if(b){
			PlayerPrefs.SetInt("Virate",0);
		}
		else{
			PlayerPrefs.SetInt("Virate",1);
		}
		_isVibrate = b;
	}
	
	public void HandHeldVibrate() {
		if(_isVibrate){
			Handheld.Vibrate();
		}
    }
	
    /// <summary>
    /// The index must be within soundSfx, or the array access throws; for example, PlaySfx(8, 0.6f)
    /// plays clip 8 after 0.6 seconds.
    /// </summary>
    public void PlaySfx(int sfxIndex, float delaytime=0f, float volume=1f){
        AudioClip sfx = soundSfx[sfxIndex];
        StartCoroutine(PlaySound(sfx,delaytime,volume));
    }
    IEnumerator PlaySound(AudioClip sfx, float delaytime, float volume){
        // WaitForSeconds follows Time.timeScale, so a delayed sound waits while the game is paused
        // at scale 0.
        yield return new WaitForSeconds(delaytime);
        // Each sound gets its own temporary object at the origin, which is destroyed once the clip
        // length has passed.
        GameObject soundObj = new GameObject("Sfx");
        soundObj.transform.position = Vector3.zero;
        AudioSource _audioSource = soundObj.AddComponent<AudioSource>();
        _audioSource.clip = sfx;
		_audioSource.volume = volume;
        _audioSource.Play();
        Destroy(soundObj,sfx.length);
        yield return null;
    }
	
	IEnumerator OnGameExit(){
		
		string url 		= DataManager.SERVER_URL + "user_rank_update.php";
		WWWForm sendData = new WWWForm();
		sendData.AddField("uid", DataManager.Instance.myData.uid);
		
		// Each team slot is sent as a two-digit character id followed by a two-digit level; for
		// example, id 3 at level 12 gives "0312".
		string strChar0 	= string.Format("{0:00}", DataManager.Instance.myData.charDataList[0].characterId);
		string strLv0 		= string.Format("{0:00}", DataManager.Instance.myData.charDataList[0].level);
		string strChar1 	= string.Format("{0:00}", DataManager.Instance.myData.charDataList[1].characterId);
		string strLv1 		= string.Format("{0:00}", DataManager.Instance.myData.charDataList[1].level);
		string strChar2 	= string.Format("{0:00}", DataManager.Instance.myData.charDataList[2].characterId);
		string strLv2 		= string.Format("{0:00}", DataManager.Instance.myData.charDataList[2].level);	
		
		sendData.AddField("char_0", strChar0+strLv0);  // 캐릭터 아이디 01부터 ~01부터(캐릭터, 레벨)
		sendData.AddField("char_1", strChar1+strLv1);  // 캐릭터 아이디 01부터 ~01부터(캐릭터, 레벨)
		sendData.AddField("char_2", strChar2+strLv2);  // 캐릭터 아이디 01부터 ~01부터(캐릭터, 레벨)		
		// A fixed 300 point loss is charged for leaving a versus match.
		sendData.AddField("point", -300);		
		
		WWW web = new WWW(url, sendData);
		yield return web;
		if (web.error == null)	{
			Debug.Log(web.text);
			Boomlagoon.JSON.JSONObject json	= Boomlagoon.JSON.JSONObject.Parse(web.text);
			double error = json.GetNumber("error");
			print("error"+error);

			// The app quits only when the server reports error 0; a failed query or a network
			// error is logged and the game stays open.
			if( (int)error == 0 ){
				Application.Quit();
			}
			else {
				Debug.Log("error: query fail");	
			}
		}
		else {
			Debug.Log("Disable access network!!");		
		}
	}
	
	IEnumerator OnGameMenu(){
		
		string url = DataManager.SERVER_URL + "user_rank_update.php";
		WWWForm sendData = new WWWForm();
		sendData.AddField("uid", DataManager.Instance.myData.uid);
		
		string strChar0 	= string.Format("{0:00}", DataManager.Instance.myData.charDataList[0].characterId);
		string strLv0 		= string.Format("{0:00}", DataManager.Instance.myData.charDataList[0].level);
		string strChar1 	= string.Format("{0:00}", DataManager.Instance.myData.charDataList[1].characterId);
		string strLv1 		= string.Format("{0:00}", DataManager.Instance.myData.charDataList[1].level);
		string strChar2 	= string.Format("{0:00}", DataManager.Instance.myData.charDataList[2].characterId);
		string strLv2 		= string.Format("{0:00}", DataManager.Instance.myData.charDataList[2].level);	
		
		sendData.AddField("char_0", strChar0+strLv0);  // 캐릭터 아이디 01부터 ~01부터(캐릭터, 레벨)
		sendData.AddField("char_1", strChar1+strLv1);  // 캐릭터 아이디 01부터 ~01부터(캐릭터, 레벨)
		sendData.AddField("char_2", strChar2+strLv2);  // 캐릭터 아이디 01부터 ~01부터(캐릭터, 레벨)		
		sendData.AddField("point", -300);
		
		WWW web = new WWW(url, sendData);
		yield return web;
		if (web.error == null)	{
			Debug.Log(web.text);
			Boomlagoon.JSON.JSONObject json	= Boomlagoon.JSON.JSONObject.Parse(web.text);
			
			double error = json.GetNumber("error");
			print("error"+error);

			if( (int)error == 0 ){
				// The server returns the updated score, which is stored locally before the menu
				// loads.
				int score = (int)json.GetNumber("score");
				DataManager.Instance.SetMyScore(score);
				SceneManager.Instance.sceneName = "Menu";
				Application.LoadLevel("Loading");
			}
			else {
				Debug.Log("error: query fail");	
			}
		}
		else {
			Debug.Log("Disable access network!!");	
		}
	}
	
	IEnumerator OnApplicastionExit(){
		
		string url = DataManager.SERVER_URL + "user_rank_update.php";
		WWWForm sendData = new WWWForm();
		sendData.AddField("uid", DataManager.Instance.myData.uid);
		
		string strChar0 	= string.Format("{0:00}", DataManager.Instance.myData.charDataList[0].characterId);
		string strLv0 		= string.Format("{0:00}", DataManager.Instance.myData.charDataList[0].level);
		string strChar1 	= string.Format("{0:00}", DataManager.Instance.myData.charDataList[1].characterId);
		string strLv1 		= string.Format("{0:00}", DataManager.Instance.myData.charDataList[1].level);
		string strChar2 	= string.Format("{0:00}", DataManager.Instance.myData.charDataList[2].characterId);
		string strLv2 		= string.Format("{0:00}", DataManager.Instance.myData.charDataList[2].level);	
		
		sendData.AddField("char_0", strChar0+strLv0);  // 캐릭터 아이디 01부터 ~01부터(캐릭터, 레벨)
		sendData.AddField("char_1", strChar1+strLv1);  // 캐릭터 아이디 01부터 ~01부터(캐릭터, 레벨)
		sendData.AddField("char_2", strChar2+strLv2);  // 캐릭터 아이디 01부터 ~01부터(캐릭터, 레벨)		
		sendData.AddField("point", -300);
		
		WWW web = new WWW(url, sendData);
		yield return web;
		if (web.error == null)	{
			Debug.Log(web.text);
			Boomlagoon.JSON.JSONObject json	= Boomlagoon.JSON.JSONObject.Parse(web.text);
			
			double error = json.GetNumber("error");
			print("error"+error);

			// Same update as OnGameMenu, but success loads the Title scene instead.
			if( (int)error == 0 ){
				int score = (int)json.GetNumber("score");
				DataManager.Instance.SetMyScore(score);
				Application.LoadLevel("Title");
			}
			else {
				Debug.Log("error: query fail");	
			}
		}
		else {
			Debug.Log("Disable access network!!");	
		}
	}
}
