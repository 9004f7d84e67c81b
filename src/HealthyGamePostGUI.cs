/*
 * Shows a notice window laid out from the "HealthyGamePostGUI" resource, whose one button moves
 * the game to the login screen. Init must run before Open or Draw, since both use gdata; Close
 * frees the resource and nulls gdata, after which Draw draws nothing.
 */
using UnityEngine;

public class HealthyGamePostGUI : IGUI
{
	private GUIResource guiRes;
	private GuiData    gdata;
	public HealthyGamePostGUI ()
	{
	}
	
	public void Init ()
	{
		gdata = new GuiData();
		gdata.isShow= false;
		gdata.id = GUIDef.GUI_HealthyGamePostGUI;
		guiRes = new GUIResource("HealthyGamePostGUI",true,-1,-1);
		gdata.x = (int)guiRes.ox;
		gdata.y = (int)guiRes.oy;
		gdata.width = guiRes.width;
		gdata.height = guiRes.height;
	}
	
	private void Free()
	{
		if(!ReferenceEquals(guiRes,null))
		{
			guiRes.Free();	
			guiRes = null;
		}
		gdata = null;
	}
	
	public void Open()
	{
		gdata.isShow = true;
	}
	
	public void Close()
	{
		Free();
	}
	
	public void Action()
	{
		
	}
	
	public void Draw()
	{
		if(!ReferenceEquals(gdata,null)&&gdata.isShow)
		{
			// An empty title with GUIStyle.none gives a window with no frame of its own;
			// ShowWindow paints all content, and BringWindowToFront runs on every Draw so the
			// notice stays above other windows.
			GUI.Window(gdata.id,new Rect(gdata.x,gdata.y,gdata.width,gdata.height),ShowWindow,string.Empty,GUIStyle.none);
			GUI.BringWindowToFront(gdata.id);
		}
	}
	
	private void ShowWindow(int id)
	{
		GUI.DrawTexture(guiRes.rects[7],guiRes.images[7]);
		
		GUI.DrawTexture(guiRes.rects[42],guiRes.images[42]);
		GUI.Label(guiRes.rects[43],"健康游戏公告",CommonText.str18middleStyles[0]);
		GUI.DrawTexture(guiRes.rects[44],guiRes.images[44]);
		GUI.DrawTexture(guiRes.rects[45],guiRes.images[44]);
		
		GUI.DrawTexture(guiRes.rects[1],guiRes.images[42]);
		GUI.Label(guiRes.rects[2],"抵制不良游戏，拒绝盗版游戏。",CommonText.str18middleStyles[2]);
		GUI.Label(guiRes.rects[3],"注意自我保护，谨防受骗上当。",CommonText.str18middleStyles[2]);
		GUI.Label(guiRes.rects[4],"适度游戏益脑，沉迷游戏伤身。",CommonText.str18middleStyles[2]);
		GUI.Label(guiRes.rects[5],"合理安排时间，享受健康生活。",CommonText.str18middleStyles[2]);
		
		if(GUI.Button(guiRes.rects[9],"确定",CommonStyle.buttonStyle2))
			GUIEvent(0);
	}
	
	public void GUIEvent(int eventType)
	{
		// The status type is stored before the focus check, so it is recorded even for an ignored
		// click.
		Control.guiManager.currentGUIStatusType = eventType;
		if(!gdata.isFocus)
			return;
		
		// Event 0 closes this window and then every other one before opening the login GUI,
		// setting login status and starting login music; any other value does nothing further.
		if(eventType == 0)
		{
			Control.guiManager.CloseGUI(GUIDef.GUI_HealthyGamePostGUI);
			Control.guiManager.CloseAllGUI();
			Control.guiManager.OpenGUI(new UserLoginGUI());
			Control.gameStatus = Control.STATUS_LOGIN;
			Control.audioManager.PlayMusic(EMUSIC_TYPE.EMUSIC_LOGIN);
			return;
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
	
	public void DrawHintBox(Rect targetposition ,bool showme ,HintType type)
	{
		
	}
	
	public GuiData GetGUIData()
	{
		return gdata;
	}
}
