/*
 * Works as a pooled effect. Enabling it resets its rotation and shows its first child. TimerStop
 * must be started as a coroutine; it hides that child after stopTime, waits 0.4 s more, and hands
 * the object back to EffectManager's pool. StartTween moves a transform with HOTween.
 */
using UnityEngine;
using System.Collections;
using Holoville.HOTween;

public class MoveEffect : MonoBehaviour {
    Transform _myTrans;

    public float stopTime;
    
    void Awake()
    {
        _myTrans = gameObject.GetComponent<Transform>();
    }

    public void OnEnable()
    {
		_myTrans.rotation = Quaternion.identity;
        _myTrans.GetChild(0).gameObject.SetActive(true);
    }

    public IEnumerator TimerStop()
    {
        yield return new WaitForSeconds(stopTime);
        _myTrans.GetChild(0).gameObject.SetActive(false);
        yield return new WaitForSeconds(0.4f);
        EffectManager.Instance.PoolEffect(gameObject);
    }

	public void StartTween(float duration, Vector3 endPos, EaseType type, float delay = 0, Transform tr = null)
	{
		if(tr == null)
		{
			tr = _myTrans;
		}

		// The destination is lifted one unit and flattened to z = 0. An endPos of (3, 2, 5)
		// becomes (3, 3, 0).
		Vector3 ePos = new Vector3(endPos.x, endPos.y + 1, 0);

		// No tween runs if the moving transform sits at the origin or endPos is the zero vector.
		if(tr.position == Vector3.zero || endPos == Vector3.zero)
		{
			return;
		}

		HOTween.To(tr, duration, new TweenParms().Prop("position", ePos).Ease(type).Delay(delay));
	}

}
