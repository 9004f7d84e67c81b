/*
 * Provides one text field for either redeeming a CD-key or entering a login activation code,
 * chosen by the bool constructor. The constructor that takes RewardMainGUI leaves CD-key mode. In
 * activation mode ShowArea runs inside its own window brought to the front; in CD-key mode it
 * draws directly in the caller's GUI context. A button click goes through GUIEvent, which
 * validates the typed key with Utils and hands it to the daily-login manager or the message
 * handler. FlyGetRewardString later shows the granted items and clears the field.
 */
using System;

using UnityEngine;

public class RewardActivityGUI : IGUI 
{
	private GUIResource guiRes = null;
	private GuiData gdata = null;
	private string strCDKey = string.Empty;
	private bool isCDKeyTrue = false;
	private bool isActiveCode = false;

	public RewardActivityGUI( RewardMainGUI main )
	{

	}

	public RewardActivityGUI( bool active )
	{
		isActiveCode = active;
	}

	public void Init()
	{
		gdata = new GuiData();
		gdata.isShow = false;

		gdata.id = GUIDef.GUI_RewardActivityGUI;

		guiRes = new GUIResource( "RewardActivityGUI", true, -1, -1 );
		
		gdata.x = ( int )guiRes.ox;
		gdata.y = ( int )guiRes.oy;
		gdata.width = guiRes.width;
		gdata.height = guiRes.height;
	}

	private void Free()
	{
		if ( guiRes != null )
		{
			// The two modes release their resources with different GUIResource calls.
			if( isActiveCode )
				guiRes.Free2(  );
			else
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

	}

	public void Draw()
	{

		if ( gdata != null && gdata.isShow )
		{
			if(isActiveCode)
			{
				GUI.Window( gdata.id, new Rect( gdata.x, gdata.y, gdata.width, gdata.height ), ShowArea, string.Empty, GUIStyle.none );
				GUI.BringWindowToFront( gdata.id );
			}
			else
			{
				ShowArea( gdata.id );
			}
		}
	}

	private void ShowArea( int windowID )
	{
		GUI.DrawTexture(guiRes.rects[46], guiRes.images[46]);
		GUI.DrawTexture(guiRes.rects[1], guiRes.images[1]);
		GUI.DrawTexture(guiRes.rects[47], guiRes.images[47]);
		GUI.DrawTexture(guiRes.rects[49], guiRes.images[49]);
		GUI.DrawTexture(guiRes.rects[51], guiRes.images[51]);
		GUI.DrawTexture(guiRes.rects[52], guiRes.images[52]);
		GUI.DrawTexture(guiRes.rects[53], guiRes.images[53]);
		GUI.DrawTexture(guiRes.rects[54], guiRes.images[54]);
		GUI.DrawTexture(guiRes.rects[55], guiRes.images[55]);
		GUI.DrawTexture(guiRes.rects[57], guiRes.images[57]);

		GUI.DrawTexture(guiRes.rects[11], guiRes.images[11]);
		if (!isActiveCode)
		{
			GUI.Label(guiRes.rects[18], "CD-KEY兑换", CommonText.str18leftStyles[0]);
		}
		else
		{
			GUI.Label(guiRes.rects[18], "登录激活码", CommonText.str18leftStyles[0]);
		}

		GUI.DrawTexture(guiRes.rects[21], guiRes.images[21]);
		if ( gdata.isFocus )
		{
			// The field is editable only while focused, and input is capped at 10 characters.
			strCDKey = GUI.TextArea( guiRes.rects[16], strCDKey, 10, CommonText.str18leftStyles[2] );
		}
		// The hint text is drawn over the empty field as a placeholder.
		if( strCDKey == string.Empty )
		{
			if (!isActiveCode)
			{
				GUI.Label(guiRes.rects[16],  "点击输入CD-KEY兑换码", CommonText.str18leftStyles[1]);
			}
			else
			{
				GUI.Label(guiRes.rects[16], "点击输入激活码", CommonText.str18leftStyles[1]);
			}
		}     

		if(!isActiveCode)
		{
			if (GUI.Button(guiRes.rects[95], "兑换", CommonStyle.buttonStyle2))
			{
				GUIEvent( 0 );
			}
		}
		else
		{
			if (GUI.Button(guiRes.rects[95], "激活", CommonStyle.buttonStyle2))
			{
				GUIEvent(0);
			}
		}

		Graphics.DrawFlyString();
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

		// Clicks are ignored without focus or when Control.inputManager.GetState() is false,
		// though the status type above is still recorded.
		if( !gdata.isFocus || !Control.inputManager.GetState() )
			return;

		Control.audioManager.PlayUISound( "ui/sg_yx_dianji", false );

		if(!isActiveCode)
		{
			Control.guiManager.CloseGUI(GUIDef.GUI_RewardInfoGUI);
			Control.guiManager.CloseGUI(GUIDef.GUI_TipsInfoGUI);
			if ( eventType == 0 )
			{

				isCDKeyTrue = Utils.CheckCDKey( strCDKey );

				if ( isCDKeyTrue  )
				{
					// Lowercased only after validation, so CheckCDKey sees the text as typed.
					strCDKey = strCDKey.ToLower();//转换成小写
					Control.dailyLoginManager.SendCDKeyGetRewards( true, strCDKey ,null );
				}
				else
				{
					Control.guiManager.OpenGUI( new TipsInfoGUI( 1, 2, "请输入正确的CD-KEY", CommonText.textColors[9], false ) );
				}
			}
		}
		else
		{
			// In activation mode the event type is not consulted; any click reaching here
			// validates and sends the code.
			if(!Utils.CheckActiveKey(strCDKey))
			{
				Control.guiManager.OpenGUI( new TipsInfoGUI( 1, 2, "请输入正确的激活码", CommonText.textColors[9], false ) );
			}
			else
			{
				Control.messageHandler.LoginActive(strCDKey);
			}
		}
	}

	public void SetFoucs( bool ok )
	{
		gdata.isFocus = ok;
	}

	public void FlyGetRewardString( string[] aNames, byte[] aNums, byte[] aQualitys )
	{
		strCDKey = string.Empty;

		string strWords = "恭喜您，获得：\n";

		// aNums and aQualitys are indexed in parallel with aNames and must be at least as long;
		// each quality selects a text color. With aNames {"Sword"} and aNums {2}, the loop appends
		// "【Sword】 x2" wrapped in that color tag.
		for( int i = 0; i < aNames.Length; i++ )
		{
			string name = "<color=" + Utils.ColorToHex( CommonText.textColors[aQualitys[i]] ) + ">【" + aNames[i] + "】</color>";
			string tip = strWords;
			strWords = tip + name + " x" + aNums[i] + "\n";
		}

		strWords += "(礼包已发放到您的背包中)";

		Graphics.AddStringReadyToFly( strWords, gdata, default(Rect), 4f, 0, CommonText.str18middleStyles[2] );
	}
}
