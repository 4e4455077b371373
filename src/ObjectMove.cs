/*
 * Moves the transform's local position from `from` to `to`, shaped by Curve over duration seconds
 * after an initial delay. It plays once, loops, or runs back and forth. Each axis can be held at
 * its current value. OnEnable caches the endpoints, and Update advances time unless the component
 * is paused. A Once run disables itself and sends EndCallFunction to EndCallObject.
 */
using UnityEngine;

public  class ObjectMove : MonoBehaviour
{
	public types Type = types.Loop;
	
	public Vector3 from;

	public Vector3 to;
	
	public AnimationCurve Curve;
	
	public float delay = 0.0f;
	
	public float duration = 1.0f;
		
	public bool pause = false;
	
	public bool movex = true;
	
	public bool movey = true;
	
	public bool movez = true;
	
	public GameObject EndCallObject = null;
	
	public string EndCallFunction = null;

	public float timer = 0.0f;

	private float time;
	
	private float _duration = 0.0f;

	private float fromx = 0.0f;
	
	private float fromy = 0.0f;
	
	private float fromz = 0.0f;
	
	private float tox = 0.0f;
	
	private float toy = 0.0f;
	
	private float toz = 0.0f;

	private float x = 0.0f;
	
	private float y = 0.0f;
	
	private float z = 0.0f;
	
	private float value = 0.0f;
	
	private bool ping = false;
	
	private bool isstart = false;	
	
	public void Start ()
	{
		enabled = true;
	}
	
	/// <summary>
	/// Endpoints are copied here, so edits to from or to only take effect the next time the
	/// component is enabled.
	/// </summary>
	void OnEnable ()
	{
		time = 0.0f;
		
		ping = false;

		fromx = from.x;

		fromy = from.y;

		fromz =  from.z;

		tox = to.x;

		toy = to.y;

		toz =  to.z;
	}
	
	void Update ()
	{
		if(!pause)
		process();
	}
	
	
	void process ()
	{
		_duration = duration + delay;
		
		if(Type == types.Pingpong && ping)
		{
			time -= Time.deltaTime;
		}
		else
		{
			time += Time.deltaTime;
		}
	
	
		// In Pingpong, once time runs back below delay, it is clamped to delay and the direction
		// flips forward again. isstart keeps this from firing during the first wait.
		if(isstart == true && Type == types.Pingpong && time < delay)
		{
			time = delay;
	
			ping = false;
		}
	
		if(time > delay)
		{
			isstart = true;
	
			if(time > _duration)
			{
				if(Type == types.Loop)
				{
					// Loop jumps back to delay, not to zero, so only the first cycle waits out the
					// delay.
					time = delay;
				}
				else if(Type == types.Pingpong)
				{
					ping = true;
					
					time = _duration;
				}
				else if(Type == types.Once)
				{
					time = _duration;
					
					enabled = false;
					
					EndMove();
				}
			}
			
			// Maps elapsed time into a 0–1 curve input. For example, with delay 1 and duration 2,
			// time 2 evaluates the curve at 0.5.
			value = Curve.Evaluate((time-delay)/duration);
			
			if(movex == true)
			{
				x = fromx + (tox - fromx) * value;
			}
			else
			{
				x = transform.localPosition.x;
			}
			
			if(movey == true)
			{
				y = fromy + (toy - fromy) * value;
			}
			else
			{
				y = transform.localPosition.y;
			}
			
			
			if(movez == true)
			{
				z = fromz + (toz - fromz) * value;
			}
			else
			{
				z = transform.localPosition.z;
			}
	
			transform.localPosition = new Vector3(x,y,z);
		}
	

		
		timer = time;
	}
	
	void EndMove()
	{
		
		if(EndCallObject != null)
		{
			// The list includes EndCallObject itself, so the message reaches it and each active
			// descendant. DontRequireReceiver allows objects that have no matching method.
			Transform[] children = EndCallObject.GetComponentsInChildren<Transform>();
			
			/*
			 * 자신의 자식 오브젝트 갯수만큼 스크립트 실행
			 * */
			for (int k = 0, i = children.Length; k < i; ++k)
			{
				Transform t = children[k];
				t.gameObject.SendMessage(EndCallFunction, gameObject, SendMessageOptions.DontRequireReceiver);
			}
		}
	}

	public enum types
	{
		Once,
		Loop,
		Pingpong,
	}
}
