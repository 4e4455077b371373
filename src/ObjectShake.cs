using UnityEngine;
using System.Collections;

/// <summary>
/// Shakes its own object: Shake(time, delay, amount) waits delay seconds, then for time seconds
/// moves the object off its place by up to amount each frame, and puts it back where it was. A
/// shake that comes while one runs only makes it last longer or stronger.
/// </summary>
public class ObjectShake : MonoBehaviour
{
	Transform _myTrans;
	Vector3 _originPosition;
	float _timeLeft;
	float _amount;
	bool _isShaking;

	void Awake()
	{
		_myTrans = GetComponent<Transform>();
	}

	void OnDisable()
	{
		// The coroutine stops with the object, so the position is put back here.
		if (_isShaking)
		{
			_isShaking = false;
			_myTrans.localPosition = _originPosition;
		}
	}

	public void Shake(float time, float delay, float amount)
	{
		if (!gameObject.activeInHierarchy) return;
		StartCoroutine(Shaking(time, delay, amount));
	}

	IEnumerator Shaking(float time, float delay, float amount)
	{
		if (delay > 0f)
			yield return new WaitForSeconds(delay);

		if (_isShaking)
		{
			_timeLeft = Mathf.Max(_timeLeft, time);
			_amount = Mathf.Max(_amount, amount);
			yield break;
		}

		_isShaking = true;
		_originPosition = _myTrans.localPosition;
		_timeLeft = time;
		_amount = amount;

		while (_isShaking && _timeLeft > 0f)
		{
			Vector3 offset = Random.insideUnitSphere * _amount;
			// Only x and y move, so sprites keep their depth.
			offset.z = 0f;
			_myTrans.localPosition = _originPosition + offset;
			_timeLeft -= Time.deltaTime;
			yield return null;
		}

		if (_isShaking)
		{
			_myTrans.localPosition = _originPosition;
			_isShaking = false;
		}
	}
}
