/*
 * Exposes HitEnd, a public method whose body does nothing.
 */
using UnityEngine;

public class EnemyEvent : MonoBehaviour 
{
	public void HitEnd ()
	{
	}
}
