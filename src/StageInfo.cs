/*
 * Drives one stage button on the map. Awake caches its child widgets. SetMapInfo stores the stage
 * data and redraws the sprites, stars and collider for mapState. While the toggle is on, a scale
 * tween plays. Clicks record the chosen stage in DataManager and show its score on the panel given
 * to Init, so Init must run before OnClick or SetActiveStage.
 */
using UnityEngine;

public class StageInfo : MonoBehaviour {
	
	Transform _myTrans		= null;
	UISprite _stageSpr		= null;
	UISprite _focusSpr		= null;
	UIToggle _toggle		= null;
	
	UILabel _stageNum		= null;
	UILabel _scoreNum		= null;
	MapInfoPanel _mapInfoPanel = null;
	
	BoxCollider _boxCollider	= null;
	
	TweenScale _tweenScale		= null;
	
	public GameObject[] _star	;
	
	int _pid;
	int _index;
	int _score;
	int _count;
	int _condition;
	
	public MapState mapState;
	
	void Awake()
	{
		_myTrans	= gameObject.GetComponent<Transform>();
		_stageSpr	= this.GetComponent<UISprite>();
		// Needs children named "check", "lbStage" and "lbScore", plus UIToggle, BoxCollider and
		// TweenScale on this object.
		_focusSpr	= _myTrans.FindChild("check").GetComponent<UISprite>();
		_toggle		= _myTrans.GetComponent<UIToggle>();
		
		_stageNum	= _myTrans.FindChild("lbStage").GetComponent<UILabel>();
		_scoreNum	= _myTrans.FindChild("lbScore").GetComponent<UILabel>();
		
		_boxCollider= _myTrans.GetComponent<BoxCollider>();
		
		_tweenScale = _myTrans.GetComponent<TweenScale>();
	}
	void Start () {
		SpriteSetting();
	}
	
	// Update is called once per frame
	void Update () {
		if(_toggle.value)
		{
			_tweenScale.enabled = true;
		}
		else
		{
			// Resets scale when deselected, so a stopped tween doesn't leave the button mid-scale.
			_myTrans.transform.localScale = new Vector3(1f,1f,1f);
			_tweenScale.enabled = false;
		}
	}
	
	void SpriteSetting()
	{
		// Clears the first three stars, so _star needs at least three entries.
		for(int i=0; i<3; i++)
		{
			_star[i].SetActive(false);
		}
		
		switch(mapState)
		{
			case MapState.Lock :
				_stageNum.gameObject.SetActive(false);
				// Locked stages hide the number and disable the collider, so they take no clicks.
				_stageSpr.spriteName = "stage_0";
				_boxCollider.enabled = false;
			break;
			
			case MapState.Active :
				
				// Shows the first _count stars, so _count must not exceed the _star length.
				for(int i=0; i<_count; i++)
				{
					_star[i].SetActive(true);
				}
				
				_stageNum.gameObject.SetActive(true);
				_focusSpr.spriteName = "stage_1";
				_stageSpr.spriteName = "stage_2";
				_boxCollider.enabled = true;
			break;
			
			case MapState.Condition :
				_stageNum.gameObject.SetActive(false);
				_focusSpr.spriteName = "stage_4";
				_stageSpr.spriteName = "stage_3";
				_boxCollider.enabled = true;
			break;
		}
	}
	
	public void Init(MapInfoPanel mapInfoPanel)
	{
		_mapInfoPanel = mapInfoPanel;
	}
	
	public void SetMapInfo(int pid, int idx, int score, int cnt, int condition)
	{
		_pid		= pid;
		_index		= idx;
		_score		= score;
		_count		= cnt;
		_condition	= condition;
		
		// Shown as 1-based: index 0 displays "1".
		_stageNum.text	= "" + (_index +1);
		_scoreNum.text	= "" + _score;
		
		SpriteSetting();
	}
	
	public void SetActiveStage()
	{	
		_toggle.value = true;	
		_mapInfoPanel.SetBestScore(_score);
	}
	
	public void OnClick()
	{
		if(mapState == MapState.Lock) return;

		// Both branches record the same selection; only the Active branch also runs ShowTutorial
		// first.
		if(mapState == MapState.Active)
		{
			ShowTutorial();
			DataManager.Instance.gameMode = GameMode.SingleGame;
			DataManager.Instance.SelectMapIndex = _index;
			Debug.Log(DataManager.Instance.SelectMapIndex);
			_mapInfoPanel.SetBestScore(_score);
		}
		else
		{
			DataManager.Instance.gameMode = GameMode.SingleGame;
			DataManager.Instance.SelectMapIndex = _index;
			Debug.Log(DataManager.Instance.SelectMapIndex);
			_mapInfoPanel.SetBestScore(_score);
		}
	}
	
	void ShowTutorial()
	{
		int tmpTutoCount = TutorialManager.Instance.TutoCount;
		
		// Only tutorial step 5 is completed and advanced here; any other count leaves the tutorial
		// unchanged.
		switch (tmpTutoCount)
		{
			case 5 :
				TutorialManager.Instance.TutoComplate(tmpTutoCount);
				TutorialManager.Instance.SetTutoCount();
			break;
		}
	}
}
