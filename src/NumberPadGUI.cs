/*
 * Shows a centered number pad drawn with Unity's immediate-mode GUI, so the player can type a
 * whole number bounded by limits read from an INumPadEvent. Init must run before Draw: it builds
 * the GuiData and GUIResource and reads the maximum and minimum once. Each frame, Draw opens a
 * window whose ShowWindow callback paints the textures and buttons. Every click goes through
 * GUIEvent, which edits the shared strInput/iInput pair through Calculate or hands the final value
 * to the event and the package manager. Close frees the resources and nulls gdata, which Draw
 * checks before drawing.
 */
using UnityEngine;
using System;

public class NumberPadGUI : IGUI
{
	GUIResource guiRes;
	GuiData gdata;
	
	private string strTitle;
	/// <summary>
	/// strInput is the displayed text and iInput is its parsed value; they are kept in step, with
	/// "0" standing for an empty entry.
	/// </summary>
	private string strInput="0";
	private int iInput;
	/// <summary>
	/// These limits are fetched once in Init, so later changes to the event's limits are not seen.
	/// </summary>
	private int iMaxInput;
	private int iMinInput;
	
	private INumPadEvent numPadEvent;
	private int currentclientbtnIndex = -1;
	
	public NumberPadGUI(INumPadEvent numEvent, string title)
	{
		numPadEvent = numEvent;
		strTitle = title;
	}
	
	public void Init ()
	{
		gdata = new GuiData();
		gdata.isShow = false;
		gdata.id = GUIDef.GUI_NumberPadGUI;
		
		guiRes = new GUIResource("NumberPadGUI",true,0,0);
		
		gdata.width = guiRes.width;
		gdata.height= guiRes.height;
		// Centers the window: a 960-wide screen and a 400-wide resource give x = 280.
		gdata.x = (Screen.width - gdata.width)/2;
		gdata.y = (Screen.height - gdata.height)/2;
		
		iMaxInput = numPadEvent.CalculationMax();
		iMinInput = numPadEvent.CalculationMin();
	}
	
	void Free()
	{
		if(guiRes!=null)
		{
			guiRes.Free();
			guiRes=null;
		}
		// Nulling gdata makes Draw stop drawing and makes GetGUIData return null.
		gdata = null;
	}
	
	/// <summary>
	///触发打开当前GUI的事件
	/// </summary>
	public void Open()
	{
		gdata.isShow = true;
	}
	
	/// <summary>
	///触发关闭当前GUI的事件
	/// </summary>
	public void Close()
	{
		Free();
	}
	
	public void Action()
	{
		
	}
	/// <summary>
	///进行个人绘制 
	/// </summary>
	public void Draw()
	{
		if(gdata!=null && gdata.isShow)
		{
			GUI.Window(gdata.id, new Rect(gdata.x,gdata.y,gdata.width,gdata.height),ShowWindow, string.Empty, GUIStyle.none);
			// The window is brought forward every frame so the pad stays above other GUI windows.
			GUI.BringWindowToFront(gdata.id);
		}
	}
	
	void ShowWindow(int windowID)
	{
		GUI.DrawTexture(guiRes.rects[30],guiRes.images[30]);
		GUI.DrawTexture(guiRes.rects[32],guiRes.images[32]);
		GUI.DrawTexture(guiRes.rects[33],guiRes.images[33]);
		GUI.DrawTexture(guiRes.rects[31],guiRes.images[31]);
		GUI.DrawTexture(guiRes.rects[34],guiRes.images[34]);
		GUI.DrawTexture(guiRes.rects[36],guiRes.images[36]);
		GUI.DrawTexture(guiRes.rects[37],guiRes.images[37]);
		GUI.DrawTexture(guiRes.rects[38],guiRes.images[38]);
		GUI.DrawTexture(guiRes.rects[39],guiRes.images[39]);

		GUI.Label(guiRes.rects[116],strTitle,CommonText.str18leftStyles[0]);
		
		if(GUI.Button(guiRes.rects[131],string.Empty,CommonStyle.closeButtonStyle2))
		{
			GUIEvent((int)BUTTON_EVENTTYPE.CLOSE);
			// Skips the rest of the window for this frame once the close click is handled.
			return;
		}
		
		GUI.DrawTexture(guiRes.rects[17],guiRes.images[17]);
		GUI.DrawTexture(guiRes.rects[21],guiRes.images[21]);
		GUI.Label(guiRes.rects[12],strInput,CommonText.str18middleStyles[2]);
		
		if(GUI.Button(guiRes.rects[1],"退格",CommonStyle.buttonStyle2))
		{
			GUIEvent((int)BUTTON_EVENTTYPE.DELETE);
		}
		
		GUI.DrawTexture(guiRes.rects[35],guiRes.images[17]);
		
		if(GUI.Button(guiRes.rects[53],"1",CommonStyle.buttonStyle2))
		{
			GUIEvent((int)BUTTON_EVENTTYPE.NUMBER1);
		}
		if(GUI.Button(guiRes.rects[3],"2",CommonStyle.buttonStyle2))
		{
			GUIEvent((int)BUTTON_EVENTTYPE.NUMBER2);
		}
		if(GUI.Button(guiRes.rects[4],"3",CommonStyle.buttonStyle2))
		{
			GUIEvent((int)BUTTON_EVENTTYPE.NUMBER3);
		}
		if(GUI.Button(guiRes.rects[5],"4",CommonStyle.buttonStyle2))
		{
			GUIEvent((int)BUTTON_EVENTTYPE.NUMBER4);
		}
		if(GUI.Button(guiRes.rects[6],"5",CommonStyle.buttonStyle2))
		{
			GUIEvent((int)BUTTON_EVENTTYPE.NUMBER5);
		}
		if(GUI.Button(guiRes.rects[7],"6",CommonStyle.buttonStyle2))
		{
			GUIEvent((int)BUTTON_EVENTTYPE.NUMBER6);
		}
		if(GUI.Button(guiRes.rects[8],"7",CommonStyle.buttonStyle2))
		{
			GUIEvent((int)BUTTON_EVENTTYPE.NUMBER7);
		}
		if(GUI.Button(guiRes.rects[9],"8",CommonStyle.buttonStyle2))
		{
			GUIEvent((int)BUTTON_EVENTTYPE.NUMBER8);
		}
		if(GUI.Button(guiRes.rects[10],"9",CommonStyle.buttonStyle2))
		{
			GUIEvent((int)BUTTON_EVENTTYPE.NUMBER9);
		}		
		if(GUI.Button(guiRes.rects[11],"0",CommonStyle.buttonStyle2))
		{
			GUIEvent((int)BUTTON_EVENTTYPE.NUMBER0);
		}
		if(GUI.Button(guiRes.rects[16],"最大",CommonStyle.buttonStyle2))
		{
			GUIEvent((int)BUTTON_EVENTTYPE.MAX);
		}
		if(GUI.Button(guiRes.rects[14],"最小",CommonStyle.buttonStyle2))
		{
			GUIEvent((int)BUTTON_EVENTTYPE.MIN);
		}
		// Confirm is drawn gray and its click is ignored only when the entry is zero and the
		// minimum is positive; other values below the minimum still reach OK.
		if(iInput == 0 && iMinInput > 0)
		{
			GUI.Button(guiRes.rects[19],"确定",CommonStyle.buttonGrayStyle2);
		}else if(GUI.Button(guiRes.rects[19],"确定",CommonStyle.buttonGreenStyle2))
		{
			GUIEvent((int)BUTTON_EVENTTYPE.OK);
		}
				

	}
	#region TRACER
	public int CurrentClickButton ()
	{
		return currentclientbtnIndex;
	}
	public void DrawHintBox (Rect targetposition, bool showme, HintType type)
	{
	
	}
	#endregion
	
	public GuiData GetGUIData ()
	{
		return gdata;
	}
	
	public void GUIEvent (int eventType)
	{
		// This is recorded before the focus check, so the status type changes even when the click
		// is then ignored.
		Control.guiManager.currentGUIStatusType = eventType;
		if (!gdata.isFocus || !Control.inputManager.GetState ()) {
			return;
		}
		Control.audioManager.PlayUISound ("ui/sg_yx_dianji", false);
		if(eventType == (int)BUTTON_EVENTTYPE.CLOSE)
		{
			Control.guiManager.CloseGUI(GUIDef.GUI_NumberPadGUI);
		}else if(eventType == (int)BUTTON_EVENTTYPE.NUMBER0)
		{
			Calculate(0);
		}else if(eventType == (int)BUTTON_EVENTTYPE.NUMBER1)
		{
			Calculate(1);
		}else if(eventType == (int)BUTTON_EVENTTYPE.NUMBER2)
		{
			Calculate(2);
		}else if(eventType == (int)BUTTON_EVENTTYPE.NUMBER3)
		{
			Calculate(3);
		}else if(eventType == (int)BUTTON_EVENTTYPE.NUMBER4)
		{
			Calculate(4);
		}else if(eventType == (int)BUTTON_EVENTTYPE.NUMBER5)
		{
			Calculate(5);
		}else if(eventType == (int)BUTTON_EVENTTYPE.NUMBER6)
		{
			Calculate(6);
		}else if(eventType == (int)BUTTON_EVENTTYPE.NUMBER7)
		{
			Calculate(7);
		}else if(eventType == (int)BUTTON_EVENTTYPE.NUMBER8)
		{
			Calculate(8);
		}else if(eventType == (int)BUTTON_EVENTTYPE.NUMBER9)
		{
			Calculate(9);
		}else if(eventType == (int)BUTTON_EVENTTYPE.BACKSPACE)
		{
			// Resets the whole entry to zero.
			strInput = "0";
			iInput = 0;
		}else if(eventType == (int)BUTTON_EVENTTYPE.DELETE)
		{
			if(iInput > 0)
			{
				// Drops the last digit by integer division: 123 becomes 12, and 5 becomes 0, which
				// is shown as "0"; a zero entry is left alone.
				iInput = iInput/10;
				if(iInput == 0)
				{
					strInput = "0";
				}else
				{
					strInput = iInput.ToString();
				}
			}
		}else if(eventType == (int)BUTTON_EVENTTYPE.MAX)
		{
			iInput = iMaxInput;
			strInput = iInput + string.Empty;
		}else if(eventType == (int)BUTTON_EVENTTYPE.MIN)
		{
			iInput = iMinInput;
			strInput = iInput + string.Empty;
		}else if(eventType == (int)BUTTON_EVENTTYPE.OK)
		{
			// The value is stored on the package manager before ProcessOK runs, and then the pad
			// closes.
			Control.packageManager.InputNum = iInput;
			numPadEvent.ProcessOK(iInput);
			Control.guiManager.CloseGUI(GUIDef.GUI_NumberPadGUI);
		}
	}
	private void Calculate(int number)
	{
		// Caps the entry at nine digits so int.Parse cannot overflow (999,999,999 fits in an int);
		// at the cap, further digits are dropped but the maximum check below still runs.
		if(strInput.Length < 9)
		{
			// A zero entry is replaced rather than extended, so "0" followed by 5 gives "5", and
			// pressing 0 on zero keeps "0".
			if(iInput == 0)
			{
				strInput = string.Empty;
			}
			strInput += number;
			iInput = int.Parse(strInput);	
		}
		
		// Clamps to the maximum and shows a tip: with a maximum of 100, "12" followed by 3 gives
		// 123, which becomes 100.
		if(iInput > iMaxInput)
		{
			iInput = iMaxInput;
			strInput = iInput + string.Empty;
			Control.guiManager.OpenGUI(new TipsInfoGUI((int)TIPS_TYPE.ONE,(int)TIPS_TYPE.TWO,"输入超过最大值，已自动校正！",CommonText.textColors[9],false));
		}
	}
	
	public void SetFoucs(bool ok)
	{
		// GUIEvent ignores clicks while this is false.
		gdata.isFocus = ok;
	}
}
