/*
 * Represents one reward slot in the lottery. Init caches the child objects, hides the highlight
 * and shows either a coin multiplier or the building's next-level picture, depending on the reward
 * type. Show turns the highlight on or off and recolors the coin text to match.
 */
using UnityEngine;
using UnityEngine.UI;

public class LotteryFoursItem : MonoBehaviour
{
    Td_RandomRewards.Param m_TdRandomReward;

    Image spr_Di;
    Image spr_Select;
    GameObject m_Build;
    Image spr_Build;
    GameObject m_Coin;
    Text lbl_Coin;

    public void Init(Td_RandomRewards.Param tdRandomReward)
    {
        m_TdRandomReward = tdRandomReward;
        spr_Select = Gutil.FindChirdInParent("spr_Select", transform).GetComponent<Image>();
        spr_Select.gameObject.SetActive(false);
        m_Build = Gutil.FindChirdInParent("Build", transform);
        spr_Build = Gutil.FindChirdInParent("spr_Build", transform).GetComponent<Image>();
        m_Coin = Gutil.FindChirdInParent("Coin", transform);
        lbl_Coin = Gutil.FindChirdInParent("lbl_Coin", transform).GetComponent<Text>();
        InitData();
    }

    void InitData()
    {
        // A type other than Gold or Building activates neither content group here.
        if (m_TdRandomReward.Type == "Gold")
        {
            m_Coin.SetActive(true);
            lbl_Coin.text = "x" + m_TdRandomReward.Multiply;
        }
        else if (m_TdRandomReward.Type == "Building")
        {
            m_Build.SetActive(true);
            // RewardsID is parsed the same way as in the upgrade popup, and the picture comes from
            // the level that winning this slot would reach.
            BuildType type = (BuildType)int.Parse(m_TdRandomReward.RewardsID.Replace("Building_", string.Empty));
            int level = Singleton.Instance.m_GameMgr.m_BuildMgr.GetBuildLevel(type);
            Td_Build.Param tdData = Singleton.Instance.m_GameMgr.m_BuildMgr.GetBuildTable(type, level + 1);
            spr_Build.sprite = Gutil.GetUISpriteByPath(tdData.buildPicPath);
            spr_Build.SetNativeSize();
        }
    }

    public void Show(bool state)
    {
        spr_Select.gameObject.SetActive(state);
        // Highlighted slots get white coin text; the others use the hex color 4e8f58.
        lbl_Coin.color = state ? Color.white : Gutil.StringToColor("4e8f58");
    }
}
