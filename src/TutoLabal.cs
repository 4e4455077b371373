/*
 * Fills its label each time it is enabled. In the UITest scene it uses fixed text, when the saved
 * tutorial count is 27 it uses text entry 165, and otherwise it uses entry textIndex.
 */
using UnityEngine;

public class TutoLabal : MonoBehaviour {

	Transform _myTrans;
	UILabel _tutoLabel;
	public int textIndex;
	
	void Awake()
	{
		
		_myTrans = gameObject.transform;
		_tutoLabel  = _myTrans.GetComponent<UILabel>();
		
		_tutoLabel.text = "";
		
	}
	
	void OnEnable()
	{
		if(Application.loadedLevelName == "UITest")
		{
			_tutoLabel.text = "이외에도 온라인대전, 무한모드 등 다양한 컨텐츠가 있으니 자유롭게 게임을 즐기세요. 수고하셨습니다";
			return;
		}
		
		
		if(DataManager.Instance.myData.tutoCnt == 27)
		{
			_tutoLabel.text = DataManager.Instance.GetTextData(165);
			return;
		}
		_tutoLabel.text = DataManager.Instance.GetTextData(textIndex);
		
		}
		
	
}
