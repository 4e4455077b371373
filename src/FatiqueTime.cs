/*
 * Shows the fatique count and its refill timer, re-read from DataManager on every frame.
 */
using UnityEngine;

public class FatiqueTime : MonoBehaviour
{
    UILabel                       _lbFatiqueNum;
    UILabel                       _lbFatiquetTime;

    Transform                     _myTrans;

    void Start()
    {
        _myTrans                    = transform;

        _lbFatiqueNum               = _myTrans.FindChild("lbFatiqueNum").GetComponent<UILabel>();
        _lbFatiquetTime             = _myTrans.FindChild("lbFatiqueTime").GetComponent<UILabel>();
    }

    void Update()
    {
        // Infinite fatique blanks the count and shows FULL. Otherwise fatique[0] is shown, with
        // the timer while DataManager.FartiqueCount is true and FULL when it is false.
        if (DataManager.Instance.myData.isInfiniteFatique)
        {
            _lbFatiqueNum.text          = string.Empty;
            _lbFatiquetTime.text        = "FULL";
        }
        else
        {
            _lbFatiqueNum.text = string.Format("{0}", DataManager.Instance.myData.fatique[0]);
            if(DataManager.Instance.FartiqueCount)
                _lbFatiquetTime.text        = string.Format("{0}", DataManager.Instance.FartiqueTimer);
            else
                _lbFatiquetTime.text        = "FULL";

        }
    }
}
