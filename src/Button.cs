/*
 * Draws an immediate-mode GUI button from an up and a down texture and reports a completed click,
 * keeping press state between calls. Draw forwards to DrawMobile, which reads touches through
 * Control.inputManager; DrawPC follows the same pattern for the mouse with a single isClick flag.
 * A press counts only when the touch or mouse went down inside the rect and came up inside it, in
 * separate calls, so Draw has to be called every frame with the same rect. Normal buttons show the
 * down image while held, and choice buttons flip between open and closed and show the image for
 * that status.
 */
using UnityEngine;

/// <summary>
/// 自定义Button
/// </summary>
public class Button
{
    //Button 类型
    public static int TYPE_NORMAL;
    /// <summary>
    /// TYPE_NORMAL above has no initializer, so it holds the int default 0. An enabled button of
    /// TYPE_NULL matches neither draw branch, so it draws nothing but can still report presses.
    /// </summary>
    public static int TYPE_CHOICE = 1;
    public static int TYPE_NULL = 2;

    //Button 状态
    public static int STATUS_OPEN = 1;
    /// <summary>
    /// Only choice buttons read status: open draws the up image and close draws the down image.
    /// </summary>
    public static int STATUS_CLOSE = 2;

    /// <summary>
    /// Text is drawn only when both this style and the name are non-null, so the constructor that
    /// takes only textures gives an unlabeled button.
    /// </summary>
    private GUIStyle style;
    private int type;
    private int status;
    /// <summary>
    /// Used both as the width of one character and as the text height when the label is centered.
    /// </summary>
    private int fontSize;
    private Texture2D upImage;
    private Texture2D downImage;
    private bool isEnable;
    /// <summary>
    /// Set by a mouse-down inside the rect and cleared by any mouse-up. DrawPC uses it both for the
    /// held image and to require that a press began inside.
    /// </summary>
    private bool isClick;
    /// <summary>
    /// One slot per finger (Touch.fingerId), so a finger keeps its slot when an earlier finger lifts
    /// and its touch index drops; DrawMobile clears and shows the slots of fingers 0 and 1.
    /// </summary>
    private bool[] isStartInPos = new bool[10];
    private bool[] isEndInPos = new bool[10];

    /// <summary>
    /// 初始化
    /// </summary>
    public Button()
    {
        // Starts with no textures and status 0, which is neither STATUS_OPEN nor STATUS_CLOSE.
        // SetStatus or the choice toggle replaces it, and the toggle turns 0 into STATUS_OPEN.
        type = TYPE_NULL;
        upImage = null;
        downImage = null;
        status = 0;
        isEnable = true;
        isClick = false;
    }

    /// <summary>
    /// 初始化
    /// </summary>
    public Button(int btnType, string name,  GUIStyle style)
    {
       
    }

    /// <summary>
    /// 初始化
    /// </summary>
    public Button(int btnType, Texture2D upImg, Texture2D downImg)
    {
        this.type = btnType;
        this.upImage = upImg;
        this.downImage = downImg;
        // Choice buttons start open, so the first draw shows the up image.
        this.status = Button.STATUS_OPEN;
        isEnable = true;
        isClick = false;
    }

    /// <summary>
    /// 初始化
    /// </summary>
    public Button(int btnType, Texture2D upImage, Texture2D downImage, int size, GUIStyle style)
    {
        this.type = btnType;
        this.upImage = upImage;
        this.downImage = downImage;
        this.fontSize = size;
        this.style = style;
        this.status = Button.STATUS_OPEN;
        isEnable = true;
        isClick = false;
    }

    /// <summary>
    /// 设置Button是否可用
    /// </summary>
    public void SetEnable(bool ok)
    {
        // A disabled button ignores input, draws only the up image and the label, and Draw returns
        // false for it.
        this.isEnable = ok;
    }

    /// <summary>
    /// 设置Button状态
    /// </summary>
    public void SetStatus(bool status)
    {
        if (status)
        {
            this.status = STATUS_OPEN;
        }
        else
        {
            this.status = STATUS_CLOSE;
        }
    }

    /// <summary>
    /// 画Button
    /// </summary>
    public bool Draw(Rect rect, string strCount)
    {
        // Always takes the touch path. A true result marks the single call in which a press
        // completed.
        return DrawMobile(rect, strCount);
    }

    private bool DrawPC(Rect rect, string name)
    {
        bool isPress = false;
        if (isEnable)
        {
            Vector3 pos = Input.mousePosition;
            // Input.mousePosition has its origin at the bottom-left while GUI rects use the
            // top-left, so y is flipped. For example, with Screen.height 800 a mouse y of 100
            // becomes 700.
            pos.y = Screen.height - pos.y;
            if ( Control.inputManager.GetMouseButtonDown(0))
            {
                // A mouse-down outside the rect clears isClick, so a drag that starts elsewhere
                // and ends on the button is not a press.
                if (pos.x >= rect.x && pos.x <= rect.x + rect.width && pos.y >= rect.y && pos.y <= rect.y + rect.height)
                {
                    isClick = true;
                }
                else
                {
                    isClick = false;
                }
            }
            else if (Control.inputManager.GetMouseButtonUp(0))
            {
                if (pos.x >= rect.x && pos.x <= rect.x + rect.width && pos.y >= rect.y && pos.y <= rect.y + rect.height)
                {
                    isPress = isClick;
                    if (type == TYPE_CHOICE)
                    {
                        status = (status == STATUS_OPEN) ? STATUS_CLOSE : STATUS_OPEN;
                    }
                }
                // Any release ends the hold, inside or outside the rect, so the down image stops
                // showing.
                isClick = false;
            }
            if ( Button.TYPE_NORMAL == type )
            {
                if (isClick)
                {
                    GUI.DrawTexture(rect, downImage);
                }
                else
                {
                    GUI.DrawTexture(rect, upImage);
                }

                if (name != null && style != null)
                {
                    // Centers the text by treating each character as fontSize wide. For example,
                    // rect x 100, width 200, name "OK" and fontSize 20 give 100 + (200 - 40) / 2 =
                    // 180. Rect y 50, height 60 gives 50 + (60 - 20) / 2 = 70.
                    float x = rect.x + (rect.width - name.Length * fontSize) / 2;
                    float y = rect.y + (rect.height - fontSize) / 2;
                    GUI.Label(new Rect(x, y, rect.width, rect.height), name, style);
                }
            }
            else if ( Button.TYPE_CHOICE == type )
            {
                if (STATUS_OPEN == status)
                {
                    GUI.DrawTexture(rect, upImage);
                }
                else
                {
                    GUI.DrawTexture(rect, downImage);
                }
            }
        }
        else
        {
            GUI.DrawTexture(rect, upImage);
            if (name != null && style != null)
            {
                float x = rect.x + (rect.width - name.Length * fontSize) / 2;
                float y = rect.y + (rect.height - fontSize) / 2;
                GUI.Label(new Rect(x, y, rect.width, rect.height), name, style);
            }
        }

        return isPress;
    }

    private bool DrawMobile(Rect rect, string name)
    {
        bool isPress = false;
        if (isEnable)
        {             
            // With no touches, the slots of fingers 0 and 1 are reset. A start left behind by a
            // touch that never reported Ended then cannot keep the button pressed or pair with a
            // later end.
            if (Control.inputManager.GetTouchCount() == 0)
            {
                isStartInPos[0] = false;
                isStartInPos[1] = false;
                isEndInPos[0] = false;
                isEndInPos[1] = false;
            }

            // Three or more touches are ignored entirely.
            if (Control.inputManager.GetTouchCount() <= 2)
            {
                for (int i = 0; i < Control.inputManager.GetTouchCount(); ++i)
                {
                    Vector2 pos = Control.inputManager.GetTouchPos(i);
                    pos.y = Screen.height - pos.y;
                    int finger = Control.inputManager.GetTouch(i).fingerId;

                    // Began records whether this finger went down inside the rect. Other phases
                    // such as Moved or Stationary leave the slot as it is, so sliding off and back
                    // before lifting still counts.
                    if ( Control.inputManager.GetTouchStatus(i) == TouchPhase.Began )
                    {
                        if (pos.x >= rect.x && pos.x <= rect.x + rect.width && pos.y >= rect.y && pos.y <= rect.y + rect.height)
                        {
                            isStartInPos[finger] = true;
                        }
                        else
                        {
                            isStartInPos[finger] = false;
                        }
                    }
                    else if (Control.inputManager.GetTouchStatus(i) == TouchPhase.Ended)
                    {
                        if (pos.x >= rect.x && pos.x <= rect.x + rect.width && pos.y >= rect.y && pos.y <= rect.y + rect.height)
                        {
                            isEndInPos[finger] = true;
                        }
                        else
                        {
                            isEndInPos[finger] = false;
                        }

                        // A press needs this finger's start and end both inside. For example, down
                        // inside and lift outside gives true && false, so no press. Both slots are
                        // then cleared so this finger's next touch starts fresh.
                        isPress = isStartInPos[finger] && isEndInPos[finger];
                        isStartInPos[finger] = false;
                        isEndInPos[finger] = false;

                        if (type == TYPE_CHOICE)
                        {
                            status = (status == STATUS_OPEN) ? STATUS_CLOSE : STATUS_OPEN;
                        }
                    }

                    // Once a press is found the loop stops, so a second touch's Began or Ended in
                    // the same frame is not recorded.
                    if (isPress)
                    {
                        break;
                    }
                }
            }            

            if (Button.TYPE_NORMAL == type)
            {
                // A touch of finger 0 or 1 that started inside the rect shows the pressed image.
                if (isStartInPos[0] || isStartInPos[1])
                {
                    GUI.DrawTexture(rect, downImage);
                }
                else
                {
                    GUI.DrawTexture(rect, upImage);
                }

                if (name != null && style != null)
                {
                    float x = rect.x + (rect.width - name.Length * fontSize) / 2;
                    float y = rect.y + (rect.height - fontSize) / 2;
                    GUI.Label(new Rect(x, y, rect.width, rect.height), name, style);
                }
            }
            else if (Button.TYPE_CHOICE == type)
            {
                if (STATUS_OPEN == status)
                {
                    GUI.DrawTexture(rect, upImage);
                }
                else
                {
                    GUI.DrawTexture(rect, downImage);
                }
            }
        }
        else
        {
            // A disabled button skips the touch slots entirely, so they are neither updated nor
            // cleared until it is enabled again.
            GUI.DrawTexture(rect, upImage);
            if (name != null && style != null)
            {
                float x = rect.x + (rect.width - name.Length * fontSize) / 2;
                float y = rect.y + (rect.height - fontSize) / 2;
                GUI.Label(new Rect(x, y, rect.width, rect.height), name, style);
            }
        }

        return isPress;
    }

    /// <summary>
    /// Drops the texture references only; nothing here destroys the textures.
    /// </summary>
    public void Free()
    {
        upImage = null;
        downImage = null;
    }
}
