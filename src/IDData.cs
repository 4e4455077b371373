/*
 * ScriptableObject holding a list of index and ID string pairs.
 */
using System.Collections.Generic;
using UnityEngine;

public class IDData : ScriptableObject
{
    [System.Serializable]
    public class Attribute
    {
        public int index;
        public string ID;
    }

    public List<Attribute> list = new List<Attribute>();
}
