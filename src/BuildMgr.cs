/*
 * Manages every building in the farm scene. Init loads the building and reward tables, attaches
 * one BuildBase subclass per building type to its scene object, and sums each building's attribute
 * bonus. Levels, reward-claim counts, reward-timer starts and guide flags are kept in PlayerPrefs,
 * under keys made of a prefix plus the BuildType or guide index. The tables must be loaded before
 * any level lookup, because levels are clamped against them. OnUpdate ticks every building and
 * turns a short tap on a collider tagged Build into that building's info panel. Coin and
 * collection checks end in BuildUp and CoinUp events that carry a bool saying whether any building
 * qualifies.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

// 建筑管理
public class BuildMgr : MonoBehaviour
{
    /// <summary>
    /// Holds one live component per BuildType, filled only by Init. Its count also serves as Init's
    /// already-initialized guard.
    /// </summary>
    private Dictionary<BuildType, BuildBase> m_DicBuild = new Dictionary<BuildType, BuildBase>();

    /// <summary>
    /// Holds the raw building rows in table order, kept so InitTable can group them by type.
    /// </summary>
    private List<Td_Build.Param> m_ListTdBuild = new List<Td_Build.Param>();
    /// <summary>
    /// 所有建筑表格数据
    /// </summary>
    private Dictionary<BuildType, List<Td_Build.Param>> m_DicBuildTable = new Dictionary<BuildType, List<Td_Build.Param>>();

    /// <summary>
    /// Holds the total of buildAttributeValue per attribute type across all buildings at their
    /// current level. UpdateBuildAttribute rebuilds it from scratch.
    /// </summary>
    private Dictionary<BuildAttributeType, float> m_DicBuildAttribute = new Dictionary<BuildAttributeType, float>();

    /// <summary>
    /// 仅农田建筑表格数据
    /// </summary>
    private Dictionary<BuildType, List<Td_Build.Param>> m_DicBuildFieldTable = new Dictionary<BuildType, List<Td_Build.Param>>();

    /// <summary>
    /// Holds a flat list of the FarmLand rows only. GetBuildFidldShowUnLockType sorts it in place
    /// each time it is called.
    /// </summary>
    private List<Td_Build.Param> m_ListFields = new List<Td_Build.Param>();

    /// <summary>
    /// 建筑奖励表格数据
    /// </summary>
    private Dictionary<BuildType, List<Td_RewardBox.Param>> m_DicRewardBox = new Dictionary<BuildType, List<Td_RewardBox.Param>>();

    /// <summary>
    /// Cached by UpdateBuildAttribute. It stays null while m_DicBuild is empty or every building is
    /// FarmLand.
    /// </summary>
    public BuildBase m_NextCanLevelUpBuild; // 下一个升级的建筑

    /// <summary>
    /// Maps the four animal building types to their sprite resource paths. Other types have no
    /// entry.
    /// </summary>
    public Dictionary<BuildType, string> m_DicBuildAnimalPic = new Dictionary<BuildType, string>()
    {
        {BuildType.Chicken,"Sprite/Animals/chicken" },
        {BuildType.Shed,"Sprite/Animals/cow" },
        {BuildType.Pig,"Sprite/Animals/pig" },
        {BuildType.Horse,"Sprite/Animals/horse" },
    };

    /// <summary>
    /// Screen position where the current touch began, compared on release to tell a tap from a
    /// drag.
    /// </summary>
    private Vector3 mousePos;
    /// <summary>
    /// Guide step currently shown; 0 means none. InitGuide sets it and DoGuide resets it.
    /// </summary>
    private int guideIndex = 0;

    /// <summary>
    /// 初始化
    /// </summary>
    public void Init()
    {
        // A second call is a no-op once buildings exist, so the event is not subscribed twice and
        // components are not added twice.
        if (m_DicBuild.Count > 0)
        {
            return;
        }

        // The tables must be loaded first, because GetBuildLevel below indexes m_DicBuildTable.
        InitTable();
        InitBuildTypeRewardTable();

        // Unsubscribed in OnDestroy. Each coin change re-evaluates the level-up notices.
        Singleton.Instance.m_EventMgr.AddEvent(EventName.UpdateCoin, UpdateCoinCallBack);

        foreach (var item in m_DicBuildTable)
        {
            BuildBase buildBase = null;
            int buildLevel = GetBuildLevel(item.Key);
            // A row's position in its type's list is treated as its level. For example, level 2
            // reads the third row loaded for that type.
            Td_Build.Param buildTable = item.Value[buildLevel];
            switch (item.Key)
            {
                case BuildType.Car:
                    // The component is added to the child of the scene manager's transform found
                    // by the row's buildPos name, so each table row's buildPos must match a scene
                    // object.
                    buildBase = Gutil.FindChirdInParent(buildTable.buildPos, Singleton.Instance.m_GameMgr.m_SceneMgr.transform).AddComponent<BuildCar>();
                    break;
                case BuildType.House:
                    buildBase = Gutil.FindChirdInParent(buildTable.buildPos, Singleton.Instance.m_GameMgr.m_SceneMgr.transform).AddComponent<BuildHouse>();
                    break;
                case BuildType.Windmill:
                    buildBase = Gutil.FindChirdInParent(buildTable.buildPos, Singleton.Instance.m_GameMgr.m_SceneMgr.transform).AddComponent<BuildWindmill>();
                    break;
                case BuildType.Pets:
                    buildBase = Gutil.FindChirdInParent(buildTable.buildPos, Singleton.Instance.m_GameMgr.m_SceneMgr.transform).AddComponent<BuildPets>();
                    break;
                case BuildType.Shed:
                    buildBase = Gutil.FindChirdInParent(buildTable.buildPos, Singleton.Instance.m_GameMgr.m_SceneMgr.transform).AddComponent<BuildShed>();
                    break;
                case BuildType.Chicken:
                    buildBase = Gutil.FindChirdInParent(buildTable.buildPos, Singleton.Instance.m_GameMgr.m_SceneMgr.transform).AddComponent<BuildChicken>();
                    break;
                case BuildType.Pig:
                    buildBase = Gutil.FindChirdInParent(buildTable.buildPos, Singleton.Instance.m_GameMgr.m_SceneMgr.transform).AddComponent<BuildPig>();
                    break;
                case BuildType.Tractor:
                    buildBase = Gutil.FindChirdInParent(buildTable.buildPos, Singleton.Instance.m_GameMgr.m_SceneMgr.transform).AddComponent<BuildTractor>();
                    break;
                case BuildType.Horse:
                    buildBase = Gutil.FindChirdInParent(buildTable.buildPos, Singleton.Instance.m_GameMgr.m_SceneMgr.transform).AddComponent<BuildHorse>();
                    break;

                // All six field plots share one BuildFields component class. They are told apart
                // only by the m_BuildType assigned below.
                case BuildType.Fields01:
                case BuildType.Fields02:
                case BuildType.Fields03:
                case BuildType.Fields04:
                case BuildType.Fields05:
                case BuildType.Fields06:
                    buildBase = Gutil.FindChirdInParent(buildTable.buildPos, Singleton.Instance.m_GameMgr.m_SceneMgr.transform).AddComponent<BuildFields>();
                    break;
                default:
                    break;
            }
            // m_BuildType is assigned before Init so that the building's own Init can already read
            // its type.
            buildBase.m_BuildType = item.Key;
            buildBase.Init();
            m_DicBuild.Add(item.Key, buildBase);
        }

        // Computes the attribute totals and the cheapest upgrade only after every building has
        // been registered.
        UpdateBuildAttribute();
    }

    private void OnDestroy()
    {
        Singleton.Instance.m_EventMgr.RemoveEvent(EventName.UpdateCoin, UpdateCoinCallBack);
    }

    /// <summary>
    /// 初始化建筑表格
    /// </summary>
    private void InitTable()
    {
        // Also called lazily from GetBuildAttribute, so this guard stops the rows from being
        // appended twice.
        if (m_DicBuildTable.Count > 0)
        {
            return;
        }

        m_ListTdBuild = TableMgr.Instance.GetBuildList();
        for (int i = 0; i < m_ListTdBuild.Count; i++)
        {
            // Stores buildType as an int in the table. Rows of one type are appended in table
            // order, which becomes their level order.
            BuildType buildType = (BuildType)m_ListTdBuild[i].buildType;
            if (m_DicBuildTable.ContainsKey(buildType))
            {
                m_DicBuildTable[buildType].Add(m_ListTdBuild[i]);
            }
            else
            {
                List<Td_Build.Param> list = new List<Td_Build.Param>();
                list.Add(m_ListTdBuild[i]);
                m_DicBuildTable.Add(buildType, list);
            }

            // FarmLand rows go into both the general dictionary and the field-only collections.
            if (m_ListTdBuild[i].buildAttributeType == (int)BuildAttributeType.FarmLand)//农田单独存一个字典
            {
                m_ListFields.Add(m_ListTdBuild[i]);
                //农田单独存一个字典
                if (m_DicBuildFieldTable.ContainsKey(buildType))
                {
                    m_DicBuildFieldTable[buildType].Add(m_ListTdBuild[i]);
                }
                else
                {
                    List<Td_Build.Param> list = new List<Td_Build.Param>();
                    list.Add(m_ListTdBuild[i]);
                    m_DicBuildFieldTable.Add(buildType, list);
                }
            }
        }
    }

    public void OnUpdate()
    {
        // Buildings are ticked every frame, even when the touch is over UI.
        foreach (var item in m_DicBuild)
        {
            item.Value.OnUpdate();
        }

        // A touch over UI never reaches the scene raycast below.
        if (Gutil.IsTouchedUI())
        {
            return;
        }

        if (Input.touchCount > 0)
        {
            if (Input.GetTouch(0).phase == TouchPhase.Began)
            {
                mousePos = Input.GetTouch(0).position;
            }

            // Tap test: a touch that begins at (100,200) and ends at (110,212) moved about 15.6
            // pixels, which is within 20, so it counts as a tap. Longer moves are treated as drags
            // and ignored.
            if (Input.GetTouch(0).phase == TouchPhase.Ended)
            {
                Vector3 move = new Vector3(Input.GetTouch(0).position.x, Input.GetTouch(0).position.y, 0) - mousePos;
                if (move.magnitude <= 20)
                {
                    Ray ray = Singleton.Instance.m_GameMgr.m_Camera.ScreenPointToRay(Input.GetTouch(0).position);
                    RaycastHit touchHit;
                    if (Physics.Raycast(ray, out touchHit))
                    {
                        Debug.Log(touchHit.transform.tag);
                        if (touchHit.transform.CompareTag("Build"))
                        {
                            // Tapping any building closes the guide when it is at one of the steps
                            // DoGuide handles.
                            DoGuide();

                            // The info panel is opened from the nearest BuildBase in the hit
                            // collider's parent chain, so colliders may sit on child objects.
                            BuildBase TouchBtn = touchHit.transform.GetComponentInParent<BuildBase>();
                            TouchBtn.ShowInfo();
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// 获取建筑表格
    /// </summary>
    public Td_Build.Param GetBuildTable(BuildType buildType, int level = -1)
    {
        // A level of -1 means the building's current saved level.
        if (level == -1)
        {
            level = GetBuildLevel(buildType);
        }
        // An explicit level is not clamped here. Callers pass at most one past the current level,
        // and only when IsMax is false.
        return m_DicBuildTable[buildType][level];
    }

    /// <summary>
    /// 获取建筑等级
    /// </summary>
    public int GetBuildLevel(BuildType buildType)
    {
        // The stored level is clamped to the highest row. For example, a saved 7 with 5 rows
        // returns 4.
        var level = PlayerPrefs.GetInt("BuildType" + buildType, 0);
        if (level > m_DicBuildTable[buildType].Count - 1)
        {
            level = m_DicBuildTable[buildType].Count - 1;
        }
        return level;
    }

    /// <summary>
    /// 记录建筑等级
    /// </summary>
    public void SetBuildLevel(BuildType buildType, int buildLevel)
    {
        // Stored without clamping. GetBuildLevel clamps it when it is read.
        PlayerPrefs.SetInt("BuildType" + buildType, buildLevel);
    }

    /// <summary>
    /// 所有建筑奖励表格数据 初始化
    /// </summary>
    private void InitBuildTypeRewardTable()
    {
        if (m_DicRewardBox.Count > 0) return;

        var listRewardBox = TableMgr.Instance.GetRewardBoxList();
        for (int i = 0; i < listRewardBox.Count; i++)
        {
            // These rows are skipped; the switch then maps the remaining Type labels to Chicken,
            // Pig, Shed and Horse.
            if (listRewardBox[i].Type == "宝箱")
            {
                continue;
            }

            BuildType buildType = BuildType.None;
            switch (listRewardBox[i].Type)
            {
                case "鸡圈":
                    buildType = BuildType.Chicken;
                    break;
                case "猪圈":
                    buildType = BuildType.Pig;
                    break;
                case "牛棚":
                    buildType = BuildType.Shed;
                    break;
                case "马厩":
                    buildType = BuildType.Horse;
                    break;
            }

            // A row whose label matches no case is grouped under BuildType.None.
            if (m_DicRewardBox.ContainsKey(buildType))
            {
                m_DicRewardBox[buildType].Add(listRewardBox[i]);
            }
            else
            {
                List<Td_RewardBox.Param> list = new List<Td_RewardBox.Param>();
                list.Add(listRewardBox[i]);
                m_DicRewardBox.Add(buildType, list);
            }

        }
    }

    #region  建筑领取奖励时间 
    /// <summary>
    /// 建筑领取奖励的次数
    /// </summary>
    public int GetBuildTimes(BuildType buildType)
    {
        // The count is used as an index into the type's reward rows by GetBuildNeedTime.
        return PlayerPrefs.GetInt("BuildTimes" + buildType, 0);
    }

    /// <summary>
    /// 建筑领取奖励的次数
    /// </summary>
    public void SetBuildTimes(BuildType buildType)
    {
        int buildTimes = GetBuildTimes(buildType);
        buildTimes++;
        // Wraps the count back to the first reward row. For example, with 3 rows a count of 2
        // becomes 3, which resets to 0, so the rewards cycle.
        if (buildTimes >= m_DicRewardBox[buildType].Count)
        {
            buildTimes = 0;
        }
        PlayerPrefs.SetInt("BuildTimes" + buildType, buildTimes);
    }

    /// <summary>
    /// 建筑连续收益开始的时间
    /// </summary>
    public long GetBuildBeginTime(BuildType buildType)
    {
        // Stored as a string because PlayerPrefs has no long setter.
        var str = PlayerPrefs.GetString("BuildBeginTime" + buildType, "0");

        // Reading has a side effect: on the first read the timer is started and the current time
        // is stored.
        if (str == "0")//一次都没领取过
        {
            SetBuildBeginTime(buildType);//第一次设置开始时间
            return TimeUtil.GetNowTimeSecontFrom1970();
        }

        return long.Parse(str);
    }

    /// <summary>
    /// 建筑连续收益开始的时间
    /// </summary>
    public void SetBuildBeginTime(BuildType buildType)
    {
        long nowTime = TimeUtil.GetNowTimeSecontFrom1970();
        PlayerPrefs.SetString("BuildBeginTime" + buildType, nowTime.ToString());
    }

    /// <summary>
    /// 建筑领取奖励需要的时间
    /// </summary>
    public float GetBuildNeedTime(BuildType buildType)
    {
        int times = GetBuildTimes(buildType);
        // NeedTime is multiplied by 60. For example, NeedTime 5 gives 300, which IsBuildTimeEnd
        // compares with the difference of two GetNowTimeSecontFrom1970 readings.
        return m_DicRewardBox[buildType][times].NeedTime * 60f;
    }

    /// <summary>
    /// 建筑领取奖励时间是否结束
    /// </summary>
    public bool IsBuildTimeEnd(BuildType buildType)
    {
        // Building types with no reward rows never report ready.
        if (!m_DicRewardBox.ContainsKey(buildType)) return false;

        long buildBeginTime = GetBuildBeginTime(buildType);
        long nowTime = TimeUtil.GetNowTimeSecontFrom1970();
        float needTime = GetBuildNeedTime(buildType);
        // For example, with a start of 1000, now 1400 and a need of 300, the difference of 400 is
        // at least 300, so the result is true.
        if (nowTime - buildBeginTime >= needTime)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// 刷新是否有建筑能领取
    /// </summary>
    public void RefreshHaveBuildCanCollect()
    {
        bool isHaveBuildCanCollect = false;
        foreach (var item in m_DicRewardBox.Keys)
        {
            // Only buildings whose current level gives an attribute value above 0 count. Note that
            // IsBuildTimeEnd may start a timer that has never been read.
            if (GetBuildTable(item).buildAttributeValue > 0 && IsBuildTimeEnd(item))
            {
                isHaveBuildCanCollect = true;
            }
        }
        // Listeners always receive a bool, false when no building is ready.
        Singleton.Instance.m_EventMgr.DisEvent(EventName.CoinUp, isHaveBuildCanCollect);
    }
    #endregion

    /// <summary>
    /// 扩建场地时，农田自动扩建的下一块
    /// </summary>
    public BuildType GetBuildFidldShowUnLockType()
    {
        // Sorting puts fields in ascending unlockLevel, so the loop returns the nearest locked
        // field.
        m_ListFields.Sort(SortFieldUnLockLevel);//升序

        for (int i = 0; i < m_ListFields.Count; i++)
        {
            // For example, with unlock levels 1, 3 and 5 and a current action level of 3, the
            // field with 5 is returned. BuildType.None is returned once all fields are reached.
            if (Singleton.Instance.m_GameDataMgr.m_CurActionLevel < m_ListFields[i].unlockLevel)
            {
                return (BuildType)m_ListFields[i].buildType;
            }
        }
        return BuildType.None;
    }

    /// <summary>
    /// 排序
    /// </summary>
    public int SortFieldUnLockLevel(Td_Build.Param td1, Td_Build.Param td2)
    {
        // A null on either side compares as equal, so it stays in no defined place.
        if (td1 == null || td2 == null)
        {
            return 0;
        }

        if (td1.unlockLevel > td2.unlockLevel)
        {
            return 1;
        }
        else if (td1.unlockLevel < td2.unlockLevel)
        {
            return -1;
        }
        else
        {
            return 0;
        }
    }

    /// <summary>
    /// 获取建筑动物的数量
    /// </summary>
    public int GetBuildAnimalsCount(BuildType buildType)
    {
        // Returns animalNum from the current level's row for animal buildings, and -1 for every
        // other type.
        if (buildType == BuildType.Shed || buildType == BuildType.Chicken || buildType == BuildType.Pig || buildType == BuildType.Horse)//带动物的建筑类型
        {
            return GetBuildTable(buildType).animalNum;
        }
        return -1;
    }

    /// <summary>
    /// 获取建筑属性  弹窗显示的建筑属性
    /// </summary>
    public string GetBuildAttributeInfo(Td_Build.Param tdBuild, UnityEngine.UI.Text lab)
    {
        switch ((BuildAttributeType)(tdBuild.buildAttributeType))
        {
            case BuildAttributeType.MoveSpeed:
                // The label component is passed with the text id to the language lookup. The
                // attribute types not listed return an empty string.
                return (string.Format(Singleton.Instance.m_GameLanguage.GetInfo(10031, lab)));
            case BuildAttributeType.CoinAdd:
                return (string.Format(Singleton.Instance.m_GameLanguage.GetInfo(10032, lab)));
            case BuildAttributeType.BoxOffline:
                return (string.Format(Singleton.Instance.m_GameLanguage.GetInfo(10030, lab)));
        }
        return string.Empty;
    }

    /// <summary>
    /// 获取建筑属性
    /// </summary>
    public string GetBuildAttribute(Td_Build.Param tdBuild)
    {
        switch ((BuildAttributeType)(tdBuild.buildAttributeType))
        {
            case BuildAttributeType.MoveSpeed:
                // Level 0 shows nothing. MoveSpeed is shown as a percentage, so 0.15 becomes
                // "+15%", while the other two types show a rounded whole number.
                return tdBuild.buildLevel == 0 ? string.Empty : "+" + (tdBuild.buildAttributeValue * 100).ToString("f0") + "%";
            case BuildAttributeType.CoinAdd:
                return tdBuild.buildLevel == 0 ? string.Empty : "+" + tdBuild.buildAttributeValue.ToString("f0");
            case BuildAttributeType.BoxOffline:
                return tdBuild.buildLevel == 0 ? string.Empty : "+" + tdBuild.buildAttributeValue.ToString("f0");
        }
        return string.Empty;
    }

    public void UpdateBuildAttribute()
    {
        // Rebuilt rather than adjusted, so it must be called again after any level change for the
        // totals to follow.
        m_DicBuildAttribute.Clear();
        foreach (var item in m_DicBuildTable)
        {
            Td_Build.Param tdBuild = GetBuildTable(item.Key);
            BuildAttributeType buildAttributeType = (BuildAttributeType)tdBuild.buildAttributeType;
            if (m_DicBuildAttribute.ContainsKey(buildAttributeType))
            {
                // Buildings sharing an attribute add up. For example, two CoinAdd buildings with
                // 10 and 5 give 15.
                m_DicBuildAttribute[buildAttributeType] += tdBuild.buildAttributeValue;
            }
            else
            {
                m_DicBuildAttribute.Add(buildAttributeType, tdBuild.buildAttributeValue);
            }
        }
        m_NextCanLevelUpBuild = GetNextCanLevelUpBuild();
    }

    /// <summary>
    /// 获取指定建筑属性
    /// </summary>
    public float GetBuildAttribute(BuildAttributeType attributeType)
    {
        // Lets callers query attributes before Init has run, by loading the tables and totalling
        // on demand.
        if (m_DicBuildAttribute.Count <= 0)
        {
            InitTable();
            UpdateBuildAttribute();
        }

        if (m_DicBuildAttribute.ContainsKey(attributeType))
        {
            return m_DicBuildAttribute[attributeType];
        }
        return 0;
    }

    /// <summary>
    /// 建筑是否已经满级
    /// </summary>
    public bool IsMax(BuildType buildType)
    {
        // True once the saved level reaches the last row. A saved level past the end also counts,
        // because GetBuildLevel clamps it.
        return GetBuildLevel(buildType) >= m_DicBuildTable[buildType].Count - 1;
    }

    public BuildBase GetBuildBase(BuildType buildType)
    {
        if (m_DicBuild.ContainsKey(buildType))
        {
            return m_DicBuild[buildType];
        }
        return null;
    }

    private void UpdateCoinCallBack(int id, object param)
    {
        RefreshBuildCanLevelUp();
    }

    /// <summary>
    /// 刷新所有建筑是否可升级
    /// </summary>
    public void RefreshBuildCanLevelUp()
    {
        bool isHaveBuildCanLevelUp = false;
        foreach (var item in m_DicBuild.Values)
        {
            // The notice check runs for every building, FarmLand included, because it is evaluated
            // before the FarmLand test. Only non-FarmLand buildings can set the flag.
            if (item.InitBuildLevelUpNotice(false) &&
                item.m_BuildTd.buildAttributeType != ((int)BuildAttributeType.FarmLand))//农田建筑则不作提醒，单独处理
            {
                isHaveBuildCanLevelUp = true;
            }
        }
        Singleton.Instance.m_EventMgr.DisEvent(EventName.BuildUp, isHaveBuildCanLevelUp);
    }

    /// <summary>
    /// 计算下一个最便宜的可升级的建筑
    /// </summary>
    public BuildBase GetNextCanLevelUpBuild()
    {
        // Starting bound for the minimum. Only costs below it can be chosen.
        int min = 1000000000;
        BuildBase mCanLevelUpBuild = null;
        foreach (var item in m_DicBuild.Values)
        {
            Td_Build.Param tdBuild = null;
            // A maxed building is compared by its current row's cost, so it stays a candidate.
            if (IsMax(item.m_BuildType))
            {
                tdBuild = GetBuildTable(item.m_BuildType);
            }
            else
            {
                // Uses the building's own m_BuildLevel rather than the saved level.
                tdBuild = GetBuildTable(item.m_BuildType, item.m_BuildLevel + 1);
            }

            if (tdBuild.buildAttributeType == ((int)BuildAttributeType.FarmLand))//农田建筑则不作提醒，单独处理
            {
                continue;
            }

            if (tdBuild.Cost < min)
            {
                // The minimum is kept as an int. For example, a cost of 250.7 is stored as 250 for
                // later comparisons.
                min = (int)tdBuild.Cost;
                mCanLevelUpBuild = item;
            }
        }
        return mCanLevelUpBuild;
    }

    /// <summary>
    /// 下一个能升级的建筑的价格
    /// </summary>
    public float NextCanLevelUpBuildCoin()
    {
        // Depends on m_NextCanLevelUpBuild having been set by UpdateBuildAttribute.
        if (IsMax(m_NextCanLevelUpBuild.m_BuildType))
        {
            return GetBuildTable(m_NextCanLevelUpBuild.m_BuildType).Cost;
        }
        else
        {
            return GetBuildTable(m_NextCanLevelUpBuild.m_BuildType, m_NextCanLevelUpBuild.m_BuildLevel + 1).Cost;
        }
    }

    /// <summary>
    /// 根据行动区域的数量改变建筑的位置。
    /// 当场地X过宽，位置左移
    /// 当场地Y超出上下默认区域，位置前后移
    /// </summary>
    public void RefreshBuildPos(int width, int height)
    {
        // Width past 8 and height past 13 shift by half the excess. For example, width 12 moves
        // Shed and Horse 2 units in -x, and height 15 moves them 1 unit in +z.
        m_DicBuild[BuildType.Shed].transform.localPosition = m_DicBuild[BuildType.Shed].m_BuildInitialPos - ((width > 8) ? new Vector3((width - 8) / 2f, 0, 0) : Vector3.zero)
            + ((height > 13) ? new Vector3(0, 0, (height - 13) / 2f) : Vector3.zero);
        m_DicBuild[BuildType.Horse].transform.localPosition = m_DicBuild[BuildType.Horse].m_BuildInitialPos - ((width > 8) ? new Vector3((width - 8) / 2f, 0, 0) : Vector3.zero)
            + ((height > 13) ? new Vector3(0, 0, (height - 13) / 2f) : Vector3.zero);

        // Pets and Tractor shift the other way on x, +2 in the width-12 example, and also +z.
        m_DicBuild[BuildType.Pets].transform.localPosition = m_DicBuild[BuildType.Pets].m_BuildInitialPos + ((width > 8) ? new Vector3((width - 8) / 2f, 0, 0) : Vector3.zero)
            + ((height > 13) ? new Vector3(0, 0, (height - 13) / 2f) : Vector3.zero);
        m_DicBuild[BuildType.Tractor].transform.localPosition = m_DicBuild[BuildType.Tractor].m_BuildInitialPos + ((width > 8) ? new Vector3((width - 8) / 2f, 0, 0) : Vector3.zero)
            + ((height > 13) ? new Vector3(0, 0, (height - 13) / 2f) : Vector3.zero);

        //上下扩建
        if (height > 13)
        {
            // Vertical growth pushes Car, House and Windmill toward +z and Pig and Chicken toward
            // -z, each by half the excess. Field buildings are not moved here.
            m_DicBuild[BuildType.Car].transform.localPosition = m_DicBuild[BuildType.Car].m_BuildInitialPos + new Vector3(0, 0, (height - 13) / 2f);
            m_DicBuild[BuildType.House].transform.localPosition = m_DicBuild[BuildType.House].m_BuildInitialPos + new Vector3(0, 0, (height - 13) / 2f);
            m_DicBuild[BuildType.Windmill].transform.localPosition = m_DicBuild[BuildType.Windmill].m_BuildInitialPos + new Vector3(0, 0, (height - 13) / 2f);

            m_DicBuild[BuildType.Pig].transform.localPosition = m_DicBuild[BuildType.Pig].m_BuildInitialPos - new Vector3(0, 0, (height - 13) / 2f);
            m_DicBuild[BuildType.Chicken].transform.localPosition = m_DicBuild[BuildType.Chicken].m_BuildInitialPos - new Vector3(0, 0, (height - 13) / 2f);
        }
        else
        {
            // Without vertical growth these return to their initial positions, so shrinking undoes
            // earlier moves.
            m_DicBuild[BuildType.Car].transform.localPosition = m_DicBuild[BuildType.Car].m_BuildInitialPos;
            m_DicBuild[BuildType.House].transform.localPosition = m_DicBuild[BuildType.House].m_BuildInitialPos;
            m_DicBuild[BuildType.Windmill].transform.localPosition = m_DicBuild[BuildType.Windmill].m_BuildInitialPos;

            m_DicBuild[BuildType.Pig].transform.localPosition = m_DicBuild[BuildType.Pig].m_BuildInitialPos;
            m_DicBuild[BuildType.Chicken].transform.localPosition = m_DicBuild[BuildType.Chicken].m_BuildInitialPos;
        }
    }

    /// <summary>
    /// 引导步骤
    /// 1 介绍当前需要引导的建筑 在这个建筑周围绘制一个圆，并出现文字介绍
    /// 2 绘制一个圆形框，并添加一只箭头 让箭头循环移动。引导点击这个建筑
    /// 3 箭头移动到金额的位置 让箭头循环移动。引导点击免费加速按钮
    /// 4 箭头移动到收取和升级按钮，箭头循环移动。引导点击升级按钮
    /// </summary>
    public void InitGuide(int index, GameObject targent = null, GameObject btn_Upgrade = null)
    {
        // Each guide index is shown at most once, because the PlayerPrefs flag is set before the
        // view is opened.
        if (PlayerPrefs.GetInt("BuildGuide" + index, 0) == 0)
        {
            guideIndex = index;
            PlayerPrefs.SetInt("BuildGuide" + index, 1);

            Singleton.Instance.m_UIMgr.Show(ViewName.Guide, new GuideView(index, targent, btn_Upgrade));

            if (index == 2)
            {
                // ShowLevelUpNotice is called by name string 0.1 seconds later, so renaming that
                // method silently stops the call.
                Invoke("ShowLevelUpNotice", 0.1f);
            }
        }
    }

    private void ShowLevelUpNotice()
    {
        foreach (var item in m_DicBuild.Values)
        {
            // Asks every building, FarmLand included, to show its level-up notice.
            item.ShowLevelUpNotice();
        }
    }

    /// <summary>
    /// 引导中，当建筑面板弹出，点击金币升级的那一刻，执行该逻辑
    /// </summary>
    public void DoGuide()
    {
        // Steps 1 and 3 are not in this list, so a building tap leaves those guide views open.
        if (guideIndex == 2
            || guideIndex == 4
            || guideIndex == 5
            || guideIndex == 6
            || guideIndex == 7
            || guideIndex == 8
            || guideIndex == 9)
        {
            Singleton.Instance.m_UIMgr.CloseView(ViewName.Guide);
            guideIndex = 0;
        }
    }

    public float GetLetterCoin()
    {
        // Recomputed here instead of reading m_NextCanLevelUpBuild.
        var nextLevelUpBuild = GetNextCanLevelUpBuild();//计算下一个升级的建筑
        if (IsMax(nextLevelUpBuild.m_BuildType))//可升级建筑到最大
        {
            // Returns 1.5 times the cheapest upgrade cost. For example, a cost of 200 gives 300.
            return GetBuildTable(nextLevelUpBuild.m_BuildType).Cost * 1.5f;
        }
        return GetBuildTable(nextLevelUpBuild.m_BuildType, nextLevelUpBuild.m_BuildLevel + 1).Cost * 1.5f;
    }

    public void RefreshBuild(BuildType buildType)
    {
        if (m_DicBuild.ContainsKey(buildType))
        {
            // Re-runs that building's Init. Types without a live component are ignored.
            m_DicBuild[buildType].Init();
        }
    }
}
