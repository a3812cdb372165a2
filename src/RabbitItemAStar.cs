/*
 * A simpler rabbit that appears at its cell once the player's oil has grown by more than 10 since
 * Init. It listens for the UpdateOil event sent by Player.m_CostOil. Appear builds the model once
 * and sets Idle. The state setter logs each change and plays the matching animation.
 */
using UnityEngine;

public class RabbitItemAStar : MonoBehaviour
{
    private RabbitState rabbitState;
    private Vector2Xy createXy;
    /// <summary>
    /// Defaults to 0, so without Init the rabbit appears once oil passes 10.
    /// </summary>
    private float grassItemCutOil;
    private GameObject m_Rabbit;
    private GameObject m_RabbitRot;
    private Animator m_Animator;
    private bool isAppear = false;
    public RabbitState m_RabbitState
    {
        get
        {
            return rabbitState;
        }
        set
        {
            // Repeating a state skips both the log and the animation restart.
            if (rabbitState == value)
            {
                return;
            }
            rabbitState = value;
            Debug.Log(rabbitState);
            switch (rabbitState)
            {
                case RabbitState.Idle:
                    m_Animator.Play("rabbit_idleA", 0, 0);                        
                    break;
                case RabbitState.Move:
                    m_Animator.Play("rabbit_walk", 0, 0);
                    break;
                case RabbitState.Plant:
                    m_Animator.Play("rabbit_plant", 0, 0);
                    break;
            }
        }
    }
    void Start()
    {
        // Listens for oil changes from Start until OnDestroy.
        Singleton.Instance.m_EventMgr.AddEvent(EventName.UpdateOil,UpdateOilCallBack);
    }

   
    private void OnDestroy()
    {
        Singleton.Instance.m_EventMgr.RemoveEvent(EventName.UpdateOil, UpdateOilCallBack);
    }

    private void UpdateOilCallBack(int id, object param)
    {
        // Example: Init at 12 triggers once oil passes 22. Appear's own guard ignores later
        // events.
        if (Singleton.Instance.m_SceneBuild.m_Player.m_CostOil - grassItemCutOil > 10f)
        {
            Appear();
        }
    }

    public void Init(Vector2Xy xy)
    {
        createXy = xy;
        grassItemCutOil = Singleton.Instance.m_SceneBuild.m_Player.m_CostOil;
    }

    public void Appear()
    {
        if (isAppear)
            return;
        // isAppear is never cleared here, so it appears only once.
        isAppear = true;
        if (m_Rabbit == null)
        {
            m_Rabbit = new GameObject("Rabbit");
            m_Rabbit.transform.parent = this.transform;
        }        
        if(m_RabbitRot==null)
        {
            m_RabbitRot = Gutil.InstanceGameObject("Perfabs/Goods/A_rabbit_01", m_Rabbit);
            m_Animator = m_RabbitRot.GetComponent<Animator>();
        }
        Vector3 pos = Singleton.Instance.m_SceneBuild.ConvertXyToPos(createXy);
        // Unlike RabbitItem, the rabbit is placed directly on the cell with no jump.
        m_Rabbit.transform.localPosition = pos;
        m_RabbitState = RabbitState.Idle;
    }
    /// <summary>
    /// The body is empty.
    /// </summary>
    public void onUpdate()
    {

    }
}
