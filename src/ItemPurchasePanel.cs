/*
 * Sets up a purchase prompt's texts from the data manager and handles its two buttons. Confirm
 * calls the Android item package, and close returns to the menu through the Loading scene.
 */
using UnityEngine;
using System.Collections;

public class ItemPurchasePanel : MonoBehaviour
{
	Transform myTrans;

	public UIButton confirmBtn;
    UILabel confirmBtnLb;

	public UIButton closeBtn;

	public UILabel msgLb;
	public UILabel msgLb1;

    void Awake()
    {
        myTrans = GetComponent<Transform>();

		confirmBtnLb = confirmBtn.transform.FindChild("Label").GetComponent<UILabel>();
		confirmBtnLb.text = DataManager.Instance.GetTextData(116);

		msgLb.text = DataManager.Instance.GetTextData(113);
		// Both message labels receive the same text entry.
		msgLb1.text = DataManager.Instance.GetTextData(113);
    }

	public void ConfirmBtnClick()
	{
		AndroidManager.Instance.ItemPackage();
	}

    public void CloseBtnClick()
    {
        StartCoroutine(GoMenuScene());
    }

    public IEnumerator GoMenuScene()
    {
        // The target scene name is set first. The Loading level then loads asynchronously 0.5 s
        // later.
        SceneManager.Instance.sceneName = "menu";

        yield return new WaitForSeconds(0.5f);
        Application.LoadLevelAsync("Loading");
        yield return null;
    }
}
