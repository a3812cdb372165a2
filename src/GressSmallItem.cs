/*
 * Represents one cuttable piece inside a GressItem: cutting hides it and reports to its owner, and
 * the indexed Play picks a cut sound by crop type.
 */
using UnityEngine;
using DG.Tweening;

public class GressSmallItem : MonoBehaviour
{
    private GressItem m_GressItem;
    public bool isCut;
    void Awake()
    {
    }

    public void Init(GressItem gressItem)
    {
        m_GressItem = gressItem;
        gameObject.SetActive(true);
        isCut = false;
    }

    public void Cut(int index)
    {
        // isCut stops a piece from reporting twice, which would make the owner's MoveEnd count
        // reach its total early.
        if (isCut)
            return;
        gameObject.SetActive(false);
        m_GressItem.MoveEnd();
        isCut = true;
    }

    public void Play()
    {
        Singleton.Instance.m_MusicMgr.PlayerSound("Cut2", 0.7f);
    }
    public void Play(int index)
    {
        // Sound plays only when the index is a multiple of the owner's piece count, e.g. indices
        // 0, 4 and 8 with 4 pieces; grass-like crops use "Cut2" and fruit crops use "fruit" at
        // lower volume.
        if (index % m_GressItem.m_GressList.Count == 0)
        {
            switch (Singleton.Instance.m_SceneBuild.m_CropsType)
            {
                case CropsType.Gress:
                case CropsType.Sunflower:
                case CropsType.Corn:
                case CropsType.GoldGress:
                    Singleton.Instance.m_MusicMgr.PlayerSound("Cut2", 0.7f);
                    break;
                case CropsType.Carrot:
                case CropsType.Cabbage:
                case CropsType.Watermelon:
                case CropsType.Pumplin:
                    Singleton.Instance.m_MusicMgr.PlayerSound("fruit", 0.12f);
                    break;
            }
        }

    }
}
