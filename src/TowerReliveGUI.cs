/*
 * Shows the tower-climbing death screen. Each Open raises a static death counter and uses it to
 * set a countdown and a blue-diamond cost. Action counts the countdown down every frame, and
 * QuestionWindow draws both numbers over fixed caption text. Pressing the instant-revive button
 * goes through GUIEvent, which opens a confirmation question carrying the current cost; event 2
 * revives the player in place in the current scene. Init must run before Open, Draw or SetFoucs,
 * because they all use gdata.
 */
using UnityEngine;

/// <summary>
/// 爬塔死亡复活图形界面
/// </summary>
public class TowerReliveGUI : IGUI
{   
    private GuiData gdata;
    private GUIResource guiRes;
    private GUIStyle labelStyle;
    /// <summary>
    /// Shared by every instance, so the count, and with it the delay and the cost, keeps growing
    /// across separate openings of this screen.
    /// </summary>
    public static int iDieCount = 0;
    private float fColdTime = 0f;
    private int iDiamond = 0;
    private Color otherColor;

    public void Init() 
    {
        gdata = new GuiData();
        gdata.isShow = false;
        gdata.id = GUIDef.GUI_TowerReliveGUI;
        
        guiRes = new GUIResource("TowerReliveGUI");
        gdata.width = guiRes.width;
        gdata.height = guiRes.height;
        gdata.x = (Screen.width - gdata.width) / 2;
        gdata.y = (Screen.height - gdata.height) / 2;
        
        labelStyle = new GUIStyle();
        labelStyle.font = CommonFont.commonFont;
        labelStyle.fontSize = CommonFont.normalSize;
        labelStyle.normal.textColor = Color.white;
        labelStyle.alignment = TextAnchor.MiddleCenter;

        // Colour used for the countdown and cost numbers that are drawn over the white caption
        // text.
        otherColor = new Color(93 / 255.0f, 231 / 255.0f, 24 / 255.0f);
    }

    private void Free() 
    {
        gdata = null;
        labelStyle = null;
        guiRes.Free();
    }

    /// <summary>
    /// 打开
    /// </summary>
    public void Open() {
        iDieCount++;
        gdata.isShow = true;
        // Both values scale with the death count. The first opening gives 5 + 1*5 = 10 seconds and
        // 10 diamonds; the second gives 15 seconds and 20 diamonds.
        fColdTime = 5 + iDieCount * 5;
        iDiamond = 10 * iDieCount;
    }

    /// <summary>
    /// 关闭
    /// </summary>
    public void Close() 
    {
        this.Free();
    }

    /// <summary>
    /// 每帧处理
    /// </summary>
    public void Action() 
    {
        if (fColdTime > 0f) {
            fColdTime -= Time.deltaTime;

            // Clamped at zero so the displayed seconds never go negative and Action stops
            // subtracting.
            if (fColdTime <= 0f) {
                fColdTime = 0f;
            }
        }
    }

    /// <summary>
    /// 绘制
    /// </summary>
    public void Draw() 
    {
        if (gdata.isShow) {
            gdata.OnStatus();
            GUI.Window(gdata.id, new Rect(gdata.x, gdata.y, gdata.width, gdata.height), QuestionWindow, string.Empty, GUIStyle.none);
            GUI.BringWindowToFront(gdata.id);
        }
    }

    void QuestionWindow(int windowId)
    {
        GUI.DrawTexture(guiRes.rects[6], guiRes.images[6]);
        GUI.DrawTexture(guiRes.rects[7], guiRes.images[7]);
        GUI.DrawTexture(guiRes.rects[8], guiRes.images[7]);

        // Reset to white every frame, because the end of the previous frame left the shared style
        // green.
        labelStyle.normal.textColor = Color.white;
        // The captions leave blank space where the green numbers in rects[3] and rects[5] are
        // drawn afterwards.
        GUI.Label(guiRes.rects[46], "距离复活还有       秒", labelStyle);
        if (GUI.Button(guiRes.rects[1], "立即复活", CommonStyle.buttonStyle2)) {
            GUIEvent(1);
        }
        GUI.Label(guiRes.rects[4], "花费       蓝钻可以立即复活", labelStyle);
        labelStyle.normal.textColor = otherColor;
        // The int cast truncates, so 4.7 seconds left shows as 4.
        GUI.Label(guiRes.rects[3], string.Empty + (int)fColdTime, labelStyle);
        GUI.Label(guiRes.rects[5], string.Empty + iDiamond, labelStyle);
    }

    public int CurrentClickButton() 
    {
        return -1;
    }

    public void DrawHintBox(Rect targetposition, bool showme, HintType type) 
    {        
    }
    

    /// <summary>
    /// 获取界面数据
    /// </summary>
    /// <returns></returns>
    public GuiData GetGUIData() 
    {
        return gdata;
    }

    public void GUIEvent(int eventType) 
    {
        // Recorded before the focus check, so the status type changes even when the click is then
        // ignored.
        Control.guiManager.currentGUIStatusType = eventType;

        if (!gdata.isFocus) {
            return;
        }
                     
        if (eventType == 0) {
            //取消        
            Control.guiManager.CloseGUI();
        } else if (eventType == 1) {
            //确认
            QuestionGUI tempGUI = new QuestionGUI(string.Format("确认花费{0}蓝钻,原地复活?", iDiamond), new DiamondForRevivalQuestion(iDiamond));
            Control.guiManager.OpenGUI(tempGUI);
        } else if (eventType == 2) {
            //原地复活
            Control.playerManager.HandleRevival(true, SceneManager.sceneID, 4, null);
        }
    }

    /// <summary>
    /// 设置界面焦点
    /// </summary>
    /// <param name="ok"></param>
    public void SetFoucs(bool ok) 
    {
        gdata.isFocus = ok;
    }
}
