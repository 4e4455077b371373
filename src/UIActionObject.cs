/*
 * EnableObj turns every object in actionObj on and DisableObj turns them all off; the array must
 * contain no null entries.
 */
using UnityEngine;

public class UIActionObject : MonoBehaviour
{
    public GameObject[] actionObj;
    public string message = string.Empty;
    
    public void EnableObj()
    {
    	foreach(GameObject obj in actionObj)
    	{
    		obj.SetActive(true);
    	}
    }

    public void DisableObj()
    {
    	foreach(GameObject obj in actionObj)
    	{
    		obj.SetActive(false);
    	}
    }
}
