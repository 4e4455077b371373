/*
 * Fills one leaderboard row from its public fields. The caller sets the rank values, name, score,
 * three character ids, their levels and isBtn, then calls SetRankInfo. SetRankInfo formats the
 * labels and picks each character's portrait and frame through _CharSpriteID. When isBtn is set,
 * it also packs the same values into a RankData for the row's ChallengeBtn. Awake must run first
 * so that the child references exist.
 */
using UnityEngine;

public class RankInfo : MonoBehaviour 
{
    public string rankAccount = string.Empty;
    public string name = string.Empty;
    /// <summary>
    /// A character id of 0 marks an empty slot. Levels are stored zero-based and displayed plus
    /// one.
    /// </summary>
    public int rank = 0, rankOrder = 0, char_0, char_1, char_2;
    public int CharLv_0, CharLv_1, CharLv_2;
    public int score = 0;
    public bool isBtn = false;

    private Transform _myTrans;
    
    private UILabel _lbRankOrder;
    private UILabel _lbName;
    private UILabel _lbScore;
    private UISprite _char0Spr;
    private UISprite _char1Spr;
    private UISprite _char2Spr;
    private UILabel _charlv0;
    private UILabel _charlv1;
    private UILabel _charlv2;
    private UISprite _frame0;
    private UISprite _frame1;
    private UISprite _frame2;
    private ChallengeBtn _challengeBtn;


    // Use this for initialization
    void Awake()
    {
        _myTrans = GetComponent<Transform>();

        _lbRankOrder = _myTrans.FindChild("rankOrder").GetComponent<UILabel>();
        _lbName      = _myTrans.FindChild("name").GetComponent<UILabel>();
        _lbScore     = _myTrans.FindChild("score").GetComponent<UILabel>();
        _char0Spr    = _myTrans.FindChild("char_0").GetComponent<UISprite>();
        _frame0      = _myTrans.FindChild("char_0").FindChild("frame0").GetComponent<UISprite>();
        _char1Spr    = _myTrans.FindChild("char_1").GetComponent<UISprite>();
        _frame1      = _myTrans.FindChild("char_1").FindChild("frame1").GetComponent<UISprite>();
        _char2Spr    = _myTrans.FindChild("char_2").GetComponent<UISprite>();
        _frame2      = _myTrans.FindChild("char_2").FindChild("frame2").GetComponent<UISprite>();
        _charlv0     = _myTrans.FindChild("charlv_0").GetComponent<UILabel>();
        _charlv1     = _myTrans.FindChild("charlv_1").GetComponent<UILabel>();
        _charlv2     = _myTrans.FindChild("charlv_2").GetComponent<UILabel>();
        _challengeBtn = _myTrans.FindChild("challengeBtn").GetComponent<ChallengeBtn>();
    }

    public void SetRankInfo()
    {
        _lbRankOrder.text = string.Format("{0}", rankOrder);
        _lbName.text = name;

        // The "#,###" pattern prints nothing for 0, so zero and negative scores are written as "0"
        // explicitly. A score of 1234567 becomes 1,234,567, using the culture's group separator.
        if(score <= 0)
            _lbScore.text = "0";
        else
            _lbScore.text = string.Format("{0:#,###}", score);
        
        // char_0
        if(char_0 == 0)
        {
            // Empty slot: blank portrait, no level text and the frame hidden.
            _char0Spr.spriteName = "com_dino_blank";
            _charlv0.text = string.Empty;
            _frame0.gameObject.SetActive(false);
        }
        else
        {
            int Rewarkchar0, Frmaechar0;
            _char0Spr.spriteName = _CharSpriteID(char_0, out Rewarkchar0, out Frmaechar0);
            // A stored level of 0 displays as "1".
            _charlv0.text = string.Empty + (CharLv_0 + 1);
            _frame0.gameObject.SetActive(true);
            // The frame tier comes from _CharSpriteID. For example, id 17 gives "com_dino_frame1".
            _frame0.spriteName = "com_dino_frame" + Frmaechar0;
        }

        // char_1
        if(char_1 == 0)
        {
            _char1Spr.spriteName = "com_dino_blank";            
            _charlv1.text = string.Empty;
            _frame1.gameObject.SetActive(false);
        }
        else
        {
            int Rewarkchar1, Frmaechar1;
            _char1Spr.spriteName = _CharSpriteID(char_1, out Rewarkchar1, out Frmaechar1);
            _charlv1.text = string.Empty + (CharLv_1 + 1);
            _frame1.gameObject.SetActive(true);
            _frame1.spriteName = "com_dino_frame" + Frmaechar1;
        }

        // char_2
        if(char_2 == 0)
        {
            _char2Spr.spriteName = "com_dino_blank";
            _charlv2.text = string.Empty;
            _frame2.gameObject.SetActive(false);
        }
        else
        {
            int Rewarkchar2, Frmaechar2;
            _char2Spr.spriteName = _CharSpriteID(char_2, out Rewarkchar2, out Frmaechar2);
            _charlv2.text = string.Empty + (CharLv_2 + 1);
            _frame2.gameObject.SetActive(true);
            _frame2.spriteName = "com_dino_frame" + Frmaechar2;
        }

        //'challenger' Button
        if(isBtn == true)
        {
            // Only when isBtn is true does the challenge button get shown and receive this row's
            // values as a RankData. Otherwise the button is hidden.
            _challengeBtn.gameObject.SetActive(true);

            RankData rnd = new RankData();
            rnd.rank = rank;
            rnd.userID = name;
            rnd.rankOrder = rankOrder;
            rnd.account = rankAccount;
            rnd.CharID = new int[3];
            rnd.CharID[0] = char_0;
            rnd.CharID[1] = char_1;
            rnd.CharID[2] = char_2;
            rnd.CharLv = new int[3];
            rnd.CharLv[0] = CharLv_0;
            rnd.CharLv[1] = CharLv_1;
            rnd.CharLv[2] = CharLv_2;
            rnd.score = score;

            _challengeBtn.SetChallengeInfo(rnd);
        }
        else
        {            
            _challengeBtn.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Splits character ids into tiers: 1–15 is tier 0, 16–30 is tier 1 and 31–45 is tier 2. The
    /// portrait number is the id's position within its tier. Id 17 falls in 16–30, so pNum is 17 −
    /// 15 = 2 with tier 1, giving "com_dino2_a". Ids outside 1–45 leave pNum and both outputs at 0,
    /// giving "com_dino0_a". The two out values are always equal.
    /// </summary>
    private string _CharSpriteID(int _charID, out int rewardchar, out int frameChar)
    {
        int pNum = 0;

        int card = _charID;
        rewardchar = 0;
        frameChar = 0;

        if(card >= 1 && card < 16)
        {
            pNum = card;
            rewardchar = 0;
            frameChar = 0;
        }
        else if(card >= 16 && card < 31)
        {
            pNum = card - 15;
            rewardchar = 1;
            frameChar = 1;
        }
        else if(card >= 31 && card < 46)
        {
            pNum = card - 30;
            rewardchar = 2;
            frameChar = 2;
        }

        return "com_dino" + pNum + "_a";
    }
}
