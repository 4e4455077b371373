/*
 * Popup with two message labels under "popupObj" and a confirm button. The button is hidden at
 * Start and revealed by ShowBtn with text entry 22; OnNoBtnClick destroys the whole popup.
 */
using UnityEngine;

public class VsPopup : MonoBehaviour {
	
	Transform _myTrans	 	= null;
	Transform _popupObj		= null;
	
	public GameObject confirmBtn		= null;
	GameObject _msglb					= null;
	GameObject _msglb2					= null;
	
	UILabel _lbConfirm					= null;
	
	void Awake()
	{
		_myTrans 	= gameObject.transform;
		_popupObj	= _myTrans.FindChild("popupObj").transform;
		
		_msglb 		= _popupObj.FindChild("msglb").gameObject;
		_msglb2		= _popupObj.FindChild("msglb2").gameObject;
		
		// confirmBtn is read in Awake, so it must be assigned in the inspector beforehand.
		_lbConfirm	= confirmBtn.transform.FindChild("lbConfirm").gameObject.GetComponent<UILabel>();
	}
	
	/// <summary>
	/// Leaving out msg2 clears the second label to an empty string.
	/// </summary>
	public void SetMessageLabel(string msg, string msg2 = "") {
		
		_msglb.GetComponent<UILabel>().text = msg;
		_msglb2.GetComponent<UILabel>().text = msg2;
		
	}
	
	public void ShowBtn()
	{
		confirmBtn.SetActive(true);
		
		_lbConfirm.text  = DataManager.Instance.GetTextData(22);
	}
	
	public void OnNoBtnClick() {
		Destroy(gameObject);
	}
	
	void Start () {
		// ShowBtn must be called after Start has run, or this line hides the button again.
		confirmBtn.SetActive(false);
	}
	
	void Update () {
		
	}
}
