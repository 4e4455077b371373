using System;
using System.Reflection;
using UnityEngine;

/// <summary>
/// The scenes, built in code: only the objects the game finds by name or holds in inspector
/// fields, with their components and inspector values.
/// </summary>
public static partial class Scenes
{
	static readonly string[] Names = { "Logo", "Title", "Loading", "Menu", "Game" };

	/// <summary>The menu tutorial's texts are TextData rows TutoTextBase + step.</summary>
	const int TutoTextBase = 118;
	/// <summary>The menu tutorial's steps that go on by a tap; the others go on as the player does what they ask.
	/// No code completes these: 0 hello, 4 the map, 7 the items, 13 the card coming in (CardPick only re-shows it),
	/// 16 the dictionary, 27 the last word (VsLobby only hides it).</summary>
	static readonly int[] TappedSteps = { 0, 4, 7, 13, 16, 27 };

	/// <summary>Builds the named scene (whatever its case) and gives back its own name.</summary>
	public static string Build(string name)
	{
		string scene = Array.Find(Names, n => string.Equals(n, name, StringComparison.OrdinalIgnoreCase));
		if(scene == null) return null;
		Engine.Build(() => typeof(Scenes).GetMethod(scene, BindingFlags.NonPublic | BindingFlags.Static).Invoke(null, null));
		return scene;
	}

	static GameObject Obj(string name, GameObject parent = null, bool active = true)
	{
		GameObject go = new GameObject(name);
		if(parent != null) go.transform.parent = parent.transform;
		go.SetActive(active);
		return go;
	}

	static T Add<T>(GameObject go) where T : Component { return go.AddComponent<T>(); }

	/// <summary>A button: a collider the size of its label, and an onClick running a method of a target.</summary>
	static UIButton Button(GameObject go, MonoBehaviour target, string method)
	{
		go.AddComponent<BoxCollider>().size = new Vector3(200, 80, 1);
		UIButton button = go.AddComponent<UIButton>();
		if(target != null) button.onClick.Add(new EventDelegate(target, method));
		return button;
	}

	static UILabel Label(GameObject parent, string name, string text)
	{
		UILabel label = Add<UILabel>(Obj(name, parent));
		label.text = text;
		return label;
	}

	static GameObject Camera()
	{
		GameObject camera = Obj("Camera");
		camera.tag = "MainCamera";
		Add<Camera>(camera);
		return camera;
	}

	static void Logo()
	{
		Add<DataManager>(Obj("DataManager"));
		SystemManager system = Add<SystemManager>(Obj("SystemManager"));
		system.soundSfx = new AudioClip[18];
		for(int i = 0; i < system.soundSfx.Length; i++)
			system.soundSfx[i] = (AudioClip)Resources.Load("Sound/sfx" + i, typeof(AudioClip));
		Add<SceneManager>(Obj("SceneManager"));
		Add<AndroidManager>(Obj("AndroidManager")).isDebug = false;
		Add<Logo>(Obj("Logo"));
	}

	static void Title()
	{
		GameObject camera = Camera();
		TitleEvent title = Add<TitleEvent>(Obj("TitleEvent"));
		title._loading = Obj("loading", camera, false);
		Label(title._loading, "loadingLabel", "Loading...");
		title.touchToStart = Obj("touchToStart", camera, false);
		Label(title.touchToStart, "touchLabel", "Touch to start");
		UILoadScene load = Add<UILoadScene>(title.touchToStart);
		load.sceneName = "Menu";
		Button(title.touchToStart, title, "StartLoading").onClick.Add(new EventDelegate(load, "SceneLoad"));
	}

	static void Loading()
	{
		GameObject camera = Camera();
		Label(camera, "loadingMsg", "");
		Add<SceneLoad>(Obj("SceneLoad"));
		Add<UILoadingProgress>(Obj("UILoadingProgress"));
	}

	static void Menu()
	{
		Camera();
		Add<LobbyEvent>(Obj("LobbyEvent")).audioSrc = Add<AudioSource>(Obj("audioSrc"));
		Add<OnlineEnter>(Obj("OnlineEnter"));
		Add<LobbyManager>(Obj("LobbyManager"));
		Add<TutorialManager>(Obj("TutorialManager"));
		MenuTutorial();
	}

	/// <summary>The object tagged Tutorial: one step per tutorial count, each with its text and, where the player goes on by tapping, a TutoBtn.</summary>
	static void MenuTutorial()
	{
		GameObject panel = Obj("TutoPanel", GameObject.Find("Camera"));
		panel.tag = "Tutorial";
		TutoPanel tuto = Add<TutoPanel>(panel);
		tuto.tuto = new GameObject[28];
		for(int i = 0; i < tuto.tuto.Length; i++)
		{
			GameObject step = tuto.tuto[i] = Obj("tuto" + i, panel, false);
			UILabel text = Label(step, "text", "");
			Add<TutoLabal>(text.gameObject).textIndex = TutoTextBase + i;
			if(Array.IndexOf(TappedSteps, i) < 0) continue;
			GameObject mimi = Obj("mimi", step);
			Add<TweenPosition>(mimi).enabled = false;
			TutoBtn next = Add<TutoBtn>(Obj("next", step));
			next.tutoIndex = i;
			next.mimi = mimi;
			Button(next.gameObject, next, "BtnClick");
		}
	}
}
