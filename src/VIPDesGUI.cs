/*
 * Shows a VIP information window with the player's VIP level and recharge progress, a pageable
 * list of privileges per VIP level in a scrolling area, and a reward box for the shown level. Init
 * loads the level badge textures, the layout and the manager data, then picks the starting level.
 * Action feeds the slider offset that MainWindow uses to shift the privilege rows. Button clicks
 * go through GUIEvent, which changes the shown level, starts a recharge or reward request, or
 * opens a reward popup. Close runs Free, which releases what Init loaded.
 */
using UnityEngine;

public class VIPDesGUI : IGUI
{
	private GUIResource guiRes;
	private GuiData gdata;
	
	/// <summary>
	/// Scrolls the privilege list. Its area is layout rect 27 moved to the window's screen
	/// position, and Action reads its value into fSliderY each frame.
	/// </summary>
	private SliderControl sliderControl;
	private float fSliderY;//滑块Y坐标
	private float fTotalHeight;//滑块区域整体高度
	private string[] aShowContent;//描述信息
	/// <summary>
	/// Copied from the height of layout rect 41. GetShowContent multiplies it by the row count to
	/// get fTotalHeight.
	/// </summary>
	private int iPerRowHight;//每行信息显示高度
	private int iCurShowVipLevel;//当前显示VIP等级
	public Texture2D texLightBox;
	public Texture2D texGrayBox;
	private Texture2D[] texVipLevel;//VIP信息描述图片
	/// <summary>
	/// MainWindow draws the selection frame here. Every handled click clears it, and it is set to
	/// the reward slot only by event 5.
	/// </summary>
	private Rect rectSelect = new Rect();//选中框
	/// <summary>
	/// Badge count used when the VIP descriptions are not loaded. Otherwise Init replaces it with
	/// their length.
	/// </summary>
	private int iVipLevel = 13;
	
	public VIPDesGUI()
	{
	}
	
	#region 实现IGUI接口方法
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
			gdata.id = GUIDef.GUI_VIPDesGUI;

			guiRes = new GUIResource("VIPDesGUI", true, 0, 0);
			
			gdata.width = guiRes.width;
			gdata.height = guiRes.height;
			gdata.x = (Screen.width - gdata.width) / 2;
			gdata.y = (Screen.height - gdata.height) / 2;
			
			iPerRowHight = (int)guiRes.rects[41].height;
			if(VIPManager.aVipDes != null)
			{
				iVipLevel = VIPManager.aVipDes.Length;
			}
			// Loads one badge texture per level index, by suffix: with 13 levels the paths end in
			// 0 through 12. Both iPlayerVIPLevel and iCurShowVipLevel index this array, so they
			// must stay below that count.
			texVipLevel = new Texture2D[iVipLevel];
			for(int i = 0; i < texVipLevel.Length; i ++)
			{
				texVipLevel[i] = Resources.Load("UI3/sys1_vip_vip" + i, typeof(Texture2D)) as Texture2D;
			}
			// Paired with InitVipDes(false) in Free.
			Control.vipManager.InitVipDes(true);
			
			sliderControl = new SliderControl(new Rect(gdata.x + guiRes.rects[27].x,gdata.y + guiRes.rects[27].y,guiRes.rects[27].width,guiRes.rects[27].height),Control.inputManager);
			
			CommonTexture2.LoadSelectFrameSquare(true);
			
			texLightBox = Resources.Load("UI3/sys1_baoxiang_guan", typeof(Texture2D)) as Texture2D;
			texGrayBox = Resources.Load("UI3/sys1_baoxiang_kai", typeof(Texture2D)) as Texture2D;
			
			// Reward and permission data are requested only when the manager flags them as stale.
			// Otherwise the cached arrays are used as they are.
			if(VIPManager.isNeedUpdateVipReward)
			{
				Control.vipManager.InitVipRewardData(true, null);
			}
			if(VIPManager.isNeedUpdateVipPermission)
			{
				Control.vipManager.InitVipPermission(true, null);
			}
			
			// Starts on the player's own level but never below 1, which is also the lowest level
			// the previous-page button reaches.
			iCurShowVipLevel = VIPManager.iPlayerVIPLevel;
			//玩家VIP等级大于0时，初始显示与当前VIP等级限额
			if(iCurShowVipLevel <= 0)
			{
				iCurShowVipLevel = 1;
			}
			// If the descriptions are not loaded yet, aShowContent stays null and the privilege
			// area stays empty until GetShowContent runs through paging or SetCurShowLevel.
			if(VIPManager.aVipDes != null)
			{
				GetShowContent(iCurShowVipLevel);
			}
		}
	
	/// <summary>
	/// Undoes Init by releasing the layout, unloading the badge and box textures, and turning off
	/// the description and select-frame data loaded there. Setting gdata to null makes Action and
	/// Draw do nothing afterwards.
	/// </summary>
	private void Free()
	{
		if(guiRes != null)
		{
			guiRes.Free();
			guiRes = null;
		}
		gdata = null;
		sliderControl = null;
		
		if(texVipLevel != null)
		{
			for(int i = 0;i < texVipLevel.Length;i ++)
			{
				Resources.UnloadAsset(texVipLevel[i]);
			}
		}
		
		Control.vipManager.InitVipDes(false);
		CommonTexture2.LoadSelectFrameSquare(false);
		
		Resources.UnloadAsset(texLightBox);
		Resources.UnloadAsset(texGrayBox);

		Graphics.FreeFlyIconAndString();
	}
	
	public void Action()
	{
		if(gdata != null && gdata.isFocus)
		{
			// The returned offset shifts the inner group in MainWindow, and fTotalHeight bounds
			// how far it can move.
			fSliderY = sliderControl.SliderUpDown(fTotalHeight, 0, false);
		}
	}
	
	public void Draw()
	{
		if (gdata != null && gdata.isShow)
		{
			// GUI.Window places its content relative to gdata.x and gdata.y, so the layout rects
			// used in MainWindow are window-local.
			GUI.Window(gdata.id, new Rect(gdata.x, gdata.y, gdata.width, gdata.height), MainWindow, string.Empty, GUIStyle.none);
			GUI.BringWindowToFront(gdata.id);
		}
	}
	
	private void MainWindow(int windowID)
	{
		GUI.DrawTexture(guiRes.rects[31], guiRes.images[31]);
		GUI.DrawTexture(guiRes.rects[32], guiRes.images[32]);
		GUI.DrawTexture(guiRes.rects[33], guiRes.images[33]);
		GUI.DrawTexture(guiRes.rects[34], guiRes.images[34]);
		GUI.DrawTexture(guiRes.rects[35], guiRes.images[35]);
		GUI.DrawTexture(guiRes.rects[36], guiRes.images[36]);
		GUI.DrawTexture(guiRes.rects[37], guiRes.images[37]);
		GUI.DrawTexture(guiRes.rects[38], guiRes.images[38]);
		GUI.DrawTexture(guiRes.rects[39], guiRes.images[39]);
		if(GUI.Button(guiRes.rects[9], string.Empty, CommonStyle.closeButtonStyle2))
		{
			GUIEvent(0);
			return;
		}
		
		GUI.DrawTexture(guiRes.rects[1], guiRes.images[1]);
		GUI.DrawTexture(guiRes.rects[19], guiRes.images[19]);
		GUI.Label(guiRes.rects[5], "您当前的等级：",CommonText.str18leftStyles[0]);
		GUI.DrawTexture(guiRes.rects[2], texVipLevel[VIPManager.iPlayerVIPLevel]);
		
		GUI.DrawTexture(guiRes.rects[55], guiRes.images[55]);
		// Clips the full bar texture to the recharged fraction. With 300 of 1000 ingots and a 200
		// px bar, the group is 60 px wide, so only the left 60 px show.
		GUI.BeginGroup(new Rect(guiRes.rects[57].x, guiRes.rects[57].y, (float)VIPManager.iRechargedIngot / (float)VIPManager.iUpdateIngot * guiRes.rects[57].width, guiRes.rects[57].height));
		GUI.DrawTexture(new Rect(0, 0, guiRes.rects[57].width,guiRes.rects[57].height),guiRes.images[57]);
		GUI.EndGroup();
		GUI.Label(guiRes.rects[58], VIPManager.iRechargedIngot + "/" + VIPManager.iUpdateIngot, CommonText.str18middleStyles[2]);
		
		// The remaining-amount lines appear only while the two counts differ.
		if(VIPManager.iUpdateIngot != VIPManager.iRechargedIngot)
		{
			GUI.Label(guiRes.rects[3], "再充值",CommonText.str18leftStyles[0]);
			GUI.DrawTexture(guiRes.rects[63], guiRes.images[63]);//金元宝
			GUI.Label(guiRes.rects[4], (VIPManager.iUpdateIngot - VIPManager.iRechargedIngot) + "金元宝",CommonText.str18leftStyles[2]);
			GUI.Label(guiRes.rects[6], "可升级为VIP" + (VIPManager.iPlayerVIPLevel+1), CommonText.str18leftStyles[0]);
		}
		if(GUI.Button(guiRes.rects[95], "　我要充值", CommonStyle.buttonGreenStyle2))
		{
			GUIEvent(1);
		}
		
		GUI.DrawTexture(guiRes.rects[7], guiRes.images[63]);//当前VIP值
		
		GUI.DrawTexture(guiRes.rects[46], guiRes.images[31]);
		GUI.DrawTexture(guiRes.rects[47], guiRes.images[47]);//VIP编号背景
		GUI.DrawTexture(guiRes.rects[49], guiRes.images[49]);//上一页按钮
		GUI.DrawTexture(guiRes.rects[51], guiRes.images[51]);//VIP编号背景
		GUI.DrawTexture(guiRes.rects[52], guiRes.images[52]);//VIP
		GUI.DrawTexture(guiRes.rects[53], guiRes.images[53]);
		GUI.DrawTexture(guiRes.rects[54], guiRes.images[54]);//下一页按钮
		GUI.DrawTexture(guiRes.rects[8], guiRes.images[8]);//VIP内容背景
		GUI.DrawTexture(guiRes.rects[10], guiRes.images[10]);//目前vip

		// Paging stays between 1 and the last description index, so these buttons never reach
		// level 0.
		if(iCurShowVipLevel > 1 && GUI.Button(guiRes.rects[11], string.Empty, CommonStyle.leftPageButtonStyle2))
		{
			GUIEvent(2);
		}
		if(VIPManager.aVipDes != null && iCurShowVipLevel < VIPManager.aVipDes.Length - 1 && GUI.Button(guiRes.rects[12], string.Empty, CommonStyle.rightPageButtonStyle2))
		{
			GUIEvent(3);
		}
		GUI.DrawTexture(guiRes.rects[13], guiRes.images[13]);//VIP背景
		GUI.DrawTexture(guiRes.rects[14], texVipLevel[iCurShowVipLevel]);
		GUI.Label(guiRes.rects[15], "特权：", CommonText.str18leftStyles[6]);
		/*******滑动条**********/
		GUI.BeginGroup(guiRes.rects[27]);//滑动条开始
		GUI.BeginGroup(new Rect(0,fSliderY,guiRes.rects[27].width,fTotalHeight));
		if(aShowContent != null)
		{
			for(int i = 0; i < aShowContent.Length; i++)
			{	
				// Row rects are window-local but are drawn inside the group that starts at rect
				// 27, so that origin is subtracted, and each row moves down one row height.
				// Example: rect 17 at (40, 200), rect 27 at (30, 180) and row height 30 put row 2
				// at (10, 80).
				float fOffsetX = -guiRes.rects[27].x;
				float fOffsetY = -guiRes.rects[27].y + i * guiRes.rects[41].height;
				// Rows use background 25 when the player's level has reached the shown level, and
				// background 16 otherwise.
				if(VIPManager.iPlayerVIPLevel >= iCurShowVipLevel)
				{
					GUI.DrawTexture(new Rect(guiRes.rects[25].x + fOffsetX, guiRes.rects[25].y + fOffsetY, guiRes.rects[25].width, guiRes.rects[25].height), guiRes.images[25]);
				}
				else
				{
					GUI.DrawTexture(new Rect(guiRes.rects[16].x + fOffsetX, guiRes.rects[16].y + fOffsetY , guiRes.rects[16].width, guiRes.rects[16].height), guiRes.images[16]);
				}
				GUI.Label(new Rect(guiRes.rects[17].x + fOffsetX, guiRes.rects[17].y + fOffsetY, guiRes.rects[17].width, guiRes.rects[17].height), aShowContent[i],CommonText.str18leftStyles[0]);
			}
		}
		GUI.EndGroup();
		if(sliderControl != null )
		{
			sliderControl.DrawFlashingArrow(false);
		}
		GUI.EndGroup();//滑动条结束
		
		// The reward box is drawn only when reward data exists for the shown level. iFlag picks
		// the state: 0 shows the gray box and a button that does nothing, 1 lets the reward be
		// claimed, and 2 sends the player to recharge.
		if(iCurShowVipLevel > 0 && VIPManager.aVipLevelRewards != null && VIPManager.aVipLevelRewards[iCurShowVipLevel] != null)
		{
			GUI.DrawTexture(guiRes.rects[18], guiRes.images[18]);//宝箱
			if(VIPManager.aVipLevelRewards[iCurShowVipLevel].iFlag == 0)
			{
				if(texGrayBox != null)
				{	
					GUI.DrawTexture(guiRes.rects[20], texGrayBox);
				}
				GUI.Button(guiRes.rects[30], "已领取", CommonStyle.buttonGrayStyle2);
			}
			else if(VIPManager.aVipLevelRewards[iCurShowVipLevel].iFlag == 1)
			{
				if(texLightBox != null)
				{	
					GUI.DrawTexture(guiRes.rects[20], texLightBox);
				}
				if(GUI.Button(guiRes.rects[30], "领取", CommonStyle.buttonStyle2))
				{
					GUIEvent(4);
					return;
				}
			}
			else if(VIPManager.aVipLevelRewards[iCurShowVipLevel].iFlag == 2)
			{
				if(texLightBox != null)
				{	
					GUI.DrawTexture(guiRes.rects[20], texLightBox);
				}
				if(GUI.Button(guiRes.rects[30], "充值领取", CommonStyle.buttonGreenStyle2))
				{
					GUIEvent(1);
				}
			}
			// An invisible button over the reward slot opens the reward detail popup through event
			// 5.
			if(GUI.Button(guiRes.rects[151], string.Empty, CommonStyle.rectEmptyButtonStyle))
			{
				GUIEvent(5);
				return;
			}
			GUI.DrawTexture(rectSelect,CommonTexture2.SelectFrameSquare);
		}
		GUI.DrawTexture(guiRes.rects[28], guiRes.images[19]);
		
		if(VIPManager.aVipCost != null )
		{
			GUI.Label(guiRes.rects[29], string.Format("温馨提示：累计充值{0}金元宝可升级为VIP{1}", VIPManager.aVipCost[iCurShowVipLevel], iCurShowVipLevel), CommonText.str18leftStyles[2]);
		}
		
		// Draws the strings queued by FlyGetRewardString inside this window.
		Graphics.DrawFlyString();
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
		return gdata;
	}
	
	/// <summary>
	/// Records the event type before the focus and input checks, so even ignored clicks are
	/// recorded. Each handled click plays a sound, clears the selection frame and closes any open
	/// reward popup before acting.
	/// </summary>
	public void GUIEvent(int eventType)
	{
        Control.guiManager.currentGUIStatusType = eventType;
        if(!gdata.isFocus || !Control.inputManager.GetState())
		{
			return;
		}
		Control.audioManager.PlayUISound("ui/sg_yx_dianji", false);
		
		rectSelect = new Rect();
		
		Control.guiManager.CloseGUI(GUIDef.GUI_RewardInfoGUI);
		if(eventType == 0)
		{
			Control.guiManager.CloseGUI(GUIDef.GUI_VIPDesGUI);
		}
        else if (eventType == 1)
        {
            //我要充值
            Control.audioManager.PlayUISound("ui/sg_yx_chenggong", false);
            Control.playerManager.HandleRecharge();
        }
        else if (eventType == 2)
		{
			if(iCurShowVipLevel > 1)
			{
				iCurShowVipLevel -=1;
				GetShowContent(iCurShowVipLevel);
			}
		}
		else if(eventType == 3)
		{
			if(iCurShowVipLevel < VIPManager.aVipDes.Length - 1)
			{
				iCurShowVipLevel +=1;
				GetShowContent(iCurShowVipLevel);
			}
		}
		else if(eventType == 4)
		{
			Control.vipManager.GetVipReward(true, iCurShowVipLevel, null);
		}
		else if(eventType == 5)
		{
			rectSelect = guiRes.rects[151];
			// Adds the window's x to the window-local rect, so the popup's left edge sits at the
			// reward slot's right edge in screen space.
			int iPosX = (int)(gdata.x + guiRes.rects[151].x + guiRes.rects[151].width);
			RewardInfoGUI rewardInfoGUI = new RewardInfoGUI(guiRes.rects[151].width, "奖励");
			rewardInfoGUI.SetShowContent(VIPManager.aVipLevelRewards[iCurShowVipLevel],iPosX);
			Control.guiManager.OpenGUI(rewardInfoGUI);
		}
	}
		
	public void SetFoucs(bool ok)
	{
		gdata.isFocus = ok;
		sliderControl.SetFoucs(ok);
	}
	#endregion
	
 	/// <summary>
 	/// Splits the level's description on '|' into one row per entry and sets the scroll height: 5
 	/// entries at 30 px give fTotalHeight 150. It resets the slider to the top so a new level never
 	/// opens mid-scroll. A missing description leaves the previous rows in place.
 	/// </summary>
 	private void GetShowContent(int iVipLevel)
	{
		if(VIPManager.aVipDes != null && VIPManager.aVipDes[iVipLevel] != null)
		{
			aShowContent = VIPManager.aVipDes[iVipLevel].Split('|');
			if(aShowContent != null && aShowContent.Length > 0)
			{
				fTotalHeight = aShowContent.Length * iPerRowHight;//展示区域高度
			}
			if(sliderControl != null)
			{
				sliderControl.SlideToTop();//切换Vip菜单时，滑动条回到顶部
			}
			fSliderY = 0;
		}
	}
	/// <summary>
	/// 设置当前自动至VIP
	/// </summary>
	/// <param name='iCurLevel'>
	/// VIP等级
	/// </param>
	public void SetCurShowLevel(int iCurLevel)
	{
		iCurShowVipLevel = iCurLevel;
		GetShowContent(iCurLevel);
	}
	
	public void FlyGetRewardString()
	{
		// Queues the reward's tip lines as flying text over an area that starts at the reward slot
		// and is twice its width. MainWindow draws them, and Free releases them.
		if(iCurShowVipLevel > 0 && iCurShowVipLevel < VIPManager.aVipLevelRewards.Length)
		{
			Rect rectPos = new Rect(guiRes.rects[151].x, guiRes.rects[151].y, 2 * guiRes.rects[151].width, guiRes.rects[151].height);
			Graphics.AddStringReadyToFly(VIPManager.aVipLevelRewards[iCurShowVipLevel].TipsForPerLine(), gdata, rectPos, 2);
		}
	}
	
}
