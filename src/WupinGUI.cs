/*
 * A GM window with one text row per input, which sends the item command built from those rows. The
 * constructor sizes and pre-fills the inputs. Init must run before Open or Draw, since both use
 * the GuiData and layout it builds. Each frame, Draw opens the window and WupinWindow draws the
 * rows and buttons, passing clicks to GUIEvent. GUIEvent looks up the command, checks the rows,
 * joins them and hands the text to the manager. Close drops the GuiData, so later Draw calls do
 * nothing.
 */
using UnityEngine;

/// <summary>
/// The GM item window: the form of the GM command 104 (give an item), drawn in the GM window's
/// layout. Its inputs are the item id and the number (filled with the two texts given), and it
/// sends the command through the GM system manager like the GM window does.
/// </summary>
public class WupinGUI : IGUI
{
    /// <summary>
    /// Key passed to GetGMItem; the item it returns supplies the name that starts the command text.
    /// </summary>
    private const int GM_COMMAND_WUPIN = 104;

    private GuiData gdata;
    private GUIResource guiRes;
    private GMSystemManager manager;

    private string[] inputs;
    private GUIStyle textStyle;
    private GUIStyle textFieldStyle;

    private float labelWidth;
    private float fieldWidth;
    private float Y_36 = 36f * Utils.scaleY;

    public WupinGUI(GMSystemManager manager, string strPropsId, string strNum, int paramCount)
    {
        this.manager = manager;
        // One row per parameter. Rows past the first two start empty; for example, paramCount 3
        // gives [strPropsId, strNum, ""]. A count of 0 gives no rows.
        inputs = new string[paramCount];
        for (int i = 0; i < paramCount; i++)
        {
            inputs[i] = string.Empty;
        }
        if (paramCount > 0)
        {
            inputs[0] = strPropsId;
        }
        if (paramCount > 1)
        {
            inputs[1] = strNum;
        }
    }

    public void Init()
    {
        gdata = new GuiData();
        gdata.id = GUIDef.GUI_GMWupinGUI;
        guiRes = new GUIResource("GMMainGUI", true, 0, 0);
        gdata.width = guiRes.width;
        gdata.height = guiRes.height;
        gdata.x = (Screen.width - gdata.width) / 2;
        gdata.y = (Screen.height - gdata.height) / 2;

        textFieldStyle = new GUIStyle();
        textFieldStyle.normal.background = guiRes.images[16];
        textFieldStyle.alignment = TextAnchor.MiddleLeft;
        textFieldStyle.font = CommonFont.commonFont;
        textFieldStyle.fontSize = CommonFont.bigSize;
        textFieldStyle.normal.textColor = Color.white;
        textStyle = new GUIStyle();
        textStyle.normal.textColor = Color.white;
        textStyle.alignment = TextAnchor.MiddleLeft;
        textStyle.font = CommonFont.commonFont;
        textStyle.fontSize = CommonFont.bigSize;
        // Rect 22 is split one third label, two thirds field; a 300-wide rect gives 100 and 200.
        labelWidth = guiRes.rects[22].width / 3f;
        fieldWidth = guiRes.rects[22].width * 2f / 3f;
    }

    public void Open()
    {
        gdata.isShow = true;
    }

    public void Close()
    {
        // Draw checks gdata for null, so clearing it hides the window.
        gdata = null;
        if (guiRes != null)
        {
            guiRes.Free();
            guiRes = null;
        }
        manager = null;
        textStyle = null;
        textFieldStyle = null;
    }

    public void Action()
    {
    }

    public void Draw()
    {
        if (gdata == null || !gdata.isShow)
        {
            return;
        }
        GUI.Window(gdata.id, new Rect(gdata.x, gdata.y, gdata.width, gdata.height), WupinWindow, string.Empty, GUIStyle.none);
        // Brought to front on every drawn frame, so it stays above other windows while shown.
        GUI.BringWindowToFront(gdata.id);
    }

    void WupinWindow(int windowID)
    {
        GUI.DrawTexture(guiRes.rects[31], guiRes.images[31]);
        GUI.DrawTexture(guiRes.rects[32], guiRes.images[32]);
        GUI.DrawTexture(guiRes.rects[33], guiRes.images[33]);
        GUI.DrawTexture(guiRes.rects[34], guiRes.images[34]);
        GUI.DrawTexture(guiRes.rects[35], guiRes.images[35]);
        GUI.DrawTexture(guiRes.rects[36], guiRes.images[36]);
        GUI.DrawTexture(guiRes.rects[37], guiRes.images[37]);
        GUI.DrawTexture(guiRes.rects[38], guiRes.images[38]);
        GUI.DrawTexture(guiRes.rects[39], guiRes.images[39]);
        GUI.Label(guiRes.rects[17], "物品", CommonText.str22middleStyles[0]);
        if (GUI.Button(guiRes.rects[9], string.Empty, CommonStyle.closeButtonStyle2))
        {
            // Returning right after the close event skips drawing the rest of the window for this
            // frame.
            GUIEvent(1);
            return;
        }

        GUI.BeginGroup(guiRes.rects[22]);
        for (int i = 0; i < inputs.Length; i++)
        {
            // Rows past the first two are labelled by their 1-based position; row index 2 reads
            // "参数3".
            string label = i == 0 ? "物品ID" : (i == 1 ? "数量" : "参数" + (i + 1));
            GUI.Label(new Rect(0f, Y_36 * i, labelWidth, Y_36), label + "：", textStyle);
            // Rows are stacked Y_36 apart inside group 22, and each edit is written straight back
            // into inputs. A null entry is shown as empty.
            inputs[i] = GUI.TextArea(new Rect(labelWidth, Y_36 * i, fieldWidth, Y_36), inputs[i] == null ? string.Empty : inputs[i], 65535, textFieldStyle);
        }
        GUI.EndGroup();

        if (GUI.Button(guiRes.rects[3], "返回", CommonStyle.buttonStyle2))
        {
            GUIEvent(1);
            return;
        }
        if (GUI.Button(guiRes.rects[52], "发送", CommonStyle.buttonStyle2))
        {
            GUIEvent(2);
        }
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
        return gdata;
    }

    /// <summary>
    /// 1 closes, 2 sends the command with the inputs as its parameters.
    /// </summary>
    public void GUIEvent(int eventType)
    {
        // The clicked event is recorded even without focus; only the actions below need focus.
        Control.guiManager.currentGUIStatusType = eventType;
        if (!gdata.isFocus)
        {
            return;
        }
        if (eventType == 1)
        {
            Control.guiManager.CloseGUI();
        }
        else if (eventType == 2)
        {
            GMItem item = manager.GetGMItem(GM_COMMAND_WUPIN);
            if (item == null)
            {
                // With no item for this command the send does nothing and shows no message.
                return;
            }
            for (int i = 0; i < inputs.Length; i++)
            {
                // Any row that is blank after trimming stops the send, so no command goes out with
                // an empty parameter.
                if (inputs[i].Trim() == string.Empty)
                {
                    Control.guiManager.OpenGUI(new TipsInfoGUI(1, 3, "输入参数个数不对！", Color.red, false));
                    return;
                }
            }
            // Fields are joined with the unit separator character 0x1F. A name "x" with rows
            // "1001" and "5" gives "$x", 0x1F, "1001", 0x1F, "5".
            string command = "$" + item.name;
            foreach (string input in inputs)
            {
                command += '\u001f' + input.Trim();
            }
            if (manager.IsGMInfo(command, false))
            {
                // The success tip appears only when IsGMInfo returns true.
                Control.guiManager.OpenGUI(new TipsInfoGUI(1, 3, "命令发送成功！", Color.green, false));
            }
        }
    }

    public void SetFoucs(bool ok)
    {
        // This flag gates the actions in GUIEvent.
        gdata.isFocus = ok;
    }
}
