/*
 * Shows a modal panel for upgrading one building. Init instantiates the UpgradeUI prefab under the
 * UI canvas, finds its widgets by child name, wires the close and upgrade buttons and pauses the
 * game; Exit restores Gaming and destroys the panel. InitData fills the panel from the build-table
 * rows for the current and next level and runs again after every upgrade to refresh it. OnClickOK
 * spends coins, levels the building and shows an effect through a RawImage. isLevelUping blocks
 * further clicks until LevelUpEnd clears it, and closing after any upgrade plays the building's
 * own level-up effect.
 */
using UnityEngine;
using UnityEngine.UI;

public class UpgradeView : ViewBase
{
    UpgradeUI m_UpgradeUI;

    Button btn_Close;
    Text lbl_AttributeTitle;
    Text lbl_Attribute;
    Text text_GlassNum;
    Button btn_ok;
    Text text_Upgrade;
    Text text_Close;
    GameObject m_glassNum;
    Text lbl_Level;
    Text lbl_Max;
    Image Image_build;
    GameObject Animals;
    Image Image_Animals;
    Text text_AnimalsNum;
    Image Image_Up;
    RawImage m_ImageBuildEffect;
    EffectComplate m_EffectComplate;

    Td_Build.Param m_TdBuild;
    Td_Build.Param m_TdBuildNext;

    BuildBase m_BuildBase;
    /// <summary>
    /// Set by the first successful upgrade and never cleared, so OnClickClose then calls
    /// LevelUpEffect on the building.
    /// </summary>
    bool IsLevelUped = false;
    /// <summary>
    /// True while the upgrade effect is showing; OnClickOK ignores clicks until LevelUpEnd resets
    /// it.
    /// </summary>
    bool isLevelUping = false;

    /// <summary>
    /// Only stores the building; no widgets exist until Init runs.
    /// </summary>
    public UpgradeView(BuildBase build)
    {
        m_BuildBase = build;
    }

    public override void Init()
    {
        m_UpgradeUI = Gutil.InstanceGameObject("UI/UpgradeUI", Singleton.Instance.m_UIMgr.GetCanvas().gameObject).AddComponent<UpgradeUI>();
        m_UpgradeUI.Init(this);

        btn_Close = Gutil.FindChirdInParent("btn_close", m_UpgradeUI.transform).GetComponent<Button>();
        text_Close = Gutil.FindChirdInParent("close_text", m_UpgradeUI.transform).GetComponent<Text>();
        btn_Close.onClick.AddListener(OnClickClose);

        m_glassNum = Gutil.FindChirdInParent("glassNum", m_UpgradeUI.transform);
        lbl_AttributeTitle = Gutil.FindChirdInParent("lbl_AttributeTitle", m_UpgradeUI.transform).GetComponent<Text>();
        lbl_Attribute = Gutil.FindChirdInParent("lbl_Attribute", m_UpgradeUI.transform).GetComponent<Text>();
        text_GlassNum = Gutil.FindChirdInParent("numtext", m_UpgradeUI.transform).GetComponent<Text>();

        text_Upgrade = Gutil.FindChirdInParent("upgrade_text", m_UpgradeUI.transform).GetComponent<Text>();
        btn_ok = Gutil.FindChirdInParent("btn_upgrade", m_UpgradeUI.transform).GetComponent<Button>();
        btn_ok.onClick.AddListener(OnClickOK);

        Image_Up = Gutil.FindChirdInParent("Image_up", m_UpgradeUI.transform).GetComponent<Image>();
        lbl_Level = Gutil.FindChirdInParent("lbl_Level", m_UpgradeUI.transform).GetComponent<Text>();
        lbl_Max = Gutil.FindChirdInParent("lbl_Max", m_UpgradeUI.transform).GetComponent<Text>();
        Image_build = Gutil.FindChirdInParent("Image_build", m_UpgradeUI.transform).GetComponent<Image>();

        Image_Animals = Gutil.FindChirdInParent("spr_Animals", m_UpgradeUI.transform).GetComponent<Image>();
        text_AnimalsNum = Gutil.FindChirdInParent("lbl_AnimalsNum", m_UpgradeUI.transform).GetComponent<Text>();
        Animals = Gutil.FindChirdInParent("Animals", m_UpgradeUI.transform);

        m_ImageBuildEffect = Gutil.FindChirdInParent("ImageBuildEffect", m_UpgradeUI.transform).GetComponent<RawImage>();

        // Passes the upgrade button to the build manager's guide with id 4, so it must follow the
        // btn_ok lookup above.
        Singleton.Instance.m_GameMgr.m_BuildMgr.InitGuide(4, null, btn_ok.gameObject);


        InitData();

        // The game stays paused while the panel is open; Exit sets the state back to Gaming.
        Singleton.Instance.m_GameMgr.m_GameState = GameState.Pause;

        ChangeUI();
    }

    void InitData()
    {
        //得到当前等级建筑信息
        m_TdBuild = Singleton.Instance.m_GameMgr.m_BuildMgr.GetBuildTable(m_BuildBase.m_BuildType, -1);

        //得到动物个数
        int AnimalsCount = Singleton.Instance.m_GameMgr.m_BuildMgr.GetBuildAnimalsCount(m_BuildBase.m_BuildType);

        // A count of -1 hides the whole animal row; any other value shows the count and this
        // building type's animal picture.
        if (AnimalsCount == -1)
        {
            Animals.SetActive(false);
        }
        else
        {
            text_AnimalsNum.text = AnimalsCount.ToString();
            Image_Animals.sprite = Gutil.GetUISpriteByPath(Singleton.Instance.m_GameMgr.m_BuildMgr.m_DicBuildAnimalPic[m_BuildBase.m_BuildType]);
        }

        //非满级
        if (!Singleton.Instance.m_GameMgr.m_BuildMgr.IsMax(m_BuildBase.m_BuildType))
        {
            //得到下一等级建筑信息
            m_TdBuildNext = Singleton.Instance.m_GameMgr.m_BuildMgr.GetBuildTable(m_BuildBase.m_BuildType, m_BuildBase.m_BuildLevel + 1);
            // The cost comes from the next level's row, so it is the price of the coming upgrade.
            text_GlassNum.text = m_TdBuildNext.Cost.ToString();
            lbl_Max.gameObject.SetActive(false);
            btn_ok.gameObject.SetActive(true);
        }
        else//满级
        {
            lbl_Max.gameObject.SetActive(true);
            btn_ok.gameObject.SetActive(false);
            m_glassNum.gameObject.SetActive(false);
        }

        // Taken from the current row, e.g. buildLevel 2 shows "LEVEL 2".
        lbl_Level.text = "LEVEL " + m_TdBuild.buildLevel;

        //得到当前的属性
        lbl_AttributeTitle.text = Singleton.Instance.m_GameMgr.m_BuildMgr.GetBuildAttributeInfo(m_TdBuild, lbl_AttributeTitle);
        lbl_Attribute.text = Singleton.Instance.m_GameMgr.m_BuildMgr.GetBuildAttribute(m_TdBuild);

        Image_build.sprite = Gutil.GetUISpriteByPath(m_TdBuild.buildPicPath);
        Image_build.SetNativeSize();

        // At level 0 the up-arrow image takes the place of the attribute values.
        if (m_TdBuild.buildLevel == 0)
        {
            Image_Up.gameObject.SetActive(true);
            lbl_Attribute.gameObject.SetActive(false);
        }
        else
        {
            Image_Up.gameObject.SetActive(false);
            lbl_Attribute.gameObject.SetActive(true);
        }

        //控制升级按钮是否可交互
        if (!Singleton.Instance.m_GameMgr.m_BuildMgr.IsMax(m_BuildBase.m_BuildType) &&
            Singleton.Instance.m_GameDataMgr.m_Coin >= m_TdBuildNext.Cost)
        {
            // Reached only when the building is below max and coins cover the next cost; IsMax is
            // tested first, so m_TdBuildNext, which is loaded only for a building below max, is
            // read only in that case.
            SetUpgradeBtn(true);
        }
        else
        {
            SetUpgradeBtn(false);
        }
    }

    //关闭
    private void OnClickClose()
    {
        if (IsLevelUped)
        {
            //升级成功播放升级动画
            m_BuildBase.LevelUpEffect();
        }

        Singleton.Instance.m_GameMgr.m_BuildMgr.DoGuide();

        Singleton.Instance.m_GameMgr.m_BuildMgr.InitGuide(9, null, null);

        Singleton.Instance.m_UIMgr.CloseView(ViewName.Upgrade);
    }

    private void OnClickOK()
    {
        // Ignores repeat clicks while the previous upgrade effect is still showing.
        if (isLevelUping)
            return;

        // Checked again here because the coin total can change after InitData set the button
        // state.
        if (Singleton.Instance.m_GameDataMgr.m_Coin >= m_TdBuildNext.Cost && !Singleton.Instance.m_GameMgr.m_BuildMgr.IsMax(m_BuildBase.m_BuildType))
        {
            //扣钱
            Singleton.Instance.m_GameDataMgr.m_Coin -= m_TdBuildNext.Cost;

            //升级
            m_BuildBase.LevelUp();

            //播放升级动画
            InitEffect();

            //打点统计 玩家点击建筑升级总次数。 事件名称: 【等级】 事件参数: 建筑编号
            Singleton.Instance.m_GSdk.MyEvent(m_TdBuildNext.buildLevel.ToString(), m_BuildBase.m_BuildType.ToString());

            //刷新属性数据
            InitData();

            // LevelUp runs before InitData, so the refresh reads the new level. The analytics
            // event used m_TdBuildNext before InitData replaced it, so it reported the level just
            // reached.
            IsLevelUped = true;

            //播放升级音效
            Singleton.Instance.m_MusicMgr.PlayerSound("upgrade", 1f);

            Singleton.Instance.m_GameMgr.m_BuildMgr.DoGuide();

            // After an upgrade, guide id 5 targets the close button.
            Singleton.Instance.m_GameMgr.m_BuildMgr.InitGuide(5, null, btn_Close.gameObject);
        }
    }

    /// <summary>
    /// Paired with OnUnRegister, which removes the same handler.
    /// </summary>
    public override void OnRegister()
    {
        Singleton.Instance.m_EventMgr.AddEvent(EventName.UpdateCoin, UpdateCoin);
    }

    public override void OnUnRegister()
    {
        Singleton.Instance.m_EventMgr.RemoveEvent(EventName.UpdateCoin, UpdateCoin);
    }

    void InitEffect()
    {
        // Set before the effect starts, and LevelUpEnd clears it.
        isLevelUping = true;

        // The effect holder is created once per view and reused by later upgrades.
        if(m_EffectComplate == null)
        {
            GameObject m_object = Gutil.InstanceGameObject("UI/EffectComplate", m_UpgradeUI.gameObject);
            m_EffectComplate = m_object.AddComponent<EffectComplate>();
            // Placed far from the panel's visible area; its output reaches the screen through the
            // texture that GetRenderTex hands to m_ImageBuildEffect.
            m_EffectComplate.transform.localPosition = new Vector3(0, 10000, 0);
        }
        m_ImageBuildEffect.texture = m_EffectComplate.GetRenderTex();
        m_ImageBuildEffect.gameObject.SetActive(true);
        float temp = 0f;
        // The out duration is discarded; the fixed 1 passed to InitLevelUpTime below is used
        // instead.
        EffectMgr.Instance.ShowEffectAtPos("Perfabs/Effects/E_liveup_build", m_EffectComplate.GetPos(), Vector3.zero, out temp, false);
        m_UpgradeUI.InitLevelUpTime(1f);
    }

    /// <summary>
    /// Hides the effect image and lets OnClickOK accept clicks again.
    /// </summary>
    public void LevelUpEnd()
    {
        m_ImageBuildEffect.gameObject.SetActive(false);
        isLevelUping = false;
    }

    void UpdateCoin(int id, object param)
    {
    }

    void SetUpgradeBtn(bool _bool)
    {
        btn_ok.interactable = _bool;
        // The enabled and disabled states differ in interactability, label colour and whether
        // ButtonScale runs.
        text_Upgrade.color = _bool ? Gutil.StringToColor("260201") : Gutil.StringToColor("5C5C5C");
        btn_ok.GetComponent<ButtonScale>().enabled = _bool;
    }

    public override void Exit()
    {
        Singleton.Instance.m_GameMgr.m_GameState = GameState.Gaming;
        GameObject.Destroy(m_UpgradeUI.gameObject);
    }

    /// <summary>
    /// Only Chinese gets layout changes; other languages keep the prefab's positions and font
    /// sizes.
    /// </summary>
    void ChangeUI()
    {
        var language = Singleton.Instance.m_GameLanguage.m_Language;
        switch (language)
        {
            case Language.Cn:
                text_Upgrade.rectTransform.anchoredPosition = new Vector2(0, 0);
                text_Close.rectTransform.anchoredPosition = new Vector2(0, 0);
                lbl_AttributeTitle.fontSize = 65;
                lbl_Attribute.fontSize = 90;
                break;
        }
    }

}
