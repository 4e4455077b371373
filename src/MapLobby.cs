/*
 * Shows the world map and builds its stage buttons once the map data has arrived. Init loads the
 * map and map-info panels, saves their positions, parks them at x = 2000 and caches the worldmap
 * child and its UIPanel. Enter brings the panels into view and requests map info from DataManager.
 * Update runs its body only while LobbyEvent.isShowMap is false and DataManager.MapLoadComplete is
 * true, then sets the flag so the build happens once per load. After the stages are set up, the
 * selected map index is capped and FixOffset scrolls the map to the page holding it.
 */
using UnityEngine;

public class MapLobby : LobbyBase
{
    private LobbyEvent _lobbyEvent;
    private GameObject _mapPanel;

    private Vector3 _mapPanelPos;

    private MapCollect _mapPanelScrip;
    private Transform _worldmap;

    private UIPanel _panel;

    //Initializing
    public override void Init()
    {
        _lobbyEvent = GameObject.Find("LobbyEvent").GetComponent<LobbyEvent>();

        _mapPanel = LoadPanel("MapPanel");
        _mapInfoPanel = LoadPanel("MapInfoPanel");

        _mapPanelScrip = _mapPanel.GetComponent<MapCollect>();
        _mapInfoPanelScrip = _mapInfoPanel.GetComponent<MapInfoPanel>();

        _mapPanelPos = _mapPanel.transform.localPosition;
        _mapInfoPanelPos = _mapInfoPanel.transform.localPosition;

        _mapPanel.transform.localPosition = new Vector3(2000f, 0.0f, 0.0f);
        _mapInfoPanel.transform.localPosition = new Vector3(2000f, 0.0f, 0.0f);

        _worldmap = _mapPanel.transform.FindChild("worldmap");
        // This UIPanel on the worldmap child is the clipped view that FixOffset scrolls.
        _panel = _worldmap.GetComponent<UIPanel>();
    }

    public override void Enter()
    {
        Debug.Log("Map Lobby Enter!!!");
        _commonPanel.transform.localPosition  = _commonPanelPos;
        _mapPanel.transform.localPosition = _mapPanelPos;
        _mapInfoPanel.transform.localPosition = _mapInfoPanelPos;
        _menuPanel.transform.localPosition = new Vector3(2000f, 0.0f, 0.0f);

        _menu_bg.SetActive(false);
        _bgPanel.GetComponent<BgPanel>().MenuBgChange(false);

        ShowTutorial();

        // Enter only requests the map data; the stage buttons are built later in Update, not here.
        _mapInfoPanelScrip.ShowPlayer();
        DataManager.Instance.GetMapInfo();
    }

    /// <summary>
    /// Scrolls the world map to the page of eight stages that holds SelectMapIndex. Page p moves
    /// the content to x = -800p and the clip offset to 800p, shifting both by the same amount so
    /// the clip window stays over the moved content. For index 13, page 1 gives a clip offset of
    /// 800 and a worldmap x of -800. An index below 0, or 40 and above, matches no branch and
    /// leaves the view as it was.
    /// </summary>
    private void FixOffset()
    {
        int index = DataManager.Instance.SelectMapIndex;

        if (0 <= index && index < 8)
        {
            _panel.clipOffset = new Vector2(0.0f, 0.0f);
            _worldmap.transform.localPosition = new Vector3(0.0f, 0.0f, 0.0f);
        }
        else if (8 <= index && index < 16)
        {
            _panel.clipOffset = new Vector2(800.0f, 0.0f);
            _worldmap.transform.localPosition = new Vector3(-800.0f, 0.0f, 0.0f);
        }
        else if (16 <= index && index < 24)
        {
            _panel.clipOffset = new Vector2(1600.0f, 0.0f);
            _worldmap.transform.localPosition = new Vector3(-1600.0f, 0.0f, 0.0f);
        }
        else if (24 <= index && index < 32)
        {
            _panel.clipOffset = new Vector2(2400.0f, 0.0f);
            _worldmap.transform.localPosition = new Vector3(-2400.0f, 0.0f, 0.0f);
        }
        else if (32 <= index && index < 40)
        {
            _panel.clipOffset = new Vector2(3200.0f, 0.0f);
            _worldmap.transform.localPosition = new Vector3(-3200.0f, 0.0f, 0.0f);
        }
    }

    //Hide MapLobby
    public override void Leave()
    {
        _commonPanel.transform.localPosition  = new Vector3(2000f, 0.0f, 0.0f);
        _mapPanel.transform.localPosition = new Vector3(2000f, 0.0f, 0.0f);
        _mapInfoPanel.transform.localPosition = new Vector3(2000f, 0.0f, 0.0f);
    }

    public override void Update()
    {
        // isShowMap is set true at once, so this block runs a single time per load until
        // MainLobby.Enter clears the flag again.
        if(_lobbyEvent.isShowMap==false && DataManager.Instance.MapLoadComplete)
        {
            Debug.Log("Map Load!!!!!!!!!");
            _lobbyEvent.isShowMap = true;

            for(int i=0; i<_mapPanelScrip.stage.Length; i++)
            {
                // Every stage is activated. Stages up to and including myData.mapLv are playable
                // and read their data from mapInfoDataList, so that list needs an entry for each
                // unlocked stage within the stage array. Stages past mapLv are only marked Lock
                // and get no Init or SetMapInfo.
                _mapPanelScrip.stage[i].SetActive(true);

                if(i <= DataManager.Instance.myData.mapLv)
                {
                    // Both branches run the same Init and SetMapInfo; only the state differs,
                    // Condition when MapConditionCheck passes for this stage and Active otherwise.
                    if(DataManager.Instance.MapConditionCheck(i))
                    {
                        _mapPanelScrip.stage[i].GetComponent<StageInfo>().mapState = MapState.Condition;
                        _mapPanelScrip.stage[i].GetComponent<StageInfo>().Init(_mapInfoPanelScrip);
                        _mapPanelScrip.stage[i].GetComponent<StageInfo>().SetMapInfo(DataManager.Instance.myData.mapInfoDataList[i].pid,
                                                                                       DataManager.Instance.myData.mapInfoDataList[i].index,
                                                                                       DataManager.Instance.myData.mapInfoDataList[i].score,
                                                                                       DataManager.Instance.myData.mapInfoDataList[i].count,
                                                                                       DataManager.Instance.myData.mapInfoDataList[i].condition);
                    }
                    else
                    {
                        _mapPanelScrip.stage[i].GetComponent<StageInfo>().mapState = MapState.Active;
                        _mapPanelScrip.stage[i].GetComponent<StageInfo>().Init(_mapInfoPanelScrip);
                        _mapPanelScrip.stage[i].GetComponent<StageInfo>().SetMapInfo(DataManager.Instance.myData.mapInfoDataList[i].pid,
                                                                                       DataManager.Instance.myData.mapInfoDataList[i].index,
                                                                                       DataManager.Instance.myData.mapInfoDataList[i].score,
                                                                                       DataManager.Instance.myData.mapInfoDataList[i].count,
                                                                                       DataManager.Instance.myData.mapInfoDataList[i].condition);
                    }
                }
                else
                {
                    _mapPanelScrip.stage[i].GetComponent<StageInfo>().mapState = MapState.Lock;
                }
            }
            
            // These two checks cap the selected index at the last entry of each list, so it ends
            // at the smaller bound. For example, with 10 map-info entries and 12 map-data entries,
            // an index of 15 becomes 9. They run before FixOffset and the stage lookup below, so
            // both use the capped value.
            if(DataManager.Instance.SelectMapIndex >= DataManager.Instance.myData.mapInfoDataList.Count-1)
            {
                DataManager.Instance.SelectMapIndex = DataManager.Instance.myData.mapInfoDataList.Count-1;
            }

            if(DataManager.Instance.SelectMapIndex >= DataManager.Instance.mapData.list.Count-1)
            {
                DataManager.Instance.SelectMapIndex = DataManager.Instance.mapData.list.Count-1;
            }

            for(int i=0; i<_mapPanelScrip.infinitiStage.Length; i++)
            {
                _mapPanelScrip.infinitiStage[i].GetComponent<InfiniteStage>().Init(_mapInfoPanelScrip);
            }
            
            FixOffset();
             Debug.Log( DataManager.Instance.SelectMapIndex);
            // At tutorial step 4 the selected stage is not made the active stage.
            if(TutorialManager.Instance.TutoCount != 4)
            {
                _mapPanelScrip.stage[DataManager.Instance.SelectMapIndex].GetComponent<StageInfo>().SetActiveStage();
            }            
        }
    }

    private void ShowTutorial()
    {
        var tutoIndex = TutorialManager.Instance.TutoCount;
        Debug.Log("tutoIndex" + tutoIndex);
        switch (tutoIndex)
        {
            // Steps 3 and 23 are completed and advanced without being saved.
            case 3 :
                TutorialManager.Instance.TutoComplate(tutoIndex);
                TutorialManager.Instance.SetTutoCount();
                break;

            case 23 :
                TutorialManager.Instance.TutoComplate(tutoIndex);
                TutorialManager.Instance.SetTutoCount();
                break;
        }
    }
}
