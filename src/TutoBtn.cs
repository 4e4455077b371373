/*
 * Tutorial button that ignores clicks for 3 seconds after each enable. After that, one click
 * slides mimi left over 0.3 seconds and then advances the tutorial in the Menu or Game scene.
 */
using UnityEngine;
using System.Collections;

public class TutoBtn : MonoBehaviour {
	
	public int tutoIndex = 0;
	public GameObject mimi;
	
	private bool isAnimationPlay = false;
	
	void OnEnable(){
		
		isAnimationPlay = true;
		
		StartCoroutine("DelayButtonClick");
	}
	
	IEnumerator DelayButtonClick()
	{
		yield return new WaitForSeconds(3f);
		isAnimationPlay = false;
	}
	
	public void BtnClick(){
		if(isAnimationPlay)
			return;
		
		// Stays blocked after one accepted click, until the next OnEnable restarts the 3-second
		// delay.
		isAnimationPlay = true;
		
		if(mimi == null)
			return;	
		
		TweenPosition tp = mimi.GetComponent<TweenPosition>();
		TweenPosition.Begin(mimi, 0.3f, new Vector3(-525.0f , -16.0f , 0.0f));
		
		tp.from = new Vector3(-275.0f, -16.0f, 0.0f);
		tp.to = new Vector3(-525.0f, -16.0f, 0.0f);
		tp.duration = 0.3f;
		// NextTuto runs when the tween finishes, not when the button is clicked.
		tp.onFinished.Add (new EventDelegate(this, "NextTuto"));
		
	}
	
	public void NextTuto()
	{
		if (Application.loadedLevelName == "Menu")
		{
			TutorialManager.Instance.TutoComplate(tutoIndex);
			TutorialManager.Instance.SetTutoCount();
		}
		else if (Application.loadedLevelName == "Game")
		{
			// In the Game scene, sets the count to 3 before asking GameManager to continue
			// counting.
			GameManager.Instance.tutoCount = 3;
			GameManager.Instance.TutorialCounting();
		}
	}
}
