/*
 * Drives the result screen's coin counter and its delayed continue button. Start shows the current
 * coin total and subscribes to UpdateCoin. Each event starts a count-up in Update from the last
 * settled value to the new total. ShowTapContinunNow shows the button at once or schedules it
 * after a table-defined delay, and CancelTapContinue suppresses a pending show.
 */
using UnityEngine;
using UnityEngine.UI;

public class LotteryResultUI : MonoBehaviour
{
    private bool m_IsCoinAni;
    private float coinTimer;
    private float m_CurCoin;

    private Text lbl_Coin;

    private Button btn_TapToContinue;

    private GameObject left;

    /// <summary>
    /// Nothing shown resets this flag, so once cancelled, the delayed show stays off for this
    /// component's lifetime.
    /// </summary>
    private bool isCancelShowTapContinue = false;
    private void Awake()
    {
        btn_TapToContinue = Gutil.FindChirdInParent("btn_TapToContinue", this.transform).GetComponent<Button>();
        btn_TapToContinue.gameObject.SetActive(false);

        left = Gutil.FindChirdInParent("Left", this.transform);
    }

    void Start()
    {
        lbl_Coin = Gutil.FindChirdInParent("lbl_Coin", this.transform).GetComponent<Text>();
        lbl_Coin.text = Gutil.ConvertLongNum(Singleton.Instance.m_GameDataMgr.m_Coin);
        m_CurCoin = Singleton.Instance.m_GameDataMgr.m_Coin;

        Singleton.Instance.m_EventMgr.AddEvent(EventName.UpdateCoin, UpdateCoinCallBack);
    }

    /// <summary>
    /// Invoke calls by method name, so renaming ShowTapContinue would silently stop the delayed
    /// show. The delay in seconds is intValue of default row 15.
    /// </summary>
    public void ShowTapContinunNow(bool _bool)
    {
        if(_bool){
            left.gameObject.SetActive(false);
            left.GetComponent<RectTransform>().anchoredPosition = new Vector2(125,409);
            left.gameObject.SetActive(true);

            btn_TapToContinue.gameObject.SetActive(true);
        }
        else{
            Td_Default.Param d = TableMgr.Instance.GetDefault(15);
            Invoke("ShowTapContinue", (float)d.intValue);
        }
    }

    public void CancelTapContinue()
    {
        isCancelShowTapContinue = true;
    }

    private void ShowTapContinue()
    {
        if (isCancelShowTapContinue)
        {
            return;
        }

        btn_TapToContinue.gameObject.SetActive(true);
    }

    void OnDestroy()
    {
        Singleton.Instance.m_EventMgr.RemoveEvent(EventName.UpdateCoin, UpdateCoinCallBack);
    }

    private void UpdateCoinCallBack(int id, object param)
    {
        m_IsCoinAni = true;
    }
    /// <summary>
    /// The timer grows by five times m_delatTimer each frame until it reaches 1. Lerp runs from
    /// m_CurCoin to the live total, so going from 100 to 200 shows 150 at timer 0.5. Then the timer
    /// resets and the new total becomes the baseline.
    /// </summary>
    void Update()
    {
        if (m_IsCoinAni)
        {
            if (coinTimer < 1.0f)
            {
                coinTimer += Singleton.Instance.m_GameMgr.m_delatTimer * 5;
                lbl_Coin.text = Gutil.ConvertLongNum(Mathf.Lerp(m_CurCoin, Singleton.Instance.m_GameDataMgr.m_Coin, coinTimer));
            }
            else
            {
                coinTimer = 0;
                m_CurCoin = Singleton.Instance.m_GameDataMgr.m_Coin;
                m_IsCoinAni = false;
            }
        }
    }
}
