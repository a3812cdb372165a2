/*
 * Serialized Scene table of per-scene fog distances, with colour and light settings stored as
 * strings. TableMgr.GetScene looks rows up by Id and returns null for unknown ids.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class Td_Scene : ScriptableObject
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
        public int Id;
        public string Season;
        public string FogColor;
        public string LightName;
        public string EnvironmentalColor;
        public float FogNearBegin;
        public float FogNearEnd;
        public float FogFarBegin;
        public float FogFarEnd;
    }
}
