/*
 * Plays a critical-hit pop on each enable: a 0.2-second scale tween and a 1.5-second fade to
 * transparent, after which OnFinish deactivates the object. OnDisable restores scale 2.5 and
 * opaque white, so every enable starts from the same state.
 */
using UnityEngine;

public class ShowCritcal : MonoBehaviour
{
    private Transform _myTrans;
    private UISprite _spr;

	void Awake()
	{
		_myTrans = gameObject.transform;
        _spr = _myTrans.GetComponent<UISprite>();
	}

    void OnEnable()
    {
        TweenScale weak = TweenScale.Begin(gameObject, 0.2f, new Vector3(1.0f, 1.0f, 2.5f));
        weak.method = UITweener.Method.EaseInOut;

        TweenAlpha alpha = TweenAlpha.Begin(gameObject, 1.5f, 0.0f);
        alpha.method = UITweener.Method.EaseInOut;

        alpha.onFinished.Add(new EventDelegate(this, "OnFinish"));
    }

    void OnDisable()
    {
        _myTrans.localScale = new Vector3(2.5f, 2.5f, 2.5f);
        _spr.color = new Vector4(1.0f, 1.0f, 1.0f, 1.0f);
    }

    private void OnFinish()
    {
        _myTrans.gameObject.SetActive(false);
    }
}
