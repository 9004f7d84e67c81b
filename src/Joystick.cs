using UnityEngine;

/// <summary>
/// The move joystick in the lower left corner (InputManager.rectJoyStick). A touch or a left mouse
/// press that starts inside the area is followed until it is lifted; position is its offset from
/// the centre of the area, scaled so the edge of the stick's reach is 1 (x to the right, y up).
/// </summary>
public class Joystick : MonoBehaviour
{
    public Vector2 position = Vector2.zero;

    const int MOUSE_FINGER = -2;            //鼠标按下时的手指编号
    int iFingerId = -1;                     //-1表示没有在操作摇杆

    void Update()
    {
        if (Input.touchCount > 0)
        {
            for (int i = 0; i < Input.touchCount; i++)
            {
                Touch touch = Input.GetTouch(i);
                Vector2 pos = new Vector2(touch.position.x, Screen.height - touch.position.y);
                if (iFingerId == -1 && touch.phase == TouchPhase.Began && InputManager.rectJoyStick.Contains(pos))
                {
                    iFingerId = touch.fingerId;
                }
                if (touch.fingerId != iFingerId)
                {
                    continue;
                }
                if (touch.phase == TouchPhase.Ended || touch.phase == TouchPhase.Canceled)
                {
                    ResetJoystick();
                }
                else
                {
                    SetPosition(pos);
                }
            }
        }
        else
        {
            Vector2 pos = new Vector2(Input.mousePosition.x, Screen.height - Input.mousePosition.y);
            if (Input.GetMouseButton(0))
            {
                if (iFingerId == -1 && InputManager.rectJoyStick.Contains(pos))
                {
                    iFingerId = MOUSE_FINGER;
                }
                if (iFingerId == MOUSE_FINGER)
                {
                    SetPosition(pos);
                }
            }
            else if (iFingerId != -1)
            {
                ResetJoystick();
            }
        }
    }

    /// <summary>
    /// pos is in GUI coordinates (y down). The reach is half the smaller side of the area.
    /// </summary>
    void SetPosition(Vector2 pos)
    {
        Rect area = InputManager.rectJoyStick;
        float radius = Mathf.Min(area.width, area.height) / 2;
        if (radius <= 0)
        {
            return;
        }
        Vector2 offset = new Vector2((pos.x - area.center.x) / radius, (area.center.y - pos.y) / radius);
        if (offset.magnitude > 1)
        {
            offset = offset.normalized;
        }
        position = offset;
    }

    /// <summary>
    /// 摇杆回到中心，放开当前的操作
    /// </summary>
    public void ResetJoystick()
    {
        iFingerId = -1;
        position = Vector2.zero;
    }

    /// <summary>
    /// 开启或关闭摇杆，关闭时摇杆回到中心
    /// </summary>
    public void SetActive(bool active)
    {
        enabled = active;
        if (!active)
        {
            ResetJoystick();
        }
    }
}
