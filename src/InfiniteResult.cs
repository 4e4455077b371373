/*
 * Runs the endless-mode result panel, counting each figure up from zero to its final value.
 * SetScore stores the targets, saves a new best score to PlayerPrefs, adds the gold to the
 * player's data, and enables counting 0.6 s later through OnUserInfoUpdate and ShowScore. Update
 * advances all counters each frame. Once every counter is done, StarCounting opens the character
 * panel after one second and rebinds the next button. Before that point, the next button skips the
 * counting. Afterwards, it shrinks this panel and passes the experience to the character panel.
 */
using UnityEngine;
using System.Collections;


public class InfiniteResult : MonoBehaviour
{
	GameObject _popupBtn;
	GameObject _loadingProgress;

	Transform _myTrans;

	UILabel _lbScore;

	UILabel _lbBestScore;
	UILabel _lbBestScoreText;

	UILabel _lbEnemy;
	UILabel _lbEnemyText;

	UILabel _lbDest;
	UILabel _lbDestText;

	UILabel _lbCombo;
	UILabel _lbComboTex;

	UILabel _lbGold;
	UILabel _lbGoldText;

	UILabel _lbExp;
	UILabel _lbExpText;

	/// <summary>
	/// Targets passed to SetScore. The matching fields without the prefix are the values shown so
	/// far; they start at zero and climb toward these.
	/// </summary>
	int _curScore;
	int _curEnemy;
	int _curDest;
	int _curCombo;
	int _curGold;
	int _curExp;

	
	int _bestScore;

	int _score;
	int _enemy;
	int _dest;
	int _combo;
	int _gold;
	int _exp;

	/// <summary>
	/// Set by ShowScore. Until then ScoreUpdate does nothing and PanelClick returns early.
	/// </summary>
	bool _isScoreUpdate = false;

	/// <summary>
	/// Each flag is set once its counter has reached its target. StarCounting needs all six.
	/// </summary>
	bool _enemyUpdateDone = false;
	bool _destUpdateDone = false;
	
	bool _comboUpdateDone = false;
	bool _goldUpdateDone = false;
	bool _expUpdateDone = false;
	bool _scoreUpdateDone = false;
	
	/// <summary>
	/// Keeps StarCounting's completion block from running more than once.
	/// </summary>
	bool _isComplete = false;
	
	bool _isBestScore = false;

	UIButton nextBtn;
	UILabel nextBtnLb;

	GameObject charInfo;

	void Awake()
	{
		_myTrans = gameObject.transform;
		
		_lbScore = _myTrans.FindChild("lbScore").GetComponent<UILabel>();

		_lbBestScore = _myTrans.FindChild("lbBestScore").GetComponent<UILabel>();
		_lbBestScoreText = _myTrans.FindChild("lbBestScoreText").GetComponent<UILabel>();
		
		_lbEnemy = _myTrans.FindChild("lbEnemy").GetComponent<UILabel>();
		_lbEnemyText = _myTrans.FindChild("lbEnemyText").GetComponent<UILabel>();
		
		_lbDest = _myTrans.FindChild("lbDest").GetComponent<UILabel>();
		_lbDestText = _myTrans.FindChild("lbDestText").GetComponent<UILabel>();
		
		_lbCombo = _myTrans.FindChild("lbCombo").GetComponent<UILabel>();
		_lbComboTex = _myTrans.FindChild("lbComboTex").GetComponent<UILabel>();

		_lbGold = _myTrans.FindChild("lbGold").GetComponent<UILabel>();
		_lbGoldText = _myTrans.FindChild("lbGoldText").GetComponent<UILabel>();

		_lbExp = _myTrans.FindChild("lbExp").GetComponent<UILabel>();
		_lbExpText = _myTrans.FindChild("lbExpText").GetComponent<UILabel>();
		
		_lbBestScoreText.text = DataManager.Instance.GetTextData(25);
		_lbEnemyText.text = DataManager.Instance.GetTextData(75);
		_lbDestText.text = DataManager.Instance.GetTextData(76);
		_lbComboTex.text = DataManager.Instance.GetTextData(77);
		_lbGoldText.text = DataManager.Instance.GetTextData(26);
		_lbExpText.text = DataManager.Instance.GetTextData(27);

		// GetInt returns 0 when no best score has been saved yet.
		_bestScore = PlayerPrefs.GetInt("InfiniteScore");
		_lbBestScore.text = "" + _bestScore;

		// The counters are still zero here, so every figure starts at 0.
		_lbEnemy.text = "" + _enemy;
		_lbDest.text = "" + _dest;
		_lbCombo.text = "" + _combo;

		_lbGold.text = "" + _gold;
		
		_lbExp.text = "" + _exp;

		_lbScore.text = "" + _score;

		_isBestScore = false;

		_isComplete = false;
		// The character panel is a sibling found by name under the same parent, and it must exist.
		charInfo = _myTrans.parent.FindChild("charExpPanel").gameObject;

		
		nextBtn = _myTrans.FindChild("nextBtn").GetComponent<UIButton>();
		nextBtn.onClick.Clear();
		// This first listener only skips the counting. StarCounting replaces it once every counter
		// is done.
		nextBtn.onClick.Add(new EventDelegate(()=>PanelClick()));
		nextBtnLb = nextBtn.transform.FindChild("Label").GetComponent<UILabel>();
		nextBtnLb.text = DataManager.Instance.GetTextData(22);
	}

	
	void OnEnable()
	{
		SystemManager.Instance.PlaySfx((int)SystemManager.AudioClipName.WIN, 0.3f, 1f);
				
	}

	
	void Update ()
	{
		// Four steps per frame make the counters move four times as fast. A score target of 1000,
		// rising by 10 per step, is reached in 25 frames.
		ScoreUpdate();
		ScoreUpdate();
		ScoreUpdate();
		ScoreUpdate();		
		StarCounting();
	}

	void ScoreUpdate()
	{
		if(_isScoreUpdate)
		{
			// Gold, experience and score rise by 10 per step. Enemy, destroyed and combo counts
			// rise by 1.
			if(_gold < _curGold)
			{
				_gold += 10;
				_lbGold.text = "" + _gold;
			}
			else
			{
				_goldUpdateDone = true;
			}
			
			if(_enemy < _curEnemy)
			{
				_enemy += 1;
				_lbEnemy.text = "" + _enemy;
			}
			else
			{
				_enemyUpdateDone = true;
			}

			if(_dest < _curDest)
			{
				_dest += 1;
				_lbDest.text = "" + _dest;
			}
			else
			{
				_destUpdateDone = true;
			}

			if(_combo < _curCombo)
			{
				_combo += 1;
				_lbCombo.text = "" + _combo;
			}
			else
			{
				_comboUpdateDone = true;
			}

			if(_exp < _curExp)
			{
				_exp += 10;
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

				// The best label follows the score upward as soon as it ties or passes the stored
				// best.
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
	/// Jumps every figure to its target and marks it done, so the next Update's StarCounting call
	/// completes the panel.
	/// </summary>
	public void PanelClick()
	{
		if(!_isScoreUpdate)
		{
			return;
		}
		
		
		_score = _curScore;
		_enemy = _curEnemy;
		_dest = _curDest;
		_combo = _curCombo;
		_gold = _curGold;
		_exp = _curExp;
		
		_goldUpdateDone = true;
		_enemyUpdateDone = true;
		_destUpdateDone = true;
		_comboUpdateDone = true;
		_expUpdateDone = true;		
		_scoreUpdateDone = true;		
		
		_lbGold.text = "" + _gold;
		_lbEnemy.text = "" + _enemy;
		_lbDest.text = "" + _dest;
		_lbCombo.text = "" + _combo;
		_lbExp.text = "" + _exp;
			
		_lbScore.text = "" + _score;
		
		if(_bestScore <= _score)
		{
			_bestScore = _score;
			_lbBestScore.text = "" + _bestScore;
		}
	}

	void StarCounting()
	{
		if(_goldUpdateDone && 
		   _expUpdateDone && 
		   _scoreUpdateDone && 
		   _comboUpdateDone && 
		   _destUpdateDone && 
		   _enemyUpdateDone && 
		   !_isComplete)
		{
			// The flag is set before the work, so the following frames skip this block.
			_isComplete = true;

			ScoreDone();
			// From here on, the next button leads to the character panel instead of skipping the
			// counting.
			nextBtn.onClick.Clear();
			nextBtn.onClick.Add(new EventDelegate(()=>BtnClickStartCharInfo()));
		}
	}

	/// <summary>
	/// crit is only logged, and none of these fields keeps it.
	/// </summary>
	public void SetScore(int score, int gold, int exp, int npc, int destBl, int crit, int combo)
	{
		_curEnemy = npc;
		_curDest = destBl;
		_curCombo = combo;
		_curScore = score;
		_curGold = gold;
		_curExp = exp;
		
		// The comparison uses >=, so a score equal to the best one is written again.
		if(_curScore >= _bestScore)
		{
			_isBestScore = true;
			
			PlayerPrefs.SetInt("InfiniteScore", _curScore);
		}

		Debug.Log(score + "  " + npc + "  " + crit + "  " + destBl + "  " + combo);

		// Gold is credited to the player's data at once, before the counter has shown it.
		DataManager.Instance.myData.gold += _curGold;
		StartCoroutine(OnUserInfoUpdate());
	}
	
	/// <summary>
	/// Destroys the popup button if one is set, then repeats the delayed start of counting.
	/// </summary>
	public void UserInfoUpdate()
	{
		if(_popupBtn != null)
			Destroy(_popupBtn);
		
		StartCoroutine(OnUserInfoUpdate());
	}

	public void ScoreDone()
	{
		StartCoroutine(OnCharInfo());
	}



	/// <summary>
	/// Slides this panel to x = -190 over 0.2 s while the experience is passed to the character
	/// panel 0.3 s later.
	/// </summary>
	public void MovePanel()
	{
		Vector3 endPos = new Vector3(-190,0,0);
		TweenPosition.Begin(gameObject, 0.2f, endPos);

		StartCoroutine(ShowCharInfo());
	}

	/// <summary>
	/// Clearing the listener makes further clicks do nothing while the scale tween plays backward
	/// and StartCharInfo waits 0.5 s.
	/// </summary>
	void BtnClickStartCharInfo()
	{
		StartCoroutine(StartCharInfo());
		nextBtn.onClick.Clear();
		_myTrans.GetComponent<TweenScale>().PlayReverse();
	}

	IEnumerator StartCharInfo()
	{
		Debug.Log("StartCharInfo");
		yield return new WaitForSeconds(0.5f);
		
		// This panel sets type 0, and the single-map result panel sets 1.
		charInfo.GetComponent<CharInfoPanel>().type = 0;
		charInfo.SetActive(true);

		StartCoroutine(ShowCharInfo());

		yield return null;
	}

	IEnumerator ShowCharInfo()
	{
		Debug.Log(_curExp);
		yield return new WaitForSeconds(0.3f);
		// Passes the target experience, not the counter's current value.
		charInfo.GetComponent<CharInfoPanel>().SetResultCharInfo(_curExp);
	}

	IEnumerator ShowScore()
	{
		yield return new WaitForSeconds(0.5f);
		_isScoreUpdate = true;
	}

	IEnumerator OnCharInfo()
	{
		yield return new WaitForSeconds(1.0f);

		charInfo.SetActive(true);
		yield return null;
	}

	IEnumerator OnUserInfoUpdate()
	{
		yield return new WaitForSeconds(0.1f);
		// The MapLoadComplete flag is cleared 0.1 s after SetScore. ShowScore then enables
		// counting 0.5 s later.
		DataManager.Instance.MapLoadComplete = false;
		StartCoroutine(ShowScore());
	}
}
