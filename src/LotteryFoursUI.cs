/*
 * Drives the lottery spin: a highlight steps through the slot items supplied by the view, first
 * speeding up, then holding speed, then slowing down, and finally pays out the target reward. Init
 * must be called before BeginSpin, because it takes the items and the result view's coin image and
 * lays out a ring of decorative lights. BeginSpin asks the view for the target reward and starts
 * the spin. Update animates the lights every 0.2 seconds and moves the highlight once per current
 * interval. SpinEnd shows the continue button and either starts a coin move or opens the building
 * upgrade popup.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class LotteryFoursUI : MonoBehaviour
{
    /// <summary>
    /// Spin phases in order: the step interval shrinks, holds, then grows until the spin stops.
    /// </summary>
    enum MoveType
    {
        SpeedUp,
        Keep,
        SpeedDown,
    }

    /// <summary>
    /// 当前滚动对象
    /// </summary>
    MoveType m_MoveType;
    LotteryFoursItem lotteryFoursItem;
    /// <summary>
    /// Setting a new item unhighlights the previous one first, so at most one item is highlighted;
    /// the new value must not be null.
    /// </summary>
    public LotteryFoursItem m_LotteryFoursItem
    {
        get { return lotteryFoursItem; }
        set
        {
            if (lotteryFoursItem != null)
            {
                lotteryFoursItem.Show(false);
            }
            lotteryFoursItem = value;
            lotteryFoursItem.Show(true);
        }
    }

    /// <summary>
    /// 列表
    /// </summary>
    List<LotteryFoursItem> m_ListLotteryFoursItem = new List<LotteryFoursItem>();
    /// <summary>
    /// 保持时间
    /// </summary>
    float keepTime = 2;
    /// <summary>
    /// 元素个数
    /// </summary>
    int moveCoinNum = 1;

    LotteryFoursView m_View;
    int m_Index;
    Td_RandomRewards.Param m_TargentRandomReward;
    /// <summary>
    /// 是否设置转动
    /// </summary>
    bool isSpin;
    /// <summary>
    /// 当前流程转动时间
    /// </summary>
    float timer;
    /// <summary>
    /// 当前保持时间
    /// </summary>
    float keepTimer;
    /// <summary>
    /// 当前流程转动间隔
    /// </summary>
    float timeRepeat;

    GameObject m_Light;
    public int xDis = 62;
    public int yDis = 70;
    /// <summary>
    /// Grid position, in xDis and yDis steps, of the next light while the ring is being built.
    /// </summary>
    int xPosIndex = -7;
    int yPosIndex = 2;
    List<GameObject> listLight = new List<GameObject>();
    float lightTimer;
    /// <summary>
    /// Offset from 1 to 3 that shifts which lights show the big sprite.
    /// </summary>
    int lightIndex;
    Image spr_Coin;

    public void Init(LotteryFoursView view)
    {
        m_View = view;
        m_Light = Gutil.FindChirdInParent("Light", transform);
        // The list is replaced by the view's items, and its count sets how the step index wraps
        // around.
        m_ListLotteryFoursItem = m_View.GetItemData();
        InitLightPoint();
        // The result view must already be registered with the UI manager, since SpinEnd passes its
        // coin image to the coin move.
        LotteryResutlView lrv = (LotteryResutlView)Singleton.Instance.m_UIMgr.GetView(ViewName.LotteryResult);
        spr_Coin = lrv.spr_Coin;
    }

    public void BeginSpin()
    {
        // Each spin starts at 0.9 seconds per step and ends once slowing down pushes the interval
        // past 0.9 again.
        timeRepeat = 0.9f;
        m_MoveType = MoveType.SpeedUp;
        m_TargentRandomReward = m_View.GetTargentRandomReward();
        isSpin = true;
    }

    void InitLightPoint()
    {
        // The 34 lights run clockwise from grid point (-7, 2): 14 along the top to x 6, down the
        // right side to y -2, back along the bottom to x -7, and up the left side to y 1, closing
        // the ring.
        for (int i = 0; i < 34; i++)
        {
            GameObject light = Gutil.InstanceGameObject("UI/Lottery/LotteryFoursLight", m_Light.gameObject);
            listLight.Add(light);
            if (i % 3 == 0)
            {
                light.GetComponent<Image>().sprite = Gutil.GetUISpriteByPath("Sprite/lottery_luck_draw_big");
            }
            else
            {
                light.GetComponent<Image>().sprite = Gutil.GetUISpriteByPath("Sprite/lottery_luck_draw_small");
            }
            light.transform.localPosition = new Vector3(xDis * xPosIndex, yDis * yPosIndex);
            if (i < 13)
            {
                xPosIndex++;
            }
            else if (i >= 17 && i < 30)
            {
                xPosIndex--;
            }
            else if (i >= 13 && i < 17)
            {
                yPosIndex--;
            }
            else if (i >= 30)
            {
                yPosIndex++;
            }
        }
    }

    void Update()
    {
        lightTimer += Time.deltaTime;
        if (lightTimer > 0.2f)
        {
            // lightIndex cycles 3, 2, 1, so the big lights move one place along the ring per tick:
            // with 3 they sit at indices 0, 3, 6 and so on, with 2 at 1, 4, 7.
            lightIndex--;
            if (lightIndex <= 0)
            {
                lightIndex = 3;
            }
            xPosIndex = -7;
            yPosIndex = 2;
            lightTimer = 0;
            for (int i = 0; i < listLight.Count; i++)
            {
                if ((i + lightIndex) % 3 == 0)
                {
                    listLight[i].GetComponent<Image>().sprite = Gutil.GetUISpriteByPath("Sprite/lottery_luck_draw_big");
                }
                else
                {
                    listLight[i].GetComponent<Image>().sprite = Gutil.GetUISpriteByPath("Sprite/lottery_luck_draw_small");
                }
                // Native size makes the big and small sprites differ in size as well as in look.
                listLight[i].GetComponent<Image>().SetNativeSize();
            }
        }
        if (isSpin)
        {
            timer += Time.deltaTime;
            // keepTimer accumulates in every phase and is reset on entering Keep, so only the time
            // spent in Keep counts against keepTime.
            keepTimer += Time.deltaTime;
            if (timer >= timeRepeat)
            {
                timer = 0;
                Singleton.Instance.m_MusicMgr.PlayerSound("spin");
                if (m_MoveType == MoveType.SpeedUp)
                {
                    // From 0.9 the interval goes to 0.7, 0.5, 0.3 and about 0.1; Keep then begins
                    // at roughly 0.1 seconds per step.
                    if (timeRepeat > 0.2f)
                    {
                        timeRepeat -= 0.2f;
                    }
                    else
                    {
                        keepTimer = 0;
                        m_MoveType = MoveType.Keep;
                        Debug.Log(timeRepeat);
                    }
                }
                else if (m_MoveType == MoveType.Keep)
                {
                    // Keep ends only after keepTime seconds and when the item about to be
                    // highlighted, as a 1-based slot, equals SlotNum; with 8 items and m_Index 10
                    // that is slot 3.
                    if (keepTimer > keepTime && (m_Index % m_ListLotteryFoursItem.Count + 1) == m_TargentRandomReward.SlotNum)
                    {
                        m_MoveType = MoveType.SpeedDown;
                    }
                }
                else
                {
                    // From about 0.1 the interval grows to 0.4, 0.7 and 1.0; the first step after
                    // it exceeds 0.9 stops the spin.
                    if (timeRepeat <= 0.9f)
                    {
                        timeRepeat += 0.3f;
                        Debug.Log(timeRepeat);
                    }
                    else
                    {
                        isSpin = false;
                        //发金币
                        SpinEnd();
                    }
                }
                // The highlight still advances on the step that ends the spin, after SpinEnd has
                // already run.
                m_LotteryFoursItem = m_ListLotteryFoursItem[m_Index % m_ListLotteryFoursItem.Count];
                m_Index++;
            }
        }
    }

    /// <summary>
    /// 转动结束
    /// </summary>
    void SpinEnd()
    {
        m_View.m_LotteryResultView.btn_TapToContinue.gameObject.SetActive(true);
        if (m_TargentRandomReward.Type == "Gold")
        {
            // The amount is Multiply times m_GameCoin, so 3 and 100 give 300; the item at SlotNum
            // - 1 is passed as the other end of the move.
            Singleton.Instance.m_GameMgr.ShowCoinMove(spr_Coin.gameObject, m_ListLotteryFoursItem[m_TargentRandomReward.SlotNum - 1].gameObject, m_TargentRandomReward.Multiply * Singleton.Instance.m_GameMgr.m_GameCoin);
        }
        else if (m_TargentRandomReward.Type == "Building")
        {
            GameObject buildUpgrade = Gutil.InstanceGameObject("UI/Lottery/LotteryFoursBuildLevelUp", Singleton.Instance.m_UIMgr.GetCanvas().gameObject);
            // Unity runs the added component's Awake before AddComponent returns on an active
            // object, so the popup's children are cached before Init fills them.
            LotteryFoursBuildLevelUp log = buildUpgrade.AddComponent<LotteryFoursBuildLevelUp>();
            log.Init(m_TargentRandomReward);
        }
    }
}
