/*
 * A tutorial label whose text comes from DataManager's text table at textIndex.
 */
using UnityEngine;

public class GameTutoLabel : MonoBehaviour
{
    Transform _myTrans;
    UILabel _tutoLabel;
    public int textIndex;
    void Awake ()
    {
        _myTrans = transform;

        _tutoLabel = _myTrans.GetComponent<UILabel>();
        _tutoLabel.text = string.Empty;
    }
	
	void OnEnable()
    {     
        // Awake blanks the label, and each enable reloads it, so a changed textIndex shows on the
        // next enable.
        _tutoLabel.text = DataManager.Instance.GetTextData(textIndex);
	}
}
