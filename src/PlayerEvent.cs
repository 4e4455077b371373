/*
 * HitEnd is public and empty, so calling it has no effect.
 */
using UnityEngine;

public class PlayerEvent : MonoBehaviour
{
    public void HitEnd()
    {
    }
}
