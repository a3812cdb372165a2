/*
 * Forwards each trigger entry on its object to one registered callback, passing the object's name
 * and the other collider.
 */
using UnityEngine;
using System;

public class EventItem : MonoBehaviour
{

    /// <summary>
    /// 碰撞回调
    /// </summary>
    Action<string, Collider> m_CallBack;

    public void Init(Action<string, Collider> callBack)
    {
        m_CallBack = callBack;
    }
    void OnTriggerEnter(Collider other)
    {
        if (m_CallBack != null)
        {
            m_CallBack(this.gameObject.name,other);
        }
    }

}
