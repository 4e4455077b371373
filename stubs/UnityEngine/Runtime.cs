// Stand-in for UnityEngine's run-time services: Time on the host's fixed step, yield
// instructions, Application (scenes by name, Quit), Debug, Screen, SystemInfo, Handheld, Input
// (the pointer and keys the host sets).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class YieldInstruction { }

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public sealed class WaitForEndOfFrame : YieldInstruction { }

	public class AsyncOperation : YieldInstruction
	{
		public bool isDone { get; internal set; }
		/// <summary>
		/// Progress is 0.9 from the start until the load is done, unlike Unity, where it climbs
		/// from 0 as the scene loads.
		/// </summary>
		public float progress { get { return isDone ? 1f : 0.9f; } }
		bool _allow = true;
		internal string scene;
		public bool allowSceneActivation
		{
			get { return _allow; }
			set
			{
				_allow = value;
				if(!value && Engine.sceneOperation == this) { Engine.sceneToLoad = null; Engine.sceneOperation = null; }
				else if(value && !isDone && Engine.sceneOperation != this) Application.Queue(scene, this);
			}
		}
	}

	public static class Time
	{
		public static float deltaTime { get; private set; }
		public static float time { get; private set; }
		public static float unscaledDeltaTime { get; private set; }
		public static int frameCount { get; private set; }
		public static float timeScale = 1f;

		internal static void Reset() { deltaTime = time = unscaledDeltaTime = 0; frameCount = 0; timeScale = 1f; }
		internal static void Advance(float dt)
		{
			frameCount++;
			unscaledDeltaTime = dt;
			deltaTime = dt * timeScale;
			time += deltaTime;
		}
	}

	public enum RuntimePlatform { WindowsPlayer, LinuxPlayer, Android, IPhonePlayer }

	public static class Application
	{
		public static string loadedLevelName { get; internal set; }
		public static RuntimePlatform platform { get { return RuntimePlatform.LinuxPlayer; } }
		public static string dataPath { get { return AppContext.BaseDirectory; } }

		public static void LoadLevel(string name) { Queue(name, null); }
		public static AsyncOperation LoadLevelAsync(string name)
		{
			AsyncOperation op = new AsyncOperation { scene = name };
			Queue(name, op);
			return op;
		}

		// A load happens at the end of the frame; one held back by allowSceneActivation waits for it.
		internal static void Queue(string name, AsyncOperation op)
		{
			Engine.sceneToLoad = name;
			Engine.sceneOperation = op;
		}

		public static void Quit() { Engine.QuitRequested = true; }
	}

	public static class Debug
	{
		/// <summary>
		/// Always false in this stub, unlike Unity, which gives true in development builds and in
		/// the editor.
		/// </summary>
		public static bool isDebugBuild { get { return false; } }
		public static void Log(object message) { Engine.Log(message == null ? "Null" : message.ToString()); }
	}

	public static class Screen
	{
		public static int width = 720;
		public static int height = 1280;
		public static int sleepTimeout;
		public static void SetResolution(int w, int h, bool fullscreen) { width = w; height = h; }
	}

	public static class SleepTimeout { public const int NeverSleep = -1; }

	public static class SystemInfo
	{
		public static string deviceUniqueIdentifier { get { return PlayerPrefs.DeviceId(); } }
	}

	public static class Handheld
	{
		public static void Vibrate() { }
	}

	public enum KeyCode { None, B, Escape }

	public static class Input
	{
		static HashSet<KeyCode> _held = new HashSet<KeyCode>(), _down = new HashSet<KeyCode>();
		static bool[] _buttonDown = new bool[3];
		public static Vector3 mousePosition { get; private set; }

		public static bool GetKey(KeyCode key) { return _held.Contains(key); }
		public static bool GetKeyDown(KeyCode key) { return _down.Contains(key); }
		public static bool GetMouseButtonDown(int button) { return _buttonDown[button]; }

		/// <summary>The host's key: held and down for the next frame.</summary>
		public static void PressKey(KeyCode key) { _held.Add(key); _down.Add(key); }

		/// <summary>The host's pointer: down, moved while held, up; messages go to the collider under it as Unity sends them.</summary>
		public static void Pointer(Vector2 at, int phase)
		{
			mousePosition = at;
			GameObject hit = Physics.HitAt(at);
			if(phase == 0)
			{
				_buttonDown[0] = true;
				_pressed = hit;
				_over = hit;
				if(hit != null) hit.SendMessage("OnMouseDown");
			}
			else if(phase == 1)
			{
				if(hit != null && hit != _over) hit.SendMessage("OnMouseEnter");
				_over = hit;
			}
			else
			{
				if(_pressed != null) _pressed.SendMessage("OnMouseUp");
				_pressed = _over = null;
			}
		}
		static GameObject _pressed, _over;

		internal static void EndFrame()
		{
			// Held keys are cleared along with the pressed ones, so GetKey is true only in the
			// frame after PressKey, unlike Unity, where it stays true while the key is down.
			_down.Clear(); _held.Clear();
			for(int i = 0; i < 3; i++) _buttonDown[i] = false;
		}

		internal static void Reset()
		{
			EndFrame();
			_pressed = _over = null;
			mousePosition = Vector3.zero;
		}
	}
}
