/*
 * Serialized Relax table with the same columns as Td_Action. TableMgr converts each row to
 * Td_Action.Param, dropping GressCount and Oil, and serves it through GetAction.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
public class Td_Relax : ScriptableObject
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
