/*
 * Shows a scrollable window of pending guild applicants with view, reject, accept and ignore-all
 * actions. Init loads the layout, caches twelve VIP icons and builds a vertical Slide over list
 * area rects[1]. Open requests the applicant list and shows the window. Close frees the layout and
 * icons, so Init must run again before the window is reopened. Each frame Action sizes the slide
 * and Draw paints the list, and every button press goes through GUIEvent, which acts on
 * GuildManager.ApproverList at selectApproverIndex.
 */
using System;
using UnityEngine;
public class GuildApproverGUI : IGUI
{
	private GuiData guiData; 
	private GUIResource guiRes;
	private Slide slide;
	private Texture[] vip_icons;
	/// <summary>
	/// Row of the highlighted applicant, or -1 for none; DrawWindow and GUIEvent both check it
	/// against the list bounds before use.
	/// </summary>
	private int selectApproverIndex = -1;
	
	public GuildApproverGUI() 
	{
	}
	
	public void Init()
	{
		guiRes = new GUIResource("GuildApproverGUI", true, -1, -1);
		guiData = new GuiData();
		guiData.isShow = false;
		guiData.id = GUIDef.GUI_GuildApproverGUI;
		guiData.x = (int)guiRes.ox;
		guiData.y = (int)guiRes.oy;
		guiData.width = guiRes.width;
		guiData.height = guiRes.height;
		
		// Icons vip_1 to vip_12 go to indices 0 to 11, so an approver with vip_level n is drawn
		// with vip_icons[n - 1]; Close frees the same twelve names.
		vip_icons = new Texture[12];
		for (int i = 1;i <= 12;i++)
		{
			vip_icons[i - 1] = Resource.GetIcon("vip_" + i,60,60);
		}
		// The list area rects[1] is shifted by the window origin into screen coordinates;
		// rects[30].height is the row height that Action and DrawWindow also use.
		slide = new Slide(new Rect(guiData.x + guiRes.rects[1].x, guiData.y + guiRes.rects[1].y,
			guiRes.rects[1].width, guiRes.rects[1].height),Control.inputManager, guiRes.rects[30].height, SlideType.UpDown, 1000f);
	}

	public void Open()
	{
		GuildManager.GetGuildApprovers(true);
		guiData.isShow = true;
	}
	
	public void Close()
	{
		guiData.isShow = false;
		guiRes.Free();
		for (int i = 1;i <= 12;i++)
		{
			Resource.FreeIcon("vip_" + i);
		}
		vip_icons = null;
	}

	public void Action()
	{
		// The slide reacts only while the window is focused; content length is rows times row
		// height, e.g. 8 applicants with 50-pixel rows give 400.
		slide.Enable = guiData.isFocus;//focus change
		slide.Update(GuildManager.ApproverList.Count * guiRes.rects[30].height);
	}
	
	public void Draw()
	{
		if (guiData != null && guiData.isShow == true)
		{
			// GUI.enabled is restored afterwards so the focus-based disable does not affect GUI
			// drawn later.
			var tempEnabled = GUI.enabled;
			GUI.enabled = guiData.isFocus;
			GUI.Window(guiData.id, new Rect(guiData.x, guiData.y, guiData.width, guiData.height), DrawWindow, string.Empty, GUIStyle.none);
			GUI.enabled = tempEnabled;
			GUI.BringWindowToFront(guiData.id );
		}
	}
	
	private void DrawWindow(int id)
	{
		GUI.DrawTexture(guiRes.rects[31],guiRes.images[31]);
		GUI.DrawTexture(guiRes.rects[32],guiRes.images[32]);
		GUI.DrawTexture(guiRes.rects[33],guiRes.images[33]);
		GUI.DrawTexture(guiRes.rects[34],guiRes.images[34]);
		GUI.DrawTexture(guiRes.rects[35],guiRes.images[35]);
		GUI.DrawTexture(guiRes.rects[36],guiRes.images[36]);
		GUI.DrawTexture(guiRes.rects[37],guiRes.images[37]);          
		GUI.DrawTexture(guiRes.rects[38],guiRes.images[38]);
		GUI.DrawTexture(guiRes.rects[39],guiRes.images[39]);
		GUI.DrawTexture(guiRes.rects[6],guiRes.images[6]);
		GUI.Label(guiRes.rects[100],"申请列表",CommonText.str22middleStyles[0]);
		
		GUI.DrawTexture(guiRes.rects[3],guiRes.images[3]);
		GUI.DrawTexture(guiRes.rects[73],guiRes.images[73]);
		
		GUI.DrawTexture(guiRes.rects[11],guiRes.images[11]);
		GUI.DrawTexture(guiRes.rects[12],guiRes.images[12]);
		GUI.DrawTexture(guiRes.rects[13],guiRes.images[13]);
		GUI.DrawTexture(guiRes.rects[14],guiRes.images[14]);
		GUI.DrawTexture(guiRes.rects[15],guiRes.images[15]);
		GUI.DrawTexture(guiRes.rects[16],guiRes.images[16]);
		GUI.DrawTexture(guiRes.rects[17],guiRes.images[17]);
		GUI.DrawTexture(guiRes.rects[18],guiRes.images[18]);
		GUI.Label (guiRes.rects[75],"申请人",CommonText.str18leftStyles[14]);
		GUI.DrawTexture(guiRes.rects[25],guiRes.images[35]);
		GUI.Label (guiRes.rects[85],"等级",CommonText.str18middleStyles[14]);
		GUI.DrawTexture(guiRes.rects[26],guiRes.images[35]);
		GUI.Label (guiRes.rects[87],"战力排名",CommonText.str18middleStyles[14]);
		GUI.DrawTexture(guiRes.rects[27],guiRes.images[35]);
		GUI.Label (guiRes.rects[22],"申请时间",CommonText.str18middleStyles[14]);
		
		// Inside BeginGroup, coordinates are relative to rects[1], so subtracting its x and y
		// places the window-space layout rects correctly, and adding slide.CurrSlidePos scrolls
		// every row by the slide position.
		Vector2 pos = new Vector2(-guiRes.rects[1].x,slide.CurrSlidePos - guiRes.rects[1].y);
		GUI.BeginGroup(guiRes.rects[1]);
		for (int i = 0;i < GuildManager.ApproverList.Count;i++)
		{
			Approver approver = GuildManager.ApproverList[i];
			GUI.DrawTexture(OffsetRect(guiRes.rects[59],pos),guiRes.images[59]);
			if (approver.Icon != null)
			{
				GUI.DrawTexture(OffsetRect(guiRes.rects[151],pos), approver.Icon);
			}
			if (approver.vip_level > 0) 
			{
				GUI.DrawTexture (OffsetRect(guiRes.rects [7],pos), vip_icons [approver.vip_level - 1]);
			}
			GUI.Label (OffsetRect(guiRes.rects [9],pos), approver.name, CommonText.str18leftStyles [2]);
			GUI.Label (OffsetRect(guiRes.rects [10],pos), approver.level.ToString(), CommonText.str18middleStyles [2]);
			string force_rank_str = approver.force_rank == -1?"无":approver.force_rank.ToString();
			GUI.Label (OffsetRect(guiRes.rects [19],pos), force_rank_str, CommonText.str18middleStyles [2]);
			GUI.Label (OffsetRect(guiRes.rects [20],pos), approver.approve_time, CommonText.str18middleStyles [2]);
			GUI.DrawTexture(OffsetRect(guiRes.rects[24],pos),guiRes.images[24]);
			// A press changes the selection only when slide.IsClick is true; the toggle's returned
			// state is not stored, only the row index i.
			if (GUI.Toggle(OffsetRect(guiRes.rects[30],pos),selectApproverIndex == i,string.Empty,CommonStyle.rectEmptyButtonStyle))
			{
				if (slide.IsClick)
				{
					selectApproverIndex = i;
				}
			}
			// Rows stack by rects[30].height: with 50-pixel rows, applicant i = 2 is drawn 100
			// below the first.
			pos.y += guiRes.rects[30].height;
		}

		GUI.EndGroup();
		
		// Without a valid selection the three buttons are drawn grey and their presses are
		// ignored.
		if (selectApproverIndex >= 0 && selectApproverIndex < GuildManager.ApproverList.Count)
		{
			if (GUI.Button(guiRes.rects[46],"查看",CommonStyle.buttonStyle2))
			{
				GUIEvent(1);
			}
			
			if (GUI.Button(guiRes.rects[48],"拒绝",CommonStyle.buttonStyle2))
			{
				GUIEvent(2);
			}
			
			if (GUI.Button(guiRes.rects[50],"同意",CommonStyle.buttonStyle2))
			{
				GUIEvent(3);
			}
		}
		else
		{
			GUI.Button(guiRes.rects[46],"查看",CommonStyle.buttonGrayStyle2);
			GUI.Button(guiRes.rects[48],"拒绝",CommonStyle.buttonGrayStyle2);
			GUI.Button(guiRes.rects[50],"同意",CommonStyle.buttonGrayStyle2);
		}
		
		if (GuildManager.ApproverList.Count > 0)
		{
			if (GUI.Button(guiRes.rects[82],"忽略所有",CommonStyle.buttonGreenStyle2))
			{
				GUIEvent(4);
			}
		}
		else
		{
			GUI.Button(guiRes.rects[82],"忽略所有",CommonStyle.buttonGrayStyle2);
		}
		
		if (GUI.Button(guiRes.rects[42],string.Empty,CommonStyle.closeButtonStyle2))
		{
			GUIEvent(0);
		}
	}
	
	private Rect OffsetRect(Rect rect, Vector2 pos)
	{
		return new Rect(rect.x + pos.x,rect.y + pos.y,rect.width,rect.height);
	}

	public int CurrentClickButton()
	{
		return -1;
	}
	
	public void DrawHintBox(Rect targetposition, bool showme, HintType type)
	{
		
	}
	
	public GuiData GetGUIData()
	{
		return guiData;
	}
	
	public void GUIEvent(int eventType)
	{
		// The status type is recorded even when the focus or input check below then drops the
		// event.
		Control.guiManager.currentGUIStatusType = eventType;
		if (guiData.isFocus == false || Control.inputManager.GetState() == false)
			return;
		
		if (eventType == 0)
		{
			Control.guiManager.CloseGUI(guiData.id);
			return;
		}

		bool bCanSeleteCount =  selectApproverIndex >= 0 
			&& selectApproverIndex < GuildManager.ApproverList.Count
			&& GuildManager.ApproverList[selectApproverIndex] !=null;
		switch(eventType)
		{
		case 1:
			if (bCanSeleteCount)
			{
				Control.playerManager.RequestOtherPlayerData(true,GuildManager.ApproverList[selectApproverIndex].id);
			}
			break;
		// Events 2 and 3 send ManageMember codes 4 and 3 with the selected applicant's id; event 4
		// sends code 5 with id -1 and needs no selection.
		case 2:
			if (bCanSeleteCount)
			{
				GuildManager.ManageMember(true,4,GuildManager.ApproverList[selectApproverIndex].id);
			}
			break;
		case 3:
			if (bCanSeleteCount)
			{
				GuildManager.ManageMember(true,3,GuildManager.ApproverList[selectApproverIndex].id);
			}
			
			break;
		case 4:
			GuildManager.ManageMember(true,5,-1);
			break;
		}
	}

	public void SetFoucs(bool ok)
	{
		guiData.isFocus = ok;
	}
	
	
}
