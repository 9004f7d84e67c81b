/*
 * Lists the daily rewards held by the challenge, officer and guild managers as a scrollable
 * three-column grid inside a parent RewardMainGUI. Each cell has a title, an icon and a claim
 * button. Init collects whichever rewards exist, tags each with a title and type, and precomputes
 * every cell's rects and the total scroll height. Action supplies the slider offset that ShowArea
 * applies to the inner group. A claim click calls the matching manager through GetReward, and an
 * icon click opens a RewardInfoGUI beside the cell through ViewReward. The selected index is kept
 * so FlyGetRewardString and the selection frame can point at that cell.
 */
using System;
using System.Collections.Generic;

using UnityEngine;

public class RewardDailyGUI : IGUI 
{
	private GUIResource guiRes = null;
	private GuiData gdata = null;
	/// <summary>
	/// Supplies the parent's screen position, the child rect offset, and the box and flash textures
	/// drawn in each cell.
	/// </summary>
	private RewardMainGUI mainGUI = null;

	private int iRewardCount = 0;
	private List<Reward> lRewards = null;
	private Reward selectReward = null;
    private int iSelectIndex = 0;
	private Rect rectSelect = default(Rect);

	private Rect[] rectBG = null;
	private Rect[] rectIcon = null;
	private Rect[] rectBtn = null;
	private Rect[] rectTitleBG = null;
	private Rect[] rectTitleName = null;
	private const int iPerRow = 3;//每一行显示3个
	private SliderControl sliderControl = null;
	private Rect rectSlider = default( Rect );
	/// <summary>
	/// Vertical scroll offset from the slider, written in Action and read while drawing.
	/// </summary>
	private float fSliderY;
	private float fTotalHeight;

    public RewardDailyGUI( RewardMainGUI main )
	{
		mainGUI = main;
	}

	public void Init()
	{
		gdata = new GuiData();
		gdata.isShow = false;

		gdata.id = GUIDef.GUI_RewardDailyGUI;

		guiRes = new GUIResource( "RewardDailyGUI", true, 0, 0 );

		gdata.x = ( int )guiRes.ox;
		gdata.y = ( int )guiRes.oy;
		gdata.width = guiRes.width;
		gdata.height = guiRes.height;

		lRewards = new List<Reward>();

		if ( ChallengeManager.ChallengeRewards != null )
		{
			// Init writes the title and type onto the shared manager objects themselves; GetReward
			// later dispatches on that type.
			ChallengeManager.ChallengeRewards.strRewardTitle = "挑战奖励";
            ChallengeManager.ChallengeRewards.enumDailyRewardType = Reward.EnumDailyRewardType.Challenge;
			lRewards.Add( ChallengeManager.ChallengeRewards );
		}

		if ( OfficerManager.officerReward != null )
		{
			OfficerManager.officerReward.strRewardTitle = "官职奖励";
			OfficerManager.officerReward.enumDailyRewardType = Reward.EnumDailyRewardType.Officer;
			lRewards.Add( OfficerManager.officerReward );
		}

		if ( GuildManager.GuildSalary != null )
		{
			GuildManager.GuildSalary.strRewardTitle = "军团俸禄";
			GuildManager.GuildSalary.enumDailyRewardType = Reward.EnumDailyRewardType.JunTuan;
			lRewards.Add( GuildManager.GuildSalary );
		}

		iRewardCount = lRewards.Count;
		rectBG = new Rect[iRewardCount];
		rectIcon = new Rect[iRewardCount];
		rectBtn = new Rect[iRewardCount];
		rectTitleBG = new Rect[iRewardCount];
		rectTitleName = new Rect[iRewardCount];
		for ( int i = 0 ; i < iRewardCount ; i++ )
		{
			// Cell origins are made relative to rects[1] because the cells are drawn inside a
			// group that starts there. Example: i = 4 is column 1, row 1, so each offset is one
			// cell size from rects[153] minus the group origin.
			float fOffsetX =  ( i % iPerRow ) * guiRes.rects[153].width - guiRes.rects[1].x;
			float fOffsetY =  ( ( i - ( i % iPerRow ) ) / iPerRow ) * guiRes.rects[153].height - guiRes.rects[1].y;

			rectBG[i] = new Rect( guiRes.rects[30].x + fOffsetX, guiRes.rects[30].y + fOffsetY, guiRes.rects[30].width, guiRes.rects[30].height );
			rectIcon[i] = new Rect( guiRes.rects[151].x + fOffsetX, guiRes.rects[151].y + fOffsetY, guiRes.rects[151].width, guiRes.rects[151].height );
			rectBtn[i] = new Rect( guiRes.rects[95].x + fOffsetX, guiRes.rects[95].y + fOffsetY, guiRes.rects[95].width, guiRes.rects[95].height );
			rectTitleBG[i] = new Rect( guiRes.rects[11].x + fOffsetX, guiRes.rects[11].y + fOffsetY, guiRes.rects[11].width, guiRes.rects[11].height );
			rectTitleName[i] = new Rect( guiRes.rects[18].x + fOffsetX, guiRes.rects[18].y + fOffsetY, guiRes.rects[18].width, guiRes.rects[18].height );
		}
		// Rows rounded up times cell height: 3 rewards give one row, 4 give two.
		fTotalHeight = Mathf.Ceil( ( float )iRewardCount / ( float )iPerRow ) * ( float )guiRes.rects[153].height;
		// The slider's hit area is in screen coordinates, so the parent window position and child
		// offset are added to the list-area rect.
		rectSlider = new Rect( mainGUI.GetGUIData().x + mainGUI.SonGUIRect.x + guiRes.rects[1].x, mainGUI.GetGUIData().y + mainGUI.SonGUIRect.y + guiRes.rects[1].y, guiRes.rects[1].width, guiRes.rects[1].height );
		sliderControl = new SliderControl( rectSlider, Control.inputManager );
	}

	private void Free()
	{
		if ( guiRes != null )
		{
			guiRes.Free();
			guiRes = null;
		}

		gdata = null;

		lRewards = null;
		selectReward = null;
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
		if ( gdata != null && gdata.isShow && gdata.isFocus )
		{
			fSliderY = sliderControl.SliderUpDown( fTotalHeight, 0f, false );
		}
	}

	public void Draw()
	{

		if ( gdata != null && gdata.isShow )
		{
			ShowArea();
		}
	}

	private void ShowArea()
	{
		GUI.DrawTexture( guiRes.rects[46], guiRes.images[46] );
		GUI.DrawTexture( guiRes.rects[47], guiRes.images[47] );
		GUI.DrawTexture( guiRes.rects[49], guiRes.images[49] );
		GUI.DrawTexture( guiRes.rects[51], guiRes.images[51] );
		GUI.DrawTexture( guiRes.rects[52], guiRes.images[52] );
		GUI.DrawTexture( guiRes.rects[53], guiRes.images[53] );
		GUI.DrawTexture( guiRes.rects[54], guiRes.images[54] );
		GUI.DrawTexture( guiRes.rects[55], guiRes.images[55] );
		GUI.DrawTexture( guiRes.rects[57], guiRes.images[57] );

		GUI.BeginGroup( guiRes.rects[1] );
		// The inner group is shifted by the scroll offset. The rect below starts at -fSliderY
		// inside it, so it covers the visible list area in the outer group's coordinates.
		GUI.BeginGroup( new Rect( 0f, fSliderY, guiRes.rects[1].width, fTotalHeight ) );
		Rect rect = new Rect( 0f, -fSliderY, guiRes.rects[1].width, guiRes.rects[1].height );
		for ( int i = 0 ; i < iRewardCount ; i++ )
		{
			if ( lRewards[i] != null )
			{
				GUI.DrawTexture( rectTitleBG[i], guiRes.images[11] );
				GUI.Label( rectTitleName[i], lRewards[i].strRewardTitle, CommonText.str18leftStyles[0] );
				GUI.DrawTexture( rectBG[i], guiRes.images[30] );
				// iFlag 1 means claimable (flashing box and live button), 0 already claimed, and 2
				// not claimable. Other values draw only the title, background and icon button.
				if ( lRewards[i].iFlag == 1 )
				{
					if ( mainGUI.texLightBox != null )
					{
						GUI.DrawTexture( rectIcon[i], mainGUI.texLightBox );
						Graphics.DrawFlashTexture( rect, new Rect( rectIcon[i].x, rectIcon[i].y + fSliderY, rectIcon[i].width, rectIcon[i].height ), mainGUI.texFlashing );
                    }
					// A click acts only when sliderControl.IsClick also holds. The selected index
					// and reward are stored first because GetReward, ViewReward and
					// FlyGetRewardString read them.
					if ( GUI.Button( rectBtn[i], "领取" , CommonStyle.buttonStyle2 ) && sliderControl.IsClick )
					{
						iSelectIndex = i;
						selectReward = lRewards[i];
						GUIEvent( 0 );
					}
				}
				else if ( lRewards[i].iFlag == 0 )
				{
					if ( mainGUI.texGrayBox != null )
					{
						GUI.DrawTexture( rectIcon[i], mainGUI.texGrayBox );
					}
					GUI.Button( rectBtn[i], "已领取", CommonStyle.buttonGrayStyle2 );
				}
				else if ( lRewards[i].iFlag == 2 )
				{
					if ( mainGUI.texGrayBox != null )
					{
						GUI.DrawTexture( rectIcon[i], mainGUI.texLightBox );
					}
					GUI.Button( rectBtn[i], "不可领取", CommonStyle.buttonGrayStyle2 );
				}

				if ( GUI.Button( rectIcon[i], string.Empty, CommonStyle.rectEmptyButtonStyle ) && sliderControl.IsClick )
				{
					iSelectIndex = i;
					selectReward = lRewards[i];
					GUIEvent( 1 );
                } 
			}
			else
			{
				GUI.DrawTexture( rectBG[i], guiRes.images[30] );
				GUI.Label( rectIcon[i], "暂无奖励", CommonText.str18middleStyles[1] );
				GUI.Button( rectBtn[i], "暂无奖励", CommonStyle.buttonGrayStyle2 );
			}
		}

		// rectSelect is zero-sized until ViewReward sets it; after that it frames the last
		// inspected cell inside the scrolled group.
		GUI.DrawTexture( rectSelect, CommonTexture2.SelectFrameSquare );
		Graphics.DrawFlyString();
		GUI.EndGroup();
		// The arrow is drawn only when the rewards fill more than one row.
		if ( sliderControl != null && iRewardCount > iPerRow )
		{
			sliderControl.DrawFlashingArrow( false );
        }
		GUI.EndGroup();
	}

    public int CurrentClickButton()
    {
	    return 0;
    }

    public void DrawHintBox(UnityEngine.Rect targetposition, bool showme, HintType type)
    {
    }

	public GuiData GetGUIData()
	{
		return gdata;
	}

	public void GUIEvent( int eventType )
	{
		Control.guiManager.currentGUIStatusType = eventType;

		if( !gdata.isFocus || !Control.inputManager.GetState() )
			return;

		Control.audioManager.PlayUISound( "ui/sg_yx_dianji", false );

		Control.guiManager.CloseGUI( GUIDef.GUI_RewardInfoGUI );

		if ( eventType == 0 )
		{
			GetReward();
		}
		else if ( eventType == 1 )
		{
			Control.audioManager.PlayUISound( "ui/sg_yx_dianji", false );
			ViewReward();
		}
	}

	public void SetFoucs( bool ok )
	{
		gdata.isFocus = ok;
		// Focus is forwarded so the slider follows this GUI's focus.
		sliderControl.SetFoucs( ok );
	}

	public void FlyGetRewardString()
	{
		if ( selectReward != null )
		{
			// The text is placed at the selected cell, at twice its width and half its height.
			Rect rectPos = new Rect( rectBG[iSelectIndex].x, rectBG[iSelectIndex].y, 2 * rectBG[iSelectIndex].width, rectBG[iSelectIndex].height / 2 );
			Graphics.AddStringReadyToFly( selectReward.TipsForPerLine(), gdata, rectPos, 2f, 0, null );
		}
	}

	private void GetReward()
	{
		if ( selectReward == null )
		{
			return;
		}
		switch ( selectReward.enumDailyRewardType )
		{
			case Reward.EnumDailyRewardType.Challenge:
				ChallengeManager.GetChallengeAwards( true ,null);
				break;
			case Reward.EnumDailyRewardType.Officer:
				Control.officerManager.GetOfficerReward( true ,null);
				break;
			case Reward.EnumDailyRewardType.JunTuan:
				GuildManager.PickGuildSalary( true ,null);
				break;
		}
	}

	private void ViewReward()
	{
		if ( selectReward == null )
		{
			return;
		}
		// Screen x of the selected cell's right edge: parent position plus child offset plus
		// list-area origin plus the cell's x and width. RewardInfoGUI opens there and moves to the
		// left of the cell if it would overflow.
		int iGDataX =  ( int )( mainGUI.GetGUIData().x + mainGUI.SonGUIRect.x + guiRes.rects[1].x + rectBG[iSelectIndex].x + rectBG[iSelectIndex].width );
		rectSelect = rectBG[iSelectIndex];

		RewardInfoGUI gui = new RewardInfoGUI( rectBG[iSelectIndex].width, selectReward.strRewardTitle );
		// RewardInfoGUI.Init reads the x stored here, so this call comes before the popup is
		// opened.
		gui.SetShowContent( selectReward, iGDataX );
		Control.guiManager.OpenGUI( gui );
	}

	public bool IsHaveRewardToGet()
	{
		if ( lRewards != null )
		{
			for ( int i = 0 ; i < lRewards.Count ; i++ )
			{
				if ( lRewards[i] != null && lRewards[i].iFlag == 1 )
				{
					return true;
				}
            }
        }
		return false;
    }

}
