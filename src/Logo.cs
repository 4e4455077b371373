using UnityEngine;

public class Logo : MonoBehaviour {
	
	public float elepsedTime = 0;
	public float showLogoTime = 8f;
	
	void Start() {
		
		elepsedTime = 0f;
	}
	
	void Update() {
		
		elepsedTime += Time.deltaTime;
		
		// Loads the Title scene once the logo has shown for showLogoTime.
		if(elepsedTime >= showLogoTime)
			Application.LoadLevel("Title");
	}
}
