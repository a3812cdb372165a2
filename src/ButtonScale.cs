/*
 * Shrinks the button toward m_Scale while the pointer is down and eases it back to unit scale on
 * release. Awake wires the pointer-down and pointer-up triggers. The handlers only set isPress and
 * reset timer, and Update reads both to pick the target.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using UnityEngine.Events;

public class ButtonScale : MonoBehaviour {

    public Vector3 m_Scale = new Vector3(0.9f, 0.9f, 0.9f);
    bool isPress;
    float timer;

    void Awake()
    {
        Button btn = GetComponent<Button>();
        Gutil.SetBtnEvent(btn, EventTriggerType.PointerDown, delegate (BaseEventData data) { OnPress(data); });
        Gutil.SetBtnEvent(btn, EventTriggerType.PointerUp, delegate (BaseEventData data) { OnPressUp(data); });
    }

    private void OnPress(BaseEventData data)
    {
        isPress = true;
        timer = 0;
    }
    private void OnPressUp(BaseEventData data)
    {
        isPress = false;
        timer = 0;
    }

    void Update()
    {
        if (isPress)
        {
            if (timer < 1)
            {
                // At five times real time the ease lasts about 0.2 s. Once timer passes 1, Lerp
                // clamps and lands exactly on the target, and the scale stops changing.
                timer += Time.deltaTime * 5;
                transform.localScale = Vector3.Lerp(transform.localScale, m_Scale, timer);
            }
        }
        else
        {
            if (timer < 1)
            {
                timer += Time.deltaTime * 5;
                transform.localScale = Vector3.Lerp(transform.localScale, Vector3.one, timer);
            }
        }
    }
}
