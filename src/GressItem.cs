/*
 * Manages one crop tile on the field. Init builds the tile's skin from the scene's current crop
 * type and collects each child collider as a GressSmallItem that reports back through MoveEnd.
 * When all pieces have reported, the tile credits coins, spawns a floating CoinAdd and asks the
 * scene builder to remove it, while Cut removes it at once. InitPlantGrass slides the tile down to
 * ground height.
 */
using UnityEngine;
using TMPro;
using System.Collections.Generic;

public class GressItem : MonoBehaviour
{
    public List<GressSmallItem> m_GressList = new List<GressSmallItem>();
    private bool isCut = false;
    public Vector2Xy indexPos = new Vector2Xy();
    public int x;
    public int y;
    private int destoryCount = 0;
    /// <summary>
    /// 草皮
    /// </summary>
    private GameObject m_Skin;

    private CropsType m_CurCropsType;
    private GameObject m_Crops;

    /// <summary>
    /// 是否是兔子草
    /// </summary>
    private bool IsRabbitGrass = false;

    private GameObject hud;

    public void Init()
    {
        // The Skin child is looked up only here, so this overload must run before Init(pos) or
        // InitSkin touches m_Skin.
        m_Skin = Gutil.FindChirdInParent("Skin", transform);
        InitSkin();
    }

    /// <summary>
    /// 初始化节点
    /// </summary>
    public void Init(Vector2Xy pos)
    {
        InitSkin();
        indexPos = pos;
        x = pos.x;
        y = pos.y;
        for (int i = 0; i < m_GressList.Count; i++)
        {
            // Each piece is re-bound and reactivated, because cutting deactivates it.
            m_GressList[i].Init(this);
        }
        isCut = false;
        destoryCount = 0;
        IsRabbitGrass = false;
        if (hud != null)
        {
            Destroy(hud);
        }
    }

    private float plantTimer = 0;
    private bool isPlanting = false;
    public void InitPlantGrass()
    {
        isPlanting = true;
    }
    private void Update()
    {
        if (isPlanting)
        {
            plantTimer += Time.deltaTime;
            // plantTimer is used as the lerp fraction and grows with delta, so y eases toward 0
            // faster as it goes and reaches 0 once plantTimer hits 1.
            transform.localPosition = Vector3.Lerp(transform.localPosition, new Vector3(transform.localPosition.x, 0f, transform.localPosition.z), plantTimer);
            if (plantTimer >= 1f)
            {
                isPlanting = false;
                plantTimer = 0;
            }
        }
    }


    private void InitSkin()
    {
        // The skin is rebuilt only when the crop type changes, so a tile reused with the same crop
        // keeps its prefab and piece list.
        if(m_CurCropsType!= Singleton.Instance.m_SceneBuild.m_CropsType)
        {
            // Picks variant 1 to 4, since the int Range excludes 5; bonus levels load the "_g"
            // form of the same variant.
            int crossStyle = UnityEngine.Random.Range(1, 5);
            if (crossStyle == 5)
                crossStyle -= 1;
            Gutil.ClearList(m_Skin.transform);
            if (Singleton.Instance.m_GameMgr.m_IsBonusAction)
            {
                m_Crops = Gutil.InstanceGameObject(Singleton.Instance.m_SceneBuild.dicCropsPath[Singleton.Instance.m_SceneBuild.m_CropsType] + crossStyle + "_g", m_Skin);
            }
            else
            {
                m_Crops = Gutil.InstanceGameObject(Singleton.Instance.m_SceneBuild.dicCropsPath[Singleton.Instance.m_SceneBuild.m_CropsType] + crossStyle, m_Skin);

            }
            m_GressList.Clear();
            // Colliders are gathered from the whole tile, and each collider's object becomes one
            // piece that counts toward MoveEnd's total.
            Collider[] temp = this.GetComponentsInChildren<Collider>();

            for (int i = 0; i < temp.Length; i++)
            {
                if (temp[i].gameObject.GetComponent<GressSmallItem>() == null)
                {
                    temp[i].gameObject.AddComponent<GressSmallItem>();
                }
                else
                {
                    temp[i].gameObject.GetComponent<GressSmallItem>();
                }
                m_GressList.Add(temp[i].gameObject.GetComponent<GressSmallItem>());
            }
        }
        m_CurCropsType = Singleton.Instance.m_SceneBuild.m_CropsType;
    }

    /// <summary>
    /// 割草方法
    /// </summary>
    public void Cut(int index)
    {
        // Once cut, the tile is not removed a second time.
        if (isCut)
            return;
        ShowEnd();
        // Only a cut with index 0 vibrates, and only when the vibration setting is on.
        if (index == 0 && Singleton.Instance.m_GameDataMgr.m_MobleOpen)
        {
            Singleton.Instance.m_GSdk.Shake(30, 1);
        }
        isCut = true;
    }

    public void Play()
    {
        Singleton.Instance.m_MusicMgr.PlayerSound("Cut2", 1f);
    }

    public void InitRabbitItem()
    {
        IsRabbitGrass = true;
    }

    /// <summary>
    /// 移动完成
    /// </summary>
    public void MoveEnd()
    {
        // Called once per cut piece; when the count reaches the piece count, the tile pays out and
        // removes itself.
        destoryCount++;
        if (destoryCount >= m_GressList.Count)
        {
            AddGrass();
            ShowEnd();
        }
    }

    private void AddGrass()
    {
        // m_CutGressCoin is recomputed on each read; the amount goes to both the saved total and
        // this round's coins, and the label shows the same value.
        Singleton.Instance.m_GameDataMgr.m_Coin += Singleton.Instance.m_GameMgr.m_CutGressCoin;
        Singleton.Instance.m_GameMgr.m_GameCoin += Singleton.Instance.m_GameMgr.m_CutGressCoin;
        CoinAdd coinAdd = Singleton.Instance.m_SceneBuild.BuildCoinAdd();
        coinAdd.transform.localPosition = transform.localPosition + new Vector3(0, 1, 0);
        coinAdd.Init(Singleton.Instance.m_GameMgr.m_CutGressCoin);
    }

    private void ShowEnd()
    {
        Singleton.Instance.m_SceneBuild.RemoveGressItem(this);
    }
}
