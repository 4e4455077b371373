/*
 * Drives one card-pick button in the lobby. Its public grade (0, 1 or 2) picks the cost row in
 * DataManager.Instance.costData.list, the icon and the tag text. OnClick opens a yes/no popup, and
 * its OK button calls CardPick. CardPick closes that popup and starts a coroutine that charges
 * gold (grade 0) or cash (grades 1 and 2); for grade 0 it picks without charging while the
 * tutorial count is below secondTuto. A successful pick slides _cover down, reports the grade to
 * LobbyEvent.CardPick, plays a sound and saves, while a shortfall opens a popup that leads to the
 * shop.
 */
using UnityEngine;
using System.Collections;

public class PickCharInfo : MonoBehaviour
{
    private Transform _myTrans;
    private LobbyEvent _lobbyEvent;
    
    /// <summary>
    /// Holds whichever popup this button opened last; OnClick and the shortfall branches reassign
    /// it, and CardPick, the retry methods, ConfirmBtn and the shop methods destroy it.
    /// </summary>
    private GameObject _popupBtn;
    private GameObject _loadingProgress;
    /// <summary>
    /// Slid to local y=95 by the pick tween and put back at y=30 by CoverReset.
    /// </summary>
    private GameObject _cover;    
    private UISprite _icon;
    private UILabel _lbCost;
    private UILabel _lbtag;

    /// <summary>
    /// Set in the Inspector. Values 0, 1 and 2 index the matching costData.list row. Any other
    /// value leaves the labels as authored and makes OnClick open no popup.
    /// </summary>
    public int grade;
    /// <summary>
    /// Last cost passed to OnConsumeGold or OnConsumeCash; both write it, so ReConsumeGold and
    /// ReConsumeCash retry that same amount.
    /// </summary>
    private int _tempCost;

    /// <summary>
    /// Finds LobbyEvent by scene object name and caches child widgets by name, so the prefab must
    /// contain cover, icon, lbCost and tag/lbtag.
    /// </summary>
    void Awake()
    {
        _lobbyEvent = GameObject.Find("LobbyEvent").GetComponent<LobbyEvent>();

        _myTrans = gameObject.transform;
        _cover = _myTrans.FindChild("cover").gameObject;
        _icon = _myTrans.FindChild("icon").GetComponent<UISprite>();
        _lbCost = _myTrans.FindChild("lbCost").GetComponent<UILabel>();
        _lbtag = _myTrans.FindChild("tag").FindChild("lbtag").GetComponent<UILabel>();
    }

    void Start()
    {
        // The format {0:#,###} groups thousands, so 12000 shows as "12,000"; a cost of 0 formats
        // as an empty string because every digit in the pattern is optional.
        switch (grade)
        {
            case 0:
                _icon.spriteName = "icon_0";
                _lbCost.text = string.Format("{0:#,###}", DataManager.Instance.costData.list[0].pick_cost);
                _lbtag.text = DataManager.Instance.GetTextData(83);
                break;
            case 1:
                _icon.spriteName = "icon_1";
                _lbCost.text = string.Format("{0:#,###}", DataManager.Instance.costData.list[1].pick_cost);
                _lbtag.text = DataManager.Instance.GetTextData(84);
                break;
            case 2:
                // Grade 2 shares the icon_1 sprite with grade 1; only its cost row and tag text
                // differ.
                _icon.spriteName = "icon_1";
                _lbCost.text = string.Format("{0:#,###}", DataManager.Instance.costData.list[2].pick_cost);
                _lbtag.text = DataManager.Instance.GetTextData(85);
                break;
        }
    }

    /// <summary>
    /// Ignored while _lobbyEvent.pickCard is above zero. Otherwise it builds a yes/no popup with
    /// the grade's cost followed by a currency word from the text table. EventDelegate wires the OK
    /// button to CardPick by method name, so CardPick must keep that name.
    /// </summary>
    void OnClick()
    {        
        if (_lobbyEvent.pickCard > 0)
            return;

        // Grade 0 uses text entries 7 and 64 for title and currency, while grades 1 and 2 both use
        // 8 and 65 with their own cost rows.
        switch (grade)
        {
            case 0:
                _popupBtn = LobbyBase.LoadPanel("Popup");
                _popupBtn.GetComponent<Popup>().popupState = PopupState.YesNo;
                _popupBtn.GetComponent<Popup>().SetMessageLabel(DataManager.Instance.GetTextData(7),
                    string.Format("{0:#,###}", DataManager.Instance.costData.list[0].pick_cost) + " " + DataManager.Instance.GetTextData(64));
                _popupBtn.GetComponent<Popup>().okBtn.GetComponent<UIButton>().onClick.Add(new EventDelegate(this, "CardPick"));
                break;

            case 1:
                _popupBtn = LobbyBase.LoadPanel("Popup");
                _popupBtn.GetComponent<Popup>().popupState = PopupState.YesNo;
                _popupBtn.GetComponent<Popup>().SetMessageLabel(DataManager.Instance.GetTextData(8),
                    string.Format("{0:#,###}", DataManager.Instance.costData.list[1].pick_cost) + " " + DataManager.Instance.GetTextData(65));
                _popupBtn.GetComponent<Popup>().okBtn.GetComponent<UIButton>().onClick.Add(new EventDelegate(this, "CardPick"));
                break;

            case 2:
                _popupBtn = LobbyBase.LoadPanel("Popup");
                _popupBtn.GetComponent<Popup>().popupState = PopupState.YesNo;
                _popupBtn.GetComponent<Popup>().SetMessageLabel(DataManager.Instance.GetTextData(8),
                    string.Format("{0:#,###}", DataManager.Instance.costData.list[2].pick_cost) + " " + DataManager.Instance.GetTextData(65));
                _popupBtn.GetComponent<Popup>().okBtn.GetComponent<UIButton>().onClick.Add(new EventDelegate(this, "CardPick"));
                break;
        }

        // Runs as soon as the popup opens, before the player answers it.
        ShowTutorial();
    }

    /// <summary>
    /// Target of the yes/no popup's OK button. Destroys that popup first, then chooses the payment
    /// path. Grade 0 pays gold unless the tutorial count is still below
    /// DataManager.Instance.secondTuto, in which case TutoCardPick picks for free. Grades 1 and 2
    /// pay cash from their own list row.
    /// </summary>
    public void CardPick()
    {
        Destroy(_popupBtn);

        switch (grade)
        {
            case 0:          
                if (TutorialManager.Instance.TutoCount < DataManager.Instance.secondTuto)
                {                    
                    StartCoroutine(TutoCardPick());
                }
                else
                {
                    StartCoroutine(OnConsumeGold(DataManager.Instance.costData.list[0].pick_cost));
                }
                break;

            case 1:
                StartCoroutine(OnConsumeCash(DataManager.Instance.costData.list[1].pick_cost));
                break;

            case 2:
                StartCoroutine(OnConsumeCash(DataManager.Instance.costData.list[2].pick_cost));
                break;
        }          
    }


    /// <summary>
    /// Runs the same pick sequence as a paid pick after a 0.1 s wait, but deducts nothing and does
    /// not call DataSave; it then calls ShowTutorial so a tutorial step can advance on the pick
    /// itself.
    /// </summary>
    IEnumerator TutoCardPick()
    {
        yield return new WaitForSeconds(0.1f);
        // Moves _cover to local (0, 95, 0) over one second with a bounce easing.
        TweenPosition twp = TweenPosition.Begin(_cover, 1.0f, new Vector3(0f, 95f, 0f));
        twp.method = UITweener.Method.BounceOut;
        StartCoroutine(ActiveBg());
        _lobbyEvent.CardPick(grade);

        SystemManager.Instance.PlaySfx(SfxClips.worldSelect, 0.5f, 1f);
        ShowTutorial();
    }


    /// <summary>
    /// Stores the cost for retries, waits 0.1 s, then checks myData.gold. Example: with gold 500
    /// and cost 300, gold drops to 200, the pick runs and data is saved. With gold 200, a confirm
    /// popup opens at panel depth 10 and charges nothing; its button calls GoToGoldShop.
    /// </summary>
    IEnumerator OnConsumeGold(int cost)
    {
        _tempCost = cost;
        yield return new WaitForSeconds(0.1f);
        // Gold equal to the cost is enough; only a strictly smaller balance takes the shop path.
        if (DataManager.Instance.myData.gold < cost)
        {
            _popupBtn = LobbyBase.LoadPanel("Popup");
            _popupBtn.transform.FindChild("popupObj").GetComponent<UIPanel>().depth = 10;
            _popupBtn.GetComponent<Popup>().popupState = PopupState.Confirm;
            _popupBtn.GetComponent<Popup>().SetMessageLabel(DataManager.Instance.GetTextData(4), string.Empty);
            _popupBtn.GetComponent<Popup>().confirmBtn.GetComponent<UIButton>().onClick.Add(new EventDelegate(this, "GoToGoldShop"));
        }
        else
        {
            // The deduction happens before LobbyEvent.CardPick is told, and DataSave runs last,
            // after the pick is reported.
            DataManager.Instance.myData.gold -= cost;
            TweenPosition twp = TweenPosition.Begin(_cover, 1.0f, new Vector3(0f, 95f, 0f));
            twp.method = UITweener.Method.BounceOut;
            StartCoroutine(ActiveBg());
            _lobbyEvent.CardPick(grade);            
            SystemManager.Instance.PlaySfx(SfxClips.worldSelect, 0.5f, 1f);
            DataManager.Instance.DataSave();
        }
    }

    /// <summary>
    /// Cash counterpart of OnConsumeGold with no initial wait; a shortfall shows text entry 5 and
    /// its button calls GoToCashShop.
    /// </summary>
    IEnumerator OnConsumeCash(int cost)
    {       
        _tempCost = cost;
        if (DataManager.Instance.myData.cash < cost)
        {
            _popupBtn = LobbyBase.LoadPanel("Popup");
            _popupBtn.transform.FindChild("popupObj").GetComponent<UIPanel>().depth = 10;
            _popupBtn.GetComponent<Popup>().popupState = PopupState.Confirm;
            _popupBtn.GetComponent<Popup>().SetMessageLabel(DataManager.Instance.GetTextData(5), string.Empty);
            _popupBtn.GetComponent<Popup>().confirmBtn.GetComponent<UIButton>().onClick.Add(new EventDelegate(this, "GoToCashShop"));
            // The yield break keeps this method an iterator that StartCoroutine can run, since
            // neither branch otherwise yields.
            yield break;
        }
        else
        {
            DataManager.Instance.myData.cash -= cost;
            TweenPosition twp = TweenPosition.Begin(_cover, 1.0f, new Vector3(0f, 95f, 0f));
            twp.method = UITweener.Method.BounceOut;
            StartCoroutine(ActiveBg());
            _lobbyEvent.CardPick(grade);           
            SystemManager.Instance.PlaySfx(SfxClips.worldSelect, 0.5f, 1f);
            DataManager.Instance.DataSave();
        }
    }

    /// <summary>
    /// Each retry charges its own currency, the last cost tried (_tempCost).
    /// </summary>
    public void ReConsumeGold()
    {
        if (_popupBtn != null)
            Destroy(_popupBtn);

        StartCoroutine(OnConsumeGold(_tempCost));
    }

    /// <summary>
    /// Destroys any open popup before retrying, so a second shortfall popup replaces the first
    /// instead of stacking on it.
    /// </summary>
    public void ReConsumeCash()
    {
        if (_popupBtn != null)
            Destroy(_popupBtn);

        StartCoroutine(OnConsumeCash(_tempCost));
    }

    /// <summary>
    /// Closes the current popup and does nothing else.
    /// </summary>
    public void ConfirmBtn()
    {
        if (_popupBtn != null)
            Destroy(_popupBtn);
    }



    /// <summary>
    /// Undoes the pick tween by putting _cover back at local y=30; PickList calls this every frame
    /// while pickCard is 0.
    /// </summary>
    public void CoverReset()
    {
        _cover.transform.localPosition = new Vector3(0f, 30f, 0f);
    }

    /// <summary>
    /// Target of the gold shortfall popup's button: closes that popup, then leaves navigation to
    /// LobbyEvent.
    /// </summary>
    public void GoToGoldShop()
    {
        if (_popupBtn != null)
            Destroy(_popupBtn);

        _lobbyEvent.GoToGoldShop();
    }

    /// <summary>
    /// Cash counterpart of GoToGoldShop, targeted by the cash shortfall popup.
    /// </summary>
    public void GoToCashShop()
    {
        if (_popupBtn != null)
            Destroy(_popupBtn);
        _lobbyEvent.GoToCashShop();
    }



    IEnumerator ActiveBg()
    {
        yield return new WaitForSeconds(1.2f);
    }


    /// <summary>
    /// Acts only when the tutorial count is 11, 12 or 13. At 11 and 12 it completes the step and
    /// moves the count on; at 13 it completes the step, saves 14 and ends the tutorial. Any other
    /// count only logs.
    /// </summary>
    void ShowTutorial()
    {
        int tutoIndex = TutorialManager.Instance.TutoCount;
        Debug.Log("tutoIndex" + tutoIndex);
        switch (tutoIndex)
        {
            case 11:
                TutorialManager.Instance.TutoComplate(tutoIndex);
                TutorialManager.Instance.SetTutoCount();
                break;
            case 12:
                TutorialManager.Instance.TutoComplate(tutoIndex);
                TutorialManager.Instance.SetTutoCount();
                break;
            case 13:
                TutorialManager.Instance.TutoComplate(tutoIndex);
                TutorialManager.Instance.SaveTuto(14);
                TutorialManager.Instance.TutoEnd();
                break;
        }
    }
}
