/*
 * Serialized Language table in which each row holds one text per language column under an integer
 * Key. TableMgr.GetLanguage returns the whole row, so the caller picks the column.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class Td_Language : ScriptableObject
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
        public int Key;
        public string EN;
        public string CN;
        public string TW;
        public string FR;
        public string DE;
        public string IT;
        public string PT;
        public string XB;
        public string HY;
        public string JP;
    }
}
