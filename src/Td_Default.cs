/*
 * Serialized Default table of integer values with a note per row, looked up by id through
 * TableMgr.GetDefault.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class Td_Default : ScriptableObject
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
        public int intValue;

        public string Note;
    }
}
