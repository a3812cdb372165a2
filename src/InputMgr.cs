/*
 * Turns a single-finger swipe into one direction event per touch, only while the game state is
 * Gaming.
 */
using UnityEngine;

public class InputMgr : MonoBehaviour
{
    private bool activeInput = false;
    private Vector3 mousePos;

    public void Init()
    {
    }

    private void Update()
    {
        if (Singleton.Instance.m_GameMgr.m_GameState != GameState.Gaming)
            return;
        if (Input.touchCount > 0 && Input.touchCount == 1)
        {
            if (Input.GetTouch(0).phase == UnityEngine.TouchPhase.Began)
            {
                activeInput = true;
                // The start point is recorded when the touch begins, and activeInput lets one
                // swipe fire only once.
                mousePos = Input.GetTouch(0).position;
            }

            if (Input.GetTouch(0).phase == UnityEngine.TouchPhase.Moved)
            {
                if (activeInput)
                {
                    Vector3 temp = new Vector3(Input.GetTouch(0).position.x, Input.GetTouch(0).position.y, 0) - mousePos;
                    // Moves shorter than 20 pixels from the start point are ignored.
                    if (temp.magnitude > 20)
                    {
                        // Direction comes from angles to up and right: within 45° of up is Up,
                        // 135° or more is Down, otherwise under 45° from right is Right and 135°
                        // or more is Left. For example, a drag of (30, 10) is about 71.6° from up
                        // and 18.4° from right, so it is Right.
                        float cosAngle1 = Vector3.Dot(Vector3.up, temp.normalized);
                        float angle1 = Mathf.Acos(cosAngle1) * Mathf.Rad2Deg;
                        float cosAngle2 = Vector3.Dot(Vector3.right, temp.normalized);
                        float angle2 = Mathf.Acos(cosAngle2) * Mathf.Rad2Deg;
                        if (angle1 <= 45)
                        {
                            Singleton.Instance.m_EventMgr.DisEvent(EventName.Up, null);
                        }
                        else if (angle1 >= 135)
                        {
                            Singleton.Instance.m_EventMgr.DisEvent(EventName.Down, null);
                        }
                        else if (angle2 < 45)
                        {
                            Singleton.Instance.m_EventMgr.DisEvent(EventName.Right, null);
                        }
                        else if (angle2 >= 135)
                        {
                            Singleton.Instance.m_EventMgr.DisEvent(EventName.Left, null);
                        }
                        // Cleared after any long enough move, so further motion in the same touch
                        // sends nothing until a new touch begins.
                        activeInput = false;
                    }
                }
            }
        }
    }
}
