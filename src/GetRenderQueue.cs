using UnityEngine;

public class GetRenderQueue : MonoBehaviour {

	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
		// Logs the shared material's render queue every frame. This needs a Renderer on the same
		// object.
		Debug.Log(renderer.sharedMaterial.renderQueue);
		
	}
	
	
}
