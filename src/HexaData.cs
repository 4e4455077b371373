/*
 * ScriptableObject of board setting rows: tile counts, tile size and margin, destroy_block_count,
 * combo_time, and combo values for skills 1 to 5.
 */
using System.Collections.Generic;
using UnityEngine;

public class HexaData : ScriptableObject
{
    [System.Serializable]
    public class Attribute
    {
        public int tile_x;
        public int tile_y;
        public float size_x;
        public float size_y;
        public float tile_margin_height;
        public int destroy_block_count;
        public float combo_time;
        public int skill_1_combo;
        public int skill_2_combo;
        public int skill_3_combo;
        public int skill_4_combo;
        public int skill_5_combo;
    }

    public List<Attribute> list = new List<Attribute>();
}
