/*
 * Shows a guide image, chosen by the type number in its resource path, centred and scaled by
 * Utils.scaleX and scaleY; any click on it closes the window.
 */
using System;
using UnityEngine;

public class ShowImageGUI :	IGUI
{
	GuiData gdata;
	Texture2D image;
	int type;
	public ShowImageGUI(int type)
	{
		this.type = type;
	}
	
	public void Init()
	{
		gdata = new GuiData();
		gdata.isShow = false;
		gdata.id = GUIDef.GUI_ShowImageGUI;
		// Init loads the texture, so it must run before Draw; the window size follows the image,
		// e.g. 400 pixels wide at scaleX 1.5 gives 600.
		image = (Texture2D)Resources.Load("UI3/sys1_guide_image" + type, typeof(Texture2D));
		gdata.width = (int)(image.width * Utils.scaleX);
		gdata.height = (int)(image.height * Utils.scaleY);
		gdata.x = (Screen.width - gdata.width) / 2;
		gdata.y = (Screen.height - gdata.height) / 2;
	}
	
	public void Open()
	{
		gdata.isShow = true;
	}
	
	public void Close()
	{
		gdata = null;
		Resources.UnloadAsset(image);
		image = null;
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
		GUI.DrawTexture(new Rect(0,0,gdata.width, gdata.height),image);
		// A style-less button over the whole image turns any click into event 0.
		if(GUI.Button(new Rect(0,0,gdata.width, gdata.height),string.Empty,GUIStyle.none))
		{
			GUIEvent(0);
		}
	}
	
	public void GUIEvent(int eventType)
	{
		// filterEvent -1 lets every event through; any other value lets only that one event close
		// the window.
		if (gdata.filterEvent != -1 && gdata.filterEvent != eventType)
			return;

		Control.guiManager.currentGUIStatusType = eventType;
		Control.guiManager.CloseGUI();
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
