/*
 * Fills a collection card for a character id, showing stats from the last entry of that
 * character's level table. The card is dimmed when no inventory entry has that id. Ids fall into
 * three bands of 15 that pick the medal, background and frame sprite set, and the card number
 * restarts at 1 in each band.
 */
using UnityEngine;

public class PlayerDicInfo : MonoBehaviour
{
    private Transform _myTrans;
    private Transform _cardInfo;
    private UISprite _cardSprite;
    private UISprite _medal;
    private int charId;
    private int charLevel;
    private int charExp;
    private int maxLevel;
    private int hp;
    private int att;
    private int def;
    private string name = string.Empty;
    private UILabel _name;
    private UILabel _att;
    private UILabel _def;
    private UILabel _hp;
    private UILabel _charLevel;
    private UISprite _cardbg;
    private UISprite _cardframe;

    void Awake()
    {
        _myTrans = transform;
        _cardInfo = _myTrans.FindChild("cardInfo");
        _name = _cardInfo.transform.FindChild("name").GetComponent<UILabel>();
        _att = _cardInfo.transform.FindChild("att").GetComponent<UILabel>();
        _def = _cardInfo.transform.FindChild("def").GetComponent<UILabel>();
        _hp = _cardInfo.transform.FindChild("hp").GetComponent<UILabel>();
        _charLevel = _cardInfo.transform.FindChild("charLevel").GetComponent<UILabel>();
        _cardSprite = _cardInfo.FindChild("charId").GetComponent<UISprite>();
        _medal = _cardInfo.FindChild("medal").GetComponent<UISprite>();
        _cardbg = _cardInfo.transform.FindChild("cardbg").GetComponent<UISprite>();
        _cardframe = _cardInfo.transform.FindChild("cardframe").GetComponent<UISprite>();
    }

    public void Init(int idx)
    {
        CharacterLevelData charLevelData = DataManager.Instance.characterLevelData(idx);

        bool card = false;
        // Linear scan of the inventory; the first match ends it, so duplicate entries for one id
        // make no difference.
        for (int i = 0; i < DataManager.Instance.myData.invenDataList.Count; i++)
        {
            if (DataManager.Instance.myData.invenDataList[i].characterId == idx)
            {
                card = true;
                break;
            }
        }

        if (card)
        {
            _cardSprite.color = new Vector4(1f, 1f, 1f, 1f);
            _medal.color = new Vector4(1f, 1f, 1f, 1f);
        }
        else
        {
            // Unowned cards are tinted to 0.8 grey and made translucent, with alpha 0.4 for the
            // card and 0.2 for the medal.
            _cardSprite.color = new Vector4(0.8f, 0.8f, 0.8f, 0.4f);
            _medal.color = new Vector4(0.8f, 0.8f, 0.8f, 0.2f);
        }
        int num = 0;
        // Example: id 20 falls in 16–30, so num = 5 and the card uses "card5" with the medal1 set.
        // An id outside 1–45 keeps num 0 ("card0") and leaves the medal, background and frame
        // sprites as they were.
        if (idx >= 1 && idx < 16)
        {
            num = idx;
            _medal.spriteName = "medal0";
            _cardbg.spriteName = "cardbg0";
            _cardframe.spriteName = "cardframe0";
        }
        else if (idx >= 16 && idx < 31)
        {
            num = idx - 15;
            _medal.spriteName = "medal1";
            _cardbg.spriteName = "cardbg1";
            _cardframe.spriteName = "cardframe1";
        }
        else if (idx >= 31 && idx < 46)
        {
            num = idx - 30;
            _medal.spriteName = "medal2";
            _cardbg.spriteName = "cardbg2";
            _cardframe.spriteName = "cardframe2";
        }
        _cardSprite.spriteName = "card" + num;

        // Uses the last entry of the level list, not the player's level; an empty list would make
        // this index -1, which is out of range.
        maxLevel = charLevelData.list.Count - 1;
        _charLevel.text = string.Empty + charLevelData.list[maxLevel].level;
        hp = charLevelData.list[maxLevel].baseHP;
        _hp.text = string.Empty + hp;
        att = charLevelData.list[maxLevel].baseAttack;
        _att.text = string.Empty + att;
        def = charLevelData.list[maxLevel].baseDefence;
        _def.text = string.Empty + def;
        name = charLevelData.list[maxLevel].charName;
        _name.text = name;
    }
}
