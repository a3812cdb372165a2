using System.Collections.Generic;
using System.Globalization;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using UnityEngine.EventSystems;

/// <summary>
/// 通用工具: prefab loading, child lookup, number and colour text, UI helpers.
/// </summary>
public static class Gutil
{
    /// <summary>
    /// Shared grey material for disabled images; callers undo it with material = null.
    /// </summary>
    private static Material m_GreyMaterial;

    /// <summary>
    /// Loads a Resources prefab and instantiates it under parent, keeping the prefab's local
    /// position, rotation and scale.
    /// </summary>
    public static GameObject InstanceGameObject(string path, GameObject parent)
    {
        GameObject prefab = Resources.Load<GameObject>(path);
        if (prefab == null)
        {
            Debug.LogError("InstanceGameObject not found: " + path);
            return null;
        }
        return parent == null ? Object.Instantiate(prefab) : Object.Instantiate(prefab, parent.transform);
    }

    /// <summary>
    /// Depth-first search of every descendant of root, inactive ones included, for the exact name.
    /// Returns null when there is none.
    /// </summary>
    public static GameObject FindChirdInParent(string name, Transform root)
    {
        for (int i = 0; i < root.childCount; i++)
        {
            Transform child = root.GetChild(i);
            if (child.name == name)
            {
                return child.gameObject;
            }
            GameObject found = FindChirdInParent(name, child);
            if (found != null)
            {
                return found;
            }
        }
        return null;
    }

    public static Sprite GetUISpriteByPath(string path)
    {
        return Resources.Load<Sprite>(path);
    }

    /// <summary>
    /// Short number text: below 1000 the whole number, then K, M and B with one decimal, rounded
    /// down so the text never shows more than there is, e.g. 12580 gives "12.5K" and 3000 "3K".
    /// </summary>
    public static string ConvertLongNum(float num)
    {
        string[] units = { "B", "M", "K" };
        double[] sizes = { 1e9, 1e6, 1e3 };
        for (int i = 0; i < sizes.Length; i++)
        {
            if (num >= sizes[i])
            {
                double value = System.Math.Floor(num * 10.0 / sizes[i]) / 10;
                return value.ToString("0.#", CultureInfo.InvariantCulture) + units[i];
            }
        }
        return ((long)num).ToString();
    }

    /// <summary>
    /// Returns a new list with the same items in random order (Fisher-Yates with UnityEngine.Random).
    /// </summary>
    public static List<T> RandomSort<T>(List<T> list)
    {
        List<T> result = new List<T>(list);
        for (int i = result.Count - 1; i > 0; i--)
        {
            int j = Random.Range(0, i + 1);
            T temp = result[i];
            result[i] = result[j];
            result[j] = temp;
        }
        return result;
    }

    /// <summary>
    /// Destroys every child. Each is detached first, so childCount is 0 at once although Destroy
    /// finishes at the end of the frame.
    /// </summary>
    public static void ClearList(Transform parent)
    {
        for (int i = parent.childCount - 1; i >= 0; i--)
        {
            Transform child = parent.GetChild(i);
            child.SetParent(null);
            Object.Destroy(child.gameObject);
        }
    }

    /// <summary>
    /// "RRGGBB" (or "RRGGBBAA", a leading '#' allowed) to a Color.
    /// </summary>
    public static Color StringToColor(string hex)
    {
        hex = hex.TrimStart('#');
        float r = int.Parse(hex.Substring(0, 2), NumberStyles.HexNumber) / 255f;
        float g = int.Parse(hex.Substring(2, 2), NumberStyles.HexNumber) / 255f;
        float b = int.Parse(hex.Substring(4, 2), NumberStyles.HexNumber) / 255f;
        float a = hex.Length >= 8 ? int.Parse(hex.Substring(6, 2), NumberStyles.HexNumber) / 255f : 1f;
        return new Color(r, g, b, a);
    }

    /// <summary>
    /// Shows the image greyed out by giving it the grey material.
    /// </summary>
    public static void SetColorGrey(Image image)
    {
        if (m_GreyMaterial == null)
        {
            m_GreyMaterial = Resources.Load<Material>("Material/UIGrey");
        }
        image.material = m_GreyMaterial;
    }

    /// <summary>
    /// World point to the main camera's screen point, then to a point local to rect on the overlay
    /// canvas, ready for an anchoredPosition.
    /// </summary>
    public static Vector2 ConvertWorldToUI(Vector3 world, RectTransform rect)
    {
        Vector3 screen = Camera.main.WorldToScreenPoint(world);
        Vector2 local;
        RectTransformUtility.ScreenPointToLocalPointInRectangle(rect, new Vector2(screen.x, screen.y), null, out local);
        return local;
    }

    public static bool IsInternet()
    {
        return Application.internetReachability != NetworkReachability.NotReachable;
    }

    /// <summary>
    /// True while the current touch is over a UI object.
    /// </summary>
    public static bool IsTouchedUI()
    {
        return EventSystem.current != null && EventSystem.current.IsPointerOverGameObject();
    }

    /// <summary>
    /// Adds an EventTrigger to the button if it has none, and an entry calling action for type.
    /// </summary>
    public static void SetBtnEvent(Button btn, EventTriggerType type, UnityAction<BaseEventData> action)
    {
        EventTrigger trigger = btn.GetComponent<EventTrigger>();
        if (trigger == null)
        {
            trigger = btn.gameObject.AddComponent<EventTrigger>();
        }
        EventTrigger.Entry entry = new EventTrigger.Entry();
        entry.eventID = type;
        entry.callback.AddListener(action);
        trigger.triggers.Add(entry);
    }
}
