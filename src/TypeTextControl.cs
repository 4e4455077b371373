/*
 * Turns a referenced BoxCollider on when text starts and off when it finishes.
 */
using UnityEngine;

public class TypeTextControl : MonoBehaviour {
	
	public BoxCollider boxCollider;
	
	public void TextStart()
	{
		boxCollider.enabled = true;
	}
	
	public void TextFinish()
	{
		boxCollider.enabled = false;
	}
}
