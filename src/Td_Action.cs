/*
 * Serialized Action table: sheets of Param rows, one per level, which TableMgr indexes by
 * ActionLevel and sorts into lists by difficulty.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class Td_Action : ScriptableObject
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
        public float Oil;

        public int difficulty;
    }
}
