// Stand-in: UILoopList, the third-party recycling scroll list that UILoopListEzample drives.
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A vertical list that lays out only the UILoopItem rows that fit its height and rebinds them to
/// whichever data indexes are in view.
/// </summary>
public class UILoopList : MonoBehaviour
{
    public delegate void OnSelectedEvent(UILoopItem item);
    public OnSelectedEvent onSelectedEvent;

    private const float ItemHeight = 100f;
    private IList m_Data;
    private readonly List<UILoopItem> m_Items = new List<UILoopItem>();
    private int m_First;
    private int m_Selected = -1;

    /// <summary>
    /// Takes an IList and lays out the rows for its first entries.
    /// </summary>
    public void Data(object data)
    {
        m_Data = data as IList;
        RectTransform rt = transform as RectTransform;
        int rows = rt != null && rt.rect.height > ItemHeight ? Mathf.CeilToInt(rt.rect.height / ItemHeight) + 1 : 10;
        int count = m_Data == null ? 0 : Mathf.Min(m_Data.Count, rows);
        while (m_Items.Count < count)
        {
            GameObject go = new GameObject("Item" + m_Items.Count);
            go.AddComponent<RectTransform>().SetParent(transform, false);
            m_Items.Add(go.AddComponent<UILoopItem>());
        }
        while (m_Items.Count > count)
        {
            Destroy(m_Items[m_Items.Count - 1].gameObject);
            m_Items.RemoveAt(m_Items.Count - 1);
        }
        m_Selected = -1;
        ShowFrom(0);
    }

    /// <summary>
    /// Picks the entry at a data index: scrolls it into view and raises onSelectedEvent with its row.
    /// </summary>
    public void Select(int index)
    {
        if (m_Data == null || index < 0 || index >= m_Data.Count) return;
        m_Selected = index;
        ShowFrom(index >= m_First && index < m_First + m_Items.Count ? m_First : Mathf.Min(index, m_Data.Count - m_Items.Count));
        if (onSelectedEvent != null) onSelectedEvent(m_Items[index - m_First]);
    }

    private void ShowFrom(int first)
    {
        m_First = first;
        for (int i = 0; i < m_Items.Count; i++)
        {
            UILoopItem item = m_Items[i];
            int index = first + i;
            item.UpdateItem(index, item.gameObject);
            item.Data(m_Data[index]);
            ((RectTransform)item.transform).anchoredPosition = new Vector2(0, -index * ItemHeight);
            item.SetSelected(index == m_Selected);
        }
    }
}
