/*
 * Configures a popup dialog whose visible widgets depend on popupState. Awake finds child objects
 * by name. Start reads popupState once to show or hide the OK/No buttons, the confirm button, the
 * ID input and the option group, and fills their labels from DataManager text entries. Update
 * keeps copying the typed ID while the popup is in InputID mode. Callers set popupState and the
 * message before Start runs, and may add click handlers to okBtn or confirmBtn once Awake has
 * filled them in.
 */
using UnityEngine;

public enum PopupState
{
    None,
    Confirm,
    YesNo,
    InputID,
    MenuOption,
    GameOption
}

public class Popup : MonoBehaviour 
{
    private Transform _myTrans;
    private Transform _popupObj;

    public GameObject okBtn;
    public GameObject noBtn;
    public GameObject confirmBtn;

    private GameObject _msglb;
    private GameObject _msglb2;
    private GameObject _inputID;

    private GameObject _option;
    
    private string _id;

    private UILabel _lbOk;
    private UILabel _lbNo;
    private UILabel _lbConfirm;

    /// <summary>
    /// Start reads this once to lay out the widgets, so a later change has no effect on layout.
    /// Update reads it every frame, so a change still turns ID copying on or off.
    /// </summary>
    public PopupState popupState = PopupState.None;
   
    /// <summary>
    /// Holds the last value copied by Update and stays null until the popup has spent a frame in
    /// InputID state.
    /// </summary>
    public string UserID
    {
        get
        {
            return _id;
        }
    }

    void Awake()
    {
        // Child lookups use exact names, so a renamed child makes FindChild return null and the
        // next .gameObject throws. The public button fields are overwritten here, replacing any
        // Inspector assignment.
        _myTrans = gameObject.transform;        
        _popupObj = _myTrans.FindChild("popupObj").transform;
        
        okBtn = _popupObj.FindChild("okBtn").gameObject;
        noBtn = _popupObj.FindChild("noBtn").gameObject;        
        _msglb = _popupObj.FindChild("msglb").gameObject;
        _msglb2 = _popupObj.FindChild("msglb2").gameObject;
        confirmBtn = _popupObj.FindChild("confirmBtn").gameObject;
        _inputID = _popupObj.FindChild("inputID").gameObject;
        _option = _popupObj.FindChild("option").gameObject;

        _lbOk = okBtn.transform.FindChild("lbOk").gameObject.GetComponent<UILabel>();
        _lbNo = noBtn.transform.FindChild("lbNo").gameObject.GetComponent<UILabel>();
        _lbConfirm = confirmBtn.transform.FindChild("lbConfirm").gameObject.GetComponent<UILabel>();
    }

	void Start () 
    {
        // None matches no case, so every widget keeps its prefab state. MenuOption and GameOption
        // leave the message label where the prefab put it.
        switch(popupState)
        {
            case PopupState.Confirm:
                okBtn.SetActive(false);
                noBtn.SetActive(false);

                _msglb.transform.localPosition = new Vector3(0f, 25f, 0f);
                confirmBtn.SetActive(true);
                _inputID.SetActive(false);
                _option.SetActive(false);

                _lbConfirm.text = DataManager.Instance.GetTextData(22);
                break;

            case PopupState.YesNo:
                okBtn.SetActive(true);
                noBtn.SetActive(true);

                _msglb.transform.localPosition = new Vector3(0f, 25f, 0f);
                confirmBtn.SetActive(false);
                _inputID.SetActive(false);
                _option.SetActive(false);

                _lbOk.text = DataManager.Instance.GetTextData(20);
                _lbNo.text = DataManager.Instance.GetTextData(21);
                break;

            case PopupState.InputID:
                okBtn.SetActive(false);
                noBtn.SetActive(false);

                // The message sits at y 60 here, higher than the 25 used in Confirm and YesNo
                // modes, because the ID input is also shown.
                _msglb.transform.localPosition = new Vector3(0f, 60f, 0f);
                confirmBtn.SetActive(true);
                _inputID.SetActive(true);
                _option.SetActive(false);

                _lbConfirm.text = DataManager.Instance.GetTextData(22);

                // Clears the input field, so Update starts copying from empty text.
                InputRandomID();
                break;

            case PopupState.MenuOption:
                okBtn.SetActive(false);
                noBtn.SetActive(false);
                confirmBtn.SetActive(true);
                _inputID.SetActive(false);
                _option.SetActive(true);

                _lbConfirm.text = DataManager.Instance.GetTextData(22);
                break;

            case PopupState.GameOption:
                okBtn.SetActive(true);
                noBtn.SetActive(true);
                confirmBtn.SetActive(false);
                _inputID.SetActive(false);
                _option.SetActive(true);

                _lbOk.text = DataManager.Instance.GetTextData(72);
                _lbNo.text = DataManager.Instance.GetTextData(71);
                _lbConfirm.text = DataManager.Instance.GetTextData(22);
                break;
        }
	}
	
	void Update () 
    {
        if(popupState == PopupState.InputID)
        {
            // Reads the label text rather than UIInput.value, and pushes it to DataManager on
            // every frame, not just when the text changes.
            _id = _inputID.GetComponent<UIInput>().label.text;
            DataManager.Instance.SetInputID(_id);
        }
	}

    /// <summary>
    /// Passing only msg blanks the second label, because msg2 defaults to empty.
    /// </summary>
    public void SetMessageLabel(string msg, string msg2 = "")
    {
        _msglb.GetComponent<UILabel>().text = msg;
        _msglb2.GetComponent<UILabel>().text = msg2;
    }

    public void OnOkBtnClick()
    {
    }

    public void OnNoBtnClick()
    {
        // Destroys the whole popup object, including this component.
        Destroy(this.gameObject);
    }

    public void InputRandomID()
    {
        _inputID.GetComponent<UIInput>().value = string.Empty;
    }
}
