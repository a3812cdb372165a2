/*
 * Shows a building's production timer as a widget above the building. Init fills a progress circle
 * from the build manager's begin and duration times and shows the coin amount. Collet claims the
 * coins and flies them to the GamePlay view's coin icon. Init relies on the children cached in
 * Awake.
 */
using UnityEngine;
using UnityEngine.UI;

public class BuildCollectTime : MonoBehaviour
{
    private Image spr_Circle;
    private Image spr_Light;
    private Image spr_Loading;
    private GameObject CoinOrNum;
    private Text lbl_Coin;
    private Button btn_Collet;
    private BuildType m_BuildType;
    private bool isRefreshData;
    private GameObject spr_Coin;
    private int moveCoinNum;

    private void Awake()
    {
        spr_Circle = Gutil.FindChirdInParent("spr_Circle", transform).GetComponent<Image>();
        lbl_Coin = Gutil.FindChirdInParent("lbl_Coin", transform).GetComponent<Text>();
        spr_Light = Gutil.FindChirdInParent("spr_Light", transform).GetComponent<Image>();
        spr_Loading = Gutil.FindChirdInParent("spr_Loading", transform).GetComponent<Image>();
        CoinOrNum = Gutil.FindChirdInParent("CoinOrNum", transform);
    }

    public void Init(GameObject buildObj, BuildType buildType)
    {
        m_BuildType = buildType;
        // Converts the building's world position into the low UI layer and lifts the widget 90
        // units above it.
        GetComponent<RectTransform>().anchoredPosition = Gutil.ConvertWorldToUI(buildObj.transform.position, Singleton.Instance.m_UIMgr.m_LowLayer) + new Vector2(0,90);
        float FillAmount = 0;

        Td_Build.Param b = Singleton.Instance.m_GameMgr.m_BuildMgr.GetBuildTable(buildType, -1);

        float I_CoinAddPer = Singleton.Instance.m_GameMgr.m_BuildMgr.GetBuildAttribute(BuildAttributeType.CoinAddPersent);

        if (Singleton.Instance.m_GameMgr.m_BuildMgr.IsBuildTimeEnd(m_BuildType) == false)
        {
            float BuildNeedTime = Singleton.Instance.m_GameMgr.m_BuildMgr.GetBuildNeedTime(buildType);
            long BeginTime = Singleton.Instance.m_GameMgr.m_BuildMgr.GetBuildBeginTime(buildType);
            long TimeNow = TimeUtil.GetNowTimeSecontFrom1970();
            // Elapsed seconds over required seconds. Begun at 1000, now 1030 and needing 120 gives
            // 0.25 of the circle; the float divisor makes the long difference a float.
            FillAmount = (TimeNow - BeginTime) / BuildNeedTime;
            spr_Loading.gameObject.SetActive(true);
            CoinOrNum.SetActive(true);
            spr_Light.gameObject.SetActive(false);
        }
        else
        {
            FillAmount = 1;
            spr_Loading.gameObject.SetActive(false);
            CoinOrNum.SetActive(false);
            spr_Light.gameObject.SetActive(true);
            // isRefreshData lets RefreshHaveBuildCanCollect run once per finished cycle even if
            // Init is called repeatedly. Collet clears the flag.
            if(isRefreshData == false)
            {
                Singleton.Instance.m_GameMgr.m_BuildMgr.RefreshHaveBuildCanCollect();
                isRefreshData = true;
            }
        }

        spr_Circle.fillAmount = FillAmount;

        // The amount includes the bonus percentage: a base of 200 with a bonus of 0.5 shows 300.
        lbl_Coin.text = Gutil.ConvertLongNum(b.buildAttributeValue * (I_CoinAddPer + 1));
    }

    public void Collet()
    {
        // Updates the build's times and begin time in the build manager first, then refreshes
        // which buildings can be collected.
        Singleton.Instance.m_GameMgr.m_BuildMgr.SetBuildTimes(m_BuildType);
        Singleton.Instance.m_GameMgr.m_BuildMgr.SetBuildBeginTime(m_BuildType);
        float I_CoinAddPer = Singleton.Instance.m_GameMgr.m_BuildMgr.GetBuildAttribute(BuildAttributeType.CoinAddPersent);
        Td_Build.Param b = Singleton.Instance.m_GameMgr.m_BuildMgr.GetBuildTable(m_BuildType, -1);
        Singleton.Instance.m_GameMgr.m_BuildMgr.RefreshHaveBuildCanCollect();
        isRefreshData = false;
        GamePlayView gamePlayView = (GamePlayView)Singleton.Instance.m_UIMgr.GetView(ViewName.GamePlay);
        spr_Coin = gamePlayView.spr_Coin;
        moveCoinNum = 0;
        // Coins fly from this widget to the GamePlay view's coin sprite, using the same bonus
        // formula as the label in Init.
        Singleton.Instance.m_GameMgr.ShowCoinMove(spr_Coin, gameObject, b.buildAttributeValue * (I_CoinAddPer + 1), null);
    }
}
