/*
 * Places a UI marker over a world object. Init projects the object's world position through the
 * game camera to the screen, converts that into the parent's local UI space using the canvas
 * camera, and lifts the marker 100 units up.
 */
using UnityEngine;
using UnityEngine.UI;

public class RabbitPlantTips : MonoBehaviour
{
    public Image m_Circle;
    private void Awake()
    {
        // Needs a child named "circle" with an Image component.
        m_Circle = Gutil.FindChirdInParent("circle", transform).GetComponent<Image>();
    }

    private Vector2 m_tempV2;
    public void Init(GameObject obj)
    {
        // Needs a parent with a RectTransform, because the position is worked out in the parent's
        // local space.
        World2UI(obj.transform.position, transform.parent.GetComponent<RectTransform>(), GetComponent<RectTransform>());
    }
    /// <summary>
    /// Goes the other way: takes the object's screen point through the canvas camera, then back to
    /// world space with the game camera.
    /// </summary>
    Vector3 ConvertPos(GameObject obj)
    {
        Vector3 pos1 = RectTransformUtility.WorldToScreenPoint(Singleton.Instance.m_UIMgr.GetCanvas().worldCamera, obj.transform.position);
        pos1.z = 0;
        // Sets the depth to the z distance between the camera control and this object, so
        // ScreenToWorldPoint lands on that depth.
        pos1.z = Mathf.Abs(Singleton.Instance.m_GameMgr.m_CameraControl.transform.position.z - transform.position.z);       
        Vector3 objPo2 = Singleton.Instance.m_GameMgr.m_Camera.ScreenToWorldPoint(pos1);
        return objPo2;
    }

    public void World2UI(Vector3 wpos, RectTransform uiParent, RectTransform uiTarget)
    {
        Vector3 pos = Singleton.Instance.m_GameMgr.m_Camera.WorldToScreenPoint(wpos);
        m_tempV2.Set(pos.x, pos.y);
        Vector2 pos2;
        RectTransformUtility.ScreenPointToLocalPointInRectangle(uiParent, m_tempV2, Singleton.Instance.m_UIMgr.GetCanvas().worldCamera, out pos2);
        // Shifts the marker 100 units up in the parent's space, so it sits above the object.
        uiTarget.anchoredPosition = pos2+new Vector2(0.0f,100); 
    }
}
