/*
 * Animates a reward box flying onto a target, bobbing until tapped, then playing an open sequence
 * that pays out coins. Init starts the flight, and Update then runs three timed move phases in
 * order, followed by a bobbing wait. Meanwhile a light ring grows and spins and the whole object
 * scales toward full size. A tap on the box or the tap-to-continue button is accepted only once
 * the third phase has begun; it calls OpenBox and the owning BoxRewardUI. The open phases shrink
 * and restore the box and swap its sprite, and on finishing they add the BoxOffline build
 * attribute to the coin total once.
 */
using UnityEngine;
using UnityEngine.UI;

public class BoxRewardMoveAni : MonoBehaviour
{
    bool isMove = false;

    float moveTimer1 = 0;
    float moveTimer2 = 0;
    float moveTimer3 = 0;
    float moveTimer4 = 0;

    float scaleTimer = 0;

    float upDownTimer = 0;
    bool isDown = true;

    Vector3 movePos1 = Vector3.zero;

    BoxRewardUI m_BoxRewadUI;
    Image spr_Box;
    GameObject targent;

    bool IsOpen = false;

    float openTimer1 = 0;
    float openTimer2 = 0;

    Text lbl_Coin;
    Text lbl_Heart;

    GameObject m_Light;
    bool isMoveLight;
    float moveLightTimer = 0f;

    Text lbl_TapToContinue;
    Button btn_TapToContinue;
    Image spr_TapToContinue;

    /// <summary>
    /// Starts true so taps are ignored during the first two move phases; the third phase clears it,
    /// and OnClickBox sets it again so only one tap opens the box.
    /// </summary>
    bool isClickBox = true;

    private void Awake()
    {
       

        spr_Box = Gutil.FindChirdInParent("spr_Box",transform).GetComponent<Image>();
        spr_Box.GetComponent<Button>().onClick.AddListener(OnClickBox);

        btn_TapToContinue = Gutil.FindChirdInParent("btn_TapToContinue", transform).GetComponent<Button>();
        btn_TapToContinue.onClick.AddListener(OnClickBox);
        btn_TapToContinue.gameObject.SetActive(false);

        spr_TapToContinue = Gutil.FindChirdInParent("spr_TapToContinue", transform).GetComponent<Image>();

        lbl_Coin = Gutil.FindChirdInParent("lbl_Coin", transform).GetComponent<Text>();
        lbl_Heart = Gutil.FindChirdInParent("lbl_Heart", transform).GetComponent<Text>();
        lbl_TapToContinue = Gutil.FindChirdInParent("lbl_TapToContinue", transform).GetComponent<Text>();
        m_Light = Gutil.FindChirdInParent("Light", transform);
        m_Light.SetActive(false);
    }


    public void Init(GameObject targent, BoxRewardUI boxRewadUI)
    {
        this.targent = targent;
        m_BoxRewadUI = boxRewadUI;
        // The first waypoint is offset 100 units right and 100 down from the start position, in
        // world space.
        movePos1 = transform.position + new Vector3(100, -100);
        isMove = true;
    }

    private void Update()
    {

        if (!isMove)
        {
            return;
        }

        // Each phase lerps from the current position with a growing factor, easing toward its
        // goal. Phase 1 ends when moveTimer1 reaches 0.3, about 0.9 seconds at deltaTime/3; phase
        // 2 lasts about 1 second and phase 3 about 1.2 seconds.
        if (moveTimer1 < 0.3f)
        {
            moveTimer1 += Time.deltaTime / 3;
            this.transform.position = Vector3.Lerp(transform.position, movePos1, moveTimer1);
        }
        else if (moveTimer2 < 0.2f)
        {
            moveTimer2 += Time.deltaTime / 5;
            //直接复制方块位置加上向上偏移
            this.transform.position = Vector3.Lerp(transform.position, targent.transform.position + new Vector3(-100, 100), moveTimer2);
        }
        else if (moveTimer3 < 0.3f)
        {
            moveTimer3 += Time.deltaTime / 4;
            this.transform.position = Vector3.Lerp(transform.position, targent.transform.position, moveTimer3);
            isMoveLight = true;
            isClickBox = false;
        }
        else   //等待玩家打开箱子反复上下移动
        {
            if (!IsOpen)
            {
                if (isDown)
                {
                    // upDownTimer swings between 0 and 1, taking about 3 seconds each way, and
                    // drives the box's local offset toward (0, 50, 0).
                    upDownTimer += Time.deltaTime / 3;
                    if (upDownTimer >= 1)
                    {
                        isDown = false;
                    }
                }
                else
                {
                    upDownTimer -= Time.deltaTime / 3;

                    if (upDownTimer <= 0)
                    {
                        isDown = true;
                    }
                }
                spr_Box.transform.localPosition = Vector3.Lerp(transform.localPosition, new Vector3(0, 50, 0), upDownTimer);

            }
        }

        //动画成功移动后背景光圈逐渐放大   
        if (isMoveLight)
        {
            // Over one second the ring scales from 0.1 to 1 and the tap-to-continue image fades
            // from transparent to white.
            if (moveLightTimer < 1.0f)
            {
                m_Light.SetActive(true);
                btn_TapToContinue.gameObject.SetActive(true);

                moveLightTimer+= Time.deltaTime;
                m_Light.transform.localScale = Vector3.Lerp(new Vector3(0.1f, 0.1f, 0.1f), Vector3.one, moveLightTimer);
                spr_TapToContinue.color = Color.Lerp(new Color(1, 1, 1, 0), Color.white, moveLightTimer);
            }     
        }

        //动画成功移动后背景光圈一直旋转
        m_Light.transform.Rotate(new Vector3(0, 0, -1));

        //成功移动后整个界面逐渐显示
        if (scaleTimer < 1)
        {
            // At deltaTime/30 this growth lasts about 30 seconds, but because it lerps from the
            // current scale it gets close to 1 much sooner.
            scaleTimer += Time.deltaTime / 30;
            transform.localScale = Vector3.Lerp(transform.localScale, new Vector3(1, 1, 1), scaleTimer);
        }

        if (IsOpen)
        {
            //打开箱子动画 箱子抖动
            if (openTimer1 < 0.6f)
            {
                // Shrinking toward 0.33 takes about 1.2 seconds; regrowing to 1 then takes about
                // 0.125 seconds at deltaTime*4.
                openTimer1 += Time.deltaTime / 2;

                this.transform.localScale = Vector3.Lerp(transform.localScale, new Vector3(0.33f, 0.33f, 0.33f), openTimer1);
            }
            else if (openTimer2 < 0.5f)
            {
                openTimer2 += Time.deltaTime * 4;
                this.transform.localScale = Vector3.Lerp(transform.localScale, Vector3.one, openTimer2);

                //箱子抖动动画结束 更换箱子从关闭到打开状态             
                spr_Box.sprite = Gutil.GetUISpriteByPath("Sprite/BoxRes/diamod_box_3");

                spr_Box.GetComponent<Animation>().Stop();
            }
            else
            {
                // Clearing IsOpen first makes this payout branch run for a single frame.
                IsOpen = false;
                m_BoxRewadUI.OpenEnd();
                Singleton.Instance.m_GameDataMgr.m_Coin += (int)Singleton.Instance.m_GameMgr.m_BuildMgr.GetBuildAttribute(BuildAttributeType.BoxOffline);
                for (int i = 0; i < 80; i++)
                {
                    // Spawns 80 coin objects under this object, each driven by its own OffLineCoin
                    // component.
                    var gameobj = Gutil.InstanceGameObject("UI/OffLine/OffLineCoin",this.gameObject);
                    gameobj.AddComponent<OffLineCoin>();
                }
                lbl_Coin.text = Singleton.Instance.m_GameMgr.m_BuildMgr.GetBuildAttribute(BuildAttributeType.BoxOffline).ToString();
                lbl_Coin.gameObject.SetActive(true);
                //箱子抖动动画结束 弹出礼物
            }
        }

    }
    void OnClickBox()
    {
        if (isClickBox)
        {
            return;
        }
        // Hides the continue button so it can't be tapped again while the box opens.
        isClickBox = true;
        btn_TapToContinue.gameObject.SetActive(false);
        OpenBox();
        m_BoxRewadUI.OpenBox();
    }
    public void OpenBox()
    {
        lbl_Coin.gameObject.SetActive(false);
        lbl_Heart.gameObject.SetActive(false);
        openTimer2 = 0;
        openTimer1 = 0;
        spr_Box.GetComponent<Animation>().Play("aniOpen");
        IsOpen = true;
        spr_Box.sprite = Gutil.GetUISpriteByPath("Sprite/BoxRes/diamod_box_1");
    }

    bool isHeart()
    {
        // Returns true with probability 0.35.
        if (UnityEngine.Random.value < 0.35f)
        {
            return true;
        }
        return false;
    }

    int GetHeartNum()
    {
        return 0;
    }
}
