/*
 * On each enable, fades the sprite from alpha 0 to 0.8 over 0.5 s after a 1.5 s delay. On disable,
 * resets it to transparent black so the next fade starts from zero.
 */
using UnityEngine;

public class ResetToBegin : MonoBehaviour 
{
    private UISprite _bg;

    void Awake()
    {
        _bg = GetComponent<UISprite>();
    }
	
    void OnEnable()
    {
        TweenAlpha tweener = TweenAlpha.Begin(this.gameObject, 1f, 0.9f);
        tweener.from = 0f;
        tweener.to = 0.8f;
        tweener.duration = 0.5f;
        tweener.method = UITweener.Method.Linear;
        tweener.delay = 1.5f;
    }

    void OnDisable()
    {
        _bg.color = new Vector4(0f, 0f, 0f, 0f);
    }
}
