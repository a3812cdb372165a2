/*
 * Controls one rabbit: a hole marker placed by Init, and a rabbit model that Appear raises in a
 * jump from one unit below its cell before it idles. The m_RabbitState setter plays the matching
 * animation. For Move, it also gets an A* path from SceneBuild and starts the first step. When an
 * object tagged car or Dog touches the rabbit, it is handed back to RabbitControl's pool, which
 * calls Reset. RabbitControl calls onUpdate, which does nothing until Appear has run.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class RabbitItem : MonoBehaviour
{
    /// <summary>
    /// -1 until Init records the oil. While it is negative, UpdateOilCallBack never triggers.
    /// </summary>
    private float grassItemCutOil = -1;
    private RabbitState rabbitState;
    private GameObject m_Hole;
    private Animator m_Animator;
    public GameObject m_Rabbit;
    private GameObject m_RabbitRot;
    private Vector2Xy createXy;
    private bool isShowRabbit = false;
    /// <summary>
    /// RabbitControl reads this in its win check: an appeared rabbit blocks the win.
    /// </summary>
    public bool isAppear = false;
    private Vector2Xy curXy = new Vector2Xy();
    private Vector3 beginPos = Vector3.zero;
    private Vector3 targentPos = Vector3.zero;
    private float moveSpeed = 1.0f; //移动速度 一秒移动距离
    private float timer = 0;//移动时计时器
    private float plantTimer;//种植时计时器
    private float plantedTimer;
    private float idleTimer;//闲置时间计时器
    private float plantRepeatTime = 4; //种植间隔时间
    private float idleRepeatTime = 1;//闲置间隔时间
    private bool isHaveGress = false;//种植前检测是否交界
    private bool isPlant = false;
    private bool isPlanted = false;
    private GameObject plantItem = null;
    private List<Vector2Xy> listPoint = new List<Vector2Xy>();
    private float jumpTimer = 0;
    private bool isJump = false;
    private RabbitPlantTips RabbitPlantTips;
    public RabbitState m_RabbitState
    {
        get
        {
            return rabbitState;
        }
        set
        {
            // Setting the same state again does nothing, so the animation is not restarted.
            if (rabbitState == value)
            {
                return;
            }
            rabbitState = value;

            switch (rabbitState)
            {
                case RabbitState.Idle:
                    m_Animator.Play("rabbit_idleA", 0, 0);
                    break;
                case RabbitState.Move:
                    m_Animator.Play("rabbit_walk", 0, 0);
                    curXy = Singleton.Instance.m_SceneBuild.ConvertPosToXy(m_Rabbit.transform.localPosition);                  
                    // MoveStep takes the first path point, so the path must not be empty.
                    listPoint = Singleton.Instance.m_SceneBuild.GetAstarPoint(curXy);
                    MoveStep();
                    break;
                case RabbitState.Plant:
                    m_Animator.Play("rabbit_plant", 0, 0);                   
                    break;
                    case RabbitState.Jump:
                    m_Animator.Play("rabbit_jump", 0, 0);
                    break;
            }
        }
    }

    private void UpdateOilCallBack(int id, object param)
    {
        // Appears once the player's oil has grown by more than 10 since Init. Example: Init at 25
        // triggers once oil passes 35.
        if (Singleton.Instance.m_SceneBuild.m_Player.m_CostOil - grassItemCutOil > 10f&& grassItemCutOil>=0)
        {
            Appear();
        }
    }

    public void ShowRabbit(Vector2Xy xy)
    {
        // Goes straight to Appear without placing a hole.
        createXy = xy;
        Appear();
    }


    public void Init(Vector2Xy xy)
    {
        createXy = xy;
        // Records the oil reached at creation, for UpdateOilCallBack to compare against.
        grassItemCutOil = Singleton.Instance.m_SceneBuild.m_Player.m_CostOil;
        if (m_Hole == null)
        {
            // The hole is created once, under RabbitControl's object, and reused when the item
            // comes back from the pool.
            m_Hole = Gutil.InstanceGameObject("Perfabs/Goods/Rabbit hole", Singleton.Instance.m_SceneBuild.m_RabbitControl.gameObject);
        }
        Vector3 pos = Singleton.Instance.m_SceneBuild.ConvertXyToPos(createXy);
        m_Hole.transform.localPosition = pos;
        Color col= m_Hole.transform.GetChild(0).GetComponent<MeshRenderer>().material.color;
        col = new Color(col.r,col.g, col.b,1);
        m_Hole.SetActive(true);
    }

    public void Appear()
    {
        // Appear runs once per use of the item; Reset clears isAppear. It also does nothing once
        // the game has ended.
        if (isAppear)
            return;
        if (Singleton.Instance.m_GameMgr.m_IsGameEnd)
            return;
        isAppear = true;
        // The holder object and the model are built once and kept across pool reuse.
        if (m_Rabbit == null)
        {
            m_Rabbit = new GameObject("Rabbit");
            m_Rabbit.transform.parent = this.transform; 
        }
        if (m_RabbitRot == null)
        {
            m_RabbitRot = Gutil.InstanceGameObject("Perfabs/Goods/A_rabbit_01", m_Rabbit);
            // The trigger callback is attached here, so removal by contact works only after the
            // model exists.
            m_RabbitRot.AddComponent<EventItem>().Init(OnEventTriggerEnter);
            m_Animator = m_RabbitRot.GetComponent<Animator>();
        }
        Vector3 pos= Singleton.Instance.m_SceneBuild.ConvertXyToPos(createXy);
        // Starts one unit below the cell. onUpdate raises it to y = 0 during the jump.
        m_Rabbit.transform.localPosition =pos-new Vector3(0,1,0);
        m_Rabbit.SetActive(true);
        m_RabbitRot.transform.localEulerAngles = new Vector3(0,180,0);
        // isJump makes onUpdate run the jump before anything else.
        isJump = true;       
        m_RabbitState = RabbitState.Jump;
    }

    private void OnEventTriggerEnter(string str,Collider other)
    {
        Debug.Log(other.tag);
        if (other.tag == "car")
        {
            // Both tags are handled the same way. The effect plays at the rabbit's position, then
            // the item goes back to the pool.
            EffectMgr.Instance.ShowEffectAtPos("Perfabs/Effects/Animal disappearance", transform.parent.gameObject, m_Rabbit.transform.position, false);
            Singleton.Instance.m_SceneBuild.m_RabbitControl.RemoveRabbitItem(this);
        }
        if(other.tag== "Dog")
        {
            EffectMgr.Instance.ShowEffectAtPos("Perfabs/Effects/Animal disappearance", transform.parent.gameObject, m_Rabbit.transform.position, false);
            Singleton.Instance.m_SceneBuild.m_RabbitControl.RemoveRabbitItem(this);
        }
    }

    void MoveStep()
    {
        // Faces the next path point and removes it from the list; timer restarts for that leg.
        beginPos = m_Rabbit.transform.localPosition;
        targentPos = Singleton.Instance.m_SceneBuild.ConvertXyToPos(listPoint[0]);
        m_RabbitRot.transform.localEulerAngles = new Vector3(0, GetAngle(beginPos, targentPos), 0);
        listPoint.RemoveAt(0);
        timer = 0;
    }

    public void onUpdate()
    {       
        if (!isAppear)
            return;


        if (isJump == true)
        {
            jumpTimer += Time.deltaTime;
            // Lerps toward y = 0 with t equal to the time elapsed in the jump, so the rise eases
            // in and lands when t reaches 1.
            m_Rabbit.transform.localPosition = Vector3.Lerp(m_Rabbit.transform.localPosition, new Vector3(m_Rabbit.transform.localPosition.x, 0, m_Rabbit.transform.localPosition.z), jumpTimer);
            // After just over a second, the jump ends and the rabbit idles.
            if(jumpTimer > 1)
            {
                isJump = false;
                m_RabbitState = RabbitState.Idle;
            }
            return;
        }      
       

        // jumpTimer is not cleared after the jump ends above 1, so on the next frame this branch
        // raises it further past 1 and hides the hole.
        if (m_Hole != null && m_Hole.activeSelf)
        {
            jumpTimer += Time.deltaTime;
           Color startCol= m_Hole.transform.GetChild(0).GetComponent<MeshRenderer>().material.color;            
            Color targetCol = Color.Lerp(startCol, new Color(startCol.r, startCol.g, startCol.b, 0), jumpTimer);
            if(jumpTimer>1)
            {
                m_Hole.SetActive(false);              
            }
        }
    }

    /// <summary>
    /// Returns a yaw in degrees for facing from a to b on the XZ plane. Examples with offset (x,
    /// z): (1,1) gives 45, (1,-1) gives 135, (-1,-1) gives -135, (-1,1) gives -45.
    /// </summary>
    float GetAngle(Vector3 a,Vector3 b)
    {
        b.x-=a.x;
        b.z -= a.z;
        float dir = 0;
        // Zero offset, or a straight +z offset (which matches no branch and gives atan(0) = 0),
        // faces 0.
        if (b.x == 0 && b.z == 0)
            return 0;
        if (b.x>0&&b.z>0)
        {
            dir = 0;
        }
        else if(b.x>0&&b.z==0)
        {
            return 90;
        }else if(b.x>0&&b.z<0)
        {
            dir = 180;
        }
        else if (b.x == 0 && b.z < 0)
        {
            return 180;
        }
        else if (b.x < 0 && b.z < 0)
        {
            dir = -180;
        }
        else if (b.x < 0 && b.z == 0)
        {
            return -90;
        }
        else if (b.x<0&&b.z>0)
        {
            dir = 0;
        }

        // dir moves atan's -90..90 range into the quadrants where z is negative.
        float angle = Mathf.Atan(b.x / b.z)* Mathf.Rad2Deg + dir;       
        return angle;
    }

    /// <summary>
    /// 重置
    /// </summary>
    public void Reset()
    {
        // Destroys any planting tip attached to the rabbit.
        if (RabbitPlantTips != null)
        {
            Destroy(RabbitPlantTips.gameObject);
            
        }
        // None has no case in the setter, so no animation is played.
        m_RabbitState = RabbitState.None;
        timer = 0;
        idleTimer = 0;
        plantTimer = 0;
        plantedTimer = 0;
        isAppear = false;
        isPlant = false;
        isPlanted = false;
        isJump = false;
        jumpTimer = 0;
        plantItem = null;
        isHaveGress = false;   
        // Only the rabbit is hidden. The hole is left as onUpdate last set it.
        if (m_Rabbit!=null)
        {
            m_Rabbit.SetActive(false);
        }
    }
}
