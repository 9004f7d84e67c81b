/*
 * Shows a small popup listing the items of one reward, each as a name colored by quality and a
 * right-aligned amount. The creator passes the target cell width and a title; SetShowContent then
 * stores the screen x and parses the reward's lines. Init lays out the window from that x, moving
 * it to the left of the cell when it would run off screen. While focused, a click outside the
 * window or on its close button closes it.
 */
using System;
using System.Collections.Generic;

using UnityEngine;

public class RewardInfoGUI : IGUI 
{
	private GUIResource guiRes = null;
	private GuiData gdata = null;
	/// <summary>
	/// Screen x of the target cell's right edge, set by SetShowContent; it stays 0 when that is
	/// never called.
	/// </summary>
	private int iWindowX = 0;
	private string[] aNames = null;
	private int[] aQualitys = null;
	private int[] aValues = null;
	private string strRewardName = null;
	private Rect rectWindow = default( Rect );
	private int iTargetWidth = 0;

	public RewardInfoGUI( float fTargetWhidth, string strRewardName = "奖励" )
	{
		iTargetWidth = ( int )fTargetWhidth;
		this.strRewardName = strRewardName;
	}

	public void Init()
	{
		gdata = new GuiData();
		gdata.isShow = false;
		gdata.id = GUIDef.GUI_RewardInfoGUI;

		guiRes = new GUIResource( "RewardInfoGUI", true, 0, 0 );
		gdata.width = guiRes.width;
		gdata.height = guiRes.height;
		// Only a negative x passed to SetShowContent centers the window horizontally.
		if ( iWindowX < 0 )
		{
			iWindowX = ( Screen.width - gdata.width ) / 2;
		}
		gdata.x = iWindowX;
		// On overflow the popup moves to the left of the cell. With screen width 1280, x 1100,
		// width 300 and target 200, 1400 exceeds 1280, so x becomes 1100 - 200 - 300 = 600.
		if ( gdata.x + gdata.width > Screen.width )
		{
			gdata.x = iWindowX - iTargetWidth - gdata.width;
		}
		gdata.y = ( Screen.height - gdata.height ) / 2;
		// Cached screen rect for the outside-click test in Action.
		rectWindow = new Rect( gdata.x, gdata.y, gdata.width, gdata.height );
	}

	

	private void Free()
	{
		if ( guiRes != null )
		{
			guiRes.Free();
			guiRes = null;
		}
		gdata = null;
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
			if ( Control.inputManager.GetMouseButtonDown( 0 ) )
			{
				Vector2 screenMousePos = Control.inputManager.GetTruePosition();
				// Unlike the close-button path, closing by an outside click plays no sound.
				if ( !rectWindow.Contains( screenMousePos ) )
				{
					Control.guiManager.CloseGUI( GUIDef.GUI_RewardInfoGUI );
				}
            }                  
		}
	}

	public void Draw()
	{
		if ( gdata != null && gdata.isShow )
		{
			GUI.Window( gdata.id, new Rect( gdata.x, gdata.y, gdata.width, gdata.height ), MainWindow, string.Empty, GUIStyle.none );
			GUI.BringWindowToFront( gdata.id );
		}
	}

	private void MainWindow( int windowID )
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

		GUI.Label( guiRes.rects[6], strRewardName, CommonText.str16middleStyles[0] );

		if ( GUI.Button( guiRes.rects[9], string.Empty, CommonStyle.closeButtonStyle2 ) )
		{
			GUIEvent( 0 );
			return;
		}

		GUI.DrawTexture( guiRes.rects[24], guiRes.images[24] );
		// Until SetShowContent fills all three arrays, only the background, title and close button
		// are drawn.
		if ( aNames != null && aValues != null && aQualitys != null )
		{
			for ( int i = 0 ; i < aNames.Length ; i++  )
			{
				// Row i moves down by i row heights taken from rects[84]; the quality value
				// indexes the text-style array.
				GUI.Label( new Rect( guiRes.rects[26].x, guiRes.rects[26].y + i * guiRes.rects[84].height, guiRes.rects[26].width, guiRes.rects[26].height ), aNames[i], CommonText.str18leftStyles[aQualitys[i]] );
				GUI.Label( new Rect( guiRes.rects[1].x, guiRes.rects[1].y + i * guiRes.rects[84].height, guiRes.rects[1].width, guiRes.rects[1].height ), string.Empty + aValues[i], CommonText.str18rightStyles[10] );
			}
		}
	}

	public int CurrentClickButton()
	{
		return 0;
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
		Control.guiManager.currentGUIStatusType = eventType;

		if ( !gdata.isFocus || !Control.inputManager.GetState() )
			return;

		Control.audioManager.PlayUISound( "ui/sg_yx_dianji", false );

		if ( eventType == 0 )
		{
			Control.guiManager.CloseGUI( GUIDef.GUI_RewardInfoGUI );
		}
	}

	public void SetFoucs( bool ok )
	{
		gdata.isFocus = ok;
	}

	public void SetShowContent( Reward reward, int gdataX )
	{
		iWindowX = gdataX;
		if ( reward == null )
		{
			return;
		}
		List<string> targetList = reward.GetRewardInfo();
		if ( targetList == null )
		{
			return;
		}
		int iCount = targetList.Count;
		if ( targetList == null || iCount <= 0 )
		{
			return;
		}
		aNames = new string[iCount];
		aQualitys = new int[iCount];
		aValues = new int[iCount];
		for ( int i = 0 ; i < iCount ; i++ )
		{
			// Each line is expected as name|quality|value. Fewer than three fields makes the
			// indexing throw, and a field that fails to parse leaves 0.
			string[] strSplitRewardInfo = targetList[i].Split( '|' );
			aNames[i] = strSplitRewardInfo[0];
			int.TryParse( strSplitRewardInfo[1], out aQualitys[i] );
			int.TryParse( strSplitRewardInfo[2], out aValues[i] );
		}
	}
}
