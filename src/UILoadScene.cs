/*
 * Stores sceneName in SceneManager and, after delayTime plus 0.2 seconds, loads the Loading scene
 * asynchronously; an empty name still passes the null check.
 */
using UnityEngine;
using System.Collections;
public class UILoadScene : MonoBehaviour {
	public string sceneName;
	public float delayTime;

	public void SceneLoad(){
		if(sceneName == null)
			return;
		SceneManager.Instance.sceneName = sceneName;
		StartCoroutine(GoScene());
	}

	private IEnumerator GoScene(){
		yield return new WaitForSeconds(delayTime+0.2f);
		Application.LoadLevelAsync("Loading");
	}
}
