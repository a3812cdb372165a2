/*
 * Moves a UI coin from its spawn point to a target object. Init records the start, picks a random
 * tilt and counter-rotates the icon so the sprite keeps its look. Update cycles an eight-frame
 * sprite animation, pushes the coin outward along its tilted up axis while a speed decays, and
 * then lerps it to the target. On arrival it credits its share of coins, pulses the target with a
 * TweenScale and destroys itself.
 */
using DG.Tweening;
using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 金币移动
/// </summary>
public class CoinMove : MonoBehaviour
{
    private GameObject m_Target;
    private bool isMove = false;
    private float moveSpeed = 13.0f;
    private float moveTimer = 0;
    private float lerpTimer = 0;
    private Vector3 beginPos;
    private bool isLerp = false;
    private Image spr_Coin;

    void Awake()
    {
        spr_Coin = Gutil.FindChirdInParent("spr_Coin", transform).GetComponent<Image>();
    }

    /// <param name="target">目标位置</param>
    public void Init(GameObject target, float coinAdd)
    {
        coinAddNum = coinAdd;
        m_Target = target;
        beginPos = transform.position;
        transform.localEulerAngles = new Vector3(0, 0, UnityEngine.Random.Range(-70, 70));
        // Subtracting the parent's random z rotation from the icon cancels the tilt visually,
        // while the parent's local up, used by Translate, points in the random direction.
        spr_Coin.transform.localEulerAngles -= transform.localEulerAngles;
        isMove = true;
    }

    int coinIndex = 0;
    float coinAddNum = 0;
    void Update()
    {
        if (isMove)
        {
            // If the target is gone mid-flight, the coins are still credited at once so the amount
            // is not lost.
            if(m_Target==null)
            {
                Singleton.Instance.m_GameDataMgr.m_Coin += coinAddNum;
                Destroy(gameObject);
                return;
            }
            moveTimer += Time.deltaTime;
            // Every 0.0625 s (16 frames per second) the sprite steps through suffixes 00 to 07 and
            // wraps to 00.
            if (moveTimer >= 0.0625f)
            {
                moveTimer = 0;
                spr_Coin.sprite = Gutil.GetUISpriteByPath("Sprite/Coin/A_cion" + coinIndex.ToString().PadLeft(2, '0'));
                coinIndex++;
                if (coinIndex > 7)
                {
                    coinIndex = 0;
                }
            }
            // In the outward phase, speed 13 drops 12 per second but is applied per frame without
            // delta scaling. The phase lasts until the speed is at or below zero and the coin is
            // at least 130 units from the start; once isLerp is set it never resumes.
            if (Vector3.Distance(beginPos, transform.position) < 130 || moveSpeed > 0)
            {
                if (!isLerp)
                {
                    moveSpeed -= Time.deltaTime * 12f;
                    transform.Translate(Vector3.up * moveSpeed, Space.Self);
                    return;
                }
            }
            isLerp = true;
            // lerpTimer gains 1/6 per second and is used as the lerp fraction from the current
            // position, so the approach speeds up; flight ends within 10 units of the target or
            // after 6 s.
            lerpTimer += Time.deltaTime / 6;
            transform.position = Vector3.Lerp(transform.position, m_Target.transform.position, lerpTimer);
            if (Vector3.Distance(transform.position, m_Target.transform.position) < 10 || lerpTimer >= 1)
            {
                isMove = false;
                // The TweenScale is added by the first arriving coin and reused by later ones, so
                // each arrival replays the same 1 to 1.2 scale pulse.
                TweenScale tweenScale = m_Target.GetComponent< TweenScale >();
                if(tweenScale==null)
                {
                    tweenScale = m_Target.AddComponent<TweenScale>();
                    tweenScale.begin = Vector3.one;
                    tweenScale.end = new Vector3(1.2f, 1.2f, 1.2f);
                    tweenScale.costTime = 0.04f;
                }
                Singleton.Instance.m_GameDataMgr.m_Coin += coinAddNum;
                tweenScale.Play();
                Destroy(gameObject);
            }
        }
    }
}
