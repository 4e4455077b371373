/*
 * Bridges the game's purchase flows and an Android activity through one instance that survives
 * scene loads and is reached via Instance. Only PurcharseCash calls the Java activity's onPay; the
 * other Purcharse methods act only when isDebug is set, jumping straight to the matching Ok
 * handler. Ok and Cancel handlers pass the outcome on to DataManager, GameManager, the skill
 * button or the lobby. Cash purchases finish later in AndroidCallBack, which reads the index saved
 * when the purchase started.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.SocialPlatforms;

public class AndroidManager : MonoBehaviour {
    private static AndroidManager _instance;

    public static AndroidManager Instance {
        get {
            return _instance;
        }
    }

    public SkillBtnFillUpdate skillBtn;
    public LobbyEvent lobbyEvent;
    public bool isDebug;

    AndroidJavaObject activity;
    void Start() {
        // Renaming lets Unity messages sent to an object called callback reach this component.
        name = "callback";

        // Reads the running activity from UnityPlayer; PurcharseCash calls into it, so that method
        // needs Start to have run first.
        AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        activity = jc.GetStatic<AndroidJavaObject>("currentActivity");
    }
    void Awake() {
        // The first instance becomes the singleton and persists across scenes; any later copy
        // destroys its whole game object.
        if (_instance == null) {
            _instance = this;
            DontDestroyOnLoad(this);
        }
        else {
            Destroy(gameObject);
        }
    }

    public void PurcharsInfiniteFatique() {
        if (isDebug)
            InfiniteFatiqueUpdate();
    }
    public void InfiniteFatiqueUpdate() {
        DataManager.Instance.SetInfiniteFatiqueUpdate();
    }
    int _index = 1;
    /// <summary>
    /// Maps the pack index to the price string sent to Java, e.g. index 3 sends "15"; indexes
    /// outside 0 to 4 keep "4". The index is saved so the later callback credits the same pack.
    /// </summary>
    public void PurcharseCash(int index) {
        string cash = "4";
        if (index == 0)
            cash = "4";
        else if (index == 1)
            cash = "8";
        else if (index == 2)
            cash = "10";
        else if (index == 3)
            cash = "15";
        else if (index == 4)
            cash = "20";
        object[] pms = { "1", cash };
        _index = index;
        activity.Call("onPay", pms);
    }
    /// <summary>
    /// Credits the pack chosen by the most recent PurcharseCash; _index starts at 1 if no purchase
    /// has been made.
    /// </summary>
    void AndroidCallBack() {
        CashUpdate(_index);
        Debug.Log(_index.ToString());
    }

    public void CashUpdate(int index) {
        // index must be a valid position in costData.list; the cash added is that entry's
        // get_cash.
        DataManager.Instance.SetCashUpdate(DataManager.Instance.costData.list[index].get_cash);
    }
    public void PurcharseRevive() {
        if (isDebug)
            OkRevive();
    }
    public void OkRevive() {
        GameManager.Instance.Revive();
    }
    public void CancelRevive() {
        GameManager.Instance.GameEnd();
    }
    public void PurcharseGoldSkill() {
        if (isDebug)
            OkGoldSkill();
    }
    public void OkGoldSkill() {
        skillBtn.GoldUpdate();
    }
    public void CancelGoldSkill() {
        skillBtn.Exit();
    }
    public void PurcharseCashSkill() {
        if (isDebug)
            OkCashkill();
    }
    public void OkCashkill() {
        skillBtn.CashUpdate();
    }
    public void CancelCashSkill() {
        skillBtn.Exit();
    }

    public void PurcharseStage() {
        if (isDebug)
            OkUnLockStage();
    }
    public void OkUnLockStage() {
        lobbyEvent.UnLockStage();
    }
    public void CancelLockStage() {
        lobbyEvent.CancelStage();
    }

    public void PurcharseSingleFatique() {
        if (isDebug)
            OkSingleFatique();
    }
    public void OkSingleFatique() {
        lobbyEvent.UpdateSingleFatique();
    }
    public void CancelSingleFatique() {
        lobbyEvent.CancelPurchaseFatique();
    }
    public void PurcharseOnlineFatique() {
        if (isDebug)
            OkOnlineFatique();
    }
    public void OkOnlineFatique() {
        lobbyEvent.UpdateOnlineFatique();
    }
    public void CancelOnlineFatique() {
        lobbyEvent.CancelPurchaseFatique();
    }

    public void ItemPackage() {
        if (isDebug)
            OnItemPackage();
    }
    public void OnItemPackage() {
        Debug.Log("OnItemPackage");
        DataManager.Instance.ItemPackageBuyComplete();
    }
    public void CancelPackage() {
        StartCoroutine(GoMenuScene());
    }
    /// <summary>
    /// Sets menu as the target scene, waits half a second, then loads the Loading scene, so
    /// sceneName is in place before that load starts.
    /// </summary>
    public IEnumerator GoMenuScene() {
        SceneManager.Instance.sceneName = "menu";
        yield return new WaitForSeconds(0.5f);
        Application.LoadLevelAsync("Loading");
        yield return null;
    }
}
