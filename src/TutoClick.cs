/*
 * Ends the tutorial by deactivating this object's parent, which hides this object as well.
 */
using UnityEngine;

public class TutoClick : MonoBehaviour
{
	public void GameTutoEnd()
	{
		transform.parent.gameObject.SetActive(false);
	}
}
