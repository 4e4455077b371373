/*
 * Shows one tutorial step object at a time; SetTutoEnd hides all of them.
 */
using UnityEngine;

public class TutoPanel : MonoBehaviour {

	public GameObject[] tuto;
		
	public void SetTutoCount(int cnt)
	{
		for( int i = 0; i < tuto.Length; i++)
		{
			// A cnt outside 0 to Length-1 matches no entry, so every step is hidden.
			if(i == cnt)
			{
				tuto[i].SetActive(true);
			}
			else
			{
				tuto[i].SetActive(false);
			}
		}	
	}
	
	public void SetTutoEnd()
	{
		for(int i = 0; i < tuto.Length; i++)
		{
			tuto[i].SetActive(false);
		}	
	}
}
