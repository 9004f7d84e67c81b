/*
 * Shows a centred text-entry dialog and hands the typed text either to a delegate or to an
 * IGUIInputEvent, depending on which constructor built it. Init picks a single-line or multi-line
 * layout resource. Draw renders it as a window kept in front, and ShowWindow branches to the
 * matching layout. Both layouts edit m_strInput through a length-capped GUI.TextArea. Confirm goes
 * through GUIEvent(2), which passes the text on and closes; cancel and the close button go through
 * GUIEvent(1), which closes without a callback.
 */
using UnityEngine;

public class InputBoxGUI : IGUI
{
    /// <summary>
    /// Receives the final text when the dialog is confirmed.
    /// </summary>
    public delegate void InputGUICallBack(string str);
	/// <summary>
	/// Each constructor sets only one of m_InuptCallBackFuc and m_InputEvent; the other stays null
	/// and is skipped in GUIEvent.
	/// </summary>
	private InputGUICallBack m_InuptCallBackFuc;

    private GuiData guiData;
    private GUIResource guiRes;
	
	private IGUIInputEvent m_InputEvent;
    private string m_strTitle = "";
    private string m_strTip = "";
    private string m_strInput = "";
    private GUIStyle m_EditBoxStyle;
    /// <summary>
    /// This default is overwritten by both constructors with their maxLength argument.
    /// </summary>
    private int m_nMaxLength = 10;
    private bool m_bIsMultLine = false;

    /// <summary>
    /// content pre-fills the edit field. tip is drawn only by the single-line layout, and only when
    /// it is non-empty.
    /// </summary>
    public InputBoxGUI(InputGUICallBack inuptCallBackFuc, string titleStr, int maxLength, bool multLine = false, string content = "", string tip = "")
    {
		m_InuptCallBackFuc = inuptCallBackFuc;
        m_strTitle = titleStr;
        m_nMaxLength = maxLength;
        m_bIsMultLine = multLine;
        m_strTip = tip;
        m_strInput = content;
    }

    public InputBoxGUI(IGUIInputEvent inputEvent, string titleStr, int maxLength, bool multLine = false, string content = "", string tip = "")
    {
        m_InputEvent = inputEvent;
        m_strTitle = titleStr;
        m_nMaxLength = maxLength;
        m_bIsMultLine = multLine;
        m_strTip = tip;
        m_strInput = content;
    }

    public bool IsMultLine
    {
        get { return m_bIsMultLine; }
    }

    public void Init()
    {
        if (m_bIsMultLine)
        {
            guiRes = new GUIResource("MultLineInputBoxGUI", true, 0, 0);
        }
        else
        {
            guiRes = new GUIResource("InputBoxGUI", true, 0, 0);
        }

        this.guiData = new GuiData();
        this.guiData.isShow = false;
        this.guiData.id = GUIDef.GUI_InputBoxGUI;
        this.guiData.width = this.guiRes.width;
        this.guiData.height = this.guiRes.height;
        // Centres the dialog; for example, a 1280-wide screen and a 400-wide window give x = 440.
        this.guiData.x = (UnityEngine.Screen.width - guiData.width) / 2;
        this.guiData.y = (UnityEngine.Screen.height - guiData.height) / 2;
        m_EditBoxStyle = new GUIStyle();
        m_EditBoxStyle.font = CommonFont.commonFont;
        m_EditBoxStyle.fontSize = CommonFont.normalSize;
        m_EditBoxStyle.alignment = TextAnchor.MiddleLeft;
        m_EditBoxStyle.normal.textColor = Color.white;
        // Clipping keeps long input inside the edit area instead of spilling over the frame.
        m_EditBoxStyle.clipping = TextClipping.Clip;
    }

    public void Open()
    {
        this.guiData.isShow = true;
    }

    public void Close()
    {
        // Frees the resource but keeps guiData, so the dialog stays hidden afterwards and Draw
        // skips it.
        this.guiRes.Free();
        m_EditBoxStyle = null;
        this.guiData.isShow = false;
    }

    public void Action()
    {
    }

    public void Draw()
    {
        if (this.guiData != null && this.guiData.isShow)
        {
            // The window uses guiData.id and an empty GUIStyle, so only the textures drawn in
            // ShowWindow appear. It is brought to the front every frame.
            GUI.Window(this.guiData.id, new Rect(this.guiData.x, this.guiData.y, this.guiData.width, this.guiData.height), this.ShowWindow, "", new GUIStyle());
            GUI.BringWindowToFront(this.guiData.id);
        }
    }

    private void ShowWindow(int id)
    {
        if (m_bIsMultLine)
        {
            DrawMultLine();
        }
        else
        {
            DrawSingleLine();
        }
    }

    private void DrawSingleLine()
    {
        GUI.DrawTexture(this.guiRes.rects[31], this.guiRes.images[31]);
        GUI.DrawTexture(this.guiRes.rects[32], this.guiRes.images[32]);
        GUI.DrawTexture(this.guiRes.rects[33], this.guiRes.images[33]);
        GUI.DrawTexture(this.guiRes.rects[34], this.guiRes.images[34]);
        GUI.DrawTexture(this.guiRes.rects[35], this.guiRes.images[35]);
        GUI.DrawTexture(this.guiRes.rects[36], this.guiRes.images[36]);
        GUI.DrawTexture(this.guiRes.rects[37], this.guiRes.images[37]);
        GUI.DrawTexture(this.guiRes.rects[38], this.guiRes.images[38]);
        GUI.DrawTexture(this.guiRes.rects[39], this.guiRes.images[39]);
        // Buttons are tested in order, and each returns right after its event so the rest of the
        // window is not drawn that frame.
        if (GUI.Button(this.guiRes.rects[52], "取消", CommonStyle.buttonStyle2))
        {
            GUIEvent(1);
            return;
        }
        else if (GUI.Button(this.guiRes.rects[2], "确定", CommonStyle.buttonGreenStyle2))
        {
            GUIEvent(2);
            return;
        }
        else if (GUI.Button(this.guiRes.rects[9], string.Empty, CommonStyle.closeButtonStyle2))
        {
            GUIEvent(1);
            return;
        }

        GUI.Label(this.guiRes.rects[22], m_strTitle, CommonText.str18middleStyles[0]);

        GUI.DrawTexture(this.guiRes.rects[41], this.guiRes.images[41]);
		// Single-line mode still uses a TextArea, inset 5 pixels on each side and capped at
		// m_nMaxLength characters.
		m_strInput = GUI.TextArea(new Rect(this.guiRes.rects[41].x + 5, this.guiRes.rects[41].y, this.guiRes.rects[41].width - 10, this.guiRes.rects[41].height), m_strInput, m_nMaxLength, m_EditBoxStyle);

        // The tip label is skipped when the tip is null or empty.
        if (m_strTip != null && m_strTip.Length > 0)
        {
            GUI.Label(this.guiRes.rects[1], m_strTip, CommonText.str18middleStyles[2]);
        }
    }

    private void DrawMultLine()
    {

        GUI.DrawTexture(this.guiRes.rects[31], this.guiRes.images[31]);
        GUI.DrawTexture(this.guiRes.rects[32], this.guiRes.images[32]);
        GUI.DrawTexture(this.guiRes.rects[33], this.guiRes.images[33]);
        GUI.DrawTexture(this.guiRes.rects[34], this.guiRes.images[34]);
        GUI.DrawTexture(this.guiRes.rects[35], this.guiRes.images[35]);
        GUI.DrawTexture(this.guiRes.rects[36], this.guiRes.images[36]);
        GUI.DrawTexture(this.guiRes.rects[37], this.guiRes.images[37]);
        GUI.DrawTexture(this.guiRes.rects[38], this.guiRes.images[38]);
        GUI.DrawTexture(this.guiRes.rects[39], this.guiRes.images[39]);
        if (GUI.Button(this.guiRes.rects[52], "取消", CommonStyle.buttonStyle2))
        {
            GUIEvent(1);
            return;
        }
        else if (GUI.Button(this.guiRes.rects[9], string.Empty, CommonStyle.closeButtonStyle2))
        {
            GUIEvent(1);
            return;
        }

        GUI.Label(this.guiRes.rects[1], m_strTitle, CommonText.str18middleStyles[0]);
        // In this layout the confirm button is checked after the title is drawn, but it behaves
        // the same as in the single-line layout.
        if (GUI.Button(this.guiRes.rects[2], "确定", CommonStyle.buttonGreenStyle2))
        {
            GUIEvent(2);
            return;
        }

        GUI.DrawTexture(this.guiRes.rects[46], this.guiRes.images[31]);
        GUI.DrawTexture(this.guiRes.rects[47], this.guiRes.images[47]);
        GUI.DrawTexture(this.guiRes.rects[49], this.guiRes.images[49]);
        GUI.DrawTexture(this.guiRes.rects[51], this.guiRes.images[51]);
        GUI.DrawTexture(this.guiRes.rects[4], this.guiRes.images[4]);

        GUI.DrawTexture(this.guiRes.rects[53], this.guiRes.images[53]);
        GUI.DrawTexture(this.guiRes.rects[54], this.guiRes.images[54]);
        GUI.DrawTexture(this.guiRes.rects[55], this.guiRes.images[55]);
        GUI.DrawTexture(this.guiRes.rects[57], this.guiRes.images[57]);

        // The multi-line edit area uses an upper-left text style so text flows from the top.
        m_strInput = GUI.TextArea(this.guiRes.rects[22], m_strInput, m_nMaxLength, CommonText.str18upperleftStyles[2]);
    }

    public int CurrentClickButton()
    {
        // Returns -1 regardless of state.
        return -1;
    }

    public void DrawHintBox(Rect targetposition, bool showme, HintType type)
    {

    }

    public GuiData GetGUIData()
    {
        return this.guiData;
    }

    public void GUIEvent(int eventType)
    {
        // Events are ignored unless the dialog has focus. Event 2 calls the delegate and then the
        // interface, each only if set, before closing; values other than 1 and 2 do nothing.
        if (this.guiData != null && this.guiData.isFocus)
        {
            switch (eventType)
            {
                case 1:
                    Control.guiManager.CloseGUI(this.guiData.id);
                    break;
                case 2:
                    if (m_InuptCallBackFuc != null)
                        m_InuptCallBackFuc(m_strInput);

					if(m_InputEvent != null)
						m_InputEvent.ProcessInput(m_strInput);
						
                    Control.guiManager.CloseGUI(this.guiData.id);
                    break;
            }
        }
    }

    public void SetFoucs(bool ok)
    {
        // Writes through guiData, so it needs Init to have run first.
        this.guiData.isFocus = ok;
    }
}
