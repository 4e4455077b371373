/*
 * Holds the tutorial objects assigned in the Inspector and has no behavior.
 */
using UnityEngine;

public class GameTutorial : MonoBehaviour {

	public GameObject[] tuto;
}
