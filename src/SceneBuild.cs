/*
 * Builds and runs a grid level from a text asset under Resources/ActionAsset, where each character
 * becomes one cell of listAction: '*' is a wall, '&' a crop cell and '%' the player start. Init
 * and ChangeCrops read the text, mirror and then rotate it, and record the wall and crop cells.
 * They then fill the 0/1 obstacle map used by the A* helper, and BuildAction places pooled objects
 * and initializes the camera, scene, player, rabbit and dog. Every spawned kind keeps an active
 * list plus a cache list. Reset must run before a new map is read, because InitAction appends
 * rows. Removing the last crop item during play starts the end-of-level sweep and then the result
 * view.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using System;

public class SceneBuild : MonoBehaviour
{

    //读取地图配置
    private TextAsset m_ActionAsset;

    /// <summary>
    /// Root object created in Awake under the Singleton. The crop, wall and ground roots, the
    /// player and the full marker are parented to it, and it is handed to the camera in
    /// BuildAction.
    /// </summary>
    private GameObject m_ActionMgr;

    //草
    private GameObject m_GressRoot;

    //地面
    private GameObject m_GroundRoot;

    //墙壁
    private GameObject m_WallRoot;

    //角色
    public Player m_Player;

    //配置表
    private Td_Action.Param m_TdAction;

    /// <summary>
    /// Crop items currently placed. BuildGressItem adds to it and RemoveGressItem moves items to
    /// the cache list below, where they sit deactivated until BuildGressItem takes the first one
    /// again.
    /// </summary>
    public List<GressItem> m_GressItemList = new List<GressItem>();
    private List<GressItem> m_GressItemCatchList = new List<GressItem>();

    /// <summary>
    /// Active and cached wall items, managed by BuildWall and RemoveWall with the same
    /// take-first-from-cache pattern as the crop pool.
    /// </summary>
    private List<WallItem> m_WallList = new List<WallItem>();
    private List<WallItem> m_WallCatchList = new List<WallItem>();

    //金墙
    private List<WallItem> m_GoldWallList = new List<WallItem>();
    private List<WallItem> m_GoldWallCatchList = new List<WallItem>();

    /// <summary>
    /// Bucket and box pools hold plain prefab instances under WallRoot. BuildAction puts them on
    /// wall cells chosen by GetBucketNum, in place of a wall item.
    /// </summary>
    private List<GameObject> m_BucketList = new List<GameObject>();
    private List<GameObject> m_BucketCatchList = new List<GameObject>();

    private List<GameObject> m_BoxList = new List<GameObject>();
    private List<GameObject> m_BoxCatchList = new List<GameObject>();

    /// <summary>
    /// Objects spawned by the end-of-level sweep in RepeatGameEnd. Nothing shown returns them to
    /// their caches except Reset.
    /// </summary>
    private List<GameObject> m_ListClearance_apple = new List<GameObject>();
    private List<GameObject> m_ListClearance_appleCatch = new List<GameObject>();

    private List<GameObject> m_ListClearance_Box = new List<GameObject>();
    private List<GameObject> m_ListClearance_BoxCatch = new List<GameObject>();

    //冲刺道具
    private List<CoinAdd> m_CoinAddList = new List<CoinAdd>();
    private List<CoinAdd> m_CoinAddCatchList = new List<CoinAdd>(); 

    //墙的列表
    private List<Vector2Xy> m_ListWall = new List<Vector2Xy>();
    //草的列表
    public List<Vector2Xy> m_ListGress = new List<Vector2Xy>();
    //角色初始位置
    private Vector2Xy m_PlayerXy;
    //是否有障碍物
    private int[,] m_Map = new int[0, 0]; //0 有障碍物， 1， 没有障碍物
    /// <summary>
    /// Number of crop items built since the last Reset, counting both map cells and crops planted
    /// through BuildRabbitGress. curGressCount counts removals, and the level is won once it
    /// reaches gressCount.
    /// </summary>
    public int gressCount { set; get; }
    public int curGressCount { set; get; }
    //草种类
    public Dictionary<CropsType, string> dicCropsPath = new Dictionary<CropsType, string>()
    {
        {CropsType.Gress,"Perfabs/grass/grass_0"},
        {CropsType.Cabbage,"Perfabs/grass/Cabbage_0"},
        {CropsType.Corn,"Perfabs/grass/Corn_0"},
        {CropsType.Carrot,"Perfabs/grass/Carrot_0"},
        {CropsType.Pumplin,"Perfabs/grass/Pumpkin_0"},
        {CropsType.Sunflower,"Perfabs/grass/Sunflower_0"},
        {CropsType.Watermelon,"Perfabs/grass/watermelon_0"},
        {CropsType.GoldGress,"Perfabs/grass/grass_0"}
    };

    /// <summary>
    /// Resource path per crop type. GoldGress has its own cut-effect path here, while the prefab
    /// table above gives it the same path as Gress.
    /// </summary>
    public Dictionary<CropsType, string> dicCropsEffectPath = new Dictionary<CropsType, string>()
    {
        {CropsType.Gress,"Perfabs/Effects/E_cutgrass"},
        {CropsType.Carrot,"Perfabs/Effects/E_cutcarrot"},
        {CropsType.Cabbage,"Perfabs/Effects/E_cutcabbage"},
        {CropsType.Watermelon,"Perfabs/Effects/E_cutwatermelon"},
        {CropsType.Sunflower,"Perfabs/Effects/E_cutsunflower"},
        {CropsType.Pumplin,"Perfabs/Effects/E_cutpumpkin"},
        {CropsType.Corn,"Perfabs/Effects/E_cutcorn"},
        {CropsType.GoldGress,"Perfabs/Effects/E_cutgrass_g"}
    };

    /// <summary>
    /// Init reads index 1 for a bonus level and index 0 otherwise.
    /// </summary>
    private List<CropsType> listCropsType = new List<CropsType>() { CropsType.Gress, CropsType.GoldGress };

    private CropsType cropsType = CropsType.Gress;
    /// <summary>
    /// ChangeCrops sets this directly. Init overwrites it from the bonus flag each time it runs.
    /// </summary>
    public CropsType m_CropsType
    {
        set
        {
            cropsType = value;
        }
        get
        {
            return cropsType;
        }
    }
    //地图镜像
    public MapMirrorDirection m_MapMirrorDirection;
    //地图旋转
    public MapRotationDirection m_MapRotationDirection;

    //地板
    private GameObject m_Ground;

    //兔子
    public RabbitControl m_RabbitControl;
    //狗
    public DogControl m_DogControl;
    //几行一起收回
    private int rowByLine = 1;
    /// <summary>
    /// Instance of the "full" prefab, hidden in Awake. Init shows it only for maps with 16 or fewer
    /// rows.
    /// </summary>
    private GameObject m_Full;

    /// <summary>
    /// Player cell captured at the moment of victory. RepeatGameEnd skips this cell so no clearance
    /// object covers the player.
    /// </summary>
    private Vector2Xy xyPlayer;

    /// <summary>
    /// Creates the ActionMgr hierarchy and the rabbit and dog controllers once per component. Reset
    /// and BuildAction later reuse these objects instead of recreating them.
    /// </summary>
    private void Awake()
    {
        m_ActionMgr = new GameObject("ActionMgr");
        m_ActionMgr.transform.parent = Singleton.Instance.transform;

        m_GressRoot = new GameObject("GressRoot");
        m_GressRoot.transform.parent = m_ActionMgr.transform;

        m_WallRoot = new GameObject("WallRoot");
        m_WallRoot.transform.parent = m_ActionMgr.transform;

        m_GroundRoot = new GameObject("GroundRoot");
        m_GroundRoot.transform.parent = m_ActionMgr.transform;

        m_RabbitControl = new GameObject("RabbitControl").AddComponent<RabbitControl>();
        m_RabbitControl.transform.parent = m_ActionMgr.transform;
        m_DogControl = new GameObject("DogControl").AddComponent<DogControl>();
        m_DogControl.transform.parent = m_ActionMgr.transform;

        // Building a coin and removing it at once leaves one deactivated, reset CoinAdd in the
        // cache. The first BuildCoinAdd call later reuses it instead of instantiating.
        CoinAdd coinAdd = BuildCoinAdd();
        RemoveCoin(coinAdd);

        //Full
        m_Full = Gutil.InstanceGameObject("Perfabs/Goods/full", m_ActionMgr);
        m_Full.SetActive(false);
    }


    /// <summary>
    /// Builds the level for any loaded scene except "Main". The listAction rows must already be
    /// read, as ChangeCrops does before it loads StartUp_02.
    /// </summary>
    private void SceneManager_SceneLoaded(Scene arg0, LoadSceneMode arg1)
    {
        if(arg0.name == "Main")
        {
            return;
        }
        BuildAction();
    }

    

    /// <summary>
    /// Reset runs first so the old map's objects go back to their pools and listAction is emptied
    /// before the new map text is appended.
    /// </summary>
    public void ChangeCrops(CropsType cropsType)
    {
        Reset();
        m_CropsType = cropsType;
        m_TdAction = TableMgr.Instance.GetAction(Singleton.Instance.m_GameDataMgr.m_ActionLevel);
        m_ActionAsset = Resources.Load("ActionAsset/" + m_TdAction.Id) as TextAsset;
        InitAction(m_ActionAsset);
        InitMap();
        // If StartUp_02 is already active, the level is built immediately. Otherwise only the
        // scene load is requested, and this method builds nothing itself.
        if (UnityEngine.SceneManagement.SceneManager.GetActiveScene().name == "StartUp_02")
        {
            BuildAction();
        }
        else
            UnityEngine.SceneManagement.SceneManager.LoadScene("StartUp_02");
    }

    /// <summary>
    /// The direction is stored before Reset and Init because InitAction applies
    /// m_MapRotationDirection while reading the new text. ChangeMapMirror follows the same order.
    /// </summary>
    public void ChangeMapRotate(MapRotationDirection mapRotation)
    {
        m_MapRotationDirection = mapRotation;
        Reset();
        Init();
    }

    public void ChangeMapMirror(MapMirrorDirection mapMirror)
    {
        m_MapMirrorDirection = mapMirror;
        Reset();
        Init();
    }

    /// <summary>
    /// Full rebuild of the current level: crop type from the bonus flag, table row from the current
    /// level, then the text read, the obstacle map and the built objects. Reset must already have
    /// emptied listAction.
    /// </summary>
    public void Init()
    {
        m_CropsType = Singleton.Instance.m_GameMgr.m_IsBonusAction ? listCropsType[1] : listCropsType[0];
        m_TdAction = TableMgr.Instance.GetAction(Singleton.Instance.m_GameDataMgr.m_ActionLevel);
        m_ActionAsset = Resources.Load("ActionAsset/" + m_TdAction.Id) as TextAsset;
        InitAction(m_ActionAsset);
        InitMap();
        BuildAction();
        // Counts rows after mirroring and rotation, so a rotated map can cross this threshold
        // differently from its text.
        if(listAction.Count <= 16)
        {
            m_Full.SetActive(true);
        }
        else
        {
            m_Full.SetActive(false);
        }
    }

    /// <summary>
    /// Turns the text into listAction. It mirrors first, then rotates, and only then records wall,
    /// crop and player cells. Because of this order, the recorded positions always match the
    /// transformed grid.
    /// </summary>
    private void InitAction(TextAsset actionInfo)
    {
        string[] lines = actionInfo.text.Split('\n');
        int len = lines.Length;
        //行循环
        for (int i = len - 1; i >= 0; i--)
        {
            // Blank lines, such as the one after a trailing newline, produce no row.
            if (string.IsNullOrEmpty(lines[i])) continue;
            List<string> columList = new List<string>();
            // Strips carriage returns so files saved with CRLF line endings do not get an extra
            // cell at the end of each row.
            string temp = lines[i].Replace("\r", string.Empty);
            int lenground = temp.Length;
            //列循环
            for (int j = 0; j < lenground; j++)
            {
                // Each character is one cell, kept as a one-character string. Every comparison
                // elsewhere tests against "*", "&" or "%".
                columList.Add(temp[j].ToString());
            }
            // Appends without clearing. Rows from a previous map stay unless Reset has cleared
            // listAction first.
            listAction.Add(columList);
        }

        //map镜像
        MapMirror();
        //map旋转
        MapRotate();
        //生成墙壁和金子位置
        MapGrassWall();
    }

    //地图旋转
    private void MapRotate()
    {
        // Builds a new row list and replaces listAction. Width is taken from row 0, so every row
        // is expected to have that length.
        if (m_MapRotationDirection == MapRotationDirection.None)
        {
            return;
        }
        List<List<string>> list = new List<List<string>>();
        if (m_MapRotationDirection == MapRotationDirection.Angle_Right)
        {
            // Each new row is one old column read from row 0 upward, starting at the last column.
            // Rows [a,b,c],[d,e,f] become [c,f],[b,e],[a,d], which turns a 2x3 grid into 3x2.
            for (int j = listAction[0].Count - 1; j >= 0; j--)
            {
                List<string> listLine = new List<string>();
                for (int i = 0; i < listAction.Count; i++)
                {
                    listLine.Add(listAction[i][j]);
                }
                list.Add(listLine);
            }

        }
        else if(m_MapRotationDirection == MapRotationDirection.Angle_Flat)
        {
            // Reverses both row order and each row, a half turn. [a,b,c],[d,e,f] becomes
            // [f,e,d],[c,b,a] and keeps the size.
            for (int i = listAction.Count - 1; i >= 0; i--)
            {
                List<string> listLine = new List<string>();
                for (int j = listAction[i].Count - 1; j >= 0; j--)
                {
                    listLine.Add(listAction[i][j]);
                }
                list.Add(listLine);
            }
        }
        else if(m_MapRotationDirection == MapRotationDirection.Angle_Obtuse)
        {
            // Each new row is one old column read from the last row downward, starting at column
            // 0. [a,b,c],[d,e,f] becomes [d,a],[e,b],[f,c].
            for (int j = 0; j < listAction[0].Count; j++)
            {
                List<string> listLine = new List<string>();
                for (int i = listAction.Count - 1; i >= 0; i--)
                {
                    listLine.Add(listAction[i][j]);
                }
                list.Add(listLine);
            }
        }
        listAction = list;
    }

    //地图镜像
    private void MapMirror()
    {
        // Runs before MapRotate, so a mirrored map is then rotated, not the other way round.
        if (m_MapMirrorDirection == MapMirrorDirection.None)
        {
            return;
        }
        List<List<string>> list = new List<List<string>>();

        // UD reverses only the row order. [a,b],[c,d] becomes [c,d],[a,b].
        if (m_MapMirrorDirection == MapMirrorDirection.UD)
        {
            for (int i = listAction.Count - 1; i >= 0; i--)
            {
                List<string> listLine = new List<string>();
                for (int j = 0; j < listAction[i].Count; j++)
                {
                    listLine.Add(listAction[i][j]);
                }
                list.Add(listLine);
            }

        }
        else if (m_MapMirrorDirection == MapMirrorDirection.RL)
        {
            // RL keeps the row order and reverses each row. [a,b],[c,d] becomes [b,a],[d,c].
            for (int i = 0; i < listAction.Count; i++)
            {
                List<string> listLine = new List<string>();
                for (int j = listAction[i].Count - 1; j >= 0; j--)
                {
                    listLine.Add(listAction[i][j]);
                }
                list.Add(listLine);
            }
        }
        listAction = list;
    }

    /// <summary>
    /// Rebuilds the wall and crop cell lists from scratch. GetGressPos picks from m_ListGress, so
    /// it sees the map layout, not which crops are still standing.
    /// </summary>
    private void MapGrassWall()
    {
        m_ListWall.Clear();
        m_ListGress.Clear();
        //生成墙壁和金子位置
        for (int x = 0; x < listAction.Count; x++)
        {
            for (int y = 0; y < listAction[x].Count; y++)
            {
                Vector2Xy xy = new Vector2Xy(x, y);
                if (listAction[x][y] == "*")
                {
                    m_ListWall.Add(xy);
                }
                if (listAction[x][y].ToString() == "&")
                {
                    m_ListGress.Add(xy);
                }

                if (listAction[x][y].ToString() == "%")
                {
                    // If several '%' cells exist, the last one scanned wins. If there is none, the
                    // previous map's value stays.
                    m_PlayerXy = xy;
                }
            }
        }
    }

    /// <summary>
    /// Needs a non-empty listAction. On the first build the map must contain a '%' cell, because
    /// m_Player is created only there and its speed is set afterwards: 5 for maps with more than 25
    /// rows, otherwise 3. Later builds reuse the same player.
    /// </summary>
    private void BuildAction()
    {
        //相机初始化
        Singleton.Instance.m_GameMgr.m_CameraControl.Init(m_ActionMgr, listAction[0].Count, listAction.Count);
        //Scene初始化
        Singleton.Instance.m_GameMgr.m_SceneMgr.Init();
        //槽初始化
        Singleton.Instance.m_GameMgr.m_BuildMgr.Init();
        //当前关卡整体切换
        Singleton.Instance.m_GameMgr.m_SceneMgr.ChangeScene();


        Singleton.Instance.m_GameMgr.m_SceneMgr.InitSceneItem(listAction[0].Count, listAction.Count);

        //地面
        if (m_Ground == null)
        {
            // The ground is instantiated once and only resized and reactivated on later builds.
            // Reset merely deactivates it.
            m_Ground = Gutil.InstanceGameObject("Perfabs/Goods/land", m_GroundRoot);
            m_Ground.transform.localPosition = new Vector3(0, 0.01f, -0.5f);
        }
        m_Ground.SetActive(true);
        // Scaled to columns by rows and shrunk by 0.99. A 10x12 map gives a scale of about (9.9,
        // 11.88, 1).
        m_Ground.transform.localScale = new Vector3(listAction[0].Count, listAction.Count, 1) * 0.99f;
        // The texture repeats once per two cells: 5 by 6 repeats for 10 columns and 12 rows.
        m_Ground.GetComponent<MeshRenderer>().material.mainTextureScale = new Vector2(listAction[0].Count / 2f, listAction.Count / 2f);
        //生成物体
        //Bucket数量
        Dictionary<int, List<int>> listBucketNum = GetBucketNum();
        // Key 1 of listBucketNum holds bucket cell indices and key 2 holds box cell indices. A
        // wall cell whose index appears in either list gets that object instead of a wall item.
        for (int x = 0; x < listAction.Count; x++)
        {
            for (int y = 0; y < listAction[x].Count; y++)
            {
                if (listAction[x][y] == "*")
                {
                    bool IsCreateBlock = true;
                    //桶
                    if(listBucketNum[1].Count > 0)
                    {
                        bool isCreat = false;
                        for (int i = 0; i < listBucketNum[1].Count; i++)
                        {
                            // Cell index is row times width plus column. In an 8-wide map, cell
                            // (2,3) is 2*8+3 = 19, matching how GetBucketNum numbers cells.
                            if(listBucketNum[1][i] == x * listAction[0].Count + y)
                            {
                                isCreat = true;
                                // Removes every matching entry, with i-- keeping the loop on the
                                // shifted element. A cell picked twice still gets only one object.
                                listBucketNum[1].RemoveAt(i);
                                i--;
                            }
                        }
                        if (isCreat)
                        {
                            GameObject bucket = BuildBucket();
                            bucket.transform.localPosition = ConvertXyToPos(new Vector2Xy(x, y));
                            IsCreateBlock = false;
                        }
                    }

                    //Box数量
                    if (listBucketNum[2].Count > 0)
                    {
                        bool isCreat = false;
                        for (int i = 0; i < listBucketNum[2].Count; i++)
                        {
                            if (listBucketNum[2][i] == x * listAction[0].Count + y)
                            {
                                isCreat = true;
                                listBucketNum[2].RemoveAt(i);
                                i--;
                            }
                        }
                        if (isCreat)
                        {
                            IsCreateBlock = false;
                            GameObject box = BuildBox();
                            box.transform.localPosition = ConvertXyToPos(new Vector2Xy(x, y));
                        }
                    }
                    // A wall cell picked for both lists gets a bucket and a box and no wall. A
                    // cell picked for neither gets a regular wall item.
                    if (IsCreateBlock)
                    {
                        WallItem wallItem = BuildWall();
                        wallItem.transform.localPosition = ConvertXyToPos(new Vector2Xy(x, y));
                    }
                }
                if (listAction[x][y] == "&")
                {
                    // Places rowByLine squared items per crop cell, so with the value 1 each '&'
                    // cell gets exactly one item. Each item adds to gressCount.
                    for (int j = 0; j < rowByLine * rowByLine; j++)
                    {
                        GressItem gressItem = BuildGressItem();
                        gressItem.transform.localPosition = (ConvertXyToPos(new Vector2Xy(x, y)));
                        gressItem.Init(new Vector2Xy(x, y));
                        gressCount++;
                    }
                }
                if (listAction[x][y] == "%")
                {
                    // The player object is created only once. Each '%' cell moves the same player
                    // there and calls Init again.
                    if(m_Player == null)
                    {
                        GameObject playerGo = Gutil.InstanceGameObject("Game/Player/Player", m_ActionMgr);
                        m_Player = playerGo.AddComponent<Player>();
                    }
                    m_Player.transform.localPosition = ConvertXyToPos(new Vector2Xy(x, y));
                    m_Player.Init();
                }
            }
        }
        //设置速度
        if(listAction.Count > 25)
            m_Player.totalSpeed = 5;
        else
        m_Player.totalSpeed = 3;
        // Rabbit and dog are set up after all cells are placed and the player exists, so they see
        // the finished grid.
        InitRabbit();
        InitDog();
    }

    //保持相同的障碍物位置
    Dictionary<int, List<int>> GetBucketNum()
    {
        // Picks random wall cells, numbered as row * width + column, to become buckets (key 1) and
        // boxes (key 2).
        Dictionary<int, List<int>> dic = new Dictionary<int, List<int>>();
        var listNum = new List<int>();
        for (int x = 0; x < listAction.Count; x++)
        {
            for (int y = 0; y < listAction[x].Count; y++)
            {
                if (listAction[x][y] == "*")
                {
                    listNum.Add(x * listAction[x].Count + y);
                }
            }
        }
        // A small map (at most 9 rows and 8 columns) gets one bucket and two box picks. Larger
        // maps get two bucket picks and one to three box picks.
        if(listAction.Count <= 9 && listAction[0].Count <= 8)
        {
            int randNum = 0;
            // Integer Random.Range excludes its upper bound, so with Count - 1 as the bound the
            // last wall in listNum is never picked.
            randNum = listNum[UnityEngine.Random.Range(0, listNum.Count - 1)];
            dic.Add(1, new List<int>() { randNum });
            int randNum2 = listNum[UnityEngine.Random.Range(0, listNum.Count - 1)];
            // On a clash with the bucket the box is drawn again only once. The second draw may
            // still land on the same cell, and BuildAction then places both objects there.
            if(randNum2 == randNum)
            {
                randNum2 = listNum[UnityEngine.Random.Range(0, listNum.Count - 1)];
            }
            dic.Add(2, new List<int>() { randNum2 });

            int randNum3 = listNum[UnityEngine.Random.Range(0, listNum.Count - 1)];
            // randNum3 is compared only with the bucket, not with randNum2. Both box entries can
            // name the same cell, and BuildAction then places one box there.
            if (randNum3 == randNum)
            {
                randNum3 = listNum[UnityEngine.Random.Range(0, listNum.Count - 1)];
            }
            dic[2].Add(randNum3);
        }
        else
        {
            // The second bucket gets the same single redraw against the first. Boxes below are
            // drawn with no clash check at all.
            int randNum = listNum[UnityEngine.Random.Range(0, listNum.Count - 1)];
            dic.Add(1, new List<int>() { randNum });
            int bucket = listNum[UnityEngine.Random.Range(0, listNum.Count - 1)];
            if (bucket == randNum)
            {
                bucket = listNum[UnityEngine.Random.Range(0, listNum.Count - 1)];
            }
            dic[1].Add(bucket);
            // Integer Range(1, 4) yields 1, 2 or 3.
            int boxCount = UnityEngine.Random.Range(1, 4);
            if (boxCount == 4)
            {
                boxCount--;
            }
            for (int i = 0; i < boxCount; i++)
            {
                int box = listNum[UnityEngine.Random.Range(0, listNum.Count - 1)];
                if (dic.ContainsKey(2))
                {
                    dic[2].Add(box);
                }
                else
                    dic.Add(2, new List<int> { box });
            }
        }
        return dic;
    }

    //初始化兔子
    void InitRabbit()
    {
        m_RabbitControl.Init();
    }

    //初始化狗
    void InitDog()
    {
        m_DogControl.Init();
    }

    //生成草
    GressItem BuildGressItem()
    {
        // Takes the oldest cached item if there is one, otherwise instantiates the prefab. Only
        // newly instantiated items get the parameterless Init, while callers must still position
        // the item and call Init with its cell.
        GressItem gressItem = null;
        if (m_GressItemCatchList.Count > 0)
        {
            gressItem = m_GressItemCatchList[0];
            m_GressItemCatchList.RemoveAt(0);
        }
        else
        {
            GameObject go = Gutil.InstanceGameObject("Game/Crops/CropsItem", m_GressRoot);
            gressItem = go.AddComponent<GressItem>();
            gressItem.Init();
        }
        // An item already in the active list means the pool lists are out of step. It is logged
        // and not added twice.
        if (!m_GressItemList.Contains(gressItem))
        {
            m_GressItemList.Add(gressItem);
        }
        else
        {
            Debug.LogError("Gress Catch Error " + gressItem);
        }
        gressItem.gameObject.SetActive(true);
        return gressItem;
    }

    //回收
    public void RemoveGressItem(GressItem gressItem)
    {
        // Used both for harvesting during play and for clearing in Reset. Each call counts one
        // removal toward victory, and Reset zeroes the counters afterwards.
        if (m_GressItemList.Contains(gressItem))
        {
            m_GressItemList.Remove(gressItem);
        }
        gressItem.gameObject.SetActive(false);
        m_GressItemCatchList.Add(gressItem);

        // Victory needs removals to reach gressCount while the game state is Gaming. With 20 items
        // built, the 20th removal triggers it.
        curGressCount++;
        //胜利
        if (curGressCount >= gressCount && Singleton.Instance.m_GameMgr.m_GameState == GameState.Gaming && IsRabbitClear())
        {
            // The one-second delayed GameEnd is scheduled only before m_IsGameEnd is set, so later
            // removals do not schedule another.
            if (!Singleton.Instance.m_GameMgr.m_IsGameEnd)
            {
                Invoke("GameEnd",1);
            }
            m_Player.m_IsMove = false;
            // The player's cell is taken before the player is moved. RepeatGameEnd then skips the
            // cell where the player stood when the last crop went.
            xyPlayer = ConvertPosToXy(m_Player.transform.localPosition);
            Debug.Log(xyPlayer);
            // Snaps the player onto the last harvested crop. This must happen before that crop is
            // moved off-screen below.
            m_Player.transform.localPosition = gressItem.transform.localPosition;
            //现象是横线往下开炸
            ShowGameEndEffect();
            Singleton.Instance.m_GameMgr.m_IsGameEnd = true;
        }
        // Pooled objects are parked at x = 10000 as well as deactivated, so position checks on
        // stale objects do not match any cell.
        gressItem.transform.localPosition = new Vector3(10000, 0, 0); //移到外面
    }

    //兔子是否清理所有草
    private bool IsRabbitClear()
    {
        // Always true, so victory depends only on the crop count and the game state.
        return true;
    }

    //游戏结束
    void GameEnd()
    {
        // Returns early once the state is already Result, so the view switch happens at most once
        // per result.
        if (Singleton.Instance.m_GameMgr.m_GameState == GameState.Result)
        {
            return;
        }
        m_Player.slowPersent = 1;
        Singleton.Instance.m_GameMgr.m_GameState = GameState.Result;
        Singleton.Instance.m_UIMgr.CloseView(ViewName.GamePlay);
        Singleton.Instance.m_UIMgr.Show(ViewName.LotteryResult, new LotteryResutlView());
    }

    //生成墙
    WallItem BuildWall()
    {
        // Same take-first-from-cache pattern as BuildGressItem. Here Init runs on every returned
        // wall, reused or new.
        WallItem wallItem = null;
        if (m_WallCatchList.Count > 0)
        {
            wallItem = m_WallCatchList[0];
            m_WallCatchList.RemoveAt(0);
        }
        else
        {
            GameObject go = Gutil.InstanceGameObject("Game/Wall/WallItem", m_WallRoot);
            wallItem = go.AddComponent<WallItem>();
        }
        if (!m_WallList.Contains(wallItem))
        {
            m_WallList.Add(wallItem);
        }
        else
        {
            Debug.LogError("Gress Catch Error " + wallItem);
        }
        wallItem.gameObject.SetActive(true);
        wallItem.Init();
        return wallItem;
    }

    //回收墙
    public void RemoveWall(WallItem wallItem)
    {
        // Removes from the active list if present, then parks and caches the wall. It does not
        // check whether the wall is already cached.
        if (m_WallList.Contains(wallItem))
        {
            m_WallList.Remove(wallItem);
        }
        wallItem.gameObject.SetActive(false);
        wallItem.transform.localPosition = new Vector3(10000, 0, 0); //移到外面
        m_WallCatchList.Add(wallItem);
    }

    //生成加速的物品
    public CoinAdd BuildCoinAdd()
    {
        // CoinAdd items share GressRoot with the crops. Reset does not return them, so they are
        // only reclaimed through RemoveCoin.
        CoinAdd coinAdd = null;
        if (m_CoinAddCatchList.Count > 0)
        {
            coinAdd = m_CoinAddCatchList[0];
            m_CoinAddCatchList.RemoveAt(0);
        }
        else
        {
            GameObject go = Gutil.InstanceGameObject("Game/Coin/CoinAdd", m_GressRoot);
            coinAdd = go.AddComponent<CoinAdd>();
        }
        if (!m_CoinAddList.Contains(coinAdd))
        {
            m_CoinAddList.Add(coinAdd);
        }
        else
        {
            Debug.LogError("Gress Catch Error " + coinAdd);
        }
        coinAdd.gameObject.SetActive(true);
        return coinAdd;
    }

    //删除加速的物品
    public void RemoveCoin(CoinAdd coinAddItem)
    {
        if (m_CoinAddList.Contains(coinAddItem))
        {
            m_CoinAddList.Remove(coinAddItem);
        }
        coinAddItem.gameObject.SetActive(false);
        coinAddItem.transform.localPosition = new Vector3(10000, 0, 0); //移到外面
        // Coins are reset as they enter the cache, so BuildCoinAdd hands back an item in its reset
        // state.
        coinAddItem.Reset();
        m_CoinAddCatchList.Add(coinAddItem);
    }

    //生成Bucket
    GameObject BuildBucket()
    {
        // Bucket, box and clearance pools follow the same pattern: the oldest cached instance is
        // reused, otherwise the prefab is instantiated, and every instance is activated.
        GameObject go = null;
        if (m_BucketCatchList.Count > 0)
        {
            go = m_BucketCatchList[0];
            m_BucketCatchList.RemoveAt(0);
        }
        else
        {
            go = Gutil.InstanceGameObject("Perfabs/Well/Wooden barrel_02", m_WallRoot);
        }
        if (!m_BucketList.Contains(go))
        {
            m_BucketList.Add(go);
        }
        else
        {
            Debug.LogError("Gress Catch Error " + go);
        }
        go.SetActive(true);
        return go;
    }

    //回收Bucket
    public void RemoveBucket(GameObject bucketItem)
    {
        // Pool return shared by Reset and any outside caller. It deactivates, parks at x = 10000
        // and caches, matching the crop and wall pools.
        if (m_BucketList.Contains(bucketItem))
        {
            m_BucketList.Remove(bucketItem);
        }
        bucketItem.gameObject.SetActive(false);
        bucketItem.transform.localPosition = new Vector3(10000, 0, 0); //移到外面
        m_BucketCatchList.Add(bucketItem);
    }

    //生成Box
    GameObject BuildBox()
    {
        GameObject go = null;
        if (m_BoxCatchList.Count > 0)
        {
            go = m_BoxCatchList[0];
            m_BoxCatchList.RemoveAt(0);
        }
        else
        {
            go = Gutil.InstanceGameObject("Perfabs/Well/case_01", m_WallRoot);
        }
        if (!m_BoxList.Contains(go))
        {
            m_BoxList.Add(go);
        }
        else
        {
            Debug.LogError("Gress Catch Error " + go);
        }
        go.SetActive(true);
        return go;
    }

    //回收Box
    public void RemoveBox(GameObject boxItem)
    {
        if (m_BoxList.Contains(boxItem))
        {
            m_BoxList.Remove(boxItem);
        }
        boxItem.gameObject.SetActive(false);
        boxItem.transform.localPosition = new Vector3(10000, 0, 0); //移到外面
        m_BoxCatchList.Add(boxItem);
    }

    //生成Clearance_apple
    GameObject BuildClearance_apple()
    {
        GameObject go = null;
        if (m_ListClearance_appleCatch.Count > 0)
        {
            go = m_ListClearance_appleCatch[0];
            m_ListClearance_appleCatch.RemoveAt(0);
        }
        else
        {
            go = Gutil.InstanceGameObject("Perfabs/Goods/Clearance_apple", m_GressRoot);
        }
        if (!m_ListClearance_apple.Contains(go))
        {
            m_ListClearance_apple.Add(go);
        }
        else
        {
            Debug.LogError("Gress Catch Error " + go);
        }
        go.SetActive(true);
        return go;
    }

    //回收Clearance_apple
    public void RemoveClearance_apple(GameObject appleItem)
    {
        if (m_ListClearance_apple.Contains(appleItem))
        {
            m_ListClearance_apple.Remove(appleItem);
        }
        appleItem.gameObject.SetActive(false);
        appleItem.transform.localPosition = new Vector3(10000, 0, 0); //移到外面
        m_ListClearance_appleCatch.Add(appleItem);
    }

    //生成Clearance_Box
    GameObject BuildClearance_Box()
    {
        GameObject go = null;
        if (m_ListClearance_BoxCatch.Count > 0)
        {
            go = m_ListClearance_BoxCatch[0];
            m_ListClearance_BoxCatch.RemoveAt(0);
        }
        else
        {
            go = Gutil.InstanceGameObject("Perfabs/Goods/Clearance_apple_case", m_GressRoot);
        }
        if (!m_ListClearance_Box.Contains(go))
        {
            m_ListClearance_Box.Add(go);
        }
        else
        {
            Debug.LogError("Gress Catch Error " + go);
        }
        go.SetActive(true);
        return go;
    }

    //回收Clearance_Box
    public void RemoveClearance_Box(GameObject boxItem)
    {
        if (m_ListClearance_Box.Contains(boxItem))
        {
            m_ListClearance_Box.Remove(boxItem);
        }
        boxItem.gameObject.SetActive(false);
        boxItem.transform.localPosition = new Vector3(10000, 0, 0); //移到外面
        m_ListClearance_BoxCatch.Add(boxItem);
    }
    /// <summary>
    /// Column index for the end-of-level sweep, advanced once per RepeatGameEnd call.
    /// </summary>
    int line = 0;
    public void ShowGameEndEffect()
    {
        // The first step runs 0.05 s later. Because RepeatGameEnd increments line before using it,
        // the sweep starts at column 1.
        line = 0;
        Invoke("RepeatGameEnd", 0.05f);
    }

    void RepeatGameEnd()
    {
        // Stops once line reaches the width. For a 10-column map, columns 1 to 9 are covered in
        // nine steps of 0.05 s.
        line++;
        if (line >= listAction[0].Count)
        {
            return;
        }
        // Walks every row of the current column. Each crop or player-start cell, except the
        // player's recorded cell, gets a clearance object.
        for (int i = 0; i < listAction.Count; i++)
        {
            //主角
            if (xyPlayer.x == i && xyPlayer.y == line)
            {
                continue;
            }
            Vector2Xy vector2Xy = new Vector2Xy(i, line);
            if (listAction[i][line] == "&")
            {
                // Bonus levels get the box variant and normal levels the apple variant.
                GameObject go = Singleton.Instance.m_GameMgr.m_IsBonusAction ? BuildClearance_Box() : BuildClearance_apple(); 
                go.transform.localPosition = ConvertXyToPos(vector2Xy);
            }
            if (listAction[i][line] == "%")
            {
                GameObject go = Singleton.Instance.m_GameMgr.m_IsBonusAction ? BuildClearance_Box() : BuildClearance_apple();
                go.transform.localPosition = ConvertXyToPos(vector2Xy);
            }
        }
        // Each step schedules the next, so the sweep runs until the width check above ends it.
        Invoke("RepeatGameEnd", 0.05f);
    }

    /// <summary>
    /// Up and Down change the row index (x) and Left and Right the column (y). There are no bounds
    /// checks, so the neighbour cell must exist. Any other input returns false.
    /// </summary>
    public bool IsCanMove(Vector2Xy indexPos, InputType array)
    {
        switch (array)
        {
            case InputType.Up:
                return listAction[indexPos.x + 1][indexPos.y] != "*";
            case InputType.Down:
                return listAction[indexPos.x - 1][indexPos.y] != "*";
            case InputType.Left:
                return listAction[indexPos.x][indexPos.y - 1] != "*";
            case InputType.Right:
                return listAction[indexPos.x][indexPos.y + 1] != "*";
        }
        return false;
    }

    //计算移动后位置
    public Vector3 MovePos(Vector2Xy indexPos, InputType array, int step = 0)
    {
        // Slides from indexPos in one direction and returns the world position of the last
        // non-wall cell before a wall or the grid edge. The start cell itself counts as the first
        // visited cell.
        Vector3 pos = new Vector3();
        Vector2Xy vector2Xy = new Vector2Xy();
        int n = 0;
        switch (array)
        {
            case InputType.Up:
                // Example: step 2, Up from row 3 with no walls. Rows 3, 4 and 5 are visited, and n
                // reaches 3 at row 5 after that row is taken, so the result is row 5, two cells
                // on.
                for (int i = indexPos.x; i < listAction.Count; i++)
                {
                    if (listAction[i][indexPos.y] == "*")
                    {
                        //没有前进了
                        break;
                    }
                    else
                    {
                        vector2Xy = new Vector2Xy(i, indexPos.y);
                    }
                   
                    // A step of 0 means no limit: the slide continues to a wall or the end of the
                    // grid.
                    if (step != 0)
                    {
                        n++;
                        if (n > step)
                        {
                            break;
                        }
                    }
                }
                break;
            case InputType.Down:
                // The condition i > 0 means row 0 is never reached going Down, and likewise column
                // 0 going Left.
                for (int i = indexPos.x; i > 0; i--)
                {
                    if (listAction[i][indexPos.y] == "*")
                    {
                        break;
                    }
                    else
                    {
                        vector2Xy = new Vector2Xy(i, indexPos.y);
                    }
                    if (step != 0)
                    {
                        n++;
                        if (n > step)
                        {
                            break;
                        }
                    }
                }
                break;
            case InputType.Left:
                for (int j = indexPos.y; j > 0; j--)
                {
                    if (listAction[indexPos.x][j] == "*")
                    {
                        break;
                    }
                    else
                    {
                        vector2Xy = new Vector2Xy(indexPos.x, j);
                    }
                    if (step != 0)
                    {
                        n++;
                        if (n > step)
                        {
                            break;
                        }
                    }
                }
                break;
            case InputType.Right:
                for (int j = indexPos.y; j < listAction[indexPos.x].Count; j++)
                {
                    if (listAction[indexPos.x][j] == "*")
                    {
                        break;
                    }
                    else
                    {
                        vector2Xy = new Vector2Xy(indexPos.x, j);
                    }
                    if (step != 0)
                    {
                        n++;
                        if (n > step)
                        {
                            break;
                        }
                    }
                }
                break;
        }
        // If the start cell is itself a wall, vector2Xy keeps its default value and that cell's
        // position is returned.
        pos = ConvertXyToPos(vector2Xy);
        return pos;
    }

    /// <summary>
    /// Inverse of ConvertXyToPos: adds the centring offsets back and rounds. World z becomes the
    /// row (x) and world x becomes the column (y).
    /// </summary>
    public Vector2Xy ConvertPosToXy(Vector3 pos)
    {
        Vector2Xy xy = new Vector2Xy();
        Vector3 postemp = pos + new Vector3(((float)listAction[0].Count) / 2 - 0.5f, 0, ((float)listAction.Count) / 2);
        xy = new Vector2Xy(Mathf.RoundToInt(postemp.z), Mathf.RoundToInt(postemp.x));
        return xy;
    }

    /// <summary>
    /// World x = column - (width/2 - 0.5) and world z = row - height/2. For an 8x10 map (8 columns,
    /// 10 rows), cell (0,0) maps to (-3.5, 0, -5) and cell (9,7) to (3.5, 0, 4).
    /// </summary>
    public Vector3 ConvertXyToPos(Vector2Xy xy)
    {
        Vector3 targetPos;
        targetPos = new Vector3();
        targetPos = new Vector3(xy.y, 0, xy.x) - 
            new Vector3(((float)listAction[xy.x].Count) / 2 - 0.5f, 0, ((float)listAction.Count) / 2);
        return targetPos;
    }
    //得到随机的一个草丛
    public Vector2Xy GetGressPos()
    {
        // Picks from the map's '&' cells, not from live crop items, so the cell may already be
        // harvested. The upper bound is exclusive, which makes every cell reachable.
        return m_ListGress[UnityEngine.Random.Range(0, m_ListGress.Count)];
    }

    public GressItem GetGressItem()
    {
        // Random live crop item. Every item in m_GressItemList is reachable.
        return m_GressItemList[UnityEngine.Random.Range(0, m_GressItemList.Count)];
    }

    public bool IsHaveGress(Vector3 pos)
    {
        // True if any active crop item's indexPos.x and y match the cell under pos. Cached items
        // are not in this list and so never match.
        Vector2Xy xy = ConvertPosToXy(pos);
        for (int i = 0; i < m_GressItemList.Count; i++)
        {
            if (m_GressItemList[i].indexPos.x == xy.x && m_GressItemList[i].y == xy.y)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// True when both cells share a row or a column and no wall lies between them. Identical cells
    /// always pass, and cells in neither the same row nor the same column always fail.
    /// </summary>
    public bool IsSameLine(Vector2Xy begin, Vector2Xy end)
    {
        if (begin.x != end.x && begin.y != end.y)
        {
            return false;
        }
        if (begin.x == end.x && begin.y == end.y)
        {
            return true;
        }
        if (begin.x == end.x)
        {
            int minY = (begin.y > end.y ? end.y : begin.y);
            // Checks from the smaller index up to, but not including, the larger one. For (2,5) to
            // (2,1), columns 1 to 4 are tested.
            while (minY < (begin.y > end.y ? begin.y : end.y))
            {
                if (listAction[begin.x][minY] == "*")
                {
                    return false;
                }
                minY++;
            }
        }
        if (begin.y == end.y)
        {
            int minX = (begin.x > end.x ? end.x : begin.x);
            while (minX < (begin.x > end.x ? begin.x : end.x))
            {
                if (listAction[minX][begin.y] == "*")
                {
                    return false;
                }
                minX++;
            }
        }
        return true;
    }

    public GameObject BuildRabbitGress(Vector3 pos)
    {
        // The crop is placed on the cell nearest pos, not at pos itself.
        Vector2Xy vector2Xy = ConvertPosToXy(pos);
        GressItem gressItem = BuildGressItem();
        gressItem.transform.localPosition = (ConvertXyToPos(vector2Xy));
        // Sunk one unit below the usual height after positioning and before InitPlantGrass runs.
        gressItem.transform.localPosition += new Vector3(0, -1, 0);
        gressItem.Init(vector2Xy);
        gressItem.InitPlantGrass();
        // Counted like map crops, so a planted crop must also be removed before the level can be
        // won.
        gressCount++;
        return gressItem.gameObject;
    }

    public void Reset()
    {
        // The paired i--, i++ leaves i at 0. Each remove call drops element 0 from the list, and
        // the loop repeats until the list is empty.
        for (int i = 0; i < m_GressItemList.Count; i--,i++)
        {
            RemoveGressItem(m_GressItemList[i]);
        }
        for (int i = 0; i < m_WallList.Count; i--, i++)
        {
            RemoveWall(m_WallList[i]);
        }
        for (int i = 0; i < m_BucketList.Count; i--, i++)
        {
            RemoveBucket(m_BucketList[i]);
        }
        for (int i = 0; i < m_BoxList.Count; i--, i++)
        {
            RemoveBox(m_BoxList[i]);
        }
        for (int i = 0; i < m_ListClearance_apple.Count; i--, i++)
        {
            RemoveClearance_apple(m_ListClearance_apple[i]);
        }
        for (int i = 0; i < m_ListClearance_Box.Count; i--, i++)
        {
            RemoveClearance_Box(m_ListClearance_Box[i]);
        }
        // Uses m_Ground and m_Player without null checks, so BuildAction must have run at least
        // once before Reset is called.
        m_Ground.SetActive(false);
        gressCount = 0;
        curGressCount = 0;
        // Clearing here is what lets the next InitAction start from an empty grid, since
        // InitAction only appends.
        listAction.Clear();
        m_Player.Reset();
        m_RabbitControl.Reset();
        m_DogControl.Reset();
    }

    //复活
    public void Relife()
    {
        m_Player.Relife();
    }

    /// <summary>
    /// Rows of one-character cells: listAction[x][y] has row x along world z and column y along
    /// world x.
    /// </summary>
    public List<List<string>> listAction = new List<List<string>>();

    public List<Vector2Xy> GetAstarPoint(Vector2Xy beginPos, Vector2Xy endPos = null)
    {
        Vector2Xy end;
        // A missing target falls back to a random crop cell from GetGressPos.
        if (endPos == null)
        {
           end = GetGressPos();
        }
        else
        {
            end = endPos;
        }

        List<Vector2Xy> resultList = new List<Vector2Xy>();
        Astar astar = GetComponent<Astar>();
        // The Astar component is added on first use and reused afterwards.
        if (astar == null) astar = gameObject.AddComponent<Astar>();
        foreach (Vector3 point in astar.StartMake(m_Map, beginPos, end))
        {
            // Each path point's x becomes the Vector2Xy x and its z the y, rounded to whole cells.
            resultList.Add(new Vector2Xy(Mathf.RoundToInt(point.x), Mathf.RoundToInt(point.z)));
        }
        return resultList;
    }

    /// <summary>
    /// Must run after InitAction, because the grid dimensions come from the transformed listAction,
    /// with the width taken from row 0.
    /// </summary>
    private void InitMap()
    {
        var height = listAction.Count;
        var width = listAction[0].Count;
        m_Map = new int[height, width];
        for (int r = 0; r < m_Map.GetLength(0); r++)
        {
            for (int c = 0; c < m_Map.GetLength(1); c++)
            {
                // Walls become 0 and every other cell, including crop and player cells, becomes 1
                // for the A* search.
                m_Map[r, c] = (listAction[r][c] == "*") ? 0 : 1;
            }
        }
    }
}
