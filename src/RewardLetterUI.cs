/*
 * Animates the reward letter popup and its coin payout. Start caches children by name, hides the
 * coin targets and takes the coin sprite from the gameplay view. Update scales and slides the
 * letter in, loops highlight sweeps over both buttons and sets up the buttons once. The payout
 * starts only through StartMove, and only after SetAdEnd(true). StartMove runs two coroutines: one
 * slides the paper up and launches the coin flight, and the other pulses the letter's scale. The
 * view closes when the coin flight finishes.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class RewardLetterUI : MonoBehaviour
{
    GameObject letterPaper;
    GameObject coinObj;
    GameObject endPos;
    Text text_Coin;

    float disY = 1f;

    private float MoveTime;

    private List<Transform> _coin = new List<Transform>();

    GameObject letter;
    private float time1 = 0;
    private float time2 = 0;
    private float time3 = 0;
    private float time4 = 0;
    private float OpenTime1 = 0;
    private float OpenTime2 = 0;
    private float OpenTime3 = 0;
    private RectTransform box;
    private bool isOpen;


    GameObject Img_Letter1;
    GameObject Img_Letter;


    Button btn_Claim;
    Button btn_Close;

    GameObject claim_light;
    GameObject close_light;
    private float lightMoveTime;

    private float num = 1f;

    bool AdEnd;
    bool IsOpen = true;

    GameObject spr_Coin;
    private void Start()

    {
        AdEnd = false;
        btn_Close = Gutil.FindChirdInParent("btn_no", this.transform).GetComponent<Button>();
        btn_Claim = Gutil.FindChirdInParent("btn_claim", this.transform).GetComponent<Button>();

        Img_Letter1 = Gutil.FindChirdInParent("Image_letter1", this.transform);
        Img_Letter = Gutil.FindChirdInParent("Image_letter", this.transform);
        letterPaper = Gutil.FindChirdInParent("Image_paper", this.transform);
        coinObj = Gutil.FindChirdInParent("cion_obj", this.transform);
        text_Coin = Gutil.FindChirdInParent("text_coin", this.transform).GetComponent<Text>();

        coinObj.SetActive(false);
        endPos = Gutil.FindChirdInParent("endPos", this.transform);


        letter = Gutil.FindChirdInParent("letter", this.transform);
        box = letter.GetComponent<RectTransform>();

        claim_light = Gutil.FindChirdInParent("claim_light", this.transform);
        close_light = Gutil.FindChirdInParent("close_light", this.transform);

        // Every direct child of endPos is collected and hidden.
        foreach (Transform t in endPos.transform)
        {
            _coin.Add(t);
            t.gameObject.SetActive(false);
        }

        // The cast assumes the gameplay view is registered when this popup starts.
        GamePlayView view = (GamePlayView)Singleton.Instance.m_UIMgr.GetView(ViewName.GamePlay);
        spr_Coin = view.spr_Coin;
    }

    public float GetCanvesScale()
    {
        float i = Singleton.Instance.m_UIMgr.GetCanvas().GetComponent<RectTransform>().sizeDelta.x;
        float j = Singleton.Instance.m_UIMgr.GetCanvas().GetComponent<RectTransform>().sizeDelta.y;
        // Returns height divided by width of the canvas, for example 1920 / 1080 gives about 1.78.
        return j / i;
    }

    public void SetAdEnd(bool _bool)
    {
        AdEnd = _bool;
    }

    public void StartMove()
    {
        // Without a prior SetAdEnd(true), the call does nothing and the buttons stay usable.
        if (!AdEnd)
        {
            return;
        }

        btn_Claim.interactable = false;
        btn_Close.interactable = false;

        // The coroutines are started by name, so renaming either method breaks these calls.
        StartCoroutine("MovePaper");
        StartCoroutine("letterScale");
    }

    IEnumerator MovePaper()
    {
        Img_Letter.SetActive(true);
        letter.SetActive(false);

        // disY counts from 1 to 10, so the paper rises in 10 steps of 10 units, roughly 100 units
        // over a fraction of a second.
        while (disY <= 10)
        {
            letterPaper.GetComponent<RectTransform>().anchoredPosition += new Vector2(0, 10);

            disY += 1f;
            yield return new WaitForSeconds(0.02f);
        }

        coinObj.SetActive(true);
        text_Coin.text = Gutil.ConvertLongNum(Singleton.Instance.m_GameMgr.m_BuildMgr.GetLetterCoin());

        // The coins fly from the gameplay coin sprite to this popup, and the completion callback
        // closes the letter view.
        Singleton.Instance.m_GameMgr.ShowCoinMove(spr_Coin.gameObject, this.gameObject,
            Singleton.Instance.m_GameMgr.m_BuildMgr.GetLetterCoin(),
            () =>
            {
                Singleton.Instance.m_UIMgr.CloseView(ViewName.RewardLetter);
            });
    }

    float _time;
    float _time2 = 1;
    bool _bool;
    IEnumerator letterScale()
    {
        // The scale grows by 0.04 per step while _time is at most 1, then shrinks by 0.04 per step
        // while _time2 is at least 0. Both counters move by 0.2, so growth and shrink take about
        // the same number of steps. The counters are never reset, so the pulse plays once per
        // instance.
        while (_time <= 1)
        {
            RectTransform rec = Img_Letter.GetComponent<RectTransform>();
            rec.localScale = rec.localScale + new Vector3(0.04f, 0.04f, 0.04f);

            yield return new WaitForSeconds(0.02f);
            _time += 0.2f;
        }


        Vector3 v = Img_Letter.GetComponent<RectTransform>().localScale;

        while (_time2 >= 0)
        {
            RectTransform rec = Img_Letter.GetComponent<RectTransform>();

            rec.localScale = rec.localScale - new Vector3(0.04f, 0.04f, 0.04f);
            yield return new WaitForSeconds(0.02f);
            _time2 -= 0.2f;
        }
    }

    void Update()
    {
        if (lightMoveTime <= 1)
        {
            lightMoveTime += Time.deltaTime / 2;
            claim_light.GetComponent<RectTransform>().anchoredPosition =
                Vector2.Lerp(new Vector2(-463, 2), new Vector2(612, 2), lightMoveTime);

            close_light.GetComponent<RectTransform>().anchoredPosition =
                Vector2.Lerp(new Vector2(-553, 0), new Vector2(524, 0), lightMoveTime);
        }
        else
        {
            lightMoveTime = 0f;
        }

        // The letter eases to full scale over about one second of frames.
        if (time4 <= 1f)
        {
            time4 += Time.deltaTime;
            box.localScale = Vector3.Lerp(box.localScale, Vector3.one, time4);
        }

        // IsOpen makes this run once, half a second in. The claim button is enabled with a yellow
        // background only if a "Letter" ad is available at that moment; otherwise it is disabled
        // and grey.
        if (time4 >= 0.5f && IsOpen)
        {
            btn_Claim.gameObject.SetActive(true);
            if (Singleton.Instance.m_GSdk.AdAvailable("Letter", 0))
            {
                btn_Claim.interactable = true;
                btn_Claim.GetComponent<Image>().sprite = Gutil.GetUISpriteByPath("Sprite/btn_bg_yellow");
            }
            else
            {
                btn_Claim.interactable = false;
                btn_Claim.GetComponent<Image>().sprite = Gutil.GetUISpriteByPath("Sprite/btn_bg_grey");
            }

            btn_Close.gameObject.SetActive(true);
            IsOpen = false;
        }

        if (time1 <= 1f)
        {
            // The step added to time1 is scaled by num, and num drops by deltaTime every frame, so
            // the step shrinks as num falls.
            time1 += Time.deltaTime * num;
            num -= Time.deltaTime;
            box.anchoredPosition = Vector2.Lerp(box.anchoredPosition, new Vector2(0, 0), time1);
        }
    }
}
