using UnityEngine;

public class BgPanel : MonoBehaviour {
	
	Transform myTrans;
	
	Transform middlebBg1;
	Transform middlebBg2;
	
	void Awake(){
		myTrans = this.GetComponent<Transform>();
		middlebBg1 = myTrans.FindChild("menu_bg").FindChild("middle_bg1");
		middlebBg2 = myTrans.FindChild("menu_bg").FindChild("middle_bg2");
	}
	
	// 메뉴 스크린에 아래 버튼 3개가 생긴 상테에 대한 배경
	public void MenuBgChange(bool change = false){
		
		// 버튼 생겼을 경우
		if(change){
			middlebBg1.gameObject.SetActive(false);
			middlebBg2.gameObject.SetActive(true);			
		}
		// 버튼 없을 경우
		else{
			middlebBg2.gameObject.SetActive(false);
			middlebBg1.gameObject.SetActive(true);				
		}
	}
}
