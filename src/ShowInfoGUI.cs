/*
 * Shows a centred message box with an OK button (event 2) and a close button (event 1) around one
 * block of text. If a handler was set with SetGUIEvent, it receives ProcessOK or ProcessCancel;
 * otherwise both buttons just close the window. Close frees the layout and drops the handler.
 */
using System;
using UnityEngine;

public class ShowInfoGUI :	IGUI
{
    GUIResource guiRes;
	GuiData gdata;
	IGUIEvent guiEvent;
	GUIStyle contentStyle;
	string strContent;
	
	public ShowInfoGUI(Texture2D theimg, string content, string title, GUIStyle style=null)
	{
		strContent = content;
		// A given style is kept; Init falls back to a default only when none was passed.
		if (style != null)
			contentStyle = style;
	}
    public ShowInfoGUI(bool isSuccess,string content,string title = null,GUIStyle style = null)
	{
		strContent = content;
		if(style != null)
			contentStyle = style;
	}

	public void Init()
	{
		gdata = new GuiData();
		gdata.isShow = false;
		gdata.id = GUIDef.GUI_ShowInfoGUI;
        guiRes = new GUIResource("ShowInfoGUI", true, 0, 0);          
        gdata.width = guiRes.width;
        gdata.height = guiRes.height;
		gdata.x = (Screen.width - gdata.width) / 2;
		gdata.y = (Screen.height - gdata.height) / 2;
		if(contentStyle == null)
			contentStyle = CommonText.str18middleStyles[2];
	}
	
	public void Open()
	{
		gdata.isShow = true;
	}
	
	public void Close()
	{
        if (guiRes != null)
        {
            guiRes.Free();
            guiRes = null;
        }
        gdata = null;
		// Dropping the handler means the window needs SetGUIEvent again after Init and Open.
		guiEvent = null;
	}
	
	public void Action()
	{
	}
	
	public void Draw()
	{
		if(gdata != null && gdata.isShow)
		{
			GUI.Window(gdata.id,
			           new Rect(gdata.x, gdata.y, gdata.width, gdata.height),
			           Window,
			           string.Empty,GUIStyle.none);
			GUI.BringWindowToFront(gdata.id);
		}
	}
	
	void Window(int windowID)
	{
		if(gdata == null)
		{
			return;
		}

        GUI.DrawTexture(guiRes.rects[31], guiRes.images[31]);
        GUI.DrawTexture(guiRes.rects[32], guiRes.images[32]);
        GUI.DrawTexture(guiRes.rects[33], guiRes.images[33]);
        GUI.DrawTexture(guiRes.rects[34], guiRes.images[34]);
        GUI.DrawTexture(guiRes.rects[35], guiRes.images[35]);
        GUI.DrawTexture(guiRes.rects[36], guiRes.images[36]);
        GUI.DrawTexture(guiRes.rects[37], guiRes.images[37]);
        GUI.DrawTexture(guiRes.rects[38], guiRes.images[38]);
        GUI.DrawTexture(guiRes.rects[39], guiRes.images[39]);

        // Returns after each button because handling the event can close the window and free
        // guiRes.
        if (GUI.Button(guiRes.rects[52], "确定", CommonStyle.buttonStyle2))
        {
            GUIEvent(2);
            return;
        }

        GUI.Label(guiRes.rects[22], strContent, contentStyle);
        if (GUI.Button(guiRes.rects[9], string.Empty, CommonStyle.closeButtonStyle2))
        {
            GUIEvent(1);
            return;
        }
  
	}

	public void SetGUIEvent(IGUIEvent events)
	{
		guiEvent = events;
	}
	
	public void GUIEvent(int eventType)
	{
		Control.guiManager.currentGUIStatusType = eventType;
		// The type is recorded first; handling then needs focus and a true input state.
		if (!gdata.isFocus || !Control.inputManager.GetState())
		{
			return;
		}
		if(eventType == 1)
		{
			// With a handler attached, closing is left to it, and this class does not close the
			// window itself.
			if (guiEvent != null)
				guiEvent.ProcessCancel();
			else
				Control.guiManager.CloseGUI();
		}
		else if(eventType == 2)
		{
			if (guiEvent != null)
				guiEvent.ProcessOK();
			else
				Control.guiManager.CloseGUI();
		}
	}
	
	public void SetFoucs(bool ok)
	{
		gdata.isFocus = ok;
	}
	
	public int CurrentClickButton()
	{
		return 0;
	}
	
	public void DrawHintBox(Rect targetposition,bool showme, HintType type)
	{
		return;
	}
	
	public GuiData GetGUIData()
	{
		return gdata;
	}
}
