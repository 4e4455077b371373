/*
 * On Start, creates the LoadingProgress prefab from Resources under the object named Camera.
 */
using UnityEngine;

public class UILoadingProgress : MonoBehaviour {
	
	GameObject _camera;
	GameObject _loadingProgress;
	
	// Use this for initialization
	void Start () {
		gameObject.SetActive(true);
		_camera = GameObject.Find("Camera");
		_loadingProgress = Instantiate(Resources.Load("Prefabs/Loading/LoadingProgress")) as GameObject;
		_loadingProgress.transform.parent = _camera.transform;
		// Scale is reset to 1 after parenting, as LoadPanel does for lobby panels.
		_loadingProgress.transform.localScale = new Vector3(1.0f,1.0f, 1.0f);
	}
}
