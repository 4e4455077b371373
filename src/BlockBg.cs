/*
 * Background tile behind a board cell: stores its grid index, gives its world position, toggles
 * the child showStar, and plays its animator at a random speed between 0.6 and 1.2.
 */
using UnityEngine;

public class BlockBg : MonoBehaviour
{
	Transform _myTrans;

	Transform _star;

	public Vector2 currentIndex;
	public Animator anim;

	void Awake()
	{
		_myTrans = GetComponent<Transform>();
		_star = _myTrans.FindChild("showStar");
		anim = GetComponent<Animator>();
		anim.speed = Random.Range(0.6f, 1.2f);
	}

	public void SetIndex(int x, int y)
	{
		currentIndex = new Vector2(x, y);
	}

	public Vector2 GetBlockPosition()
	{
		return _myTrans.position;
	}

	public void ShowStar(bool b)
	{
		_star.gameObject.SetActive(b);
	}
}
