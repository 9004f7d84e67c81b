/*
 * Shows a centred confirmation window for upgrading one general. It covers either quality up from
 * orange to gold, showing the old and new names, or star up, showing a value before and after,
 * together with the JiangLing cost and the amount the player owns. The constructor overload chosen
 * sets the mode. Init must run before Open and Draw, and confirming closes the window before
 * sending the upgrade request for the stored general id.
 */
using UnityEngine;

public class GeneralLevelUpGUI : IGUI
{
	private GUIResource guiRes;
	
	private GuiData gdata;

	//武将升阶
	private int iType;//1.橙将升金 2.升星
	
	private long lGeneral;
	
	private string strOldName;
	private string strNewName;
	private int iCostJiangLing;
	
	private string strValueName;
	private int iOldValue;
	private int iNewValue;
	
	/// <summary>
	/// Selects mode 1; the value fields stay unused.
	/// </summary>
	public GeneralLevelUpGUI(long lGeneral, string strOldName, string strNewName, int iCostJiangLing)
	{
		this.iType = 1;
		
		this.lGeneral = lGeneral;
		
		this.strOldName = strOldName;
		this.strNewName = strNewName;
		this.iCostJiangLing = iCostJiangLing;
	}
	
	/// <summary>
	/// Selects mode 2; the name fields stay unused.
	/// </summary>
	public GeneralLevelUpGUI(long lGeneral, string strValueName, int iOldValue, int iNewValue, int iCostJiangLing)
	{
		this.iType = 2;
		
		this.lGeneral = lGeneral;
		
		this.strValueName = strValueName;
		this.iOldValue = iOldValue;
		this.iNewValue = iNewValue;
		this.iCostJiangLing = iCostJiangLing;
	}

	public void Init()
	{
		this.gdata = new GuiData();
		this.gdata.isShow = false;
		this.gdata.id = GUIDef.GUI_GeneralLevelUpGUI;

		this.guiRes = new GUIResource("GeneralLevelUpGUI", true, -1, -1);
		
		// 窗口宽度
		this.gdata.width = this.guiRes.width;
		// 窗口的高度
		this.gdata.height = this.guiRes.height;

		// Centres the window; for an 800 by 600 screen and a 400 by 300 layout, x is 200 and y is
		// 150.
		this.gdata.x = (Screen.width - this.gdata.width) / 2;
		this.gdata.y = (Screen.height - this.gdata.height) / 2;
	}

	private void Free()
	{
		if (this.guiRes != null)
		{
			this.guiRes.Free();
			this.guiRes = null;
		}
		
		// Draw checks gdata for null because this clears it.
		this.gdata = null;
	}
	
	public void Open()
	{
		this.gdata.isShow = true;
	}
	
	public void Close()
	{
		this.Free();
	}
	
	public void Action()
	{
		
	}

	public void Draw()
	{
		if (this.gdata != null && this.gdata.isShow)
		{
			GUI.Window(this.gdata.id, new Rect(this.gdata.x, this.gdata.y, this.gdata.width, this.gdata.height), this.ShowWindow, string.Empty, GUIStyle.none);
			GUI.BringWindowToFront(this.gdata.id);
		}
	}
	
	/// <summary>
	/// Draws the shared frame first, then the mode's title, prompt and details, then the owned
	/// JiangLing count and the close button. Each button returns right after its event, so nothing
	/// more is drawn in that pass.
	/// </summary>
	private void ShowWindow(int id)
	{
		//
		// 背景
		//
		GUI.DrawTexture(this.guiRes.rects[31], this.guiRes.images[31]);
		
		//
		// 中间图标及箭头
		//
		GUI.DrawTexture(this.guiRes.rects[32], this.guiRes.images[32]);
		GUI.DrawTexture(this.guiRes.rects[33], this.guiRes.images[33]);
		GUI.DrawTexture(this.guiRes.rects[34], this.guiRes.images[34]);
		
		//
		// 中间框及箭头标记
		//
		GUI.DrawTexture(this.guiRes.rects[35], this.guiRes.images[35]);
		GUI.DrawTexture(this.guiRes.rects[36], this.guiRes.images[36]);
		GUI.DrawTexture(this.guiRes.rects[37], this.guiRes.images[37]);
		GUI.DrawTexture(this.guiRes.rects[38], this.guiRes.images[38]);
		GUI.DrawTexture(this.guiRes.rects[39], this.guiRes.images[39]);
		
		//
		// 箭头
		//
		GUI.DrawTexture(this.guiRes.rects[14], this.guiRes.images[14]);

		//橙将升金
		if (iType == 1)
		{
			//
			// 标题
			//
			GUI.Label(this.guiRes.rects[17], "橙将升金", CommonText.str18middleStyles[0]);
			
			//
			// 说明文字
			//
			GUI.Label(this.guiRes.rects[3], string.Format("是否消耗<color=green>{0}</color>将令，将橙色武将升级成金色武将？", iCostJiangLing), CommonText.str18middleStyles[2]);
			
			//
			// 武将名称
			//
			GUI.Label(this.guiRes.rects[10], this.strOldName, CommonText.str18middleStyles[6]);
			GUI.Label(this.guiRes.rects[11], this.strNewName, CommonText.str18middleStyles[7]);

			//
			// 按钮
			//
			if (GUI.Button(this.guiRes.rects[52], "升金", CommonStyle.buttonStyle2))
			{
				this.GUIEvent(1);
				return;
			}
		}
		//升星
		else if (iType == 2)
		{
			//
			// 标题
			//
			GUI.Label(this.guiRes.rects[17], "武将升星", CommonText.str18middleStyles[0]);
			
			//
			// 说明文字
			//
			GUI.Label(this.guiRes.rects[3], string.Format("是否消耗<color=green>{0}</color>将令，升级至下一星等？", iCostJiangLing), CommonText.str18middleStyles[2]);
			
			//
			// 当前星等
			//
			GUI.Label(this.guiRes.rects[1], "当前星等", CommonText.str18middleStyles[2]);
			GUI.Label(this.guiRes.rects[2], strValueName + "：", CommonText.str18leftStyles[0]);
			//星
			GUI.DrawTexture(this.guiRes.rects[50], this.guiRes.images[50]);
			GUI.Label(this.guiRes.rects[6], "" + iOldValue, CommonText.str18leftStyles[2]);
			
			//
			// 下一个星等
			//
			GUI.Label(this.guiRes.rects[4], "下一星等", CommonText.str18middleStyles[2]);
			GUI.Label(this.guiRes.rects[5], strValueName + "：", CommonText.str18leftStyles[0]);
			//星
			GUI.DrawTexture(this.guiRes.rects[13], this.guiRes.images[50]);
			GUI.Label(this.guiRes.rects[7], "" + iNewValue, CommonText.str18leftStyles[2]);

			//
			// 按钮
			//
			if (GUI.Button(this.guiRes.rects[52], "升星", CommonStyle.buttonStyle2))
			{
				this.GUIEvent(2);
				return;
			}
		}

		//
		// 拥有将令
		//
		GUI.DrawTexture(this.guiRes.rects[16], this.guiRes.images[16]);
		
		GUI.DrawTexture(this.guiRes.rects[89], this.guiRes.images[89]);

		// The player's JiangLing is read on every frame, so the shown count follows changes while
		// the window is open.
		GUI.Label(this.guiRes.rects[90], "" + PlayerManager.player.iJiangLing, CommonText.str18leftStyles[2]);
		GUI.Label(this.guiRes.rects[8], "拥有将令：", CommonText.str18leftStyles[14]);
		
		//关闭按钮
		GUI.DrawTexture(this.guiRes.rects[12], this.guiRes.images[12]);
		if (GUI.Button(this.guiRes.rects[9], string.Empty, CommonStyle.closeButtonStyle2))
		{
			this.GUIEvent(0);
			return;
		}
	}
	
	public void GUIEvent(int eventType)
	{
		// The event type is recorded before the focus and input check, so it is stored even when
		// the event is ignored; the click sound plays for every accepted event.
		Control.guiManager.currentGUIStatusType = eventType;
		if (!this.gdata.isFocus || !Control.inputManager.GetState())
			return;

		Control.audioManager.PlayUISound("ui/sg_yx_dianji", false);
		if (eventType == 0)
		{
			Control.guiManager.CloseGUI(GUIDef.GUI_GeneralLevelUpGUI);
		}
		
		//
		// 升阶
		//
		if (eventType == 1)
		{
			// The window closes before the upgrade request; lGeneral is still usable because Free
			// does not clear it.
			Control.guiManager.CloseGUI(GUIDef.GUI_GeneralLevelUpGUI);
			Control.generalManager.GeneralQualityUp(true, this.lGeneral, null);
		}
		
		//
		// 升星
		//
		if (eventType == 2)
		{
			Control.guiManager.CloseGUI(GUIDef.GUI_GeneralLevelUpGUI);
			Control.generalManager.GeneralStarUp(true, this.lGeneral, null);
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
