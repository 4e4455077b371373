using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Keeps inactive instances per prefab ("block", "blockBg", "GoSound"), parked under one container
/// object, so board tiles and sounds are reused instead of created and destroyed. Like
/// EffectManager, but filled in Awake, since GameManager.Start already takes blocks.
/// </summary>
public class ObjectManager : MonoBehaviour
{
	public static ObjectManager Instance { get; private set; }

	[System.Serializable]
	public class ObjectPoolEntry
	{
		[SerializeField]
		public GameObject Prefab;
		[SerializeField]
		public int Count;
		[HideInInspector]
		public List<GameObject> pool = new List<GameObject>();
	}
	public ObjectPoolEntry[] Entries;
	protected GameObject ContainerObject;

	void OnEnable()
	{
		Instance = this;
	}

	void Awake()
	{
		Instance = this;
		ContainerObject = new GameObject("ObjectPool");
		for (int i = 0; i < Entries.Length; i++)
		{
			ObjectPoolEntry entry = Entries[i];
			entry.pool = new List<GameObject>();

			// The copies are made from an inactive prefab, so they start inactive and run no
			// OnEnable or OnDisable (Block.OnDisable frees a board cell) until first handed out.
			bool active = entry.Prefab.activeSelf;
			entry.Prefab.SetActive(false);
			for (int n = 0; n < entry.Count; ++n)
			{
				GameObject go = Instantiate(entry.Prefab) as GameObject;
				// Lookup and PoolObject match entries by name, so the copy keeps the prefab's.
				go.name = entry.Prefab.name;
				go.transform.parent = ContainerObject.transform;
				entry.pool.Add(go);
			}
			entry.Prefab.SetActive(active);
		}
	}

	/// <summary>
	/// Takes an object out of the pool, unparented, at pos and active. When the pool is empty a
	/// new copy is made unless onlyPooled; it joins the pool when returned. Null for an unknown type.
	/// </summary>
	public GameObject GetObjectForType(string objectType, Vector2 pos, bool onlyPooled = false)
	{
		for (int i = 0; i < Entries.Length; ++i)
		{
			if (Entries[i].Prefab.name != objectType) continue;

			GameObject go;
			List<GameObject> pool = Entries[i].pool;
			if (pool.Count > 0)
			{
				go = pool[pool.Count - 1];
				pool.RemoveAt(pool.Count - 1);
			}
			else if (!onlyPooled)
			{
				go = Instantiate(Entries[i].Prefab) as GameObject;
				go.name = Entries[i].Prefab.name;
			}
			else
			{
				return null;
			}
			go.transform.parent = null;
			go.transform.position = pos;
			go.SetActive(true);
			return go;
		}
		return null;
	}

	/// <summary>
	/// Deactivates the object and parks it in its pool. An object already pooled is left as it is;
	/// one whose name matches no prefab is destroyed.
	/// </summary>
	public void PoolObject(GameObject obj)
	{
		for (int i = 0; i < Entries.Length; ++i)
		{
			if (Entries[i].Prefab.name != obj.name) continue;

			obj.SetActive(false);
			if (Entries[i].pool.Contains(obj)) return;
			obj.transform.parent = ContainerObject.transform;
			Entries[i].pool.Add(obj);
			return;
		}
		Destroy(obj);
	}
}
