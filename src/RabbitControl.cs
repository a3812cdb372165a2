/*
 * Keeps a level's rabbits as a pool of RabbitItem components. BuildRabbitItem takes a spare one or
 * creates a new child object, and RemoveRabbitItem resets an item, moves it far away and returns
 * it to the spare list. m_ListRabbitItem holds the live rabbits, which onUpdate updates each
 * frame. The win check also runs when a rabbit is removed. If enough grass is cut, the game is
 * still being played and no live rabbit has appeared, GameEnd is scheduled to show the result
 * view.
 */
using System.Collections.Generic;
using UnityEngine;

public class RabbitControl : MonoBehaviour
{
    private GameObject m_Rabbit;
    private GameObject m_RabbitRot;
    /// <summary>
    /// Live rabbits. InitGuide reads its first entry.
    /// </summary>
    public List<RabbitItem> m_ListRabbitItem = new List<RabbitItem>();
    /// <summary>
    /// Spare items waiting for reuse. BuildRabbitItem takes them from the front.
    /// </summary>
    private List<RabbitItem> m_ListRabbitItemCatch = new List<RabbitItem>();

    public void Init()
    {
        Td_Default.Param tdDefault = TableMgr.Instance.GetDefault(1);

        // IsCreateRabbit returns false, so this loop does not run.
        if (IsCreateRabbit())
        {
          int num = CreateRabbitNum();
            for (int i = 0; i < num; i++)
            {
                GressItem item= Singleton.Instance.m_SceneBuild.GetGressItem();
                item.InitRabbitItem();
            }
        }
    }

    public void InitGM()
    {        
        GressItem item = Singleton.Instance.m_SceneBuild.GetGressItem();
        item.InitRabbitItem();
    }
    
    //初始化教学
    public void InitGuide()
    {
        // Shown once per device: the PlayerPrefs flag is set to 1 after the first showing.
        if (PlayerPrefs.GetInt("RabbitGuide",0)!=1)
        {
            Singleton.Instance.m_UIMgr.Show(ViewName.RabbitGuide,new RabGuideView());
            RabGuideView view = (RabGuideView)Singleton.Instance.m_UIMgr.GetView(ViewName.RabbitGuide);
            // Needs at least one live rabbit with its model built, because it points the guide
            // mask at the first one.
            view.MoveMask(m_ListRabbitItem[0].m_Rabbit.transform.position);
            // Pauses the game while the guide is open.
            Singleton.Instance.m_GameMgr.m_GameState = GameState.Pause;
            PlayerPrefs.SetInt("RabbitGuide", 1);
        }
    }

    bool IsCreateRabbit()
    {
        return false;
    }
    int CreateRabbitNum()
    {
        Td_Default.Param tdOne = TableMgr.Instance.GetDefault(9);
        Td_Default.Param tdTwo = TableMgr.Instance.GetDefault(10);
        Td_Default.Param tdThree = TableMgr.Instance.GetDefault(11);
        // The integer overload gives a whole number from 0 to 99.
        float r = Random.Range(0, 100);
        // Example: if table entries 9 and 10 hold 30 and 20, then r 0–29 gives 1 rabbit, 30–49
        // gives 2, and 50–99 gives none.
        if (r < tdOne.intValue)
        {
            return 1;
        }
        else if (r >= tdOne.intValue && r < tdOne.intValue + tdTwo.intValue)
        {
            return 2;
        }
        else
        {
            return 0;
        }
    }


    //兔子初始化
    public void InitRabbit(Vector2Xy xy)
    {
        RabbitItem item =BuildRabbitItem();
        item.Init(xy);
    }

    /// <summary>
    /// 胜利时兔子全出来
    /// </summary>
    public void ShowWinRabbit()
    {
        // Builds one rabbit for each grass cell in m_ListGress and makes it appear at that cell.
        for (int i = 0; i < Singleton.Instance.m_SceneBuild.m_ListGress.Count; i++)
        {
            RabbitItem item = BuildRabbitItem();
            item.ShowRabbit(Singleton.Instance.m_SceneBuild.m_ListGress[i]);
        }
    }

    RabbitItem BuildRabbitItem()
    { 
        RabbitItem item = null;
        // Reuses a spare item if there is one, otherwise creates a new child object with a
        // RabbitItem.
        if (m_ListRabbitItemCatch.Count > 0)
        {
            item = m_ListRabbitItemCatch[0];
            m_ListRabbitItemCatch.RemoveAt(0);
        }
        else
        {
            GameObject go=new GameObject("RabbitItem");
            go.transform.parent = this.transform;
            item = go.AddComponent<RabbitItem>();
        }
        // Items are activated and re-centred here, because RemoveRabbitItem leaves them inactive
        // and at x = 10000.
        item.gameObject.SetActive(true);
        item.transform.localPosition=Vector3.zero;
        m_ListRabbitItem.Add(item);
        return item;
    }
    
    public void RemoveRabbitItem(RabbitItem item)
    {
        // Removing an item that is not in the live list is allowed; it is still reset and pooled.
        if (m_ListRabbitItem.Contains(item))
        {
            m_ListRabbitItem.Remove(item);
        }
        item.Reset();
        m_ListRabbitItemCatch.Add(item);
        // Parked far away and deactivated until BuildRabbitItem reuses it.
        item.transform.localPosition = new Vector3(10000, 0, 0);
        item.gameObject.SetActive(false);
        // Win check: the cut count must reach the target, the state must be Gaming, and no live
        // rabbit may be showing.
        if (Singleton.Instance.m_SceneBuild.curGressCount >= Singleton.Instance.m_SceneBuild.gressCount&& Singleton.Instance.m_GameMgr.m_GameState == GameState.Gaming && IsRabbitClear())
        {
            //胜利
            if (!Singleton.Instance.m_GameMgr.m_IsGameEnd)
            {
                // m_IsGameEnd is checked first, so GameEnd is scheduled at most once. It runs half
                // a second later.
                Invoke("GameEnd",0.5f);
            }           
            Singleton.Instance.m_GameMgr.m_IsGameEnd = true;
        }
    }

    bool IsRabbitClear()
    {
        // An empty list counts as clear. Otherwise, one rabbit with isAppear set blocks the win.
        if (m_ListRabbitItem.Count <= 0)
        {
            return true;
        }
        for (int i = 0; i < m_ListRabbitItem.Count;i++)
        {
            if (m_ListRabbitItem[i].isAppear==true)
            {
                return false;
            }
        }
        return true;
    }

    void GameEnd()
    {
        // Does nothing if a result is already showing.
        if (Singleton.Instance.m_GameMgr.m_GameState == GameState.Result)
            return;
        Singleton.Instance.m_GameMgr.m_GameState = GameState.Result;
        Singleton.Instance.m_UIMgr.CloseView(ViewName.GamePlay);
        Singleton.Instance.m_UIMgr.Show(ViewName.Result, new ResultView());
    }

    public void onUpdate()
    {
        for (int i = 0; i < m_ListRabbitItem.Count; i++)
        {
            m_ListRabbitItem[i].onUpdate();
        }
    }

    public void Reset()
    {
        // i-- and i++ cancel out, so i stays 0. RemoveRabbitItem takes the first item out of the
        // list each time, and the loop stops when the list is empty.
        for (int i = 0; i < m_ListRabbitItem.Count; i--,i++)
        {
            RemoveRabbitItem(m_ListRabbitItem[i]);
        }
    }
}
