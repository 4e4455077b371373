/*
 * Fills the lobby's map info panel with the best score or rank points, the total star count, and
 * the equipped characters' portraits, frames and levels. Awake finds child widgets by name, so the
 * panel needs children named lbStageBestScore, gameStartBtn (with a MenuChange and a Label child),
 * lbBest, lbStarCount and star. ShowPlayer draws the character slots and then calls ShowInfo,
 * which picks score or points by game mode. Update keeps the start button's text and target
 * matched to LobbyState.
 */
using UnityEngine;

public class MapInfoPanel : MonoBehaviour
{

  #region

  public UISprite[] _playerSpr = new UISprite[3];
  public UISprite[] _frameSpr = new UISprite[3];

  public UILabel[] _lbLv = new UILabel[3];

  private Transform _myTrans;
  private UILabel _scoreNum;
  private UILabel _btnLabel;

  private UILabel _lbBest;
  private UILabel _lbStarCount;
  private UISprite _starSpr;

  private MenuChange _menuChange;


  #endregion
  // Use this for initialization
  void Awake()
  {
    _myTrans = gameObject.GetComponent<Transform>();
    _scoreNum = _myTrans.FindChild("lbStageBestScore").GetComponent<UILabel>();
    _scoreNum.text = "0";
    _menuChange = _myTrans.FindChild("gameStartBtn").GetComponent<MenuChange>();
    _btnLabel = _menuChange.transform.FindChild("Label").GetComponent<UILabel>();
    _lbBest = _myTrans.FindChild("lbBest").GetComponent<UILabel>();
    _lbStarCount = _myTrans.FindChild("lbStarCount").GetComponent<UILabel>();
    _starSpr = _myTrans.FindChild("star").GetComponent<UISprite>();
  }

  public void SetBestScore(int score)
  {
    int _score = score;
    // The #,### format prints nothing for 0, so zero and negative scores are written as a literal
    // 0; 1234567 becomes 1,234,567 with the current culture's group separator.
    if (_score <= 0)
    {
      _scoreNum.text = "0";
    }
    else
    {
      _scoreNum.text = string.Format("{0:#,###}", _score);
    }
  }



  void Update()
  {
    // On the map (state 7) the start button leads to item selection; on item selection (state 8)
    // it starts the race. This is reapplied every frame.
    if (LobbyManager.Instance.LobbyState == 7)
    {
      _btnLabel.text = DataManager.Instance.GetTextData(55);
      _menuChange.btn_menu = MenuChange.BtnMenu.Btn_Item;
    }

    if (LobbyManager.Instance.LobbyState == 8)
    {
      _btnLabel.text = DataManager.Instance.GetTextData(55);
      _menuChange.btn_menu = MenuChange.BtnMenu.Btn_Vs;
    }
  }
  public void ShowPlayer()
  {
    for (int i = 0; i < DataManager.CHAR_COUNT; i++)
    {
      //장착된 게 없다면 출력안되게
      if (DataManager.Instance.myData.charDataList[i].characterId == 0)
      {
        _playerSpr[i].spriteName = "com_dino_blank";
        _frameSpr[i].gameObject.SetActive(false);
      }
      else
      {
        int temp = 0;
        int index = DataManager.Instance.myData.charDataList[i].characterId;
        // Ids come in blocks of 15, each with its own frame, and are reduced to 1 to 15 for the
        // portrait name. Example: id 20 falls in 16 to 30, so temp is 5, the frame is
        // com_dino_frame1 and the sprite is com_dino5_a. An id outside 1 to 45 leaves temp at 0
        // and the frame sprite unchanged.
        if (index >= 1 && index < 16)
        {
          temp = index;
          _frameSpr[i].spriteName = "com_dino_frame0";
        }
        else if (index >= 16 && index < 31)
        {
          temp = index - 15;
          _frameSpr[i].spriteName = "com_dino_frame1";
        }
        else if (index >= 31 && index < 46)
        {
          temp = index - 30;
          _frameSpr[i].spriteName = "com_dino_frame2";
        }
        _frameSpr[i].gameObject.SetActive(true);
        //출력선택
        _playerSpr[i].spriteName = "com_dino" + temp + "_a";
        _playerSpr[i].MakePixelPerfect();


        // Stored levels start at 0, so the label shows level + 1.
        int level = DataManager.Instance.myData.charDataList[i].level + 1;
        Debug.Log(level);
        _lbLv[i].text = string.Empty + level;
      }
    }

    ShowInfo();

  }


  void ShowInfo()
  {
    // Single and infinite modes show the best score heading and the total stars from MapAllStar;
    // the other modes hide the star widgets.
    if (DataManager.Instance.gameMode == GameMode.SingleGame || DataManager.Instance.gameMode == GameMode.InfiniteGame)
    {
      _lbBest.text = "Best Score";
      _lbStarCount.gameObject.SetActive(true);
      _starSpr.gameObject.SetActive(true);
      int _totalStar = DataManager.Instance.MapAllStar();
      _lbStarCount.text = string.Empty + _totalStar;
    }
    else
    {
      _lbBest.text = "Point";
      // In versus modes the score label shows the rank points instead, 0 included.
      _scoreNum.text = string.Format("{0:#,##0}", DataManager.Instance.MyRankData.score);
      _lbStarCount.gameObject.SetActive(false);
      _starSpr.gameObject.SetActive(false);
    }
  }
}
