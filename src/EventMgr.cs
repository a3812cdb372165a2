/*
 * Keeps a list of callbacks per EventName and, on dispatch, calls them in the order they were
 * added, passing the event's integer value as id.
 */
using System.Collections.Generic;
using UnityEngine;

public class EventMgr
{
    public delegate void EventCallBack(int id, object param);

    private Dictionary<EventName, List<EventCallBack>> m_DicEvent = new Dictionary<EventName, List<EventCallBack>>();

    public void AddEvent(EventName eventName, EventCallBack callBack)
    {
        if (m_DicEvent.ContainsKey(eventName))
        {
            // A delegate equal to one already registered (same method and target) is not added a
            // second time.
            if (m_DicEvent[eventName].Contains(callBack))
            {
                Debug.Log("请勿重复添加");
            }
            else
            {
                m_DicEvent[eventName].Add(callBack);
            }
        }
        else
        {
            List<EventCallBack> temp = new List<EventCallBack>();
            temp.Add(callBack);
            m_DicEvent.Add(eventName, temp);
        }
    }

    public void RemoveEvent(EventName eventName, EventCallBack callBack)
    {
        if (m_DicEvent.ContainsKey(eventName))
        {
            if (m_DicEvent[eventName].Contains(callBack))
            {
                m_DicEvent[eventName].Remove(callBack);
                // An empty list is dropped so the key disappears with its last listener.
                if (m_DicEvent[eventName].Count <= 0)
                {
                    m_DicEvent.Remove(eventName);
                }
            }
            else
            {
                Debug.Log("未找到此事件-" + eventName);
            }
        }
        else
        {
            Debug.Log("未找到此事件-" + eventName);
        }

    }

    public void DisEvent(EventName eventName, object param = null)
    {
        if (m_DicEvent.ContainsKey(eventName))
        {
            // The key and the count are re-read on every pass, so a callback that removes
            // listeners, even the last one, does not make the loop index a missing key.
            for (int i = 0; m_DicEvent.ContainsKey(eventName) && i < m_DicEvent[eventName].Count; i++)
            {
                m_DicEvent[eventName][i]((int)eventName, param);
            }
        }
    }
}
