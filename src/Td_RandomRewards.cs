/*
 * Serialized RandomRewards table with a multiplier, a slot count and three weights per row.
 * TableMgr builds a RewardsID index but exposes only the raw list.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
public class Td_RandomRewards : ScriptableObject
{
    public List<Sheet> sheets = new List<Sheet>();

    [Serializable]
    public class Sheet
    {
        public string name = string.Empty;

        public List<Param> list = new List<Param>();
    }

    [Serializable]
    public class Param
    {
        public string RewardsID;
        public string Type;
        public float Multiply;
        public int SlotNum;
        public float WeightA;
        public float WeightB;
        public float WeightC;
    }
}
