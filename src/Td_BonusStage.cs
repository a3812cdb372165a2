/*
 * Serialized BonusStage table. TableMgr copies each row into Td_Action.Param with ActionLevel
 * raised by 2000, leaving GressCount and Oil behind.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class Td_BonusStage : ScriptableObject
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
        public int ActionLevel;
        public string Id;
        public int rotate;
        public float oil;
        public float GressCount;
        public int Oil;

        public int difficulty;
    }
}
