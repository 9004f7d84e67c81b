/*
 * Hosts the fete window: a frame with a two-tab toolbar, a close button, and a clipped area where
 * the selected sub-panel draws. Construction makes sure the fete manager is initialised and has
 * fetched activity and altar info. Init builds the layout and opens the sub-panel for the starting
 * tab. A tab click goes through GUIEvent, which commits the choice and creates that sub-panel on
 * first use. Action and Draw forward only to the committed tab's sub-panel, focus goes to every
 * existing sub-panel, and Close frees the layout and both.
 */
using System;
using UnityEngine;

//声望祭祀界面
public class FeteSubmitGUI : IGUI
{
	private GuiData gdata = null;
	private GUIResource guiRes = null;

	/// <summary>
	/// iSelectTitle is the toolbar's live value, and iStoreSelectTitle is the committed tab used by
	/// Action and Draw; they differ only while a click is being handled.
	/// </summary>
	private int iSelectTitle;
	private int iStoreSelectTitle;

	private string[] strTitles = new String[] { "圣坛总览", "抢礼包" };

	private int currentclientbtnIndex = -1; //当前被点击的按钮

	public FeteSubmitDetailGUI fsdGUI = null;
	public FeteSubmitGrabPackGUI fsgpGUI = null;

	private int callUnit;

	/// <summary>
	/// iOpenSonGUI picks the starting tab; only 0 and 1 match a sub-panel in OpenSonGUI.
	/// </summary>
	public FeteSubmitGUI( int callUnit, int iOpenSonGUI = 0 )
	{
		if ( !FeteManager.isInit )
			Control.feteManager.Init();

		if ( !FeteManager.isGetActiviteInfo )
			Control.feteManager.GetActiviteInfo();

		if ( !FeteManager.isCheckShengtanInfo )
			Control.feteManager.CheckShengtanInfo();

		this.callUnit = callUnit;
		iSelectTitle = iOpenSonGUI; //子界面切换
		iStoreSelectTitle = iOpenSonGUI; //子界面切换
	}

	//打开相应的子界面
	public void OpenSonGUI( int iIndex )
	{
		// Each sub-panel is created once and kept across tab switches, so switching back reuses
		// the same object and its state.
		switch ( iIndex )
		{
			case 0:
				if ( fsdGUI == null ) //子界面初始化
				{
					// Needs this window's guiRes and gdata already set, because the child's Init
					// reads SonGUIRect and GetGUIData.
					fsdGUI = new FeteSubmitDetailGUI( this, callUnit );
					fsdGUI.Init();
					fsdGUI.Open();
					fsdGUI.SetFoucs( true );
				}
				break;
			case 1:
				if ( fsgpGUI == null ) //子界面初始化
				{
					fsgpGUI = new FeteSubmitGrabPackGUI( this );
					fsgpGUI.Init();
					fsgpGUI.Open();
					fsgpGUI.SetFoucs( true );
				}
				break;
		}
	}

	//释放子界面对象
	private void FreeSonGUI()
	{
		if ( fsdGUI != null )
		{
			fsdGUI.Close();
			fsdGUI = null;
		}
		if ( fsgpGUI != null )
		{
			fsgpGUI.Close();
			fsgpGUI = null;
		}
	}

	//响应子界面
	private void ActionSonGUI( int index )
	{
		switch ( index )
		{
			case 0:
				if ( fsdGUI != null )
				{
					fsdGUI.Action();
				}
				break;
			case 1:
				if ( fsgpGUI != null )
				{
					fsgpGUI.Action();
				}
				break;
		}
	}

	//绘制子界面
	private void DrawSonGUI( int index )
	{
		switch ( index )
		{
			case 0:
				if ( fsdGUI != null )
				{
					fsdGUI.Draw();
				}
				break;
			case 1:
				if ( fsgpGUI != null )
				{
					fsgpGUI.Draw();
				}
				break;
		}
	}

	//设置子界面焦点
	private void SetSonGUIFoucs( bool ok )
	{
		if ( fsdGUI != null )
		{
			fsdGUI.SetFoucs( ok );
		}
		if ( fsgpGUI != null )
		{
			fsgpGUI.SetFoucs( ok );
		}
	}

	/// <summary>
	/// Same rect as the BeginGroup in Window, so sub-panels draw relative to its origin.
	/// </summary>
	public Rect SonGUIRect
	{
		get
		{
			return guiRes.rects[10];
		}
	}
	#region GUI扩展区域方法
	public void Open()
	{
		gdata.isShow = true;
	}

	public void Init()
	{
		gdata = new GuiData();
		gdata.isShow = false;
		gdata.id = GUIDef.GUI_FeteSubmitGUI;
		guiRes = new GUIResource( "FeteSubmitGUI", true, -1, -1 );

		gdata.x = (int)guiRes.ox;
		gdata.y = (int)guiRes.oy;
		gdata.width = guiRes.width;
		gdata.height = guiRes.height;

		// Runs last because the sub-panel's Init reads gdata and guiRes set just above.
		OpenSonGUI( iStoreSelectTitle );
	}

	private void Free()
	{
		if ( guiRes != null )
		{
			guiRes.Free();
			guiRes = null;
		}
		gdata = null;
		FreeSonGUI();
	}

	public void Close()
	{
		Free();
	}

	public void Action()
	{
		if ( gdata != null && gdata.isFocus )
		{
			ActionSonGUI( iStoreSelectTitle );
		}
	}

	public void Draw()
	{
		if ( gdata != null && gdata.isShow )
		{
			GUI.Window( gdata.id, new Rect( gdata.x, gdata.y, gdata.width, gdata.height ), Window, string.Empty, GUIStyle.none );
			GUI.BringWindowToFront( gdata.id );    //置于顶层
		}
	}

	#endregion

	//公共GUI主窗口
	private void Window( int windowID )
	{
		GUI.DrawTexture( guiRes.rects[31], guiRes.images[31] );
		GUI.DrawTexture( guiRes.rects[32], guiRes.images[32] );
		GUI.DrawTexture( guiRes.rects[33], guiRes.images[33] );
		GUI.DrawTexture( guiRes.rects[34], guiRes.images[34] );
		GUI.DrawTexture( guiRes.rects[35], guiRes.images[35] );
		GUI.DrawTexture( guiRes.rects[36], guiRes.images[36] );
		GUI.DrawTexture( guiRes.rects[37], guiRes.images[37] );
		GUI.DrawTexture( guiRes.rects[38], guiRes.images[38] );
		GUI.DrawTexture( guiRes.rects[39], guiRes.images[39] );

		GUI.BeginGroup( guiRes.rects[10] );
		DrawSonGUI( iStoreSelectTitle );
		GUI.EndGroup();

		// The toolbar returns the clicked index at once; the check below either commits it through
		// GUIEvent or snaps it back to the stored tab.
		iSelectTitle = GUI.Toolbar( guiRes.rects[84], iSelectTitle, strTitles, CommonStyle.selectionGridStyle2 );

		if ( iSelectTitle != iStoreSelectTitle )
		{
			if ( !gdata.isFocus || !Control.inputManager.GetState() )
			{
				iSelectTitle = iStoreSelectTitle;
			} else
				GUIEvent( 1 );
		}

		if ( GUI.Button( guiRes.rects[9], string.Empty, CommonStyle.closeButtonStyle2 ) )
		{
			GUIEvent( 0 );
			return;
		}
	}

	#region 实现IGUI接口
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
	/// Records the status type first, then applies the same focus and input-state guard used for
	/// the tab revert.
	/// </summary>
	public void GUIEvent( int eventType )
	{
		Control.guiManager.currentGUIStatusType = eventType;
		if ( !gdata.isFocus || !Control.inputManager.GetState() )
			return;

		// The tips window is closed on every accepted event, before the close or switch is handled.
		Control.guiManager.CloseGUI( GUIDef.GUI_TipsInfoGUI );
		if ( eventType == ( int )EventTypeEnum.CLOSE )
		{
			Control.guiManager.CloseGUI( GUIDef.GUI_FeteSubmitGUI );
		}
		if ( eventType == ( int )EventTypeEnum.SWICH )
		{
			iStoreSelectTitle = iSelectTitle;
			OpenSonGUI( iStoreSelectTitle );
		}
	}

	/// <summary>
	/// Focus is passed to both sub-panels, including the one on the hidden tab.
	/// </summary>
	public void SetFoucs( bool ok )
	{
		gdata.isFocus = ok;
		SetSonGUIFoucs( ok );
	}
	#endregion
}
