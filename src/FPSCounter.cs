/*
 * Shows a frames-per-second readout in the top-right corner, in debug builds only, from a single
 * instance kept across scene loads. Update adds up per-frame rates and every updateDelay seconds
 * stores their average as text, which OnGUI then draws.
 */
using UnityEngine;

public class FPSCounter : MonoBehaviour {
	
	private static FPSCounter _instance;
	
	public static FPSCounter Instance
	{
		get{return _instance;}
	}
	
	public bool isEnabled = false;

	public float updateDelay = 0.5f;

	private float _accum = 0f;
	private int _frames = 0;
	private float _timeleft = 0f;
	
	private string _fps = string.Empty;
	
	private GUIStyle _fpsStyle = new GUIStyle();
	
	void Awake()
	{
	    // A later copy destroys its whole GameObject, so only the first instance stays alive.
	    if (_instance == null)
	    {
	      _instance = this;
	      DontDestroyOnLoad(this);
	      Init();
	    }
	    else
	    {
	      Destroy(this.gameObject);
	    }
	}
	
	void Init()
	{
		if(Debug.isDebugBuild)
		{
			isEnabled = true;
		}
		else
		{
			isEnabled = false;
		}
		
		if(!isEnabled) return;
		
		_fpsStyle.alignment  = TextAnchor.UpperRight;
		_fpsStyle.normal.textColor = Color.white;
		
		_timeleft = updateDelay;
		
	}
	
	void Update()
	{
		if(!isEnabled) return;
		
		_timeleft -= Time.deltaTime;
		// Each frame adds timeScale divided by deltaTime. For example, 30 frames at 1/60 s with
		// timeScale 1 sum to 1800 over 0.5 s, and dividing by 30 gives "60.00".
		_accum += Time.timeScale / Time.deltaTime;
		++_frames;

		if(_timeleft <= 0f)
		{
			_fps = (_accum / _frames).ToString("f2");
			_timeleft = updateDelay;
			_accum = 0f;
			_frames = 0;
		}
	
	}
	
	void OnGUI()
	{
		if(!isEnabled) return;
		
		GUI.Label(new Rect(Screen.width - 160, 10f, 150f, 50f), "FPS: "+_fps, _fpsStyle);
	}

}
