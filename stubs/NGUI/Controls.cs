// Stand-in for NGUI 3's controls: UIButton (runs onClick when its object gets OnClick), UIToggle
// (a checkbox or, with a group, a radio button, running onChange), UISlider (a 0..1 value) and
// UIInput (typed text, shown on its label).
using System.Collections.Generic;
using UnityEngine;

public class UIButton : MonoBehaviour
{
	public List<EventDelegate> onClick = new List<EventDelegate>();
	public GameObject tweenTarget;
	public string pressedSprite;
	[SerializeField] string mNormalSprite;

	// The normal sprite shows on the tween target's UISprite (the button's own object if unset).
	public string normalSprite
	{
		get { return mNormalSprite; }
		set
		{
			mNormalSprite = value;
			GameObject go = tweenTarget != null ? tweenTarget : gameObject;
			UISprite sprite = go.GetComponent<UISprite>();
			if(sprite != null) sprite.spriteName = value;
		}
	}

	void OnClick()
	{
		if(enabled) EventDelegate.Execute(onClick);
	}
}

public class UIToggle : MonoBehaviour
{
	static List<UIToggle> mActive = new List<UIToggle>();

	public int group;
	public List<EventDelegate> onChange = new List<EventDelegate>();
	[SerializeField] bool mValue;

	// Turning a grouped toggle on turns the others of its group off.
	public bool value
	{
		get { return mValue; }
		set
		{
			if(mValue == value) return;
			mValue = value;
			if(value && group != 0)
				foreach(UIToggle other in mActive.ToArray())
					if(other != null && other != this && other.group == group) other.value = false;
			EventDelegate.Execute(onChange);
		}
	}

	void OnEnable() { mActive.Add(this); }
	void OnDisable() { mActive.Remove(this); }

	// A tap flips a checkbox; a radio button already on stays on.
	void OnClick()
	{
		if(!enabled || (group != 0 && mValue)) return;
		value = !mValue;
	}
}

public class UISlider : MonoBehaviour
{
	[SerializeField] float mValue;

	public float value
	{
		get { return mValue; }
		set { mValue = Mathf.Clamp01(value); }
	}
}

public class UIInput : MonoBehaviour
{
	public UILabel label;
	[SerializeField] string mValue = "";

	public string value
	{
		get { return mValue; }
		set
		{
			mValue = value ?? "";
			if(label != null) label.text = mValue;
		}
	}
}
