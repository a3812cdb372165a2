/*
 * Tracks which views are open and wires up the UI roots at startup. Init locates the scene Canvas,
 * adds a LowLayer child and moves the Canvas and EventSystem under the Singleton object. Show
 * registers a view once by name and calls its OnRegister then Init. CloseView reverses this with
 * OnUnRegister then Exit, removes the view, and frees memory and all timers. Views are looked up
 * by name through GetView.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class ViewData
{
    public ViewName m_ViewName;
    public ViewBase m_ViewBase;
    public ViewName m_PreView;
}

public class UIManager
{
    private ViewName m_CurView;
    private ViewName m_Preview;

    private GameObject m_EventSystem;

    public RectTransform m_LowLayer;

    private Stack<ViewData> m_StackView = new Stack<ViewData>();

    private Canvas m_Cavas;

    private Dictionary<ViewName, ViewBase> m_DicView = new Dictionary<ViewName, ViewBase>();

    public void Init()
    {
        m_Cavas = GameObject.Find("Canvas").GetComponent<Canvas>();

        var tmep = new GameObject("LowLayer");
        tmep.transform.SetParent(m_Cavas.transform);
        m_LowLayer = tmep.AddComponent<RectTransform>();
        m_LowLayer.transform.localPosition = Vector3.zero;

        m_EventSystem = GameObject.Find("EventSystem");

        m_Cavas.transform.SetParent(Singleton.Instance.transform);
        m_EventSystem.transform.SetParent(Singleton.Instance.transform);
    }

    public void Show(ViewName viewName,ViewBase viewBase)
    {
        // Showing a name that is already open is ignored, so the view's hooks are not run twice.
        if (m_DicView.ContainsKey(viewName))
        {
            return;
        }
     
        if (!m_DicView.ContainsKey(viewName))
        {
            m_DicView.Add(viewName,viewBase);
        }
        // The previous view is updated only when leaving a view other than Main.
        if (m_CurView != ViewName.Main)
        {
            m_Preview = m_CurView;
        }
        m_CurView = viewName;
        viewBase.OnRegister();
        viewBase.Init();

    }

    public void BackView(ViewName viewName)
    {

    }

    public void CloseView(ViewName viewName)
    {
        if (m_DicView.ContainsKey(viewName))
        {
            ViewBase viewBase =  m_DicView[viewName];
            viewBase.OnUnRegister();

            viewBase.Exit();
            m_DicView.Remove(viewName);
            // Closing any view also cancels every timer in the shared TimeUtil, not only those of
            // the closed view.
            GC.Collect();
            Resources.UnloadUnusedAssets();
            Singleton.Instance.m_TimeUtil.CancelTimerAll();
        }
    }
 
    public ViewBase GetView(ViewName viewName)
    {

        if (m_DicView.ContainsKey(viewName))
        {
            return m_DicView[viewName];
        }
        // Returns null for a name that is not currently shown.
        return null;
    }

    public Canvas GetCanvas()
    {
        if (m_Cavas == null)
        {
            m_Cavas = GameObject.Find("Canvas").GetComponent<Canvas>();
        }
        return m_Cavas;
    }

}

public abstract class ViewBase
{

    public virtual void Init()
    {

    }
    public virtual void OnRegister()
    {

    }

    public virtual void OnUnRegister()
    {


    }

    public virtual void BackToMe()
    {

    }

    public virtual void Exit()
    {   

    }

}
