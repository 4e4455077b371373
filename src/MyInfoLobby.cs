/*
 * Shows the player's characters as a scrolling grid of CharInfo entries. Init loads the info panel
 * and the equipped-character bar panel, saves their positions and parks them, together with the
 * common panel, at x = 2000. Each Enter rebuilds the grid from DataManager's inventory list,
 * adding one entry per character and then one empty slot, and records every entry in _infoList.
 * Leave parks the panels and destroys those entries; the list itself is emptied at the start of
 * the next Enter.
 */
using System;
using System.Collections;
using UnityEngine;

public class MyInfoLobby : LobbyBase
{
    private GameObject _myInfoPanel;
    private GameObject _equipCharBarPanel;

    private UIGrid _infoGrid;

    private Vector3 _myInfoPanelPos;
    private Vector3 _equipCharBarPos;

    /// <summary>
    /// Holds the entries made during the current visit so that Leave can destroy them.
    /// </summary>
    private ArrayList _infoList = new ArrayList();

    //Initializing
    public override void Init()
    {
        _myInfoPanel = LoadPanel("MyInfoPanel");
        _myInfoPanelPos = _myInfoPanel.transform.localPosition;

        _equipCharBarPanel = LoadPanel("EquipCharBarPanel");
        _equipCharBarPos = _equipCharBarPanel.transform.localPosition;

        _infoGrid = _myInfoPanel.GetComponentInChildren<UIGrid>();
        _myInfoPanel.transform.localPosition  = new Vector3(2000f, 0.0f, 0.0f);
        _equipCharBarPanel.transform.localPosition = new Vector3(2000f, 0.0f, 0.0f);
        _commonPanel.transform.localPosition  = new Vector3(2000f, 0.0f, 0.0f);
    }

    public override void Enter()
    {
        Debug.Log("MyInfo Lobby Enter!!!");
        ShowTutorial();

        _commonPanel.transform.localPosition = _commonPanelPos;
        _menuPanel.transform.localPosition = new Vector3(2000f, 0.0f, 0.0f);

        _menu_bg.SetActive(true);
        _bgPanel.GetComponent<BgPanel>().MenuBgChange(true);

        int count = 0;
        _infoList.Clear();

        _myInfoPanel.transform.localPosition = _myInfoPanelPos;
        _equipCharBarPanel.transform.localPosition = _equipCharBarPos;

        // The clip offset is reset and scrolling is turned off before the grid is filled, so each
        // visit starts from the unscrolled position.
        UIPanel tempPanel = _myInfoPanel.GetComponent<UIPanel>();
        tempPanel.clipOffset = new Vector2(0.0f, 0.0f);

        UIScrollView tempScrollView = _myInfoPanel.GetComponent<UIScrollView>();
        tempScrollView.enabled = false;

        // count ends one higher than the inventory size because of the empty slot. With 2
        // characters it is 3 and scrolling stays off; with 3 characters it is 4 and scrolling is
        // enabled.
        for(int i=0; i<DataManager.Instance.myData.invenDataList.Count; i++)
        {
            AddChararcter(DataManager.Instance.myData.invenDataList[i].index);
            count ++;
        }

        AddEmptyCharacter(count);
        count ++;

        if(count > 3)
        {
            tempScrollView.enabled = true;
        }
        else
        {
            tempScrollView.enabled = false;
        }
        
        _infoGrid.enabled = true;
    }

    public override void Leave()
    {
        _myInfoPanel.transform.localPosition = new Vector3(2000f, 0.0f, 0.0f);
        _equipCharBarPanel.transform.localPosition = new Vector3(2000f, 0.0f, 0.0f);
        _commonPanel.transform.localPosition = new Vector3(2000f, 0.0f, 0.0f);

        foreach (UnityEngine.Object point in _infoList)
        {
            GameObject.Destroy(point);
        }
    }

    public override void Update()
    {

    }

    /// <summary>
    /// The argument is used both as the slot number and as the position in invenDataList that every
    /// field is read from, so it must be a valid index into that list. Required experience is
    /// always set to 0.
    /// </summary>
    private void AddChararcter(int count)
    {
        GameObject temp = LoadPanel("CharInfo");
        temp.transform.parent = _infoGrid.transform;
        temp.transform.localPosition = new Vector3(0.0f, 0.0f, 0.0f);

        CharInfo tempCharInfo = temp.GetComponent<CharInfo>();
        tempCharInfo.slotNum =  count;
        tempCharInfo.charPid =  DataManager.Instance.myData.invenDataList[count].pid;
        tempCharInfo.charIndex = DataManager.Instance.myData.invenDataList[count].index;
        tempCharInfo.index = DataManager.Instance.myData.invenDataList[count].index;
        tempCharInfo.charEquip = DataManager.Instance.myData.invenDataList[count].equip;
        tempCharInfo.charId = DataManager.Instance.myData.invenDataList[count].characterId;
        tempCharInfo.charLevel = DataManager.Instance.myData.invenDataList[count].level;
        tempCharInfo.charExp = DataManager.Instance.myData.invenDataList[count].currExp;
        tempCharInfo.reqExp = 0;

        // Dragging an entry scrolls the scroll view on the grid's parent, so the list can be
        // dragged from any entry.
        UIDragScrollView dragScroll = temp.GetComponent<UIDragScrollView>();
        dragScroll.scrollView = _infoGrid.transform.parent.GetComponent<UIScrollView>();

        _infoList.Add(temp);
    }

    /// <summary>
    /// Builds the trailing empty slot. The slot number and index both take the passed count, every
    /// character value is zero and charPid is not set.
    /// </summary>
    private void AddEmptyCharacter(int count)
    {
        GameObject temp = LoadPanel("CharInfo");
        temp.transform.parent = _infoGrid.transform;
        temp.transform.localPosition = new Vector3(0.0f, 0.0f, 0.0f);

        CharInfo tempCharInfo = temp.GetComponent<CharInfo>();
        tempCharInfo.slotNum =  count;
        tempCharInfo.index = count;
        tempCharInfo.charEquip = 0;
        tempCharInfo.charId = 0;
        tempCharInfo.charLevel = 0;
        tempCharInfo.charExp = 0;
        tempCharInfo.reqExp = 0;

        UIDragScrollView dragScroll = temp.GetComponent<UIDragScrollView>();
        dragScroll.scrollView = _infoGrid.transform.parent.GetComponent<UIScrollView>();

        _infoList.Add(temp);
    }

    private void ShowTutorial()
    {
        var tutoIndex = TutorialManager.Instance.TutoCount;
        Debug.Log("tutoIndex" + tutoIndex);

        switch (tutoIndex)
        {
            // Step 21 is the only step completed on this screen.
            case 21 :
                TutorialManager.Instance.TutoComplate(tutoIndex);
                TutorialManager.Instance.SetTutoCount();
                break;
        }
    }
}
