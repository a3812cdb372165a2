/*
 * Builds a debug panel from the "UI/GMPage" prefab and wires its buttons, toggles and dropdowns to
 * game state held in Singleton.Instance managers. Init must run first: it instantiates the panel
 * under the UI canvas, looks up every control by child name, registers each handler and fills the
 * level and product labels. The handlers change level, reward level, coin, building level and
 * product values, or switch scene, crops, map rotation and mirroring. Level handlers always call
 * Reset then Init on the scene builder and then set m_IsGMAction. Exit destroys the panel along
 * with every control found under it.
 */
using UnityEngine.UI;
using UnityEngine;

public class GMView : ViewBase
{
    /// <summary>
    /// Root of the instantiated panel; every control below is looked up beneath it, and Exit
    /// destroys it.
    /// </summary>
    GameObject m_GMUI;                                      //GMUI;
    Button btn_Change;
    Button btn_Clear;
    InputField InputAction;
    Button btn_Next;
    Toggle toggleDog;
    Toggle toggleRabbit;
    Text lbl_ActionLevel;

    Dropdown SceneDropDown;
    Dropdown CropsDropDown;
    Dropdown MirrorDropDown;
    Dropdown RotateDropDown;

    Button btn_AddCoin;
    Button btn_ClearCoin;

    InputField InputAddCoin;
    Button btn_Close;

    Button btn_ChangeBuildLevel;
    InputField InputBuildLevel;
    /// <summary>
    /// Building that OnClickChangeBuildLevel changes; stays Car until the build dropdown is
    /// changed.
    /// </summary>
    BuildType m_BuildType = BuildType.Car;

    Dropdown BuildDropdown;

    Button btn_ChangeBuildProduct;
    InputField InputBuildProduct;
    Text lbl_Product;


    Button btn_ChangeReward;
    InputField InputActionReward;
    Button btn_ClearReward;
    Button btn_NextReward;
    Text lbl_RewardAction;


    public override void Init()
    {
        // Every lookup below searches under this instance by exact child name, so renaming a child
        // in the prefab breaks the matching lookup.
        m_GMUI = Gutil.InstanceGameObject("UI/GMPage", Singleton.Instance.m_UIMgr.GetCanvas().gameObject);
        btn_Change = Gutil.FindChirdInParent("btn_Change", m_GMUI.transform).GetComponent<Button>();
        btn_Change.onClick.AddListener(OnClickChange);

        btn_Clear = Gutil.FindChirdInParent("btn_Clear", m_GMUI.transform).GetComponent<Button>();
        btn_Clear.onClick.AddListener(OnClickClear);

        InputAction = Gutil.FindChirdInParent("InputAction", m_GMUI.transform).GetComponent<InputField>();

        btn_Next = Gutil.FindChirdInParent("btn_Next", m_GMUI.transform).GetComponent<Button>();
        btn_Next.onClick.AddListener(OnClickNext);
        toggleDog = Gutil.FindChirdInParent("toggleDog", m_GMUI.transform).GetComponent<Toggle>();
        toggleRabbit = Gutil.FindChirdInParent("toggleRabbit", m_GMUI.transform).GetComponent<Toggle>();
        // The toggles react only to being switched on; switching one off calls nothing.
        toggleDog.onValueChanged.AddListener(isOn => { if (isOn) Singleton.Instance.m_SceneBuild.m_DogControl.InitGM(); });
        toggleRabbit.onValueChanged.AddListener(isOn => { if (isOn) Singleton.Instance.m_SceneBuild.m_RabbitControl.InitGM(); });

        lbl_ActionLevel = Gutil.FindChirdInParent("lbl_ActionLevel", m_GMUI.transform).GetComponent<Text>();
        // Shows the level in effect when the panel opens; the level handlers refresh it after each
        // change.
        lbl_ActionLevel.text = Singleton.Instance.m_GameDataMgr.m_CurActionLevel.ToString();

        SceneDropDown = Gutil.FindChirdInParent("SceneDropdown", m_GMUI.transform).GetComponent<Dropdown>();
        SceneDropDown.onValueChanged.AddListener(OnSceneTypeChange);

        CropsDropDown = Gutil.FindChirdInParent("CropsDropdown", m_GMUI.transform).GetComponent<Dropdown>();
        CropsDropDown.onValueChanged.AddListener(OnCropsTypeChange);

        MirrorDropDown = Gutil.FindChirdInParent("MirrorDropdown", m_GMUI.transform).GetComponent<Dropdown>();
        MirrorDropDown.onValueChanged.AddListener(OnMirrorTypeChange);

        RotateDropDown = Gutil.FindChirdInParent("RotateDropdown", m_GMUI.transform).GetComponent<Dropdown>();
        RotateDropDown.onValueChanged.AddListener(OnRotateTypeChange);


        btn_AddCoin = Gutil.FindChirdInParent("btn_AddCoin", m_GMUI.transform).GetComponent<Button>();
        btn_AddCoin.onClick.AddListener(OnClickAddCoin);

        btn_ClearCoin = Gutil.FindChirdInParent("btn_ClearCoin", m_GMUI.transform).GetComponent<Button>();
        btn_ClearCoin.onClick.AddListener(OnClickClearCoin);

        InputAddCoin = Gutil.FindChirdInParent("InputAddCoin", m_GMUI.transform).GetComponent<InputField>();

        btn_Close = Gutil.FindChirdInParent("btn_Close", m_GMUI.transform).GetComponent<Button>();
        btn_Close.onClick.AddListener(OnClickClose);


        btn_ChangeBuildLevel = Gutil.FindChirdInParent("btn_ChangeBuildLevel", m_GMUI.transform).GetComponent<Button>();
        btn_ChangeBuildLevel.onClick.AddListener(OnClickChangeBuildLevel);
        InputBuildLevel = Gutil.FindChirdInParent("InputBuildLevel", m_GMUI.transform).GetComponent<InputField>();
        BuildDropdown = Gutil.FindChirdInParent("BuildDropdown", m_GMUI.transform).GetComponent<Dropdown>();
        BuildDropdown.onValueChanged.AddListener(OnBuildTypeChange);

        btn_ChangeBuildProduct = Gutil.FindChirdInParent("btn_ChangeBuildProduct", m_GMUI.transform).GetComponent<Button>();
        btn_ChangeBuildProduct.onClick.AddListener(OnClickChangeBuildProduct);
        InputBuildProduct = Gutil.FindChirdInParent("InputBuildProduct", m_GMUI.transform).GetComponent<InputField>();
        lbl_Product = Gutil.FindChirdInParent("lbl_Product", m_GMUI.transform).GetComponent<Text>();
        // Displayed product is the CoinAdd attribute plus the stored GM offset plus 1, shown as a
        // whole number by "f0"; OnClickChangeBuildProduct keeps this label in step.
        lbl_Product.text = (Singleton.Instance.m_GameMgr.m_BuildMgr.GetBuildAttribute(BuildAttributeType.CoinAdd) + Singleton.Instance.m_GameDataMgr.m_GMBuildProduct + 1).ToString("f0");

        btn_ChangeReward = Gutil.FindChirdInParent("btn_ChangeReward", m_GMUI.transform).GetComponent<Button>();
        btn_ChangeReward.onClick.AddListener(OnClickChangeReward);
        InputActionReward = Gutil.FindChirdInParent("InputActionReward", m_GMUI.transform).GetComponent<InputField>();
        btn_NextReward = Gutil.FindChirdInParent("btn_NextReward", m_GMUI.transform).GetComponent<Button>();
        btn_NextReward.onClick.AddListener(OnClickNextReward);
        lbl_RewardAction = Gutil.FindChirdInParent("lbl_RewardAction", m_GMUI.transform).GetComponent<Text>();
    }

    public override void Exit()
    {
        GameObject.Destroy(m_GMUI);
    }

    void OnClickChange()
    {
        // Empty or non-numeric input makes int.Parse throw before any game data is touched.
        int m_ActionLevel = int.Parse(InputAction.text);
        Singleton.Instance.m_GameDataMgr.m_CurActionLevel = m_ActionLevel;

        // The typed level is always kept as the current level, but beyond the action table it
        // picks a random table level; for example with 20 entries, typing 25 keeps 25 as the
        // current level and plays a random level from 1 to 19.
        if (m_ActionLevel > TableMgr.Instance.GetActionList().Count)
        {
            int lv = Random.Range(1, TableMgr.Instance.GetActionList().Count);
            if (lv == TableMgr.Instance.GetActionList().Count)
                lv--;
            Singleton.Instance.m_GameDataMgr.m_ActionLevel = lv;
        }

        else Singleton.Instance.m_GameDataMgr.m_ActionLevel = m_ActionLevel;
        lbl_ActionLevel.text = Singleton.Instance.m_GameDataMgr.m_CurActionLevel.ToString();
        // Reset clears the old layout before Init rebuilds it from the level values set above.
        Singleton.Instance.m_SceneBuild.Reset();
        Singleton.Instance.m_SceneBuild.Init();
        Singleton.Instance.m_GameDataMgr.m_IsGMAction = true;
    }

    void OnClickClear()
    {
        // Deletes every PlayerPrefs key, so later reads such as GuideView's "BuildGuide3" check
        // get their default value again.
        PlayerPrefs.DeleteAll();
        Singleton.Instance.m_GameDataMgr.m_CurActionLevel = 1;
        Singleton.Instance.m_GameDataMgr.m_ActionLevel = 1;
        Singleton.Instance.m_SceneBuild.Reset();
        lbl_ActionLevel.text = Singleton.Instance.m_GameDataMgr.m_CurActionLevel.ToString();
        Singleton.Instance.m_SceneBuild.Init();
        Singleton.Instance.m_GameDataMgr.m_IsGMAction = true;
    }

    void OnClickNext()
    {
        // NextLevel runs first so the rebuild and the label use the advanced level.
        Singleton.Instance.m_GameMgr.NextLevel();
        Singleton.Instance.m_SceneBuild.Reset();
        Singleton.Instance.m_SceneBuild.Init();
        lbl_ActionLevel.text = Singleton.Instance.m_GameDataMgr.m_CurActionLevel.ToString();
        Singleton.Instance.m_GameDataMgr.m_IsGMAction = true;
    }

    //情景
    void OnSceneTypeChange(int index)
    {
        // Handlers match the option's label text, not its index, so reordering options is harmless
        // but renaming one makes its choice do nothing.
        string indexName = SceneDropDown.options[index].text;

        switch (indexName)
        {
            case "Day":
                Singleton.Instance.m_GameMgr.m_SceneMgr.ChangeScene(SceneType.Light);
                break;

            case "Dusk":
                Singleton.Instance.m_GameMgr.m_SceneMgr.ChangeScene(SceneType.Dusk);
                break;

            case "Night":
                Singleton.Instance.m_GameMgr.m_SceneMgr.ChangeScene(SceneType.Night);
                break;
        }
    }
    //场景
    void OnCropsTypeChange(int index)
    {
        string indexName = CropsDropDown.options[index].text;

        switch (indexName)
        {
            // Labels must match these strings exactly, spelling included, or the selection is
            // ignored.
            case "Gress":
                Singleton.Instance.m_SceneBuild.ChangeCrops(CropsType.Gress);
                break;

            case "Pumplin":
                Singleton.Instance.m_SceneBuild.ChangeCrops(CropsType.Pumplin);
                break;

            case "Sunflower":
                Singleton.Instance.m_SceneBuild.ChangeCrops(CropsType.Sunflower);
                break;

            case "Watermelon":
                Singleton.Instance.m_SceneBuild.ChangeCrops(CropsType.Watermelon);
                break;

            case "Carrot":
                Singleton.Instance.m_SceneBuild.ChangeCrops(CropsType.Carrot);
                break;

            case "Cabbage":
                Singleton.Instance.m_SceneBuild.ChangeCrops(CropsType.Cabbage);
                break;
        }
    }
    //旋转
    void OnRotateTypeChange(int index)
    {
        string indexName = RotateDropDown.options[index].text;

        switch (indexName)
        {
            case "Normal":
                Singleton.Instance.m_SceneBuild.ChangeMapRotate(MapRotationDirection.Normal);
                break;

            case "Angle_Right":
                Singleton.Instance.m_SceneBuild.ChangeMapRotate(MapRotationDirection.Angle_Right);
                break;

            case "Angle_Flat":
                Singleton.Instance.m_SceneBuild.ChangeMapRotate(MapRotationDirection.Angle_Flat);
                break;

            case "Angle_Obtuse":
                Singleton.Instance.m_SceneBuild.ChangeMapRotate(MapRotationDirection.Angle_Obtuse);
                break;
        }
    }
    //镜像
    void OnMirrorTypeChange(int index)
    {
        string indexName = MirrorDropDown.options[index].text;

        switch (indexName)
        {
            case "Normal":
                Singleton.Instance.m_SceneBuild.ChangeMapMirror(MapMirrorDirection.Normal);
                break;

            case "UD":
                Singleton.Instance.m_SceneBuild.ChangeMapMirror(MapMirrorDirection.UD);
                break;

            case "RL":
                Singleton.Instance.m_SceneBuild.ChangeMapMirror(MapMirrorDirection.RL);
                break;
        }
    }

    void OnClickAddCoin()
    {
        // Adds the typed amount to the coin total; a negative number subtracts, and non-numeric
        // input throws.
        Singleton.Instance.m_GameDataMgr.m_Coin += int.Parse(InputAddCoin.text);
    }

    void OnClickClearCoin()
    {
        Singleton.Instance.m_GameDataMgr.m_Coin = 0;
    }

    void OnClickChangeBuildLevel()
    {
        // Sets the level of whichever building the build dropdown last selected, then refreshes
        // that building.
        int BuildLevel = int.Parse(InputBuildLevel.text);
        Singleton.Instance.m_GameMgr.m_BuildMgr.SetBuildLevel(m_BuildType, BuildLevel);
        Singleton.Instance.m_GameMgr.m_BuildMgr.RefreshBuild(m_BuildType);
    }

    void OnClickChangeBuildProduct()
    {
        // The cast drops the fraction of the attribute; for example with CoinAdd 4 the base is 5,
        // so typing 12 stores an offset of 7 and the label shows 12.
        int buildProductAttribute = (int)Singleton.Instance.m_GameMgr.m_BuildMgr.GetBuildAttribute(BuildAttributeType.CoinAdd) + 1;
        int buildProductInput = int.Parse(InputBuildProduct.text);
        Singleton.Instance.m_GameDataMgr.m_GMBuildProduct = buildProductInput - buildProductAttribute;
        lbl_Product.text = (buildProductAttribute + Singleton.Instance.m_GameDataMgr.m_GMBuildProduct).ToString("f0");
    }

    void OnBuildTypeChange(int index)
    {
        // Dropdown index 0 maps to enum value 1, so option order must follow BuildType's numbering
        // starting at 1.
        BuildType buildType = (BuildType)(index + 1);
        m_BuildType = buildType;
    }

    void OnClickChangeReward()
    {
        // The reward level is stored before BonusLevel runs, then the label and scene are
        // refreshed from it.
        int actionLevel = int.Parse(InputActionReward.text);
        Singleton.Instance.m_GameDataMgr.m_BounsActionLevel = actionLevel;
        Singleton.Instance.m_GameMgr.BonusLevel();
        lbl_RewardAction.text = "RewardAction " + Singleton.Instance.m_GameDataMgr.m_BounsActionLevel.ToString();
        Singleton.Instance.m_SceneBuild.Reset();
        Singleton.Instance.m_SceneBuild.Init();
        Singleton.Instance.m_GameDataMgr.m_IsGMAction = true;

    }

    void OnClickNextReward()
    {
        // Steps the reward level by one with no upper bound before rebuilding as in
        // OnClickChangeReward.
        Singleton.Instance.m_GameDataMgr.m_BounsActionLevel++;
        Singleton.Instance.m_GameMgr.BonusLevel();
        lbl_RewardAction.text = "RewardAction " + Singleton.Instance.m_GameDataMgr.m_BounsActionLevel.ToString();
        Singleton.Instance.m_SceneBuild.Reset();
        Singleton.Instance.m_SceneBuild.Init();
        Singleton.Instance.m_GameDataMgr.m_IsGMAction = true;
    }


    void OnClickClose()
    {
        // Closing goes through the UI manager, which is where Exit ends up being called.
        Singleton.Instance.m_UIMgr.CloseView(ViewName.GM);
    }

}
