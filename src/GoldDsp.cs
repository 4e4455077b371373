/*
 * Shows the player's gold in the lbGold label, refreshed every frame.
 */
using UnityEngine;

public class GoldDsp : MonoBehaviour
{
    UILabel                     _lbGold;

    Transform                   _myTrans;

    void Start()
    {
        _myTrans                = transform;

        _lbGold                 = _myTrans.FindChild("lbGold").GetComponent<UILabel>();
    }

    void Update()
    {
        // Zero or negative gold shows 0, because "#,###" would print nothing for 0. Positive
        // values get group separators.
        if (DataManager.Instance.myData.gold <= 0)
            _lbGold.text = "0";
        else
            _lbGold.text = string.Format("{0:#,###}", DataManager.Instance.myData.gold);
    }
}
