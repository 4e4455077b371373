/*
 * ScriptableObject of per-map rows holding three enemy ID and level pairs plus clearExp and
 * clearGold.
 */
using System.Collections.Generic;
using UnityEngine;

public class MapData : ScriptableObject
{
    [System.Serializable]
    public class Attribute    
    {
		public int map;
		public int enemyID_1;
		public int enemyLV_1;
		public int enemyID_2;
		public int enemyLV_2;
		public int enemyID_3;
		public int enemyLV_3;
        public int clearExp;
        public int clearGold;
    }

    public List<Attribute> list = new List<Attribute>();
}
