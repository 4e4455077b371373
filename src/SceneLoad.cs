/*
 * Loading-scene controller that moves on to the scene named in SceneManager once DataManager
 * reports a login. When not logged in, Start runs OnLogin, which loads saved data and sets
 * isLogin. Alongside it runs a 20-second watchdog that shows a network error popup if the flag is
 * still false. Loading polls isLogin, restarting itself every 0.1 seconds, then loads the target
 * scene asynchronously while holding activation for 1.5 seconds. The popup's confirm button
 * reloads the "Loading" scene.
 */
using UnityEngine;
using System.Collections;
using Boomlagoon.JSON;

public class SceneLoad : MonoBehaviour
{
	private UILabel _loadinglb;

    private GameObject _popupBtn;

    private AsyncOperation _async = null;

	public string sceneName;

	void Awake()
	{
		_loadinglb = GameObject.Find("loadingMsg").GetComponent<UILabel>();
	}

	// Use this for initialization
	void Start ()
	{
		Resources.UnloadUnusedAssets();
		
		if(!DataManager.Instance.isLogin)
		{
			StartCoroutine(OnLogin());
			StartCoroutine(WaitingNetwork());
		}

		StartCoroutine(Loading());
	}

    IEnumerator WaitingNetwork()
    {
        yield return new WaitForSeconds(20f);

        if(DataManager.Instance.isLogin)
        {
            yield return null;
        }

        //네트워크 에러
        else
        {
            NetWorkError();            
        }
    }

    private void NetWorkError()
    {
        // Stops every coroutine on this component, including login and polling, before the popup
        // appears.
        StopAllCoroutines();

        //popup Btn
        _popupBtn = LobbyBase.LoadPanel("Popup");
        _popupBtn.transform.FindChild("popupObj").GetComponent<UIPanel>().depth = 10;
        _popupBtn.GetComponent<Popup>().popupState = PopupState.Confirm;            
        _popupBtn.GetComponent<Popup>().SetMessageLabel(DataManager.Instance.GetTextData(2), string.Empty);                        

        _popupBtn.GetComponent<Popup>().confirmBtn.GetComponent<UIButton>().onClick.Add(new EventDelegate(this, "Confirm"));

    }

    public void Confirm()
    {
        if(_popupBtn != null)
        {
            Object.Destroy(_popupBtn);
        }

        Application.LoadLevelAsync("Loading");
    }

	IEnumerator Loading()
	{
		sceneName = SceneManager.Instance.sceneName;

		yield return new WaitForSeconds(0.1f);

		if(DataManager.Instance.isLogin)
		{
	        _async = Application.LoadLevelAsync(sceneName);
	        // Activation is held back, so the new scene is not shown until the 1.5-second wait
	        // ends.
	        _async.allowSceneActivation = false;

	        //1.5초후에 메인으로넘어감
	        yield return new WaitForSeconds(1.5f);

	        _async.allowSceneActivation = true;

	        yield return _async;
		}

		else
		{
			StartCoroutine(Loading());
		}
	}

	IEnumerator OnLogin()
	{
		yield return new WaitForSeconds(0.1f);

        DataManager.Instance.DataLoad();

        yield return new WaitForSeconds(0.1f);

        DataManager.Instance.isLogin = true;  

        DataManager.Instance.SettingFatique();
	}
}
