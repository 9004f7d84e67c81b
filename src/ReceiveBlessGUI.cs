/*
 * Shows received friend blessings: the current point total with a receive button, and a list of
 * senders with feedback buttons. The list appears only while FriendsManager.isEnableViewBlessList
 * is set. Init builds a window without the list area and requests the list, and Action updates the
 * scroll offset from the list size. ShowWindow collapses or expands the layout each frame from the
 * same flag. GUIEvent routes buttons to close, receive, feedback (gated by level) or the paid
 * unlock confirmation handled by OpenViewQuest.
 */
using UnityEngine;

public class ReceiveBlessGUI : IGUI 
{
	private GuiData guiData = null;
	private GUIResource guiRes = null;
	private Slide slide;
	/// <summary>
	/// Scroll offset returned by slide.Update in Action and added to each row's y in ShowWindow.
	/// </summary>
	private float listPosOffset = 0;
    /// <summary>
    /// Set by a row's feedback button just before GUIEvent(2) reads it.
    /// </summary>
    private int selectRoleID = -1;
	
	public ReceiveBlessGUI()
	{
	}
	
	public void Init()
	{
		this.guiRes = new GUIResource("ReceiveBlessGUI",true,0,0);
		
		this.guiData = new GuiData();
		this.guiData.isShow = false;		
		this.guiData.id = GUIDef.GUI_ReceiveBlessGUI;
		this.guiData.width = (int)guiRes.width;
		// The list area rects[72] is left out of the starting height; with a resource height of
		// 500 and a 200 px list, the window starts 300 px tall.
		this.guiData.height = guiRes.height - (int)guiRes.rects[72].height;
		
		//create your gui data;
		this.guiData.x = (Screen.width - guiData.width) / 2;
		this.guiData.y = (Screen.height - guiData.height) / 2;

		Rect r;
		r = new Rect();
		// The slide area is placed for the full-height centered window, matching where the list
		// appears once viewing is enabled.
		r.x = (Screen.width - guiRes.width) * 0.5f + guiRes.rects[72].x;
		r.y = (Screen.height - guiRes.height) * 0.5f + guiRes.rects[72].y;
		r.width = guiRes.rects[72].width;
		r.height = guiRes.rects[72].height;
		this.slide = new Slide(r,Control.inputManager, -1, SlideType.UpDown, 1000);
		
		// The bless list is requested here, so Open only shows the window.
		FriendsManager.GetBlessList (true);
	}		
	
	public void Open ()
	{
		this.guiData.isShow = true;
	}
	
	public void Close ()
	{
		this.guiData.isShow = false;
	}
	
	public void Action ()
	{
		if(FriendsManager.isEnableViewBlessList)
		{
			// Content length is the entry count times the row height rects[123].height.
			this.listPosOffset = slide.Update(FriendsManager.blessList.Count * guiRes.rects[123].height);
		}
	}
	
	public void Draw ()
	{
		if(this.guiData != null && this.guiData.isShow)
		{
			GUI.Window (
				this.guiData.id,
				new Rect(this.guiData.x,this.guiData.y,guiData.width,guiData.height),
				this.ShowWindow,
				string.Empty,
				new GUIStyle());
			// Runs every frame, which keeps this window above other windows.
			GUI.BringWindowToFront(this.guiData.id);
		}
	}
	
	private void ShowWindow(int iWindowID)
	{
		// r is the collapse amount: zero when the list is shown, the list height otherwise.
		// Backgrounds shrink by r and elements below the list move up by r.
		float r = 0;
		if(!FriendsManager.isEnableViewBlessList)
		{
			r = guiRes.rects[72].height;
		}
		
		//落款背景
		Rect r73 = new Rect(guiRes.rects[73]);
		r73.height -= r;
		GUI.DrawTexture(r73,guiRes.images[73]);		

        GUI.DrawTexture(guiRes.rects[75], guiRes.images[75]);
		GUI.DrawTexture(guiRes.rects[76], guiRes.images[76]);
        GUI.DrawTexture(guiRes.rects[77], guiRes.images[77]);

        Rect r78 = new Rect(guiRes.rects[78]);
        r78.height -= r;
        GUI.DrawTexture(r78, guiRes.images[78]);
		
		Rect r82 = new Rect(guiRes.rects[82]);
		r82.height -= r;
        GUI.DrawTexture(r82, guiRes.images[82]);
		
		Rect r79 = new Rect(guiRes.rects[79]);
		r79.y -= r;
        GUI.DrawTexture(r79, guiRes.images[79]);
        Rect r80 = new Rect(guiRes.rects[80]);
		r80.y -= r;
        GUI.DrawTexture(r80, guiRes.images[80]);
        Rect r81 = new Rect(guiRes.rects[81]);
		r81.y -= r;
        GUI.DrawTexture(r81, guiRes.images[81]);
		
		GUI.Label(guiRes.rects[83], ViewBlock.ColorText("当前可接收祝福点：",CommonText.textColors[14]) + FriendsManager.gotBlessPoint, CommonText.str18leftStyles[2]);
        if (GUI.Button(guiRes.rects[89], "接收", CommonStyle.buttonStyle2))
		{
			this.GUIEvent (1);			
		}

		if(GUI.Button(guiRes.rects[91],string.Empty,CommonStyle.closeButtonStyle2))
		{
			this.GUIEvent(-1);
		}

		GUI.Label(guiRes.rects[85], "收到的好友祝福：", CommonText.str18leftStyles[14]);
		GUI.DrawTexture(guiRes.rects[109], guiRes.images[109]);
		
		if(FriendsManager.isEnableViewBlessList)
		{
			// Height and centering are reset from the flag on every frame; the new size takes
			// effect on the next Draw, which builds the window rect.
			guiData.height = (int)guiRes.height;
			guiData.y = (Screen.height - guiData.height) / 2;
			GUI.BeginGroup(guiRes.rects[72]);
			// Subtracting the group's y makes the window-relative row rects group-relative, and
			// listPosOffset scrolls them.
			Vector2 pos = new Vector2(0,listPosOffset - guiRes.rects[72].y);
			foreach(Friend f in FriendsManager.blessList)
			{		
				GUI.Label(this.AddRect(guiRes.rects[88],pos), f.playerName, CommonText.str18leftStyles[2]);
				GUI.Label(this.AddRect(guiRes.rects[95],pos), f.blessPoint + "祝福点", CommonText.str18leftStyles[2]);
				bool oldGUIState = GUI.enabled;
				// The feedback button is disabled once that friend has been answered, and the
				// previous state is restored after it.
				GUI.enabled = !f.isFeedBack;
				if(GUI.Button(this.AddRect(guiRes.rects[100],pos), "回馈",CommonStyle.buttonGreenStyle2))
				{
					this.selectRoleID = f.playerID;
					this.GUIEvent(2);
				}
				GUI.enabled = oldGUIState;
				pos.y += guiRes.rects[123].height;
			}
			GUI.EndGroup();
			GUI.DrawTexture(guiRes.rects[112], guiRes.images[109]);
		}else
		{
			guiData.height = guiRes.height - (int)guiRes.rects[72].height;
			guiData.y = (Screen.height - guiData.height) / 2;
			if(GUI.Button(guiRes.rects[98], "查看",CommonStyle.buttonGreenStyle2))
			{
				this.GUIEvent (3);
			}
		}

		Rect r106 = new Rect(guiRes.rects[106]);
		r106.y -= r;
		GUI.Label(r106, "温馨提示：",CommonText.str18leftStyles[14]);
		Rect r113 = new Rect(guiRes.rects[113]);
		r113.y -= r;
		GUI.Label(r113,"点击回馈可回馈一半祝福，不消耗祝福点。接收祝福后，关闭窗口则会清空回馈数值,当天接收超过十次祝福会发生衰减!",CommonText.str18leftStyles[2]);
	}
	
	private Rect AddRect(Rect rect,Vector2 offset)
	{
		return new Rect(rect.x+offset.x,rect.y+offset.y,rect.width,rect.height);
	}
	
	public int CurrentClickButton() { return -1;}
	
	public void DrawHintBox (Rect targetposition,bool  showme,HintType type) { }
	
	public GuiData GetGUIData() {return this.guiData;}
		
	public void GUIEvent (int eventType) 
	{
		// Every event is ignored while the window is unfocused or has no data.
		if(null == this.guiData || !this.guiData.isFocus)
		{
			return;
		}
		
		switch(eventType)
		{
		case -1:
			Control.guiManager.CloseGUI(this.guiData.id);
			break;
		case 1:
			FriendsManager.ReceiveBless(true);
			break;
		case 2:
			if(PlayerManager.player.iLevel >= FriendsManager.MinSendBlessLevel)
			{
                FriendsManager.FeedbackBless(true, selectRoleID);
			}
			else
			{
				// The level tip opens only when no tips window is already open, so repeated clicks
				// do not stack tips.
				if(Control.guiManager.tipsInfoGUI == null)
					Control.guiManager.OpenGUI(new TipsInfoGUI(1,2,string.Format("您需要达到{0}级开启发送好友祝福!",FriendsManager.MinSendBlessLevel),Color.red,false));
			}
			break;
		case 3:
			// The prompt opens only when CheckCost returns true for the configured cost; the
			// answer is handled by OpenViewQuest.
			if(ChallengeGUI.CheckCost(FriendsManager.openViewCostType, FriendsManager.openViewCost, "无法开启查看!"))
			{
				Color clr = new Color(0.87450980392156862745098039215686f,
                        0.74117647058823529411764705882353f,
                        0.35686274509803921568627450980392f);
				string str = ViewBlock.ColorText("是否花费",clr) + ChallengeGUI.GenCostInfo(FriendsManager.openViewCostType,FriendsManager.openViewCost) + ViewBlock.ColorText("开启查看功能?",clr);
				Control.guiManager.OpenGUI(new QuestionGUI(str,new OpenViewQuest (),CommonText.str22middleStyles[2]));
			}
			break;
		}
	}

	public void SetFoucs(bool ok)
	{
		this.guiData.isFocus = ok;
	}
}

/// <summary>
/// Handles the answer to the unlock prompt: confirming asks FriendsManager to enable the bless view
/// and then calls CloseGUI, while cancelling only calls CloseGUI.
/// </summary>
public class OpenViewQuest : IGUIEvent
{
	public OpenViewQuest():base()
	{
		
	}

	public void ProcessOK ()
	{
		FriendsManager.EnableBlessView(true);
		Control.guiManager.CloseGUI();
	}
	
	public void ProcessCancel ()
	{
		Control.guiManager.CloseGUI();
	}
}
