/*
 * Plays the closing tutorial dialogue. Each line comes from text entry textIndex plus tutoIndex,
 * and clicks are ignored for 3 seconds while a line is shown. At step 3 the character slides off
 * and the tutorial count is advanced through GameManager.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class LastTuto : MonoBehaviour {

	public GameObject mimi;
	public TypewriterEffect tweff;
	public TypeTextControl typeTextControl;

	public int textIndex;		// textTable number
	int tutoIndex;
	public UILabel tutoLabel;

	bool isAnimationPlay;

	void OnEnable(){
		
		isAnimationPlay = true;
		StartCoroutine("FirstCountLabel");
		// The first line shows at once, and the coroutine moves tutoIndex on after 3 seconds;
		// tutoIndex is not reset here if the object is enabled again.
		tutoLabel.text = DataManager.Instance.GetTextData(textIndex + tutoIndex);
	}
	
	IEnumerator FirstCountLabel(){
		yield return new WaitForSeconds(3.0f);
		tutoIndex++;
		isAnimationPlay = false;
	}
	
	IEnumerator DelayButtonClick (){
		
		tutoLabel.text = DataManager.Instance.GetTextData(textIndex + tutoIndex);
		
		tweff.ResetToBeginning();
		
		yield return new WaitForSeconds(3.0f);
		
		tutoIndex++;
		isAnimationPlay = false;
		
	}

	public void BtnClick(){
		if(isAnimationPlay){
			return;
		}

		isAnimationPlay = true;

		NextTuto ();		
	}

	void NextTuto(){

		if (tutoIndex == 3) {
			
			TweenPosition twPos = mimi.GetComponent<TweenPosition> ();
			// Begin starts the slide; the fields after it set the path from -275 to -525 over 0.3
			// seconds and call EndTuto when done. isAnimationPlay stays true, so later clicks are
			// ignored.
			TweenPosition.Begin (mimi, 0.3f, new Vector3 (-525,-16,0));		
			
			twPos.from = new Vector3 ( -275 ,-16 ,0);
			twPos.to = new Vector3 ( -525 ,-16 ,0);
			twPos.duration = 0.3f;
			twPos.onFinished.Add(new EventDelegate(this, "EndTuto"));	

		} else {
			StartCoroutine ("DelayButtonClick");
		}
	}

	void EndTuto(){

		GameManager.Instance.TutorialCounting ();
	}

}
