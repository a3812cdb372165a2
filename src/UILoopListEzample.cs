/*
 * Fills a UILoopList with the integers 0 to 999 and logs the data of whichever item the list
 * reports as selected, as an error-level message.
 */
using System.Collections.Generic;
using UnityEngine;


public class UILoopListEzample : MonoBehaviour
{
    public UILoopList uiList;

    void Start()
    {
        uiList.onSelectedEvent = OnSelectedEventHandler;

        List<int> v_Num = new List<int>();
        for (int i = 0; i < 1000; i++)
        {
            v_Num.Add(i);
        }

        uiList.Data(v_Num);
    }

    private void OnSelectedEventHandler(UILoopItem item)
    {
        Debug.LogError("选择的单元数据为:"+item.GetData().ToString());
    }


    // Update is called once per frame
    void Update()
    {
        
    }
}
