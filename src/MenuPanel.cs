/*
 * Fills the lobby menu's four button captions from the text table. Awake finds each button's child
 * Label by path, and Start writes the texts. The children gachaBtn, myinfoBtn, singleStartBtn and
 * networkStartBtn must exist, or Awake throws.
 */
using UnityEngine;

public class MenuPanel : MonoBehaviour
{
	private Transform			_myTrans;
	private UILabel				_menu1Btn, _menu2Btn, _lbOnlineBtn, _lbSingleBtn;

	void Awake () {
		_myTrans = gameObject.transform;
		_menu1Btn = _myTrans.FindChild("gachaBtn").transform.FindChild("Label").GetComponent<UILabel>();
		_menu2Btn = _myTrans.FindChild("myinfoBtn").transform.FindChild("Label").GetComponent<UILabel>();
		_lbSingleBtn = _myTrans.FindChild("singleStartBtn").transform.FindChild("Label").GetComponent<UILabel>();
		_lbOnlineBtn = _myTrans.FindChild("networkStartBtn").transform.FindChild("Label").GetComponent<UILabel>();
	}

	void Start()
	{
		SetBtnText();
	}

	private void SetBtnText() {
		_menu1Btn.text = DataManager.Instance.GetTextData(79);
		_menu2Btn.text = DataManager.Instance.GetTextData(80);
		_lbSingleBtn.text = DataManager.Instance.GetTextData(17);
		_lbOnlineBtn.text = DataManager.Instance.GetTextData(16);
	}
}
