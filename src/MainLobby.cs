/*
 * Runs the main lobby screen. Init loads the background, common, menu and main panels and records
 * each one's local position. It then parks the last three at x = 2000, which keeps them out of
 * view without deactivating them. Enter puts them back at the saved positions, refreshes every
 * player card and clears the shared LobbyEvent map flag. Leave parks only the menu and main panels
 * and leaves the common panel where it is. Tutorial steps are advanced through TutorialManager on
 * Enter and on every Update.
 */
using UnityEngine;

public class MainLobby : LobbyBase
{
    private LobbyEvent _lobbyEvent;
    private GameObject _mainPanel;
    private Vector3 _mainPanelPos;
    private MainPanel _mainPanelScrip;

    //Initializing
    public override void Init()
    {
        // Needs a scene object named LobbyEvent; its isShowMap flag is also read and set by
        // MapLobby.
        _lobbyEvent = GameObject.Find("LobbyEvent").GetComponent<LobbyEvent>();

        _bgPanel = LoadPanel("BgPanel");
        _menu_bg = _bgPanel.transform.FindChild("menu_bg").gameObject;

        _commonPanel = LoadPanel("CommonPanel");
        _menuPanel = LoadPanel("MenuPanel");
        _mainPanel = LoadPanel("MainPanel");
        _mainPanelScrip = _mainPanel.GetComponent<MainPanel>();

        // The positions are saved before the panels are moved, so Enter can restore the layout the
        // panels were loaded with.
        _commonPanelPos = _commonPanel.transform.localPosition;
        _menuPanelPos = _menuPanel.transform.localPosition;
        _mainPanelPos = _mainPanel.transform.localPosition;

        _commonPanel.transform.localPosition  = new Vector3(2000f, 0.0f, 0.0f);
        _menuPanel.transform.localPosition    = new Vector3(2000f, 0.0f, 0.0f);
        _mainPanel.transform.localPosition    = new Vector3(2000f, 0.0f, 0.0f);
    }

    //Show MainLobby
    public override void Enter()
    {
        Debug.Log("Main Lobby Enter!!!");
        ShowTutorial();

        _commonPanel.transform.localPosition  = _commonPanelPos;
        _menuPanel.transform.localPosition    = _menuPanelPos;
        _mainPanel.transform.localPosition    = _mainPanelPos;

        _menu_bg.SetActive(true);
        _bgPanel.GetComponent<BgPanel>().MenuBgChange(false);

        for(int i=0; i<DataManager.CHAR_COUNT; i++)
        {
            _mainPanelScrip.playerInfo[i].GetComponent<PlayerInfo>().CardUpdate();
        }

        // MapLobby.Update rebuilds its stage buttons only while this flag is false, so clearing it
        // here makes the map refresh on the next map visit.
        _lobbyEvent.isShowMap = false;
    }

    //Hide MainLobby
    public override void Leave()
    {
        _mainPanelScrip.DisableChangeBtn();
        _menuPanel.transform.localPosition = new Vector3(2000f, 0.0f, 0.0f);
        _mainPanel.transform.localPosition = new Vector3(2000f, 0.0f, 0.0f);
    }

    public override void Update()
    {
        // This runs every frame, so step 9 or 14 is completed as soon as the count reaches it
        // while this lobby is active, not only on Enter.
        if(TutorialManager.Instance.TutoCount == 9)
        {
            TutorialManager.Instance.TutoComplate(9);
            TutorialManager.Instance.SetTutoCount();
        }

        if(TutorialManager.Instance.TutoCount == 14)
        {
            TutorialManager.Instance.TutoComplate(14);
            TutorialManager.Instance.SetTutoCount();
        }
    }

    private void ShowTutorial()
    {
        var tutoIndex = TutorialManager.Instance.TutoCount;
        Debug.Log(tutoIndex);

        switch (tutoIndex)
        {
            // Step 2 is the only step in this switch that is also saved, and it saves the count
            // read before SetTutoCount.
            case 2 :
                TutorialManager.Instance.TutoComplate(tutoIndex);
                TutorialManager.Instance.SetTutoCount();
                TutorialManager.Instance.SaveTuto(tutoIndex);
                break;

            case 9 :
                TutorialManager.Instance.TutoComplate(tutoIndex);
                TutorialManager.Instance.SetTutoCount();
                break;

            case 14 :
                TutorialManager.Instance.TutoComplate(tutoIndex);
                TutorialManager.Instance.SetTutoCount();
                break;

            case 19 :
                TutorialManager.Instance.TutoComplate(tutoIndex);
                TutorialManager.Instance.SetTutoCount();
                break;
        }
    }
}
