/*
 * Slides this object between x 630 and x 150 at y -25. OnClicked flips _isOpen, and Update starts
 * a 0.1 second linear TweenPosition toward the matching end on every frame, so a click mid-slide
 * simply retargets the motion.
 */
using UnityEngine;

public class UISlotMove : MonoBehaviour {
	Transform _target;
	
	public bool _isOpen;
	
	Vector3 _startPos;
	Vector3 _endPos;
	
	// Use this for initialization
	void Start () {
		_target = GetComponent<Transform>();
		
		_startPos = new Vector3(630, -25.0f, 0.0f);
		_endPos = new Vector3(150, -25.0f, 0.0f);
	}
	
	public void OnClicked(){
		_isOpen = _isOpen ? false : true;		
	}
	
	// Update is called once per frame
	void Update () {
		if(_isOpen){
			TweenPosition t2 = TweenPosition.Begin(this.gameObject, 0.1f, _endPos);
			t2.method = UITweener.Method.Linear;
			
		}else{
			TweenPosition t1 = TweenPosition.Begin(this.gameObject, 0.1f, _startPos);
			t1.method = UITweener.Method.Linear;
			
		}
	}
}
