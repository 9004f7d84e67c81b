/*
 * Runs the gem-composition window: three slots each hold a reference to a bag item, and a separate
 * main item can be shown on its own. Slots are filled by drag and drop (ReceiveDragProps), by
 * SetStones, or by the auto-search button. Whenever an item enters a slot the package manager
 * marks it as not draggable, and every path that empties a slot marks it draggable again. Draw
 * renders the window each frame and turns button clicks into numbered GUIEvent codes, which take
 * items back, search, compose or close. Init must run before Open or Draw because it creates
 * gdata, and Close tears that state down again.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class PropsComposeGUI : IGUI
{
	/// <summary>
	/// Layout source for the window: every rect and image below is indexed out of this resource, so
	/// index meanings must stay in step with the "PropsComposeGUI" layout.
	/// </summary>
	private GUIResource guiRes;
	private GuiData gdata;

	/// <summary>
	/// Holds the requested origin until Init, which passes it to GUIResource and then overwrites it
	/// with the origin the resource resolved.
	/// </summary>
	private int startpositionX;
	private int startpositionY;

	//待合成物品
	private Props mainProps;
	//此栏位物品
	private Props firstProps;
	//此栏位物品
	private Props secondProps;
	//此栏位物品
	private Props thirdProps;

	//可点击响应区域
	private Rect firstResponseRect;
	//说明区域
	private Rect firstDesRect;
	//可点击响应区域
	private Rect secondResponseRect;
	//说明区域
	private Rect secondDesRect;
	//可点击响应区域
	private Rect thirdResponseRect;
	//说明区域
	private Rect thirdDesRect;
	
	//飘字显示区域
	private Rect rectFlyResult;
	
	//计算合成花费黄金
	private int iCostGold;

	//constructor

	public PropsComposeGUI( int x, int y ) 
	{
		// Only stores the origin; gdata stays null until Init, so calling Open first would throw a
		// NullReferenceException.
		startpositionX = x;
		startpositionY = y;
	}

	public void Open()
	{
		gdata.isShow = true;
	}
	
	public void Close()
	{
		// Free sets gdata to null, so Draw stops rendering, and Open would throw until Init is
		// called again.
		Free();
	}
	
	public void Init()
	{
		gdata = new GuiData();
		gdata.isShow = false;
		gdata.id = GUIDef.GUI_PropsComposeGUI;
		
		guiRes = new GUIResource
			(
			"PropsComposeGUI",
			true,
			startpositionX,startpositionY
			);
		
		gdata.x=(int)guiRes.ox;
		gdata.y=(int)guiRes.oy;
		gdata.width = guiRes.width;
		gdata.height = guiRes.height;
		
		startpositionX = gdata.x;
		startpositionY = gdata.y;
		
		// Slots two and three copy slot one's size and are shifted right by one and two widths of
		// rects[25]. For example, slot one at x=100 with rects[25].width=80 gives x=180 and x=260.
		// Each caption rect is 18 scaled pixels high and overlaps the bottom 10 scaled pixels of
		// its slot.
		firstResponseRect = guiRes.rects[15];
		firstDesRect = new Rect(firstResponseRect.x, firstResponseRect.y + firstResponseRect.height - 10 * Utils.scaleY, firstResponseRect.width, 18 * Utils.scaleY);

		secondResponseRect = new Rect(firstResponseRect.x + guiRes.rects[25].width, firstResponseRect.y, firstResponseRect.width, firstResponseRect.height);
		secondDesRect = new Rect(secondResponseRect.x, secondResponseRect.y + secondResponseRect.height - 10 * Utils.scaleY, secondResponseRect.width, 18 * Utils.scaleY);

		thirdResponseRect = new Rect(firstResponseRect.x + 2 * guiRes.rects[25].width, firstResponseRect.y, firstResponseRect.width, firstResponseRect.height);
		thirdDesRect = new Rect(thirdResponseRect.x, thirdResponseRect.y + thirdResponseRect.height - 10 * Utils.scaleY, thirdResponseRect.width, 18 * Utils.scaleY);

		// The fly-text area is three icon widths wide and starts one width to the left, so it is
		// centred on the main item icon. For example, x=300 and width=60 give a span from 240 to
		// 420.
		rectFlyResult = new Rect(guiRes.rects[20].x - guiRes.rects[20].width, guiRes.rects[20].y, guiRes.rects[20].width * 3, guiRes.rects[20].height);
		
		// The select-frame textures are loaded with true here and released with false in Free, so
		// each Init needs a matching Close.
		CommonTexture2.LoadSelectFrameRound( true );
		CommonTexture2.LoadSelectFrameSquare( true );
	}

	private void Free()
	{
		// Every item still held is made draggable again before its reference is dropped; otherwise
		// it would stay locked in the bag after the window closes.
		if (mainProps != null)
		{
			Control.packageManager.SetPropsDrag(mainProps.id, true);
		}
		if (firstProps != null)
		{
			Control.packageManager.SetPropsDrag(firstProps.id, true);
		}
		if (secondProps != null)
		{
			Control.packageManager.SetPropsDrag(secondProps.id, true);
		}
		if (thirdProps != null)
		{
			Control.packageManager.SetPropsDrag(thirdProps.id, true);
		}
		
		//清理自身
		if (guiRes != null)
		{
			guiRes.Free();
			guiRes = null;
		}

		gdata = null;

		mainProps = null;
		firstProps = null;
		secondProps = null;
		thirdProps = null;
		
		CommonTexture2.LoadSelectFrameRound( false );
		CommonTexture2.LoadSelectFrameSquare( false );
		
		//清理字符串库存
		Graphics.FreeFlyIconAndString();
	}

	//main method
	
	public void Action()
	{
		
		
	}
	
	/// <summary>
	/// The null check covers the window after Close, when Free has cleared gdata.
	/// </summary>
	public void Draw()
	{
		if( gdata != null && gdata.isShow)
		{
			ShowWindow(gdata.id);
		}
	}
	
	//private method
	
	private void ShowWindow( int windowID)
	{
		//窗体
		GUI.DrawTexture(new Rect(gdata.x,gdata.y,gdata.width,gdata.height), Resource.uibgTexture[0]);
		
		//标题
		GUI.DrawTexture( guiRes.rects[14], guiRes.images[14] );
		
		//背包左框
		GUI.DrawTexture( guiRes.rects[3], guiRes.images[3] );

		//背包右框
		GUI.DrawTexture( guiRes.rects[4], guiRes.images[4] );

		//绿色花瓶(左侧界面)
		GUI.DrawTexture( guiRes.rects[8], guiRes.images[8] );

		//银票，金锭，银两图标
		GUI.DrawTexture( guiRes.rects[39], guiRes.images[39] );
		GUI.DrawTexture( guiRes.rects[40], guiRes.images[40] );
		GUI.DrawTexture( guiRes.rects[41], guiRes.images[41] );
		//宝石
		GUI.DrawTexture( guiRes.rects[45], guiRes.images[45] );
		GUI.DrawTexture( guiRes.rects[46], guiRes.images[46] );
		
		//银两按钮
		GUI.DrawTexture( guiRes.rects[5], guiRes.images[5] );
		
		//元宝按钮
		GUI.DrawTexture( guiRes.rects[6], guiRes.images[6] );
		
		//显示银两
		GUI.Label( guiRes.rects[11], "" + PlayerManager.player.iGold, CommonText.str18rightStyles[2] );
		
		//银票按钮
		GUI.DrawTexture( guiRes.rects[1], guiRes.images[5] );
		
		//充值按钮
		GUI.DrawTexture( guiRes.rects[10], guiRes.images[10] );
		
		//显示银票
		GUI.Label( guiRes.rects[7], "" + PlayerManager.player.iIngot, CommonText.str18rightStyles[2] );
		
		//银子按钮
		GUI.DrawTexture( guiRes.rects[9], guiRes.images[5] );
		GUI.DrawTexture( guiRes.rects[12], guiRes.images[12] );
		
		//显示银子
		GUI.Label( guiRes.rects[13], "" + PlayerManager.player.iYinPiao, CommonText.str18rightStyles[2] );
		
		//显示界面标题
		GUI.Label( guiRes.rects[102], "宝石合成", CommonText.str22middleStyles[14] );
		
		//显示待合成物品
		if (mainProps != null)
		{
			// The icon is loaded lazily: on the frame it is fetched nothing is drawn, and it
			// appears from the next frame on. The same pattern repeats for each slot.
			if( mainProps.texPicture == null )
			{
				mainProps.texPicture = Resource.GetIcon(mainProps.strPictureName, 1, 1);
			}
			else
			{
				GUI.DrawTexture(guiRes.rects[20], mainProps.texPicture);
			}

			//显示物品名字
			GUI.Label( guiRes.rects[75], mainProps.strName, CommonText.str18middleStyles[mainProps.iQuality] );
			
			// An invisible button over the main icon sends event 4, which releases the main item
			// and resets the cost.
			if( GUI.Button( guiRes.rects[20], "", CommonStyle.rectEmptyButtonStyle ) )
			{
				this.GUIEvent(4);
			}
			
			//显示相应框选框
			Graphics.DrawFlashTexture( guiRes.rects[20], CommonTexture2.SelectFrameSquare );
		}
		else
		{
			GUI.DrawTexture( guiRes.rects[28], guiRes.images[28] );
		}
		
		//合成框1
		GUI.DrawTexture( firstResponseRect, guiRes.images[15] );
		
		//合成框2
		GUI.DrawTexture( secondResponseRect, guiRes.images[15] );
		
		//合成框3
		GUI.DrawTexture( thirdResponseRect, guiRes.images[15] );
		
		//合成框1物品
		if (firstProps != null)
		{
			if( firstProps.texPicture == null )
			{
				firstProps.texPicture = Resource.GetIcon(firstProps.strPictureName, 1, 1);
			}
			else
			{
				GUI.DrawTexture( firstResponseRect, firstProps.texPicture);
			}
			//说明
			GUI.Label(firstDesRect, "点击取回", CommonText.str14middleStyles[2] );

			if( GUI.Button( firstResponseRect, "", CommonStyle.circleEmptyButtonStyle ) )
			{
				this.GUIEvent(1);		
			}
		}
		//框选框
		if (Control.packageManager.MoveProps != null &&
			Control.packageManager.MoveProps.iBigType == PackageManager.iEnumBigType[2])
		{
			Graphics.DrawFlashTexture( firstResponseRect, CommonTexture2.SelectFrameRound );
		}
		
		//合成框2物品
		if (secondProps != null)
		{
			if( secondProps.texPicture == null )
			{
				secondProps.texPicture = Resource.GetIcon(secondProps.strPictureName, 1, 1);
			}
			else
			{
				GUI.DrawTexture( secondResponseRect, secondProps.texPicture);
			}
			//说明
			GUI.Label( secondDesRect, "点击取回", CommonText.str14middleStyles[2] );

			if( GUI.Button( secondResponseRect, "", CommonStyle.circleEmptyButtonStyle ) )
			{
				this.GUIEvent(2);
			}
		}
		//框选框
		if (Control.packageManager.MoveProps != null &&
			Control.packageManager.MoveProps.iBigType == PackageManager.iEnumBigType[2])
		{
			Graphics.DrawFlashTexture( secondResponseRect, CommonTexture2.SelectFrameRound );
		}

		//合成框3物品
		if (thirdProps != null)
		{
			if( thirdProps.texPicture == null )
			{
				thirdProps.texPicture = Resource.GetIcon(thirdProps.strPictureName, 1, 1);
			}
			else
			{
				GUI.DrawTexture( thirdResponseRect, thirdProps.texPicture);
			}
			//说明
			GUI.Label( thirdDesRect, "点击取回", CommonText.str14middleStyles[2] );

			if( GUI.Button( thirdResponseRect, "", CommonStyle.circleEmptyButtonStyle ) )
			{
				this.GUIEvent(3);
			}
		}
		//框选框
		if (Control.packageManager.MoveProps != null &&
			Control.packageManager.MoveProps.iBigType == PackageManager.iEnumBigType[2])
		{
			Graphics.DrawFlashTexture( thirdResponseRect, CommonTexture2.SelectFrameRound );
		}
		
		//说明区域
		GUI.DrawTexture( guiRes.rects[33], guiRes.images[33] );
		GUI.Label( guiRes.rects[26], "说明：", CommonText.str18upperleftStyles[10] );
		GUI.Label( guiRes.rects[27], "三个同等级宝石可合成更高一级的宝石，<color=red>颜色从三者中随机</color>。<color=yellow>自动查找</color>能快速找到可以进行合成的宝石。", CommonText.str16upperleftStyles[2]);
		
		//黄金
		GUI.DrawTexture( guiRes.rects[34], guiRes.images[5] );
		GUI.DrawTexture( guiRes.rects[35], guiRes.images[6] );
		GUI.Label( guiRes.rects[37], "花费黄金：", CommonText.str18leftStyles[14] );
		// A cost above the player's gold is drawn in style 9 instead of style 2; the compose event
		// repeats the same check before acting.
		if (iCostGold > PlayerManager.player.iGold)
		{
			GUI.Label( guiRes.rects[36], "" + iCostGold, CommonText.str18rightStyles[9] );
		}
		else
		{
			GUI.Label( guiRes.rects[36], "" + iCostGold, CommonText.str18rightStyles[2] );
		}
		
		//关闭按钮
		GUI.DrawTexture( guiRes.rects[54], guiRes.images[33] );
		// The early return stops the rest of the window from drawing on the frame the close event
		// fires.
		if( GUI.Button( guiRes.rects[55], "", CommonStyle.leaveButtonStyle2 ) )
		{
			this.GUIEvent(0);
			return;
		}

		//自动查找
		if( GUI.Button( guiRes.rects[18], "自动查找", CommonStyle.buttonStyle2 ) )
		{
			this.GUIEvent(5);
		}
		
		//合成
		if (firstProps != null && secondProps != null && thirdProps != null)
		{
			if( GUI.Button( guiRes.rects[56], "合成", CommonStyle.buttonStyle2 ) )
			{
				this.GUIEvent(7);
			}
		}
		else
		{
			GUI.Button( guiRes.rects[56], "合成", CommonStyle.buttonGrayStyle2 );
		}
		
		//绘制飘字
		Graphics.DrawFlyString();
	}
	
	public int CurrentClickButton()
	{
		// Always reports no button.
		return 0;
	}
	
	public void DrawHintBox( Rect targetposition,bool showme,HintType type)
	{
		
	}
	
	public GuiData GetGUIData()
	{
		return gdata;
	}
	
	/// <summary>
	/// The event code is recorded in the GUI manager before the focus and input check, so it is
	/// stored even when the event is then ignored.
	/// </summary>
	public void GUIEvent( int eventType )
	{
		Control.guiManager.currentGUIStatusType = eventType;
		
		if (gdata.isFocus == false || Control.inputManager.GetState() == false)
		{
			return;
		}
		
		Control.audioManager.PlayUISound("ui/sg_yx_dianji", false);
		Control.guiManager.CloseGUI(GUIDef.GUI_TipsInfoGUI);
		
		if (eventType == 0)
		{		
			//关闭UI
			FullScreenGUI tFullScreenGUI = (FullScreenGUI)Control.guiManager.FindGUI(GUIDef.GUI_FullScreenGUI);
			// Closing swaps the full-screen GUI's left panel for a fresh PlayerEquipGUI and resets
			// the bag filter; this window does not call its own Close here.
			if (tFullScreenGUI != null)
			{
				PlayerEquipGUI tPlayerEquipGUI;
				tPlayerEquipGUI = new PlayerEquipGUI(0, 0);
				tFullScreenGUI.SetLeftIGUI(tPlayerEquipGUI);
			}
			Control.packageManager.SetPackageShowAllType();
		}
		else if (eventType == 1)	//点击取回
		{
			// ResetPropsDragFlag must run while the slot still holds the item, because it counts
			// the slots sharing that id. For example, if one stack fills slots 1 and 2, taking
			// back slot 1 counts 2 and leaves the stack locked for slot 2.
			ResetPropsDragFlag(firstProps.id);
			firstProps = null;
			iCostGold = 0;
		}
		else if (eventType == 2)	//点击取回
		{
			ResetPropsDragFlag(secondProps.id);
			secondProps = null;
			iCostGold = 0;
		}
		else if (eventType == 3)	//点击取回
		{
			ResetPropsDragFlag(thirdProps.id);
			thirdProps = null;
			iCostGold = 0;
		}
		else if (eventType == 4)	//点击取回
		{
			FreeMainProps();
			iCostGold = 0;
		}
		else if (eventType == 5)	//自动查找
		{
			AoutoFoundComposeStones();
		}
		else if (eventType == 7)	//合成
		{
			// The gold check comes first; the type and level checks follow. Levels are compared
			// only for gems, so three items of another equal type go straight to ComposeProps with
			// their bag positions.
			if (iCostGold > PlayerManager.player.iGold)
			{
				Control.guiManager.OpenGUI( new TipsInfoGUI( 1, 1, "黄金不足！", false ) );
				return;
			}
			
			if (firstProps.iBigType == secondProps.iBigType &&
				firstProps.iBigType == thirdProps.iBigType)
			{
				if (firstProps.iBigType == PackageManager.iEnumBigType[2] &&
					(firstProps.iPropsLevel != secondProps.iPropsLevel ||
					firstProps.iPropsLevel != thirdProps.iPropsLevel))
				{
					Control.guiManager.OpenGUI( new TipsInfoGUI( 1, 2, "必须使用同等级宝石！", false ) );
					// A failed check empties all three slots and unlocks their items.
					ReleaseProps();
				}
				else
				{
					Control.packageManager.ComposeProps(true, firstProps.iWeiZhi, secondProps.iWeiZhi, thirdProps.iWeiZhi);
				}
			}
			else
			{
				Control.guiManager.OpenGUI( new TipsInfoGUI( 1, 2, "合成物类型必须相同！", false ) );
				ReleaseProps();
			}
		}
	}
	
	public void SetFoucs( bool ok)
	{
		// The flag set here is what GUIEvent checks before handling any click.
		gdata.isFocus = ok;
	}
	
	//External Method
	
	public bool ReceiveDragProps( Props dragProps, Vector2 mousePosition )
	{
		// Non-gems are rejected with a tip. The slots are hit-tested in order, so the first rect
		// containing the point wins. The dropped item's own drag flag is not changed here.
		if (dragProps.iBigType != PackageManager.iEnumBigType[2])
		{
			Control.guiManager.OpenGUI( new TipsInfoGUI( 1, 2, "请放入宝石进行合成！", false ) );
			return false;
		}
		
		if (firstResponseRect.Contains(mousePosition))
		{
			if (firstProps != null)
			{
				// The replaced occupant is unlocked only if no other slot still holds the same id.
				ResetPropsDragFlag(firstProps.id);
			}
			firstProps = dragProps;
			// CalculationGoldCost also calls FreeMainProps, so placing a stone clears any main
			// item.
			CalculationGoldCost();
			return true;
		}
		else if (secondResponseRect.Contains(mousePosition))
		{
			if (secondProps != null)
			{
				ResetPropsDragFlag(secondProps.id);
			}
			secondProps = dragProps;
			CalculationGoldCost();
			return true;
		}
		else if (thirdResponseRect.Contains(mousePosition))
		{
			if (thirdProps != null)
			{
				ResetPropsDragFlag(thirdProps.id);
			}
			thirdProps = dragProps;
			CalculationGoldCost();
			return true;
		}
		return false;
	}
	
	public void UpdateToShow(Props p)
	{
		// Showing a main item first empties and unlocks the three slots, so a main item and slot
		// contents never persist together from this path.
		ReleaseProps();
		mainProps = p;
		Control.packageManager.SelectProps = p;
		iCostGold = 0;
	}

	/// <summary>
	/// Unlocks each occupant directly rather than through ResetPropsDragFlag, because all slots are
	/// emptied together and no sharing slot remains.
	/// </summary>
	private void ReleaseProps()
	{
		if (firstProps != null)
		{
			Control.packageManager.SetPropsDrag(firstProps.id, true);
		}
		firstProps = null;
		if (secondProps != null)
		{
			Control.packageManager.SetPropsDrag(secondProps.id, true);
		}
		secondProps = null;
		if (thirdProps != null)
		{
			Control.packageManager.SetPropsDrag(thirdProps.id, true);
		}
		thirdProps = null;
	}
	
	/// <summary>
	/// 将指定GUID从拖到状态改为可拖动状态
	/// </summary>
	/// <param name="guid">GUID.</param>
	private void ResetPropsDragFlag(long guid)
	{
		// Counts how many slots hold this id and unlocks only when the count is 0 or 1. Callers
		// run it before emptying or replacing the slot, so a count of 1 means the slot being
		// emptied was the only holder.
		int iCount = 0;
		if (firstProps != null && firstProps.id == guid)
		{
			iCount++;
		}
		if (secondProps != null && secondProps.id == guid)
		{
			iCount++;
		}
		if (thirdProps != null && thirdProps.id == guid)
		{
			iCount++;
		}
		if (iCount <= 1)
		{
			Control.packageManager.SetPropsDrag(guid, true);
		}
	}
	
	private void CalculationGoldCost()
	{
		// Clears the main item even when the cost is not recomputed.
		FreeMainProps();
		// With any slot empty, iCostGold is left unchanged; the paths that empty a slot set it to
		// 0 themselves.
		if (firstProps == null || secondProps == null || thirdProps == null)
		{
			return;
		}

		iCostGold = 0;
		if (firstProps.iBigType == secondProps.iBigType && firstProps.iBigType == thirdProps.iBigType)
		{
			if (firstProps.iBigType == PackageManager.iEnumBigType[2])
			{
				// Gem cost grows by a factor of three per level: level 2 costs 20 * 9 = 180.
				iCostGold = 20 * (int)Mathf.Pow(3.0f, firstProps.iPropsLevel);
			}
			else if (firstProps.iBigType == PackageManager.iEnumBigType[7])
			{
				// This formula uses the mean quality as the exponent and the sum of the three
				// levels. For example, qualities 1, 2 and 3 (mean 2) with levels 1, 1 and 1 (sum
				// 3) give 35 * 9 * 3 = 945. Mixed types leave the cost at 0.
				float fQuality = (firstProps.iQuality + secondProps.iQuality + thirdProps.iQuality) / 3.0f;
				float fPropsLevel = (firstProps.iPropsLevel + secondProps.iPropsLevel + thirdProps.iPropsLevel);
				iCostGold = (int)Mathf.Floor(35.0f * Mathf.Pow(3.0f, fQuality) * fPropsLevel);
			}
		}
	}
	
	public void PropsTimeOut(long[] timeoutGuid)
	{
		if (timeoutGuid == null)
		{
			return;
		}
		
		// The else-if chain clears only the first slot matching each expired id. If one stack
		// fills two slots, only one of them is cleared per entry in the array.
		for (int i = 0; i < timeoutGuid.Length; i++)
		{
			if (firstProps != null && timeoutGuid[i] == firstProps.id)
			{
				Control.packageManager.SetPropsDrag(firstProps.id, true);
				firstProps = null;
				iCostGold = 0;
			}
			else if (secondProps != null && timeoutGuid[i] == secondProps.id)
			{
				Control.packageManager.SetPropsDrag(secondProps.id, true);
				secondProps = null;
				iCostGold = 0;
			}
			else if (thirdProps != null && timeoutGuid[i] == thirdProps.id)
			{
				Control.packageManager.SetPropsDrag(thirdProps.id, true);
				thirdProps = null;
				iCostGold = 0;
			}
		}
	}
	
	/// <summary>
	/// Unlocks the main item, frees its cached icon and drops the reference; it does nothing when
	/// no main item is set.
	/// </summary>
	private void FreeMainProps()
	{
		if (mainProps != null)
		{
			Control.packageManager.SetPropsDrag(mainProps.id, true);
			if (mainProps.texPicture != null)
			{
				Resource.FreeIcon(mainProps.strPictureName);
				mainProps.texPicture = null;
			}
			mainProps = null;
		}
	}
	
	public void SetStones(Props stone, bool isOnlyPutOne = true)
	{
		// A null or non-gem stone is ignored without a tip and without a cost recalculation.
		if (stone == null || stone.iBigType != PackageManager.iEnumBigType[2])
		{
			return;
		}
		bool tmp = false;
		// Single-placement mode puts the stone in the first empty slot only; tmp keeps the later
		// checks from filling more slots.
		if (isOnlyPutOne)
		{
			if (firstProps == null && !tmp)
			{
				firstProps = stone;
				tmp = true;
			}
			if (secondProps == null && !tmp)
			{
				secondProps = stone;
				tmp = true;
			}
			if (thirdProps == null && !tmp)
			{
				thirdProps = stone;
				tmp = true;
			}
		}
		else
		{
			// A stack of N can fill at most N slots in total, counting slots it already holds. The
			// same Props reference goes into each one, and the stack's own count is not changed here.
			int iCount = stone.iCurStack;
			if (firstProps != null && firstProps.id == stone.id)
			{
				iCount -= 1;
			}
			if (secondProps != null && secondProps.id == stone.id)
			{
				iCount -= 1;
			}
			if (thirdProps != null && thirdProps.id == stone.id)
			{
				iCount -= 1;
			}
			// For example, a stack of 2 already in slot 1 leaves iCount at 1, so an empty slot 2
			// receives it and slot 3 stays empty.
			int iStartCount = iCount;
			if (firstProps == null && iCount > 0)
			{
				firstProps = stone;
				iCount -= 1;
			}
			if (secondProps == null && iCount > 0)
			{
				secondProps = stone;
				iCount -= 1;
			}
			if (thirdProps == null && iCount > 0)
			{
				thirdProps = stone;
				iCount -= 1;
			}
			// The stone was placed at least once if the remaining count differs from the count
			// before placing. If no slot was free, the "full" tip is shown instead of locking the stone.
			if (iCount != iStartCount)
			{
				tmp = true;
			}
		}
		
		// The stone is locked only if it went into at least one slot; otherwise the "slots full"
		// tip is shown.
		if (tmp)
		{
			Control.packageManager.SetPropsDrag(stone.id, false);
		}
		else
		{
			Control.guiManager.OpenGUI( new TipsInfoGUI( 1, 3, "合成框已满，请先移除一颗宝石或拖动宝石进行替换！", CommonText.textColors[9], false ) );
		}
		// Runs in both cases, so a main item is cleared even when nothing was placed.
		CalculationGoldCost();
	}
	
	/// <summary>
	/// 飘字显示相应信息
	/// </summary>
	/// <param name="p">获得的物品</param>
	public void FlyTips(Props p)
	{
		if (p == null)
		{
			return;
		}
		// The item's quality indexes the colour table, so the name takes its quality colour while
		// the leading word uses colour 10.
		string commHex = Utils.ColorToHex(CommonText.textColors[10]);
		string propsHex = Utils.ColorToHex(CommonText.textColors[p.iQuality]);
		string text1 = "<color=" + commHex + ">获得</color>" +
						"<color=" + propsHex + ">【" + p.strName + "】</color>";
		
		// The text is queued to fly within the area centred on the main icon; DrawFlyString at the
		// end of ShowWindow renders it.
		Graphics.AddStringReadyToFly(
			text1,
			gdata,
			rectFlyResult, 2.0f, 30,
			CommonText.str18middleStyles[3]);
	}
	
	private void AoutoFoundComposeStones()
	{
		if (PackageManager.packageProps == null)
		{
			return;
		}

		// The main item is cleared even if the search later finds nothing.
		FreeMainProps();

		//查找所有可以合成的宝石
		List<Props> canComposeList = new List<Props>();
		int needCount = 3;
		int totalCount = 0;
		// The level scan below starts at 1 and runs up to the highest gem level in the bag.
		int maxPropsLevel = 1;
		foreach (Props p in PackageManager.packageProps)
		{
			if (p.iBigType == PackageManager.iEnumBigType[2])
			{
				canComposeList.Add(p);
				totalCount += p.iCurStack;
				if (p.iPropsLevel > maxPropsLevel)
				{
					maxPropsLevel = (int)p.iPropsLevel;
				}
			}
		}
		
		// Bags with fewer than three gems in total offer the shop instead of searching.
		if (canComposeList.Count <= 0 || totalCount < needCount)
		{
			BuyStonesQuestion tmp = new BuyStonesQuestion();
			QuestionGUI tmpQuestionGUI = new QuestionGUI( "您的宝石数量不足，是否前往商城购买？", tmp, CommonText.str18middleStyles[2]);
			Control.guiManager.OpenGUI( tmpQuestionGUI );
			return;
		}
		
		List<Props> gemList = new List<Props>();
		//从小级别宝石开始查找
		for (int l = 1; l <= maxPropsLevel; l++)
		{
			foreach (Props p in canComposeList)
			{
				if (p.iPropsLevel == l)
				{
					if (gemList.Count < needCount && p.iCurStack >= 1)
					{
						gemList.Add(p);
					}
					if (gemList.Count < needCount && p.iCurStack >= 2)
					{
						gemList.Add(p);
					}
					if (gemList.Count < needCount && p.iCurStack >= 3)
					{
						gemList.Add(p);
					}
					//已经查找到足够的宝石
					if (gemList.Count >= needCount)
					{
						break;
					}
				}
			}
			//已经查找到足够的宝石
			if (gemList.Count >= needCount)
			{
				break;
			}
			else
			{
				gemList = null;
				gemList = new List<Props>();
			}
		}
		
		// Each old occupant is unlocked, subject to the shared-id count, before the slot is
		// overwritten, and the new gem is then locked.
		if (gemList.Count >= needCount)
		{
			if (firstProps != null)
			{
				ResetPropsDragFlag(firstProps.id);
			}
			firstProps = gemList[0];
			Control.packageManager.SetPropsDrag(firstProps.id, false);
			
			if (secondProps != null)
			{
				ResetPropsDragFlag(secondProps.id);
			}
			secondProps = gemList[1];
			Control.packageManager.SetPropsDrag(secondProps.id, false);
			
			if (thirdProps != null)
			{
				ResetPropsDragFlag(thirdProps.id);
			}
			thirdProps = gemList[2];
			Control.packageManager.SetPropsDrag(thirdProps.id, false);
			
			//重新计算消耗
			CalculationGoldCost();
		}
		else
		{		
			BuyStonesQuestion tmp = new BuyStonesQuestion();
			QuestionGUI tmpQuestionGUI = new QuestionGUI( "未能找到可以进行合成的3个宝石！\n\n是否前往商城购买？", tmp, CommonText.str18middleStyles[2]);
			Control.guiManager.OpenGUI( tmpQuestionGUI );
		}
	}
}
