/*
 * Drives the mower across the grid. Directional events start a move from one cell to the next, and
 * OnUpdate moves the car along it each frame. OnUpdate also sweeps three ray points to cut any
 * grass they pass over, and it counts the distance driven as oil. Move turns the current position
 * into a grid cell, asks SceneBuild whether the step is allowed and where it ends, and sets the
 * timer, speed and rotation that OnUpdate then uses. If a different direction is pressed during a
 * move, it is kept in m_RemberInputType and replayed when the move ends. Awake must run before
 * OnUpdate, because it builds the model, the ray list and the reward effect that OnUpdate uses.
 */
using System.Collections.Generic;
using UnityEngine;

public class Player : MonoBehaviour
{
    
    private Vector3 beginPos = Vector3.zero;  //移动前位置
    /// <summary>
    /// Set by Move from SceneBuild.MovePos. OnUpdate lerps from beginPos toward this point.
    /// </summary>
    private Vector3 targertPos = Vector3.zero;  //移动后位置
    private Vector3 playerPos = Vector3.zero;  //玩家世界坐标
    private Vector2Xy m_CurXy = new Vector2Xy();  //移动前Xy坐标
    private GameObject m_Lawn2;
    private GameObject m_SkinPos; //车的位置
    private GameObject m_CarEffectPos;
    public bool m_IsMove; //移动中
    /// <summary>
    /// Lerp uses timer*2, so the car reaches targertPos at 0.5. Once timer is above 0.9, the next
    /// frame ends the move.
    /// </summary>
    private float timer = 0;    //移动到哪了
    private LayerMask m_LayerMask;
    private GameObject m_RayPos1, m_RayPos2, m_RayPos3;
    /// <summary>
    /// Filled in Awake with the three ray points, in order. OnUpdate indexes m_oriPos by the same
    /// positions.
    /// </summary>
    private List<GameObject> m_RayList = new List<GameObject>(); //位置集合
    /// <summary>
    /// Holds each ray point's world position from before this frame's step, so the segment it swept
    /// can be cast afterwards.
    /// </summary>
    private Vector3[] m_oriPos = new Vector3[3] { Vector3.zero, Vector3.zero, Vector3.zero };

    /// <summary>
    /// Seconds one move takes at base rate: the move distance divided by totalSpeed, recomputed in
    /// each Move.
    /// </summary>
    private float speed = 1; //移动速度
    public float totalSpeed = 4.5f;
    public GameObject cutEffect;
    float effectTimer = 0; //切割特效计时
    float effectContinueTime = 0.2f; //切割特效持续时间
    private float shakeTimer = 0; //振动计时器
    public InputType m_InputType = InputType.None; //移动方向
    /// <summary>
    /// A direction pressed during a move, replayed by OnUpdate when the move finishes. None means
    /// nothing is waiting.
    /// </summary>
    private InputType m_RemberInputType= InputType.None;
    private float costOil = 0; //抵达目标点后的耗油量


    //BUFF油
    private float curOil = 0; //保存之前耗油数值，最重一次性赋值到costOil上
    /// <summary>
    /// Start point of the current leg. Init and each successful Move update it.
    /// </summary>
    private Vector3 SavePos; //保存位置，计算之前移动距离
    private GameObject m_RewardEffect;
    /// <summary>
    /// Every set broadcasts UpdateOil with the new value, including the zeros set in Reset and
    /// Relife.
    /// </summary>
    public float m_CostOil
    {
        get { return costOil; }
        set
        {
            costOil = value;
            Singleton.Instance.m_EventMgr.DisEvent(EventName.UpdateOil, costOil);
        }
    }

    /// <summary>
    /// Uses the same angles as the four input callbacks, so a remembered direction is replayed with
    /// the right facing. Only these four keys exist.
    /// </summary>
    private Dictionary<InputType, Vector3> dicRot = new Dictionary<InputType, Vector3>
    {
        {InputType.Up,new Vector3(0,0,0) },
        {InputType.Down,new Vector3(0,180,0) },
        {InputType.Right,new Vector3(0,90,0) },
        {InputType.Left,new Vector3(0,-90,0) },
    };

    void Awake()
    {
        // Each of these handlers is removed again in OnDestroy.
        Singleton.Instance.m_EventMgr.AddEvent(EventName.Up, UpCallBack);
        Singleton.Instance.m_EventMgr.AddEvent(EventName.Down, DownCallBack);
        Singleton.Instance.m_EventMgr.AddEvent(EventName.Left, LeftCallBack);
        Singleton.Instance.m_EventMgr.AddEvent(EventName.Right, RightUpCallBack);        
          
        // The skin and effect anchors must be found before UpdateSkin and the effects below, which
        // attach to them.
        m_SkinPos = Gutil.FindChirdInParent("SkinPos", transform);
        m_CarEffectPos = Gutil.FindChirdInParent("CarEffectPos", transform);
        UpdateSkin();  

        m_RayPos1 = Gutil.FindChirdInParent("RayPos1",transform);
        m_RayPos2 = Gutil.FindChirdInParent("RayPos2",transform);
        m_RayPos3 = Gutil.FindChirdInParent("RayPos3",transform);
        m_RayList.Add(m_RayPos1);
        m_RayList.Add(m_RayPos2);
        m_RayList.Add(m_RayPos3);
        // Ray hits are limited to layers 8 and 12.
        m_LayerMask =(LayerMask)(1<<12)|(1<<8);



        EffectMgr.Instance.ShowEffectLocal("Perfabs/Effects/E_car_changtaiyanchen", m_CarEffectPos,Vector3.zero,true);
        // The reward effect is kept so OnUpdate can switch it on and off; it starts hidden.
        m_RewardEffect=EffectMgr.Instance.ShowEffect("Perfabs/Effects/jinbi", m_SkinPos, Vector3.zero,true);
        m_RewardEffect.SetActive(false);
    }

    public void Init()
    {
        // Oil is measured from this point, so call Init before the first Move of a round;
        // otherwise SavePos stays at zero.
        SavePos = transform.localPosition;
    }


    /// <summary>
    /// Multiplier on movement progress in OnUpdate. Reset and Relife put it back to 1.
    /// </summary>
    public float slowPersent = 1;

    /// <summary>
    /// 更换皮肤
    /// </summary>
    void UpdateSkin()
    {
        // The model is created only once; later calls keep the existing instance.
        if (m_Lawn2 == null)
        {
            m_Lawn2 = Gutil.InstanceGameObject("Perfabs/Goods/Lawn mower_02", m_SkinPos);
        }     
    }

    private void OnDestroy()
    {
        // Matches the four registrations in Awake.
        Singleton.Instance.m_EventMgr.RemoveEvent(EventName.Up, UpCallBack);
        Singleton.Instance.m_EventMgr.RemoveEvent(EventName.Down, DownCallBack);
        Singleton.Instance.m_EventMgr.RemoveEvent(EventName.Left, LeftCallBack);
        Singleton.Instance.m_EventMgr.RemoveEvent(EventName.Right, RightUpCallBack);
    }
    void UpCallBack(int id, object param)
    {
        Move(InputType.Up, new Vector3(0,0,0));
    }
    void DownCallBack(int id, object param)
    {
        Move(InputType.Down, new Vector3(0, 180, 0));
    }
    void LeftCallBack(int id, object param)
    {
        Move(InputType.Left, new Vector3(0, -90, 0));
    }
    void RightUpCallBack(int id, object param)
    {
        Move(InputType.Right, new Vector3(0, 90, 0));
    }
    /// <summary>
    /// Nothing moves in farm mode or after the game has ended.
    /// </summary>
    void Move(InputType inputType,Vector3 rot)
    {
        if (Singleton.Instance.m_GameMgr.m_IsFarmModel)
        {
            return;
        }
        if (Singleton.Instance.m_GameMgr.m_IsGameEnd)
        {
            return;
        }
        // During a move, the same direction is ignored. Any other direction is remembered for
        // replay, then the checks below decide whether it also takes effect now.
        if (m_IsMove && m_InputType != InputType.None)
        {
            //上下左右输入一样,不相应
            if (m_InputType == inputType)
                return;

            //记录输入点不一样，可以判断移动到下一位置时转向
            m_RemberInputType = inputType;  
   
            // Input types are split into groups by whether their value is above or below 10. A
            // direction from the other group than the current move only stays remembered.
            if ((int)m_InputType > 10 && (int)inputType < 10)
                return;
            if ((int)m_InputType < 10 && (int)inputType > 10)
                return;
        }
  
        //根据当前所处世界坐标找出自身Xy坐标
        m_CurXy = Singleton.Instance.m_SceneBuild.ConvertPosToXy(transform.localPosition);


        // The cell is worked out from the current position, which may be partway through a move.
        // If SceneBuild refuses the step, no state changes.
        if (Singleton.Instance.m_SceneBuild.IsCanMove(m_CurXy, inputType))
        {
            m_InputType = inputType; //移动方向
            beginPos = this.transform.localPosition;
            // The third argument to MovePos is passed as 0.
            targertPos = Singleton.Instance.m_SceneBuild.MovePos(m_CurXy, inputType,0);
            m_Lawn2.transform.localEulerAngles =rot;
            m_CarEffectPos.transform.localEulerAngles = rot;
            // Example: a 9-unit move with totalSpeed 4.5 gives speed 2.
            speed = Vector3.Distance(beginPos, targertPos) /totalSpeed;
            // The new move uses up any remembered input.
            m_RemberInputType = InputType.None;
            m_IsMove = true;
            timer = 0;

            //计算累积耗油量
            curOil = curOil + Vector3.Distance(SavePos, transform.localPosition);
            // The finished leg has already been added to curOil above. Starting a new leg here
            // keeps the running total from counting any distance twice.
            SavePos = transform.localPosition;
        }
    }

    public void OnUpdate()
    {
        // The reward effect is visible only while the buff flag is true.
        m_RewardEffect.SetActive(Singleton.Instance.m_GameDataMgr.m_BuffTime);
        if (m_IsMove)
        {
            // Publishes the live oil figure: finished legs plus the straight-line distance of the
            // current one.
            m_CostOil = curOil + Vector3.Distance(SavePos,transform.localPosition);
            // Records where each ray point is before this frame's step.
            for (int i = 0; i < m_RayList.Count;i++)
            {
                m_oriPos[i] = m_RayList[i].transform.position;
            }
         
            if (timer <= 0.9f)
            {
                //移动
                timer += (Time.deltaTime/speed)*slowPersent*(1+ Singleton.Instance.m_GameMgr.m_BuildMgr.GetBuildAttribute(BuildAttributeType.MoveSpeed));
                // timer rises by deltaTime/speed, scaled by slowPersent and by 1 plus the
                // move-speed build attribute. Example: with speed 2 and no modifiers it rises 0.5
                // per second, so Lerp(timer*2) reaches the target after 1 second.
                transform.localPosition = Vector3.Lerp(beginPos, targertPos, timer*2);
                // Within 0.1 of the target, timer jumps to 1, so the next frame takes the finish
                // branch.
                if (Vector3.Distance(this.transform.localPosition, targertPos) < 0.1f)
                {
                    timer = 1f;
                }
            }
            else
            {
                // The move ends here. A remembered direction starts a new move right away, using
                // its dicRot angle.
                m_IsMove = false;
                timer = 0;
                if (m_RemberInputType != InputType.None)
                {
                    Move(m_RemberInputType, dicRot[m_RemberInputType]);
                }
            }

            // Casts each ray point's path for this frame, from its old position to its new one, so
            // grass passed between frames is still hit. When the car did not move, the ray length
            // is 0.
            for (int i = 0; i < m_RayList.Count; i++)
            {
                float disticLength = (m_RayList[i].transform.position - m_oriPos[i]).magnitude;
                Vector3 dir = (m_RayList[i].transform.position - m_oriPos[i]);
                RaycastHit[] hits;
                hits = Physics.RaycastAll(m_oriPos[i], dir, disticLength, m_LayerMask);
                if (hits.Length > 0)
                {
                    for (int j = 0; j < hits.Length; j++)
                    {
                        // Only objects tagged "gress" are handled. Each one must have a
                        // GressSmallItem component.
                        if (hits[j].transform.CompareTag("gress"))
                        {
                            GressSmallItem gressItem = hits[j].transform.GetComponent<GressSmallItem>();
                            // The counter and crop effect advance only for grass not yet cut. Cut
                            // and Play below run for every hit.
                            if (!gressItem.isCut)
                            {
                                
                                cutIndex++;
                                EffectMgr.Instance.ShowEffectLocal(Singleton.Instance.m_SceneBuild.dicCropsEffectPath[Singleton.Instance.m_SceneBuild.m_CropsType], m_CarEffectPos, Vector3.zero, false);
                            }

                            // Passes the index of the ray point that hit. Play gets the running
                            // cut count.
                            gressItem.Cut(i);
                            gressItem.Play(cutIndex);
                            // Any hit keeps the shake running for effectContinueTime more.
                            effectTimer = effectContinueTime;
                        }
                    }
                }
            }


            // shakeTimer builds up only while the cut effect window is open.
            if (effectTimer>0)
            {
                effectTimer -= Time.deltaTime;
                shakeTimer += Time.deltaTime;
                isShake = true;
            }
            else
            {
                isShake = false;
            }
            // At most one vibration every 30 ms, and only if the setting m_MobleOpen is on.
            if (isShake && shakeTimer > 30f / 1000)
            {
                shakeTimer = 0;
                if (Singleton.Instance.m_GameDataMgr.m_MobleOpen)
                {
                    Singleton.Instance.m_GSdk.Shake(30, 1);
                }
            }
        
        }
        else
        {
            // When standing still, a leftover cut window is dropped so no shake carries into the
            // next move.
            effectTimer = 0;
        }
        
    }

    /// <summary>
    /// Running count of grass pieces cut for the first time. Only Reset clears it.
    /// </summary>
    int cutIndex = 0; //切断途中草地块的排数 

    /// <summary>
    /// Sets the game as ended in the Result state, shows the fail view and closes the gameplay
    /// view.
    /// </summary>
    void GameEnd()
    {  
        Singleton.Instance.m_GameMgr.m_IsGameEnd = true;
        Singleton.Instance.m_GameMgr.m_GameState = GameState.Result;
        Singleton.Instance.m_UIMgr.Show(ViewName.ResultFail,new ResultFailView());
        Singleton.Instance.m_UIMgr.CloseView(ViewName.GamePlay);
    }

    bool isEnd = false;


    #region 重置状态
    /// <summary>
    /// 重置状态
    /// </summary>
    public void Reset()
    {
        // Full reset for a new round. Setting m_CostOil to 0 also broadcasts the zero.
        m_IsMove = false;
        timer = 0;
        cutIndex = 0;
        m_InputType = InputType.None;
        isShake = false;
        shakeTimer = 0;
        curOil = 0;
        m_CostOil = 0;
        slowPersent = 1;
        isEnd = false;
    }
    #endregion

    #region 复活重置状态
    /// <summary>
    /// 复活重置状态
    /// </summary>
    public void Relife()
    {
        // Unlike Reset, this keeps timer and cutIndex. A later Move sets timer back to 0 when it
        // starts.
        m_IsMove = false;
        curOil = 0;
        m_CostOil = 0;
        slowPersent = 1;
        m_InputType = InputType.None;
        isShake = false;
        shakeTimer = 0;
        isEnd = false;
    }
    #endregion

    private bool isShake = false;
    private float waitTimer;
}
