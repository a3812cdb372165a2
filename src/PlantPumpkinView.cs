/*
 * Builds the popup that lets the player level up a building by watching a rewarded ad. Init
 * instantiates the prefab, finds its child widgets and hides every optional control. It then
 * styles the watch button by ad availability, lets InitData choose one of three layouts and
 * finally applies language tweaks in ChangeUI. OnRegister subscribes to the ad events. When an
 * ad-end event for the "Plant" site arrives, the building held in m_BuildBase levels up and the
 * view closes itself. Exit destroys the prefab instance.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class PlantPumpkinView : ViewBase
{
    GameObject m_PlantPumpkinUI;
    Button btn_PlantAd;
    Button btn_Close;
    Text text_lock;
    Text lbl_EarningPersent;
    Image img_lock;
    Image img_mask;
    Button btn_CloseNow;
    Text Text_bufftitle;
    GameObject bg;
    /// <summary>
    /// Building passed to the constructor; every level, unlock level and attribute value shown here
    /// is read from it.
    /// </summary>
    BuildBase m_BuildBase;
    /// <summary>
    /// Set only after a "Plant" ad reward; OnClickClose reads it to replay the level-up effect.
    /// </summary>
    bool isLevelUp = false;

    Text Text_title;
    Text Text_closeNow;
    Text Text_watch;
    Image Image_watch;

    bool isPlayComplate = false;


    public PlantPumpkinView( BuildBase buildBase )
    {
        m_BuildBase = buildBase;
    }


    public override void Init()
    {
        m_PlantPumpkinUI = Gutil.InstanceGameObject("UI/PlantPumakinUI", Singleton.Instance.m_UIMgr.GetCanvas().gameObject );
        btn_PlantAd = Gutil.FindChirdInParent("btn_WatchVideo", m_PlantPumpkinUI.transform).GetComponent<Button>();
        btn_PlantAd.onClick.AddListener( OnClickPlantAd );
        btn_Close = Gutil.FindChirdInParent("btn_VideoClose", m_PlantPumpkinUI.transform).GetComponent<Button>();
        btn_Close.onClick.AddListener( OnClickClose ); 
        text_lock = Gutil.FindChirdInParent("Text_lock", m_PlantPumpkinUI.transform).GetComponent<Text>();
        img_lock = Gutil.FindChirdInParent("Image_lock", m_PlantPumpkinUI.transform).GetComponent<Image>();
        img_mask = Gutil.FindChirdInParent("Image_mask", m_PlantPumpkinUI.transform).GetComponent<Image>();
        btn_CloseNow = Gutil.FindChirdInParent("btn_CloseNow", m_PlantPumpkinUI.transform).GetComponent<Button>();
        btn_CloseNow.onClick.AddListener( OnClickClose );
        Text_bufftitle = Gutil.FindChirdInParent("Text_bufftitle", m_PlantPumpkinUI.transform).GetComponent<Text>();
        lbl_EarningPersent = Gutil.FindChirdInParent("lbl_EarningPersent", m_PlantPumpkinUI.transform).GetComponent<Text>();
        bg = Gutil.FindChirdInParent("bg", m_PlantPumpkinUI.transform);

        Text_title = Gutil.FindChirdInParent("Text_title", m_PlantPumpkinUI.transform).GetComponent<Text>();
        Text_watch = Gutil.FindChirdInParent("Text_watch", m_PlantPumpkinUI.transform).GetComponent<Text>();
        Text_closeNow = Gutil.FindChirdInParent("Text_closeNow", m_PlantPumpkinUI.transform).GetComponent<Text>();
        Image_watch = Gutil.FindChirdInParent("Image_watch", m_PlantPumpkinUI.transform).GetComponent<Image>();

        // Every state-dependent control starts hidden, so the InitData call below only has to
        // switch on the controls for the state it picks.
        btn_PlantAd.gameObject.SetActive( false );
        btn_Close.gameObject.SetActive( false );
        text_lock.gameObject.SetActive( false);
        img_lock.gameObject.SetActive( false ); 
        img_mask.gameObject.SetActive( false );
        btn_CloseNow.gameObject.SetActive( false ); 
         
        // Availability is checked once, when the popup opens. When no ad is ready, the rocking
        // animation is stopped and the rotation is reset to zero so the button does not stay
        // tilted at the frame where it stopped, and the button is greyed and made
        // non-interactable.
        if (Singleton.Instance.m_GSdk.AdAvailable("Plant",0))
        {
            btn_PlantAd.GetComponent<Image>().sprite = Gutil.GetUISpriteByPath("Sprite/btn_bg_yellow");
        }
        else
        {
            btn_PlantAd.GetComponent<Animation>().Stop("aniGameUISkipRock");
            btn_PlantAd.GetComponent<RectTransform>().rotation = Quaternion.Euler( 0, 0, 0);
            btn_PlantAd.GetComponent<Image>().sprite = Gutil.GetUISpriteByPath("Sprite/btn_bg_grey");
            btn_PlantAd.interactable=(false);
        }

        InitData();

        ChangeUI();
    }

    /// <summary>
    /// Layout for a building that is unlocked but not yet placed (level 0): offers the watch and
    /// close buttons.
    /// </summary>
    private void CanPlant()
    {
        btn_PlantAd.gameObject.SetActive(true);
        btn_Close.gameObject.SetActive(true);
    }


    /// <summary>
    /// Layout for a building already at level 1 or more: only close-now is shown, the background is
    /// resized to 900x1200 and the buff title is repositioned.
    /// </summary>
    private void IsPlant()
    {
        btn_CloseNow.gameObject.SetActive(true);
        bg.GetComponent<RectTransform>().sizeDelta = new Vector2( 900,1200);
        Text_bufftitle.GetComponent<RectTransform>().anchoredPosition = new Vector2(-66, -240);
    }
    /// <summary>
    /// Layout for a building whose unlock level the player has not reached: the lock text, lock
    /// icon and mask are shown with close-now.
    /// </summary>
    private void UnlockPlant()
    {
        
        btn_CloseNow.gameObject.SetActive(true);
        text_lock.gameObject.SetActive(true);
        img_lock.gameObject.SetActive(true);
        img_mask.gameObject.SetActive(true);
    }

    private void InitData()
    {
        string str = Singleton.Instance.m_GameLanguage.GetInfo(10044, text_lock, Language.None);
        // Braces are stripped, then Replace swaps every '0' character for the unlock level, not
        // only the placeholder; a "{0}" becomes "0" and then, for unlock level 5, "5".
        str = str.Replace("{", string.Empty);
        str = str.Replace("}", string.Empty);
        str = str.Replace("0", m_BuildBase.m_BuildTd.unlockLevel.ToString());

        text_lock.text = str;

        // At level 0 nothing is built yet, so the next level's attribute is shown instead. A value
        // of 0.5 is displayed as "50%".
        if (m_BuildBase.m_BuildLevel == 0  )//放置没下
        {
            lbl_EarningPersent.text =  m_BuildBase.m_BuildTdNext.buildAttributeValue*100+"%";
        }
        else
        {
            lbl_EarningPersent.text = m_BuildBase.m_BuildTd.buildAttributeValue*100 + "%";
        }
         
        // Picks exactly one layout. If the current action level is below the unlock level,
        // UnlockPlant runs. Otherwise, level 0 gives CanPlant and level 1 or more gives IsPlant.
        if (Singleton.Instance.m_GameDataMgr.m_CurActionLevel >= m_BuildBase.m_BuildTd.unlockLevel)
        {
            if (m_BuildBase.m_BuildLevel >= 1)
            {
                IsPlant();
                Debug.Log("IsPlant");
            }
            else
            {
                CanPlant();
                Debug.Log("CanPlant");
            }
        }
        else
        {
            UnlockPlant();
            Debug.Log("UnlockPlant");
        }
    }
    /// <summary>
    /// OnUnRegister must remove these same two handlers, or the callbacks keep firing on a closed
    /// view.
    /// </summary>
    public override void OnRegister()
    {
        Singleton.Instance.m_EventMgr.AddEvent(EventName.AdMoiveEnd, AdMoiveEndCallBack);
        Singleton.Instance.m_EventMgr.AddEvent(EventName.AdClose, AdCloseCallBack);


    }


    public override void OnUnRegister()
    {
        Singleton.Instance.m_EventMgr.RemoveEvent(EventName.AdMoiveEnd, AdMoiveEndCallBack);
        Singleton.Instance.m_EventMgr.RemoveEvent(EventName.AdClose, AdCloseCallBack);
    }

    void AdMoiveEndCallBack(int id, object param)//看视频完毕
    {
        
        // The payload is cast to string and parsed as JSON; a non-string payload makes the cast
        // throw. Events for other ad sites are ignored, because other views listen to the same
        // event.
        string strParam = (string)param;
        AdsitData data = JsonUtility.FromJson<AdsitData>(strParam);
        if (data != null)
        {
            if (data.adSite == "Plant")
            {
                // LevelUp runs before the flag and the effect are set. The view then closes
                // itself, so nothing after CloseView should rely on its widgets.
                m_BuildBase.LevelUp();
                isLevelUp = true;
                m_BuildBase.LevelUpEffect();
                Singleton.Instance.m_MusicMgr.PlayerSound("upgrade", 1);
                Singleton.Instance.m_UIMgr.CloseView(ViewName.PlantPumpkin);
            }
        }
    }

    public void AdCloseCallBack(int id, object param)//视频完全结束
    {
        
        string strParam = (string)param;
        AdsitData data = JsonUtility.FromJson<AdsitData>(strParam);
        if (data != null)
        {
            if (data.adSite == "Plant")
            {
                
            }
        }
    }

    void OnClickPlantAd()
    {
        Singleton.Instance.m_MusicMgr.PlayerSoundNormal();
        // Availability is re-checked because it may have changed since Init. The button is
        // disabled after DisplayAd so a second tap cannot start another ad.
        if (Singleton.Instance.m_GSdk.AdAvailable("Plant",0))
        {
            isPlayComplate = false;
            Singleton.Instance.m_GSdk.DisplayAd("Plant", 0);
            btn_PlantAd.interactable = (false);
        }
    }

    void OnClickClose()
    {
        // After a reward, closing plays the level-up effect again.
        if (isLevelUp)
        {
            m_BuildBase.LevelUpEffect();
        }
            
        Singleton.Instance.m_MusicMgr.PlayerSoundNormal();
        Singleton.Instance.m_UIMgr.CloseView(ViewName.PlantPumpkin);
    }
    public override void Exit()
    {
        UnityEngine.Object.Destroy(m_PlantPumpkinUI);
    }


    /// <summary>
    /// Only Chinese moves the lock text, the watch label and the watch icon. Setting offsetMin to
    /// (0, 10) raises the close-now text's bottom edge by 10 units. Other languages keep the prefab
    /// layout.
    /// </summary>
    void ChangeUI()
    {

        switch (Singleton.Instance.m_GameLanguage.m_Language)
        {
              
            case Language.Cn:

                {
                    text_lock.GetComponent<RectTransform>().anchoredPosition = new Vector2(-73, -257);

                    Text_closeNow.rectTransform.offsetMin = new Vector2(0, 10);
                    Text_closeNow.rectTransform.offsetMax = new Vector2(0, 0);

                    Text_watch.GetComponent< RectTransform>().anchoredPosition = new Vector2(317, -68);
                    Image_watch.GetComponent<RectTransform>().anchoredPosition = new Vector2(-52, -57);

                    break;
                }
                 
        }
    }
    }
