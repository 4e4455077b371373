/*
 * SetColor gives every block renderer the sprite paintspr[type], so type must be a valid index
 * into paintspr.
 */
using UnityEngine;

public class ShowPaint : MonoBehaviour
{
    public SpriteRenderer[] blockcolorSpr;
    public Sprite[] paintspr;

    public void SetColor(int type)
    {
        for(int i=0; i<blockcolorSpr.Length; i++)
        {
            blockcolorSpr[i].sprite = paintspr[type];
        }
    }


}
