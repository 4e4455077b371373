// Stand-in for Holoville.HOTween (HOTween 1): HOTween.To moves a named property or field of a
// target (float, Vector3 or Color, or a Vector3 along a PlugVector3Path) from its value at the
// start to the given one over a duration, after a delay, with an ease. Tweens step in the
// Update of a hidden object kept across scene loads.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

namespace Holoville.HOTween
{
	public enum EaseType { Linear }

	public enum PathType { Linear }

	// Declared here rather than in Holoville.HOTween.Plugins: EffectTween.cs reaches it with only
	// `using Holoville.HOTween;`.
	public class PlugVector3Path
	{
		internal readonly Vector3[] points;

		public PlugVector3Path(Vector3[] path, PathType pathType)
		{
			points = (Vector3[])path.Clone();
		}

		// The point at a share t of the path's length, straight between points.
		internal Vector3 At(float t)
		{
			if(points.Length == 0) return Vector3.zero;
			float total = 0f;
			for(int i = 1; i < points.Length; i++) total += Vector3.Distance(points[i - 1], points[i]);
			if(total <= 0f || t >= 1f) return points[points.Length - 1];
			float d = Mathf.Clamp01(t) * total;
			for(int i = 1; i < points.Length; i++)
			{
				float seg = Vector3.Distance(points[i - 1], points[i]);
				if(d <= seg && seg > 0f) return Vector3.Lerp(points[i - 1], points[i], d / seg);
				d -= seg;
			}
			return points[points.Length - 1];
		}
	}

	public class TweenParms
	{
		internal readonly List<KeyValuePair<string, object>> props = new List<KeyValuePair<string, object>>();
		internal EaseType ease = EaseType.Linear;
		internal float delay;

		public TweenParms Prop(string propName, object endValue)
		{
			props.Add(new KeyValuePair<string, object>(propName, endValue));
			return this;
		}

		public TweenParms Ease(EaseType easeType) { ease = easeType; return this; }
		public TweenParms Delay(float delay) { this.delay = delay; return this; }
	}

	public class Tweener
	{
		class Prop
		{
			public string name;
			public PropertyInfo property;
			public FieldInfo field;
			public object start;
			public object end;

			public object Get(object target) { return property != null ? property.GetValue(target) : field.GetValue(target); }
			public void Set(object target, object v) { if(property != null) property.SetValue(target, v); else field.SetValue(target, v); }
		}

		internal readonly object target;
		readonly float duration;
		float wait;
		float elapsed;
		bool started;
		internal bool done;
		readonly List<Prop> props = new List<Prop>();

		internal Tweener(object target, float duration, TweenParms p)
		{
			this.target = target;
			this.duration = duration;
			wait = p.delay;
			const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
			foreach(KeyValuePair<string, object> kv in p.props)
			{
				Prop prop = new Prop { name = kv.Key, end = kv.Value };
				prop.property = target.GetType().GetProperty(kv.Key, flags);
				if(prop.property == null) prop.field = target.GetType().GetField(kv.Key, flags);
				if(prop.property == null && prop.field == null)
					Debug.Log("HOTween: " + target.GetType().Name + " has no property " + kv.Key);
				else props.Add(prop);
			}
		}

		internal void Drop(Tweener newer) { props.RemoveAll(p => newer.props.Exists(n => n.name == p.name)); }

		// Returns false once the tween is over or its target is gone.
		internal bool Step(float dt)
		{
			if(done || props.Count == 0) return false;
			if(target is UnityEngine.Object && (UnityEngine.Object)target == null) return false;
			if(!started)
			{
				wait -= dt;
				if(wait > 0f) return true;
				started = true;
				HOTween.Overwrite(this);
				foreach(Prop p in props) p.start = p.Get(target);
				dt = -wait;
			}
			elapsed += dt;
			// EaseType.Linear, the only ease the game uses: the share of time is the share of the way.
			float t = duration > 0f ? Mathf.Clamp01(elapsed / duration) : 1f;
			foreach(Prop p in props) p.Set(target, Value(p.start, p.end, t));
			if(t >= 1f) done = true;
			return !done;
		}

		static object Value(object start, object end, float t)
		{
			if(end is PlugVector3Path) return ((PlugVector3Path)end).At(t);
			if(end is Vector3) { Vector3 a = (Vector3)start; return a + ((Vector3)end - a) * t; }
			if(end is Color) return Color.Lerp((Color)start, (Color)end, t);
			if(end is float) { float a = Convert.ToSingle(start); return a + (Convert.ToSingle(end) - a) * t; }
			return t >= 1f ? end : start;
		}
	}

	public static class HOTween
	{
		static readonly List<Tweener> tweens = new List<Tweener>();
		static HOTweenRunner runner;
		static bool overwrite;

		public static void Init(bool permanentInstance, bool renameInstanceToCountTweens, bool allowOverwriteManager)
		{
			overwrite = allowOverwriteManager;
			Runner();
		}

		public static Tweener To(object target, float duration, TweenParms parms)
		{
			Runner();
			Tweener t = new Tweener(target, duration, parms);
			tweens.Add(t);
			return t;
		}

		static void Runner()
		{
			if(runner != null) return;
			GameObject go = new GameObject("HOTween");
			UnityEngine.Object.DontDestroyOnLoad(go);
			runner = go.AddComponent<HOTweenRunner>();
		}

		// With the overwrite manager on, a tween that starts takes its properties over from older
		// tweens of the same target.
		internal static void Overwrite(Tweener starting)
		{
			if(!overwrite) return;
			foreach(Tweener other in tweens)
				if(other != starting && ReferenceEquals(other.target, starting.target)) other.Drop(starting);
		}

		internal static void Step(float dt)
		{
			foreach(Tweener t in tweens.ToArray())
				if(!t.Step(dt)) { t.done = true; tweens.Remove(t); }
		}
	}

	class HOTweenRunner : MonoBehaviour
	{
		void Update() { HOTween.Step(Time.deltaTime); }
	}
}
