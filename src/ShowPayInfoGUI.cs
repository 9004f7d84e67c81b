/*
 * Shows a centred message box with the given text and an OK button. Clicking OK closes the current
 * GUI through the GUI manager, but only while the box has focus and
 * Control.inputManager.GetState() returns true. Init must run before Open, and Close unloads the
 * two button textures and frees the layout.
 */
using UnityEngine;



/// <summary>
/// 显示充值成功与否的
/// </summary>
public class ShowPayInfoGUI : IGUI
{
    private string strContent;

    private GUIResource guiRes;
    private GuiData gdata;

    private GUIStyle okButtonStyle;

    public ShowPayInfoGUI(string content)
    {
        strContent = content;
    }

    public void Init()
    {
        // The box stays hidden after Init until Open sets isShow.
        gdata = new GuiData();
        gdata.isShow = false;
        gdata.id = GUIDef.GUI_ShowPayInfoGUI;
        guiRes = new GUIResource("ShowPayInfoGUI", true, 0, 0);

        gdata.width = guiRes.width;
        gdata.height = guiRes.height;

        // Centres the box on the screen. For example, on a 1280 by 720 screen a 400 by 300 layout
        // sits at 440, 210; a layout larger than the screen gives a negative origin.
        gdata.x = (Screen.width - gdata.width) / 2;
        gdata.y = (Screen.height - gdata.height) / 2;

        okButtonStyle = new GUIStyle();
        okButtonStyle.normal.textColor = (Color)CommonText.textColors[2];
        okButtonStyle.normal.background = (Texture2D)Resources.Load("UI3/btn_1_up", typeof(Texture2D));
        okButtonStyle.active.textColor = (Color)CommonText.textColors[2];
        okButtonStyle.active.background = (Texture2D)Resources.Load("UI3/btn_1_down", typeof(Texture2D));
        okButtonStyle.alignment = TextAnchor.MiddleCenter;
        okButtonStyle.font = CommonFont.commonFont;
        okButtonStyle.fontSize = CommonFont.normalSize;
    }

    public void Open()
    {
        gdata.isShow = true;
    }

    /// <summary>
    /// After this gdata is null, so Draw and Window draw nothing.
    /// </summary>
    public void Close()
    {
        Resources.UnloadAsset((UnityEngine.Object)okButtonStyle.normal.background);
        Resources.UnloadAsset((UnityEngine.Object)okButtonStyle.active.background);
        okButtonStyle = null;
        if (guiRes != null)
        {
            guiRes.Free();
            guiRes = null;
        }

        gdata = null;
    }

    public void Action()
    {
    }

    /// <summary>
    /// Window
    /// </summary>
    private void Window(int windowID)
    {

        // Draws the frame, the title, the content panel, the message passed to the constructor,
        // and the OK button, which raises event 1.
        if (gdata == null) return;
        GUI.DrawTexture(guiRes.rects[1], (Texture)guiRes.images[1]);
        GUI.Label(guiRes.rects[20], "简逸支付", CommonText.str18leftStyles[11]);
        GUI.DrawTexture(guiRes.rects[2], (Texture)guiRes.images[2]);
        GUI.Label(guiRes.rects[3], strContent, CommonText.str18middleStyles[11]);

        if (GUI.Button(guiRes.rects[4], "确定", okButtonStyle))
        {
            GUIEvent(1);
        }
    }

    public void Draw()
    {

        if (gdata != null && gdata.isShow)
        {
            GUI.Window(gdata.id, new Rect((float)gdata.x, (float)gdata.y, (float)gdata.width, (float)gdata.height), new GUI.WindowFunction(Window), string.Empty, GUIStyle.none);
            GUI.BringWindowToFront(gdata.id);
        }
    }


    public void SetGUIEvent(IGUIEvent events)
    {
    }
    /// <summary>
    /// 统一处理
    /// </summary>
    public void GUIEvent(int eventType)
    {
        // As in PayGUI, the event type is recorded first, and the close happens only with focus
        // and a true input state. Any event other than 1 does nothing further.
        Control.guiManager.currentGUIStatusType = eventType;

        if (!this.gdata.isFocus || !Control.inputManager.GetState())
            return;

        if (eventType == 1)
        {

            Control.guiManager.CloseGUI();

        }

    }
    public void SetFoucs(bool ok)
    {
        this.gdata.isFocus = ok;
    }

    public int CurrentClickButton()
    {
        return 0;
    }

    public void DrawHintBox(Rect targetposition, bool showme, HintType type)
    {
    }

    public GuiData GetGUIData()
    {
        return this.gdata;
    }

}
