/*
 * Time-over banner. OverTime resets it and slides it from x 820 to the centre in 0.4 seconds while
 * playing a sound effect. On arrival, SideMove waits 1.5 seconds, then asks GameManager to work
 * out the winner. Result slides the banner out to x -820 after a 0.5-second delay, then removes
 * its TweenPosition component.
 */
using UnityEngine;
using System.Collections;

public class TimeOver : MonoBehaviour
{
	private Vector3 _startPos;
	private Vector3 _middlePOs;
	private Vector3 _endPos;

	/// <summary>
	/// Guards SideMove so CalculateWinner starts only once per OverTime, even if the finish
	/// callback fires again.
	/// </summary>
	private bool _isPopup = false;

	public void OverTime()
	{
		ResetPos();

	    _startPos = new Vector3(820f,0,0);
	    _middlePOs = new Vector3(0f, 0, 0);
	    _endPos = new Vector3(-820f,0,0);

		// The first Begin fetches the object's TweenPosition and clears it: zero endpoints, no
		// receiver or callbacks, disabled and reset. Only then does the second Begin set it up for
		// the slide in.
		TweenPosition pos1 = TweenPosition.Begin(gameObject, 0.3f, new Vector3(0f,0,0));
		
		pos1.from = Vector3.zero;
		pos1.to = Vector3.zero;
		pos1.duration = 1f;
		pos1.eventReceiver = null;
		pos1.callWhenFinished = null;
		pos1.enabled = false;
		pos1.ResetToBeginning();
		
	    TweenPosition pos = TweenPosition.Begin(gameObject, 0.4f, new Vector3(0f,0,0));

		pos.from = _startPos;
		pos.to = _middlePOs;
		pos.onFinished.Add(new EventDelegate(this, "SideMove"));

		SystemManager.Instance.PlaySfx(12);
	}

	private void SideMove()
	{
        if(!_isPopup)
        {
            _isPopup = true;
            StartCoroutine(CalculateWinner());
        }
	}

	IEnumerator CalculateWinner()
	{
        yield return new WaitForSeconds(1.5f);

		GameManager.Instance.CalculateWinner();
	}

	public void Result()
	{
	    TweenPosition pos = TweenPosition.Begin(gameObject, 0.4f, new Vector3(-820f,0,0));

		pos.from = _middlePOs;
		pos.to = _endPos;
		pos.delay = 0.5f;
		pos.onFinished.Add(new EventDelegate(this, "InActiveAlram"));
	}

	private void InActiveAlram()
	{
		// Removing the component means the next OverTime gets a fresh TweenPosition with no
		// leftover finish callbacks.
		Destroy(GetComponent<TweenPosition>());
	}

	private void ResetPos()
	{
		_isPopup = false;

		transform.localPosition = _startPos;
		transform.localScale = new Vector3(1f,1f,1f);
	}
}
