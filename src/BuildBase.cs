/*
 * Drives one farm building in the scene. Init reads the building's level and table rows from the
 * build manager. It then spawns the model under the "Pos" child, a level-up notice and a fields
 * bubble HUD, and decides which prompt shows. ShowInfo sends a tap to a plant view, an upgrade
 * view or a coin collection, depending on the row's attribute type and the collect timer. LevelUp
 * saves the new level and rebuilds the notice, while LevelUpEffect swaps the model separately.
 * Init must run first, since every other method reads the rows or objects it sets.
 */
using UnityEngine;

public class BuildBase : MonoBehaviour
{
    public BuildType m_BuildType;
    public int m_BuildLevel;//建筑等级

    public BuildCollectTime m_BuildCollectTime;//收集时间控制
    public Vector3 m_BuildInitialPos = new Vector3();//初始位置

    private GameObject m_Pos;//模型初始位置
    private GameObject m_Build;//模型
    private GameObject m_LevelUpNotice;//升级提示

    /// <summary>
    /// Row for the current level; re-read in Init and LevelUp.
    /// </summary>
    public Td_Build.Param m_BuildTd;
    /// <summary>
    /// Row for the next level; it is only assigned below max level, so it can stay null or hold an
    /// older row, which is why IsCanLevelUp null-checks it.
    /// </summary>
    public Td_Build.Param m_BuildTdNext;

    /// <summary>
    /// Bubble over plant buildings that shows either an ad prompt or an unlock level.
    /// </summary>
    private BuildFieldsBubbleHud m_FieldsHud;

    public virtual void Init()
    {
        m_BuildLevel = Singleton.Instance.m_GameMgr.m_BuildMgr.GetBuildLevel(m_BuildType);
        m_Pos = Gutil.FindChirdInParent("Pos", transform);
        m_BuildInitialPos = transform.localPosition;

        m_BuildTd = Singleton.Instance.m_GameMgr.m_BuildMgr.GetBuildTable(m_BuildType);

        // At max level no next row exists to read; otherwise, for example, level 2 fetches the
        // level 3 row.
        if(!Singleton.Instance.m_GameMgr.m_BuildMgr.IsMax(m_BuildType))
        {
            m_BuildTdNext = Singleton.Instance.m_GameMgr.m_BuildMgr.GetBuildTable(m_BuildType, m_BuildLevel + 1);
        }
       
        // The model goes under the Pos child, while the notice below is parented to the building
        // itself.
        m_Build = Gutil.InstanceGameObject(m_BuildTd.buildPath, m_Pos);
        m_LevelUpNotice = Gutil.InstanceGameObject(m_BuildTd.buildingarray, gameObject);
        m_LevelUpNotice.SetActive(false);

        // The HUD sits at a fixed local offset and starts hidden; only InitBuildLevelUpNotice
        // turns it on, and only for plant buildings.
        m_FieldsHud = Gutil.InstanceGameObject("Game/Hud/BuildFieldsBubbleHud", gameObject).AddComponent<BuildFieldsBubbleHud>();
        m_FieldsHud.transform.localPosition = new Vector3(0.31f, 0.8f,-0.5f);
        m_FieldsHud.gameObject.SetActive(false);

        // Must run last because it reads m_LevelUpNotice, m_FieldsHud and m_BuildTdNext set above.
        InitBuildLevelUpNotice();
    }


    /// <summary>
    /// 显示界面，升级界面
    /// </summary>
    public virtual void ShowInfo()
    {
        // Taps do nothing outside farm mode.
        if(!Singleton.Instance.m_GameMgr.m_IsFarmModel)
        {
            return;
        }
        //说明是种菜建筑
        if (m_BuildTd.buildAttributeType == (int)BuildAttribute.Plant)
        {
            // Once the unlock level is reached, the PlantPumpkin view opens only if a "Plant" ad
            // is available or the building is already level 1 or higher; otherwise the tap is
            // ignored.
            if (Singleton.Instance.m_GameDataMgr.m_CurActionLevel >= m_BuildTd.unlockLevel)//广告解锁
            {
                //如果是max 或者可以看广告获取金币UI
                if (Singleton.Instance.m_GSdk.AdAvailable("Plant") || m_BuildLevel >= 1)
                {
                    Singleton.Instance.m_UIMgr.Show(ViewName.PlantPumpkin, new PlantPumpkinView(this));
                }
            }
            else if (Singleton.Instance.m_GameDataMgr.m_CurActionLevel < m_BuildTd.unlockLevel && m_BuildType == Singleton.Instance.m_GameMgr.m_BuildMgr.GetBuildFidldShowUnLockType())//等级解锁
            {
                // Below the unlock level, only the building type the manager picks for the unlock
                // display opens the view; other locked fields ignore the tap.
                Singleton.Instance.m_UIMgr.Show(ViewName.PlantPumpkin, new PlantPumpkinView(this));
            }
            else
            { }
        }
        else
        {
            //优先判断时间是否结束
            if(m_BuildCollectTime != null && Singleton.Instance.m_GameMgr.m_BuildMgr.IsBuildTimeEnd(m_BuildType))
            {
                // A finished collect timer takes priority, so the tap collects coins instead of
                // opening the upgrade view.
                m_BuildCollectTime.Collet();
            }
            else
            {
                Td_Build.Param pMax = Singleton.Instance.m_GameMgr.m_BuildMgr.GetBuildTable(m_BuildType, -1);
                // The upgrade view opens in every other case, including at max level.
                Singleton.Instance.m_UIMgr.Show(ViewName.Upgrade, new UpgradeView(this));
            }
           

        }

    }
    public virtual void OnUpdate()
    {

    }

    /// <summary>
    /// 获得建筑类型
    /// </summary>
    /// <returns></returns>
    public virtual BuildType GetBuildType()
    {
        // The other members here key on the m_BuildType field, not on this method.
        return BuildType.None;
    }
    /// <summary>
    /// 建筑等级提升
    /// </summary>
    public virtual void LevelUp()
    {
        // The manager is updated before the current row is re-read with the one-argument lookup.
        m_BuildLevel++;
        Singleton.Instance.m_GameMgr.m_BuildMgr.SetBuildLevel(m_BuildType, m_BuildLevel);

        m_BuildTd = Singleton.Instance.m_GameMgr.m_BuildMgr.GetBuildTable(m_BuildType);
        if (!Singleton.Instance.m_GameMgr.m_BuildMgr.IsMax(m_BuildType))
        {
            m_BuildTdNext = Singleton.Instance.m_GameMgr.m_BuildMgr.GetBuildTable(m_BuildType, m_BuildLevel + 1);
        }
        
        if(m_LevelUpNotice != null)
        {
            // The old notice is replaced because the new row supplies its own buildingarray path.
            Destroy(m_LevelUpNotice);
        }
       
        m_LevelUpNotice = Gutil.InstanceGameObject(m_BuildTd.buildingarray, gameObject);
        // Passing true replays the appear animation and sound even when the notice is already
        // active.
        InitBuildLevelUpNotice(true);

        Singleton.Instance.m_GameMgr.m_BuildMgr.UpdateBuildAttribute();
    }
    /// <summary>
    /// LevelUp never touches m_Build, so this is what swaps in the new level's model.
    /// </summary>
    public void LevelUpEffect()
    {
        if (m_Build != null)
        {
            Destroy(m_Build);
        }
            
        m_Build = Gutil.InstanceGameObject(m_BuildTd.buildPath, m_Pos);
        //根据建筑类型播放对应资源
        if (m_BuildTd.buildAttributeType != (int)BuildAttribute.Plant)
        {
            // At max level m_BuildTdNext is not refreshed, so the current row's effect plays;
            // below max, the next row's effect plays.
            if (Singleton.Instance.m_GameMgr.m_BuildMgr.IsMax(m_BuildType))
            {
                EffectMgr.Instance.ShowEffect(m_BuildTd.buildEffect, m_Pos, Vector3.zero);
            }
            else
            {
                EffectMgr.Instance.ShowEffect(m_BuildTdNext.buildEffect, m_Pos, Vector3.zero);
            }
        }
        else
        {
            // Plant buildings play a grow animation instead of an effect, but only if the new
            // model has an Animation component.
            if (m_Build.GetComponent<Animation>() != null)
            {
                m_Build.GetComponent<Animation>().Play("A_pumpkinsgrow");
            }
        }
    }


    /// <summary>
    /// 是否显示升级提示
    /// </summary>
    /// <returns></returns>
    public bool InitBuildLevelUpNotice(bool isLevelUp = false)
    {
        //初始状态显示等级提升图标，解锁状态不用
        if(IsCanLevelUp() && Singleton.Instance.m_GameMgr.m_IsFarmModel)
        {
            //说明时建造类型，而非解锁类型
            if (m_BuildTd.buildAttributeType != (int)BuildAttribute.Plant)
            {
                // The animation and "sign" sound play only when the notice goes from hidden to
                // shown, or when isLevelUp is set, so repeated calls don't replay them.
                if (!m_LevelUpNotice.activeSelf||isLevelUp)//是升级完成，或者刚出图片
                {
                    m_LevelUpNotice.SetActive(true);
                    m_LevelUpNotice.GetComponent<Animator>().Play("brand_01", 0, 0);
                    Singleton.Instance.m_MusicMgr.PlayerSound("sign");
                }
                m_LevelUpNotice.SetActive(true);
                // True for a non-plant building that can level up in farm mode; plant buildings in
                // farm mode fall through to false.
                return true;
            }
            else//农场特殊处理
            {
                //广告解锁
                if (Singleton.Instance.m_GameDataMgr.m_CurActionLevel >= m_BuildTd.unlockLevel)
                {
                    //如果可以看广告
                    if (Singleton.Instance.m_GSdk.AdAvailable("Plant"))
                    {
                        // With the unlock level reached but no ad available, the bubble is left in
                        // whatever state it had.
                        m_FieldsHud.gameObject.SetActive(true);
                        m_FieldsHud.Init(true);
                    }
                }
                else if(Singleton.Instance.m_GameDataMgr.m_CurActionLevel < m_BuildTd.unlockLevel && m_BuildType == Singleton.Instance.m_GameMgr.m_BuildMgr.GetBuildFidldShowUnLockType())
                {//等级解锁
                    m_FieldsHud.gameObject.SetActive(true);
                    // For example, an unlockLevel of 5 makes the bubble read "Lv.5".
                    m_FieldsHud.Init(false, m_BuildTd.unlockLevel);
                }
                else
                {
                    // Other locked fields show the bubble without calling Init, so its Ad and
                    // UnLockLevel children keep their last state.
                    m_FieldsHud.gameObject.SetActive(true);
                }
                
            }
        }
        else
        {
            //说明时建造类型，而非解锁类型
            if (m_BuildTd.buildAttributeType != (int)BuildAttribute.Plant)
            {
                // This branch runs when the building cannot level up or farm mode is off.
                m_LevelUpNotice.SetActive(false);
            }
            else//农场特殊处理
            {
                m_FieldsHud.gameObject.SetActive(false);
                m_LevelUpNotice.SetActive(false);
            }
            //显示cost不足状态
            if (IsCanLevelUp())
            {
                // This can still be true when farm mode is off, so the result tracks whether a
                // level-up is possible, not whether anything is shown.
                return true;
            }
        }
        return false;
    }
    /// <summary>
    /// 是否升级提示
    /// </summary>
    public void ShowLevelUpNotice()
    {
        if(m_BuildTd.buildAttributeType == (int)BuildAttribute.Plant)
        {
            return;
        }
        // Unlike InitBuildLevelUpNotice, this shows the notice without checking coins, max level
        // or farm mode.
        m_LevelUpNotice.GetComponent<Animator>().Play("brand_01", 0, 0);
        m_LevelUpNotice.SetActive(true);
    }

    private bool IsCanLevelUp()
    {
        //满级
        if (Singleton.Instance.m_GameMgr.m_BuildMgr.IsMax(m_BuildType))
        {
            // The max check comes first, so a stale m_BuildTdNext is never compared at max level.
            return false;
        }
        // A null next row counts as affordable; with 100 coins and a cost of 150 the result is
        // false.
        if (m_BuildTdNext != null)
        {
            //金币不够
            if(Singleton.Instance.m_GameDataMgr.m_Coin < m_BuildTdNext.Cost)
            {
                return false;
            }
        }
        return true;
    }


    /// <summary>
    /// 初始化收集时间组建
    /// </summary>
    public void RefreshCollectTime()
    {
        //0表示无金币收集
        if (m_BuildTd.buildAttributeValue <= 0)
        {
            // A zero or negative value means the building collects no coins, so no timer is
            // created.
            return;
        }
        if(m_BuildCollectTime == null)
        {
            // The timer is created once under the UI low layer and reused after that; subclasses
            // that call this from OnUpdate re-run Init on it every update.
            m_BuildCollectTime = Gutil.InstanceGameObject("UI/BuildCollectTime", Singleton.Instance.m_UIMgr.m_LowLayer.gameObject).AddComponent<BuildCollectTime>();
        }
        if (Singleton.Instance.m_GameMgr.m_IsFarmModel)
        {
            // The timer is visible only in farm mode.
            m_BuildCollectTime.gameObject.SetActive(true);
        }
        else
        {
            m_BuildCollectTime.gameObject.SetActive(false);
        }
        m_BuildCollectTime.Init(gameObject, m_BuildType);
    }
}
