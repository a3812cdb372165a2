/*
 * Serialized openconfig table, loaded from the asset of that lower-case name and looked up by id
 * through TableMgr.GetOpenConfig.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class Td_OpenConfig : ScriptableObject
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

        public int id;
        public int rabbitopen;
        public int dogopen;
    }
}
