/*
 * Shows an end-of-fight result window with a reward list that grows row by row, a win, draw or
 * loss icon chosen by the sign of the result, and a confirm button. Init loads the layout resource
 * and sizes the window to fit the rewards, so it must run before Open, Draw or Close. Close hides
 * the window, frees the resource and destroys the highlight material. Action feeds the current
 * time into that material each frame, and Draw hands DrawWindow to the immediate-mode window
 * system. The confirm button goes through GUIEvent, which runs the optional callback and then asks
 * the GUI manager to close this window by id.
 */
using UnityEngine;

public class FightOverGUI : IGUI
{
	public delegate void OnGUIClosed();
	private GuiData guiData;
	private GUIResource guiRes;
	private bool guiEnable=true;
	/// <summary>
	/// Positive means victory, zero a draw and negative a defeat; DrawWindow picks the icon from
	/// this sign.
	/// </summary>
	private int result;
	/// <summary>
	/// May be null; when set it runs once on confirm, before the manager closes the window.
	/// </summary>
	private OnGUIClosed callback;
	private RewardValue[] rewards;
	private Material material;

	public FightOverGUI(int result,RewardValue[] rewards,OnGUIClosed callback=null)
	{
		this.result = result;
		this.rewards = rewards;
		this.callback = callback;
	}
	public void Init()
	{
		// The base layout holds one row, so each reward beyond the first adds one rects[20]
		// height; with no rewards one extra row is still reserved. Example: 3 rewards give 2 extra
		// rows, and null or empty gives 1.
		var extraRows=rewards!=null&&rewards.Length>0?(rewards.Length-1):1;
		//载入GUI资源
		guiRes = new GUIResource("FightOverGUI",true,-1,-1);
		//定义GUI数据
		guiData = new GuiData();
		guiData.isShow = false;
		guiData.id = GUIDef.GUI_FightOverGUI;
		guiData.width = guiRes.width;
		guiData.height = guiRes.height+(int)(extraRows*guiRes.rects[20].height);
		guiData.x = (int)guiRes.ox;
		// Only the vertical position is centred here, because the height depends on the reward
		// count.
		guiData.y = (Screen.height-guiData.height)/2;
		material = new Material(Shader.Find("TalraLia/UI Effect/HighLight"));
		material.SetFloat("_LightWidth",0.15f);
	}
	public void Open()
	{
		guiData.isShow = true;
	}
	public void Close()
	{
		guiData.isShow = false;
		guiRes.Free();
		UnityEngine.Object.DestroyImmediate(material);
	}
	public void Action()
	{
		// Elapsed time drives _LightPos on the material that DrawWindow uses only for the victory
		// icon.
		material.SetFloat("_LightPos",Time.time);
	}

	public void Draw()
	{
		if(guiData!=null&&guiData.isShow)
		{
			//保存原始guiEnable
			guiEnable = GUI.enabled;
			// Controls inside the window are enabled only while it has focus, and the earlier
			// GUI.enabled is put back right after drawing.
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
		var extraRows=rewards!=null&&rewards.Length>0?(rewards.Length-1):1;
		//---------background--------
		var tipvrect = new Rect(guiRes.rects[5]);
		tipvrect.height+=extraRows*guiRes.rects[20].height;
		GUI.DrawTexture(tipvrect,guiRes.images[5]);
		GUI.DrawTexture(guiRes.rects[6],guiRes.images[6]);
		GUI.DrawTexture(guiRes.rects[7],guiRes.images[7]);
		//下面的横条，可变高
		tipvrect = new Rect(guiRes.rects[8]);
		// The bottom bar moves down by the same extra height that stretched the background above
		// it.
		tipvrect.y+=extraRows*guiRes.rects[20].height;
		GUI.DrawTexture(tipvrect,guiRes.images[6]);
		GUI.DrawTexture(guiRes.rects[9],guiRes.images[6]);
		GUI.Label(guiRes.rects[12],"奖励：",CommonText.str18middleStyles[0]);
		var rect = new Rect(guiRes.rects[13]);
		//绘制奖励
		var offset=Vector2.zero;
		if(rewards!=null)
		{
			foreach(var reward in rewards)
			{
				GUI.Label(OffsetRect(guiRes.rects[13],offset),reward.name!=null?reward.name:PackageManager.strEnumReward[(int)reward.type],CommonText.str18leftStyles[2]);
				GUI.Label(OffsetRect(guiRes.rects[14],offset),reward.count.ToString(),CommonText.str18rightStyles[2]);
				GUI.DrawTexture(OffsetRect(guiRes.rects[10],offset),guiRes.images[6]);
				// Rows are stacked one rects[20] height apart, matching the extra height added to
				// the window.
				offset.y+=guiRes.rects[20].height;
			}
		}
		//绘制确定按钮
		rect = new Rect(guiRes.rects[17]);
		rect.y+=extraRows*guiRes.rects[20].height;
		if(GUI.Button(rect,"确定",CommonStyle.buttonGreenStyle2))
		{
			GUIEvent(EnumGUIEvent.BTN_CLOSE);
			// Returns at once so nothing more is drawn in this pass once the close has been
			// handled.
			return;
		}
		// The victory icon uses the highlight material only when its shader is supported on this
		// device, and is drawn plainly otherwise.
		if(result>0)
		{
			//绘制胜利图标
			if(material.shader.isSupported)
				Graphics.DrawTexture(guiRes.rects[16],guiRes.images[16],material);
			else
				GUI.DrawTexture(guiRes.rects[16],guiRes.images[16]);
		}
		else if(result==0)
		{
			//绘制平局图标
			GUI.DrawTexture(guiRes.rects[15],guiRes.images[15]);			
		}
		else
		{
			//绘制失败图标
			GUI.DrawTexture(guiRes.rects[21],guiRes.images[21]);			
		}
	}
	public static Rect OffsetRect(Rect rect,Vector2 pos)
	{
		return new Rect(rect.x+pos.x,rect.y+pos.y,rect.width,rect.height);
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
		Control.guiManager.currentGUIStatusType = eventType;
		// The event is recorded with the manager first, but acted on only while this window has
		// focus and the input manager's state is true.
		if(!guiData.isFocus||!Control.inputManager.GetState())
			return;

		if(eventType==EnumGUIEvent.BTN_CLOSE)
		{
			if(callback!=null)
				callback();
			Control.guiManager.CloseGUI(guiData.id);
			return;
		}		
	}
	public void SetFoucs(bool ok)
	{
		guiData.isFocus = ok;
	}
}
