/*
 * A floating coin that appears at a random spot, waits, fades out and then destroys itself.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class OffLineCoin : MonoBehaviour
{
    private Image spr_Coin;

    private Dictionary<int, string> dicCoinSpr = new Dictionary<int, string>
    {
        {1, "coin_1"},
        {2, "coin_2"},
        {5, "coin_5"},
        {10, "coin_10"},

        { 20,"diamond_20"},
        { 50,"diamond_50"},
        { 100,"diamond_100"}
    };

    public int[] colorIndex = new int[] { 1, 2, 5, 10, 20, 50, 100 };

    private float Timer;
    private float colorTimer;
    private float ContinueTime;

    private void Awake()
    {
        spr_Coin = Gutil.FindChirdInParent("spr_Coin", transform).GetComponent<Image>();
        // Random.Range with ints excludes the upper bound, so x falls in -540 to 539 and y in -960
        // to 959.
        transform.localPosition = new Vector3(UnityEngine.Random.Range(-540, 540), UnityEngine.Random.Range(-960, 960));
    }

    private void Update()
    {
        // Timer counts up to ContinueTime before fading begins.
        if (Timer < ContinueTime)
        {
            Timer += Time.deltaTime;
        }
        else
        {
            if (colorTimer < 1)
            {
                colorTimer += Time.deltaTime;
                // Each frame moves alpha a fraction colorTimer of the remaining way to zero, so
                // the fade speeds up. Once colorTimer reaches 1, the object is destroyed.
                spr_Coin.color = new Color(spr_Coin.color.r, spr_Coin.color.g, spr_Coin.color.b,
                    Mathf.Lerp(spr_Coin.color.a, 0f, colorTimer));
            }
            else
            {
                Destroy(gameObject);
            }
        }
    }
}
