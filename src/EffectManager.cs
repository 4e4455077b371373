/*
 * Keeps pools of ready-made effect objects, one pool per prefab, so effects are reused instead of
 * created and destroyed each time. Start fills each pool with Count inactive copies under one
 * container object. GetEffectForType takes one out by prefab name, places it and activates it, and
 * PoolEffect puts it back. Entries are matched by name alone, and no lookup works until Start has
 * run.
 */
using UnityEngine; 
 
 public class EffectManager : MonoBehaviour
 {   
     /// <summary>
     /// Set in OnEnable to the instance enabled most recently.
     /// </summary>
     public static EffectManager Instance { get; private set; }
     
     /// <summary>
     /// effectsInPool is both the number of ready objects and the next free slot in pool, so each
     /// pool acts as a stack: the last object returned is the first one handed out.
     /// </summary>
     [System.Serializable]
     public class EffectPoolEntry
     {
         [SerializeField]
         public GameObject Prefab;
         [SerializeField]
         public int Count;
         [HideInInspector]
         public GameObject[] pool;
         [HideInInspector]
         public int effectsInPool;         
     }
     public EffectPoolEntry[] Entries;
     protected GameObject ContainerEffect;     
 
     void OnEnable()
     {        
         Instance = this;
     }
    
     void Start()
     {    
         ContainerEffect = new GameObject("EffectPool");
         for (int i = 0; i < Entries.Length; i++)
         {
             EffectPoolEntry entry = Entries[i];
             entry.pool = new GameObject[entry.Count];
             
             for (int n = 0; n < entry.Count; ++n)
             {
                 GameObject go = Instantiate(entry.Prefab) as GameObject;
                 // Renamed to the prefab's name, without the clone suffix Unity adds, so that
                 // PoolEffect can match the copy to this entry.
                 go.name = entry.Prefab.name;
                 PoolEffect(go);
             }
         }
     }
     
     public GameObject GetEffectForType(string effectType, Vector3 pos, Quaternion rot, bool onlyPooled = true)
     {
         for (int i = 0; i < Entries.Length; ++i)
         {
             GameObject o = Entries[i].Prefab;
             if (o.name != effectType) continue;
             
             if (Entries[i].effectsInPool > 0)
             {
                 // The pre-decrement reads the top filled slot; with 3 pooled, index 2 is taken
                 // and the count drops to 2.
                 var go = Entries[i].pool[--Entries[i].effectsInPool];
                 go.transform.parent = null; // for not parenting
                 go.transform.position = pos;
                 go.transform.rotation = rot;
                 go.SetActive(true);
                 return go;
             }
             else if (!onlyPooled)
             {
                 GameObject o1 = Instantiate(Entries[i].Prefab) as GameObject;
                 // With this suffix the object matches no entry, so PoolEffect destroys it instead
                 // of pooling it.
                 o1.name = o1.name+"_not_pooled";
                 return o1;
             }
         }
         // Returns null when no entry has that name, or when the pool is empty and onlyPooled is
         // true.
         return null;
     }    
/// <summary>
/// Works like the other overload but takes a 2D position and keeps the object's current rotation.
/// </summary>
public GameObject GetEffectForType(string effectType, Vector2 pos, bool onlyPooled = true)
     {
         for (int i = 0; i < Entries.Length; ++i)
         {
             GameObject o = Entries[i].Prefab;
             if (o.name != effectType) continue;
             
             if (Entries[i].effectsInPool > 0)
             {
                 var go = Entries[i].pool[--Entries[i].effectsInPool];
                 go.transform.parent = null; // for not parenting
                 go.transform.position = pos;              
                 go.SetActive(true);
                 return go;
             }
             else if (!onlyPooled)
             {
                 GameObject o1 = Instantiate(Entries[i].Prefab) as GameObject;
                 o1.name = o1.name+"_not_pooled";
                 return o1;
             }
         }
         return null;
     }     
 public void PoolEffect(GameObject eff)
     {
         for (int i = 0; i < Entries.Length; ++i)
         {
             if (Entries[i].Prefab.name != eff.name) continue;
             
             eff.SetActive(false);
             eff.transform.parent = ContainerEffect.transform;
             if (eff.rigidbody != null)
             {
                 eff.rigidbody.velocity = Vector3.zero;
             }
             // The post-increment writes into the first free slot and then counts it.
             Entries[i].pool[Entries[i].effectsInPool++] = eff;
             return;
         }
         // An object whose name matches no entry is destroyed.
         Destroy(eff);
     }
}
