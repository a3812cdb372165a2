/*
 * Animates the buff video panel. From Start it cycles a 15-frame sprite sequence by rescheduling
 * PicAni with Invoke, and showStar can reveal the hidden star children one at a time in random
 * order.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class BuffVideoUI : MonoBehaviour
{
    private Vector3 begin = new Vector3(0, 0, 0);
    private Vector3 end = new Vector3(0, 0, -360);

    private GameObject img_Light;
    private float rotateTime = 0.0f;

    private float starTime = 0.0f;
    private float scaleTime = 0.0f;
    private List<Transform> m_stars = new List<Transform>();
    private GameObject star;
    private bool up;

    private Image spr_pic;
    private float fps = 16;
    private int picIndex = 1;


    // Start is called before the first frame update
    private void Start()
    {
        img_Light = Gutil.FindChirdInParent("Image_light", transform);

        star = Gutil.FindChirdInParent("star", transform);

        star.gameObject.SetActive(false);
        foreach (Transform item in star.transform)
        {
            m_stars.Add(item);
            item.gameObject.SetActive(false);
        }

        spr_pic = Gutil.FindChirdInParent("spr_pic", transform).GetComponent<Image>();
        // fps is a float, so 1 / fps is 0.0625 s rather than an integer 0.
        Invoke("PicAni", 1 / fps);
    }

    private IEnumerator showStar()
    {
        yield return new WaitForSeconds(0.4f);

        while(m_stars.Count > 0)
        {
            int index = Random.Range(0, m_stars.Count);
            m_stars[index].gameObject.SetActive(true);
            // Removing each shown star means every star appears once, and the loop ends when the
            // list is empty.
            m_stars.RemoveAt(index);
            yield return new WaitForSeconds(0.3f);
        }
    }

    private void PicAni()
    {
        spr_pic.sprite = Gutil.GetUISpriteByPath("Sprite/BuffPic/reward_double_gif_" + picIndex);
        picIndex++;
        // Frames run from 1 to 15. After frame 15 loads, the index becomes 16 and wraps to 1, so a
        // full loop takes about 0.94 s at 16 fps.
        if(picIndex > 15)
        {
            picIndex = 1;
        }

        Invoke("PicAni", 1 / fps);        
    }

    // Update is called once per frame
    private void Update()
    {
    }
}
