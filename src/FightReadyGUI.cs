/*
 * Shows a pre-fight countdown: a timer is reduced every frame, and when it reaches zero the window
 * closes itself. It runs either through the GUI manager or as one static instance driven by
 * OpenOnFightGUI, UpdateOnFightGUI, DrawOnFightGUI and CloseOnFightGUI. Action picks the close
 * path that matches by checking whether this object is that instance. Open fires the begin
 * callback, and Close fires the end callback after freeing the layout resource and the ten digit
 * textures. A NaN timer means no countdown, so the window stays until something else closes it.
 */
using UnityEngine;

public class FightReadyGUI : IGUI
{
	public delegate void OnReadyBegin();
	public delegate void OnReadyEnd();
	public static FightReadyGUI publicFightReadyGUI=null;
	/// <summary>
	/// Digit images 0 to 9, shared by every instance; Init reloads them, and Close unloads them and
	/// sets the array to null.
	/// </summary>
	private static Texture[] numberTextures = new Texture[10];

	private GuiData guiData;
	private GUIResource guiRes;
	private OnReadyBegin beginEvent;
	private OnReadyEnd endEvent;
	private bool guiEnable=true;
	/// <summary>
	/// NaN turns the countdown off; any other value is the number of seconds left.
	/// </summary>
	private float ready_time=float.NaN;

	public FightReadyGUI(float ready_time,OnReadyBegin beginEvent=null,OnReadyEnd endEvent=null)
	{
		this.ready_time = ready_time;
		this.beginEvent = beginEvent;
		this.endEvent = endEvent;
	}
	public static void OpenOnFightGUI(float ready_time,OnReadyBegin beginEvent=null,OnReadyEnd endEvent=null)
	{
		publicFightReadyGUI = new FightReadyGUI(ready_time,beginEvent,endEvent);
		publicFightReadyGUI.Init();
		publicFightReadyGUI.Open();
		publicFightReadyGUI.SetFoucs(true);
	}
	public static void CloseOnFightGUI()
	{
		// Requires a live static instance, since the field is used without a null check.
		publicFightReadyGUI.SetFoucs(false);
		publicFightReadyGUI.Close();
		publicFightReadyGUI = null;
	}
	public static void UpdateOnFightGUI()
	{
		if(publicFightReadyGUI!=null)
			publicFightReadyGUI.Action();
	}
	public static void DrawOnFightGUI()
	{
		if(publicFightReadyGUI!=null)
			publicFightReadyGUI.Draw();
	}

	public void Init()
	{
		//载入GUI资源
		guiRes = new GUIResource("FightReadyGUI",true,-1,-1);
		//定义GUI数据
		guiData = new GuiData();
		guiData.isShow = false;
		guiData.id = GUIDef.GUI_FightReadyGUI;
		guiData.isSingleUI = true;
		guiData.x = (int)guiRes.ox;
		guiData.y = (int)guiRes.oy;
		guiData.width = guiRes.width;
		guiData.height = guiRes.height;
		//加载数值
		numberTextures = new Texture[10];
		for(int i=0; i<numberTextures.Length; i++)
		{
			numberTextures[i] = Resources.Load("UI3/number/sys1_num_00" + i, typeof(Texture)) as Texture;
		}
	}
	public void Open()
	{
		if(beginEvent!=null) beginEvent();
		guiData.isShow = true;
	}
	public void Close()
	{
		guiData.isShow = false;
		guiRes.Free();
		//释放数值
		for(int i=0; i<numberTextures.Length; i++)
		{
			Resources.UnloadAsset(numberTextures[i]);
		}
		numberTextures = null;
		if(endEvent!=null) endEvent();
	}
	public void Action()
	{
		if(!float.IsNaN(ready_time))
		{
			ready_time-=Time.deltaTime;
			if(ready_time<=0)
			{
				// The static instance closes through CloseOnFightGUI so the static field is
				// cleared; any other instance is closed by the GUI manager.
				if(this==publicFightReadyGUI)
					CloseOnFightGUI();
				else
					Control.guiManager.CloseGUI((IGUI)this);
			}
		}
	}
	public void SetReadyTime(float ready_time)
	{
		this.ready_time = ready_time;
	}

	public void Draw()
	{
		if(guiData!=null&&guiData.isShow)
		{
			//保存原始guiEnable
			guiEnable = GUI.enabled;
			GUI.enabled = guiData.isFocus;
			//绘制窗体
			GUI.Window(guiData.id,new Rect(guiData.x,guiData.y,guiData.width,guiData.height),DrawWindow,string.Empty,GUIStyle.none);
			//恢复原始guiEnable
			GUI.enabled = guiEnable;		
			//将本窗体置位最前（用于其他窗口绘制时阻止本窗口之上）
			GUI.BringWindowToFront(guiData.id);
		}
	}
	//绘制窗体
	private void DrawWindow(int id)
	{
		// With more than one second left, the digits show whole seconds (3.7 shows 3). In the last
		// second, and when there is no countdown, the image in slot 2 is shown instead.
		GUI.DrawTexture(guiRes.rects[1],guiRes.images[1]);
		//绘制准备对话
		if(float.IsNaN(ready_time))
		{
			//位即战斗
			GUI.DrawTexture(guiRes.rects[2],guiRes.images[2]);
		}
		else if(ready_time>1)
		{
			//倒计时
			GUI.DrawTexture(guiRes.rects[3],guiRes.images[3]);			
			//绘制数字
			BlessGUI.DrawPicNumber(guiRes.rects[4],(int)ready_time, numberTextures);			
		}
		else if(ready_time>0)
		{
			//开战
			GUI.DrawTexture(guiRes.rects[2],guiRes.images[2]);
		}
	}
	public int CurrentClickButton()
	{
		return EnumGUIEvent.BTN_INVALID;
	}
	public void DrawHintBox(Rect targetposition,bool showme,HintType type)
	{
	}
	public GuiData GetGUIData()
	{
		return guiData;
	}
	public void GUIEvent(int eventType)
	{
	}
	public void SetFoucs(bool ok)
	{
		guiData.isFocus = ok;
	}
}
