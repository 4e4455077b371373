/*
 * On each enable, waits stopTime plus delayTime seconds, then deactivates the object and returns
 * it to ObjectManager's pool.
 */
using UnityEngine;
using System.Collections;

public class SettingSound : MonoBehaviour
{
    public float stopTime = 0f;
    public float delayTime = 0f;

    public void OnEnable()
    {
        StartCoroutine(TimerStop());
    }

    IEnumerator TimerStop()
    {
        yield return new WaitForSeconds(stopTime + delayTime);

        gameObject.SetActive(false);
        ObjectManager.Instance.PoolObject(gameObject);
    }
}
