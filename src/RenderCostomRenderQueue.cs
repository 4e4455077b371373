/*
 * Sets the render queue on its renderer's shared material once at Start, and can hide its own
 * object through DisableEffect.
 */
using UnityEngine;

public class RenderCostomRenderQueue : MonoBehaviour
{
    public int renderOrder = 3000;
    
    void Start()
    {
	    renderer.sharedMaterial.renderQueue = renderOrder;  
    }

    public void DisableEffect()
    {
        this.gameObject.SetActive(false);
    }
}
