/*
 * Opens the versus screen. Init finds LobbyEvent and loads the versus and character panels. Enter
 * zeroes the lobby audio volume, parks the common panel at x = 2000, activates both panels, hides
 * the menu background and checks the tutorial. Leave and Update do nothing.
 */
using UnityEngine;

public class VsLobby : LobbyBase
{
    private LobbyEvent _lobbyEvent;
    private GameObject _vsPanel;
    private GameObject _charPanel;

    //Initializing
    public override void Init()
    {
        _lobbyEvent = GameObject.Find("LobbyEvent").GetComponent<LobbyEvent>();
        _vsPanel = LoadPanel("VsPanel");
        _charPanel = LoadPanel("charPanel");
    }

    public override void Enter()
    {
        _lobbyEvent.audioSrc.volume = 0;
        _commonPanel.transform.localPosition = new Vector3(2000f, 0.0f, 0.0f);

        _vsPanel.SetActive(true);
        _charPanel.SetActive(true);

        _menu_bg.SetActive(false);

        ShowTutorial();
    }

    public override void Leave()
    {

    }

    public override void Update()
    {
        
    }

    private void ShowTutorial()
    {
        var tutoIndex = TutorialManager.Instance.TutoCount;
        Debug.Log("tutoIndex" + tutoIndex);
        switch (tutoIndex)
        {
            // Step 6 completes and saves step 8 instead of itself, and step 8 completes and saves
            // itself. Steps 24 and 27 only end the tutorial.
            case 6 :
                TutorialManager.Instance.TutoComplate(8);
                TutorialManager.Instance.SaveTuto(8);
                TutorialManager.Instance.TutoEnd();
                break;

            case 8 :
                TutorialManager.Instance.TutoComplate(tutoIndex);
                TutorialManager.Instance.SaveTuto(tutoIndex);
                TutorialManager.Instance.TutoEnd();
                break;

            case 24 :
                TutorialManager.Instance.TutoEnd();
                break;

            case 27 :
                TutorialManager.Instance.TutoEnd();
                break;
        }
    }
}
