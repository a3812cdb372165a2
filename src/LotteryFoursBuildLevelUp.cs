/*
 * Shows a popup for a building upgrade won in the lottery and fills it from the reward and the
 * next level's table row. After filling the popup, Init applies the upgrade to the building. Awake
 * caches the children and schedules ShowEnd three seconds later, which plays the closing animation
 * and destroys the popup.
 */
using UnityEngine;
using UnityEngine.UI;

public class LotteryFoursBuildLevelUp : MonoBehaviour
{
    GameObject m_Animals;
    Image spr_Animals;
    Text lbl_AnimalsNum;
    Text lbl_BuildProperty;
    Image spr_Build;
    Text lbl_BuildUpgrade;
    GameObject m_Root;

    void Awake()
    {
        m_Animals = Gutil.FindChirdInParent("Animals", transform);
        spr_Animals = Gutil.FindChirdInParent("spr_Animals", transform).GetComponent<Image>();
        lbl_AnimalsNum = Gutil.FindChirdInParent("lbl_AnimalsNum", transform).GetComponent<Text>();
        lbl_BuildProperty = Gutil.FindChirdInParent("lbl_BuildProperty", transform).GetComponent<Text>();
        spr_Build = Gutil.FindChirdInParent("spr_Build", transform).GetComponent<Image>();
        lbl_BuildUpgrade = Gutil.FindChirdInParent("lbl_BuildUpgrade", transform).GetComponent<Text>();
        m_Root = Gutil.FindChirdInParent("Root", transform);
        Invoke("ShowEnd", 3);
    }

    public void Init(Td_RandomRewards.Param tdRandomRewards)
    {
        // The building type is the number left after removing the Building_ prefix, so Building_4
        // gives type 4; any other remaining text makes int.Parse throw.
        BuildType type = (BuildType)int.Parse(tdRandomRewards.RewardsID.Replace("Building_", string.Empty));
        // The level is read before LevelUp runs below, so level + 1 selects the table row and the
        // label number for the level being reached.
        int level = Singleton.Instance.m_GameMgr.m_BuildMgr.GetBuildLevel(type);
        Td_Build.Param tdData = Singleton.Instance.m_GameMgr.m_BuildMgr.GetBuildTable(type, level + 1);
        int num = Singleton.Instance.m_GameMgr.m_BuildMgr.GetBuildAnimalsCount(type);
        // A count of -1 hides the whole animals group instead of showing a number and picture.
        if (num == -1)
        {
            m_Animals.SetActive(false);
        }
        else
        {
            lbl_AnimalsNum.text = num.ToString();
            spr_Animals.sprite = Gutil.GetUISpriteByPath(Singleton.Instance.m_GameMgr.m_BuildMgr.m_DicBuildAnimalPic[type]);
        }
        lbl_BuildProperty.text = Singleton.Instance.m_GameMgr.m_BuildMgr.GetBuildAttributeInfo(tdData, lbl_BuildProperty);
        lbl_BuildProperty.text += Singleton.Instance.m_GameMgr.m_BuildMgr.GetBuildAttribute(tdData);
        spr_Build.sprite = Gutil.GetUISpriteByPath(tdData.buildPicPath);
        string str = Singleton.Instance.m_GameLanguage.GetInfo(10046, lbl_BuildUpgrade, Language.None);
        // Braces are stripped and every 0 character becomes the new level, so a template holding
        // {0} with current level 2 reads 3.
        str = str.Replace("{", string.Empty);
        str = str.Replace("}", string.Empty);
        str = str.Replace("0", (level + 1).ToString());
        lbl_BuildUpgrade.text = str;
        BuildBase buildBase = Singleton.Instance.m_GameMgr.m_BuildMgr.GetBuildBase(type);
        buildBase.LevelUp();
        buildBase.LevelUpEffect();
    }

    void ShowEnd()
    {
        m_Root.GetComponent<Animation>().Play("aniLotteryBuildLevelScale");
        // The 0.8 second delay lets the closing animation play before the object is removed.
        Destroy(gameObject, 0.8f);
    }
}
