/*
 * Shows the end-of-game result panel for one of three game modes and works out the rewards shown
 * on it. SetResultPanel branches on DataManager's game mode. The versus branch turns the gap
 * between the player's rank and the opponent's into a point change. It posts that change to the
 * server in OnRankUpdate, and the returned score is passed to the online win or lose panel through
 * SetResultScore. The infinite and single branches activate their panel and ask GameManager for
 * the score, and the public SetResultSingleScore and SetInifiniteResultScore fill those panels. On
 * a network or server error, a confirm popup calls Rankingupdate, which resends the stored point
 * and win flag.
 */
using UnityEngine;
using System.Collections;
using Boomlagoon.JSON;

public class ResultPanel : MonoBehaviour
{
    /// <summary>
    /// Popup shown after a failed rank update; Rankingupdate destroys it before retrying.
    /// </summary>
    private GameObject _popupBtn;
    private GameObject _loadingProgress;

    public GameObject winSingle;
    public GameObject loseSingle;
    public GameObject winOnline;
    public GameObject loseOnline;
    public GameObject InfiniteResult;

    /// <summary>
    /// Rank point change from the last versus result, kept so that Rankingupdate can resend it.
    /// </summary>
    public int point;
    /// <summary>
    /// Score returned by the server after a successful rank update.
    /// </summary>
    public int score;
    /// <summary>
    /// Single-mode win flag that SetResultSingleScore reads later to choose the win or lose reward
    /// formula.
    /// </summary>
    private bool isWin;
    /// <summary>
    /// Outcome saved when the rank update fails, so the retry reports the same result.
    /// </summary>
    private bool vsWin;

    /// <summary>
    /// b is true for a win.
    /// </summary>
    public void SetResultPanel(bool b)
    {
        if(DataManager.Instance.gameMode == GameMode.VsGame)
        {
            int myRank = DataManager.Instance.MyRankData.rank;
            // A rank of zero or less counts as unranked and is replaced by the size of the rank
            // list, which puts the player at the bottom.
            myRank = myRank <= 0 ? DataManager.Instance.myData.rankDataList.Count : myRank;
            int oppRank = DataManager.Instance.VSModeData.rankOrder;

            // th is positive when the opponent ranks above the player. For example, my rank 25 and
            // opponent rank 10 give th 15.
            int th = myRank - oppRank;

            int temp = 0;


            if(b)
            {
                // Wins earn more the further the opponent ranks above the player: th 15 falls in
                // the 10 to 19 band and gives 200, while beating an equal or lower-ranked opponent
                // gives 10.
                if(th <= 0)
                {
                    temp = 10;
                }
                else if(th > 0 && th < 10)
                {
                    temp = 100;
                }
                else if(th >= 10 && th < 20)
                {
                    temp = 200;
                }
                else if(th >= 20 && th < 30)
                {
                    temp = 300;
                }
                else if(th >= 30)
                {
                    temp = 400;
                }
            }
            else
            {
                // Losses cost less the further the opponent ranks above the player: th 15 gives
                // -100, while losing to an equal or lower-ranked opponent costs 300.
                if(th <= 0)
                {
                    temp = -300;
                }
                else if(th > 0 && th < 10)
                {
                    temp = -200;
                }
                else if(th >= 10 && th < 20)
                {
                    temp = -100;
                }
                else if(th >= 20 && th < 30)
                {
                    temp = -50;
                }
                else if(th >= 30)
                {
                    temp = -10;
                }
            }

            point = temp;
            // The versus result panel appears only after the server answers, from inside
            // OnRankUpdate.
            StartCoroutine(OnRankUpdate(temp, b));
        }

        else if(DataManager.Instance.gameMode == GameMode.InfiniteGame)
        {
            InfiniteResult.SetActive(true);
            GetInfiniteResultScore();
        }

        else
        {
            if(b)
            {
                // isWin is set before the score request because SetResultSingleScore reads it to
                // pick the panel.
                isWin = true;
                winSingle.SetActive(true);
                GetSingleResultScore();
            }
            else
            {
                isWin = false;
                loseSingle.SetActive(true);
                GetSingleResultScore();
            }            
        }

    }    

    /// <summary>
    /// Activates the online win or lose panel and passes it the server score and the point change.
    /// </summary>
    public void SetResultScore(bool b)
    {
        if(b)
        {
            winOnline.SetActive(true);
            winOnline.GetComponent<WinOnline>().SetScore(score, point);
        }
        else
        {
            loseOnline.SetActive(true);
            loseOnline.GetComponent<LoseOnline>().SetScore(score, point);
        }

    }    

    /// <summary>
    /// Rewards depend on whether the played map equals the player's current map level and on the
    /// star count. Gold and exp are scaled the same way and then multiplied by 10. Star counts
    /// outside 1 to 3 leave both at 0.
    /// </summary>
    public void SetResultSingleScore(int score, int gold, int exp, int starCnt)
    {
        int resultGold = 0;
        int resultExp = 0;

        if(isWin)
        {
            // On the map matching mapLv, 1 star adds 30%, 2 stars add 60% and 3 stars double the
            // base. For example, 100 gold with 2 stars gives 160, then 1600.
            if(DataManager.Instance.SelectMapIndex == DataManager.Instance.myData.mapLv)
            {
                switch(starCnt)
                {
                    case 1:
                        resultGold = Mathf.RoundToInt(gold + (gold * 0.3f));
                        resultExp = Mathf.RoundToInt(exp + (exp * 0.3f));
                        break;

                    case 2:
                        resultGold = Mathf.RoundToInt(gold + (gold * 0.6f));
                        resultExp = Mathf.RoundToInt(exp + (exp * 0.6f));
                        break;

                    case 3:
                        resultGold = gold * 2;
                        resultExp = exp * 2;
                        break;
                }    
            }
            else
            {
                // On any other map, 1 star gives 65% of the base, 2 stars 80% and 3 stars 100%.
                // For example, 100 gold with 1 star gives 65, then 650.
                switch(starCnt)
                {
                    case 1:
                        resultGold = Mathf.RoundToInt((gold * 0.5f) + (gold * 0.15f));
                        resultExp = Mathf.RoundToInt((exp * 0.5f) + (exp * 0.15f));
                        break;

                    case 2:
                        resultGold = Mathf.RoundToInt((gold * 0.5f) + (gold * 0.3f));
                        resultExp = Mathf.RoundToInt((exp * 0.5f) + (exp * 0.3f));
                        break;

                    case 3:
                        resultGold = gold;
                        resultExp = exp;
                        break;
                }    
            }

            resultGold *= 10;
            resultExp *= 10;

            winSingle.GetComponent<WinSingle>().SetScore(score, resultGold, resultExp, starCnt);             
        }
        else
        {            
            // A loss pays 20% of the base before the same tenfold scaling, so 100 gold becomes
            // 200.
            resultGold = Mathf.RoundToInt(gold * 0.2f);
            resultExp = Mathf.RoundToInt(exp * 0.2f);

            resultGold *= 10;
            resultExp *= 10;

            loseSingle.GetComponent<LoseSingle>().SetScore(score, resultGold, resultExp, starCnt);                   
        }
        Debug.Log("Result Gold : " + resultGold + " : Result Exp : " + resultExp);        
    }

    /// <summary>
    /// Passes gold and exp unchanged, together with the run statistics, to the infinite result
    /// panel.
    /// </summary>
    public void SetInifiniteResultScore(int score, int gold, int exp, int npc, int destBl, int crit, int combo)
    {
        int resultGold = 0;
        int resultExp = 0;        

        resultGold = gold;
        resultExp = exp;
        
        InfiniteResult.GetComponent<InfiniteResult>().SetScore(score, resultGold, resultExp, npc, destBl, crit, combo);           

        Debug.Log("Result Gold : " + resultGold + " : Result Exp : " + resultExp);        
    }


    private void GetSingleResultScore()
    {
        GameManager.Instance.GetSingleResultScore();
    }

    private void GetInfiniteResultScore()
    {
        GameManager.Instance.GetInfiniteResultScore();
    }

    /// <summary>
    /// Retry handler attached to the error popup's confirm button: clears the popup and the loading
    /// panel, then resends the saved point and win flag.
    /// </summary>
    public void Rankingupdate()
    {
        if(_popupBtn != null)
        {
            Object.Destroy(_popupBtn);
        }

        if(_loadingProgress != null)
        {
            Object.Destroy(_loadingProgress);
        }
        StartCoroutine(OnRankUpdate(point, vsWin));        
    }

    /// <summary>
    /// Posts the player's uid, the first three characters and the point change to the rank update
    /// script. On success it stores the returned score and shows the online result; on failure it
    /// shows a retry popup.
    /// </summary>
    IEnumerator OnRankUpdate(int _point, bool b)
    {
        if(_loadingProgress == null)
        {
            _loadingProgress = LobbyBase.LoadPanel("LoadingProgress");            
        }   

        yield return new WaitForSeconds(0.1f);

        string url = DataManager.SERVER_URL + "user_rank_update.php";
        WWWForm sendData = new WWWForm();

        sendData.AddField("uid", DataManager.Instance.myData.uid);

        //캐릭터 정보 
        string strChar0 = string.Format("{0:00}", DataManager.Instance.myData.charDataList[0].characterId);
        // Each character is sent as a four-digit string made of the id and the level, each padded
        // to two digits, so id 3 at level 7 becomes "0307". charDataList must hold at least three
        // entries.
        string strLv0 = string.Format("{0:00}", DataManager.Instance.myData.charDataList[0].level);

        string strChar1 = string.Format("{0:00}", DataManager.Instance.myData.charDataList[1].characterId);
        string strLv1 = string.Format("{0:00}", DataManager.Instance.myData.charDataList[1].level);

        string strChar2 = string.Format("{0:00}", DataManager.Instance.myData.charDataList[2].characterId);
        string strLv2 = string.Format("{0:00}", DataManager.Instance.myData.charDataList[2].level);

        sendData.AddField("char_0", strChar0 + strLv0);
        sendData.AddField("char_1", strChar1 + strLv1);
        sendData.AddField("char_2", strChar2 + strLv2);
        
        sendData.AddField("point", _point);

        WWW web = new WWW(url, sendData);

        // Suspends the coroutine until the WWW request completes.
        yield return web;

        if(web.error == null)
        {
            if(_loadingProgress != null)
            {
                LobbyBase.DestroyPanel(_loadingProgress);
            }

            Debug.Log(web.text);

            JSONObject json = JSONObject.Parse(web.text);

            // The reply carries an "error" number, where 0 means success, and a "score" field
            // holding the updated score.
            double error = json.GetNumber("error");
            print("error" + error);

            if((int)error == 0)//성공
            {
                score = (int)json.GetNumber("score");
                
                DataManager.Instance.SetMyScore(score);

                SetResultScore(b);
            }

            else
            {
                Debug.Log("error: query fail");

                // Saves the outcome so that Rankingupdate can repeat the request with it.
                vsWin = b;

                _popupBtn = LobbyBase.LoadPanel("Popup");
                // Sets the popup panel's depth to 10 so it draws above panels of lower depth.
                _popupBtn.transform.FindChild("popupObj").GetComponent<UIPanel>().depth = 10;
                _popupBtn.GetComponent<Popup>().popupState = PopupState.Confirm;
                _popupBtn.GetComponent<Popup>().SetMessageLabel(DataManager.Instance.GetTextData(2), string.Empty);
                _popupBtn.GetComponent<Popup>().confirmBtn.GetComponent<UIButton>().onClick.Add(new EventDelegate(this, "Rankingupdate"));
            }
        }

        else
        {
            // On a network error the loading panel is removed and the same retry popup appears as
            // for a server error.
            Debug.Log("Disable access network!!");

            if(_loadingProgress != null)
            {
                LobbyBase.DestroyPanel(_loadingProgress);
            }

            vsWin = b;

            _popupBtn = LobbyBase.LoadPanel("Popup");
            _popupBtn.transform.FindChild("popupObj").GetComponent<UIPanel>().depth = 10;
            _popupBtn.GetComponent<Popup>().popupState = PopupState.Confirm;            
            _popupBtn.GetComponent<Popup>().SetMessageLabel(DataManager.Instance.GetTextData(2), string.Empty);                        

            _popupBtn.GetComponent<Popup>().confirmBtn.GetComponent<UIButton>().onClick.Add(new EventDelegate(this, "Rankingupdate"));
        }
    }
}
