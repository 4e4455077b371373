/*
 * ScriptableObject listing rows of enemyCount with gold, exp and charId values.
 */
using System.Collections.Generic;
using UnityEngine;

public class InfiniteData : ScriptableObject
{
    [System.Serializable]
    public class Attribute
    {
        public int enemyCount;
		public int gold;
		public int exp;
		public int charId;
    }

    public List<Attribute> list = new List<Attribute>();
}
