/*
 * Base for each lobby page: subclasses implement Init, Enter, Update and Leave. The static fields
 * share the common panels and their home positions, so any lobby moving _commonPanel or _menuPanel
 * moves the same object. LoadPanel is how every page creates its prefabs.
 */
using UnityEngine;

public abstract class LobbyBase{
	
	protected static GameObject _bgPanel = null;
	protected static GameObject _menu_bg = null;
	protected static GameObject _commonPanel = null;
	protected static GameObject _menuPanel = null;
	protected static GameObject _mapInfoPanel = null;
	protected static MapInfoPanel _mapInfoPanelScrip = null;
	protected static GameObject _rankFatiquePanel = null;
	
	protected static Vector3 _commonPanelPos = Vector3.zero;
	protected static Vector3 _menuPanelPos = Vector3.zero;
	protected static Vector3 _mapInfoPanelPos = Vector3.zero;
	protected static Vector3 _rankFatiquePos = Vector3.zero;
	
	public static GameObject LoadPanel(string panelName)
	{
		string _name = "Prefabs/Lobby/" + panelName;
		
		// Loads Prefabs/Lobby/<name> from Resources and clones it; an object named Camera must
		// exist for the parenting below.
		GameObject _panel = Object.Instantiate(Resources.Load(_name)) as GameObject;
		
		GameObject cameraPanel = GameObject.Find("Camera");
		_panel.transform.parent = cameraPanel.transform;
		
		// The world position is set to zero after parenting, so the localPosition the lobbies read
		// in Init is the panel's place relative to Camera.
		_panel.transform.position = Vector3.zero;
		_panel.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
			
		return _panel;
	}
	
	public static void DestroyPanel(GameObject panel)
	{
		if(panel != null)
		{
			GameObject.Destroy(panel);
		}
	}
	
	public abstract void Init();
	public abstract void Enter();
	public abstract void Update();
	public abstract void Leave();
	
	public virtual void UserRankSetting(){}
	public virtual void ChallengeRankSetting(){}
}
