/*
 * ScriptableObject of per-level character stats; PlayerFSM indexes list by a character's level to
 * read HP, defence, attack and charName.
 */
using UnityEngine;
using System.Collections.Generic;

public class CharacterLevelData : ScriptableObject
{
    [System.Serializable]
    public class Attribute
    {
        public int level;
        public int baseHP;
        public int   baseDefence;
        public int baseAttack;
        public int reqExp;
		public int upCost;
		public string charName;
    }

    public List<Attribute> list = new List<Attribute>();
}
