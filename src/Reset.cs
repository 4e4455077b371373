/*
 * Plays every listed TweenScale forward when enabled and rewinds them when disabled, so each
 * enable replays them from the start.
 */
using UnityEngine;

public class Reset : MonoBehaviour {

    public TweenScale[] targetObj;

    void OnEnable()
    {
        for (int i = 0; i < targetObj.Length; i++)
        {
            targetObj[i].PlayForward();
        }
    }

    void OnDisable()
    {
        for (int i = 0; i < targetObj.Length; i++)
        {
            targetObj[i].ResetToBeginning();
        }
    }
	
}
