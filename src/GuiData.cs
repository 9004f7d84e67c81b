/*
 * Holds a GUI window's layout and display state, and drives its fade-in and fade-out. Each call to
 * OnStatus advances the fade by one step.
 */
using UnityEngine;

public class GuiData
{
    public GuiData()
    {
        status = GuiData.STATUS_NOSHOW;		// STATUS_NOSHOW
        filterEvent = -1;
    }

    /// <summary>
    /// STATUS_NOSHOW has no initializer, so its value is 0.
    /// </summary>
    public static int STATUS_NOSHOW, STATUS_OPEN = 1, STATUS_SHOW = 2, STATUS_CLOSE = 3;   //状态

    public static int ANI_MODE1 = 1, ANI_MODE2 = 2;             //动画模式

    //通用属性
    public int id;              //GUI的Id
    public long guid;
    public int x, y, width, height;    //大小位置
    public int status;          //显示状态
    public bool isCloseLastGUI; //关闭上一个gui
    public bool isFocus;        //固定只消上一个界面
    public bool isShow;         //ActionGUI显示
    public int filterEvent;		// 过滤调用某Event OnGui
    public int inMoveX, inMoveY, inTargetX, inTargetY;
    public int outMoveX, outMoveY, outTargetX, outTargetY;
    public bool isSingleUI;
    private Color guiColor = new Color(1f, 1f, 1f, 0f);

    /// <summary>
    /// NOSHOW moves to OPEN. OPEN raises alpha by 0.05 per call and moves to SHOW once alpha
    /// reaches 1, and CLOSE lowers alpha until it reaches 0, then returns to NOSHOW. SHOW is left
    /// unchanged. A full fade takes about 20 calls plus one to switch state, and GUI.color is set
    /// before each step.
    /// </summary>
    public int OnStatus()
    {
        if (status == GuiData.STATUS_NOSHOW)
        {
            status = GuiData.STATUS_OPEN;
        }
        else if (status == GuiData.STATUS_OPEN)
        {
            if (guiColor.a >= 1f)
            {
                guiColor.a = 1f;
                status = GuiData.STATUS_SHOW;
            }
            else
            {
                GUI.color = guiColor;
                guiColor.a += 0.05f;
            }
        }
        else if (status == GuiData.STATUS_CLOSE)
        {
            if (guiColor.a <= 0f)
            {
                guiColor.a = 0f;
                status = GuiData.STATUS_NOSHOW;
            }
            else
            {
                GUI.color = guiColor;
                guiColor.a -= 0.05f;
            }
        }
        return status;

    }
}
