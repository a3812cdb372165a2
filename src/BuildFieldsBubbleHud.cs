/*
 * Bubble over plant buildings that switches between an ad prompt and an unlock-level label. Awake
 * finds the "Ad", "UnLockLevel" and "lbl_UnLockLevel" children, so Init only works after Awake has
 * run.
 */
using UnityEngine;
using TMPro;

public class BuildFieldsBubbleHud : MonoBehaviour
{
    private GameObject m_Ad;
    private GameObject m_UnLockLevel;

    private TextMeshPro lbl_UnLockLevel;

    private void Awake()
    {
        m_Ad = Gutil.FindChirdInParent("Ad", transform);
        m_UnLockLevel = Gutil.FindChirdInParent("UnLockLevel", transform);

        lbl_UnLockLevel = Gutil.FindChirdInParent("lbl_UnLockLevel", transform).GetComponent<TextMeshPro>();
    }
    public void Init(bool isAd,int level=0)
    {
        if(isAd)
        {
            m_Ad.SetActive(true);
            m_UnLockLevel.SetActive(false);
        }
        else
        {
            m_UnLockLevel.SetActive(true);
            m_Ad.SetActive(false);
            // level defaults to 0, which would show "Lv.0"; BuildBase passes the row's
            // unlockLevel.
            lbl_UnLockLevel.text = "Lv." + level;
        }
    }
}
