/*
 * Shows a leaderboard window with one tab per board in RankManager.RankBoards, a scrollable list
 * of entries for the selected board, and the player's own rank and value. Open requests the boards
 * if none are cached. Each frame, Action either sizes the scroll area from the loaded list or
 * requests the list, and ShowWindow draws everything from that same cached data. selectedTab is
 * shared by both. Init must run before Open or Draw because it builds guiRes, guiData and slide,
 * and Close frees them again.
 */
using UnityEngine;

public class RankBoardGUI : IGUI
{
	/// <summary>
	/// Index into RankManager.RankBoards; Action and ShowWindow both check it against the array
	/// length before using it.
	/// </summary>
	private byte selectedTab = 0;
	
	private GuiData	guiData = null;
	private GUIResource guiRes = null;
	private Slide slide;	

	private GUIStyle toggleStyle;
	
	//名字颜色
	private Color[] nameClr = new Color[]{new Color(1,160f/255f,0),new Color(237f/255f,66f/255f,11f/255f),new Color(110f/255f,160f/255f,120f/255f),Color.white};
	//查看角色的菜单项
	public static string[] MenuInfo = new string[] {"查    看", "添加好友", "参观家园", "取    消"};
	/// <summary>
	/// Paired by position with MenuInfo, and both arrays are passed together to PlayerMenuGUI.
	/// </summary>
	public static int[] MenuItem = new int[] { 104, 103, 122, 0 };

	public RankBoardGUI(int openTab)
	{
	}

	public void Init ()
	{		
		// Every rect and image below is looked up by numeric index in this named resource, and the
		// window's position and size come from its origin and dimensions.
		guiRes = new GUIResource("RankBoardGUI", true, -1, -1);
		
		guiData = new GuiData();
		guiData.isShow  = false;		
		guiData.id = GUIDef.GUI_RANKBOARDGUI;
		
		this.guiData.x = (int)(this.guiRes.ox);
		this.guiData.y = (int)(this.guiRes.oy);
		this.guiData.width = (int)this.guiRes.width;
		this.guiData.height = (int)this.guiRes.height;

		toggleStyle = new GUIStyle();
		toggleStyle.normal.background = (Texture2D)Resources.Load("UI3/sys1_renwu_btn_up", typeof(Texture2D));
		toggleStyle.onNormal.background = (Texture2D)Resources.Load("UI3/sys1_renwu_btn_down", typeof(Texture2D));
		toggleStyle.font = CommonFont.commonFont;
		toggleStyle.fontSize = CommonFont.normalSize;
		toggleStyle.normal.textColor = Color.white;
		toggleStyle.onNormal.textColor = Color.white;
		toggleStyle.alignment = TextAnchor.MiddleCenter;
		toggleStyle.wordWrap = true;
		
		// The viewport rects[72] is window-relative, so it is shifted by the window origin to give
		// Slide a screen-space area.
		slide = new Slide(this.OffsetRect(this.guiRes.rects[72], new Vector2(this.guiData.x, this.guiData.y)), Control.inputManager, -1f, SlideType.UpDown, 1000);
	}
	
	public void Free ()
	{
		// Releases the two textures loaded in Init; once guiData is null, Draw's null check stops
		// all rendering.
		Resources.UnloadAsset(toggleStyle.normal.background);
		Resources.UnloadAsset(toggleStyle.onNormal.background);
		toggleStyle = null;

		this.guiRes.Free ();
		this.guiRes = null;
		this.guiData = null;
	}
	
	public void Open ()
	{
		// The boards are only requested when none are cached, so reopening reuses earlier data.
		if(RankManager.RankBoards == null)
		{
			RankManager.GetRankBoard(true);
		}
		
		guiData.isShow  = true;
	}
	
	public void Close ()
	{
		guiData.isShow  = false;
		this.Free();
	}
	
	public void Action ()
	{
		if(RankManager.RankBoards != null && selectedTab < RankManager.RankBoards.Length)
		{
			if(RankManager.RankLists.ContainsKey(RankManager.RankBoards[selectedTab].Type))
			{							
				// The scroll length is the row count times the row height, so 50 entries with 40
				// px rows give 2000 px of content.
				slide.MaxLength = RankManager.RankLists[RankManager.RankBoards[selectedTab].Type].Length * this.guiRes.rects[27].height;
				slide.Update ();
			}else{
				// IsGettingData stops a new request from going out on every frame while one is
				// still pending.
				if(!RankManager.RankBoards[selectedTab].IsGettingData)
				{
					RankManager.GetRankList(true, 0, RankManager.RankBoards[selectedTab].Type);
				}
			}
			
			if(Input.GetKey(KeyCode.T))
			{
				foreach(RankBoard rb in RankManager.RankBoards)
				{
					RankManager.InitRankRewards(true, rb.Type);
				}
			}
		}
	}
	
	public void Draw ()
	{	
		if( this.guiData != null && this.guiData.isShow )
		{
			bool oldGUIState = GUI.enabled;
			// One assignment disables both the controls and the slide while unfocused; the old
			// GUI.enabled is restored afterwards so other windows are not affected.
			this.slide.Enable = GUI.enabled	= this.guiData.isFocus;
			GUI.Window (this.guiData.id, new Rect(this.guiData.x,this.guiData.y,this.guiData.width,this.guiData.height),this.ShowWindow,string.Empty);
			GUI.enabled = oldGUIState;
		}
	}

	private void ShowWindow(int iWindowID)
	{
		Graphics.DrawUIGB(0);
		
		GUI.DrawTexture(guiRes.rects[2], guiRes.images[2]);
		GUI.Label(guiRes.rects[100], "排行榜", CommonText.str22middleStyles[0]);
		
		GUI.DrawTexture(guiRes.rects[5], guiRes.images[5]);
		GUI.DrawTexture(guiRes.rects[6], guiRes.images[6]);
		GUI.DrawTexture(guiRes.rects[11], guiRes.images[11]);
		GUI.DrawTexture(guiRes.rects[17], guiRes.images[17]);
		GUI.DrawTexture(guiRes.rects[20], guiRes.images[20]);
		GUI.DrawTexture(guiRes.rects[21], guiRes.images[21]);
		GUI.DrawTexture(guiRes.rects[23], guiRes.images[23]);
		GUI.DrawTexture(guiRes.rects[28], guiRes.images[28]);
		GUI.DrawTexture(guiRes.rects[30], guiRes.images[30]);
		
		GUI.Label(guiRes.rects[42], "排名", CommonText.str18middleStyles[14]);
		GUI.Label(guiRes.rects[3], "角色名称", CommonText.str18middleStyles[14]);
		
		// With no boards loaded, the labels and the RankLists lookup below use RankBoard.Default.
		RankBoard crb = RankBoard.Default;
		RankInfo[] ril = null;
		if(RankManager.RankBoards != null && selectedTab < RankManager.RankBoards.Length)
		{
			crb = RankManager.RankBoards[selectedTab];
			Vector2 pos = new Vector2(0,0);
			// Tab spacing is the vertical gap between two template rects; with rects[9].y = 100
			// and rects[8].y = 150, the tabs sit at 100, 150, 200 and so on.
			float deltaH = guiRes.rects[8].y - guiRes.rects[9].y;
			for(byte i = 0; i < RankManager.RankBoards.Length; i++)
			{
				// Toggle returns true both for the tab that is already selected and for a clicked
				// one, so assigning i keeps the current tab or switches to the new one.
				if(GUI.Toggle(this.OffsetRect(guiRes.rects[9],pos),this.selectedTab == i, RankManager.RankBoards[i].Title, toggleStyle))
				{
					this.selectedTab = i;							
				}
				pos.y += deltaH;
			}
		}
			
		GUI.Label(guiRes.rects[7], crb.ValueDesc, CommonText.str18middleStyles[14]);
		
		if(RankManager.RankLists.ContainsKey(crb.Type))
		{
			ril = RankManager.RankLists[crb.Type];
		}
		
		int myindex = -1;
		// An empty or missing list draws no rows and leaves myindex at -1, which selects the
		// unranked summary below.
		if(ril == null || ril.Length <= 0)
		{
		}
		else
		{	
			// Row rects are placed relative to the template row rects[27] inside the rects[72]
			// group. Row i's top lies at CurrSlidePos plus i row heights, so the scroll offset
			// moves every row together.
			Vector2 pos = new Vector2(-guiRes.rects[27].x, slide.CurrSlidePos - guiRes.rects[27].y);
			GUI.BeginGroup(guiRes.rects[72]);	
			for(int i = 0; i < ril.Length; i++)
			{	
				
				GUI.DrawTexture(this.OffsetRect(guiRes.rects[12],pos), guiRes.images[12]);
				GUI.DrawTexture(this.OffsetRect(guiRes.rects[16],pos), guiRes.images[12]);
				GUI.DrawTexture(this.OffsetRect(guiRes.rects[19],pos), guiRes.images[12]);
				GUI.DrawTexture(this.OffsetRect(guiRes.rects[10],pos), guiRes.images[10]);
				
				// The first three ranks show images 78, 79 and 80. Other ranks print i+1 using the
				// x and size of rects[56] at the y of rects[78].
				if(i < 3)
				{
					GUI.DrawTexture(this.OffsetRect(guiRes.rects[78],pos), guiRes.images[78+i]);
				}else{
					Rect r78 = new Rect(guiRes.rects[56]);
					r78.y = guiRes.rects[78].y;
					GUI.Label(this.OffsetRect(r78,pos), (i+1).ToString(), CommonText.str18middleStyles[2]);
				}
				
				Color nameColor = Color.white;
				if(i < 3)
				{
					nameColor = nameClr[i];
				}					
				GUI.Label(this.OffsetRect(guiRes.rects[4],pos), ViewBlock.ColorText(ril[i].RoleName,nameColor), CommonText.str18middleStyles[2]);
				GUI.Label(this.OffsetRect(guiRes.rects[18],pos), ril[i].Value.ToString(), CommonText.str18middleStyles[2]);
				GUI.DrawTexture(this.OffsetRect(guiRes.rects[38],pos), guiRes.images[38]);
																
				// Records the 1-based rank of the first row whose RoleID matches the player; the
				// summary later reads ril[myindex-1].
				if(ril[i].RoleID == (int) PlayerManager.player.id && myindex == -1)
				{
					myindex = i+1;
				}
				
				// The press is acted on only when slide.IsClick is also true.
				if(GUI.Button(OffsetRect(guiRes.rects[27],pos), string.Empty, CommonStyle.rectEmptyButtonStyle) && slide.IsClick)
				{
					// For board type 4 the row opens the pet view using attach. Every other type
					// opens a player menu at the mouse position.
					if(crb.Type == 4)
					{
						PlayerManager.petManager.HandleCheckPet(true, ril[i].RoleID, (short)ril[i].attach);
					}else{
						Control.guiManager.OpenGUI(new PlayerMenuGUI((int)slide.MouseScreenPos().x, (int)slide.MouseScreenPos().y, ril[i].RoleID, ril[i].RoleName, MenuInfo, MenuItem, null));
					}
				}
				pos.y += guiRes.rects[27].height;
			}
			
			// The scroll bar is a strip 10 scaled pixels wide along the right edge of the group.
			slide.DrawSlideBar(new Rect(guiRes.rects[72].width - 10 * Utils.scaleX,0,10 * Utils.scaleX, guiRes.rects[72].height), null);
			GUI.EndGroup();
		}

		GUI.DrawTexture(guiRes.rects[68], guiRes.images[38]);
		GUI.Label(guiRes.rects[69], crb.Desc, CommonText.str18middleStyles[2]);
		
		GUI.DrawTexture(guiRes.rects[40], guiRes.images[38]);
		GUI.DrawTexture(guiRes.rects[34], guiRes.images[34]);
		
		if(myindex > 0)
		{
			GUI.Label(guiRes.rects[73], "恭喜你已上榜", CommonText.str18leftStyles[2]);
			GUI.Label(guiRes.rects[74], "排名：", CommonText.str18leftStyles[14]);
			GUI.Label(guiRes.rects[75], myindex.ToString(), CommonText.str18leftStyles[2]);
			GUI.Label(guiRes.rects[76], crb.ValueDesc + ":", CommonText.str18leftStyles[14]);
			GUI.Label(guiRes.rects[77], ril[myindex-1].Value.ToString(), CommonText.str18leftStyles[2]);
		}else{
			GUI.Label(guiRes.rects[73], "您未上榜", CommonText.str18leftStyles[2]);
			GUI.Label(guiRes.rects[74], "排名：", CommonText.str18leftStyles[14]);
			GUI.Label(guiRes.rects[75], "--", CommonText.str18leftStyles[2]);
			GUI.Label(guiRes.rects[76], crb.ValueDesc + ":", CommonText.str18leftStyles[14]);
			GUI.Label(guiRes.rects[77], "--", CommonText.str18leftStyles[2]);
		}
		
		// Once scrolled more than one viewport height down, the button jumps to the top (event 3).
		// Otherwise it jumps to the bottom (event 2). With a 400 px viewport, a position of -500
		// shows the top button.
		if(slide.CurrSlidePos < -guiRes.rects[72].height)
		{
			if(GUI.Button(guiRes.rects[36],"排行榜前五名",CommonStyle.buttonStyle2))
			{
				this.GUIEvent(3);
			}
		}else{
			
			if(GUI.Button(guiRes.rects[36],"排行榜后五名",CommonStyle.buttonStyle2))
			{
				this.GUIEvent(2);
			}
		}
		Graphics.DrawUIGBElement(0, guiData.width, guiData.height);
		if(GUI.Button(guiRes.rects[13],string.Empty,CommonStyle.closeButtonStyle2))
		{
			this.GUIEvent(0);
		}

		//窗口失去焦点是半透明
		if(guiData != null && !guiData.isFocus && Control.guiManager.maskFlag)
		{
			FadeInOut.DrawAlpha(new Rect(0, 0, Screen.width, Screen.height), -1);
		}
	}
	
	private Rect OffsetRect(Rect rect, Vector2 pos)
	{
		return new Rect(rect.x + pos.x, rect.y + pos.y, rect.width, rect.height);
	}
	
	public int CurrentClickButton()
	{
		return -1;
	}
	
	public void DrawHintBox (Rect targetposition,bool  showme,HintType type)
	{
	}
	
	public GuiData GetGUIData()
	{
		return this.guiData;
	}
		
	public void GUIEvent (int eventType)
	{
		// The status type is recorded before the focus and input check, so it is stored even when
		// the event is then ignored.
		Control.guiManager.currentGUIStatusType = eventType;
		if(!this.guiData.isFocus || !Control.inputManager.GetState())
		{
			return;
		}
		switch(eventType)
		{
		case 0:
			// Closing from this window closes every open GUI, not just this one.
			Control.guiManager.CloseAllGUI();
			break;
		case 1:
			
			break;
		case 2:
			slide.SlideToBottom();
			break;
		case 3:
			slide.SlideToTop();	
			break;
		}
	}
	
	public void SetFoucs(bool ok)
	{
		this.guiData.isFocus = ok;
	}
}
