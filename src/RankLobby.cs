/*
 * Shows the ranking screen, where a recommended challenge list and a full user ranking share one
 * grid. Init loads the rank, own-rank, button and fatigue panels and labels the two tab buttons
 * from text entries 69 and 70. It then saves the panel positions and parks everything at x = 2000.
 * Enter brings the panels back, builds the challenge list and fills in the player's own entry.
 * UserRankSetting and ChallengeRankSetting each destroy the rows in _rankList and rebuild them
 * from DataManager's rankDataList or recommendRankDataList. Rows with equal scores share one
 * displayed order through tempRank and tempScore, and ChallengeRankSetting ends by choosing an
 * auto-match opponent.
 */
using System;
using System.Collections;
using UnityEngine;

public class RankLobby : LobbyBase
{
    private GameObject _rankPanel;
    private GameObject _myRankInfo;

    private AutoMatchBtn _autoMatchBtn;

    private GameObject _rankBtnPanel;

    private UILabel _challengeRank;
    private UILabel _userRank;

    private MyRankInfo _myRankInfoScr;

    private Vector3 _rankPanelPos;
    private Vector3 _myRankInfoPos;
    private Vector3 _rankBtnPanelPos;

    private UIGrid _rankGrid;

    /// <summary>
    /// These hold the rank and score of the first row in the current run of equal scores. Each
    /// setting method seeds them from row 0, and they carry over from one Add call to the next.
    /// </summary>
    private int tempRank;
    private int tempScore;

    /// <summary>
    /// Row objects built for the list now shown; they are destroyed whenever a list is rebuilt and
    /// on Leave.
    /// </summary>
    private ArrayList _rankList = new ArrayList();

    //Initializing
    public override void Init()
    {
        _rankPanel = LoadPanel("RankPanel");
        _myRankInfo = LoadPanel("MyRankInfo");
        _rankBtnPanel = LoadPanel("RankBtnPanel");
        _rankFatiquePanel = LoadPanel("RankFatiguePanel");


        // Both tab labels are found by fixed child paths under the button panel, so those children
        // must exist for Init to finish.
        _challengeRank = _rankBtnPanel.transform.FindChild("challengeRankBtn").FindChild("Label").GetComponent<UILabel>();
        _userRank = _rankBtnPanel.transform.FindChild("userRankBtn").FindChild("Label").GetComponent<UILabel>();

        _challengeRank.text = DataManager.Instance.GetTextData(69);
        _userRank.text = DataManager.Instance.GetTextData(70);

        _myRankInfoScr = _myRankInfo.GetComponent<MyRankInfo>();

        _autoMatchBtn = _myRankInfo.transform.FindChild("autoMatchBtn").GetComponent<AutoMatchBtn>();

        _rankPanelPos = _rankPanel.transform.localPosition;
        _myRankInfoPos = _myRankInfo.transform.localPosition;
        _rankBtnPanelPos = _rankBtnPanel.transform.localPosition;
        _rankFatiquePos = _rankFatiquePanel.transform.localPosition;

        _rankGrid = _rankPanel.GetComponentInChildren<UIGrid>();
        
        _rankPanel.transform.localPosition  = new Vector3(2000f, 0.0f, 0.0f);
        _myRankInfo.transform.localPosition = new Vector3(2000f, 0.0f, 0.0f);
        _rankBtnPanel.transform.localPosition = new Vector3(2000f, 0.0f, 0.0f);
        _commonPanel.transform.localPosition = new Vector3(2000f, 0.0f, 0.0f);

        _rankFatiquePanel.transform.localPosition = new Vector3(2000f, 0.0f, 0.0f);
    }

    /// <summary>
    /// Adds one row from rankDataList[count]. A score equal to tempScore reuses tempRank, and a new
    /// score starts a group with the row's own rank. For rows (rank 1, 500), (rank 2, 500), (rank
    /// 3, 400) the orders shown are 1, 1 and 3. Each row is built without a button.
    /// </summary>
    private void AddRank(int count)
    {
        GameObject temp = LoadPanel("RankInfo");
        temp.transform.parent = _rankGrid.transform;
        temp.transform.localPosition = new Vector3(0.0f, 0.0f, 0.0f);
        _menu_bg.SetActive(true);

        RankInfo tempRankInfo = temp.GetComponent<RankInfo>();

        if(tempScore == DataManager.Instance.myData.rankDataList[count].score)
        {
            tempRankInfo.rankOrder = tempRank;
        }
        else
        {
            tempRankInfo.rankOrder = DataManager.Instance.myData.rankDataList[count].rank;
            tempRank = DataManager.Instance.myData.rankDataList[count].rank;
            tempScore = DataManager.Instance.myData.rankDataList[count].score;
        }

        tempRankInfo.rank = DataManager.Instance.myData.rankDataList[count].rank;
        tempRankInfo.name = DataManager.Instance.myData.rankDataList[count].userID;
        tempRankInfo.rankAccount = DataManager.Instance.myData.rankDataList[count].account;
        tempRankInfo.char_0 = DataManager.Instance.myData.rankDataList[count].CharID[0];
        tempRankInfo.char_1 = DataManager.Instance.myData.rankDataList[count].CharID[1];
        tempRankInfo.char_2 = DataManager.Instance.myData.rankDataList[count].CharID[2];
        tempRankInfo.CharLv_0 = DataManager.Instance.myData.rankDataList[count].CharLv[0];
        tempRankInfo.CharLv_1 = DataManager.Instance.myData.rankDataList[count].CharLv[1];
        tempRankInfo.CharLv_2 = DataManager.Instance.myData.rankDataList[count].CharLv[2];
        tempRankInfo.score = DataManager.Instance.myData.rankDataList[count].score;
        tempRankInfo.isBtn = false;
        tempRankInfo.SetRankInfo();

        UIDragScrollView dragScroll = temp.GetComponent<UIDragScrollView>();
        dragScroll.scrollView = _rankGrid.transform.parent.GetComponent<UIScrollView>();

        _rankList.Add(temp);
    }

    private void AddRecommendRank(int count)
    {
        GameObject temp = LoadPanel("RankInfo");
        temp.transform.parent = _rankGrid.transform;
        temp.transform.localPosition = new Vector3(0.0f, 0.0f, 0.0f);

        RankInfo tempRankInfo = temp.GetComponent<RankInfo>();

        if(tempScore == DataManager.Instance.myData.recommendRankDataList[count].score)
        {
            tempRankInfo.rankOrder = tempRank;
        }
        else
        {
            tempRankInfo.rankOrder = DataManager.Instance.myData.recommendRankDataList[count].rank;
            tempRank = DataManager.Instance.myData.recommendRankDataList[count].rank;
            tempScore = DataManager.Instance.myData.recommendRankDataList[count].score;
        }
        // The group order is written back into the data entry, so later readers of
        // recommendRankDataList see the tied order rather than the raw rank.
        DataManager.Instance.myData.recommendRankDataList[count].rankOrder = tempRankInfo.rankOrder;

        // When this row belongs to the player, the own-rank panel gets the group order instead of
        // the raw rank.
        if(DataManager.Instance.myData.recommendRankDataList[count].account == DataManager.Instance.MyRankData.account)
        {
            _myRankInfoScr.rankOrder = tempRank;
        }
        
        tempRankInfo.rank = DataManager.Instance.myData.recommendRankDataList[count].rank;
        tempRankInfo.name = DataManager.Instance.myData.recommendRankDataList[count].userID;
        tempRankInfo.rankAccount = DataManager.Instance.myData.recommendRankDataList[count].account;
        tempRankInfo.char_0 = DataManager.Instance.myData.recommendRankDataList[count].CharID[0];
        tempRankInfo.char_1 = DataManager.Instance.myData.recommendRankDataList[count].CharID[1];
        tempRankInfo.char_2 = DataManager.Instance.myData.recommendRankDataList[count].CharID[2];
        tempRankInfo.CharLv_0 = DataManager.Instance.myData.recommendRankDataList[count].CharLv[0];
        tempRankInfo.CharLv_1 = DataManager.Instance.myData.recommendRankDataList[count].CharLv[1];
        tempRankInfo.CharLv_2 = DataManager.Instance.myData.recommendRankDataList[count].CharLv[2];
        tempRankInfo.score = DataManager.Instance.myData.recommendRankDataList[count].score;
        
        // Every row except the player's own gets a button.
        if(tempRankInfo.rankAccount == DataManager.Instance.myData.account)
        {
            tempRankInfo.isBtn = false;
        }
        else
        {
            tempRankInfo.isBtn = true;
        }

        tempRankInfo.SetRankInfo();

        UIDragScrollView dragScroll = temp.GetComponent<UIDragScrollView>();
        dragScroll.scrollView = _rankGrid.transform.parent.GetComponent<UIScrollView>();

        _rankList.Add(temp);
    }

    //Show RankLobby
    public override void Enter()
    {
        Debug.Log("Rank Lobby Enter!!!");

        // Own rank info is requested only while DataManager.rankUpdate is false.
        if(!DataManager.Instance.rankUpdate)
        {
            DataManager.Instance.MyRankInfo();
        }

        _myRankInfo.transform.localPosition = _myRankInfoPos;
        _rankBtnPanel.transform.localPosition = _rankBtnPanelPos;
        _commonPanel.transform.localPosition = _commonPanelPos;
        _rankFatiquePanel.transform.localPosition = _rankFatiquePos;
        _menuPanel.transform.localPosition = new Vector3(2000f, 0.0f, 0.0f);

        _bgPanel.GetComponent<BgPanel>().MenuBgChange(false);

        // ChallengeRankSetting runs before MyRank, so any rankOrder it assigns to _myRankInfoScr
        // is already in place when MyRank calls SetRankInfo.
        ChallengeRankSetting();
        MyRank();
    }

    private void MyRank()
    {   
        _myRankInfoScr.name = DataManager.Instance.MyRankData.userID;
        _myRankInfoScr.score = DataManager.Instance.MyRankData.score;
        _myRankInfoScr.SetRankInfo();
    }

    public override void UserRankSetting()
    {
        foreach (UnityEngine.Object point in _rankList)
        {
            GameObject.Destroy(point);
        }

        // Unity defers Destroy to the end of the frame. The list is cleared so that it tracks only
        // the rows about to be added.
        _rankList.Clear();

        // Seeding from row 0 makes the first row start the first group. With an empty list the old
        // values stay, but no rows are added.
        if(DataManager.Instance.myData.rankDataList.Count != 0)
        {
            tempRank = DataManager.Instance.myData.rankDataList[0].rank;
            tempScore = DataManager.Instance.myData.rankDataList[0].score;
        }

        for(int i=0; i<DataManager.Instance.myData.rankDataList.Count; i++)
        {
            AddRank(i);
        }

        _rankGrid.enabled = true;
        _rankPanel.transform.localPosition = _rankPanelPos;

        // Resetting the clip offset shows the rebuilt list from its unscrolled position.
        UIPanel tempPanel = _rankPanel.GetComponent<UIPanel>();
        tempPanel.clipOffset = new Vector2(0.0f, 0.0f);
    }

    public override void ChallengeRankSetting()
    {
        foreach (UnityEngine.Object point in _rankList)
        {
            GameObject.Destroy(point);
        }

        _rankList.Clear();

        if(DataManager.Instance.myData.recommendRankDataList.Count != 0)
        {
            tempRank = DataManager.Instance.myData.recommendRankDataList[0].rank;
            tempScore = DataManager.Instance.myData.recommendRankDataList[0].score;
        }

        for(int i=0; i<DataManager.Instance.myData.recommendRankDataList.Count; i++)
        {
            AddRecommendRank(i);
        }

        _rankGrid.enabled = true;
        _rankPanel.transform.localPosition = _rankPanelPos;

        UIPanel tempPanel = _rankPanel.GetComponent<UIPanel>();
        tempPanel.clipOffset = new Vector2(0.0f, 0.0f);

        AutoMatchSetting();
    }

    /// <summary>
    /// Picks a random opponent for the auto-match button. Nothing is set when the recommended list
    /// is empty or rankDataList has fewer than two entries. A draw that lands on the player's own
    /// account recurses to draw again. With five recommended rows, indexes 0 to 4 are possible.
    /// </summary>
    private void AutoMatchSetting()
    {
        if(DataManager.Instance.myData.recommendRankDataList.Count == 0)
        {
            return;
        }

        int indexMax = DataManager.Instance.myData.recommendRankDataList.Count;

        // Any row of the recommended list; the upper bound is exclusive.
        int index = UnityEngine.Random.Range(0, indexMax);

        // This check on rankDataList comes after the draw, so the drawn index is dropped when it
        // fails.
        if(DataManager.Instance.myData.rankDataList.Count < 2 ) return;

        if(DataManager.Instance.myData.recommendRankDataList[index].account == DataManager.Instance.myData.account)
        {
            AutoMatchSetting();
            return;
        }

        _autoMatchBtn.SetAutoMatchInfo(DataManager.Instance.myData.recommendRankDataList[index]);
    }

    //Destroy RankLobby
    public override void Leave()
    {
        // The common panel is not parked here, and the destroyed rows stay in _rankList until the
        // next rebuild clears it.
        _rankPanel.transform.localPosition = new Vector3(2000f, 0.0f, 0.0f);
        _myRankInfo.transform.localPosition = new Vector3(2000f, 0.0f, 0.0f);
        _rankBtnPanel.transform.localPosition = new Vector3(2000f, 0.0f, 0.0f);
        _rankFatiquePanel.transform.localPosition = new Vector3(2000f, 0.0f, 0.0f);

        foreach (UnityEngine.Object point in _rankList)
        {
            GameObject.Destroy(point);
        }
    }

    public override void Update()
    {
        
    }

    /// <summary>
    /// Step 3 is completed and step 4 is saved before the tutorial ends, with no SetTutoCount call.
    /// </summary>
    private void ShowTutorial()
    {
        var tutoIndex = TutorialManager.Instance.TutoCount;
        switch (tutoIndex)
        {
            case 3 :
                TutorialManager.Instance.TutoComplate(tutoIndex);

                TutorialManager.Instance.SaveTuto(4);
                TutorialManager.Instance.TutoEnd();
                break;
        }
    }
}
