/*
 * Shows the death dialog: a return-to-town revival, a paid in-place revival and, when the player
 * manager allows spectating, a close button that switches to spectator mode. The paid revival is
 * limited by a remaining count and a 20-second cooldown. Init sets up layout, styles and the
 * remaining count, and turns spectating off. Open derives the cooldown from the static time of the
 * last paid revival, and Action counts it down each frame. QuestionWindow draws the buttons and
 * sends clicks to GUIEvent, which performs the revival or the spectator switch.
 */
using System;

using UnityEngine;

public class ReliveGUI : IGUI 
{
	private GuiData gdata = null;
	/// <summary>
	/// Static so ModifyReliveTime can reset it without an instance. It can go negative, and any
	/// value at or below zero enables the paid button.
	/// </summary>
	private static float fColdTime = 0.0f;
	private GUIStyle labelStyle = null;
	private GUIStyle label1Style = null;
	private GUIResource guiRes = null;
	private int iSurplusTime = 0;
	public static float fLastFeeReliveTime = 0.0f;
	private bool hadMember = false;

	public ReliveGUI()
	{
	}

	public void Init()
	{
		gdata = new GuiData();
		gdata.isShow = false;
		gdata.id = GUIDef.GUI_ReliveGUI;

		guiRes = new GUIResource( "ReliveGUI", true, 0, 0 );
		gdata.width = guiRes.width;
		gdata.height = guiRes.height;
		gdata.x = ( Screen.width - gdata.width ) / 2;
		gdata.y = ( Screen.height - gdata.height ) / 2;

		labelStyle = new GUIStyle();
		labelStyle.normal.textColor = new Color( 255 / 255f, 254 / 255f, 190 / 255f );
		labelStyle.font = CommonFont.commonFont;
		labelStyle.fontSize = CommonFont.normalSize;
		labelStyle.alignment = TextAnchor.MiddleRight;

		label1Style = new GUIStyle();
		label1Style.normal.textColor = new Color( 223 / 255f, 189 / 255f, 91 / 255f );
		label1Style.font = CommonFont.commonFont;
		label1Style.fontSize = CommonFont.normalSize;
		label1Style.alignment = TextAnchor.MiddleCenter;

		// Three revivals in all: with SceneManager.iReliveTime at 1 this gives 2. At 3 or more it
		// is 0 or below, and the in-place button stays gray.
		iSurplusTime = 3 - SceneManager.iReliveTime;
		hadMember = Control.playerManager.CanIntoSpectatorMode();

		// Spectating stays off while the dialog is up; only the close-button path (event 3) turns
		// it back on.
		Control.fightGUI.SetCanIntoSpectatorMode( false, false );
	}

	private void Free()
	{
		gdata = null;
		labelStyle = null;
		label1Style = null;

		guiRes.Free();
   }

	public void Open()
	{
		gdata.isShow = true;
		// Remaining cooldown since the last paid revival. Paid at 100s and opened at 108s gives
		// 12, which is drawn as 12 over the gray button. After more than 20s it is negative and
		// the button is live.
		fColdTime = 20f - ( Time.time - fLastFeeReliveTime );
	}

	public void Close()
	{
		Free();
   }

	public void Action()
	{
		fColdTime -= Time.deltaTime;
	}

	public void Draw()
	{
		if ( gdata.isShow )
		{
			gdata.OnStatus();
			GUI.Window( gdata.id, new Rect( gdata.x, gdata.y, gdata.width, gdata.height ), QuestionWindow, string.Empty, GUIStyle.none );
			GUI.BringWindowToFront( gdata.id );
		}
	}

	private void QuestionWindow( int windowId )
	{
		GUI.DrawTexture( guiRes.rects[31], guiRes.images[31] );
		GUI.DrawTexture( guiRes.rects[1], guiRes.images[1] );
		GUI.DrawTexture( guiRes.rects[33], guiRes.images[33] );
		GUI.DrawTexture( guiRes.rects[2], guiRes.images[2] );
		GUI.DrawTexture( guiRes.rects[35], guiRes.images[35] );
		GUI.DrawTexture( guiRes.rects[36], guiRes.images[36] );
		GUI.DrawTexture( guiRes.rects[37], guiRes.images[37] );
		GUI.DrawTexture( guiRes.rects[38], guiRes.images[38] );
		GUI.DrawTexture( guiRes.rects[39], guiRes.images[39] );
		GUI.DrawTexture( guiRes.rects[7], guiRes.images[7] );
		GUI.DrawTexture( guiRes.rects[32], guiRes.images[32] );
		// This price of 10 matches the ingot threshold that GUIEvent checks for event 1.
		GUI.Label( guiRes.rects[34], string.Empty + 10, labelStyle );

		GUI.Label( guiRes.rects[3], "剩余次数:", CommonText.str18leftStyles[14] );
		GUI.Label( guiRes.rects[4], string.Empty + iSurplusTime, CommonText.str18leftStyles[2] );

		if ( GUI.Button( guiRes.rects[52], "回城复活", CommonStyle.buttonStyle2 ) )
		{
			GUIEvent( 2 );
			return;
		}

		if ( iSurplusTime > 0 )
		{
			GUI.Label( guiRes.rects[22], "你仍有机会绝地反击！", label1Style );
			if ( fColdTime > 0f )
			{
				GUI.Button( guiRes.rects[5], "原地复活", CommonStyle.buttonGrayStyle2 );
				GUI.Label( guiRes.rects[5], string.Empty + Mathf.FloorToInt( fColdTime ), label1Style );
            }
			else if ( GUI.Button( guiRes.rects[5], "原地复活", CommonStyle.buttonStyle2 ) )
			{
				GUIEvent( 1 );
				return;
			}
		}
		else
		{
			GUI.Label( guiRes.rects[22], "复活次数用完了,回城再来吧,大侠！", label1Style );
			GUI.Button( guiRes.rects[5], "原地复活", CommonStyle.buttonGrayStyle2 );
		}

		if ( GUI.Button( guiRes.rects[8], string.Empty, ChatSystemGUI.hideButtonStyle ) )
		{
			ChatSystemGUI.ShowMainWindow = true;
		}

		if ( hadMember )
		{
			if ( GUI.Button( guiRes.rects[9], string.Empty, CommonStyle.closeButtonStyle2 ) )
			{
				GUIEvent( 3 );
				return;
			}
			else
			{
				GUI.Label( guiRes.rects[10], "关闭界面可选择进行观战！", CommonText.str18middleStyles[14] );
			}
		}
    }

	public int CurrentClickButton()
	{
		return -1;
    }

	public void DrawHintBox( Rect targetposition, bool showme, HintType type )
	{

    }

	public GuiData GetGUIData()
	{
		return gdata;
    }

	public void GUIEvent( int eventType )
	{
		// Recorded before the focus check, so even an ignored click updates the manager's status.
		Control.guiManager.currentGUIStatusType = eventType;

		if ( !gdata.isFocus )
			return;

		if ( eventType == 1 )
		{
			// Event 1 is the paid in-place revival. It only proceeds with at least 10 ingots;
			// otherwise a tip opens and the dialog stays open.
			if ( PlayerManager.player.iIngot >= 10 )
			{
				Control.playerManager.HandleRevival( true, SceneManager.sceneID, 1 ,null);
				Control.guiManager.CloseGUI();
			}
			else
			{
				Control.guiManager.OpenGUI( new TipsInfoGUI( 1, 1, "元宝不足！", CommonText.textColors[9], false ) );
			}
		}
		else if ( eventType == 2 )
		{
			Control.guideManager.Disable();
			// Return-to-town revival; no CloseGUI call follows on this path, unlike event 1.
			Control.playerManager.HandleRevival(true, SceneManager.sceneID, 2,null);
		}
		else if ( eventType == 3 )
		{
			Control.fightGUI.SetCanIntoSpectatorMode( true, true );
			Control.guiManager.CloseGUI( GUIDef.GUI_ReliveGUI );
		}
	}

	public void SetFoucs( bool ok )
	{
		gdata.isFocus = ok;
	}

	public static void ModifyReliveTime()
	{
		fLastFeeReliveTime = Time.time;
		fColdTime = 20f;
    }
}
