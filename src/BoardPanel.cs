/*
 * Hides every fever sprite when the scene starts.
 */
using UnityEngine;

public class BoardPanel : MonoBehaviour
{
	public SpriteRenderer[] feverSpr;

	void Start()
	{
		for (int i = 0; i < feverSpr.Length; ++i)
		{
			feverSpr[i].enabled = false;
		}
	}
}
