/*
 * Keeps one instance alive across scene loads, and any later copy destroys its own GameObject.
 * Holds the scene name and single-mode values.
 */
using UnityEngine;

public class SceneManager : MonoBehaviour {
	
	private static SceneManager _instance;
	public static SceneManager Instance { 
        get {
                return _instance;
        } 
    } 

    void Awake () {  
        if (_instance == null) {
            _instance = this;
            DontDestroyOnLoad (this);   // Don't destroy on load
        }
        else {
            Destroy (gameObject);   // one instance
        }
    }
	
	[System.NonSerialized]
	public string sceneName;
	
	public bool isSingle;
}
