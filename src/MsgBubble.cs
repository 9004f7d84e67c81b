/*
 * Shows a short text bubble above a name label using Unity's immediate-mode GUI. InitAttr loads
 * the text, color and lifetime and sizes the box. Action counts the lifetime down each frame.
 * Draw, called in the GUI pass with the current name rectangle, positions and paints the box while
 * it is live.
 */
using UnityEngine;
/// <summary>
/// 世界地图对白弹幕类
/// </summary>
public class MsgBubble
{
    private Rect rect;
    private GUIStyle style;
    private float duration;
    private string content;
    /// <summary>
    /// Set by InitAttr and cleared by Action when the countdown runs out; Draw paints nothing while
    /// it is false.
    /// </summary>
    private bool isDraw = false;
    public MsgBubble()
    {
        rect = new Rect();
        rect.width = 300;
        style = new GUIStyle();
        style.alignment = TextAnchor.MiddleCenter;
        style.font = CommonFont.commonFont;
        style.fontSize = CommonFont.normalSize;
        style.alignment = TextAnchor.MiddleCenter;
        style.normal.textColor = Color.white;
        style.wordWrap = true;
    }
    /// <summary>
    /// 绘制
    /// </summary>
    /// <param name="_nameRect"></param>
    public void Draw(Rect _nameRect)
    {
        if (isDraw == false)
            return;
        // The position is recomputed on every draw, so the bubble follows the name rect as it
        // moves.
        ComputeDisPos(_nameRect);
        Color tmpColor = GUI.color;
        // Alpha 0.3 makes the backdrop translucent; the previous GUI color is put back right after
        // so later GUI calls keep their tint.
        GUI.color = new Color(1, 1, 1, 0.3f);
        GUI.DrawTexture(new Rect(rect.x,rect.y,rect.width,rect.height), FadeInOut.fadeOutTexture);
        GUI.color = tmpColor;
        //灰色底
        int tmpIDepth = GUI.depth;
        GUI.depth = 9000;
        GUI.Label(rect, content, style);
        GUI.depth = tmpIDepth;
    }
    /// <summary>
    /// 每帧行为
    /// </summary>
    public void Action()
    {
        // Only a positive duration counts down; zero or a negative value such as -1 leaves isDraw
        // untouched, so the bubble stays visible.
        if ((duration != -1) && (duration > 0))
        {
            duration -= Time.deltaTime;
            if (duration <= 0)
            {
                isDraw = false;
            }
        }
    }
    /// <summary>
    /// 初始化
    /// </summary>
    /// <param name="_content"></param>
    /// <param name="_color"></param>
    /// <param name="_remainTime"></param>
    public void InitAttr(string _content, Color _color, float _remainTime)
    {
        // Null or empty text is ignored, and the bubble keeps its previous text, size and
        // visibility.
        if ((_content == null) || (_content == string.Empty))
        {
            return ;
        }
        rect.x = 0;
        rect.y = 0;        
        rect.width = 300f;
        content = _content;
        style.normal.textColor = _color;
        duration =_remainTime;
        // Height is measured with word wrap at the 300-pixel cap, and then the width shrinks to
        // the unwrapped width when that is narrower; e.g. text 120 pixels wide on one line gets a
        // 120-wide box.
        rect.height = style.CalcHeight(new GUIContent(_content), rect.width);
        Vector2 size = style.CalcSize(new GUIContent(_content));
        if (size.x < rect.width)
        {
            rect.width = size.x;
        }       
        isDraw = true;
    }
    /// <summary>
    /// 计算弹幕绘制位置
    /// </summary>
    /// <param name="_nameRect"></param>
    private void ComputeDisPos(Rect _nameRect)
    {
        // Centers the bubble on the name rect with its bottom edge 10 pixels above it; e.g. name
        // x=100, width=80 and bubble width 120 give x=100+40-60=80.
        rect.x = _nameRect.x + _nameRect.width / 2 - rect.width / 2;
        rect.y = _nameRect.y - rect.height - 10;
        //屏幕水平坐标判断       
        if (rect.x + rect.width > Screen.width)
        {
            rect.x = Screen.width - rect.width;
        }
        // The left clamp runs after the right one, so a bubble wider than the screen is pinned at
        // x=0; the vertical clamps use the same order.
        if (rect.x < 0)
        {
            rect.x = 0;
        }
        //屏幕垂直坐标判断       
        if (rect.y + rect.height > Screen.height)
        {
            rect.y = Screen.height - rect.height;
        }
        if (rect.y < 0)
        {
            rect.y = 0;
        }
    }
}
