/*
 * Serialized RewardBox table. TableMgr indexes the rows by Times rather than ID and also returns
 * them as a list.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
public class Td_RewardBox : ScriptableObject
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
        public int ID;
        public string Type;
        public int Times;
        public float NeedTime;
    }
}
