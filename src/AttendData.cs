/*
 * A ScriptableObject asset holding a serializable list of rows with index, reward and ea fields.
 */
using System.Collections.Generic;
using UnityEngine;

public class AttendData : ScriptableObject
{
    [System.Serializable]
    public class Attribute
    {
        public int index;
		public int reward;
		public int ea;
    }

    public List<Attribute> list = new List<Attribute>();
}
