/*
 * On Awake, switches the screen to full screen at the inspector width and height, which default to
 * 800 by 480.
 */
using UnityEngine;

public class ScreenResolution : MonoBehaviour
{
    public int ScreenWidth = 800;  
    public int ScreenHeight = 480;  
    // Use this for initialization  
    void Awake()
    {  
        Screen.SetResolution(ScreenWidth, ScreenHeight, true);  
    }  

}
