// Stand-in for the Unity player loop, for the host (example/) and the tests: the live objects,
// the lifecycle messages (Awake, OnEnable, Start, Update, LateUpdate, OnDisable, OnDestroy),
// coroutines, Invoke, Destroy, Instantiate, DontDestroyOnLoad and scene loads by name.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour owner;
		internal IEnumerator routine;
		internal string name;
		internal object wait;
		internal int yieldFrame;
		internal float until;
		internal bool done;
	}

	public static class Engine
	{
		static List<GameObject> _live = new List<GameObject>();
		static List<Coroutine> _coroutines = new List<Coroutine>();
		static List<KeyValuePair<Object, float>> _toDestroy = new List<KeyValuePair<Object, float>>();
		static List<Behaviour> _pending = new List<Behaviour>();
		static List<Invocation> _invokes = new List<Invocation>();
		static HashSet<GameObject> _kept = new HashSet<GameObject>();
		static Dictionary<string, MethodInfo> _methods = new Dictionary<string, MethodInfo>();
		static int _suspend;
		internal static bool makingAsset;
		internal static string sceneToLoad;
		internal static AsyncOperation sceneOperation;

		class Invocation { public MonoBehaviour owner; public string method; public float at; }

		/// <summary>The host builds a scene's objects by name and gives back the scene's own name, or null.</summary>
		public static Func<string, string> SceneBuilder;
		public static bool QuitRequested;
		public static Action<string> Log = Console.WriteLine;

		/// <summary>Forgets every object and all time, for a new run.</summary>
		public static void Reset()
		{
			foreach(GameObject go in _live)
			{
				go._destroyed = true;
				foreach(Component c in go.components) c._destroyed = true;
			}
			_live.Clear(); _coroutines.Clear(); _toDestroy.Clear(); _pending.Clear(); _invokes.Clear(); _kept.Clear();
			_suspend = 0; sceneToLoad = null; sceneOperation = null; QuitRequested = false;
			Application.loadedLevelName = "";
			Time.Reset();
			Input.Reset();
			Resources.Reset();
			PlayerPrefs.Reload();
			AndroidJavaObject.SetPaid(false);
			AudioListener.volume = 1f;
		}

		internal static IEnumerable<GameObject> Live() { return _live.ToArray(); }
		public static GameObject[] Objects { get { return _live.FindAll(g => !g._destroyed).ToArray(); } }

		internal static void Register(GameObject go) { _live.Add(go); }

		/// <summary>While suspended, new components wait to wake until the outermost Resume, as a scene or a clone is put together whole.</summary>
		internal static void Suspend() { _suspend++; }
		internal static void Resume()
		{
			if(--_suspend > 0) return;
			List<Behaviour> waiting = new List<Behaviour>(_pending);
			_pending.Clear();
			foreach(Behaviour b in waiting)
				if(!b._destroyed && b.gameObject.activeInHierarchy) Activate(b);
		}

		internal static void ComponentAdded(Component c)
		{
			Behaviour b = c as Behaviour;
			if(b == null || c.gameObject.isAsset) return;
			if(_suspend > 0) _pending.Add(b);
			else if(c.gameObject.activeInHierarchy) Activate(b);
		}

		static void Activate(Behaviour b)
		{
			if(!b.awakened)
			{
				b.awakened = true;
				Message(b, "Awake");
			}
			if(b._enabled && !b.onEnabled && !b._destroyed && b.gameObject.activeInHierarchy)
			{
				b.onEnabled = true;
				Message(b, "OnEnable");
			}
		}

		static void Deactivate(Behaviour b)
		{
			if(b.onEnabled)
			{
				b.onEnabled = false;
				Message(b, "OnDisable");
			}
		}

		internal static void HierarchyChanged(GameObject go, bool nowActive)
		{
			if(_suspend > 0 || go.isAsset) { if(nowActive) foreach(Behaviour b in Behaviours(go, true)) _pending.Add(b); return; }
			foreach(Behaviour b in Behaviours(go, true))
			{
				if(b._destroyed) continue;
				if(nowActive) { if(b.gameObject.activeInHierarchy) Activate(b); }
				else
				{
					Deactivate(b);
					if(b is MonoBehaviour) StopCoroutines((MonoBehaviour)b, null);
				}
			}
		}

		// The behaviours of an object and of its children, skipping those below an inactive child.
		static List<Behaviour> Behaviours(GameObject go, bool skipInactive)
		{
			List<Behaviour> list = new List<Behaviour>();
			Gather(go, skipInactive, list);
			return list;
		}
		static void Gather(GameObject go, bool skipInactive, List<Behaviour> list)
		{
			foreach(Component c in go.components.ToArray())
				if(c is Behaviour) list.Add((Behaviour)c);
			foreach(Transform child in go.transform.children.ToArray())
				if(!skipInactive || child.gameObject._active) Gather(child.gameObject, skipInactive, list);
		}

		internal static void EnabledChanged(Behaviour b)
		{
			if(!b.awakened || b._destroyed || !b.gameObject.activeInHierarchy) return;
			if(b._enabled) Activate(b); else Deactivate(b);
		}

		static void Message(Component c, string method)
		{
			object result = Call(c, method, null, false);
			if(method == "Start" && result is IEnumerator) StartCoroutine((MonoBehaviour)c, (IEnumerator)result, null);
		}

		static MethodInfo Find(Type type, string name, int args)
		{
			string key = type.FullName + ":" + name + ":" + args;
			MethodInfo found;
			if(_methods.TryGetValue(key, out found)) return found;
			for(Type t = type; t != null && found == null; t = t.BaseType)
				foreach(MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if(m.Name == name && m.GetParameters().Length == args) { found = m; break; }
			_methods[key] = found;
			return found;
		}

		/// <summary>Calls a method by name, private ones too, with or without its one argument. Exceptions are logged.</summary>
		public static object Call(object target, string method, object value, bool withValue)
		{
			MethodInfo m = withValue ? Find(target.GetType(), method, 1) : null;
			object[] args = m != null ? new object[] { value } : null;
			if(m == null) m = Find(target.GetType(), method, 0);
			if(m == null) return null;
			try { return m.Invoke(target, args); }
			catch(TargetInvocationException e) { LogException(e.InnerException); }
			return null;
		}

		internal static void LogException(Exception e) { Log("Exception: " + e); }

		internal static void Send(GameObject go, string method, object value, bool withValue)
		{
			if(!go.activeInHierarchy) return;
			foreach(Component c in go.components.ToArray())
				if(c is MonoBehaviour && !c._destroyed) Call(c, method, value, withValue);
		}

		// ---- frames ----

		/// <summary>One frame of dt seconds (before timeScale).</summary>
		public static void Step(float dt)
		{
			Time.Advance(dt);
			foreach(Behaviour b in Running())
				if(Runs(b) && !b.started) { b.started = true; Message(b, "Start"); }
			foreach(Behaviour b in Running())
			{
				if(!Runs(b)) continue;
				if(!b.started) { b.started = true; Message(b, "Start"); if(!Runs(b)) continue; }
				Call(b, "Update", null, false);
			}
			Resume(false);
			RunInvokes();
			foreach(Behaviour b in Running())
				if(Runs(b) && b.started) Call(b, "LateUpdate", null, false);
			Resume(true);
			DestroyDue();
			if(sceneToLoad != null) LoadScene();
			Input.EndFrame();
		}

		static List<Behaviour> Running()
		{
			List<Behaviour> list = new List<Behaviour>();
			foreach(GameObject go in _live.ToArray())
				if(go.activeInHierarchy)
					foreach(Component c in go.components.ToArray())
						if(c is MonoBehaviour) list.Add((Behaviour)c);
			return list;
		}

		static bool Runs(Behaviour b) { return !b._destroyed && b._enabled && b.awakened && b.gameObject.activeInHierarchy; }

		// ---- coroutines ----

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string name)
		{
			Coroutine co = new Coroutine { owner = owner, routine = routine, name = name };
			if(!owner.gameObject.activeInHierarchy)
			{
				Log("Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!");
				co.done = true;
				return co;
			}
			_coroutines.Add(co);
			Advance(co);
			return co;
		}

		static void Advance(Coroutine co)
		{
			bool more = false;
			try { more = co.routine.MoveNext(); }
			catch(Exception e) { LogException(e); }
			if(!more) { Finish(co); return; }
			co.wait = co.routine.Current;
			co.yieldFrame = Time.frameCount;
			if(co.wait is WaitForSeconds) co.until = Time.time + ((WaitForSeconds)co.wait).seconds - 1e-4f;
		}

		static void Finish(Coroutine co)
		{
			co.done = true;
			_coroutines.Remove(co);
		}

		static bool Ready(Coroutine co, bool endOfFrame)
		{
			object w = co.wait;
			if(w is WaitForEndOfFrame) return endOfFrame;
			if(endOfFrame || co.yieldFrame >= Time.frameCount) return false;
			if(w is WaitForSeconds) return Time.time >= co.until;
			if(w is Coroutine) return ((Coroutine)w).done;
			if(w is WWW) { ((WWW)w).Wait(); return true; }
			if(w is AsyncOperation) return ((AsyncOperation)w).isDone;
			return true;
		}

		static void Resume(bool endOfFrame)
		{
			foreach(Coroutine co in _coroutines.ToArray())
			{
				if(co.done || !_coroutines.Contains(co)) continue;
				if(co.owner._destroyed) { Finish(co); continue; }
				if(Ready(co, endOfFrame)) Advance(co);
			}
		}

		internal static void StopCoroutines(MonoBehaviour owner, string name)
		{
			foreach(Coroutine co in _coroutines.ToArray())
				if(co.owner == (object)owner && (name == null || co.name == name)) Finish(co);
		}

		// ---- Invoke ----

		internal static void Invoke(MonoBehaviour owner, string method, float time)
		{
			_invokes.Add(new Invocation { owner = owner, method = method, at = Time.time + time - 1e-4f });
		}

		internal static void CancelInvoke(MonoBehaviour owner, string method)
		{
			_invokes.RemoveAll(i => i.owner == (object)owner && (method == null || i.method == method));
		}

		static void RunInvokes()
		{
			foreach(Invocation i in _invokes.ToArray())
			{
				if(i.owner._destroyed) { _invokes.Remove(i); continue; }
				if(Time.time < i.at || !_invokes.Contains(i)) continue;
				_invokes.Remove(i);
				// A method that is not found is skipped without a word, while Unity logs an error
				// when an Invoke names a method it cannot call.
				Call(i.owner, i.method, null, false);
			}
		}

		// ---- Destroy ----

		internal static void Destroy(Object obj, float t)
		{
			if(obj == null) return;
			_toDestroy.Add(new KeyValuePair<Object, float>(obj, Time.time + t - 1e-4f));
		}

		static void DestroyDue()
		{
			foreach(KeyValuePair<Object, float> d in _toDestroy.ToArray())
			{
				if(Time.time < d.Value) continue;
				_toDestroy.Remove(d);
				DestroyNow(d.Key);
			}
		}

		internal static void DestroyNow(Object obj)
		{
			if(obj == null) return;
			GameObject go = obj as GameObject;
			if(go == null)
			{
				Component c = (Component)obj;
				// Destroying a Transform destroys its whole object in this stub, unlike Unity,
				// which refuses to destroy a Transform component.
				if(c is Transform) { DestroyNow(c.gameObject); return; }
				EndComponent(c);
				c.gameObject.components.Remove(c);
				return;
			}
			foreach(Behaviour b in Behaviours(go, false))
				if(b.onEnabled) Deactivate(b);
			foreach(Transform child in go.transform.children.ToArray()) DestroyNow(child.gameObject);
			foreach(Component c in go.components.ToArray()) EndComponent(c);
			go.transform.Detach();
			go._destroyed = true;
			_live.Remove(go);
			_kept.Remove(go);
		}

		static void EndComponent(Component c)
		{
			Behaviour b = c as Behaviour;
			if(b != null)
			{
				Deactivate(b);
				if(b is MonoBehaviour) { StopCoroutines((MonoBehaviour)b, null); CancelInvoke((MonoBehaviour)b, null); }
				if(b.awakened) Call(b, "OnDestroy", null, false);
			}
			c._destroyed = true;
		}

		// ---- scenes ----

		internal static void Keep(Object target)
		{
			GameObject go = target is GameObject ? (GameObject)target : ((Component)target).gameObject;
			_kept.Add(go.transform.root.gameObject);
		}

		static void LoadScene()
		{
			string name = sceneToLoad;
			AsyncOperation op = sceneOperation;
			sceneToLoad = null;
			sceneOperation = null;
			foreach(GameObject go in _live.ToArray())
				if(!go._destroyed && go.transform.parent == null && !_kept.Contains(go)) DestroyNow(go);
			_toDestroy.RemoveAll(d => d.Key == null);
			string loaded = null;
			try { loaded = SceneBuilder == null ? null : SceneBuilder(name); }
			catch(Exception e) { LogException(e); }
			if(loaded == null) Log("Level '" + name + "' couldn't be loaded");
			else Application.loadedLevelName = loaded;
			if(op != null) op.isDone = true;
		}

		/// <summary>Builds objects with their lifecycle held back until all are in place, as a scene loads.</summary>
		public static void Build(Action build)
		{
			Suspend();
			try { build(); }
			finally { Resume(); }
		}

		// ---- Instantiate ----

		internal static Object Instantiate(Object original)
		{
			GameObject source = original is GameObject ? (GameObject)original : ((Component)original).gameObject;
			Dictionary<Object, Object> map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
			GameObject clone;
			Suspend();
			try
			{
				clone = CloneTree(source, null, map);
				clone.name = source.name + "(Clone)";
				foreach(KeyValuePair<Object, Object> pair in map)
					if(pair.Key is Component && !(pair.Key is Transform)) Serialization.Copy(pair.Key, pair.Value, map);
			}
			finally { Resume(); }
			return map[original];
		}

		static GameObject CloneTree(GameObject source, Transform parent, Dictionary<Object, Object> map)
		{
			bool asset = makingAsset;
			makingAsset = false;
			GameObject go = new GameObject(source.name);
			makingAsset = asset;
			go.tag = source.tag;
			go.layer = source.layer;
			go._active = source._active;
			map[source] = go;
			map[source.transform] = go.transform;
			if(parent != null) { go.transform.Detach(); parent.children.Add(go.transform); SetParentRaw(go.transform, parent); }
			go.transform.localPosition = source.transform.localPosition;
			go.transform.localRotation = source.transform.localRotation;
			go.transform.localScale = source.transform.localScale;
			foreach(Component c in source.components)
			{
				if(c is Transform || c._destroyed) continue;
				Component copy = (Component)Activator.CreateInstance(c.GetType(), true);
				copy.gameObject = go;
				if(c is Behaviour) ((Behaviour)copy)._enabled = ((Behaviour)c)._enabled;
				go.components.Add(copy);
				map[c] = copy;
			}
			foreach(Transform child in source.transform.children)
				if(!child._destroyed) CloneTree(child.gameObject, go.transform, map);
			foreach(Component c in go.components) ComponentAdded(c);
			return go;
		}

		static FieldInfo _parentField = typeof(Transform).GetField("_parent", BindingFlags.Instance | BindingFlags.NonPublic);
		internal static void SetParentRaw(Transform t, Transform parent) { _parentField.SetValue(t, parent); }
	}
}
