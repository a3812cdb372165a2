/*
 * Serialized Build table whose rows carry type, level, asset paths, cost, attribute and unlock
 * data. TableMgr exposes the first sheet without any index, as a list through GetBuildList.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class Td_Build : ScriptableObject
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
        public int buildType;
        public string buildName;
        public int buildLevel;
        public string buildPath;
        public string buildPicPath;
        public string buildPos;
        public string buildingarray;
        public string buildEffect;
        public float Cost;
        public int buildAttributeType;
        public float buildAttributeValue;
        public int unlockLevel;
        public int animalNum;
    }
}
