/*
 * Shows one ranking row with its rank, name and score, plus the local player's three character
 * slots. Callers set rankOrder, name and score, then call SetRankInfo, which formats them and
 * calls ShowPlayer. The portraits come from DataManager's myData.charDataList, not from the row
 * fields.
 */
using UnityEngine;

public class MyRankInfo : MonoBehaviour
{
	private Transform			_myTrans;
	private UILabel				_lbRankOrder, _lbName, _lbScore;
	
	public int rankOrder=0;
	public string name=string.Empty;
	public int score=0;
	public UISprite[]		_playerSpr=new UISprite[3];
	public UISprite[]		_frameSpr=new UISprite[3];
	public UILabel[]		_lbLv=new UILabel[3];
	
	void Awake() {
		_myTrans = GetComponent<Transform>();
		_lbRankOrder = _myTrans.FindChild("rankOrder").GetComponent<UILabel>();
		_lbName = _myTrans.FindChild("name").GetComponent<UILabel>();
		_lbScore = _myTrans.FindChild("score").GetComponent<UILabel>();
	}

	public void SetRankInfo() {
		// A rank of 0 shows "-", and an empty name falls back to the local userID.
		if(rankOrder==0)
			_lbRankOrder.text = "-";
		else
			_lbRankOrder.text = string.Format("{0}", rankOrder);
		if(name==string.Empty)
			_lbName.text = DataManager.Instance.myData.userID;
		else
			_lbName.text = name;
		// Zero is printed plainly because the "#,###" pattern renders 0 as an empty string;
		// 1234567 comes out as 1,234,567.
		if(score==0)
			_lbScore.text = string.Format("{0}", score);
		else
			_lbScore.text = string.Format("{0:#,###}", score);//1000단위로 컴마를 찍는거

		ShowPlayer();
	}

	public void ShowPlayer() {
		for(int i=0; i<DataManager.CHAR_COUNT; ++i) {
			if(DataManager.Instance.myData.charDataList[i].characterId == 0) {
				_playerSpr[i].spriteName = "com_dino_blank";
				_frameSpr[i].gameObject.SetActive(false);
			}
			else {
				int tempSult = 0;
				var temp = DataManager.Instance.myData.charDataList[i].characterId;
				// Ids come in bands of 15, each with its own frame: id 17 falls in 16–30, becomes
				// 2, and shows com_dino2_a on com_dino_frame1.
				if(temp >= 1 && temp < 16) {
					tempSult = temp;
					_frameSpr[i].spriteName = "com_dino_frame0";
				}
				else if(temp >= 16 && temp < 31) {
					tempSult = temp - 15;
					_frameSpr[i].spriteName = "com_dino_frame1";
				}
				else if(temp >= 31 && temp < 46) {
					tempSult = temp - 30;
					_frameSpr[i].spriteName = "com_dino_frame2";
				}
				_frameSpr[i].gameObject.SetActive(true);
				_playerSpr[i].spriteName = "com_dino" + tempSult + "_a";
				_playerSpr[i].MakePixelPerfect();
				// The displayed level is the stored level plus one, so level 0 shows 1.
				int temp2 = DataManager.Instance.myData.charDataList[i].level+1;
				_lbLv[i].text = "" + temp2;
			}
		}
	}
}
