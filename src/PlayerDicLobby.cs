/*
 * Shows a character dictionary of 14 entries, which Init creates once and places in rows of five.
 * Enter moves the panel into view and Leave moves it out to x = 2000.
 */
using UnityEngine;

public class PlayerDicLobby : LobbyBase
{
    private GameObject _playerDicPanel;
    private Vector3 _playerDicPanelPos;

    public override void Init()
    {
        _playerDicPanel = LoadPanel("PlayerDicPanel");
        _playerDicPanelPos = _playerDicPanel.transform.localPosition;

        for (int i=0; i<14; i++)
        {
            AddChararcter(i);
        }

        _playerDicPanel.transform.localPosition = new Vector3 (2000.0f, 0.0f, 0.0f);
        // The info label takes text entry 103 from DataManager.
        _playerDicPanel.transform.FindChild("infoText").GetComponent<UILabel>().text = DataManager.Instance.GetTextData(103);
    }

    public override void Enter()
    {
        Debug.Log("PlayerDic Lobby Enter!!!");

        _commonPanel.transform.localPosition = _commonPanelPos;
        _playerDicPanel.transform.localPosition = _playerDicPanelPos;
        _menuPanel.transform.localPosition = new Vector3(2000f, 0.0f, 0.0f);

        _bgPanel.GetComponent<BgPanel>().MenuBgChange(false);

        ShowTutorial();
    }

    /// <summary>
    /// For counts 0 to 14 the column is count mod 5, and x = 120 * column - 240, so the five
    /// columns sit at -240, -120, 0, 120 and 240. The rows are at y = 120, 22.5 and -75. For count
    /// 12, column 2 in the third row gives (0, -75). With 14 entries the third row holds only four.
    /// </summary>
    private void AddChararcter(int count)
    {
        GameObject temp = LoadPanel("dicplayer");
        
        temp.GetComponent<PlayerDic>().Init(count);
        float tempX = 0.0f;
        float tempY = 0.0f;

        if(count<5)
        {
            tempX = 120*count - 240;
            tempY = 120.0f;
        }
        else if(count >= 5 && count < 10)
        {
            tempX = 120*(count-5) - 240;
            tempY = 22.5f;
        }
        else
        {
            tempX = 120*(count-10) - 240;
            tempY = -75.0f;
        }
        
        temp.transform.parent = _playerDicPanel.transform;
        temp.transform.localPosition = new Vector3(tempX, tempY, 0.0f);
    }

    public override void Update()
    {
        
    }

    public override void Leave()
    {
        _playerDicPanel.transform.localPosition = new Vector3(2000.0f, 0.0f, 0.0f);
    }

    private void ShowTutorial()
    {
        var tutoIndex = TutorialManager.Instance.TutoCount;
        Debug.Log("tutoIndex" + tutoIndex);

        switch (tutoIndex)
        {
            // Step 15 is completed and advanced, not saved.
            case 15 :
                TutorialManager.Instance.TutoComplate(tutoIndex);
                TutorialManager.Instance.SetTutoCount();
                break;
        }
    }
}
