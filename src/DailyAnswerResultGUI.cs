/*
 * Shows the outcome of one quiz answer in a centered window: a right or wrong banner, named reward
 * values and, when given, reward item slots. SetResultContent supplies the data and loads an icon
 * texture into each item; Free releases those icons when the window closes. GUIEvent closes this
 * window for the close, back and continue buttons. For continue, it asks dailyAnswerManager for
 * another question or, with no attempts left, shows a tip and returns DailyAnswerGUI to its intro
 * page. Clicking an item icon opens an item info window.
 */
using System;
using UnityEngine;

public class DailyAnswerResultGUI : IGUI
{
	//GUI资源
	GUIResource guiRes;
	//缓存当前的GUI数据
	GuiData gdata;
	
	//注意，关闭GUI时，需要Free的数据
	private bool isAnswerRight;
	/// <summary>
	/// Two label layouts for the reward rows. NoP is used when there is no item array and HaveP
	/// when there is one; each holds three rows.
	/// </summary>
	private Rect[] rectNoPNames;
	private Rect[] rectNoPValue;
	private Rect[] rectHavePNames;
	private Rect[] rectHavePValue;
	private Rect[] rectPropsBG;
	private Rect[] rectPropsIcon;
	private Rect[] rectPropsNum;
	
	/// <summary>
	/// Parallel arrays. The names array sets the loop count, so the values array needs at least as
	/// many entries, and at most three can be placed.
	/// </summary>
	private string[] aRewardNames;
	private int[] aRewardValue;
	private Props[] aRewardProps;
	/// <summary>
	/// Item ID of the last clicked icon, read by the PropsInfo case in GUIEvent.
	/// </summary>
	private int iSelectPropsID;
	#region  Base

	public DailyAnswerResultGUI()
	{
	}

	//打开一个GUI窗口
	public void Open()
	{
		gdata.isShow = true;
	}

	//关闭一个GUI窗口
	public void Close()
	{
		Free();
	}

	//界面初始化
	public void Init()
	{
		//缓存GUI数据
		gdata = new GuiData();
		gdata.isShow = false;
		gdata.id = GUIDef.GUI_DailyAnswerResultGUI;
		// Centering overrides the resource origin. For example, a screen 1280 wide and a window
		// 400 wide give x = 440.
		guiRes = new GUIResource("DailyAnswerResultGUI", true, 0, 0);
		gdata.width = guiRes.width;
		gdata.height = guiRes.height;
		//位置默认是中间
		gdata.x = (Screen.width - gdata.width) / 2;
		gdata.y = (Screen.height - gdata.height) / 2;

		//初始化Rect
		int iNum = 3;
		int iProps = 3;
		
		rectNoPNames = new Rect[iNum];
		rectNoPNames[0] = guiRes.rects[7];
		rectNoPNames[1] = guiRes.rects[11];
		rectNoPNames[2] = guiRes.rects[20];
		rectNoPValue = new Rect[iNum];
		rectNoPValue[0] = guiRes.rects[8];
		rectNoPValue[1] = guiRes.rects[12];
		rectNoPValue[2] = guiRes.rects[21];
		
		rectHavePNames = new Rect[iNum];
		rectHavePNames[0] = guiRes.rects[23];
		rectHavePNames[1] = guiRes.rects[25];
		rectHavePNames[2] = guiRes.rects[43];
		rectHavePValue = new Rect[iNum];
		rectHavePValue[0] = guiRes.rects[24];
		rectHavePValue[1] = guiRes.rects[26];
		rectHavePValue[2] = guiRes.rects[44];
		
		rectPropsBG = new Rect[iProps];
		rectPropsIcon = new Rect[iProps];
		rectPropsNum = new Rect[iProps];
		// Each item slot shifts right by i times the width of rects[153]. With a width of 70, the
		// third slot sits 140 right of the first.
		for(int i = 0 ; i < iProps ; i ++)
		{
			float fOffsetX = i * guiRes.rects[153].width;
			rectPropsBG[i] = new Rect(guiRes.rects[27].x + fOffsetX, guiRes.rects[27].y, guiRes.rects[27].width, guiRes.rects[27].height);
			rectPropsIcon[i] = new Rect(guiRes.rects[151].x + fOffsetX, guiRes.rects[151].y, guiRes.rects[151].width, guiRes.rects[151].height);
			rectPropsNum[i] = new Rect(guiRes.rects[41].x + fOffsetX, guiRes.rects[41].y, guiRes.rects[41].width, guiRes.rects[41].height);
		}
		
	}
	//释放内存
	void Free()
	{
		if (guiRes != null) 
		{
			guiRes.Free();
			guiRes = null;
		}
		gdata = null;
		
		// Runs after gdata is cleared because it only reads aRewardProps.
		FreePropsIcon();
	}

	//逻辑处理
	public void Action()
	{
	
	}

	//绘图
	public void Draw()
	{
		if (gdata == null || !gdata.isShow)
			return;

		GUI.Window(gdata.id, new Rect(gdata.x, gdata.y, gdata.width, gdata.height), MainWindow, string.Empty, GUIStyle.none);
		GUI.BringWindowToFront(gdata.id);
	}
	//绘制主窗口
	void MainWindow(int windowID)
	{
		GUI.DrawTexture(guiRes.rects[46], guiRes.images[46]);
		GUI.DrawTexture(guiRes.rects[47], guiRes.images[47]);
		GUI.DrawTexture(guiRes.rects[49], guiRes.images[49]);
		GUI.DrawTexture(guiRes.rects[51], guiRes.images[51]);
		GUI.DrawTexture(guiRes.rects[14], guiRes.images[14]);
		GUI.DrawTexture(guiRes.rects[53], guiRes.images[53]);
		GUI.DrawTexture(guiRes.rects[54], guiRes.images[54]);
		GUI.DrawTexture(guiRes.rects[55], guiRes.images[55]);
		GUI.DrawTexture(guiRes.rects[57], guiRes.images[57]);
		
			//关闭按钮
		if (GUI.Button(guiRes.rects[9],string.Empty, CommonStyle.closeButtonStyle2))
		{
			// Returning right away skips the rest of this frame's drawing in case the event closed
			// and freed the window.
			GUIEvent((int)DailyAnswerResultButtonType.Close);
			return;
		}
		
		// The banner image depends only on whether the answer was right.
		if(isAnswerRight == true)
		{
			GUI.DrawTexture(guiRes.rects[3], guiRes.images[3]);
		}
		else
		{
			GUI.DrawTexture(guiRes.rects[2], guiRes.images[2]);
		}
				
		// The layout depends on whether an item array exists, not on whether any entry in it is
		// non-null.
		if(aRewardProps != null)
		{
			GUI.DrawTexture(guiRes.rects[17], guiRes.images[17]);
			GUI.DrawTexture(guiRes.rects[18], guiRes.images[17]);
			GUI.DrawTexture(guiRes.rects[19], guiRes.images[17]);	
			GUI.DrawTexture(guiRes.rects[42], guiRes.images[17]);
		
			if(aRewardNames != null && aRewardValue != null)
			{
				for(int i = 0 ; i < aRewardNames.Length ; i ++)
				{
					GUI.Label(rectHavePNames[i], aRewardNames[i], CommonText.str18leftStyles[(int)FontColorType.White]);
					GUI.Label(rectHavePValue[i], string.Empty + aRewardValue[i], CommonText.str18rightStyles[(int)FontColorType.White]);
				}
			}
			
			for(int i = 0 ; i < aRewardProps.Length ; i ++)
			{
				// A null entry leaves its slot empty. The other items keep their positions by
				// index.
				if(aRewardProps[i] == null)
					continue;
				
				GUI.DrawTexture(rectPropsBG[i],guiRes.images[27]);
				if(aRewardProps[i].texPicture != null)
				{
					GUI.DrawTexture(rectPropsIcon[i],aRewardProps[i].texPicture);
				}
				// The item's quality is used as an index into the right-aligned text styles to
				// pick the count's color.
				GUI.Label(rectPropsNum[i],string.Empty + aRewardProps[i].iCurStack, CommonText.str18rightStyles[aRewardProps[i].iQuality]);

				// A transparent button over the icon makes the item clickable.
				if(GUI.Button(rectPropsIcon[i], string.Empty, CommonStyle.rectEmptyButtonStyle))
				{
					iSelectPropsID = aRewardProps[i].iPropsId;
					GUIEvent((int)DailyAnswerResultButtonType.PropsInfo);
				}
			}
		}
		else
		{
			GUI.DrawTexture(guiRes.rects[4], guiRes.images[17]);
			GUI.DrawTexture(guiRes.rects[10], guiRes.images[17]);
			GUI.DrawTexture(guiRes.rects[13], guiRes.images[17]);
			GUI.DrawTexture(guiRes.rects[22], guiRes.images[17]);
			
			
			if(aRewardNames != null && aRewardValue != null)
			{
				for(int i = 0 ; i < aRewardNames.Length ; i ++)
				{
					GUI.Label(rectNoPNames[i], aRewardNames[i], CommonText.str18leftStyles[(int)FontColorType.White]);
					GUI.Label(rectNoPValue[i], string.Empty + aRewardValue[i], CommonText.str18rightStyles[(int)FontColorType.White]);
				}
			}
		}
		
		if(GUI.Button(guiRes.rects[52], "返回", CommonStyle.buttonStyle2))
		{
			GUIEvent((int)DailyAnswerResultButtonType.Return);
			return;
		}
		
		if(GUI.Button(guiRes.rects[5], "继续答题", CommonStyle.buttonGreenStyle2))
		{
			GUIEvent((int)DailyAnswerResultButtonType.NextQuestion);
			return;
		}
		
	}

	public int CurrentClickButton()
	{
		return 0x00;
	}


	//鼠标划过状态处理
	public void DrawHintBox(Rect targetposition, bool showme, HintType type)
	{
	}

	//获取GUI的中的data
	public GuiData GetGUIData()
	{
		return gdata;
	}
	//GUI消息事件接口
	//窗口事件处理
	public void GUIEvent(int eventType)
	{
		
		Control.guiManager.currentGUIStatusType = eventType;
		if (gdata.isFocus == false)
		{
			return;
		}
		
		if (Control.inputManager.GetState() == false)
		{
			return;
		}
		
		Control.audioManager.PlayUISound("ui/sg_yx_dianji", false);
		// Close and back behave the same.
		if (eventType == (int)DailyAnswerResultButtonType.Close)
		{
			Control.guiManager.CloseGUI(GUIDef.GUI_DailyAnswerResultGUI);
		}
		else if(eventType == (int)DailyAnswerResultButtonType.Return)
		{
			Control.guiManager.CloseGUI(GUIDef.GUI_DailyAnswerResultGUI);
		}
		else if(eventType == (int)DailyAnswerResultButtonType.NextQuestion)
		{
			// This window closes before the next question is requested.
			Control.guiManager.CloseGUI(GUIDef.GUI_DailyAnswerResultGUI);
			
			//打开新题
			if(DailyAnswerManager.iTodayLeft > 0)
			{
				Control.dailyAnswerManager.GetQuestion(true, null);
			}
			else
			{
				Control.guiManager.OpenGUI(new TipsInfoGUI(1, 2, "今日答题次数已用完！", false));
				// The lookup may return null when the quiz window is not open, so the page reset
				// is skipped then.
				DailyAnswerGUI dgui = (DailyAnswerGUI)Control.guiManager.FindGUI(GUIDef.GUI_DailyAnswerGUI);
				if(dgui != null)
				{
					dgui.IsShowQuestion(false);
				}
			}	
		}
		else if(eventType == (int)DailyAnswerResultButtonType.PropsInfo)
		{
			Control.guiManager.OpenGUI(new PropsInfoGUI(iSelectPropsID, false));	
		}
	}
	
	//设置当前GUI是否取得焦点
	public void SetFoucs(bool ok)
	{
		gdata.isFocus = ok;
	}	
	#endregion
	
	#region New
	/// <summary>
	/// Arrays are stored by reference. Icons are loaded into the caller's Props objects themselves,
	/// and null entries are skipped.
	/// </summary>
	public void SetResultContent(bool isRight, string[] aName, int[] aValue, Props[] aProps)
	{
		this.isAnswerRight = isRight;
		this.aRewardNames = aName;
		this.aRewardValue = aValue;
		this.aRewardProps = aProps;
		if(aRewardProps != null)
		{
			for(int i = 0 ; i < aRewardProps.Length ; i++)
			{
				if(aRewardProps[i] == null)
					continue;
				
				aRewardProps[i].texPicture = Resource.GetIcon(aRewardProps[i].strPictureName, 1, 1, false, false);
			}
		}
	}
	
	/// <summary>
	/// Frees icons by picture name, only for items that hold a texture, and clears the reference so
	/// a second call skips them.
	/// </summary>
	private void FreePropsIcon()
	{
		if(aRewardProps == null)
			return;
		
		for(int i = 0 ; i < aRewardProps.Length ; i++)
		{
			if(aRewardProps[i] == null)
				continue;
			
			if(aRewardProps[i].texPicture != null)
			{
				Resource.FreeIcon(aRewardProps[i].strPictureName);
				aRewardProps[i].texPicture = null;
			}
		}		
	}
	#endregion
}
