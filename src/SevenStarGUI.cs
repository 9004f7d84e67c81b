/*
 * Draws a ranking window with one toggle tab per board in RankManager.SevenStarRankBoards, a
 * scrollable list of the selected board's entries, the player's own rank, and an entry count with
 * an enter button. Open asks for the boards. Action runs each frame and either sizes the Slide for
 * a loaded list or requests that list once. ShowWindow only reads what RankManager holds. Init
 * must run before Open, Draw or GUIEvent, because it builds guiRes, guiData and slide.
 */
using System;
using UnityEngine;

public class SevenStarGUI : IGUI
{
	/// <summary>
	/// Index into RankManager.SevenStarRankBoards; each read checks it against the array length
	/// first, so an out-of-range value falls back to the default board.
	/// </summary>
	private byte selectedTab;
	
	private GuiData guiData;
	private GUIResource guiRes;
	private Slide slide;
	
	private GUIStyle toggleStyle;
	
	private int iSurplusTime;
	
	public static string[] MenuInfo =
	{
		"查看",
		"邮件",
		"添加好友",
		"取消"
	};
	
	public static int[] MenuItem =
	{
		104,
		105,
		103,
		0
	};
	
	/// <summary>
	/// Name colours for rows 0 to 2 of the list; every later row is drawn white.
	/// </summary>
	private Color[] nameClr = new Color[]{new Color(1f,0.627451f,0f),new Color(0.92941177f,0.25882354f,0.043137256f),new Color(0.43137255f,0.627451f,0.47058824f), Color.white};
	
	public SevenStarGUI(int openTab)
	{
	}
	
	public void Init()
	{
		guiRes = new GUIResource("SevenStarGUI", true, -1, -1);
		guiData = new GuiData();
		guiData.isShow = false;
		guiData.id = GUIDef.GUI_SEVENSTARGUI;
		guiData.x = (int)guiRes.ox;
		guiData.y = (int)guiRes.oy;
		guiData.width = guiRes.width;
		guiData.height = guiRes.height;
		toggleStyle = new GUIStyle();
		toggleStyle.normal.background = (Texture2D)Resources.Load("UI3/sys1_renwu_btn_up", typeof(Texture2D));
		toggleStyle.onNormal.background = (Texture2D)Resources.Load("UI3/sys1_renwu_btn_down", typeof(Texture2D));
		toggleStyle.font = CommonFont.commonFont;
		toggleStyle.fontSize = CommonFont.normalSize;
		toggleStyle.normal.textColor = Color.white;
		toggleStyle.onNormal.textColor = Color.white;
		toggleStyle.alignment = TextAnchor.MiddleCenter;
		toggleStyle.wordWrap = true;
		// The list viewport rects[72] is window-relative, so it is shifted by the window position
		// before the Slide receives it.
		slide = new Slide(OffsetRect(guiRes.rects[72], new Vector2(guiData.x, guiData.y)), Control.inputManager, -1, SlideType.UpDown, 1000);
		Control.sevenStarManager.HandleInitSevenStar(true);
		this.ModifyEnterTime();
	}
	
	public void Free()
	{
		// Releases the two toggle textures loaded in Init and drops guiRes, guiData and the style,
		// so Init must run again before reuse.
		Resources.UnloadAsset(toggleStyle.normal.background);
		Resources.UnloadAsset(toggleStyle.onNormal.background);
		toggleStyle = null;
		guiRes.Free();
		guiRes = null;
		guiData = null;
	}
	
	public void Open()
	{
		if(RankManager.SevenStarRankBoards == null)
		{
			// Only the boards are requested here; Action later fetches the list for the selected
			// board.
			RankManager.GetRankBoard(true, 1);
		}
		guiData.isShow = true;
	}
	
	public void Close()
	{
		guiData.isShow = false;
		Free();
	}
	
	public void Action()
	{
		// When a list is loaded, the scroll range is row count times row height, e.g. 20 rows of
		// 40 pixels give 800. Otherwise one request is sent, and IsGettingData stops it from
		// repeating every frame.
		if(RankManager.SevenStarRankBoards != null && selectedTab < RankManager.SevenStarRankBoards.Length)
		{
			if(RankManager.RankLists.ContainsKey(RankManager.SevenStarRankBoards[selectedTab].Type))
			{
				slide.MaxLength = RankManager.RankLists[RankManager.SevenStarRankBoards[selectedTab].Type].Length*guiRes.rects[27].height;
				slide.Update();
			}
			else if(!RankManager.SevenStarRankBoards[selectedTab].IsGettingData)
			{
				RankManager.GetRankList(true, 1, RankManager.SevenStarRankBoards[selectedTab].Type);
			}
		}
	}
	
	public void Draw()
	{
		if(guiData != null && guiData.isShow)
		{
			// GUI.enabled is global IMGUI state, so it is saved and restored; in between, both it
			// and slide.Enable follow focus, so an unfocused window ignores clicks and drags.
			bool bEnable = GUI.enabled; 
			slide.Enable = GUI.enabled = guiData.isFocus;
			GUI.Window(guiData.id,
			           new Rect(guiData.x, guiData.y, guiData.width, guiData.height),
			           ShowWindow,
			           string.Empty);
			GUI.enabled = bEnable;
		}
	}
	
	void ShowWindow(int iWindowID)
	{
		Graphics.DrawUIGB();
		GUI.DrawTexture(guiRes.rects[2],guiRes.images[2]);
		GUI.Label(guiRes.rects[100],"七星台",CommonText.str22middleStyles[0]);
		GUI.DrawTexture(guiRes.rects[5],guiRes.images[5]);
		GUI.DrawTexture(guiRes.rects[6],guiRes.images[6]);
		GUI.DrawTexture(guiRes.rects[11],guiRes.images[11]);
		GUI.DrawTexture(guiRes.rects[17],guiRes.images[17]);
		GUI.DrawTexture(guiRes.rects[20],guiRes.images[20]);
		GUI.DrawTexture(guiRes.rects[21],guiRes.images[21]);
		GUI.DrawTexture(guiRes.rects[23],guiRes.images[23]);
		GUI.Label(guiRes.rects[42],"排名",CommonText.str18middleStyles[14]);
		GUI.Label(guiRes.rects[3],"角色名称",CommonText.str18middleStyles[14]);
		
		// RankBoard.Default keeps ValueDesc and Type usable while no boards are loaded.
		RankBoard board = RankBoard.Default;
		RankInfo[] items = null;
		if(RankManager.SevenStarRankBoards != null && selectedTab < RankManager.SevenStarRankBoards.Length)
		{
			board = RankManager.SevenStarRankBoards[selectedTab];
			Vector2 offset = new Vector2(0, 0);
			// Tabs are stacked vertically, spaced by the gap between two layout rects; picking one
			// only changes selectedTab, and the next Action call loads that board's list.
			float yOffset =  guiRes.rects[8].y - guiRes.rects[9].y;
			for(byte i=0; i<RankManager.SevenStarRankBoards.Length; ++i)
			{
				if(GUI.Toggle(OffsetRect(guiRes.rects[9], offset), selectedTab == i, RankManager.SevenStarRankBoards[i].Title, toggleStyle))
				{
					selectedTab = i;
				}
				offset.y += yOffset;
			}
		}
		
		GUI.Label(guiRes.rects[7],board.ValueDesc,CommonText.str18middleStyles[14]);
		if(RankManager.RankLists.ContainsKey(board.Type))
		{
			items = RankManager.RankLists[board.Type];	
		}
		
		int iSelectTab = -1;
		if(items != null && items.Length > 0)
		{
			// Row rects are laid out relative to the first row, rects[27]; subtracting its origin
			// makes them relative to the rects[72] group, and adding CurrSlidePos scrolls them.
			Vector2 offset = new Vector2(-guiRes.rects[27].x,slide.CurrSlidePos-guiRes.rects[27].y);
			GUI.BeginGroup(guiRes.rects[72]);
			for(int i=0; i<items.Length; ++i)
			{
				GUI.DrawTexture(OffsetRect(guiRes.rects[12], offset), guiRes.images[12]);
				GUI.DrawTexture(OffsetRect(guiRes.rects[16], offset), guiRes.images[12]);
				GUI.DrawTexture(OffsetRect(guiRes.rects[19], offset), guiRes.images[12]);
				GUI.DrawTexture(OffsetRect(guiRes.rects[10], offset), guiRes.images[10]);
				// Rows 0 to 2 draw images 78, 79 and 80. From row 3 on, the number i+1 is written
				// instead (row 3 shows 4), at rects[56]'s x and the medal row's y.
				if(i < 3)
				{
					GUI.DrawTexture(OffsetRect(guiRes.rects[78], offset), guiRes.images[78+i]);
				}
				else
				{
					Rect rect = new Rect(guiRes.rects[56]);
					rect.y = guiRes.rects[78].y;
					GUI.Label(OffsetRect(rect, offset), (i+1).ToString(),CommonText.str18middleStyles[2]);
				}
				Color clr = Color.white;
				if(i < 3) clr = nameClr[i];
				GUI.Label(OffsetRect(guiRes.rects[4], offset),
				         	ViewBlock.ColorText(items[i].RoleName,clr),
				         	CommonText.str18middleStyles[2]);
				GUI.Label(OffsetRect(guiRes.rects[18], offset),
				          Utils.TimeFormateToSMHch(items[i].Value),
				         	CommonText.str18middleStyles[2]);
				GUI.DrawTexture(OffsetRect(guiRes.rects[38], offset), guiRes.images[38]);
				// iSelectTab ends as the player's 1-based rank, or -1 if the player's id is
				// absent; a later matching row overwrites an earlier one.
				if(items[i].RoleID == PlayerManager.player.id)
				{
					iSelectTab = i+1;
				}
				// A press requests the other player's data only when slide.IsClick is also true.
				if(GUI.Button(OffsetRect(guiRes.rects[27],offset),string.Empty,CommonStyle.rectEmptyButtonStyle) && slide.IsClick)
				{
					Control.playerManager.RequestOtherPlayerData(true,items[i].RoleID);
					MessageHandler.EnableSendingStatus(11005);
				}
				offset.y += guiRes.rects[27].height;
			}
			slide.DrawSlideBar(new Rect(guiRes.rects[72].width-10*Utils.scaleX, 0, 10*Utils.scaleX, guiRes.rects[72].height));
			GUI.EndGroup();
		}
		GUI.DrawTexture(guiRes.rects[68],guiRes.images[38]);
		GUI.DrawTexture(guiRes.rects[40], guiRes.images[38]);
		GUI.DrawTexture(guiRes.rects[34], guiRes.images[34]);
		
		if(iSelectTab > 0)
		{
			GUI.Label(guiRes.rects[73],"恭喜你已上榜",CommonText.str18leftStyles[2]);
			GUI.Label(guiRes.rects[74],"排名：",CommonText.str18leftStyles[14]);
			GUI.Label(guiRes.rects[75],iSelectTab.ToString(),CommonText.str18leftStyles[2]);
			GUI.Label(guiRes.rects[76],board.ValueDesc+":",CommonText.str18leftStyles[14]);
			// iSelectTab > 0 implies items was non-null and held that row, so iSelectTab-1 is in
			// range.
			GUI.Label(guiRes.rects[77],items[iSelectTab-1].Value.ToString(),CommonText.str18leftStyles[2]);
		}
		else
		{
			GUI.Label(guiRes.rects[73],"您未上榜",CommonText.str18leftStyles[2]);
			GUI.Label(guiRes.rects[74],"排名：",CommonText.str18leftStyles[14]);
			GUI.Label(guiRes.rects[75], "--",CommonText.str18leftStyles[2]);
			GUI.Label(guiRes.rects[76],board.ValueDesc+":",CommonText.str18leftStyles[14]);
			GUI.Label(guiRes.rects[77],"--",CommonText.str18leftStyles[2]);
		}
		
		// Once the list is scrolled more than one viewport height, the button jumps to the top
		// (event 3); otherwise it jumps to the bottom (event 2).
		if(slide.CurrSlidePos < -guiRes.rects[72].height)
		{
			if(GUI.Button(guiRes.rects[36], "排行榜前五名",CommonStyle.buttonStyle2))
			{
				GUIEvent(3);
			}
		}
		else
		{
			if(GUI.Button(guiRes.rects[36],"排行榜后五名",CommonStyle.buttonStyle2))
			{
				GUIEvent(2);
			}
		}
		
		GUI.Label(guiRes.rects[33],"所有级别七星台共享进入次数;进入七星台前请先跳转到七星台所在的场景", CommonText.str18leftStyles[12]);
		GUI.Label(guiRes.rects[37], "进入次数:",CommonText.str18leftStyles[14]);
		GUI.DrawTexture(guiRes.rects[48],guiRes.images[48]);
		GUI.DrawTexture(guiRes.rects[49],guiRes.images[49]);
		GUI.DrawTexture(guiRes.rects[59],guiRes.images[6]);
		
		GUI.Label(guiRes.rects[35],""+iSurplusTime,CommonText.str18leftStyles[2]);
		
		
		if(GUI.Button(guiRes.rects[15],"进入七星台",CommonStyle.buttonStyle2))
		{
			// Event 4 can call CloseGUI, so drawing stops here instead of touching resources that
			// closing may have freed.
			GUIEvent(4);
			return;
		}
		Graphics.DrawUIGBElement(0, guiData.width,guiData.height);
		
		if(GUI.Button(guiRes.rects[13], string.Empty, CommonStyle.closeButtonStyle2))
		{
			GUIEvent(0);
		}
	}
	Rect OffsetRect(Rect rect, Vector2 pos)
	{
		// Moves rect by pos and keeps its size, e.g. (10,20,100,30) moved by (5,-40) gives
		// (15,-20,100,30).
		return new Rect(rect.x+pos.x, rect.y+pos.y, rect.width,rect.height);
	}
	
	public int CurrentClickButton()
	{
		return -1;
	}
	
	public void DrawHintBox(Rect targetposition,bool showme, HintType type)
	{
		return;
	}
	
	public GuiData GetGUIData()
	{
		return guiData;
	}
	
	public void GUIEvent(int eventType)
	{
		// The type is recorded even when the event is then ignored for lacking focus or a true
		// input state.
		Control.guiManager.currentGUIStatusType = eventType;
		if (!guiData.isFocus || !Control.inputManager.GetState())
		{
			return;
		}
		
		switch(eventType)
		{
		case 0:
		{
			Control.guiManager.CloseAllGUI();
		}
		break;
		case 1:
		{
		}
		break;
		case 2:
		{
			slide.SlideToBottom();
		}
		break;
		case 3:
		{
			slide.SlideToTop();
		}
		break;
		case 4:
		{
			// The check uses the server's scene id; only a result of 1 closes the window, and any
			// other result leaves it open.
			int iState = Control.sevenStarManager.CheckStartState((int)SceneManager.serverSceneID);
			if(iState == 1)
			{
				Control.guiManager.CloseGUI();
			}
		}
		break;
		default:
			break;
		}
	}
	
	public void SetFoucs(bool ok)
	{
		guiData.isFocus = ok;
	}
	
	public void ModifyEnterTime()
	{
		// Draw shows only this cached copy, so call this again whenever the manager's count
		// changes.
		iSurplusTime = Control.sevenStarManager.SurplusEnterTime;
	}
}
