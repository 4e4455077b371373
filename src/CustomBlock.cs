/*
 * Holds one tile's type as an index into its sprite array and shows the matching sprite. A left
 * click on the tile steps the type forward and a right click steps it back, wrapping at both ends.
 */
using UnityEngine;

public class CustomBlock : MonoBehaviour
{
	SpriteRenderer _spriteRenderer;
	public Sprite[] sprite;

	public Vector2 currentIndex;

	private int type;

	// Use this for initialization
	void Start () 
	{
		_spriteRenderer = GetComponent<SpriteRenderer>();
	}

	void Update()
	{
		if (Input.GetMouseButtonDown(0) || Input.GetMouseButtonDown(1))
		{
			Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
			RaycastHit hit;
			
			if (Physics.Raycast(ray, out hit, Mathf.Infinity))
			{
				if (hit.transform.gameObject == gameObject)
				{
					if(Input.GetMouseButtonDown(0))
					{
						type++;
					}

					if(Input.GetMouseButtonDown(1))
					{
						type--;
					}

					// With 3 sprites, a left click on type 2 gives 3, which wraps to 0; a right
					// click on type 0 gives -1, which wraps to 2.
					if(type >= sprite.Length)
					{
						type = 0;
					}
					if(type < 0)
					{
						type = sprite.Length - 1;
					}

					_spriteRenderer.sprite = sprite[type];
				}
			}
		}
	}

	public int GetBlockType()
	{
		return type;
	}

	public void SetBlockType(int _type)
	{
		type = _type;
		_spriteRenderer.sprite = sprite[_type];
	}

}
