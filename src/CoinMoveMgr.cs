/*
 * Spawns a burst of 20 CoinMove instances under the UI canvas, one every 0.05 s through Invoke,
 * each carrying a twentieth of the total. It then destroys its own object and runs the optional
 * callback.
 */
using DG.Tweening;
using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 金币移动
/// </summary>
public class CoinMoveMgr : MonoBehaviour
{
    private GameObject m_Targent;
    private GameObject m_Begin;
    private float m_AddCoin;
    private int moveCoinNum;
    private Action m_EndCallBack;

    private Vector3 beginPos;

    public void Init(GameObject targent, GameObject begin, float CoinNum, Action endCallBack = null)
    {
        m_Targent = targent;
        m_Begin = begin;
        beginPos = begin.transform.position;
        m_EndCallBack = endCallBack;
        m_AddCoin = CoinNum;
        moveCoinNum = 0;
        Invoke("MoveCoin", 0.05f);
    }

    private void MoveCoin()
    {
        var coinNode = Gutil.InstanceGameObject("Game/Coin/CoinMove", Singleton.Instance.m_UIMgr.GetCanvas().gameObject);
        coinNode.transform.position = beginPos;
        CoinMove coinMove = coinNode.AddComponent<CoinMove>();
        // For example, CoinNum 100 gives 5 per coin, so the full 100 is credited only once every
        // coin has landed.
        coinMove.Init(m_Targent, m_AddCoin / 20f);
        moveCoinNum++;
        if (moveCoinNum < 20)
        {
            Invoke("MoveCoin", 0.05f);
        }
        else
        {
            // The callback runs when the last coin is spawned, not when it lands; Destroy takes
            // effect at frame end, so the call still runs.
            Destroy(gameObject);
            if (m_EndCallBack != null)
            {
                m_EndCallBack();
            }
        }
    }
}
