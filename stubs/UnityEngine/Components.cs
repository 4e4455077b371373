// Stand-in for UnityEngine's built-in components: Camera, colliders and Physics.Raycast (screen
// point = world x, y: an orthographic camera, one unit a pixel), renderers as plain holders,
// Rigidbody, Animator, AudioSource, AudioListener and GUI. Nothing is drawn or played.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Camera : Behaviour
	{
		public float orthographicSize = 1f;
		public bool orthographic = true;
		public Rect rect = new Rect(0, 0, 1, 1);
		/// <summary>
		/// Unlike Unity, which returns null when no enabled camera is tagged MainCamera, this stub
		/// falls back to the first enabled camera on an active object.
		/// </summary>
		public static Camera main
		{
			get
			{
				Camera first = null;
				foreach(GameObject go in Engine.Live())
				{
					Camera c = go.activeInHierarchy ? go.GetComponent<Camera>() : null;
					if(c == null || !c.enabled) continue;
					if(go.tag == "MainCamera") return c;
					if(first == null) first = c;
				}
				return first;
			}
		}
		public Ray ScreenPointToRay(Vector3 p) { return new Ray(new Vector3(p.x, p.y, -10000f), Vector3.forward); }
		public Vector3 WorldToScreenPoint(Vector3 p) { return p; }
	}

	public class Collider : Component
	{
		public bool enabled = true;
		internal virtual bool Contains(Vector2 p) { return false; }
	}

	public class BoxCollider : Collider
	{
		public Vector3 center;
		public Vector3 size = Vector3.one;
		internal override bool Contains(Vector2 p)
		{
			Vector3 c = transform.TransformPoint(center);
			Vector3 s = Vector3.Scale(size, transform.lossyScale);
			return s.x != 0 && s.y != 0 && Math.Abs(p.x - c.x) <= Math.Abs(s.x) / 2 && Math.Abs(p.y - c.y) <= Math.Abs(s.y) / 2;
		}
	}

	public struct RaycastHit
	{
		public Collider collider;
		public Vector3 point;
		public Transform transform { get { return collider == null ? null : collider.transform; } }
	}

	public static class Physics
	{
		// The nearest enabled collider on an active object under a screen point.
		internal static Collider ColliderAt(Vector2 p)
		{
			Collider best = null;
			foreach(GameObject go in Engine.Live())
			{
				if(!go.activeInHierarchy) continue;
				Collider c = go.GetComponent<Collider>();
				if(c == null || !c.enabled || !c.Contains(p)) continue;
				if(best == null || go.transform.position.z <= best.transform.position.z) best = c;
			}
			return best;
		}
		internal static GameObject HitAt(Vector2 p) { Collider c = ColliderAt(p); return c == null ? null : c.gameObject; }

		/// <summary>
		/// The ray's direction and the distance argument are ignored. The hit is whatever collider
		/// lies under the origin's x and y, unlike Unity, which casts along the ray and stops at
		/// the given distance.
		/// </summary>
		public static bool Raycast(Ray ray, out RaycastHit hit, float distance)
		{
			hit = new RaycastHit { collider = ColliderAt(ray.origin) };
			if(hit.collider == null) return false;
			hit.point = new Vector3(ray.origin.x, ray.origin.y, hit.collider.transform.position.z);
			return true;
		}
	}

	public class Rigidbody : Component
	{
		public Vector3 velocity;
	}

	public class Renderer : Component
	{
		public bool enabled = true;
		public Material material = new Material();
		public Material sharedMaterial { get { return material; } set { material = value; } }
	}

	public class SpriteRenderer : Renderer
	{
		public Sprite sprite;
		public Color color = Color.white;
	}

	public class LineRenderer : Renderer
	{
		public Vector3[] positions = new Vector3[0];
		public Color startColor = Color.white, endColor = Color.white;
		public void SetVertexCount(int count) { Array.Resize(ref positions, count); }
		public void SetPosition(int index, Vector3 position) { positions[index] = position; }
		public void SetColors(Color start, Color end) { startColor = start; endColor = end; }
	}

	public class TrailRenderer : Renderer
	{
		public float time;
	}

	public struct AnimatorStateInfo
	{
		public float normalizedTime;
	}

	// Each parameter change starts the state again; a state lasts stateLength seconds.
	public class Animator : Behaviour
	{
		Dictionary<string, int> _ints = new Dictionary<string, int>();
		float _since;
		public float stateLength = 0.5f;
		public float speed = 1f;
		public void SetInteger(string name, int value)
		{
			int old;
			if(_ints.TryGetValue(name, out old) && old == value) return;
			_ints[name] = value;
			_since = Time.time;
		}
		public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layer)
		{
			return new AnimatorStateInfo { normalizedTime = (Time.time - _since) / stateLength };
		}
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1f;
		public bool mute, loop;
		public void Play() { }
		public void Stop() { }
	}

	public static class AudioListener
	{
		public static float volume = 1f;
	}

	public enum TextAnchor { UpperLeft, UpperRight }
	public class GUIStyleState { public Color textColor; }
	public class GUIStyle { public TextAnchor alignment; public GUIStyleState normal = new GUIStyleState(); }

	public static class GUI
	{
		public static void Label(Rect position, string text) { }
		public static void Label(Rect position, string text, GUIStyle style) { }
	}
}
