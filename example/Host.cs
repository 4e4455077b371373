using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using UnityEngine;

/// <summary>
/// Does Unity's part: builds each scene's objects when the game loads it by name, runs frames on
/// a fixed step, and takes typed lines as the player's hands and eyes.
/// </summary>
public class Host
{
	public const float Step = 0.02f;

	public Host()
	{
		Engine.Reset();
		Engine.SceneBuilder = Scenes.Build;
		Application.LoadLevel("Logo");
		Frame();
	}

	public string Scene { get { return Application.loadedLevelName; } }
	public bool Quit { get { return Engine.QuitRequested; } }

	public void Frame() { Engine.Step(Step); }

	public void Wait(float seconds)
	{
		for(float t = 0; t < seconds - 1e-4f && !Quit; t += Step) Frame();
	}

	/// <summary>An active object by name or by the end of its path.</summary>
	public static GameObject Find(string path)
	{
		GameObject go = GameObject.Find(path);
		if(go == null) throw new ArgumentException("nothing active named " + path);
		return go;
	}

	/// <summary>NGUI's OnClick to the object, which runs its UIButton.onClick; then a frame.</summary>
	public void Tap(string path)
	{
		GameObject go = Find(path);
		Collider collider = go.GetComponent<Collider>();
		if(collider == null || !collider.enabled || Hidden(go)) throw new ArgumentException(path + " takes no tap");
		go.SendMessage("OnClick");
		Frame();
	}

	/// <summary>A tap at a point: OnClick to the collider there, as NGUI's camera sends it.</summary>
	public void TapAt(float x, float y)
	{
		RaycastHit hit;
		if(!Physics.Raycast(new Ray(new Vector3(x, y, -10000f), Vector3.forward), out hit, Mathf.Infinity))
			throw new ArgumentException(string.Format(CultureInfo.InvariantCulture, "nothing to tap at {0} {1}", x, y));
		hit.transform.gameObject.SendMessage("OnClick");
		Frame();
	}

	public void Type(string path, string text)
	{
		Find(path).GetComponent<UIInput>().value = text;
		Frame();
	}

	public void Pointer(float x, float y, int phase)
	{
		Input.Pointer(new Vector2(x, y), phase);
		Frame();
	}

	public void Key(KeyCode key)
	{
		Input.PressKey(key);
		Frame();
	}

	/// <summary>The scene, then each active object's label text, sprite, colour other than white, slider value and collider.</summary>
	public string Screen()
	{
		StringBuilder sb = new StringBuilder("scene " + Scene + "\n");
		foreach(GameObject go in Engine.Objects)
			if(go.transform.parent == null) Print(go, go.name, sb);
		return sb.ToString();
	}

	/// <summary>Parked far off the screen, as panels are hidden, or scaled to nothing.</summary>
	static bool Hidden(GameObject go)
	{
		Vector3 at = go.transform.position, scale = go.transform.lossyScale;
		return Math.Abs(at.x) > 1000 || Math.Abs(at.y) > 1000 || scale.x == 0 || scale.y == 0;
	}

	static void Print(GameObject go, string path, StringBuilder sb)
	{
		if(!go.activeInHierarchy) return;
		if(Hidden(go)) return;
		Vector3 at = go.transform.position;
		UILabel label = go.GetComponent<UILabel>();
		if(label != null && label.enabled && !string.IsNullOrEmpty(label.text)) sb.Append("label ").Append(path).Append(": ").Append(label.text.Replace("\n", " ")).Append('\n');
		UISprite sprite = go.GetComponent<UISprite>();
		if(sprite != null && sprite.enabled) sb.Append("sprite ").Append(path).Append(": ").Append(sprite.spriteName).Append('\n');
		SpriteRenderer art = go.GetComponent<SpriteRenderer>();
		if(art != null && art.enabled && art.sprite != null) sb.Append("sprite ").Append(path).Append(": ").Append(art.sprite.name).Append('\n');
		UIWidget widget = go.GetComponent<UIWidget>();
		if(widget != null && widget.enabled && !widget.color.Equals(Color.white))
			sb.Append("colour ").Append(path).Append(string.Format(CultureInfo.InvariantCulture, ": {0:0.##} {1:0.##} {2:0.##} {3:0.##}", widget.color.r, widget.color.g, widget.color.b, widget.color.a)).Append('\n');
		UISlider slider = go.GetComponent<UISlider>();
		if(slider != null && slider.enabled) sb.Append("slider ").Append(path).Append(string.Format(CultureInfo.InvariantCulture, ": {0:0.###}", slider.value)).Append('\n');
		Collider collider = go.GetComponent<Collider>();
		if(collider != null && collider.enabled)
		{
			sb.Append("collider ").Append(path).Append(string.Format(CultureInfo.InvariantCulture, " at {0:0.##} {1:0.##}", at.x, at.y)).Append('\n');
		}
		for(int i = 0; i < go.transform.childCount; i++)
		{
			GameObject child = go.transform.GetChild(i).gameObject;
			Print(child, path + "/" + child.name, sb);
		}
	}

	/// <summary>One typed line. Returns what it prints.</summary>
	public string Command(string line)
	{
		string[] w = line.Trim().Split(' ', 3, StringSplitOptions.RemoveEmptyEntries);
		if(w.Length == 0 || w[0].StartsWith("#")) return "";
		try
		{
			switch(w[0])
			{
				case "wait": Wait(Num(w[1])); return "";
				case "tap": if(w.Length > 2) TapAt(Num(w[1]), Num(w[2])); else Tap(w[1]); return "";
				case "type": Type(w[1], w.Length > 2 ? w[2] : ""); return "";
				case "press": Pointer(Num(w[1]), Num(w[2]), 0); return "";
				case "drag": Pointer(Num(w[1]), Num(w[2]), 1); return "";
				case "release": Pointer(Num(w[1]), Num(w[2]), 2); return "";
				case "key": Key((KeyCode)Enum.Parse(typeof(KeyCode), w[1], true)); return "";
				case "screen": return Screen();
			}
			return "unknown command: " + w[0] + "\n";
		}
		catch(Exception e) when (e is ArgumentException || e is IndexOutOfRangeException || e is FormatException)
		{
			return "error: " + e.Message + "\n";
		}
	}

	static float Num(string s) { return float.Parse(s, CultureInfo.InvariantCulture); }

	public void Run(TextReader input, TextWriter output)
	{
		Engine.Log = output.WriteLine;
		string line;
		while(!Quit && (line = input.ReadLine()) != null)
			output.Write(Command(line));
	}
}
