/*
 * Shows the VIP reward grid as a panel embedded in RewardMainGUI, three cells per row in a
 * scrollable area, drawn directly without a window of its own. Slot 0 shows
 * VIPManager.vipDailyReward, and each later slot i shows VIPManager.aVipLevelRewards[i]; the
 * cell's look and button are chosen by the reward's iFlag. Init lays out the cells and asks
 * Control.vipManager to refresh data when VIPManager flags say so. Action scrolls, Draw renders
 * through ShowArea, and clicks reach GUIEvent as numbered events. iSelectLevel carries the clicked
 * slot to GUIEvent and FlyGetRewardString.
 */
using UnityEngine;

/**
 * VIP奖励活动GUI
 * 
 */
public class RewardVIPGUI : IGUI
{
    private GUIResource guiRes;
    private GuiData gdata;
    /// <summary>
    /// Parent panel. It supplies the box and flash textures and the screen offset (its position
    /// plus SonGUIRect) at which this panel is drawn.
    /// </summary>
    private RewardMainGUI mainGUI;
    
    private SliderControl sliderControl;
    private Rect rectSlider;
    private float fSliderY;
    private float fTotalHeight;
    private int iSelectLevel;
    private Rect rectSelect;
    
    private Rect[] rectBG;
	private Rect[] rectIcon;
    private Rect[] rectBtn;
    private Rect[] rectLevelBG;
	private Rect[] rectLevelName;
    /// <summary>
    /// Slot count used when VIPManager.aVipLevelRewards is null; otherwise Init replaces it with
    /// that array's length.
    /// </summary>
    private int iVipLevel = 13;
    private int iPerRow = 3;
	
    public RewardVIPGUI(RewardMainGUI main)
    {
        mainGUI = main;
    }
    public void Init()
    {
    	gdata = new GuiData();
		gdata.isShow = false;
		gdata.id = GUIDef.GUI_RewardVIPGUI;
		guiRes = new GUIResource("RewardVIPGUI", true, 0, 0);
		
		// Position comes from the resource's own origin, not from centering on screen.
		gdata.x = (int)guiRes.ox;
		gdata.y = (int)guiRes.oy;
		gdata.width = guiRes.width;
		gdata.height = guiRes.height;
		
		if(VIPManager.aVipLevelRewards != null)
		{
			iVipLevel = VIPManager.aVipLevelRewards.Length;
		}
		
		rectBG = new Rect[iVipLevel];
		rectIcon = new Rect[iVipLevel];
		rectBtn = new Rect[iVipLevel];
		rectLevelBG = new Rect[iVipLevel];
		rectLevelName = new Rect[iVipLevel];
		
		for(int i = 0; i < iVipLevel; i++)
		{
			// The column is i mod 3 and the row is i div 3, each scaled by the cell size in rect
			// 153 and made relative to the scroll group at rect 2. For example, i = 4 is column 1,
			// row 1.
			float fPosX = i%iPerRow*guiRes.rects[153].width - guiRes.rects[2].x;
        	float fPosY = (i-i%iPerRow)/iPerRow*guiRes.rects[153].height - guiRes.rects[2].y;
        	rectBG[i] = new Rect(guiRes.rects[30].x+fPosX, guiRes.rects[30].y+fPosY, guiRes.rects[30].width, guiRes.rects[30].height);
        	rectIcon[i] = new Rect(guiRes.rects[151].x+fPosX, guiRes.rects[151].y+fPosY, guiRes.rects[151].width, guiRes.rects[151].height);
        	rectBtn[i] = new Rect(guiRes.rects[95].x+fPosX, guiRes.rects[95].y+fPosY, guiRes.rects[95].width, guiRes.rects[95].height);
        	rectLevelBG[i] = new Rect(guiRes.rects[11].x+fPosX, guiRes.rects[11].y+fPosY, guiRes.rects[11].width, guiRes.rects[11].height);
			rectLevelName[i] = new Rect(guiRes.rects[18].x+fPosX, guiRes.rects[18].y+fPosY, guiRes.rects[18].width, guiRes.rects[18].height);
		}
		
		// With 13 slots this gives Ceil(13/3) = 5 rows of cell height.
		fTotalHeight = (int)Mathf.Ceil((float)iVipLevel/iPerRow) * guiRes.rects[153].height;
		// The scroll area is in screen space: the parent's position plus SonGUIRect plus rect 2,
		// because the slider reads input in screen coordinates.
		rectSlider = new Rect( mainGUI.GetGUIData().x + mainGUI.SonGUIRect.x + guiRes.rects[2].x, mainGUI.GetGUIData().y + mainGUI.SonGUIRect.y + guiRes.rects[2].y, guiRes.rects[2].width, guiRes.rects[2].height);
		sliderControl = new SliderControl(rectSlider, Control.inputManager);
		
		// Refreshes are requested only when the VIPManager flags are set.
		if(VIPManager.isNeedUpdateVipReward)
		{
			Control.vipManager.InitVipRewardData(true, null);
		}
		
		if(VIPManager.isNeedUpdateVipPermission)
		{
			Control.vipManager.InitVipPermission(true, null);
		}
    }
    /// <summary>
    /// Releases only this panel's resources; the textures read from mainGUI are not touched here.
    /// </summary>
    private void Free()
    {
    	if (guiRes != null) {
			guiRes.Free();
			guiRes = null;
		}
		gdata = null;
		sliderControl = null;
    }
    public void Open()
	{
		gdata.isShow = true;
	}
    public void Close()
	{
		Free();
	}
    public void Action()
	{
		if (gdata != null && gdata.isShow) {
			if (gdata.isFocus) {
			    // The cell height is passed along with the content height. The result shifts the
			    // content group in ShowArea.
			    fSliderY = sliderControl.SliderUpDown(fTotalHeight, guiRes.rects[153].height, true); 
			}
		}
	}
    
	public void Draw()
	{
		if (gdata != null && gdata.isShow) {
			ShowArea();
		}
	}
	// detail information area
	private void ShowArea()
	{
		GUI.DrawTexture(guiRes.rects[46],guiRes.images[46]);
		GUI.DrawTexture(guiRes.rects[47],guiRes.images[47]);
		GUI.DrawTexture(guiRes.rects[49],guiRes.images[49]);
		GUI.DrawTexture(guiRes.rects[51],guiRes.images[51]);
		GUI.DrawTexture(guiRes.rects[52],guiRes.images[52]);
		GUI.DrawTexture(guiRes.rects[53],guiRes.images[53]);
		GUI.DrawTexture(guiRes.rects[54],guiRes.images[54]);
		GUI.DrawTexture(guiRes.rects[8],guiRes.images[8]);
		GUI.DrawTexture(guiRes.rects[10],guiRes.images[10]);
		GUI.DrawTexture(guiRes.rects[1],guiRes.images[1]);
		GUI.DrawTexture(guiRes.rects[22],guiRes.images[22]);
		
		//滑动组件
		GUI.BeginGroup(guiRes.rects[2]);
		{
			GUI.BeginGroup(new Rect(0, fSliderY, guiRes.rects[2].width, fTotalHeight));
			{
				Rect rect = new Rect(0, -fSliderY, guiRes.rects[2].width, guiRes.rects[2].height);
				
				for(int i = 0; i < iVipLevel; i++)
				{
					// VIP每日礼包
					if(i == 0)
					{
						GUI.DrawTexture(rectLevelBG[i],guiRes.images[11]);
						GUI.Label(rectLevelName[i], "VIP每日礼包", CommonText.str18leftStyles[0]);
	    				if(VIPManager.vipDailyReward != null)
						{
							GUI.DrawTexture(rectBG[i], guiRes.images[30]);
							// iFlag 1 draws the closed box with a flash and an active button that
							// sends event 0. iFlag 0 draws the open box and a gray button.
							if(VIPManager.vipDailyReward.iFlag == 1)
							{
								if (mainGUI.texLightBox != null) 
								{
									GUI.DrawTexture(rectIcon[i], mainGUI.texLightBox);
								}
								
								Graphics.DrawFlashTexture(rect, new Rect(rectIcon[i].x, rectIcon[i].y+fSliderY, rectIcon[i].width, rectIcon[i].height), mainGUI.texFlashing);
								if (GUI.Button(rectBtn[i], "领取", CommonStyle.buttonStyle2)) 
								{
									if (sliderControl.IsClick)
									{
										iSelectLevel = i;
										GUIEvent(0);
									}
								}
							}
							else if(VIPManager.vipDailyReward.iFlag == 0)
							{
								if (mainGUI.texGrayBox != null)
								{
									GUI.DrawTexture(rectIcon[i], mainGUI.texGrayBox);
								}
								GUI.Button(rectBtn[i], "已领取", CommonStyle.buttonGrayStyle2);
							}
							
							if (GUI.Button(rectIcon[i], string.Empty, CommonStyle.rectEmptyButtonStyle)) 
							{
								iSelectLevel = i;
								GUIEvent(1);
							}
						}
						else
						{
							// With no daily reward loaded, the slot shows placeholder text and an
							// inactive gray button.
							GUI.DrawTexture(rectBG[i], guiRes.images[30]);
							GUI.Label(rectIcon[i], "暂无奖励", CommonText.str18middleStyles[1]);
							GUI.Button(rectBtn[i], "暂无奖励", CommonStyle.buttonGrayStyle2);
						}
					}
					else
					{
						GUI.DrawTexture(rectLevelBG[i],guiRes.images[11]);
						// Level slots are labeled with their index, so slot 5 is labeled as level
						// 5.
						GUI.Label(rectLevelName[i], string.Format("VIP{0}级礼包",i), CommonText.str18leftStyles[0]);
	    				// When the level array is null, only the header and label are drawn for
	    				// these slots.
	    				if(VIPManager.aVipLevelRewards != null)
		    			{
		    				GUI.DrawTexture(rectBG[i], guiRes.images[30]);
		    				if(VIPManager.aVipLevelRewards[i] != null)
							{
								// Flag 1 gives a claim button for event 2, flag 2 gives a green
								// button for event 4, and flag 0 gives the open box with a gray
								// button. Any other value draws only the background and the icon
								// button.
								if(VIPManager.aVipLevelRewards[i].iFlag == 1)
								{
									if (mainGUI.texLightBox != null) 
									{
										GUI.DrawTexture(rectIcon[i], mainGUI.texLightBox);
									}
									
									Graphics.DrawFlashTexture(rect, new Rect(rectIcon[i].x, rectIcon[i].y+fSliderY, rectIcon[i].width, rectIcon[i].height), mainGUI.texFlashing);
									if (GUI.Button(rectBtn[i], "领取", CommonStyle.buttonStyle2)) 
									{
										if (sliderControl.IsClick)
										{
											iSelectLevel = i;
											GUIEvent(2);
										}
									}
								}
								else if(VIPManager.aVipLevelRewards[i].iFlag == 2)
								{
									if (mainGUI.texLightBox != null) 
									{
										GUI.DrawTexture(rectIcon[i], mainGUI.texLightBox);
									}
									
									if (GUI.Button(rectBtn[i], "充值领取", CommonStyle.buttonGreenStyle2)) 
									{
										if (sliderControl.IsClick)
										{
											GUIEvent(4);
										}
									}
								}
								else if(VIPManager.aVipLevelRewards[i].iFlag == 0)
								{
									if (mainGUI.texGrayBox != null)
									{
										GUI.DrawTexture(rectIcon[i], mainGUI.texGrayBox);
									}
									GUI.Button(rectBtn[i], "已领取", CommonStyle.buttonGrayStyle2);
								}
								
								// Clicking the icon opens the level's detail popup through event
								// 3.
								if (GUI.Button(rectIcon[i], string.Empty, CommonStyle.rectEmptyButtonStyle)) 
								{
									if (sliderControl.IsClick)
									{
										iSelectLevel = i;
										GUIEvent(3);
									}
								}
							}
		    				else
		    				{
		    					GUI.DrawTexture(rectBG[i], guiRes.images[30]);
		    					GUI.Label(rectIcon[i], "暂无奖励", CommonText.str18middleStyles[1]);
		    					GUI.Button(rectBtn[i], "暂无奖励", CommonStyle.buttonGrayStyle2);
		    				}
		    			}
					}
				}
				
				// Drawn after the cells so the highlight covers the selected slot.
				GUI.DrawTexture(rectSelect, CommonTexture2.SelectFrameSquare);
				Graphics.DrawFlyString();
			}
			GUI.EndGroup();
			
			if (sliderControl != null) {
				// Drawn after the scrolled group ends, so the arrow is not shifted by the scroll
				// offset.
				sliderControl.DrawFlashingArrow(false); 
			}
		}
		GUI.EndGroup();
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
	public void GUIEvent(int eventType)
	{
		// Recorded before the focus and input check, so the status changes even when the event is
		// ignored.
		Control.guiManager.currentGUIStatusType = eventType;
		if(!gdata.isFocus || !Control.inputManager.GetState()) {
			return;
		}
		
		Control.audioManager.PlayUISound("ui/sg_yx_dianji", false);
        Control.guiManager.CloseGUI(GUIDef.GUI_RewardInfoGUI);
		if (eventType == 0) {
			// Level 0 passed to GetVipReward claims the daily gift; event 2 passes the slot index
			// instead for level gifts.
			Control.vipManager.GetVipReward(true, 0, null);
		}
		else if (eventType == 1) {
			// Screen x just right of the selected cell: the parent position, SonGUIRect, the
			// scroll area and the cell's right edge added together.
			int x = (int)(mainGUI.GetGUIData().x + mainGUI.SonGUIRect.x + guiRes.rects[2].x + rectBG[iSelectLevel].x + rectBG[iSelectLevel].width);
			rectSelect = rectBG[iSelectLevel];
			RewardInfoGUI rewardInfoGUI = new RewardInfoGUI(rectBG[iSelectLevel].width, "VIP每日礼包");
			rewardInfoGUI.SetShowContent(VIPManager.vipDailyReward, x);
			Control.guiManager.OpenGUI(rewardInfoGUI);
		}
		else if (eventType == 2) {
			Control.vipManager.GetVipReward(true, iSelectLevel, null);
		}
		else if(eventType == 3){
			int x = (int)(mainGUI.GetGUIData().x + mainGUI.SonGUIRect.x + guiRes.rects[2].x + rectBG[iSelectLevel].x + rectBG[iSelectLevel].width);
			rectSelect = rectBG[iSelectLevel];
			RewardInfoGUI rewardInfoGUI = new RewardInfoGUI(rectBG[iSelectLevel].width, "VIP"+iSelectLevel+"级礼包");
			rewardInfoGUI.SetShowContent(VIPManager.aVipLevelRewards[iSelectLevel], x);
			Control.guiManager.OpenGUI(rewardInfoGUI);
		}
		else if(eventType == 4)
		{
            // Event 4 does not use iSelectLevel.
            Control.playerManager.HandleRecharge();
		}
	}
	
	public void SetFoucs(bool ok)
	{
		gdata.isFocus = ok;
		sliderControl.SetFoucs(ok);
	}
	public void FlyGetRewardString()
	{
		Rect tipPosition = new Rect(rectBG[iSelectLevel].x, rectBG[iSelectLevel].y, 2*rectBG[iSelectLevel].width, rectBG[iSelectLevel].height/2);
		// Slot 0's tips come from the daily reward; every other slot's tips come from its level
		// entry.
		if(iSelectLevel == 0)
		{
			Graphics.AddStringReadyToFly(VIPManager.vipDailyReward.TipsForPerLine(), gdata, tipPosition, 2f, 0, null);
		}
		else
			Graphics.AddStringReadyToFly(VIPManager.aVipLevelRewards[iSelectLevel].TipsForPerLine(), gdata, tipPosition, 2f, 0, null);
	}
	/// <summary>
	/// Returns true when the daily gift or any level entry has iFlag 1; entries with flag 2 do not
	/// count. The level scan covers every index, including 0.
	/// </summary>
	public bool IsHaveRewardToGet()
	{
		if(VIPManager.vipDailyReward != null && VIPManager.vipDailyReward.iFlag == 1)
		{
			return true;
		}
		if(VIPManager.aVipLevelRewards != null)
		{
			for(int i = 0; i< VIPManager.aVipLevelRewards.Length; i++)
			{
				if(VIPManager.aVipLevelRewards[i] != null && VIPManager.aVipLevelRewards[i].iFlag == 1)
				{
					return true;
				}
			}
		}
		
		return false;
	}
}
