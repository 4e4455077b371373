/*
 * Deactivates its object disableTime seconds after each enable.
 */
using UnityEngine;
using System.Collections;

public class UIDisableObj : MonoBehaviour
{
    public float disableTime = 0f;

    void OnEnable()
    {
        StartCoroutine(DisableUI(disableTime));
    }

    IEnumerator DisableUI(float t)
    {
        yield return new WaitForSeconds(t);
        gameObject.SetActive(false);

        yield return null;
    }
}
