/*
 * Enables its own BoxCollider on Awake and disables it when TextFinish is called, so the collider
 * is active only until the text ends.
 */
using UnityEngine;

public class TypeTextFinish : MonoBehaviour {
	
	private BoxCollider boxCollider;
	// Use this for initialization
	void Awake () {
	
		boxCollider = this.GetComponent<BoxCollider>();
		
		boxCollider.enabled = true;
	}

	
	public void TextFinish()
	{
		boxCollider.enabled = false;
	}
}
