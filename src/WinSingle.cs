/*
 * Runs the single-player win result. SetScore stores the targets, adds the gold to the saved data
 * and, after 0.1 s, either completes the newest map or updates a replayed one. Both paths save and
 * turn on the count-up half a second later. Update then raises the score, gold and exp labels to
 * their targets. Once all three are done it shows the earned stars one by one and rebinds the next
 * button to open the character exp panel.
 */
using UnityEngine;
using System.Collections;

public class WinSingle : MonoBehaviour {
	GameObject	_popupBtn;
	GameObject _loadingProgress;
	
	Transform _myTrans;
	
	UILabel	_lbScore;
	UILabel _lbBestScore;
	UILabel _lbBestScoreText;
	UILabel	_lbGold;
	UILabel _lbGoldText;
	UILabel	_lbExp;
	UILabel _lbExpText;
	
	/// <summary>
	/// Star objects, turned on in order; the array must hold at least the star count passed to
	/// SetScore.
	/// </summary>
	public GameObject[] _star;
	
	int	_starCount;
	int _curScore;
	int _curGold;
	int _curExp;
		
	int _bestScore;
	
	int _score;
	int _gold;
	int _exp;
	
	/// <summary>
	/// _isScoreUpdate gates the count-up. The three done flags together release the star display,
	/// and _startShowStar keeps it from starting twice.
	/// </summary>
	bool _isScoreUpdate;
	bool _goldUpdateDone;
	bool _expUpdateDone;
	bool _scoreUpdateDone;
	bool _startShowStar;
	bool _isBestScore;
	
	UIButton nextBtn;
	UILabel	nextBtnLb;
	
	GameObject charInfo;
	
	void Awake () {
		_myTrans = gameObject.transform;
		_lbScore = _myTrans.FindChild("lbScore").GetComponent<UILabel>();
		_lbBestScore = _myTrans.FindChild("lbBestScore").GetComponent<UILabel>();
		_lbBestScoreText = _myTrans.FindChild("lbBestScoreText").GetComponent<UILabel>();
		_lbGold = _myTrans.FindChild("lbGold").GetComponent<UILabel>();
		_lbGoldText = _myTrans.FindChild("lbGoldText").GetComponent<UILabel>();
		_lbExp = _myTrans.FindChild("lbExp").GetComponent<UILabel>();
		_lbExpText = _myTrans.FindChild("lbExpText").GetComponent<UILabel>();
		
		_lbBestScoreText.text = DataManager.Instance.GetTextData(25);
		_lbGoldText.text = DataManager.Instance.GetTextData(26);
		_lbExpText.text = DataManager.Instance.GetTextData(27);
		
		// Best score of the selected map, read before this run's result updates it.
		_bestScore = DataManager.Instance.myData.mapInfoDataList[DataManager.Instance.SelectMapIndex].score;

		_lbBestScore.text =  "" + _bestScore;
		_lbGold.text = "" + _gold;
		_lbExp.text = "" + _exp;
		_lbScore.text = "" + _score;
		
		_isBestScore = false;
		
		charInfo = _myTrans.parent.FindChild("charExpPanel").gameObject;
		
		nextBtn = _myTrans.FindChild("nextBtn").GetComponent<UIButton>();
		// Until the stars start, the next button skips the count-up through PanelClick.
		nextBtn.onClick.Clear();
		nextBtn.onClick.Add(new EventDelegate(delegate() {
			PanelClick();
		}));
		
		nextBtnLb = nextBtn.transform.FindChild("Label").GetComponent<UILabel>();
		nextBtnLb.text = DataManager.Instance.GetTextData(22);
	}
	
	void OnEnable(){
		SystemManager.Instance.PlaySfx((int)SystemManager.AudioClipName.WIN , 0.3f, 1.0f);
	}
	
	/// <summary>
	/// Four ScoreUpdate calls per frame raise each value by 40 a frame, so a target of 1000 takes
	/// 25 frames.
	/// </summary>
	void Update () {
		ScoreUpdate();
		ScoreUpdate();
		ScoreUpdate();
		ScoreUpdate();
		StarCounting();
	}
	
	void ScoreUpdate(){
		if(_isScoreUpdate){
			if(_gold < _curGold){
				_gold += 10;
				_lbGold.text = "" + _gold;
			}else{
				_goldUpdateDone = true;	
			}
			
			if(_exp < _curExp){
				_exp += 10;
				_lbExp.text = "" + _exp;
			}else{
				_expUpdateDone = true;
			}
			
			if(_score < _curScore){
				_score += 10;
				_lbScore.text = "" + _score;
				
				// The best-score label follows the running score once it reaches the stored best.
				if(_bestScore <= _score){
					_bestScore = _score;
					_lbBestScore.text = "" + _bestScore;
				}
				
			}else{
				_scoreUpdateDone = true;		
			}
		}
	}
	
	public void PanelClick(){
		// Ignored until ShowScore has enabled counting, which happens only after the map data has
		// been written and saved.
		if(!_isScoreUpdate) return;
		
		_score = _curScore;
		_gold = _curGold;
		_exp = _curExp;
	
		_goldUpdateDone = true;
		_expUpdateDone = true;
		_scoreUpdateDone = true;
		
		_lbGold.text = "" + _gold;
		_lbExp.text = "" + _exp;
		_lbScore.text = "" + _score;
		
		if(_bestScore <= _score){
			_bestScore = _score;
			_lbBestScore.text = "" + _bestScore;
		}
	}
	
	void StarCounting(){
		if(_goldUpdateDone && _expUpdateDone && _scoreUpdateDone && !_startShowStar){
			_startShowStar = true;
			GetStarCount();
		}
	}
	
	//점수 셋팅
	public void SetScore(int score, int gold, int exp, int starCnt){
		_curScore = score;
		_curGold = gold;
		_curExp = exp;
		
		_starCount = starCnt;
		
		// A score equal to the stored best also counts, so OnMapUpdate rewrites the score.
		if(_curScore >= _bestScore){
			_isBestScore = true;
		}else{
			_isBestScore = false;
		}
		
		// Gold is added to the saved data here and is saved by the DataSave call in OnMapComplete
		// or OnMapUpdate.
		DataManager.Instance.myData.gold += _curGold;
		
		StartCoroutine(OnUserInfoUpdate());
	}
	
	public void UserInfoUpdate(){
		if(_popupBtn != null){
			Destroy(_popupBtn);
		}
		StartCoroutine(OnUserInfoUpdate());
	}
	
	public void ReMapComplete(){
		if(_popupBtn != null){
			Destroy(_popupBtn);
		}		
		StartCoroutine(OnMapComplete());
	}
	
	public void ReMapUpdate(){
		if(_popupBtn != null){
			Destroy(_popupBtn);
		}
		StartCoroutine(OnMapUpdate());
	}
	
	public void GetStarCount(){
		StartCoroutine(ShowStar(_starCount));
	}
	
	public void MovePanel(){
		Vector3 pos = new Vector3(-190, 0, 0);
		TweenPosition t = TweenPosition.Begin(this.gameObject, 0.2f, pos);
		
		StartCoroutine(ShowCharInfo());
	}
	
	IEnumerator StartCharInfo(){
		yield return new WaitForSeconds(0.5f);
		
		charInfo.GetComponent<CharInfoPanel>().type = 0;
		charInfo.SetActive(true);
		
		StartCoroutine(ShowCharInfo());
		
		yield return null;
	}
	
	/// <summary>
	/// Shared by MovePanel and StartCharInfo; waits 0.3 s before handing this run's exp to the
	/// panel.
	/// </summary>
	IEnumerator ShowCharInfo(){
		Debug.Log(_curExp);
		
		yield return new WaitForSeconds(0.3f);
		charInfo.GetComponent<CharInfoPanel>().SetResultCharInfo(_curExp);
	}

	IEnumerator ShowScore(){
		yield return new WaitForSeconds(0.5f);
		_isScoreUpdate = true;
	}
	
	IEnumerator ShowStar(int count){
		// Clearing the handlers first stops PanelClick while the stars play, so the next button
		// does nothing until the loop ends.
		nextBtn.onClick.Clear();
		
		yield return new WaitForSeconds(0.5f);
		int i = 0;
		
		while(count > 0){
			_star[i].SetActive(true);
			SystemManager.Instance.PlaySfx((int)SystemManager.AudioClipName.OK , 0, 1.0f);
			i++;
			count--;
			yield return new WaitForSeconds(0.3f);
		}
		
		// Only now does the next button lead on to the character info.
		nextBtn.onClick.Add(new EventDelegate(delegate() {
			BtnClickStartCharInfo();
		}));
		
		yield return null;
	}
	
	void BtnClickStartCharInfo(){
		StartCoroutine(StartCharInfo());
		// Clearing right after starting makes the button act only once.
		nextBtn.onClick.Clear();
		
		_myTrans.GetComponent<TweenScale>().PlayReverse();
	}

	IEnumerator OnUserInfoUpdate(){
		yield return new WaitForSeconds(0.1f);
		DataManager.Instance.MapLoadComplete = false;
		
		// If the selected map equals mapLv, the completion path runs and unlocks the next map; any
		// other index is treated as a replay.
		if(DataManager.Instance.myData.mapLv == DataManager.Instance.SelectMapIndex){
			StartCoroutine(OnMapComplete());
		}else{
			StartCoroutine(OnMapUpdate());
		}
	}
	
	IEnumerator OnMapComplete(){
		yield return new WaitForSeconds(0.1f);	
		DataManager.Instance.MapLoadComplete = false;
		
		DataManager.Instance.myData.mapInfoDataList[DataManager.Instance.SelectMapIndex].count = _starCount;
		DataManager.Instance.myData.mapInfoDataList[DataManager.Instance.SelectMapIndex].score = _curScore;
		DataManager.Instance.myData.mapInfoDataList[DataManager.Instance.SelectMapIndex].condition = 1;
		
		// The new entry's index equals the raised mapLv: for mapLv 3, the list gains an entry with
		// index 4, zero score and stars, and condition 0.
		DataManager.Instance.myData.mapLv++;
		
		MapInfoData _curMapData = new MapInfoData();
		_curMapData.index = DataManager.Instance.myData.mapLv;
		_curMapData.score = 0;
		_curMapData.count = 0;
		_curMapData.condition = 0;
		
		DataManager.Instance.myData.mapInfoDataList.Add(_curMapData);
		
		StartCoroutine(ShowScore());
		
		// SelectMapIndex moves to the next map on both paths.
		DataManager.Instance.SelectMapIndex ++;
		
		Debug.Log("OnMapComplete");
		DataManager.Instance.DataSave();
	}
	
	IEnumerator OnMapUpdate(){
		yield return new WaitForSeconds(0.1f);
		// Stars only go up: a stored 3 stays when this run earns 2.
		if(DataManager.Instance.myData.mapInfoDataList[DataManager.Instance.SelectMapIndex].count <= _starCount){
			DataManager.Instance.myData.mapInfoDataList[DataManager.Instance.SelectMapIndex].count = _starCount;
		}
		
		if(_isBestScore){
			DataManager.Instance.myData.mapInfoDataList[DataManager.Instance.SelectMapIndex].score = _curScore;
		}
		
		DataManager.Instance.myData.mapInfoDataList[DataManager.Instance.SelectMapIndex].condition = 1;
		
		StartCoroutine(ShowScore());
		
		DataManager.Instance.SelectMapIndex ++;
		
		Debug.Log("OnMapUpdate");
		DataManager.Instance.DataSave();
	}
}
