/*
 * On each enable, waits stopTime seconds and deactivates the object; it is returned to
 * EffectManager's pool unless inActive is set.
 */
using UnityEngine;
using System.Collections;

public class StopEffect : MonoBehaviour
{
    public float stopTime = 0f;
    public bool inActive = false;

    public void OnEnable()
    {
        StartCoroutine(TimerStop());
    }

    IEnumerator TimerStop()
    {
        yield return new WaitForSeconds(stopTime);

        gameObject.SetActive(false);

        if(!inActive)
        {
            EffectManager.Instance.PoolEffect(gameObject);
        }
    }
}
