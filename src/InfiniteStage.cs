/*
 * A lobby entry for the infinite mode that shows the best score saved in PlayerPrefs. While its
 * toggle is on, it sets the game mode to InfiniteGame and sends that score to the map info panel
 * on every frame. Init must hand over the panel before the toggle is switched on, because both
 * Update and SetActiveStage use it.
 */
using UnityEngine;

public class InfiniteStage : MonoBehaviour {

	public int InfiniteIndex;

	Transform _myTrans;
	UIToggle _toggle;
	UILabel _stageNum;
	UILabel _scoreNum;
	MapInfoPanel _mapInfoPanel;
	TweenScale _tweenScale;
	int _score;
	int _count;

	// Use this for initialization
	void Awake () {
		
		_myTrans = gameObject.GetComponent<Transform> ();
		_toggle = _myTrans.GetComponent<UIToggle> ();
		_stageNum = _myTrans.FindChild ("lbStage").GetComponent<UILabel> ();
		_scoreNum = _myTrans.FindChild ("lbScore").GetComponent<UILabel> ();
		_tweenScale = _myTrans.GetComponent<TweenScale> ();

	}

	public void Init(MapInfoPanel mapInfoPanel){

		_mapInfoPanel = mapInfoPanel;
		
	}

	public void Start(){
		// GetInt returns 0 when the key has never been saved, so a first run shows 0.
		_score = PlayerPrefs.GetInt("InfiniteScore");
		_stageNum.text = "Infinite Stage";
		_scoreNum.text = "" + _score;
	}

	public void SetActiveStage(){
		_toggle.value = true;
		_mapInfoPanel.SetBestScore(_score);
	}

	public void OnClick(){
		DataManager.Instance.gameMode = GameMode.InfiniteGame;
		_mapInfoPanel.SetBestScore(_score);
	}
	
	// Update is called once per frame
	void Update () {

		// This repeats every frame while selected, so the mode and best score are set again even
		// if another control changed them.
		if(_toggle.value){
			DataManager.Instance.gameMode = GameMode.InfiniteGame;
			_mapInfoPanel.SetBestScore(_score);
		}

		// A selected entry keeps its scale tween running; a deselected one stops the tween and is
		// reset to scale 1 so it does not stay at a partly scaled size.
		if(_toggle.value){
			_tweenScale.enabled = true;
		}else if(!_toggle.value){
			_myTrans.transform.localScale = new Vector3(1, 1,1);
			_tweenScale.enabled = false;
		}
	}
}
