/*
 * Shows a centred detail popup for either an item (iShowType 1) or a skill (iShowType 2), with
 * content set by whichever constructor was used. The id-only constructor just asks packageManager
 * for the description and leaves the text fields empty until SetPropsShowContent fills them. While
 * strDes is null, the detail block is not drawn. Init builds the layout and must run before Open;
 * Close frees it, after which Draw stops.
 */
using System;
using UnityEngine;

public class ShowDesGUI : IGUI
{
	GUIResource guiRes;
	GuiData gdata;
	int iShowType;
	
	Texture2D texIcon;
	string strName;
	string strDes;
	int iUseLevel,iPropsLevel,iQuality;
	string strSkillType;
	
	public ShowDesGUI(int propsId,Texture2D icon)
	{
		iShowType = 1;
		texIcon = icon;
		Control.packageManager.GetPropsDes(true, propsId);
	}
	
	public ShowDesGUI(Texture2D icon,string name,int level,int propslevel ,int quality,string des)
	{
		iShowType = 1;
		texIcon = icon;
		strName = name;
		iUseLevel = level;
		iPropsLevel = propslevel;
		iQuality = quality;
		strDes = des;
	}
	
	public ShowDesGUI(Texture2D icon, string name, int skillType, string des)
	{
		iShowType = 2;
		texIcon = icon;
		strName = name;
		// Skill type 0 selects the first label; any other value selects the second.
		if(skillType == 0)
		{
			strSkillType = "主动";
		}
		else
		{
			strSkillType = "被动";
		}
		strDes = des;
	}
	
	public void Open()
	{
		gdata.isShow = true;
	}
	
	public void Close()
	{
		Free();
	}
	
	public void Init()
	{
		gdata = new GuiData();
		gdata.isShow = false;
		gdata.id = GUIDef.GUI_ShowDesGUI;
		guiRes = new GUIResource("ShowDesGUI", true, 0, 0);
		gdata.width = guiRes.width;
		gdata.height = guiRes.height;
		gdata.x = (Screen.width - gdata.width) / 2;
		gdata.y = (Screen.height - gdata.height) / 2;
	}
	
	void Free()
	{
		if(guiRes != null)
		{
			guiRes.Free();
			guiRes = null;
		}
		gdata = null;
	}
	
	public void Action()
	{
		
	}
	
	public void Draw()
	{
		if(gdata != null && gdata.isShow)
		{
				GUI.Window(gdata.id,
			           new Rect(gdata.x, gdata.y, gdata.width, gdata.height),
			           MainWindow,
			           string.Empty,GUIStyle.none);
			// Brought to the front on each frame it is drawn.
			GUI.BringWindowToFront(gdata.id);
		}
	}
	
	void MainWindow(int windowID)
	{
		GUI.DrawTexture(guiRes.rects[38], guiRes.images[38]);
		GUI.DrawTexture(guiRes.rects[2],guiRes.images[2]);
        GUI.DrawTexture(guiRes.rects[39],guiRes.images[39]);
		
		GUI.DrawTexture(guiRes.rects[40],guiRes.images[40]);
		GUI.DrawTexture(guiRes.rects[41],guiRes.images[41]);
		GUI.DrawTexture(guiRes.rects[42],guiRes.images[42]);
		GUI.DrawTexture(guiRes.rects[43],guiRes.images[43]);
		GUI.DrawTexture(guiRes.rects[44],guiRes.images[44]);
		GUI.DrawTexture(guiRes.rects[45],guiRes.images[45]);
		GUI.DrawTexture(guiRes.rects[46],guiRes.images[46]);
		if(iShowType == 1)
		{
			// iQuality picks the item name style, so it must be a valid index into
			// str22middleStyles; skills always use style 0.
			GUI.Label(guiRes.rects[116], strName, CommonText.str22middleStyles[iQuality]);
		}
		else 
		{
			GUI.Label(guiRes.rects[116], strName, CommonText.str22middleStyles[0]);
		}
		
        if(GUI.Button(guiRes.rects[131],string.Empty,CommonStyle.closeButtonStyle2))
		{
			// GUIEvent(1) can close the popup and free guiRes, so drawing stops here.
			GUIEvent(1);
			return;
		}

		GUI.DrawTexture(guiRes.rects[138], guiRes.images[138]);
		if(iShowType == 2)
		{
			if(texIcon != null)
			{
				GUI.DrawTexture(guiRes.rects[139],texIcon);
			}
			
			if(strDes != null)
			{
				GUI.Label(guiRes.rects[157],"技能类型：", CommonText.str18leftStyles[1]);
				GUI.Label(guiRes.rects[3],""+strSkillType,CommonText.str18leftStyles[2]);
				GUI.Label(guiRes.rects[133],strDes,CommonText.str18upperleftStyles[1]);
			}
		}
		else
		{
			if(texIcon != null)
			{
				GUI.DrawTexture(guiRes.rects[132],texIcon);
			}
			
			if(strDes != null)
			{
				GUI.Label(guiRes.rects[157],"使用等级：", CommonText.str18leftStyles[1]);
				// The use level is drawn in style 9 when it exceeds the player's level, and in
				// style 2 otherwise.
				if(iUseLevel > PlayerManager.player.iLevel)
				{
					GUI.Label(guiRes.rects[3],""+iUseLevel,CommonText.str18leftStyles[9]);
				}
				else
				{
					GUI.Label(guiRes.rects[3],""+iUseLevel,CommonText.str18leftStyles[2]);
				}
				GUI.Label(guiRes.rects[1],"宝石等级：", CommonText.str18leftStyles[1]);
				GUI.Label(guiRes.rects[5],""+iPropsLevel,CommonText.str18leftStyles[2]);
				GUI.Label(guiRes.rects[133],strDes,CommonText.str18upperleftStyles[1]);
			}
		}
	}
	
	public int CurrentClickButton()
	{
		return 0;
	}
	
	public void DrawHintBox(Rect targetposition,bool showme, HintType type)
	{
		return;
	}
	
	public GuiData GetGUIData()
	{
		return gdata;
	}
	
	public void GUIEvent(int eventType)
	{
		Control.guiManager.currentGUIStatusType = eventType;
		if (!gdata.isFocus || !Control.inputManager.GetState())
		{
			return;
		}
		// The click sound plays only after the focus and input checks pass, and only event 1
		// closes the popup.
		Control.audioManager.PlayUISound("ui/sg_yx_dianji", false);
		if(eventType == 1)
		{
			Control.guiManager.CloseGUI(GUIDef.GUI_ShowDesGUI);
		}
	}
	
	public void SetFoucs(bool ok)
	{
		gdata.isFocus = ok;
	}
	
	public void SetPropsShowContent(Props props)
	{
		// Fills the item fields from props; iShowType is left as it was, so the item layout is
		// used when this follows an item constructor.
		strName = props.strName;
		strDes = props.strDes;
		iUseLevel = props.iLevel;
		iPropsLevel = props.iPropsLevel;
		iQuality = props.iQuality;
	}
}
