// Stand-in for NGUI's HUDText (floating damage numbers), UIFollowTarget (keeps a UI object over
// a world object) and TypewriterEffect (reveals a label's text a few characters at a time).
using System.Collections.Generic;
using UnityEngine;

public class HUDText : MonoBehaviour
{
	public class Entry
	{
		public string text;
		public Color color;
		public float life;
	}

	// The entries on show, newest last; each stays its stay time plus a 3 second fade.
	public readonly List<Entry> entries = new List<Entry>();

	public void Add(object obj, Color c, float stayDuration)
	{
		if(!enabled) return;
		entries.Add(new Entry { text = obj == null ? "" : obj.ToString(), color = c, life = stayDuration + 3f });
	}

	void Update()
	{
		for(int i = entries.Count - 1; i >= 0; i--)
		{
			entries[i].life -= Time.unscaledDeltaTime;
			if(entries[i].life <= 0f) entries.RemoveAt(i);
		}
	}
}

public class UIFollowTarget : MonoBehaviour
{
	public Transform target;
}

public class TypewriterEffect : MonoBehaviour
{
	public int charsPerSecond = 20;
	public List<EventDelegate> onFinished = new List<EventDelegate>();

	UILabel mLabel;
	string mFullText = "";
	string mWritten;
	float mShown;
	bool mReset = true;
	bool mActive = true;

	void OnEnable() { mReset = true; mActive = true; }

	// Types again from the first character: the label's new text, or the same text if unchanged.
	public void ResetToBeginning()
	{
		mReset = true;
		mActive = true;
	}

	void Update()
	{
		if(!mActive) return;
		if(mReset)
		{
			mReset = false;
			mLabel = GetComponent<UILabel>();
			if(mLabel == null) { mActive = false; return; }
			if(mLabel.text != mWritten) mFullText = mLabel.text;
			mShown = 0f;
		}
		mShown += charsPerSecond * Time.unscaledDeltaTime;
		int n = Mathf.Min(mFullText.Length, (int)mShown);
		mLabel.text = mWritten = mFullText.Substring(0, n);
		if(n < mFullText.Length) return;
		mActive = false;
		EventDelegate.Execute(onFinished);
	}
}
