/*
 * Shows the altar-overview sub-panel of the fete window. It draws the altar level as two digit
 * images, incense and daily submission counts, the player's devotion, a level progress bar and a
 * countdown, with buttons to submit incense, refresh, and show a rules panel. FeteSubmitGUI
 * constructs it, calls Init then Open, and afterwards drives Action and Draw inside the group at
 * its SonGUIRect. Action turns the fete manager's remaining seconds into the hour, minute and
 * second fields that Draw formats, and hides the rules panel on a click outside tempRect. Close
 * frees the layout resource and unloads the ten digit textures.
 */
using System;
using UnityEngine;

//声望祭祀界面
public class FeteSubmitDetailGUI : IGUI
{
	private GuiData gdata = null;
	private GUIResource guiRes = null;
	/// <summary>
	/// Digit images indexed by digit value 0 to 9, loaded in Init; Draw picks two of them from the
	/// altar level.
	/// </summary>
	private Texture2D[] numberTextures = null;
	private FeteSubmitGUI fsGUI = null;

	/// <summary>
	/// Nothing in this class assigns it, so CurrentClickButton returns -1.
	/// </summary>
	private int currentclientbtnIndex = -1;    //当前被点击的按钮
	/// <summary>
	/// Only 0 lets the submit button work (when the player has the item); any other value draws it
	/// greyed out.
	/// </summary>
	private int callUnit;
	/// <summary>
	/// hour, min and sec are written only by Action and read only by Draw; they keep their last
	/// values while the fete timer is null.
	/// </summary>
	private int hour = 0;
	private int min = 0;
	private int sec = 0;
	/// <summary>
	/// True while the rules panel is shown: set by the "?" event, cleared by Action on a click
	/// outside tempRect, and while set, clicks on the submit button are ignored.
	/// </summary>
	private bool isShowDes = false;

	/// <summary>
	/// Offset of the sub-panel from the parent window's origin plus the parent's sub-area offset,
	/// because drawing here is relative to the parent's group.
	/// </summary>
	int TEMP_X = 0;
	int TEMP_Y = 0;
	/// <summary>
	/// Layout rect 18 shifted by that offset so it can be compared with the input manager's
	/// position; it is computed once in Init, so it reflects the parent's position at that time.
	/// </summary>
	Rect tempRect;

	public FeteSubmitDetailGUI( FeteSubmitGUI fsGUI, int callUnit )
	{
		this.fsGUI = fsGUI;
		this.callUnit = callUnit;
	}

	public void Open()
	{
		gdata.isShow = true;
	}

	/// <summary>
	/// Must run after the parent's Init, since it reads the parent's GuiData and SonGUIRect; the
	/// parent meets this by creating the sub-panel from its own Init or later.
	/// </summary>
	public void Init()
	{
		gdata = new GuiData();
		gdata.id = GUIDef.GUI_FeteSubmitDetailGUI;
		guiRes = new GUIResource( "FeteSubmitDetailGUI", true, 0, 0 );

		gdata.x = (int)guiRes.ox;
		gdata.y = (int)guiRes.oy;
		gdata.width = guiRes.width;
		gdata.height = guiRes.height;

		numberTextures = new Texture2D[10];
		for ( int i = 0; i < 10; i++ )
			numberTextures[i] = (Texture2D)Resources.Load( "UI3/number/sys1_num_00" + i, typeof( Texture2D ) );

		TEMP_X = fsGUI.GetGUIData().x + (int)fsGUI.SonGUIRect.x;
		TEMP_Y = fsGUI.GetGUIData().y + (int)fsGUI.SonGUIRect.y;
		tempRect = new Rect( guiRes.rects[18].x + TEMP_X, guiRes.rects[18].y + TEMP_Y, guiRes.rects[18].width, guiRes.rects[18].height );
	}

	public void Close()
	{
		gdata = null;

		if ( guiRes != null )
		{
			guiRes.Free();
			guiRes = null;
		}

		for ( int i = 0; i < numberTextures.Length; i++ )
		{
			Resources.UnloadAsset( numberTextures[i] );
			numberTextures[i] = null;
		}
	}

	public void Action()
	{
		// Example: 3725 surplus seconds gives hour 1, min 3725/60 = 62 then 62 % 60 = 2, and sec
		// 5, shown as 01:02:05.
		if ( Control.feteManager.faTimer != null )
		{
			hour = Control.feteManager.faTimer.GetSurplusTime() / 3600;
			min = Control.feteManager.faTimer.GetSurplusTime() / 60 % 60;
			sec = Control.feteManager.faTimer.GetSurplusTime() % 60;
		}

		// Only a left-button press in a frame where the panel has focus can hide the rules panel.
		if ( gdata != null && gdata.isFocus && Control.inputManager.GetMouseButtonDown( 0 ) )
		{
			Vector2 temp = Control.inputManager.GetPosition();
			if ( !tempRect.Contains( temp ) )
				isShowDes = false;
		}

	}

	public void Draw()
	{
		if ( gdata != null && gdata.isShow )
			Window();
	}

	private void Window()
	{
		GUI.DrawTexture( guiRes.rects[46], guiRes.images[46] );
		GUI.DrawTexture( guiRes.rects[25], guiRes.images[25] );
		GUI.DrawTexture( guiRes.rects[47], guiRes.images[47] );
		GUI.DrawTexture( guiRes.rects[49], guiRes.images[49] );
		GUI.DrawTexture( guiRes.rects[12], guiRes.images[12] );
		GUI.DrawTexture( guiRes.rects[52], guiRes.images[52] );
		GUI.DrawTexture( guiRes.rects[53], guiRes.images[53] );
		GUI.DrawTexture( guiRes.rects[54], guiRes.images[54] );
		GUI.DrawTexture( guiRes.rects[55], guiRes.images[55] );
		GUI.DrawTexture( guiRes.rects[57], guiRes.images[57] );
		
		GUI.Label( guiRes.rects[8], "当前等级：", CommonText.str18rightStyles[14] );
		GUI.Label( guiRes.rects[16], "级", CommonText.str22middleStyles[2] );

		GUI.Label( guiRes.rects[13], "圣香数：", CommonText.str18rightStyles[14] );
		GUI.DrawTexture( guiRes.rects[22], guiRes.images[22] );
		GUI.Label( guiRes.rects[14], FeteManager.dangqian_shengxiang.ToString() + "<color=lime>/" + FeteManager.shengji_shengxiang + "</color>", CommonText.str18rightStyles[2] );

		GUI.Label( guiRes.rects[15], "今日祭祀次数：", CommonText.str18rightStyles[14] );
		GUI.DrawTexture( guiRes.rects[23], guiRes.images[22] );
		// Shows used count over total: total 5 with 2 remaining gives "3/5".
		GUI.Label( guiRes.rects[17], ( FeteManager.jie_zong_cishu - FeteManager.jie_shengyu_cishu ).ToString() + "<color=lime>/" + FeteManager.jie_zong_cishu + "</color>", CommonText.str18rightStyles[2] );

		GUI.Label( guiRes.rects[19], "我的虔诚度：", CommonText.str18rightStyles[14] );
		GUI.DrawTexture( guiRes.rects[24], guiRes.images[22] );
		GUI.Label( guiRes.rects[20], PlayerManager.player.iQianCheng.ToString(), CommonText.str18rightStyles[2] );

		GUI.DrawTexture( guiRes.rects[26], guiRes.images[26] );
		// The group clips the full-width bar texture to the fraction level / total of rect 27's
		// width; the float cast keeps 3 / 10 at 0.3 instead of 0, giving 30% width.
		if ( FeteManager.zongdengji != 0 ) //分母不能等于0
		{
			GUI.BeginGroup( new Rect( guiRes.rects[27].x, guiRes.rects[27].y,
					(float)FeteManager.shengdan_dengji / FeteManager.zongdengji * guiRes.rects[27].width, guiRes.rects[27].height ) );
			GUI.DrawTexture( new Rect( 0, 0, guiRes.rects[27].width, guiRes.rects[27].height ), guiRes.images[27] );
			GUI.EndGroup();
		}

		if ( FeteManager.has_jie == 1 && callUnit == 0 ) //拥有相枷并且不是从祭祀界面打开的
		{
			// GUI.Button is evaluated first, so the button still renders while the rules panel is
			// open, but its click is dropped.
			if ( GUI.Button( guiRes.rects[182], "交圣香", CommonStyle.buttonStyle2 ) && !isShowDes )
			{
				GUIEvent( (int)FeteSubmitNeedKeyCodeSelect.JIAO );
			}
		} else
			GUI.Button( guiRes.rects[182], "交圣香", CommonStyle.buttonGrayStyle2 );

		GUI.DrawTexture( guiRes.rects[236], guiRes.images[236] );
		GUI.Label( guiRes.rects[28], "祭祀剩余时间：", CommonText.str18middleStyles[0] );
		// The countdown appears only once activity info has been fetched; otherwise a "not
		// started" text is shown.
		if ( FeteManager.isGetActiviteInfo )
			GUI.Label( guiRes.rects[3], string.Format( "{0:00}", hour ) + ":" + string.Format( "{0:00}", min ) + ":" + string.Format( "{0:00}", sec ), CommonText.str18middleStyles[9] );
		else
			GUI.Label( guiRes.rects[3], "活动未开始", CommonText.str18middleStyles[9] );
		GUI.DrawTexture( guiRes.rects[237], guiRes.images[236] );

		GUI.DrawTexture( guiRes.rects[79], guiRes.images[79] );
		GUI.DrawTexture( guiRes.rects[29], guiRes.images[79] );
		GUI.DrawTexture( guiRes.rects[30], guiRes.images[79] );
		if ( GUI.Button( guiRes.rects[40], "?", CommonStyle.buttonStyle2 ) )
			GUIEvent( (int)FeteSubmitNeedKeyCodeSelect.WENHAO );
		if ( GUI.Button( guiRes.rects[21], "刷新", CommonStyle.buttonStyle2 ) )
			GUIEvent( (int)FeteSubmitNeedKeyCodeSelect.SHUAXIN );
		// Splits the level into tens and units: 27 draws digit 2 then digit 7, so the level must
		// stay within 0 to 99 to index the array.
		GUI.DrawTexture( guiRes.rects[1], numberTextures[FeteManager.shengdan_dengji / 10] );
		GUI.DrawTexture( guiRes.rects[2], numberTextures[FeteManager.shengdan_dengji % 10] );

		// Drawn after everything else so the rules panel covers the main content.
		if ( isShowDes )
		{
			GUI.DrawTexture( guiRes.rects[6], guiRes.images[46] );
			GUI.DrawTexture( guiRes.rects[111], guiRes.images[47] );
			GUI.DrawTexture( guiRes.rects[112], guiRes.images[49] );
			GUI.DrawTexture( guiRes.rects[113], guiRes.images[12] );
			GUI.DrawTexture( guiRes.rects[115], guiRes.images[53] );
			GUI.DrawTexture( guiRes.rects[7], guiRes.images[54] );
			GUI.DrawTexture( guiRes.rects[117], guiRes.images[55] );
			GUI.Label( guiRes.rects[120], "1、在【领取圣香】NPC处<color=lime>领取圣香</color>，到【圣坛】NPC处提交；", CommonText.str18leftStyles[2] );
			GUI.Label( guiRes.rects[9], "2、等级不同，可领取圣香的<color=lime>次数</color>不同；", CommonText.str18leftStyles[2] );
			GUI.Label( guiRes.rects[10], "3、圣坛的<color=lime>总圣香数</color>越多，等级越高，相应的总体力<color=lime>礼包数</color>也越多；", CommonText.str18leftStyles[2] );
			GUI.DrawTexture( guiRes.rects[118], guiRes.images[57] );
			GUI.Label( guiRes.rects[4], "5、全服体力礼包有限，<color=lime>先到先得</color>，领完即止；", CommonText.str18leftStyles[2] );
			GUI.Label( guiRes.rects[5], "4、提交圣香成功，累积<color=lime>虔诚度</color>，领取体力礼包<color=red>消耗</color>虔诚度；", CommonText.str18leftStyles[2] );
			GUI.Label( guiRes.rects[11], "说明：", CommonText.str18leftStyles[2] );
			GUI.DrawTexture( guiRes.rects[114], guiRes.images[52] );
			GUI.Label( guiRes.rects[31], "6、当天活动结束，相关数据即<color=red>清除</color>。", CommonText.str18leftStyles[2] );
		}

		// Renders strings queued by FlyGetRewardString on top of the panel.
		Graphics.DrawFlyString();
	}

	public int CurrentClickButton()
	{
		return currentclientbtnIndex;
	}

	public void DrawHintBox( Rect targetposition, bool showme, HintType type )
	{
	}

	public GuiData GetGUIData()
	{
		return gdata;
	}

	/// <summary>
	/// The status type is recorded even when unfocused; the actions (submit, show rules, re-query
	/// altar info) run only with focus.
	/// </summary>
	public void GUIEvent( int eventType )
	{
		Control.guiManager.currentGUIStatusType = eventType;
		if ( !gdata.isFocus )
			return;

		switch ( eventType )
		{
			case ( int )FeteSubmitNeedKeyCodeSelect.JIAO:
			    Control.feteManager.JiaoTask();
			    break;
			case ( int )FeteSubmitNeedKeyCodeSelect.WENHAO:
			    isShowDes = true;
			    break;
			case ( int )FeteSubmitNeedKeyCodeSelect.SHUAXIN:
			    Control.feteManager.CheckShengtanInfo();
			    break;
		}
	}

	public void SetFoucs( bool ok )
	{
		gdata.isFocus = ok;
	}

	public void FlyGetRewardString( string strInfo )
	{
		// Queues a floating message tied to this panel's GuiData for two seconds; it appears
		// through the DrawFlyString call at the end of Window.
		Graphics.AddStringReadyToFly( strInfo, gdata, new Rect(), 2.0f, 0, CommonText.str18middleStyles[10] );
	}
}
