/*
 * Loads the game's data tables from ScriptableObject assets under Resources/Table and indexes them
 * for lookup. TableMgr.Instance is created lazily, and Init must run before any getter, since
 * every getter reads what Init fills. Only the first sheet of each table is read. Keyed getters
 * return null on a miss, while Build, RandomRewards, RewardBox, GoldBuff and Action are also
 * exposed as raw lists. Relax and bonus-stage rows are converted into Td_Action.Param so GetAction
 * serves all three kinds of level.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class TableMgr
{
    #region SingleTon
    private static TableMgr instance;
    public static TableMgr Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new TableMgr();
            }
            return instance;
        }
    }
    #endregion

    private Td_Language m_Language;
    private Td_Action m_Action;
    private Td_Scene m_Scene;
    private Td_Default m_Default;
    private Td_OpenConfig m_openConfig;
    private Td_Build m_Build;
    private Td_RewardBox m_RewardBox;
    private Td_Relax m_Relax;
    private Td_RandomRewards m_RandomRewards;
    private Td_GoldBuff m_GoldBuff;
    private Td_BonusStage m_BonusStage;
    /// <summary>
    /// Each dictionary keeps the first row for a key; later rows with the same key are skipped
    /// there but remain in the raw sheet lists.
    /// </summary>
    private Dictionary<int, Td_Language.Param> dicLanguage = new Dictionary<int, Td_Language.Param>();
    private Dictionary<int, Td_Action.Param> dicAction = new Dictionary<int, Td_Action.Param>();
    /// <summary>
    /// Filled in Init by difficulty: the hard list holds 4 to 7 and the big-map list 8 and up,
    /// while rows with difficulty 3 or less go in neither.
    /// </summary>
    public List<Td_Action.Param> m_ListHardAction = new List<Td_Action.Param>();
    public List<Td_Action.Param> m_ListBigMapAction = new List<Td_Action.Param>();
    /// <summary>
    /// Converted Relax and BonusStage rows in table order, including rows whose level repeats.
    /// </summary>
    public List<Td_Action.Param> m_ListRelaxAction = new List<Td_Action.Param>();
    public List<Td_Action.Param> m_ListBonusAction = new List<Td_Action.Param>();
    private Dictionary<int, Td_Scene.Param> dicScene = new Dictionary<int, Td_Scene.Param>();
    private Dictionary<int, Td_Default.Param> dicDefault = new Dictionary<int, Td_Default.Param>();
    private Dictionary<int, Td_OpenConfig.Param> dicOpenConfig = new Dictionary<int, Td_OpenConfig.Param>();
    private Dictionary<int, Td_Build.Param> dicBuild = new Dictionary<int, Td_Build.Param>();
    private Dictionary<int, Td_RewardBox.Param> dicRewardBox = new Dictionary<int, Td_RewardBox.Param>();
    private Dictionary<int, Td_Action.Param> dicRelax = new Dictionary<int, Td_Action.Param>();
    /// <summary>
    /// The only index keyed by a string, RewardsID, and no getter reads it.
    /// </summary>
    private Dictionary<string, Td_RandomRewards.Param> dicRandomRewards = new Dictionary<string, Td_RandomRewards.Param>();
    private Dictionary<int, Td_GoldBuff.Param> dicGoldBuff = new Dictionary<int, Td_GoldBuff.Param>();
    private Dictionary<int, Td_Action.Param> dicBonusStage = new Dictionary<int, Td_Action.Param>();

    /// <summary>
    /// Expected to run once: the dictionaries skip keys already present, but the List fields are
    /// never cleared, so a second call would append every action, relax and bonus row again.
    /// </summary>
    public void Init()
    {
        //读取表格
        Debug.Log("Init Table...............");

        m_Language = GetTable<Td_Language>("Language");
        for (int i = 0; i < m_Language.sheets[0].list.Count; i++)
        {
            if (!dicLanguage.ContainsKey(m_Language.sheets[0].list[i].Key))
            {
                dicLanguage.Add(m_Language.sheets[0].list[i].Key, m_Language.sheets[0].list[i]);
            }
        }

        m_Action = GetTable<Td_Action>("Action");
        for (int i = 0; i < m_Action.sheets[0].list.Count; i++)
        {
            if (!dicAction.ContainsKey(m_Action.sheets[0].list[i].ActionLevel))
            {
                dicAction.Add(m_Action.sheets[0].list[i].ActionLevel, m_Action.sheets[0].list[i]);
            }
            // For example, difficulty 3 lands in no list, 7 goes to m_ListHardAction and 8 to
            // m_ListBigMapAction, so the two ranges never overlap.
            if (m_Action.sheets[0].list[i].difficulty > 3 && m_Action.sheets[0].list[i].difficulty <= 7)
            {
                m_ListHardAction.Add(m_Action.sheets[0].list[i]);
            }
            if (m_Action.sheets[0].list[i].difficulty >= 8)
            {
                m_ListBigMapAction.Add(m_Action.sheets[0].list[i]);
            }
        }

        m_Scene = GetTable<Td_Scene>("Scene");
        for (int i = 0; i < m_Scene.sheets[0].list.Count; i++)
        {
            if (!dicScene.ContainsKey(m_Scene.sheets[0].list[i].Id))
            {
                dicScene.Add(m_Scene.sheets[0].list[i].Id, m_Scene.sheets[0].list[i]);
            }
        }

        m_Default = GetTable<Td_Default>("Default");
        for (int i = 0; i < m_Default.sheets[0].list.Count; i++)
        {
            if (!dicDefault.ContainsKey(m_Default.sheets[0].list[i].id))
            {
                dicDefault.Add(m_Default.sheets[0].list[i].id, m_Default.sheets[0].list[i]);
            }
        }

        m_openConfig = GetTable<Td_OpenConfig>("openconfig");
        for (int i = 0; i < m_openConfig.sheets[0].list.Count; i++)
        {
            if (!dicOpenConfig.ContainsKey(m_openConfig.sheets[0].list[i].id))
            {
                dicOpenConfig.Add(m_openConfig.sheets[0].list[i].id, m_openConfig.sheets[0].list[i]);
            }
        }

        m_RandomRewards = GetTable<Td_RandomRewards>("RandomRewards");
        for (int i = 0; i < m_RandomRewards.sheets[0].list.Count; i++)
        {
            if (!dicRandomRewards.ContainsKey(m_RandomRewards.sheets[0].list[i].RewardsID))
            {
                dicRandomRewards.Add(m_RandomRewards.sheets[0].list[i].RewardsID, m_RandomRewards.sheets[0].list[i]);
            }
        }

        // Build is kept only as a list, with no key index.
        m_Build = GetTable<Td_Build>("Build");

        m_RewardBox = GetTable<Td_RewardBox>("RewardBox");
        for (int i = 0; i < m_RewardBox.sheets[0].list.Count; i++)
        {
            // RewardBox is keyed by Times rather than ID, matching GetRewardBox(int times).
            if (!dicRewardBox.ContainsKey(m_RewardBox.sheets[0].list[i].Times))
            {
                dicRewardBox.Add(m_RewardBox.sheets[0].list[i].Times, m_RewardBox.sheets[0].list[i]);
            }
        }

        m_Relax = GetTable<Td_Relax>("Relax");
        for (int i = 0; i < m_Relax.sheets[0].list.Count; i++)
        {
            // Relax rows are copied into Td_Action.Param so GetAction can return them. Only
            // ActionLevel, Id, rotate, oil and difficulty carry over; GressCount and Oil stay 0.
            var v = m_Relax.sheets[0].list[i];
            var temp = new Td_Action.Param
            {
                ActionLevel = v.ActionLevel,
                Id = v.Id,
                rotate = v.rotate,
                oil = v.oil,
                difficulty = v.difficulty,
            };
            // Every row enters the list, but only the first row per ActionLevel reaches dicRelax.
            m_ListRelaxAction.Add(temp);
            if (!dicRelax.ContainsKey(temp.ActionLevel))
            {
                dicRelax.Add(temp.ActionLevel, temp);
            }
        }

        m_BonusStage = GetTable<Td_BonusStage>("BonusStage");
        for (int i = 0; i < m_BonusStage.sheets[0].list.Count; i++)
        {
            var v = m_BonusStage.sheets[0].list[i];
            // Bonus levels are shifted by 2000, so GetAction(2005) finds a bonus row whose table
            // ActionLevel is 5, unless dicAction or dicRelax already holds 2005. The int Oil
            // column is not copied.
            var temp = new Td_Action.Param
            {
                ActionLevel = v.ActionLevel + 2000,
                Id = v.Id,
                rotate = v.rotate,
                oil = v.oil,
                difficulty = v.difficulty,
            };
            m_ListBonusAction.Add(temp);
            if (!dicBonusStage.ContainsKey(temp.ActionLevel))
            {
                dicBonusStage.Add(temp.ActionLevel, temp);
            }
        }

        // GoldBuff is kept only as a list, which GetGoldBuff returns.
        m_GoldBuff = GetTable<Td_GoldBuff>("GoldBuff");
    }

    public Td_Language.Param GetLanguage(int key)
    {
        // The ContainsKey guard turns a missing key into null instead of a KeyNotFoundException,
        // and the other keyed getters follow the same pattern.
        if (dicLanguage.ContainsKey(key)) return dicLanguage[key];
        return null;
    }

    /// <summary>
    /// Searches Action first, then Relax, then BonusStage, so when two tables share a level number
    /// the earlier table wins; returns null if none has it.
    /// </summary>
    public Td_Action.Param GetAction(int level)
    {
        if (dicAction.ContainsKey(level)) return dicAction[level];
        if (dicRelax.ContainsKey(level)) return dicRelax[level];
        if (dicBonusStage.ContainsKey(level)) return dicBonusStage[level];
        return null;
    }
    /// <summary>
    /// Returns the asset's own list, not a copy, so changes made through it alter the loaded table
    /// for every caller. The same holds for the other list getters.
    /// </summary>
    public List<Td_Action.Param> GetActionList()
    {
        return m_Action.sheets[0].list;
    }

    public Td_Scene.Param GetScene(int id)
    {
        if (dicScene.ContainsKey(id)) return dicScene[id];
        return null;
    }

    public Td_Default.Param GetDefault(int id)
    {
        if (dicDefault.ContainsKey(id)) return dicDefault[id];
        return null;
    }
    public Td_OpenConfig.Param GetOpenConfig(int id)
    {
        if (dicOpenConfig.ContainsKey(id)) return dicOpenConfig[id];
        return null;
    }

    public List<Td_Build.Param> GetBuildList()
    {
        return m_Build.sheets[0].list;
    }

    public Td_RewardBox.Param GetRewardBox(int times)
    {
        if (dicRewardBox.ContainsKey(times)) return dicRewardBox[times];
        return null;
    }
    public List<Td_RewardBox.Param> GetRewardBoxList()
    {
        return m_RewardBox.sheets[0].list;
    }

    public List<Td_RandomRewards.Param> GetRandomRewardsList()
    {
        return m_RandomRewards.sheets[0].list;
    }

    public List<Td_GoldBuff.Param> GetGoldBuff()
    {
        return m_GoldBuff.sheets[0].list;
    }
    /// <summary>
    /// Loads Resources/Table/&lt;path&gt; and casts it to T; a missing asset, or one of another
    /// type, logs the path and returns null.
    /// </summary>
    public T GetTable<T>(string path) where T : ScriptableObject
    {
        T prefab = Resources.Load("Table/" + path) as T;
        if (prefab == null)
        {
            Debug.Log("Table Error---------" + path);
            return null;
        }
        return prefab;
    }
}
