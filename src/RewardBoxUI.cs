/*
 * Animates a reward chest on screen each frame and reveals the coin reward. A highlight sweeps
 * across the button in a loop while the chest slides in, scales, shakes and then swaps to an
 * opened image. Start caches children by name and hides the result parts. Update drives two
 * independent timer chains, one for position and one for scale and opening. setOneMoreTime rewinds
 * the opening timers so the reveal plays a second time.
 */
using UnityEngine;
using UnityEngine.UI;

public class RewardBoxUI : MonoBehaviour
{
    private Button btn_Get;
    private Button btn_close;
    private Button btn_OneMore;
    private Text text_Coin;

    GameObject box1;
    GameObject box2;
    private RectTransform box;

    private GameObject light;
    private RectTransform lightRec;

    private float time1 =0;
    private float time2 = 0;
    private float time3 = 0;
    private float time4 = 0;
    private float OpenTime1 = 0;
    private float OpenTime2 = 0;
    private float OpenTime3 = 0;

    private bool isOpen;
    public bool isOneMove;

    public Vector2 range = new Vector2(20f, 20f);

    float coinNum;

    GameObject btn_light;
    private float lightMoveTime;
    private void Start()
    {
        text_Coin = Gutil.FindChirdInParent("text_coin", this.transform).GetComponent<Text>();
        light = Gutil.FindChirdInParent("light", this.transform);

        box1 = Gutil.FindChirdInParent("box1", this.transform);
        box2 = Gutil.FindChirdInParent("box2", this.transform);
        btn_Get = Gutil.FindChirdInParent("btn_Get", this.transform).GetComponent<Button>();
        btn_close = Gutil.FindChirdInParent("btn_close", this.transform).GetComponent<Button>();
        btn_light = Gutil.FindChirdInParent("btn_light", this.transform);
        lightRec = btn_light.GetComponent<RectTransform>();
        btn_OneMore = Gutil.FindChirdInParent("btn_oneMore", this.transform).GetComponent<Button>();
        btn_OneMore.gameObject.SetActive(false);

        btn_Get.interactable = false;


        box1.SetActive(false);
        box2.SetActive(false);

        btn_close.interactable=false;

        box = btn_Get.GetComponent<RectTransform>();

        // The coin amount is read once here for display; the owning view adds coins separately
        // when it pays out.
        coinNum = Singleton.Instance.m_GameMgr.m_BuildMgr.GetBuildAttribute(BuildAttributeType.CoinAdd);
    }

    public void setOneMoreTime()
    {
        // isOneMove keeps the extra-reward button from reappearing once the reveal replays.
        isOneMove = true;
        box1.SetActive(false);
        btn_Get.gameObject.SetActive(true);
        OpenTime1 = 0;
        // time1 to time4 are not reset, so the replay skips the slide-in and the first scale-up
        // and starts again at the shrink.
        OpenTime2 = 0;
        OpenTime3 = 0;
    }

    void Update()
    {
        if (lightMoveTime <= 1)
        {
            // Dividing by 2 makes one sweep from x = -374 to x = 715 take about two seconds before
            // it wraps back to the start.
            lightMoveTime += Time.deltaTime / 2;
            lightRec.anchoredPosition = Vector2.Lerp(new Vector2(-374, 0), new Vector2(715, 0), lightMoveTime);
        }
        else
        {
            lightMoveTime = 0f;
        }
        if (box1.activeInHierarchy)
        {
        }

        // Position phases run one after another: about 1.2 s nudging by (20, -20), then about 1 s
        // by (-230, 120), then about 0.8 s easing to the origin.
        if (time1 < 0.3f)
        {
            time1 += Time.deltaTime / 4;
            // The target is recomputed from the current position each frame, so each frame moves a
            // fraction time1 of the offset. At time1 = 0.1 that is 2 right and 2 down.
            box.anchoredPosition = Vector2.Lerp(box.anchoredPosition, box.anchoredPosition + new Vector2(20, -20), time1);

        }
        else if (time2 < 0.2f)
        {
            time2 += Time.deltaTime / 5;
            box.anchoredPosition = Vector2.Lerp(box.anchoredPosition, box.anchoredPosition + new Vector2(-230, 120), time2);
        }
        else if (time3 < 0.2f)
        {
            time3 += Time.deltaTime / 4;
            box.anchoredPosition = Vector2.Lerp(box.anchoredPosition, new Vector2(0, 0), time3);
        }



        // This scale chain runs alongside the position chain above. It grows to full size over
        // about 3 s, then shrinks toward 0.33 over about 0.6 s.
        if (time4 < 0.1f)
        {
            time4 += Time.deltaTime / 30;
            box.localScale = Vector3.Lerp(box.localScale, Vector3.one, time4);

        }
        else if (OpenTime1 < 0.3f)
        {
            OpenTime1 += Time.deltaTime / 2;
            box.localScale = Vector3.Lerp(box.localScale, new Vector3(0.33f, 0.33f, 0.33f), OpenTime1);
        }
        else
        {

            // For about one second the chest jumps 10 units diagonally one way, then back, on
            // alternate frames, which gives a shake.
            if (OpenTime2 < 0.1f)
            {

                OpenTime2 += Time.deltaTime / 10;
                if (isOpen)
                {
                    box.anchoredPosition = box.anchoredPosition + new Vector2(10, 10);
                    isOpen = false;

                }
                else
                {
                    box.anchoredPosition = box.anchoredPosition - new Vector2(10, 10);
                    isOpen = true;

                }
            }
            // Opening lasts about 1.2 s. While OpenTime3 is between 0.17 and 0.19, the closed
            // chest is hidden and box2 is shown. From 0.19 up to 0.2, box1 replaces it, and these
            // steps repeat every frame until the timer passes 0.2.
            if (OpenTime3 < 0.2)
            {
                OpenTime3 += Time.deltaTime / 6;
                box.localScale = Vector3.Lerp(box.localScale, Vector3.one, OpenTime3);

                if (OpenTime3 >= 0.17 && OpenTime3 < 0.19)
                {
                    box.gameObject.SetActive(false);

                    box2.SetActive(true);
                }

                if (OpenTime3 >= 0.19)
                {
                    box.gameObject.SetActive(false);

                    box1.SetActive(true);
                    box2.SetActive(false);

                    text_Coin.text = coinNum.ToString();
                    if (!isOneMove)
                    {
                        // The extra-reward button appears only when a "Revive" ad is available at
                        // that moment.
                        btn_OneMore.gameObject.SetActive(Singleton.Instance.m_GSdk.AdAvailable("Revive", 0));
                    }
                    btn_close.interactable = true;
                }
            }
        }
    }
}
