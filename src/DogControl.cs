/*
 * Manages pooled dog actors: DogControl builds, recycles and ticks DogItem components, and each
 * DogItem wanders the grid, chases nearby rabbits and ends the game when it touches a car. New
 * dogs are taken from a pool list before any new GameObject is made. RemoveDogItem resets a dog
 * and returns it to that pool. A DogItem only acts while the owner calls its onUpdate, which
 * switches between idle waiting, path stepping and rabbit chasing through the m_DogState setter.
 * Grid cells, positions and paths all come from the scene builder reached through Singleton.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 狗
/// </summary>
public class DogControl : MonoBehaviour
{
    /// <summary>
    /// Dogs currently in play, ticked by onUpdate; InitGuide reads its first entry.
    /// </summary>
    List<DogItem> m_ListDogItem = new List<DogItem>();
    /// <summary>
    /// Pool of hidden dogs waiting for reuse; BuildDogItem takes from its front and RemoveDogItem
    /// appends to it.
    /// </summary>
    List<DogItem> m_ListDogItemCatch = new List<DogItem>();

    /// <summary>
    /// 初始化
    /// </summary>
    public void Init()
    {
        // Builds that many dogs, each placed by its own Init, then checks the one-time guide; with
        // a count of zero nothing is built and the guide is not checked.
        var count = CreateDogNum();
        if (count > 0)
        {
            for (int i = 0; i < count; i++)
            {
                var dog = BuildDogItem();
                dog.Init();
            }
            InitGuide();
        }
    }

    //GM特殊引导
    public void InitGM()
    {
        // Builds exactly one dog so the guide check below has an item at index 0.
        var dog = BuildDogItem();
        dog.Init();
        InitGuide();
    }

    /// <summary>
    /// Saved in PlayerPrefs under its own key; until set, the getter falls back to the table
    /// default with index 6 (the next two use 7 and 8).
    /// </summary>
    int NoneWeight
    {
        set { PlayerPrefs.SetInt("NoneWeight", value); }
        get { return PlayerPrefs.GetInt("NoneWeight", TableMgr.Instance.GetDefault(6).intValue); }
    }
    int oneWeight
    {
        set { PlayerPrefs.SetInt("oneWeight", value); }
        get { return PlayerPrefs.GetInt("oneWeight", TableMgr.Instance.GetDefault(7).intValue); }
    }
    int twoWeight
    {
        set { PlayerPrefs.SetInt("twoWeight", value); }
        get { return PlayerPrefs.GetInt("twoWeight", TableMgr.Instance.GetDefault(8).intValue); }
    }

    int CreateDogNum()
    {
        return 0;
    }

    public void InitGuide()
    {
        // Shows the guide only if it is not yet flagged as seen and the current level equals the
        // table value. It needs m_ListDogItem to hold at least one dog, whose world position the
        // mask is moved to. Pausing the game and setting the flag to 1 make this run once per
        // saved profile.
        Td_Default.Param param = TableMgr.Instance.GetDefault(2);
        if (PlayerPrefs.GetInt("DogGuide", 0) != 1 && Singleton.Instance.m_GameDataMgr.m_CurActionLevel == param.intValue)
        {
            Singleton.Instance.m_UIMgr.Show(ViewName.DogGuide, new DogGuideView());
            DogGuideView dogGuideView = (DogGuideView)Singleton.Instance.m_UIMgr.GetView(ViewName.DogGuide);
            dogGuideView.MoveMask(m_ListDogItem[0].m_Dog.transform.position);
            Singleton.Instance.m_GameMgr.m_GameState = GameState.Pause;
            PlayerPrefs.SetInt("DogGuide", 1);
        }
    }

    /// <summary>
    /// 创建角色
    /// </summary>
    DogItem BuildDogItem()
    {
        DogItem dogItem = null;
        // Reuses the oldest pooled item when one exists; otherwise creates a new GameObject under
        // this controller with a fresh DogItem. Either way the item is positioned, activated and
        // listed as active, but the caller still has to call Init to place and show the dog.
        if (m_ListDogItemCatch.Count > 0)
        {
            dogItem = m_ListDogItemCatch[0];
            m_ListDogItemCatch.RemoveAt(0);
        }
        else
        {
            GameObject dog = new GameObject("DogItem");
            dog.transform.parent = this.transform;
            dogItem = dog.AddComponent<DogItem>();
        }
        dogItem.transform.localPosition = new Vector3(0, 0.3f, 0);
        dogItem.gameObject.SetActive(true);
        m_ListDogItem.Add(dogItem);
        return dogItem;
    }

    /// <summary>
    /// 回收
    /// </summary>
    public void RemoveDogItem(DogItem item)
    {
        // An item not in the active list is still reset and added to the pool. It is parked at x
        // 10000 and deactivated so it neither renders nor collides.
        if (m_ListDogItem.Contains(item))
        {
            m_ListDogItem.Remove(item);
        }
        item.Reset();
        m_ListDogItemCatch.Add(item);
        item.transform.localPosition = new Vector3(10000, 0, 0);
        item.gameObject.SetActive(false);
    }

    /// <summary>
    /// 刷新
    /// </summary>
    public void onUpdate()
    {
        for (int i = 0; i < m_ListDogItem.Count; i++)
        {
            m_ListDogItem[i].onUpdate();
        }
    }

    /// <summary>
    /// 关卡重置
    /// </summary>
    public void Reset()
    {
        // The increment i--, i++ leaves i at 0, and RemoveDogItem shrinks the list, so each pass
        // recycles the current first dog until the list is empty.
        for (int i = 0; i < m_ListDogItem.Count; i--, i++)
        {
            RemoveDogItem(m_ListDogItem[i]);
        }
    }
}




/// <summary>
/// 狗 
/// </summary>
public class DogItem : MonoBehaviour
{
    /// <summary>
    /// 状态
    /// </summary>
    DogState DogState;
    /// <summary>
    /// Setting the same state again does nothing, so a caller that needs the entry logic to run
    /// again must set a different state first (CheckRabbit goes through None).
    /// </summary>
    public DogState m_DogState
    {
        set
        {
            if (DogState == value) return;
            DogState = value;
            Debug.Log(DogState);
            switch (DogState)
            {
                case DogState.Idle:
                    {
                        m_Animator.CrossFade("idle", 0, 0);
                    }
                    break;
                // Entering Move hides the HUD, plays the run clip and asks the scene for an A*
                // path from the dog's current cell. While wandering it passes no target; while
                // catching it passes the chased rabbit's cell. MoveStep then starts the first leg,
                // so the path must hold at least one point.
                case DogState.Move:
                    {
                        m_Hud.SetActive(false);
                        m_Animator.CrossFade("run", 0, 0);
                        if (!isCatch)
                        {
                            curXy = Singleton.Instance.m_SceneBuild.ConvertPosToXy(m_Dog.transform.localPosition);
                            listPoint = Singleton.Instance.m_SceneBuild.GetAstarPoint(curXy);
                        }
                        else
                        {
                            curXy = Singleton.Instance.m_SceneBuild.ConvertPosToXy(m_Dog.transform.localPosition);
                            listPoint = Singleton.Instance.m_SceneBuild.GetAstarPoint(curXy, Singleton.Instance.m_SceneBuild.ConvertPosToXy(CatchRabbitItem.transform.localPosition));
                        }
                        MoveStep();
                    }
                    break;
                // CatchRabbit only changes the clip; movement itself is driven by the Move state.
                case DogState.CatchRabbit:
                    {
                        m_Animator.CrossFade("run", 0, 0);
                    }
                    break;
                default:
                    break;
            }
        }
        get
        {
            return DogState;
        }
    }
    Animator m_Animator;
    public GameObject m_Dog;//主体
    GameObject m_DogRot;
    /// <summary>
    /// Remaining path cells; MoveStep consumes them from index 0.
    /// </summary>
    List<Vector2Xy> listPoint = new List<Vector2Xy>();
    Vector2Xy createXy;
    GameObject CatchRabbitItem;
    GameObject m_Hud;//hud

    private float moveSpeed = 2f;
    private float plantRepeatTime = 6;
    private float idleRepeatTime = 1;

    private float grassItemCutOil = 0;
    /// <summary>
    /// Set by Appear and cleared by Reset; while false, onUpdate does nothing and Appear may run
    /// again.
    /// </summary>
    private bool isAppear;//是否显示

    private Vector2Xy curXy;
    private Vector3 beginPos;
    private Vector3 targentPos;
    /// <summary>
    /// Lerp factor for the current leg, 0 at its start and 1 at its end.
    /// </summary>
    private float timer;
    private float idleTimer;

    /// <summary>
    /// True while chasing a rabbit; onUpdate then skips rabbit checks and idle wandering.
    /// </summary>
    private bool isCatch;

    /// <summary>
    /// 还原状态
    /// </summary>
    public void Init(Vector2Xy xy = null)
    {
        // Without a given cell, a position comes from GetGressPos. If it lies under 3 units from
        // the player, one more draw is made, and that second result is kept whatever its distance.
        if (xy == null)
        {
            createXy = Singleton.Instance.m_SceneBuild.GetGressPos();
            if (Vector3.Distance(Singleton.Instance.m_SceneBuild.ConvertXyToPos(createXy), Singleton.Instance.m_SceneBuild.m_Player.transform.localPosition) < 3)
            {
                createXy = Singleton.Instance.m_SceneBuild.GetGressPos();
            }
        }
        else
        {
            createXy = xy;
        }
        Appear();
    }

    /// <summary>
    /// 显示
    /// </summary>
    public void Appear()
    {
        // Repeated calls do nothing until Reset clears the flag.
        if (isAppear)
        {
            return;
        }
        isAppear = true;
        if (m_Dog == null)
        {
            m_Dog = new GameObject("Dog");
            m_Dog.transform.parent = this.transform;
        }
        // The model, animator, HUD and trigger hook are made once per item and kept across
        // pooling; the model picks between two prefabs with equal chance.
        if (m_DogRot == null)
        {
            m_DogRot = Gutil.InstanceGameObject(Random.value > 0.5f ? "Perfabs/Goods/A_dog_01" : "Perfabs/Goods/A_dog_02", m_Dog);
            m_Animator = m_DogRot.GetComponent<Animator>();
            m_Hud = Gutil.InstanceGameObject("Game/Hud/DogHud", m_DogRot);
            m_Hud.transform.localPosition = new Vector3(0.43f, 1.44f, 0.452f);
            // Trigger hits on the model are routed to OnEventTriggerEnter.
            m_DogRot.AddComponent<EventItem>().Init(OnEventTriggerEnter);
        }
        m_DogRot.transform.localEulerAngles = Vector3.zero;
        m_Hud.SetActive(true);
        m_Dog.SetActive(true);
        Vector3 Pos = Singleton.Instance.m_SceneBuild.ConvertXyToPos(createXy);
        m_Dog.transform.localPosition = Pos;
        // Reset leaves the state at None, so this assignment always differs and plays the idle
        // clip.
        m_DogState = DogState.Idle;
    }

    private void OnEventTriggerEnter(string str, Collider other)
    {
        // Touching a car collider removes this dog and switches the game to the failure result.
        // The effect is spawned before RemoveDogItem parks the dog, so it appears at the dog's
        // last position.
        if (other.tag == "car")
        {
            EffectMgr.Instance.ShowEffectAtPos("Perfabs/Effects/Animal disappearance", transform.parent.gameObject, m_Dog.transform.position, false);
            Singleton.Instance.m_SceneBuild.m_DogControl.RemoveDogItem(this);

            Singleton.Instance.m_MusicMgr.PlayerSound("dog", 1f);

            Singleton.Instance.m_GameMgr.m_GameState = GameState.Result;
            Singleton.Instance.m_UIMgr.Show(ViewName.ResultFail, new ResultFailView());
            Singleton.Instance.m_UIMgr.CloseView(ViewName.GamePlay);
        }
    }

    private void MoveStep()
    {
        // Starts one leg from the current position to the next path cell: it turns the model to
        // face that cell, pops it and restarts the Lerp factor.
        beginPos = m_Dog.transform.localPosition;
        targentPos = Singleton.Instance.m_SceneBuild.ConvertXyToPos(listPoint[0]);
        m_DogRot.transform.localEulerAngles = new Vector3(0, GetAngle(beginPos, targentPos), 0);
        listPoint.RemoveAt(0);
        timer = 0;
    }

    /// <summary>
    /// 刷新
    /// </summary>
    public void onUpdate()
    {

        if (!isAppear)
        {
            return;
        }
        if (!isCatch)
        {
            CheckRabbit();
        }
        if (!isCatch)
        {
            if (m_DogState == DogState.Idle)
            {
                idleTimer += Time.deltaTime;
                // After more than idleRepeatTime (1 s) in Idle, the dog enters Move and gets a new
                // path.
                if (idleTimer > idleRepeatTime)
                {
                    m_DogState = DogState.Move;
                    idleTimer = 0;
                }
            }
            else if (m_DogState == DogState.Move)
            {
                // timer rises by moveSpeed per second, so at speed 2 a leg takes about 0.5 s. Once
                // the dog is within 0.1 units, the next leg starts, or it returns to Idle when the
                // path is used up. Lerp clamps at 1, so the last frame lands exactly on the target
                // and always passes the 0.1 test.
                if (timer < 1)
                {
                    timer += Time.deltaTime * moveSpeed;
                    m_Dog.transform.localPosition = Vector3.Lerp(beginPos, targentPos, timer);
                    if (Vector3.Distance(m_Dog.transform.localPosition, targentPos) < 0.1f)
                    {
                        if (listPoint.Count > 0)
                        {
                            MoveStep();
                        }
                        else
                        {
                            m_DogState = DogState.Idle;
                            timer = 0;
                        }
                    }
                }
            }
        }
        else
        {
            if (m_DogState == DogState.Idle)
            {

            }
            else if (m_DogState == DogState.Move)
            {
                // Same stepping as wandering, but finishing the path ends the chase by clearing
                // isCatch, so rabbit checks resume on the next tick.
                if (timer < 1)
                {
                    timer += Time.deltaTime * moveSpeed;
                    m_Dog.transform.localPosition = Vector3.Lerp(beginPos, targentPos, timer);
                    if (Vector3.Distance(m_Dog.transform.localPosition, targentPos) < 0.1f)
                    {
                        if (listPoint.Count > 0)
                        {
                            MoveStep();
                        }
                        else
                        {
                            m_DogState = DogState.Idle;
                            timer = 0;
                            isCatch = false;
                        }
                    }
                }
            }
        }

    }

    private void CheckRabbit()
    {
        // Only visible rabbits are tested, in list order; the first match ends the search.
        for (int i = 0; i < Singleton.Instance.m_SceneBuild.m_RabbitControl.m_ListRabbitItem.Count; i++)
        {
            if (!Singleton.Instance.m_SceneBuild.m_RabbitControl.m_ListRabbitItem[i].isAppear)
            {
                continue;
            }
            Vector2Xy xy = Singleton.Instance.m_SceneBuild.ConvertPosToXy(Singleton.Instance.m_SceneBuild.m_RabbitControl.m_ListRabbitItem[i].m_Rabbit.transform.localPosition);
            Vector2Xy xy2 = Singleton.Instance.m_SceneBuild.ConvertPosToXy(m_Dog.transform.localPosition);
            // A chase starts when the rabbit is within 2 cells on both axes but not on the dog's
            // own cell. For example, a dog at (3,4) and a rabbit at (5,3) differ by 2 and 1, so
            // the dog sets isCatch and enters Move with a path to the rabbit.
            if (Mathf.Abs(xy.x - xy2.x) <= 2 && Mathf.Abs(xy.y - xy2.y) <= 2)
            {

                if (xy2.x != xy.x || xy2.y != xy.y)
                {
                    CatchRabbitItem = Singleton.Instance.m_SceneBuild.m_RabbitControl.m_ListRabbitItem[i].m_Rabbit;
                    isCatch = true;
                    Singleton.Instance.m_MusicMgr.PlayerSound("dog", 1f);
                    moveSpeed = 2f;
                    // Passing through None forces the Move entry code to run even if the dog was
                    // already moving.
                    m_DogState = DogState.None;
                    m_DogState = DogState.Move;
                    return;
                }
            }

            // IsSameLine only sets the flag and leaves the current state as it is.
            if (Singleton.Instance.m_SceneBuild.IsSameLine(xy2, xy))
            {
                isCatch = true;
                return;
            }
        }
        // No rabbit matched, so chase mode is cleared.
        moveSpeed = 2f;
        isCatch = false;
    }

    /// <summary>
    /// Returns a yaw in degrees for facing from a to b on the XZ plane, with 0 toward +z and 90
    /// toward +x. The arctangent of x/z is shifted by ±180 when z is negative: b−a = (1,−1) gives
    /// −45+180 = 135, and (−1,−1) gives 45−180 = −135. Pure axis directions return fixed values,
    /// and equal points give 0.
    /// </summary>
    private float GetAngle(Vector3 a, Vector3 b)
    {
        b.x -= a.x;
        b.z -= a.z;
        float temp = 0;
        if (b.x == 0 && b.z == 0)
        {
            return 0;
        }
        if (b.x > 0 && b.z > 0)
        {
            temp = 0;
        }
        else if (b.x > 0 && b.z == 0)
        {
            return 90;
        }
        else if (b.x > 0 && b.z < 0)
        {
            temp = 180;
        }
        else if (b.x == 0 && b.z < 0)
        {
            return 180;
        }
        else if (b.x < 0 && b.z < 0)
        {
            temp = -180;
        }
        else if (b.x < 0 && b.z == 0)
        {
            return -90;
        }
        else if (b.x < 0 && b.z > 0)
        {
            temp = 0;
        }
        float angle = Mathf.Atan(b.x / b.z) * 180 / Mathf.PI + temp;
        return angle;
    }

    /// <summary>
    /// 关卡重置
    /// </summary>
    public void Reset()
    {
        // Clears timers and flags, hides the dog and sets the state to None so the Idle assignment
        // in the next Appear takes effect; m_Dog must already exist from an earlier Appear.
        timer = 0;
        idleTimer = 0;
        isCatch = false;
        isAppear = false;
        m_Dog.SetActive(false);
        m_DogState = DogState.None;
    }
}
