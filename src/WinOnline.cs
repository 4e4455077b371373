/*
 * Fills the online win result with score and point and plays the win sound when enabled. Half a
 * second after SetScore, it tells the sibling ResultBtn to switch to its win state.
 */
using UnityEngine;
using System.Collections;

public class WinOnline : MonoBehaviour {
	Transform _myTrans;
	
	UILabel _lbScore;
	UILabel _lbPoint;
	UILabel _lbPointText;
	
	int _score;
	int _point;
	
	// Use this for initialization
	void Awake () {
		_myTrans = gameObject.transform;
		_lbScore = _myTrans.FindChild("lbScore").GetComponent<UILabel>();
		_lbPoint = _myTrans.FindChild("lbPoint").GetComponent<UILabel>();
		_lbPointText = _myTrans.FindChild("lbPointText").GetComponent<UILabel>();
		_lbPointText.text = DataManager.Instance.GetTextData(29);
	}
	
	void OnEnable(){
		SystemManager.Instance.PlaySfx((int)SystemManager.AudioClipName.WIN , 0.3f, 1.0f);
	}
	
	void Update () {
		
	}
	
	public void SetScore(int score, int point){
		_score = score;
		_point = point;
		
		// The #,### format prints nothing for 0, so zero and below are written as "0"; 1234567
		// becomes "1,234,567".
		if(_point <= 0){
			_lbPoint.text = "0";
		}else{
			_lbPoint.text = string.Format("{0:#,###}", _point);
		}
		
		if(_score <= 0){
			_lbScore.text = "0";
		}else{
			_lbScore.text = string.Format("{0:#,###}", _score);
		}
		
		StartCoroutine(ShowBtn());
	}
	
	IEnumerator ShowBtn(){
		yield return new WaitForSeconds(0.5f);
		transform.parent.FindChild("ResultBtn").GetComponent<ResultBtn>().SetBtn(ResultBtn.ResultState.WinState);
	}
}
