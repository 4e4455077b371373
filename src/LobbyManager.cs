/*
 * Drives the lobby screens as a state machine over a 13-slot LobbyBase array. On Start, Create
 * fills and initialises the slots and picks the first one from DataManager's GameMenu, or slot 6
 * in VsGame mode. Update calls Enter on a state's first frame and Update after that, and also
 * ticks changeLobbyState each frame.
 */
using UnityEngine;

public class LobbyManager : MonoBehaviour {
	
	private static LobbyManager _instance = null;
	
	public static LobbyManager Instance { 
        get {
                return _instance;
        } 
    } 
	
	void Awake(){
		if(_instance == null)
			_instance = this;
	}
	
	private int _lobbyState;
	public int LobbyState{
		get{
			return _lobbyState;
		}
		
		set{
			// The setter only records a request; Update switches state afterwards, calling Leave
			// on the old lobby and Enter on the new one.
			_lobbyNewState = value;
		}
	}
	
	private int _lobbyNewState;
	
	private LobbyBase[] _lobby = new LobbyBase[13];
	
	private ChangeLobbyState _changeLobbyState = new ChangeLobbyState();
	public ChangeLobbyState changeLobbyState{
		get{
			return _changeLobbyState;
		}
	}
	
	private bool _stateEnter = true;
	
	void Start(){
		Create();
	}
	
	void Update(){
		
		// While the current slot is empty nothing runs, not even the change-state timer.
		if(_lobby[_lobbyState] == null)return;
		if(_stateEnter){
			_lobby[_lobbyState].Enter();
			_stateEnter = false;
		}else{
			_lobby[_lobbyState].Update();
		}
		
		if(_lobbyState != _lobbyNewState){
			_lobby[_lobbyState].Leave();
			_lobbyState = _lobbyNewState;
			_lobby[_lobbyState].Enter();
		}
		
		_changeLobbyState.Update(Time.deltaTime);
	}
	
	private void Create(){
		_lobby[0] = new MainLobby();
		_lobby[0].Init();
		
		_lobby[2] = new MyInfoLobby();
		_lobby[2].Init();
		
		_lobby[1] = new GachaLobby();
		_lobby[1].Init();
		
		_lobby[3] = new FatiqueLobby();
		_lobby[3].Init();
		
		_lobby[4] = new GoldLobby();
		_lobby[4].Init();
		
		_lobby[5] = new CashLobby();
		_lobby[5].Init();

		_lobby[6] = new RankLobby();
		_lobby[6].Init();
		
		_lobby[7] = new MapLobby();
		_lobby[7].Init();
		
		_lobby[8] = new ItemLobby();
		_lobby[8].Init();
		
		_lobby[9] = new VsLobby();
		_lobby[9].Init();
		
		_lobby[12] = new PlayerDicLobby();
		_lobby[12].Init();
		
		_lobbyState = DataManager.Instance.GameMenu;
		if(DataManager.Instance.gameMode == GameMode.VsGame)
			_lobbyState = 6;
		_lobbyNewState = _lobbyState;
	}
	
	
	/// <summary>
	/// Forwards only while slot 6 is current; otherwise the call is dropped.
	/// </summary>
	public void UserRankSetting(){
		if(_lobbyState == 6){
			_lobby[6].UserRankSetting();
		}
	}
	public void ChallengeRankSetting(){
		if(_lobbyState == 6){
			_lobby[6].ChallengeRankSetting();
		}
	}
}
