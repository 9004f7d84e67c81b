/*
 * Shows a scrollable window listing the other players returned by Control.roleAroundManager, with
 * a portrait, level and name on each row; clicking a row selects it and opens a PlayerMenuGUI for
 * that player. The singleton is set up by Instance, then InitAttribute, which fetches the list and
 * loads portraits. Init must come after InitAttribute because the scroll height is taken from
 * roleList there. Each frame, Action reads the slider offset that DrawRoles uses. Close frees
 * portraits and resources and clears the singleton.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 场景中除主角之外的玩家列表
/// </summary>
public class RoleListGUI : IGUI {
	public const int TYPE_PLAYER = 2;
	
	private SliderControl sliderControl;		// 滚动条控制器
	/// <summary>
	/// Vertical offset from the slider, applied as the y of the inner group in DrawRoles.
	/// </summary>
	private float fSliderY;						// 滚动条位置
	/// <summary>
	/// Row count times row height (rect 66): 5 players with 40-pixel rows give 200. It is computed
	/// only in Init, so it stays 0 if roleList was still null then.
	/// </summary>
	private float fTotalHeight;					// 总高度
	private GuiData guiData = null;
	private GUIResource guiRes = null;
	
	/// <summary>
	/// Index into roleList, or -1 for none; a click sets it just before GUIEvent(2) reads it.
	/// </summary>
	private int iSelectedRole = -1;				// 点击的目标菜单选项
	private string strTitle;					// 标题
	private bool isShowInteractiveMenus = false;// 是否显示交互菜单
	
	/// <summary>
	/// Position handed to PlayerMenuGUI, set in Init to the window width and the top of the list
	/// area.
	/// </summary>
	private int iClickX;
	private int iClickY;
	
	public List<TargetData> roleList = null;
	private static RoleListGUI roleListGUI = null;
	
	private RoleListGUI()
	{
	}
	
	/// <summary>
    /// 返回当前类的唯一实例
    /// </summary>
    /// <returns>
    /// 当前类的唯一实例
    /// </returns>
    public static RoleListGUI Instance()
    {
        if (roleListGUI == null)
        {
            roleListGUI = new RoleListGUI();
        }
        return roleListGUI;
    }
	
	public RoleListGUI InitAttribute(int type)
	{
		strTitle = "其它玩家列表";
		// The list is fetched again on each call; portraits for its entries are loaded right
		// after.
		roleList = Control.roleAroundManager.GetOtherPlayersAround(false);
		InitRoleTex();
		return roleListGUI;
	}
	
	public void Init()
	{
		guiData = new GuiData();
		guiData.isShow = false;
		guiData.id = GUIDef.GUI_RoleListGUI;
		guiData.isSingleUI = true;
		
		guiRes = new GUIResource("RoleListGUI", true, -1, -1);
		guiData.width = guiRes.width;
		guiData.height = guiRes.height;
		
		iSelectedRole = -1;
		
		iClickX = guiData.width;
		iClickY = (int)guiRes.rects[61].y;
		
		if (roleList != null)
		{
			fTotalHeight = roleList.Count * guiRes.rects[66].height;
		}
		
		// The slider works over the list area (rect 61), the same rectangle DrawRoles clips the
		// rows to.
		sliderControl = new SliderControl(guiRes.rects[61], Control.inputManager, guiRes.rects[7].width, 0);
	}
	
	public void Open()
	{
		guiData.isShow = true;
	}
	
	public void Close()
	{
		guiData.isShow = false;
		// Clearing the singleton makes the next Instance build a fresh object. With guiData null,
		// Action and Draw do nothing afterwards.
		roleListGUI = null;
		guiData = null;
		FreeIcon();
		guiRes.Free();
		sliderControl = null;
	}
	
	public void Action()
	{
		if (guiData != null)
		{
			if (guiData.isShow == true)
			{
				fSliderY = sliderControl.SliderUpDown(fTotalHeight, guiRes.rects[66].height, true);
			}
		}
	}
	
	public void Draw()
	{
		if(guiData != null)
		{
			if(guiData.isShow == true)
			{
				GUI.Window(guiData.id, new Rect(guiData.x, guiData.y, guiData.width, guiData.height), Window, "", GUIStyle.none);
				GUI.BringWindowToFront(guiData.id);
			}
		}
	}
	
	/// <summary>
    /// 角色列表窗口
    /// </summary>
    /// <param name="windowId">
    /// 当前窗口Id<see cref="System.Int32"/>
    /// </param>
    void Window(int windowId)
    {
        GUI.DrawTexture(guiRes.rects[1], guiRes.images[1]);
		GUI.DrawTexture(guiRes.rects[32], guiRes.images[32]);
		GUI.DrawTexture(guiRes.rects[8], guiRes.images[8]);
		GUI.DrawTexture(guiRes.rects[10], guiRes.images[10]);
		GUI.DrawTexture(guiRes.rects[12], guiRes.images[12]);
		GUI.DrawTexture(guiRes.rects[36], guiRes.images[36]);
		GUI.DrawTexture(guiRes.rects[14], guiRes.images[14]);
		GUI.DrawTexture(guiRes.rects[4], guiRes.images[4]);
		GUI.DrawTexture(guiRes.rects[15], guiRes.images[15]);

        GUI.Label(guiRes.rects[11], strTitle, CommonText.str22middleStyles[0]);
		
		DrawRoles();
		
		// 关闭按钮
        if(GUI.Button(guiRes.rects[47], "", CommonStyle.closeButtonStyle2))
        {
            GUIEvent(1);
        }
    }
	
	/// <summary>
	/// 绘制角色列表
	/// </summary>
    void DrawRoles()
    {
		if (roleList != null && roleList.Count > 0)
		{
			GUI.BeginGroup(guiRes.rects[61]);
			// The inner group spans the full content height and is shifted by fSliderY, while the
			// outer group clips it to the list area.
			GUI.BeginGroup(new Rect(0, fSliderY, guiRes.rects[61].width, fTotalHeight));
			for (int i = 0; i < roleList.Count; i++)
			{
				// Resource rects are in window coordinates, so subtracting the list top converts
				// them to group coordinates, and i times the row height stacks the rows. With the
				// list top at 100 and 40-pixel rows, row 2 gets -20, so rect 46 at y 120 lands at
				// 100.
				float fOffSetY = -guiRes.rects[61].y + i * guiRes.rects[66].height;
				GUI.DrawTexture(new Rect(guiRes.rects[46].x, guiRes.rects[46].y + fOffSetY, guiRes.rects[46].width, guiRes.rects[46].height), guiRes.images[46]);
				// 头像框
				GUI.DrawTexture(new Rect(guiRes.rects[76].x, guiRes.rects[76].y + fOffSetY, guiRes.rects[76].width, guiRes.rects[76].height), guiRes.images[76]);
				// 头像
				if (roleList[i].texPhoto != null)
				{
					GUI.DrawTexture(new Rect(guiRes.rects[82].x, guiRes.rects[82].y + fOffSetY, guiRes.rects[82].width, guiRes.rects[82].height), roleList[i].texPhoto);
				}
				// 等级
				GUI.Label(new Rect(guiRes.rects[40].x, guiRes.rects[40].y + fOffSetY, guiRes.rects[40].width, guiRes.rects[40].height), "Lv " + roleList[i].iLevel, CommonText.str18leftStyles[0]);
				// 昵称
				GUI.Label(new Rect(guiRes.rects[44].x, guiRes.rects[44].y + fOffSetY, guiRes.rects[44].width, guiRes.rects[44].height), roleList[i].strName, CommonText.str18leftStyles[0]);
				// Select
				if (iSelectedRole == i)
				{
					GUI.Label(new Rect(guiRes.rects[66].x, guiRes.rects[66].y + fOffSetY, guiRes.rects[66].width, guiRes.rects[66].height), "", CommonStyle.rectSelectFrameStyle2);
				}
				
				// 点击
				if (GUI.Button(new Rect(guiRes.rects[66].x, guiRes.rects[66].y + fOffSetY, guiRes.rects[66].width, guiRes.rects[66].height), "", CommonStyle.rectEmptyButtonStyle) && sliderControl.IsClick)
				{
					// A press is accepted only while the slider reports IsClick.
					iSelectedRole = i;
					GUIEvent(2);
				}
			}
			GUI.EndGroup();
			GUI.EndGroup();
			
			// Drawn after both groups close, so the bar uses window coordinates and is not
			// clipped.
			if (sliderControl.IsNeedDrawBar)
			{
				GUI.Label(sliderControl.SliderBarRect(), "", CommonStyle.sliderBarStyle2);
			}
		}
    }
	
	public int CurrentClickButton()
	{
		return -1;
	}

	public void DrawHintBox(Rect targetposition, bool showme, HintType type)
	{
		return;
	}

	public GuiData GetGUIData()
	{
		return guiData;
	}
	
	public void GUIEvent(int eventType)
	{
		Control.guiManager.currentGUIStatusType = eventType;
		SceneManager.isTouchGUIButton = true;
		
		// While no player menu is open, the event is dropped unless this window has focus and the
		// input state is true.
		if (Control.guiManager.FindGUI(GUIDef.GUI_PlayerMenuGUI) == null)
		{
			if (guiData.isFocus == false || Control.inputManager.GetState() == false)
			{
				return;
			}
		}
		Control.audioManager.PlayUISound("ui/sg_yx_dianji", false);
		
		switch(eventType)
        {
			case 1:
            	Control.guiManager.CloseAllGUI();
				break;
			case 2:
			{
				// Relies on iSelectedRole having been set by the click in DrawRoles.
				Control.sceneManager.SetTouchObject(roleList[iSelectedRole]);
				Control.guiManager.OpenGUI(new PlayerMenuGUI(iClickX, iClickY, roleList[iSelectedRole].lRoleId, roleList[iSelectedRole].strName));
				break;
			}
			default:
			{
				break;
			}
		}
	}
	
	public void SetFoucs(bool ok)
	{
		guiData.isFocus = ok;
		sliderControl.SetFoucs(ok);
	}
	
	/// <summary>
    /// 从icon中获取头像数据
    /// </summary>
	private void InitRoleTex()
	{
		if (roleList == null || roleList.Count < 1)
		{
			return;
		}
		foreach (TargetData role in roleList)
		{
			// Only missing portraits are loaded, as 60 by 60 icons, so repeat calls do not load an
			// icon twice.
			if (role.texPhoto == null && role.strPhoto != null)
			{
				role.texPhoto = Resource.GetIcon(role.strPhoto, 60, 60, false, false);
			}
		}
	}
	
	private void FreeIcon()
	{
		if (roleList == null || roleList.Count < 1)
		{
			return;
		}
		foreach (TargetData role in roleList)
		{
			if (role.texPhoto != null)
			{
				// Icons are freed by their photo name, and texPhoto is cleared so a later
				// InitRoleTex loads them again.
				Resource.FreeIcon(role.strPhoto);
				role.texPhoto = null;
			}
		}
	}
}
