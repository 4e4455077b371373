/*
 * Shows the player's cash in the lbCash label, re-read from DataManager on every frame.
 */
using UnityEngine;

public class CashDsp : MonoBehaviour
{
    UILabel _lbCash;

    Transform _myTrans;

	// Use this for initialization
	void Start ()
    {
        _myTrans    = transform;

        _lbCash     = _myTrans.FindChild("lbCash").GetComponent<UILabel>();
	}
	
	// Update is called once per frame
	void Update ()
    {
        // Zero and negative amounts use plain formatting, because "#,###" prints nothing for 0.
        // Larger values get group separators, so 1234567 shows as 1,234,567.
        if (DataManager.Instance.myData.cash <= 0)
            _lbCash.text = string.Format("{0}", DataManager.Instance.myData.cash);
        else
            _lbCash.text = string.Format("{0:#,###}", DataManager.Instance.myData.cash);
	}
}
