/*
 * Opens the GM view after a hidden tap sequence: left taps record 0, right taps record 1. Each tap
 * restarts a two-second timer, and Update discards the recorded taps once two seconds pass with no
 * tap.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class GMCodeUI : MonoBehaviour
{
    List<int> listCode;
    /// <summary>
    /// Required pattern of twelve taps: three left, three right, three left, three right.
    /// </summary>
    List<int> listNeedCode =new List<int>{0,0,0,1,1,1,0,0,0,1,1,1};
    float codeTimer;
    bool IsCode;

    Button btn_Left;
    Button btn_Right;

    public GMCodeUI()
    {
        listCode = new List<int>();
    }

    void Awake()
    {
        btn_Left = Gutil.FindChirdInParent("btn_Left", transform).GetComponent<Button>();
        btn_Left.onClick.AddListener(OnClickLeft);

        btn_Right = Gutil.FindChirdInParent("btn_Right", transform).GetComponent<Button>();
        btn_Right.onClick.AddListener(OnClickRight);
    }


    void Update()
    {
        if(IsCode)
        {
            codeTimer += Time.deltaTime;
            if(codeTimer >= 2)
            {
                listCode.Clear();
                IsCode = false;
            }
        }
    }

    void OnClickLeft()
    {
        IsCode = true;
        codeTimer = 0;
        listCode.Add(0);
    }

    void OnClickRight()
    {
        IsCode = true;
        codeTimer = 0;
        listCode.Add(1);
        // Checked only on a right tap when exactly twelve taps are stored; extra taps push the
        // count past twelve, so a retry needs the two-second pause to clear the list.
        if(listCode.Count == listNeedCode.Count)
        {
            bool IsRight = true;
            for (int i = 0; i < listNeedCode.Count; i++)
            {
                if(listNeedCode[i] != listCode[i])
                {
                    IsRight = false;
                }
            }
            if(IsRight)
            {
                Singleton.Instance.m_UIMgr.Show(ViewName.GM, new GMView());
            }
        }
    }
}
