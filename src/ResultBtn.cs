/*
 * Shows the win or lose buttons on the result screen and handles closing it. SetBtn records a
 * GameMenu value, activates the matching button, and on a win may start a tutorial step. Closing
 * waits 0.5 s and loads the Loading level. The lose close button sometimes opens the item purchase
 * panel instead.
 */
using UnityEngine;
using System.Collections;

public class ResultBtn : MonoBehaviour
{
	private ResultState _resultState;

    Transform myTrans;

	public UILabel lbWinClose;
	public UILabel lbLoseClose;

    public UILabel lbRestart;

	public GameObject winBtn;
	public GameObject loseBtn;

	public GameObject itemPurchasePanel;

	bool tuto = false;
	
	public enum ResultState
	{
		WinState,
		LoseState
	}

	void Start()
    {
        myTrans = GetComponent<Transform>();

		// This overwrites any inspector value with the sibling found by name.
		itemPurchasePanel = myTrans.parent.FindChild("itemPurchasePanel").gameObject;

		lbWinClose.text = DataManager.Instance.GetTextData(22);
		lbLoseClose.text = DataManager.Instance.GetTextData(22);
        lbRestart.text = DataManager.Instance.GetTextData(112);
    }
	
	public void SetBtn(ResultState rststate)
	{
		_resultState = rststate;
		
		switch(_resultState)
		{
		case ResultState.WinState:
			// A win stores GameMenu 7 and a loss stores 2.
			DataManager.Instance.GameMenu = 7;
			winBtn.SetActive(true);

			ShowTutorial();

			break;
		case ResultState.LoseState:
			DataManager.Instance.GameMenu = 2;
			loseBtn.SetActive(true);
			break;
		}
	}

	void ShowTutorial()
	{
		// The tuto flag allows at most one tutorial start per instance. Map 1 sets tutoCount 4.
		// Map 2 sets tutoCount 11 and saves tutorial step 29.
		if(!tuto && DataManager.Instance.myData.tutoCnt < DataManager.Instance.firstTuto 
		   && DataManager.Instance.SelectMapIndex == 1)
		{
			tuto = true;
			
			GameManager.Instance.tutoCount = 4;
			GameManager.Instance.TutorialCounting();
		}

		if(!tuto && DataManager.Instance.myData.tutoCnt < DataManager.Instance.secondTuto 
		   && DataManager.Instance.SelectMapIndex == 2)
		{
			tuto = true;
			GameManager.Instance.tutoCount = 11;
			DataManager.Instance.SaveTuto(29);
			GameManager.Instance.TutorialCounting();
		}
	}
	
	public void CloseBtn()
	{
		StartCoroutine(GoMenuScene());
	}

	public void LoseCloseBtn()
	{
		// Random.Range with ints returns 0 to 99. Values 0 to 70, 71 of the 100, go back to the
		// menu, and the other 29 open the purchase panel.
		int lucky = Random.Range(0, 100);
		// Scaling to zero hides the lose button set without deactivating it.
		loseBtn.transform.localScale = new Vector3(0,0,0);

		Debug.Log(lucky);
		if(lucky <= 70)
		{
			CloseBtn();
		}
		else
		{
			// The close label is switched to the same text entry the purchase panel uses for its
			// confirm button.
			lbLoseClose.text = DataManager.Instance.GetTextData(116);
			itemPurchasePanel.SetActive(true);
		}
	}

	IEnumerator GoMenuScene()
	{
		SceneManager.Instance.sceneName = "menu";

		yield return new WaitForSeconds(0.5f);
		Application.LoadLevelAsync("Loading");
		yield return null;
	}
}
