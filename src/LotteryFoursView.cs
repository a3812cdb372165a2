/*
 * Builds and runs the four-slot reward lottery panel shown over the level result screen. Init
 * instantiates the prefab, finds the grid, spin button, ad icon and label, sets the button's look
 * from whether a "Lottery" ad is available, and groups the reward table rows by slot number.
 * GetItemData then picks one row for each slot from 1 to 4 into listCreateReward and creates a
 * grid item for each pick. GetTargentRandomReward draws one of those picks by a level-dependent
 * weight. A spin needs a watched ad: OnClickSpin plays it, and the ad-movie-end event hides the
 * result screen's continue button and starts the spin.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Linq;
using UnityEngine.UI;
using DG.Tweening;
public class LotteryFoursView : ViewBase
{
    public LotteryFoursUI m_LotteryFoursUI;

    private GridLayoutGroup m_Grid;

    private Button btn_Spin;

    public LotteryResutlView m_LotteryResultView;

    private Image img_Ad;
    private Text text_Spin;

    private bool isPlayComplate;

    /// <summary>
    /// Maps a slot number to its reward table rows, in table order, without buildings already at
    /// max level. GetItemData reads keys 1 to 4, so each slot needs at least one row left after
    /// filtering, or the lookup throws KeyNotFoundException.
    /// </summary>
    private Dictionary<int, List<Td_RandomRewards.Param>> dicRandomReards = new Dictionary<int, List<Td_RandomRewards.Param>>();

    /// <summary>
    /// Rows picked for the displayed items, in slot order. Index i matches the i-th item that
    /// GetItemData returns, and GetTargentRandomReward draws from this list, so GetItemData must
    /// fill it first.
    /// </summary>
    private List<Td_RandomRewards.Param> listCreateReward = new List<Td_RandomRewards.Param>();

    public override void Init()
    {
        // The prefab is parented to the UI manager's canvas, and Exit destroys it.
        m_LotteryFoursUI = Gutil.InstanceGameObject("UI/Lottery/LotteryFoursUI", Singleton.Instance.m_UIMgr.GetCanvas().gameObject).AddComponent<LotteryFoursUI>();

        m_Grid = Gutil.FindChirdInParent("Grid", m_LotteryFoursUI.transform).GetComponent<GridLayoutGroup>();
        btn_Spin = Gutil.FindChirdInParent("btn_Spin", m_LotteryFoursUI.transform).GetComponent<Button>();
        btn_Spin.onClick.AddListener(OnClickSpin);

        img_Ad = Gutil.FindChirdInParent("spr_Ad", m_LotteryFoursUI.transform).GetComponent<Image>();
        text_Spin = Gutil.FindChirdInParent("Text_spin", m_LotteryFoursUI.transform).GetComponent<Text>();

        Singleton.Instance.m_GSdk.AdAvailable("Lottery");
        // With an ad ready, the button gets the yellow background. Otherwise the rocking animation
        // is stopped, the rotation is zeroed so the button is not left tilted mid-swing, and the
        // button is greyed and disabled until AdRequestCallBack enables it.
        if (Singleton.Instance.m_GSdk.AdAvailable("Lottery"))
        {
            btn_Spin.GetComponent<Image>().sprite = Gutil.GetUISpriteByPath("Sprite/btn_bg_yellow");
        }
        else
        {
            btn_Spin.GetComponent<Animation>().Stop("aniGameUISkipRock");
            btn_Spin.GetComponent<RectTransform>().rotation = Quaternion.Euler(0, 0, 0);

            btn_Spin.GetComponent<Image>().sprite = Gutil.GetUISpriteByPath("Sprite/btn_bg_grey");
            btn_Spin.interactable = false;
        }

        InitTable();

        // The callbacks below use this view's continue button and result UI object, so the
        // LotteryResult view must exist before an ad event arrives.
        m_LotteryResultView = (LotteryResutlView)Singleton.Instance.m_UIMgr.GetView(ViewName.LotteryResult);

        m_LotteryFoursUI.Init(this);

        ChangeUI();

        //GMCodeUI
        GameObject GMCodeObj = Gutil.InstanceGameObject("UI/GMCodeUI", m_LotteryFoursUI.gameObject);
        GMCodeObj.AddComponent<GMCodeUI>();
    }

    public override void OnRegister()
    {
        Singleton.Instance.m_EventMgr.AddEvent(EventName.AdRequestCallBack, AdRequestCallBack);

        Singleton.Instance.m_EventMgr.AddEvent(EventName.AdMoiveEnd, AdMoiveEndCallBack);
        Singleton.Instance.m_EventMgr.AddEvent(EventName.AdClose, AdCloseCallBack);
    }
    public override void OnUnRegister()
    {
        Singleton.Instance.m_EventMgr.RemoveEvent(EventName.AdRequestCallBack, AdRequestCallBack);

        Singleton.Instance.m_EventMgr.RemoveEvent(EventName.AdMoiveEnd, AdMoiveEndCallBack);
        Singleton.Instance.m_EventMgr.RemoveEvent(EventName.AdClose, AdCloseCallBack);
    }

    /// <summary>
    /// The payload is a JSON string read into AdsitData, and only the "Lottery" site is handled.
    /// The result screen's continue button is hidden and its delayed show is cancelled, so it
    /// cannot appear while the wheel spins.
    /// </summary>
    private void AdMoiveEndCallBack(int id, object param)
    {
        string paramStr = (string)param;
        AdsitData adData = JsonUtility.FromJson<AdsitData>(paramStr);

        if (adData != null)
        {
            if (adData.adSite == "Lottery")
            {
                btn_Spin.interactable = false;
                m_LotteryResultView.btn_TapToContinue.gameObject.SetActive(false);
                m_LotteryResultView.m_LotteryResultUI.GetComponent<LotteryResultUI>().CancelTapContinue();
                m_LotteryFoursUI.BeginSpin();
            }
        }
    }

    /// <summary>
    /// Another ad became ready for this site: the spin button is enabled and its material override
    /// is cleared.
    /// </summary>
    private void AdRequestCallBack(int id, object param)
    {
        string paramStr = (string)param;
        AdsitData adData = JsonUtility.FromJson<AdsitData>(paramStr);
        if (adData != null)
        {
            if (adData.adSite == "Lottery")
            {
                btn_Spin.interactable = true;
                btn_Spin.GetComponent<Image>().material = null;
            }
        }
    }

    /// <summary>
    /// When the ad is closed, the button is made interactable but its object is hidden, so no
    /// further spin is offered.
    /// </summary>
    public void AdCloseCallBack(int id, object param)
    {
        string paramStr = (string)param;
        AdsitData adData = JsonUtility.FromJson<AdsitData>(paramStr);

        if (adData != null)
        {
            if (adData.adSite == "Lottery")
            {
                btn_Spin.interactable = true;
                btn_Spin.gameObject.SetActive(false);
            }
        }
    }

    public override void Exit()
    {
        GameObject.Destroy(m_LotteryFoursUI.gameObject);
    }

    /// <summary>
    /// Nothing happens without an available ad. The spin itself does not start here but in
    /// AdMoiveEndCallBack. Disabling the button first blocks repeat taps while the ad plays, and
    /// the icon and label are dimmed to grey with the hex color "666666".
    /// </summary>
    private void OnClickSpin()
    {
        Singleton.Instance.m_MusicMgr.PlayerSoundNormal();
        if (Singleton.Instance.m_GSdk.AdAvailable("Lottery"))
        {
            isPlayComplate = false;
            btn_Spin.interactable = false;
            img_Ad.sprite = Gutil.GetUISpriteByPath("Sprite/play_ad_icon_movie_ad_white");
            img_Ad.color = Gutil.StringToColor("666666");

            text_Spin.color = Gutil.StringToColor("666666");

            btn_Spin.GetComponent<Animation>().Stop("aniGameUISkipRock");
            btn_Spin.GetComponent<RectTransform>().rotation = Quaternion.Euler(0, 0, 0);

            Singleton.Instance.m_GSdk.DisplayAd("Lottery");
        }
    }

    /// <summary>
    /// "Building" rows carry RewardsID "Building_&lt;n&gt;", and the suffix is parsed as a
    /// BuildType, so "Building_3" gives (BuildType)3. int.Parse throws if the suffix is not an
    /// integer.
    /// </summary>
    private void InitTable()
    {
        List<Td_RandomRewards.Param> list = TableMgr.Instance.GetRandomRewardsList();

        for (int i = 0; i < list.Count; i++)
        {
            if (list[i].Type == "Building")
            {
                BuildType type = (BuildType)int.Parse(list[i].RewardsID.Replace("Building_", string.Empty));
                if (Singleton.Instance.m_GameMgr.m_BuildMgr.IsMax(type))
                {
                    continue;
                }
            }

            if (dicRandomReards.ContainsKey(list[i].SlotNum))
            {
                dicRandomReards[list[i].SlotNum].Add(list[i]);
            }
            else
            {
                List<Td_RandomRewards.Param> listRandom = new List<Td_RandomRewards.Param>();
                listRandom.Add(list[i]);
                dicRandomReards.Add(list[i].SlotNum, listRandom);
            }
        }
    }

    public List<LotteryFoursItem> GetItemData()
    {
        List<LotteryFoursItem> listItem = new List<LotteryFoursItem>();

        // Slots 1 to 3 each get a uniformly random row from their group.
        listCreateReward.Add(dicRandomReards[1][GetRandomRewards(dicRandomReards[1])]);
        listCreateReward.Add(dicRandomReards[2][GetRandomRewards(dicRandomReards[2])]);
        listCreateReward.Add(dicRandomReards[3][GetRandomRewards(dicRandomReards[3])]);


        // At action level 1, slot 4 takes the first row of its group rather than a random one.
        if (Singleton.Instance.m_GameDataMgr.m_CurActionLevel == 1)
        {
            listCreateReward.Add(dicRandomReards[4][0]);
        }
        else
        {
            listCreateReward.Add(dicRandomReards[4][GetRandomRewards(dicRandomReards[4])]);
        }

        for (int i = 0; i < listCreateReward.Count; i++)
        {
            // One item prefab per picked row is created under the grid, and the GridLayoutGroup
            // lays it out.
            GameObject itemObj = Gutil.InstanceGameObject("UI/Lottery/LotteryFoursItem", m_Grid.transform.gameObject);
            LotteryFoursItem item = itemObj.AddComponent<LotteryFoursItem>();
            item.Init(listCreateReward[i]);
            listItem.Add(item);
        }
        return listItem;
    }

    /// <summary>
    /// A one-row list returns 0 directly. Random.Range(int, int) excludes its upper bound, so for
    /// Count 3 the index is 0, 1 or 2.
    /// </summary>
    private int GetRandomRewards(List<Td_RandomRewards.Param> listRandomReward)
    {
        if (listRandomReward.Count == 1)
        {
            return 0;
        }

        int index = Random.Range(0, listRandomReward.Count);

        if (index == listRandomReward.Count)
        {
            index--;
        }

        return index;
    }

    public Td_RandomRewards.Param GetTargentRandomReward()
    {
        return listCreateReward[GetWeight(GetWeightList(listCreateReward))];
    }

    /// <summary>
    /// The weight column depends on the action level: WeightA up to 30, WeightB from 31 to 100, and
    /// WeightC above 100. Level 45, for example, uses WeightB.
    /// </summary>
    private List<float> GetWeightList(List<Td_RandomRewards.Param> listRandomReward)
    {
        List<float> listWeight = new List<float>();

        for (int i = 0; i < listRandomReward.Count; i++)
        {
            if (Singleton.Instance.m_GameDataMgr.m_CurActionLevel <= 30) listWeight.Add(listRandomReward[i].WeightA);
            else if (Singleton.Instance.m_GameDataMgr.m_CurActionLevel > 30 && Singleton.Instance.m_GameDataMgr.m_CurActionLevel <= 100) listWeight.Add(listRandomReward[i].WeightB);
            else listWeight.Add(listRandomReward[i].WeightC);
        }
        return listWeight;
    }

    /// <summary>
    /// This is a cumulative weight walk. With weights 10, 30, 60 the total is 100 and ran is drawn
    /// from the float range 1 to 100. For ran 25, the running sum 10 fails and 40 passes, so index
    /// 1 is returned. If ran equals the total, no sum exceeds it and the fallback 0 is returned.
    /// </summary>
    private int GetWeight(List<float> listWeight)
    {
        if (listWeight.Count == 1)
        {
            return 0;
        }

        int index = 0;

        float total = 0;

        for (int i = 0; i < listWeight.Count; i++)
        {
            total += listWeight[i];
        }

        float ran = Random.Range(1, total);

        float weightNum = 0;

        for (int i = 0; i < listWeight.Count; i++)
        {
            weightNum += listWeight[i];

            if (ran < weightNum)
            {
                return i;
            }
        }
        return index;
    }

    /// <summary>
    /// For Chinese, the label and ad icon are moved to fit the text width. Other languages keep the
    /// prefab layout.
    /// </summary>
    private void ChangeUI()
    {
        Language curLanguage = Singleton.Instance.m_GameLanguage.m_Language;
        switch (curLanguage)
        {
            case Language.Cn:
                text_Spin.GetComponent<RectTransform>().anchoredPosition = new Vector2(41.4f, 5);
                img_Ad.GetComponent<RectTransform>().anchoredPosition = new Vector2(-45, -5);
                break;
        }
    }
}
