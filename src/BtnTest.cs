/*
 * On click it tests for tutorial step 5 and does nothing else.
 */
using UnityEngine;

public class BtnTest : MonoBehaviour {
	
	void OnClick(){
		if(TutorialManager.Instance.TutoCount == 5){
		}
	}
}
