/*
 * Shows one reward slot. Init picks the item sprite from itemkind, sets the count label and sets
 * the completed mark. SetComplete turns that mark on later.
 */
using UnityEngine;

public class Reward : MonoBehaviour 
{
    public UISprite itemSpr;
    public UILabel eaLb;
    public GameObject complete;

    public void Init(int itemkind, int itemea, bool itemcomplete)
    {
        // Kinds 1–6 map to attend_0 through attend_5. Kinds 7–9 use frame_0 through frame_2 and
        // hide the count label. Any other value keeps the previous sprite. Nothing here shows eaLb
        // again once it has been hidden.
        switch (itemkind)
        {
            case 1:
                itemSpr.spriteName = "attend_0";
                break;
            case 2:
                itemSpr.spriteName = "attend_1";
                break;
            case 3:
                itemSpr.spriteName = "attend_2";
                break;
            case 4:
                itemSpr.spriteName = "attend_3";
                break;
            case 5:
                itemSpr.spriteName = "attend_4";
                break;
            case 6:
                itemSpr.spriteName = "attend_5";
                break;
            case 7:
                itemSpr.spriteName = "frame_0";
                eaLb.gameObject.SetActive(false);
                break;
            case 8:
                itemSpr.spriteName = "frame_1";
                eaLb.gameObject.SetActive(false);
                break;
            case 9:
                itemSpr.spriteName = "frame_2";
                eaLb.gameObject.SetActive(false);
                break;
        }
        itemSpr.MakePixelPerfect();
        // MakePixelPerfect first sizes the sprite to its native pixels, and then the transform
        // scales it to half.
        itemSpr.transform.localScale = new Vector3(0.5f, 0.5f, 1f);
        eaLb.text = string.Format("{0}", itemea);
        complete.SetActive(itemcomplete);
    }

    public void SetComplete()
    {
        complete.SetActive(true);
    }
}
