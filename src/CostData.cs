/*
 * ScriptableObject holding cost rows, each with slot, pick, item, fatique, gold and cash costs or
 * amounts, plus an inapp_code string.
 */
using System.Collections.Generic;
using UnityEngine;

public class CostData : ScriptableObject
{
    [System.Serializable]
    public class Attribute
    {
        public int index;
		public int slot_cost;
		public int pick_cost;
		public int item_cost;
		public int item_cost_online;
		public int fatique_cost;
		public int get_fatique;
		public int gold_cost;
		public int get_gold;
		public int cash_cost;
		public int get_cash;
		public string inapp_code;
    }

    public List<Attribute> list = new List<Attribute>();
}
