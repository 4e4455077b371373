/*
 * Spins its object about the Z axis by lowering the angle 500 degrees per second, scaled by
 * Time.deltaTime.
 */
using UnityEngine;

public class RotationObj : MonoBehaviour
{
    private Transform _myTrans;
    private float rot = 0f;    

    void Awake()
    {
        _myTrans = GetComponent<Transform>();
    }

    void Update()
    {
        rot -= 500f*Time.deltaTime;
        _myTrans.transform.eulerAngles = new Vector3(0f, 0f, rot);
    }
}
