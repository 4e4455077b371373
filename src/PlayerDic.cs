/*
 * Shows one card in the collection list and opens a detail popup for it on click. Init turns a
 * zero-based list index into a one-based card number. OnClick opens at most one DicPopup at a
 * time, and its confirm button calls ConfirmBtn, which clears the reference and may advance
 * tutorial step 18.
 */
using UnityEngine;

public class PlayerDic : MonoBehaviour
{
    private Transform _myTrans;
    private int index;
    private UISprite _playerSpr;
    private GameObject _popupBtn;

    void Awake()
    {
        _myTrans = GetComponent<Transform>();
        _playerSpr = _myTrans.FindChild("player").GetComponent<UISprite>();
    }

    public void Init(int idx)
    {
        // Example: idx 0 gives index 1, which selects sprite "card1" and is passed to
        // DicPopup.init.
        index = idx + 1;
        _playerSpr.spriteName = "card" + index;
    }

    public void OnClick()
    {
        Debug.Log(index +" : Dic Popup");

        // Blocks a second popup; only ConfirmBtn nulls the reference again.
        if (_popupBtn != null)
            return;

        _popupBtn = LobbyBase.LoadPanel("DicPopup");
        _popupBtn.GetComponent<DicPopup>().init(index);
        _popupBtn.GetComponent<DicPopup>().confirmBtn.GetComponent<UIButton>().onClick.Add(new EventDelegate(this, "ConfirmBtn"));
    }

    public void ConfirmBtn()
    {
        if (_popupBtn != null)
        {
            Destroy(_popupBtn);
            _popupBtn = null;
        }
        ShowTutorial();
    }

    void ShowTutorial()
    {
        int tutoIndex = TutorialManager.Instance.TutoCount;
        Debug.Log("tutoIndex" + tutoIndex);
        switch (tutoIndex)
        {
            case 18:
                TutorialManager.Instance.TutoComplate(tutoIndex);
                TutorialManager.Instance.SetTutoCount();
                TutorialManager.Instance.SaveTuto(tutoIndex + 1 );
                break;
        }
    }
}
