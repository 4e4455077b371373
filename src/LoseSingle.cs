/*
 * Runs the single-map result panel, counting score, gold and experience from zero up to their
 * targets. SetScore credits gold to the player's data. If the score reaches the map's stored best,
 * OnMapUpdate writes it into that map entry and saves before counting starts. Counting finishes
 * only after the counters are done and FailEffEnd has been called. The next button then gets a
 * listener that shrinks this panel and opens the character panel. Until then, the next button only
 * skips the counting.
 */
using UnityEngine;
using System.Collections;


public class LoseSingle : MonoBehaviour
{
	GameObject _popupBtn;
	GameObject _loadingProgress;
	
	Transform _myTrans;
	
	UILabel _lbScore;
	
	UILabel _lbBestScore;
	UILabel _lbBestScoreText;
	
	UILabel _lbGold;
	UILabel _lbGoldText;

	UILabel _lbExp;
	UILabel _lbExpText;
	
	/// <summary>
	/// Targets passed to SetScore. The unprefixed fields are the values shown, and they climb from
	/// zero toward these.
	/// </summary>
	int _curScore;
	int _curGold;
	int _curExp;

	int _bestScore;
	
	int _score;
	int _gold;
	int _exp;
	
	bool _isScoreUpdate = false;
	
	bool _goldUpdateDone = false;
	bool _expUpdateDone = false;
	bool _scoreUpdateDone = false;
	
	bool _startShowCharInfo = false;

	bool _isBestScore = false;

	bool _isFailEffEnd = false;
	
	UIButton nextBtn;
	UILabel nextBtnLb;

	GameObject charInfo;

	void Awake()
	{
		_myTrans = gameObject.transform;
		
		_lbScore = _myTrans.FindChild("lbScore").GetComponent<UILabel>();
		
		_lbBestScore = _myTrans.FindChild("lbBestScore").GetComponent<UILabel>();
		_lbBestScoreText = _myTrans.FindChild("lbBestScoreText").GetComponent<UILabel>();
		
		_lbGold = _myTrans.FindChild("lbGold").GetComponent<UILabel>();
		_lbGoldText = _myTrans.FindChild("lbGoldText").GetComponent<UILabel>();
		
		// The best score comes from the map entry at SelectMapIndex, so that index must be valid
		// when the panel wakes.
		_bestScore = DataManager.Instance.myData.mapInfoDataList[DataManager.Instance.SelectMapIndex].score;

		_lbExp = _myTrans.FindChild("lbExp").GetComponent<UILabel>();
		_lbExpText = _myTrans.FindChild("lbExpText").GetComponent<UILabel>();
		
		_lbBestScoreText.text = DataManager.Instance.GetTextData(25);
		_lbGoldText.text = DataManager.Instance.GetTextData(26);
		_lbExpText.text = DataManager.Instance.GetTextData(27);

		_lbBestScore.text = "" + _bestScore;
		
		_lbGold.text = "" + _gold;
		_lbExp.text = "" + _exp;
		_lbScore.text = "" + _score;

		_isBestScore = false;

		charInfo = _myTrans.parent.FindChild("charExpPanel").gameObject;
		
		nextBtn = _myTrans.FindChild("nextBtn").GetComponent<UIButton>();
		nextBtn.onClick.Clear();
		nextBtn.onClick.Add(new EventDelegate(()=>PanelClick()));
		nextBtnLb = nextBtn.transform.FindChild("Label").GetComponent<UILabel>();
		nextBtnLb.text = DataManager.Instance.GetTextData(22);
	}
	
	
	void OnEnable()
	{
		SystemManager.Instance.PlaySfx(7, 0.3f, 1f);
	}
	
	void Update()
	{
		ScoreUpdate();
		ScoreUpdate();
		ScoreUpdate();
		ScoreUpdate();
		ShowCharInfoPanel();
	}
	
	void ScoreUpdate()
	{
		if(_isScoreUpdate)
		{
			if(_gold < _curGold)
			{
				// Gold and experience rise by 1 per step and score by 10. With four steps per
				// frame, 200 gold takes 50 frames.
				_gold += 1;
				_lbGold.text = "" + _gold;
			}
			else
			{
				_goldUpdateDone = true;
			}

			if(_exp < _curExp)
			{
				_exp += 1;
				_lbExp.text = "" + _exp;
			}
			else
			{
				_expUpdateDone = true;
			}
			
			if(_score < _curScore)
			{
				_score += 10;
				_lbScore.text = "" + _score;
				
				if(_bestScore <= _score)
				{
					_bestScore = _score;
					_lbBestScore.text = "" + _bestScore;
				}
			}
			else
			{
				_scoreUpdateDone = true;
			}
		}
	}
	
	/// <summary>
	/// Skips the counting by jumping every figure to its target and marking it done. Before
	/// ShowScore has run, clicks are ignored.
	/// </summary>
	public void PanelClick()
	{
		if(!_isScoreUpdate)
		{
			return;
		}
				
		_score = _curScore;
		_gold = _curGold;
		_exp = _curExp;
		
		_goldUpdateDone = true;
		_expUpdateDone = true;
		_scoreUpdateDone = true;
		
		
		_lbGold.text = "" + _gold;
		_lbExp.text = "" + _exp;
		_lbScore.text = "" + _score;
		
		if(_bestScore <= _score)
		{
			_bestScore = _score;
			_lbBestScore.text = "" + _bestScore;
		}
	}


	
	void ShowCharInfoPanel()
	{
		// Waits for FailEffEnd as well as the three counters. The _startShowCharInfo flag makes
		// the rebinding happen once.
		if(_goldUpdateDone && _expUpdateDone && _scoreUpdateDone && !_startShowCharInfo && _isFailEffEnd)
		{
			_startShowCharInfo = true;
			nextBtn.onClick.Clear();
			nextBtn.onClick.Add(new EventDelegate(()=>BtnClickStartCharInfo()));
		}
	}

	void BtnClickStartCharInfo()
	{
		StartCoroutine(StartCharInfo());
		nextBtn.onClick.Clear();
		_myTrans.GetComponent<TweenScale>().PlayReverse();
	}

	IEnumerator StartCharInfo()
	{
		yield return new WaitForSeconds(0.5f);
		// This panel sets type 1, and the endless result panel sets 0.
		charInfo.GetComponent<CharInfoPanel>().type = 1;
		charInfo.SetActive(true);
		StartCoroutine(ShowCharInfo());
		yield return null;
	}

	public void FailEffEnd()
	{
		_isFailEffEnd = true;
	}

	/// <summary>
	/// Slides this panel to x = -190 over 0.2 s and passes the experience to the character panel
	/// 0.3 s later.
	/// </summary>
	public void MovePanel()
	{
		Vector3 endPos = new Vector3(-190,0,0);
		TweenPosition.Begin(gameObject, 0.2f, endPos);
		StartCoroutine(ShowCharInfo());
	}
	
	IEnumerator ShowCharInfo()
	{
		Debug.Log(_curExp);
		yield return new WaitForSeconds(0.3f);
		charInfo.GetComponent<CharInfoPanel>().SetResultCharInfo(_curExp);
	}
	
	/// <summary>
	/// starCnt is not used by this method.
	/// </summary>
	public void SetScore(int score, int gold, int exp, int starCnt)
	{

		_curScore = score;
		_curGold = gold;
		_curExp = exp;

		// The comparison uses >=, so tying the stored best also counts and rewrites the map entry.
		if(_curScore >= _bestScore)
		{
			_isBestScore = true;
		}
		// Gold is credited immediately, before the counter shows it.
		DataManager.Instance.myData.gold += _curGold;
		StartCoroutine(OnUserInfoUpdate());
	}
	
	IEnumerator ShowScore()
	{
		yield return new WaitForSeconds(0.5f);
		_isScoreUpdate = true;
	}
	
	public void UserInfoUpdate()
	{
		if(_popupBtn != null)
			Destroy(_popupBtn);
		
		StartCoroutine(OnUserInfoUpdate());
	}

	public void ReMapUpdate()
	{
		if(_popupBtn != null)
			Destroy(_popupBtn);
		
		StartCoroutine(OnMapUpdate());
	}

	
	IEnumerator OnUserInfoUpdate()
	{
		yield return new WaitForSeconds(0.1f);
		DataManager.Instance.MapLoadComplete = false;
		// A best score goes through OnMapUpdate, which also ends in ShowScore. Either path enables
		// counting, about 0.6 s or 0.7 s after SetScore.
		if(_isBestScore)
			StartCoroutine(OnMapUpdate());
		else
			StartCoroutine(ShowScore());
		
		
	}

	IEnumerator OnMapUpdate()
	{
		yield return new WaitForSeconds(0.1f);
		// Updates the selected map's entry with the new score, a count of 0 and a condition of 1,
		// then saves the player data.
		DataManager.Instance.myData.mapInfoDataList[DataManager.Instance.SelectMapIndex].count = 0;
		DataManager.Instance.myData.mapInfoDataList[DataManager.Instance.SelectMapIndex].score = _curScore;
		DataManager.Instance.myData.mapInfoDataList[DataManager.Instance.SelectMapIndex].condition = 1;
		
		StartCoroutine(ShowScore());
		// The save runs right after ShowScore starts, and counting begins 0.5 s later in either
		// case.
		DataManager.Instance.DataSave();
	}
	


}
