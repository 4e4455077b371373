/*
 * Drives a pooled sprite effect. When enabled it shows the sprite and starts a timer. StartTween
 * or StartNoPathTween moves it with HOTween. After stopTime the sprite hides, and 0.5 s later the
 * object is reset to the origin and handed to EffectManager.PoolEffect.
 */
using UnityEngine;
using System.Collections;
using Holoville.HOTween;

public class EffectTween : MonoBehaviour
{

    SpriteRenderer _spriteRenderer;
    TrailRenderer _trRenderer;
    Transform _myTrans;

    public bool haveAnimator;
    public bool haveTrailRenderer;
    public float stopTime;
    public float animationSpeed;

    /// <summary>
    /// Holds the waypoints of the last tween, with three entries.
    /// </summary>
    public Vector3[] path = new Vector3[3];

    void Awake()
    {
        _spriteRenderer = gameObject.GetComponent<SpriteRenderer>();
        _spriteRenderer.enabled = false;
        if (haveTrailRenderer)
        {
            _trRenderer = gameObject.GetComponent<TrailRenderer>();
            
            
        }
        _myTrans = gameObject.GetComponent<Transform>();
        
    }

    public void OnEnable()
    {
        _myTrans.rotation = Quaternion.identity;

        // On enable the waypoints are parked at (1000, 1000, 0) until a tween call sets them.
        path[0] = new Vector3(1000f, 1000f, 0f);

        path[1] = new Vector3(1000f, 1000f, 0f);

        path[2] = new Vector3(1000f, 1000f, 0f);

        if (haveAnimator)
        {
            GetComponent<Animator>().speed = animationSpeed;
        }

        if (haveTrailRenderer)
        {
            _trRenderer.enabled = true;

        }
        _spriteRenderer.enabled = true;
        StartCoroutine("TimerStop");
    }
    public void OnDisable()
    {
        _spriteRenderer.enabled = false;
        if (haveTrailRenderer)
            _trRenderer.enabled = false;

        _myTrans.position = new Vector3(0, 0, 0);
        StopCoroutine("TimerStop");
    }

    IEnumerator TimerStop()
    {
        yield return new WaitForSeconds(stopTime);
        _spriteRenderer.enabled = false;

        yield return new WaitForSeconds(0.5f);

        _myTrans.position = Vector2.zero;

        EffectManager.Instance.PoolEffect(gameObject);

    }
    public void StartTween(float duration,Vector3 endPos, EaseType type,float delay = 0f, Transform tr=null)
    {
        if (tr == null)
            tr = _myTrans;

        path[0] = tr.position;
        // The path goes up and left by 0.5, then to a point 1 unit above endPos. For example, a
        // start of (2, 0) and an end of (5, 3) give (2, 0), (1.5, 0.5, 0) and (5, 4, 0).
        path[1] = new Vector3(tr.position.x - 0.5f, tr.position.y + 0.5f, 0.0f);
        path[2] = new Vector3(endPos.x, endPos.y + 1f, 0.0f);

        // The origin is where OnDisable and TimerStop leave the object, so no tween starts when
        // either end is still there.
        if (tr.position == Vector3.zero ||endPos == Vector3.zero )
        {
            return;
        }

        HOTween.To(tr, duration, new TweenParms().Prop("position", new PlugVector3Path(path, PathType.Linear)).Ease(type).Delay(delay));

    }

    public void StartNoPathTween(float duration, Vector3 endPos, EaseType type, float delay = 0f, Transform tr=null)
    {
        if (tr == null)
            tr = _myTrans;

        path[0] = tr.position;
        // Only path[1] is used here, for a straight move to 1 unit above endPos.
        path[1] = new Vector3(endPos.x, endPos.y + 1f, 0.0f);

        if (tr.position == Vector3.zero || endPos == Vector3.zero)
        {
            return;
        }

        HOTween.To(tr, duration, new TweenParms().Prop("position", path[1]).Ease(type).Delay(delay));

    }

}
