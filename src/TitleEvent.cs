/*
 * Controls the title screen. StartLoading shows the loading object. GameStart hides it and,
 * through a coroutine, shows touch-to-start 0.3 seconds later.
 */
using UnityEngine;
using System.Collections;

public class TitleEvent : MonoBehaviour {
	
	public GameObject _loading		= null;

	public GameObject touchToStart	= null;
	
	void Start () {
		
		touchToStart.SetActive(true);	
	}
	
	public void StartLoading()
	{
		_loading.SetActive(true);
		
	}

	public void GameStart() {
	
		StartCoroutine(GoGoGo());
	}
	
	IEnumerator GoGoGo()
	{
		_loading.SetActive(false);
		
		yield return new WaitForSeconds(0.3f);
		
		touchToStart.SetActive(true);
		
		
	}
	
}
