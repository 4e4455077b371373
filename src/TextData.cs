using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Text table with a default and a Chinese column per index.
/// </summary>
public class TextData : ScriptableObject
{
    [System.Serializable]
    public class Attribute
	{
        public int index;
		public string text;
		public string chinaText;
    }

    public List<Attribute> list = new List<Attribute>();
}
