// Stand-in for NGUI 3's scrolling lists: UIGrid (lays out its active children in cells once
// each time it is enabled, then turns itself off), UIScrollView and UIDragScrollView (holders).
using UnityEngine;

public class UIGrid : MonoBehaviour
{
	public enum Arrangement { Horizontal, Vertical }

	public Arrangement arrangement;
	public float cellWidth = 200f;
	public float cellHeight = 200f;

	void Update()
	{
		int n = 0;
		for(int i = 0; i < transform.childCount; i++)
		{
			Transform child = transform.GetChild(i);
			if(!child.gameObject.activeSelf) continue;
			float z = child.localPosition.z;
			child.localPosition = arrangement == Arrangement.Horizontal
				? new Vector3(cellWidth * n, 0f, z)
				: new Vector3(0f, -cellHeight * n, z);
			n++;
		}
		enabled = false;
	}
}

public class UIScrollView : MonoBehaviour
{
}

public class UIDragScrollView : MonoBehaviour
{
	public UIScrollView scrollView;
}
