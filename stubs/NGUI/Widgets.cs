// Stand-in for NGUI 3's widgets and panel: UIWidget (colour and alpha), UILabel (text),
// UISprite (sprite name, fill amount) and UIPanel (depth, alpha, clip offset). Nothing is drawn;
// they hold their values for the game and for the host's screen print.
using UnityEngine;

public class UIWidget : MonoBehaviour
{
	public Color color = Color.white;

	public float alpha
	{
		get { return color.a; }
		set { Color c = color; c.a = value; color = c; }
	}

	// Snaps the local position to whole units and the scale to unit size, keeping its sign.
	public virtual void MakePixelPerfect()
	{
		Vector3 p = transform.localPosition;
		transform.localPosition = new Vector3((float)System.Math.Round(p.x), (float)System.Math.Round(p.y), (float)System.Math.Round(p.z));
		Vector3 s = transform.localScale;
		transform.localScale = new Vector3(s.x < 0f ? -1f : 1f, s.y < 0f ? -1f : 1f, 1f);
	}
}

public class UILabel : UIWidget
{
	[SerializeField] string mText = "";

	public string text
	{
		get { return mText; }
		set { mText = value ?? ""; }
	}
}

public class UISprite : UIWidget
{
	public string spriteName;
	[SerializeField] float mFill = 1f;

	public float fillAmount
	{
		get { return mFill; }
		set { mFill = Mathf.Clamp01(value); }
	}
}

public class UIPanel : MonoBehaviour
{
	public int depth;
	public float alpha = 1f;
	public Vector2 clipOffset;
}
