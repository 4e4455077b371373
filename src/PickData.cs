/*
 * ScriptableObject listing per-grade rows of rarePb and uniqPb floats with an exp value.
 */
using System.Collections.Generic;
using UnityEngine;

public class PickData : ScriptableObject
{
    [System.Serializable]
    public class Attribute
    {
        public int grade;
        public float rarePb;
        public float uniqPb;
		public int exp;
    }

    public List<Attribute> list = new List<Attribute>();
}
