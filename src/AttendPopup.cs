/*
 * Builds an attendance grid of reward slots under _attendPanel, marks the days already attended,
 * then plays a seal stamp on today's slot and unlocks the confirm button. SetAttendCount must run
 * before SealAnimation, because it sets currentDay, the index that both the seal and OnSealFinish
 * use.
 */
using UnityEngine;

public class AttendPopup : MonoBehaviour {
	
	public Transform _attendPanel;
	GameObject _rewardPrefabs;
	GameObject[] _rewardObj;	
	int rewardCount = DataManager.ATTEND_MAX_COUNT;
	
	public GameObject confirmBtn;
	UILabel _lbConfirm;
	public GameObject sealObj;
	int currentDay;
	public UILabel _title;
	
	void Awake(){
		// Confirm stays unclickable until the seal tween finishes and OnSealFinish re-enables its
		// collider.
		confirmBtn.GetComponent<BoxCollider>().enabled = false;	
		_lbConfirm = confirmBtn.transform.FindChild("lbConfirm").gameObject.GetComponent<UILabel>();
		
		_rewardObj = new GameObject[rewardCount];
		
		for(int i=0;i<rewardCount;i++){
			_rewardObj[i] = LobbyBase.LoadPanel("reward");
			_rewardObj[i].transform.parent = _attendPanel;
			_rewardObj[i].transform.localScale = new Vector3(1f,1f,1f);
			// Seven slots per row, 99 units apart and centred, so x runs from -297 to 297, with
			// rows at y 105, 21, -63 and -147; for i = 9 the slot is in row two at x = 2*99-297 =
			// -99, y = 21.
			if(i<7){
				_rewardObj[i].transform.localPosition = new Vector3(i*99-297,105,0);
			}
			else if(i>=7 && i<14){
				_rewardObj[i].transform.localPosition = new Vector3((i-7)*99-297,21,0);	
			}
			else if(i>=14 && i<21){
				_rewardObj[i].transform.localPosition = new Vector3((i-14)*99-297,-63,0);	
			}
			else{
				_rewardObj[i].transform.localPosition = new Vector3((i-21)*99-297,-147,0);		
			}
		}
	}
	void Start(){
		_lbConfirm.text = DataManager.Instance.GetTextData(22);
		_title.text = DataManager.Instance.GetTextData(109); 
	}
	
	void Update(){
	}
	
	public void SetAttendCount(int count){
		currentDay = count;		
		Debug.Log(currentDay + " 일 츨석");		
		for(int i=0;i<rewardCount;i++){
			bool b = false;
			// Days before count are shown as collected; for example, count 3 marks slots 0, 1 and
			// 2, leaving slot 3 as today's slot for the seal.
			if(i < currentDay){
				b = true;	
			}
			_rewardObj[i].GetComponent<Reward>().Init(DataManager.Instance.attendDate.list[i].reward, DataManager.Instance.attendDate.list[i].ea, b);	
		}	
	}
	
	public void SealAnimation(){
		 
		sealObj.transform.localPosition = _rewardObj[currentDay].transform.localPosition;
		sealObj.SetActive(true);
		sealObj.GetComponentInChildren<TweenAlpha>().ResetToBeginning();
		sealObj.GetComponentInChildren<TweenScale>().ResetToBeginning();
		sealObj.GetComponentInChildren<TweenScale>().onFinished.Add( new EventDelegate( this, "OnSealFinish") );
		
		SystemManager.Instance.PlaySfx(8,0.6f);		
	}
	
	void OnSealFinish(){
		_rewardObj[currentDay].GetComponent<Reward>().SetComplete();
		confirmBtn.GetComponent<BoxCollider>().enabled = true;
		confirmBtn.GetComponent<UIButton>().onClick.Add(new EventDelegate(this,"AttendConfirm"));
	}
	
	void AttendConfirm(){
		DataManager.Instance.AttendConfirm();
	}
}
