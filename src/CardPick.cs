/*
 * Runs the reveal of a freshly picked card in the lobby. Enabling the object plays a delayed
 * scale-up. CardMove then slides and spins the card to a fixed spot. When that slide ends,
 * CardUpDown starts a bobbing loop and OnCollider turns on the collider, so the card cannot be
 * clicked until it has arrived. SetCardInfo copies the record in LobbyEvent.tempCardData into the
 * public fields, picks sprites and a name color from the id range, and calls CardInfoUpdate to
 * fill the stat labels. A click hides the card, clears LobbyEvent.pickCard and, past a tutorial
 * threshold, asks LobbyEvent for the new-card popup.
 */
using UnityEngine;

public class CardPick : MonoBehaviour
{
    GameObject                  _popupBtn;
    GameObject                  _loadingProgress;

    Transform                   _myTrans;
    LobbyEvent                  _lobbyEvent;

    GameObject                  _cardInfo;
    UISprite                    _cardSprite;
    UISprite                    _frameSprite;

    /// <summary>
    /// SetCardInfo copies these from LobbyEvent.tempCardData. charId drives the sprite choice and
    /// the level-data lookup, and charLevel picks the row used for the next-level preview.
    /// </summary>
    public int                  charEquip;
    public int                  charIndex;
    public int                  charId;
    public int                  charLevel;
    public int                  charExp;

    /// <summary>
    /// CardInfoUpdate fills this from the level table, together with hp, att, def and reqExp below.
    /// </summary>
    public string             name;
    public int                  hp;
    public int                  att;
    public int                  def;

    public int                  reqExp;

    UILabel                     _name;
    UILabel                     _att;
    UILabel                     _next_att;
    UILabel                     _def;
    UILabel                     _next_def;
    UILabel                     _hp;
    UILabel                     _next_hp;
    UILabel                     _charLevel;

    BoxCollider                 _boxCollider;

    public GameObject           cardEff;
    public GameObject           cardbackbg;

    void Awake()
    {
        // Every reference is found by name. A missing LobbyEvent object or child makes Awake throw
        // and leaves the later methods without these references.
        _myTrans                = transform;
        _lobbyEvent             = GameObject.Find("LobbyEvent").GetComponent<LobbyEvent>();

        _cardInfo               = _myTrans.FindChild("cardInfo").gameObject;

        _cardSprite             = _cardInfo.transform.FindChild("charId").GetComponent<UISprite>();
        _frameSprite            = _cardInfo.transform.FindChild("frame").GetComponent<UISprite>();
        _name                   = _cardInfo.transform.FindChild("name").GetComponent<UILabel>();
        _att                    = _cardInfo.transform.FindChild("att").GetComponent<UILabel>();
        _next_att               = _cardInfo.transform.FindChild("next_att").GetComponent<UILabel>();
        _def                    = _cardInfo.transform.FindChild("def").GetComponent<UILabel>();
        _next_def               = _cardInfo.transform.FindChild("next_def").GetComponent<UILabel>();
        _hp                     = _cardInfo.transform.FindChild("hp").GetComponent<UILabel>();
        _next_hp                = _cardInfo.transform.FindChild("next_hp").GetComponent<UILabel>();
        _charLevel              = _cardInfo.transform.FindChild("charLevel").GetComponent<UILabel>();

        _boxCollider            = _myTrans.GetComponent<BoxCollider>();
    }

    void OnEnable()
    {
        cardbackbg.SetActive(true);
        // Clicks stay blocked until OnCollider runs at the end of CardMove's slide.
        _boxCollider.enabled = false;
        // Begin's target is overwritten below. The card grows from 0.1 to full scale over 2
        // seconds, easing in, after a 1 second delay.
        TweenScale scale = TweenScale.Begin(gameObject, 2f, new Vector3(1f, 1f, 1f));
        scale.from = new Vector3(0.1f, 0.1f, 1f);
        scale.to = new Vector3(1f, 1f, 1f);
        scale.duration = 2f;
        scale.delay = 1f;
        scale.method = UITweener.Method.EaseIn;
    }

    void OnDisable()
    {
        // Collapsing the scale and hiding the effect and back objects leaves nothing visible while
        // inactive, and gives the next OnEnable a reset state.
        _myTrans.localScale = new Vector3(0f, 0f, 1f);
        _boxCollider.enabled = false;
        cardEff.SetActive(false);
        cardbackbg.SetActive(false);
    }

    void OnCollider()
    {
        // This is registered in CardMove as the second finish callback, after CardUpDown, so the
        // tutorial step and the collider both wait until the card has reached its spot.
        ShowTutorial();
        _boxCollider.enabled = true;
    }

    public void CardMove(Vector3 currentPos)
    {
        // Slides from currentPos to (0, 88, 0) over 1 second after a 0.9 second delay. On finish,
        // the callbacks run in the order they were added: CardUpDown first, then OnCollider.
        TweenPosition movePos = TweenPosition.Begin(gameObject, 1f, currentPos);
        movePos.from = currentPos;
        movePos.to = new Vector3(0f, 88f, 0f);
        movePos.duration = 1f;
        movePos.method = UITweener.Method.EaseIn;
        movePos.delay = 0.9f;
        movePos.onFinished.Add(new EventDelegate(this, "CardUpDown"));
        movePos.onFinished.Add(new EventDelegate(this, "OnCollider"));

        // A full turn, z from 360 down to 0, taking 1 second from the 1 second mark, so it
        // overlaps most of the slide.
        TweenRotation spinPos = TweenRotation.Begin(gameObject, 1f, _myTrans.localRotation);

        spinPos.from = new Vector3(0f, 0f, 360f);
        spinPos.to = new Vector3(0f, 0f, 0f);
        spinPos.duration = 1f;
        spinPos.method = UITweener.Method.Linear;
        spinPos.delay = 1f;
    }

    void CardUpDown()
    {
        cardEff.SetActive(true);

        // After CardMove this start point is (0, 88, 0). The ping-pong style therefore bounces the
        // card between y 88 and y 100, each leg taking 0.5 seconds.
        TweenPosition upDown = TweenPosition.Begin(gameObject, 0.5f, _myTrans.localPosition);
        upDown.from = _myTrans.localPosition;
        upDown.to = new Vector3(0f, 100f, 0f);

        upDown.duration = 0.5f;
        upDown.method = UITweener.Method.EaseOut;
        upDown.style = UITweener.Style.PingPong;
    }

  
    void OnClick()
    {
        // The tutorial step runs first, so the comparison below sees whatever count ShowTutorial2
        // leaves.
        ShowTutorial2();

        // Deactivating triggers OnDisable, but the rest of this method still runs.
        gameObject.SetActive(false);
        _lobbyEvent.pickCard = 0;
        // The new-card popup is requested only when TutoCount is strictly above secondTuto.
        if (TutorialManager.Instance.TutoCount > DataManager.Instance.secondTuto)
            CardCheck();

    }

    void CardCheck()
    {
        _lobbyEvent.NewCardPopup();
    }

    public void ConfirmBtn()
    {
        if (_popupBtn != null)
            Object.Destroy(_popupBtn);
    }

    public void SetCardInfo()
    {
        charEquip = _lobbyEvent.tempCardData.equip;
        charIndex = _lobbyEvent.tempCardData.index;
        charId = _lobbyEvent.tempCardData.characterId;
        charLevel = _lobbyEvent.tempCardData.level;
        charExp = _lobbyEvent.tempCardData.currExp;

        int index = 0;
        int medalIdx = 0;

        float r = 0; float g = 0; float b = 0;


        // Ids fall into three blocks of fifteen. The offset within a block picks the card sprite,
        // and the block number picks the frame. Example: charId 20 gives index 5 and medalIdx 1,
        // so the sprites are pick5 and frame_1. Ids up to 15, zero or negative included, use the
        // id itself. Ids above 45 keep index 0, medalIdx 0 and an all-zero color.
        if (charId <= 15)
        {
            index = charId;
            medalIdx = 0;

            r = 0.3882353f;    g = 0.1647059f;    b = 0.02745098f;
        }
        else if (charId >= 16 && charId <= 30)
        {
            index = charId - 15;
            medalIdx = 1;

            // The first and third blocks share one name color; this block uses equal channels, a
            // grey.
            r = 0.1843137f; g = 0.1843137f; b = 0.1843137f;
        }
        else if (charId >= 31 && charId <= 45)
        {
            index = charId - 30;
            medalIdx = 2;

            r = 0.3882353f; g = 0.1647059f; b = 0.02745098f;
        }

        _cardSprite.spriteName      = "pick" + index;
        _frameSprite.spriteName     = "frame_" + medalIdx;
        // Vector4 converts to Color here, with alpha fixed at 1.
        _name.color                 = new Vector4(r, g, b, 1f);


        CardInfoUpdate();
    }


    public void CardInfoUpdate()
    {
        // When there is no level table, this logs and returns, so the labels keep their previous
        // text.
        CharacterLevelData levelArray = DataManager.Instance.characterLevelData(charId);

        if (levelArray == null)
        {
            Debug.Log("PlayerData 생성을 확인 하세요");
            return;
        }

        // Level, current stats and name come from the first row, list[0], whatever charLevel is.
        _charLevel.text = string.Empty + levelArray.list[0].level;

        hp = levelArray.list[0].baseHP;
        _hp.text = string.Empty + hp;

        att = levelArray.list[0].baseAttack;
        _att.text = string.Empty + att;

        def = levelArray.list[0].baseDefence;
        _def.text = string.Empty + def;


        reqExp = levelArray.list[0].reqExp;

        name = levelArray.list[0].charName;
        _name.text = name;

        // The next-stat preview reads row charLevel + 1, so the table must hold that row. For
        // example, charLevel 0 reads rows 0 and 1.
        _next_hp.text = string.Empty + levelArray.list[charLevel + 1].baseHP;
        _next_att.text = string.Empty + levelArray.list[charLevel + 1].baseAttack;
        _next_def.text = string.Empty + levelArray.list[charLevel + 1].baseDefence;
    }

    void ShowTutorial()
    {
        // Advances the tutorial count before reading it. When the new value is 13, it advances a
        // second time without marking any step complete.
        TutorialManager.Instance.SetTutoCount();

        int tutoIndex = TutorialManager.Instance.TutoCount;
        Debug.Log("tutoIndex" + tutoIndex);
        switch (tutoIndex)
        {

            case 13:
                TutorialManager.Instance.SetTutoCount();
                break;
        }
    }


    void ShowTutorial2()
    {
        // Advances the count, then at 14 marks that step complete and advances once more.
        TutorialManager.Instance.SetTutoCount();

        int tutoIndex = TutorialManager.Instance.TutoCount;
        Debug.Log("tutoIndex" + tutoIndex);
        switch (tutoIndex)
        {

            case 14:
                TutorialManager.Instance.TutoComplate(tutoIndex);
                TutorialManager.Instance.SetTutoCount();
                break;
        }
    }
}
