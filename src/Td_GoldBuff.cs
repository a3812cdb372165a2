/*
 * Serialized GoldBuff table in which every column, ID included, is a float. TableMgr returns the
 * rows without any index through GetGoldBuff.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class Td_GoldBuff : ScriptableObject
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
        public float ID;
        public float CountDown;
        public float BuffDuration;
        public float BuffEffect;
    }
}
