/*
 * Refreshes the fatique count and refill timer from DataManager every frame, and sends clicks on
 * its child button to DataManager.FatiqueCharge.
 */
using UnityEngine;

public class RankFatiqueTime : MonoBehaviour 
{
    private UILabel _lbFatiqueNum;
    private UILabel _lbFatiquetTime;

    private Transform _myTrans;

    UIButton _fatiqueBtn;

    void Start () 
    {
        _myTrans = gameObject.transform;
        _lbFatiqueNum = _myTrans.FindChild("lbFatiqueNum").GetComponent<UILabel>();
        _lbFatiquetTime = _myTrans.FindChild("lbFatiqueTime").GetComponent<UILabel>();
        _fatiqueBtn = _myTrans.FindChild("fatigueBtn").GetComponent<UIButton>();

        // The delegate binds by method name, so renaming PurchaseFatique breaks the click without
        // a compile error.
        _fatiqueBtn.onClick.Add(new EventDelegate(this, "PurchaseFatique"));
    }

    void Update () 
    {
        _lbFatiqueNum.text = string.Format("{0}", DataManager.Instance.myData.fatique[1]);

        // While this flag is false, the label shows FULL instead of the timer.
        if(DataManager.Instance.OnlineFartiqueCount)
        {
            _lbFatiquetTime.text = string.Format("{0}", DataManager.Instance.OnlineTimer);
        }
        else
        {
            _lbFatiquetTime.text = "FULL";
        }
	}

    private void PurchaseFatique()
    {
        DataManager.Instance.FatiqueCharge();
    }
}
