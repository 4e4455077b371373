/*
 * Shakes one target at a time. Shake starts a coroutine that, after the delay, records the target,
 * its position and the intensity. Update then moves the target to a random point within that
 * radius of the origin, with z forced to 0. Intensity drops by decay each frame, and when it runs
 * out the target is put back at its origin and released.
 */
using UnityEngine;
using System.Collections;

public class ShakeManager : MonoBehaviour {
	
	private Transform _targetObj;
	private Vector3 _originPosition;
	private float _shake_decay;
	private float _shake_intensity;
	
	private bool _isShaking;
	
	private static ShakeManager _instance;
	
	public static ShakeManager Instance{ get { return _instance; } }
	
	void Awake()
	{
		if(_instance == null)
		{
			_instance = this;
		}
	}
	
	void Update(){
		if(_shake_intensity > 0){
			_isShaking = true;
			
			_targetObj.transform.position = _originPosition + Random.insideUnitSphere * _shake_intensity;
			_targetObj.transform.position = new Vector3(_targetObj.transform.position.x, _targetObj.transform.position.y, 0);
			
			// Decay is per frame, not per second: the defaults 0.1 and 0.002 give 50 frames of
			// shaking.
			_shake_intensity -= _shake_decay;
		}else{
			_isShaking = false;
			
			// After a shake, the target is put back at its origin once.
			if(_targetObj != null){
				_targetObj.transform.position = _originPosition;
				_targetObj = null;
			}
		}
	}
	
	bool IsShake(){
		return _isShaking;
	}
	
	public void Shake(GameObject target, float intensity = 0.1f , float decay = 0.002f, float delay = 0f){
		// A call made while a shake is running is ignored, not queued.
		if(_isShaking)return;
		StartCoroutine(Shakeing(target, intensity, decay, delay));
	}
	
	IEnumerator Shakeing(GameObject target, float intensity, float decay, float delay = 0f){
		
        yield return new WaitForSeconds(delay);
        
		_targetObj = target.transform;
		
		_originPosition = _targetObj.position;
		_shake_intensity = intensity;
		_shake_decay = decay;
		
		yield return null;
	}
}
