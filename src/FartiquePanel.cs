/*
 * Both Unity callbacks have empty bodies, so the component has no behavior.
 */
using UnityEngine;

public class FartiquePanel : MonoBehaviour
{
	void Start ()
    {
	}
	
	void Update ()
    {
	}
}
