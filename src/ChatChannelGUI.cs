/*
 * A pop-up column of buttons for choosing the chat channel messages are sent on. Init makes the
 * window one button tall for each entry in ChatSystemGUI.channel_can_talk and moves it back on
 * screen if it would overflow. WindowFunc lists the other channels first and the current one last.
 * Picking a channel writes the static sendChannel and closes the pop-up, and Action also closes it
 * when a click lands outside the window.
 */
using UnityEngine;

public class ChatChannelGUI : IGUI
{
    GuiData guiData;
    int x;
    int y;
    Rect btnRect;
    Rect windowRect;
    GUIStyle windowStyle=new GUIStyle();
    float btnWidth=100;
    float btnHeight=50;


    public ChatChannelGUI(float x,float y,float buttonW,float buttonH)
    {
        this.btnWidth=buttonW;
        this.btnHeight=buttonH;
        this.x=(int)x;
        this.y=(int)y;
    }
    /// <summary>
    /// Docks the window at the left edge, five button heights above the bottom. Example:
    /// Screen.height 720 and btnHeight 50 give y = 470.
    /// </summary>
    public ChatChannelGUI(float buttonW,float buttonH)
    {
        this.btnWidth=buttonW;
        this.btnHeight=buttonH;
        this.y=(int)(Screen.height-btnHeight*(int)5);
        this.x=0;
    }
    public void Init()
    {
        this.guiData=new GuiData();
        this.guiData.id=GUIDef.GUI_ChannelGUI;
        this.guiData.x=x;
        this.guiData.y=y;
        this.guiData.width=(int)btnWidth;
        this.guiData.height=(int)(btnHeight*ChatSystemGUI.channel_can_talk.Count);
        // If the window runs past the right edge, it is pulled left so its right side touches the
        // edge.
        if (this.guiData.x+this.guiData.width>Screen.width)
        {
            this.guiData.x=Screen.width-this.guiData.width;
        }
        // If the window runs past the bottom, it opens upward so its bottom sits at the requested
        // y. Example: y 600, height 200 and a screen 720 tall give y = 400.
        if (this.guiData.y+this.guiData.height>Screen.height)
        {
            this.guiData.y=this.y-this.guiData.height;
        }
        this.windowRect=new Rect(guiData.x,guiData.y,guiData.width,guiData.height);
    }
    /// <summary>
    /// Static, so the chosen channel outlives this pop-up and other code can read it.
    /// </summary>
    public static ChatMessageChannel sendChannel=ChatMessageChannel.EMSGTYPE_NATIVE;

    public void Open()
    {
        
    }

    public void Close()
    {
        this.windowStyle=null;
    }

    public void Action()
    {
        if(this.guiData.isFocus)
        {
            if(Control.inputManager.GetMouseButtonDown(0))
            {
                // Input.mousePosition counts y from the bottom, so it is flipped to GUI
                // coordinates before the test against windowRect.
                if(!windowRect.Contains(new Vector2(Input.mousePosition.x,Screen.height-Input.mousePosition.y)))
                {
                    Control.guiManager.CloseGUI(this.guiData.id);
                }
            }
        }
    }

    public void Draw()
    {
        GUI.Window(this.guiData.id,new Rect(guiData.x,guiData.y,guiData.width,guiData.height),this.WindowFunc,string.Empty,this.windowStyle);
        GUI.BringWindowToFront(this.guiData.id);
    }

    void WindowFunc(int id)
    {
        // y moves down one button height for each button drawn, so the skipped current channel
        // leaves no gap. Pressing the current channel only closes the pop-up.
        float y=0;
        for (short i = 0; i < ChatSystemGUI.channel_can_talk.Count; i++)
        {
            // Skips the current channel, which is drawn last.
            if(ChatSystemGUI.channel_can_talk[i]==sendChannel)
                continue;
            if (GUI.Button(new Rect(0, y, btnWidth, btnHeight), ChatSystemGUI.ChatChannelTitle[ChatSystemGUI.channel_can_talk[i]], CommonStyle.buttonStyle2))
            {
                sendChannel=ChatSystemGUI.channel_can_talk[i];
                Control.guiManager.CloseGUI(this.guiData.id);
            }
            y+=btnHeight;
        }
        if (GUI.Button(new Rect(0, y, btnWidth, btnHeight), ChatSystemGUI.ChatChannelTitle[sendChannel],CommonStyle.buttonStyle2))
        {
            Control.guiManager.CloseGUI(this.guiData.id);
        }
    }

    public int CurrentClickButton()
    {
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
    }

    public void SetFoucs(bool ok)
    {
        this.guiData.isFocus = ok;
    }
}
