/*
 * A button on a ranking entry that lets the player challenge another user, with a one-hour
 * cooldown per opponent account. SetChallengeInfo must run before the first Update, because it
 * creates the Timer that Update polls. It stores the RankData and uses the challenge time
 * DataManager recorded for that account either to open the button at once or to start the timer
 * with the seconds remaining. Update then shows the remaining minutes or the challenge text.
 * OnClick, when the cooldown is over, checks team readiness and fatique[1], then switches to lobby
 * state 8 after a short delay or opens a popup.
 */
using UnityEngine;
using System.Collections;
using System;

public class ChallengeBtn : MonoBehaviour
{
    /// <summary>
    /// Cooldown in seconds between challenges against the same account; 3600 seconds is one hour.
    /// </summary>
    private const double        CHALLENGER_TIME = 3600;

    LobbyEvent                  _lobbyEvent;
    Transform                   _myTrans;

    GameObject                  _popupBtn;
    UILabel                     _lbBtn;

    RankData                    rankData;

    string                    userName = string.Empty;
    int                         rankOrder;
                                
    string                    rankAccount = string.Empty;
    int                         charId_0;
    int                         charId_1;
    int                         charId_2;

    int                         charLv_0;
    int                         charLv_1;
    int                         charLv_2;

    /// <summary>
    /// A fixed reference point set in SetChallengeInfo; CalculateTime counts seconds from it.
    /// </summary>
    DateTime                    baseDate;

    Timer                       challengerTimer;
    /// <summary>
    /// When true, a click may start a challenge. isReset limits ResetUSer's check to one run, and
    /// nothing in this class clears it.
    /// </summary>
    bool                        isChallenger = false;
    bool                        isReset      = false;

    void Awake()
    {
        _myTrans        = transform;
        _lobbyEvent     = GameObject.Find("LobbyEvent").GetComponent<LobbyEvent>();

        _lbBtn          = _myTrans.FindChild("lbBtn").GetComponent<UILabel>();
    }

	// Use this for initialization
	void Start () 
    {
        _lbBtn.text     = DataManager.Instance.GetTextData(23);
    }
	
	// Update is called once per frame
	void Update () 
    {
        if (!isChallenger)
        {
            // While the cooldown runs, the timer is polled every frame. Once TimeUpdate returns
            // true the flag stays set, and from then on every frame shows the challenge text and
            // calls ResetUSer.
            if(challengerTimer.TimeUpdate())
            {
                isChallenger    = true;                
            }
        }

        if (isChallenger)
        {
            _lbBtn.text = DataManager.Instance.GetTextData(23);
            ResetUSer();
        }
        else
        {
            // Shows the timer's remaining minutes, followed by a word from the text table.
            _lbBtn.text = string.Empty + challengerTimer.TimeMinutes + " " + DataManager.Instance.GetTextData(49);
        }


	}

    void ResetUSer()
    {
        if (!isReset)
        {
            isReset = true;
            if (DataManager.Instance.CheckChallengeUser(rankData.account))
            {
                int tempTime = DataManager.Instance.ChallengeUser(rankData.account);
            }
        }
    }

    double CalculateTime()
    {
        // Returns fractional seconds; the caller's int cast truncates them.
        return (DateTime.Now - baseDate).TotalSeconds;
    }

    public void SetChallengeInfo(RankData _rankData)
    {
        rankData        = _rankData;

        baseDate        = new DateTime(2014, 1, 1, 0, 0, 0);


        challengerTimer    = new Timer();

        isChallenger    = false;

        // The time since the recorded challenge decides the state. Example: ctime 1000 is below
        // 3600, so the timer restarts with 2600 seconds and the button waits. At 3600 or more, or
        // with no record for the account, the button is available at once.
        if (DataManager.Instance.CheckChallengeUser(rankData.account))
        {
            int tempTime    = DataManager.Instance.ChallengeUser(rankData.account);
            
            // The subtraction treats ChallengeUser's value as seconds on the same scale as
            // CalculateTime.
            int ctime       = (int)CalculateTime() - tempTime;
    
            if (ctime < CHALLENGER_TIME)
            {
                challengerTimer.Reset(CHALLENGER_TIME - ctime);
                isChallenger = false;
            }
            else
            {
                isChallenger = true;
            }
        }
        else
        {
            isChallenger = true;
        }

    }
    

    void OnClick()
    {
        Debug.Log("Challenge!!!!!");
        if (!isChallenger)
            return;

        // This is stored before the readiness and fatique checks, so it is set even when the
        // challenge does not go ahead.
        DataManager.Instance.VSModeData = rankData;

        if (CharacterReadyCheck())
        {
            // fatique[1] must be positive to proceed. The opponent is handed to LobbyEvent, and
            // the lobby switches to state 8 after a 0.2 second wait.
            if (DataManager.Instance.myData.fatique[1] > 0)
            {
                _lobbyEvent.tempVsUserData = rankData;
                StartCoroutine(LobbyChange(8));
              
            }
            else
            {
                Debug.Log("초보비 부족");
                // A yes/no popup whose OK button leads to the fatique shop through
                // GoToFatiqueShop.
                _popupBtn = LobbyBase.LoadPanel("Popup");
                _popupBtn.GetComponent<Popup>().popupState = PopupState.YesNo;
                _popupBtn.GetComponent<Popup>().SetMessageLabel(DataManager.Instance.GetTextData(6), string.Empty);
                _popupBtn.GetComponent<Popup>().okBtn.GetComponent<UIButton>().onClick.Add(new EventDelegate(this, "GoToFatiqueShop"));
            }
        }
        else
        {
            // The team is not ready: a confirm-only popup, which ConfirmBtn closes.
            _popupBtn = LobbyBase.LoadPanel("Popup");
            _popupBtn.GetComponent<Popup>().popupState = PopupState.Confirm;
            _popupBtn.GetComponent<Popup>().SetMessageLabel(DataManager.Instance.GetTextData(10), string.Empty);
            _popupBtn.GetComponent<Popup>().confirmBtn.GetComponent<UIButton>().onClick.Add(new EventDelegate(this, "ConfirmBtn"));
        }
    }


    void GoToFatiqueShop()
    {
        // The popup is destroyed before DataManager takes over navigation.
        if (_popupBtn != null)
            UnityEngine.Object.Destroy(_popupBtn);

        DataManager.Instance.GoToFatiqueShop();
    }

    public void ConfirmBtn()
    {
        if (_popupBtn != null)
            UnityEngine.Object.Destroy(_popupBtn);
    }

    IEnumerator LobbyChange(int lobby)
    {
         yield return new WaitForSeconds(0.2f);
         LobbyManager.Instance.LobbyState = lobby;
    }

    bool CharacterReadyCheck()
    {
        return _lobbyEvent.CharacterReadyCheck();
    }
}
