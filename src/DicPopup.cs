/*
 * A popup that shows one entry from each of the three id blocks side by side and localizes its
 * confirm button. init(idx) feeds idx, idx + 15 and idx + 30 to the three PlayerDicInfo slots, so
 * idx 3 gives 3, 18 and 33, then runs a tutorial step.
 */
using UnityEngine;

public class DicPopup : MonoBehaviour
{
    Transform               _myTrans;

    Transform               _popupObj;
    public GameObject       confirmBtn;
    UILabel                 _lbConfirm;

    /// <summary>
    /// Needs at least three entries, since init fills indices 0 to 2.
    /// </summary>
    public PlayerDicInfo[]   playerDic;

    void Awake ()
    {
        _myTrans        = transform;
        _popupObj       = _myTrans.FindChild("popupObj").transform;
        // Assigned from the popupObj child, replacing any inspector value.
        confirmBtn      = _popupObj.FindChild("confirmBtn").gameObject;
        _lbConfirm      = confirmBtn.transform.FindChild("lbConfirm").gameObject.GetComponent<UILabel>();

        _lbConfirm.text = DataManager.Instance.GetTextData(22);
    }

    public void init(int idx)
    {
        playerDic[0].Init(idx);
        playerDic[1].Init(idx + 15);
        playerDic[2].Init(idx + 30);
        ShowTutorial();
    }


    void ShowTutorial()
    {
        // At count 17, completes that step and advances the count.
        int tutoIndex = TutorialManager.Instance.TutoCount;
        Debug.Log("tutoIndex" + tutoIndex);
        switch (tutoIndex)
        {
            case 17:
                TutorialManager.Instance.TutoComplate(tutoIndex);
                TutorialManager.Instance.SetTutoCount();
                break;
        }
    }
}
