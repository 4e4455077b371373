/*
 * Scrolls an update notice, loaded from text entry 86, leftward in a loop.
 */
using UnityEngine;

public class UpdateText : MonoBehaviour {
	[SerializeField] Transform _textTrans;
	[SerializeField] UILabel _lbUpdate	;
	
	float _posX	= 0f;
	
	void Start () {
		_textTrans.localPosition = Vector3.zero;
		_lbUpdate.text = DataManager.Instance.GetTextData(86);
	}
	
	// Update is called once per frame
	void Update () {
		// Moves 50 units per second. On reaching -300 it wraps to 300, so one pass over 600 units
		// takes 12 seconds.
		_posX -= Time.deltaTime * 50;
		
		_textTrans.localPosition = new Vector3(_posX, 0.0f, 0.0f);
		
		if(_posX <= -300f)
		{
			_posX = 300f;
		}
		
	}
}
