/*
 * Runs the game flow. It holds the game state, whose setter resets the end flag or the round's
 * coins, and lazily creates the camera controller and scene manager. Update stores the frame delta
 * that other components read and does per-state work: Ready and Relife advance straight to Gaming
 * while counting a play, and Gaming ticks the player, build manager, rabbit and dog. It also
 * chooses the table action played next, computes coins per cut grass, and spawns pass screens and
 * coin-flight effects. Init must run before Update reaches Ready, because both use the build
 * manager it creates.
 */
using District;
using DG.Tweening;
using System;
using System.Collections.Generic;
using System.Resources;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using DigitalRubyShared;
using TMPro;

/// <summary>
/// 游戏数据类
/// </summary>
public class GameMgr : MonoBehaviour
{
    private GameState gameState = GameState.Begin;

    /// <summary>
    /// 游戏状态
    /// </summary>
    public GameState m_GameState
    {
        get { return gameState; }
        set
        {
            gameState = value;
            // These side effects run only when the state is set through the property; Update
            // switches on the field. Relife has no case here, so m_IsGameEnd keeps its value.
            switch (gameState)
            {
                case GameState.Begin:
                    m_IsGameEnd = false;
                    break;
                case GameState.Ready:
                    m_GameCoin = 0;
                    break;
                case GameState.Gaming:
                    m_IsGameEnd = false;
                    break;
                case GameState.Result:
                    m_IsGameEnd = true;
                    break;
            }
        }
    }

    /// <summary>
    /// 主摄像机
    /// </summary>
    public Camera m_Camera;

    /// <summary>
    /// 摄像机
    /// </summary>
    private CameraControl cameraControl;

    /// <summary>
    /// 摄像机
    /// </summary>
    public CameraControl m_CameraControl
    {
        get
        {
            // On first access this finds the object named "Main Camera" and adds a CameraControl
            // to it; m_Camera is filled only here.
            if (cameraControl == null)
            {
                m_Camera = GameObject.Find("Main Camera").GetComponent<Camera>();
                cameraControl = m_Camera.gameObject.AddComponent<CameraControl>();
            }
            return cameraControl;
        }
    }

    /// <summary>
    /// 场景管理
    /// </summary>
    private SceneMgr sceneMgr;

    /// <summary>
    /// 场景管理
    /// </summary>
    public SceneMgr m_SceneMgr
    {
        get
        {
            if (sceneMgr == null)
            {
                // On first access a new "SceneMgr" object is created rather than looked up.
                GameObject sceneNode = new GameObject("SceneMgr");
                sceneMgr = sceneNode.AddComponent<SceneMgr>();
            }
            return sceneMgr;
        }
    }

    /// <summary>
    /// 帧间隔时间
    /// </summary>
    public float m_delatTimer { get; set; }

    /// <summary>
    /// 游戏金币数
    /// </summary>
    private int gameCoin = 0;

    /// <summary>
    /// 游戏金币数
    /// </summary>
    public int m_GameCoin
    {
        get { return gameCoin; }
        set { gameCoin = value; }
    }

    /// <summary>
    /// 每日奖励关卡
    /// </summary>
    public bool m_IsBonusAction
    {
        get
        {
            // Action levels 2000 and above count as the daily bonus level. In m_CutGressCoin this
            // multiplies cut-grass coins, and GressItem loads the "_g" crop prefabs for it.
            return Singleton.Instance.m_GameDataMgr.m_ActionLevel >= 2000;
        }
    }

    /// <summary>
    /// 是否是农场模式
    /// </summary>
    private bool isFarmModel = false;

    /// <summary>
    /// 是否是农场模式
    /// </summary>
    public bool m_IsFarmModel
    {
        get { return isFarmModel; }
        set
        {
            isFarmModel = value;
            // Every assignment re-applies the camera setup, even when the value does not change.
            if (isFarmModel)
            {
                Singleton.Instance.m_GameMgr.m_CameraControl.FarmCamera();
            }
            else
            {
                Singleton.Instance.m_GameMgr.m_CameraControl.CutCamera();
            }
        }
    }

    /// <summary>
    /// 结算建筑管理
    /// </summary>
    public BuildMgr m_BuildMgr { get; set; }


    /// <summary>
    /// 是否游戏结束
    /// </summary>
    public bool m_IsGameEnd { get; set; }
    /// <summary>
    /// 初始化数据方法
    /// </summary>
    public void Init()
    {
        GameObject buildMgrNode = new GameObject("BuildMgr");
        buildMgrNode.transform.parent = transform;
        m_BuildMgr = buildMgrNode.AddComponent<BuildMgr>();
        // tdDefault12 supplies the bonus-level coin multiplier read by m_CutGressCoin, so Init
        // must run before coins are paid.
        tdDefault12 = TableMgr.Instance.GetDefault(12);
    }

    /// <summary>
    /// 初始化场景
    /// </summary>
    public void InitScene()
    {
    }

    public void Update()
    {
        // Stored each frame for components such as CoinAdd that read m_GameMgr.m_delatTimer
        // instead of Time.deltaTime.
        m_delatTimer = Time.deltaTime;
        switch (gameState)
        {
            case GameState.Begin:
                break;
            case GameState.Ready:
                // Setting through the property leaves Ready after one frame, so the play counter,
                // analytics event and level-1 guide run once per start.
                m_GameState = GameState.Gaming;
                Singleton.Instance.m_GameDataMgr.m_GameTimes++;
                Singleton.Instance.m_GSdk.MyEvent((Singleton.Instance.m_GameDataMgr.m_CurActionLevel).ToString(), "PlayAction");
                m_BuildMgr.InitGuide(1, null, null);
                break;

            case GameState.Gaming:
                Singleton.Instance.m_SceneBuild.m_Player.OnUpdate();
                m_BuildMgr.OnUpdate();
                Singleton.Instance.m_SceneBuild.m_RabbitControl.onUpdate();
                Singleton.Instance.m_SceneBuild.m_DogControl.onUpdate();
                break;

            case GameState.Relife:
                // Relife resumes play without the analytics event and guide that Ready sends.
                m_GameState = GameState.Gaming;
                Singleton.Instance.m_GameDataMgr.m_GameTimes++;
                break;

            case GameState.Result:
                break;
        }
    }

    public void ShowPass(PassType passType, Action callBack = null)
    {
        GameObject passNode = Gutil.InstanceGameObject((PassType.Normal == passType) ? PathMgr.pathPassNormal : PathMgr.pathPassReward, Singleton.Instance.m_UIMgr.GetCanvas().gameObject);
        PassEffect passEffect = passNode.AddComponent<PassEffect>();
        passEffect.Init(passType, callBack);
    }

    public void NextLevel()
    {
        // m_CurActionLevel counts every level played, including relax levels; m_ActionLevel is the
        // table action actually loaded.
        Singleton.Instance.m_GameDataMgr.m_CurActionLevel++;
        Td_Action.Param curActionParam = TableMgr.Instance.GetAction(Singleton.Instance.m_GameDataMgr.m_ActionLevel);
        //切换到休息关
        bool isShowRelax = false;
        // For difficulty 4 and above, the chance of inserting a relax level comes from
        // dicInsertRelaxAction: 0.65 at difficulty 4 and certain at 7 or 8.
        if (curActionParam.difficulty >= 4 && UnityEngine.Random.value < dicInsertRelaxAction[curActionParam.difficulty])
        {
            isShowRelax = true;
            // Relax levels are taken in order from a list that is reshuffled whenever the count
            // wraps to 0; with 5 relax actions, the 6th insertion reshuffles and takes index 0
            // again.
            int lastLevel = Singleton.Instance.m_GameDataMgr.m_ShowRelaxActionCount % TableMgr.Instance.m_ListRelaxAction.Count;
            if (lastLevel == 0)
            {
                TableMgr.Instance.m_ListRelaxAction = Gutil.RandomSort<Td_Action.Param>(TableMgr.Instance.m_ListRelaxAction);
            }
            Singleton.Instance.m_GameDataMgr.m_ShowRelaxActionCount++;
            Singleton.Instance.m_GameDataMgr.m_ActionLevel = (TableMgr.Instance.m_ListRelaxAction[lastLevel]).ActionLevel;
        }
        if (!isShowRelax)
        {
            // Once the level number minus inserted relax levels exceeds the main action list,
            // actions come from a repeating cycle of hard and big-map actions.
            if (Singleton.Instance.m_GameDataMgr.m_CurActionLevel - Singleton.Instance.m_GameDataMgr.m_ShowRelaxActionCount > TableMgr.Instance.GetActionList().Count)
            {
                // lv is the position in that cycle. With a main list of 50, 10 hard and 3 big-map
                // actions and no relax levels, level 51 gives lv 0, and level 64 gives 13 % 13 = 0
                // again, reshuffling both lists.
                int lv = (Singleton.Instance.m_GameDataMgr.m_CurActionLevel - TableMgr.Instance.GetActionList().Count - 1 - Singleton.Instance.m_GameDataMgr.m_ShowRelaxActionCount) % (TableMgr.Instance.m_ListHardAction.Count + TableMgr.Instance.m_ListBigMapAction.Count);

                if (lv == 0)
                {
                    TableMgr.Instance.m_ListHardAction = Gutil.RandomSort<Td_Action.Param>(TableMgr.Instance.m_ListHardAction);
                    TableMgr.Instance.m_ListBigMapAction = Gutil.RandomSort<Td_Action.Param>(TableMgr.Instance.m_ListBigMapAction);
                    // At each cycle start, the next big-map level is scheduled 4 to 7 levels
                    // ahead, since the int Range excludes 8.
                    Singleton.Instance.m_GameDataMgr.m_ShowBigCurActionLevel = Singleton.Instance.m_GameDataMgr.m_CurActionLevel - Singleton.Instance.m_GameDataMgr.m_ShowRelaxActionCount + UnityEngine.Random.Range(4, 8);
                    Singleton.Instance.m_GameDataMgr.m_ShowBigActionCount = 0;
                }
                // A big-map action is used when the scheduled level is reached, or on the cycle's
                // last slot while big-map actions remain unused.
                if (Singleton.Instance.m_GameDataMgr.m_ShowBigCurActionLevel == Singleton.Instance.m_GameDataMgr.m_CurActionLevel - Singleton.Instance.m_GameDataMgr.m_ShowRelaxActionCount || (Singleton.Instance.m_GameDataMgr.m_ShowBigActionCount < TableMgr.Instance.m_ListBigMapAction.Count && lv == TableMgr.Instance.m_ListHardAction.Count + TableMgr.Instance.m_ListBigMapAction.Count - 1))
                {
                    if (Singleton.Instance.m_GameDataMgr.m_ShowBigActionCount < TableMgr.Instance.m_ListBigMapAction.Count)
                    {
                        Singleton.Instance.m_GameDataMgr.m_ActionLevel = TableMgr.Instance.m_ListBigMapAction[Singleton.Instance.m_GameDataMgr.m_ShowBigActionCount].ActionLevel;
                        Singleton.Instance.m_GameDataMgr.m_ShowBigCurActionLevel += UnityEngine.Random.Range(4, 8);
                        Singleton.Instance.m_GameDataMgr.m_ShowBigActionCount++;
                    }
                    else
                    {
                        // Hard actions are indexed by lv minus the big-map levels already shown,
                        // so no hard action is skipped; for example, lv 5 after one big-map level
                        // uses hard index 4.
                        Singleton.Instance.m_GameDataMgr.m_ActionLevel = TableMgr.Instance.m_ListHardAction[lv - Singleton.Instance.m_GameDataMgr.m_ShowBigActionCount].ActionLevel;
                    }
                }
                else
                {
                    Singleton.Instance.m_GameDataMgr.m_ActionLevel = TableMgr.Instance.m_ListHardAction[lv - Singleton.Instance.m_GameDataMgr.m_ShowBigActionCount].ActionLevel;
                }
                Td_Action.Param actionParam = TableMgr.Instance.GetAction(Singleton.Instance.m_GameDataMgr.m_ActionLevel);
                // Actions flagged rotate get a random map rotation 0 to 3 and mirror 0 to 2, cast
                // to the scene's enums.
                if (actionParam.rotate == 1)
                {
                    int rotateInt = UnityEngine.Random.Range(0, 4);
                    if (rotateInt == 4)
                    {
                        rotateInt--;
                    }
                    Singleton.Instance.m_SceneBuild.m_MapRotationDirection = (MapRotationDirection)rotateInt;

                    int mirInt = UnityEngine.Random.Range(0, 3);
                    if (mirInt == 3)
                    {
                        mirInt--;
                    }
                    Singleton.Instance.m_SceneBuild.m_MapMirrorDirection = (MapMirrorDirection)mirInt;
                }
            }
            else
            {
                // Inside the main list, the loaded action is the level number minus the relax
                // levels inserted so far.
                Singleton.Instance.m_GameDataMgr.m_ActionLevel = Singleton.Instance.m_GameDataMgr.m_CurActionLevel - Singleton.Instance.m_GameDataMgr.m_ShowRelaxActionCount;
            }
        }
        // Build upgrade availability is refreshed after every level change.
        Singleton.Instance.m_GameMgr.m_BuildMgr.RefreshBuildCanLevelUp();
    }

    /// <summary>
    /// 奖励关卡
    /// </summary>
    public void BonusLevel()
    {
        // Bonus level numbers are 1-based, and the first pass plays the list in order; for
        // example, level 3 uses index 2.
        if (Singleton.Instance.m_GameDataMgr.m_BounsActionLevel > TableMgr.Instance.m_ListBonusAction.Count)
        {
            // After the first pass the list cycles: with 4 bonus actions, level 5 gives index 0
            // and reshuffles, level 8 gives index 3, and level 9 reshuffles again.
            int lastLevel = (Singleton.Instance.m_GameDataMgr.m_BounsActionLevel - TableMgr.Instance.m_ListBonusAction.Count - 1) % TableMgr.Instance.m_ListBonusAction.Count;
            if (lastLevel == 0)
            {
                TableMgr.Instance.m_ListBonusAction = Gutil.RandomSort<Td_Action.Param>(TableMgr.Instance.m_ListBonusAction);
            }
            Singleton.Instance.m_GameDataMgr.m_ActionLevel = (TableMgr.Instance.m_ListBonusAction[lastLevel]).ActionLevel;
        }
        else
        {
            Singleton.Instance.m_GameDataMgr.m_ActionLevel = (TableMgr.Instance.m_ListBonusAction[Singleton.Instance.m_GameDataMgr.m_BounsActionLevel - 1]).ActionLevel;
        }
    }



    private int cutGressCoin = 0;
    /// <summary>
    /// 割草金币
    /// </summary>
    public int m_CutGressCoin
    {
        get
        {
            // Recomputed on every read as 1 plus the floored building CoinAdd attribute plus
            // m_GMBuildProduct. For example, attribute 2.7 gives 3; with a table value of 2 on a
            // bonus level that becomes 6, and an active buff doubles it to 12.
            cutGressCoin = 1 + Mathf.FloorToInt(Singleton.Instance.m_GameMgr.m_BuildMgr.GetBuildAttribute(BuildAttributeType.CoinAdd)) + Singleton.Instance.m_GameDataMgr.m_GMBuildProduct;
            if (m_IsBonusAction)
            {
                cutGressCoin = tdDefault12.intValue * cutGressCoin;
            }
            if (Singleton.Instance.m_GameDataMgr.CheckBuffTime())
            {
                cutGressCoin = 2 * cutGressCoin;
            }
            return cutGressCoin;
        }
    }

    public bool IsShowRewardAction()
    {
        return true;
    }
    private Td_Default.Param tdDefault12;

    /// <summary>
    /// Chance of inserting a relax level, keyed by action difficulty; read only for difficulty 4
    /// and above.
    /// </summary>
    Dictionary<int, float> dicInsertRelaxAction = new Dictionary<int, float>()
    {
        { 4,0.65f },
        { 5,0.8f },
        { 6,0.9f },
        { 7,1f },
        { 8,1f }
    };

    public void ShowCoinMove(GameObject targent, GameObject begin, float coinAdd, Action endCallBack = null)
    {
        // Plays the collect sound, then hands the flight to a temporary CoinMoveMgr object that
        // removes itself after spawning its coins.
        Singleton.Instance.m_MusicMgr.PlayerSound("goldCollect", 1);
        GameObject passNode = new GameObject("CoinAddMgr");
        CoinMoveMgr passEffect = passNode.AddComponent<CoinMoveMgr>();
        passEffect.Init(targent, begin, coinAdd, endCallBack);
    }
}
