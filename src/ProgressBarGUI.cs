/*
 * A timed progress bar: the constructor takes a duration and a completion callback, and Init loads
 * the textures, centres the window to the scaled background size and starts the clock. Each draw
 * pass fills the bar in proportion to elapsed time; once the duration is reached, it fires the
 * callback and closes the current GUI.
 */
using UnityEngine;

public class ProgressBarGUI : IGUI
{
	GuiData gdata;
	IProgressEvent progressEvent;
	
	private Texture2D bgTex;
	private Texture2D fgTex;
	private float startTime;
	private float endTime;
	
	public ProgressBarGUI (float time, IProgressEvent pe) {
		progressEvent = pe;
		endTime = time;
		
	}

	public void Init()
	{
		gdata = new GuiData();		
		gdata.isShow = false;
		gdata.id = GUIDef.GUI_ProgressBarGUI;
		
		bgTex = Resources.Load("UI3/sys_juese_xuetiaowaikuang",typeof(Texture2D)) as Texture2D;
		fgTex = Resources.Load("UI3/sys_gdt_huantiaozhong",typeof(Texture2D)) as Texture2D;
	
		int width = (int)(bgTex.width  *Utils.scaleX);
		int height = (int)(bgTex.height *Utils.scaleY);
	
		gdata.x = (Screen.width - width) / 2;
		gdata.y = (Screen.height - height) / 2;
		gdata.width = width;
		gdata.height = height;
		// The clock starts in Init, not Open, so any delay before Open counts toward the duration.
		startTime = Time.fixedTime;
		
	}
	
	public void Open()
	{
		gdata.isShow = true;
	}
	
	public void Close()
	{
		bgTex = null;
		fgTex = null;
		gdata = null;
		progressEvent = null;
	}
	
	public void Action()
	{
		
	}

	public void Draw()
	{
		if (gdata != null && gdata.isShow) {			
			
			GUI.Window(gdata.id,new Rect(gdata.x,gdata.y,gdata.width,gdata.height),window,string.Empty,GUIStyle.none);
			GUI.BringWindowToFront(gdata.id);
		}		
	}
	
	private void window(int windowID) {
		if (gdata == null) {
			return;	
		}
		
		float t = Time.fixedTime - startTime;
		float pro_w = 150 * Utils.scaleX;
		float pro_h = 13 * Utils.scaleY;
		
		GUI.DrawTexture(new Rect(0,0,gdata.width,gdata.height),bgTex);
		
		// The group's width clips the full-width fill; with endTime 2, t 0.5 and scaleX 1, only
		// 37.5 of its 150 pixels show.
		GUI.BeginGroup(new Rect(5 * Utils.scaleX,10 * Utils.scaleY,t / endTime * pro_w,pro_h));
		GUI.DrawTexture(new Rect(0,0,pro_w,pro_h),fgTex);
		GUI.EndGroup();
		
		// Completion runs inside the draw callback, before closing.
		if (t >= endTime) {
			progressEvent.Complete();
			Control.guiManager.CloseGUI();
		}
	}

	public void GUIEvent( int eventType)
	{

	}

	public void SetFoucs (bool ok) {
		gdata.isFocus = ok;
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

}
