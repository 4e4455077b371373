/*
 * Fills in the online-mode loss panel with score and points, plays a sound on enable, and half a
 * second after SetScore switches the sibling ResultBtn to its lose buttons.
 */
using UnityEngine;
using System.Collections;


public class LoseOnline : MonoBehaviour
{
	Transform _myTrans;
	
	UILabel _lbScore;
	
	UILabel _lbPoint;
	UILabel _lbPointText;
	
	int _score;
	int _point;

	void Awake ()
	{
		_myTrans = gameObject.transform;

		_lbScore = _myTrans.FindChild("lbScore").GetComponent<UILabel>();

		_lbPoint = _myTrans.FindChild("lbPoint").GetComponent<UILabel>();
		_lbPointText = _myTrans.FindChild("lbPointText").GetComponent<UILabel>();

		_lbPointText.text = DataManager.Instance.GetTextData(29);
	}

	void OnEnable()
	{
		SystemManager.Instance.PlaySfx(7, 0.3f, 1f);
	}

	public void SetScore(int score, int point)
	{
		_score = score;
		_point = point;

		// The "#,###" format turns zero into an empty string, so zero is written as "0". A value
		// like 12345 shows as 12,345 when the culture groups with commas.
		if(_point == 0)
		{
			_lbPoint.text = "0";		
		}
		else
		{
			_lbPoint.text = string.Format("{0:#,###}", _point);
		}

		if(_score == 0)
		{
			_lbScore.text = "0";
		}
		else
		{					
			_lbScore.text = string.Format("{0:#,###}", _score);
		}
		StartCoroutine(ShowBtn());
	}

	IEnumerator ShowBtn()
	{
		yield return new WaitForSeconds(0.5f);
		// ResultBtn is a sibling found by name under this panel's parent.
		transform.parent.FindChild("ResultBtn").GetComponent<ResultBtn>().SetBtn(ResultBtn.ResultState.LoseState);
	}
}
