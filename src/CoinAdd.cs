/*
 * Shows a floating coin amount that rises from a cut grass tile and fades out. Awake finds the
 * label and icon children and tilts the node, and Init sets the shown amount and starts the
 * motion. Update then runs a short arc using the game manager's per-frame delta and hands the
 * instance back to the scene builder after 0.4 s. Reset restores the timers and speed so an
 * instance can be started again.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using TMPro;

/// <summary>
/// 增加金币
/// </summary>
public class CoinAdd : MonoBehaviour
{
    /// <summary>
    /// 数字
    /// </summary>
    private TextMeshPro lbl_Coin;
    /// <summary>
    /// 金币图标
    /// </summary>
    private SpriteRenderer spr_Coin;
    private float timer = 0;
    private float colorTimer = 0;
    private float moveTimer = 0;
    private bool isRevret = false;
    private Vector3 targetPos;
    private bool isBegin = false;
    private float speed = 10.0f;
    private float MovewSpeed = 6.0f;
    private float downSpeed = 2.5f;
    
    void Awake()
    {
        lbl_Coin = Gutil.FindChirdInParent("lbl_CoinAdd", transform).GetComponent<TextMeshPro>();
        spr_Coin = Gutil.FindChirdInParent("spr_Coin", transform).GetComponent<SpriteRenderer>();
        targetPos = transform.localPosition + new Vector3(0, 0.5f, 0);
        transform.localEulerAngles = new Vector3(54.719f, 0, 0);
        // Speed starts at MovewSpeed and loses 9.8 * downSpeed = 24.5 units per second each
        // second, so from 6 it reaches zero after about 0.24 s and the label drifts back for the
        // rest of the 0.4 s.
        speed = MovewSpeed;
    }

    public void Init(int coinNum)
    {
        lbl_Coin.text = coinNum.ToString();
        isBegin = true;
    }

    void Update()
    {
        if (!isBegin)
        {
            return;
        }
        if (timer < 0.4f)
        {
            timer += Time.deltaTime;
            moveTimer += Singleton.Instance.m_GameMgr.m_delatTimer / 20f;
            speed -= 9.8f* Singleton.Instance.m_GameMgr.m_delatTimer * downSpeed;
            transform.localPosition += new Vector3(0, 1.0f, 1.41f)  * speed* Singleton.Instance.m_GameMgr.m_delatTimer;
            // Fading begins only after 0.2 s and colorTimer grows 1.8 per second, so at 0.4 s it
            // is about 0.36 and alpha is near 0.64.
            if (!isRevret && timer > 0.2f)
            {
                colorTimer += Singleton.Instance.m_GameMgr.m_delatTimer * 1.8f;
            }
            lbl_Coin.color = Color.Lerp(Color.white, new Color(1f, 1f, 1f, 0), colorTimer);
            spr_Coin.color = Color.Lerp(Color.white, new Color(1f , 1f, 1f, 0), colorTimer);
        }
        else
        {
            // Clearing isBegin before RemoveCoin stops further updates; Init must be called again
            // to restart.
            isBegin = false;
            Singleton.Instance.m_SceneBuild.RemoveCoin(this);
        }
    }
    public void Reset()
    {
        timer = 0;
        moveTimer = 0;
        colorTimer = 0;
        speed = MovewSpeed;
    }
}
