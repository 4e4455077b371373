/*
 * Parent of the skill buttons. It shows the player's currency, cash in versus mode and gold
 * otherwise. It calls Init on the SkillBtnFillUpdate found on each skillbg sprite's parent,
 * passing the array position as the skill index. SetCoolTime empties every skillbg fill, and
 * CostUpdate refreshes the currency label and saves; buttons call CostUpdate after spending.
 */
using UnityEngine;

public class SkillFillIcon : MonoBehaviour
{
    private Transform _myTrans;
    public UISprite[] skillbg;
    private UILabel _myCost;
    private UISprite _icon;

    void Awake()
    {
        _myTrans = GetComponent<Transform>();
        _myCost = _myTrans.FindChild("MyCost").GetComponent<UILabel>();
        _icon = _myTrans.FindChild("icon").GetComponent<UISprite>();
    }

    void Start()
    {
        if(DataManager.Instance.gameMode == GameMode.VsGame)
        {
            _myCost.text = "" + DataManager.Instance.myData.cash;
            _icon.spriteName = "icon_1";
        }
        else
        {
            _myCost.text = "" + DataManager.Instance.myData.gold;
            _icon.spriteName = "icon_0";
        }

        // The order of skillbg decides which skill index each button receives.
        for(int i=0;i<skillbg.Length;i++)
		{
            skillbg[i].transform.parent.GetComponent<SkillBtnFillUpdate>().Init(i);
		}
    }


    public void SetCoolTime()
    {
        for(int i=0; i<skillbg.Length; i++)
        {
            skillbg[i].fillAmount = 0f;
        }
    }

    public void CostUpdate()
    {
        if(DataManager.Instance.gameMode == GameMode.VsGame)
        {
            _myCost.text = "" + DataManager.Instance.myData.cash;
        }
        else
        {
            _myCost.text = "" + DataManager.Instance.myData.gold;
        }

        DataManager.Instance.DataSave();
    }

}
