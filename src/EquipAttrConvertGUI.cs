/*
 * Moves the enhancement level from one piece of equipment to another. The first slot takes an item
 * whose current enhancement is above zero. The second slot takes an item with zero current
 * enhancement and a nonzero maximum. Items come in through ReceiveDragProps or SetMainEquip, and
 * each placement recomputes the gold cost. Draw renders both slots, the balances and the cost each
 * frame, and sends clicks to GUIEvent: 0 leaves the window, 1 and 2 empty a slot, 3 starts the
 * transfer. Init must run before Open or Draw because it creates gdata and guiRes, and Close frees
 * them so Draw stops.
 */
using System;
using UnityEngine;

public class EquipAttrConvertGUI:IGUI
{
	private GUIResource guiRes;
	private GuiData gdata;
	private int startpositionX;
	private int startpositionY;
	/// <summary>
	/// Source slot; it is only assigned an item whose iCurStrengthen is above 0.
	/// </summary>
	private Props firstProps;
	/// <summary>
	/// Target slot; it is only assigned an item with iCurStrengthen 0 and iMaxStrengthen above 0.
	/// </summary>
	private Props secondProps;
	/// <summary>
	/// Drop areas tested by ReceiveDragProps, copied in Init from the same rects that draw the two
	/// slot frames.
	/// </summary>
	private Rect firstResponseRect;
	private Rect secondResponseRect;
	
	/// <summary>
	/// Set by CalculationGoldCost only while both slots are filled; emptying a slot or calling
	/// SetNewAttr resets it to 0.
	/// </summary>
	private int iCostGold;
	/// <summary>
	/// Digit images indexed by digit value, so index 7 is drawn for a 7.
	/// </summary>
	private Texture2D[] numberTextures;
	/// <summary>
	/// Area where FlyTips queues its success string.
	/// </summary>
	private Rect rectFlyResult;
	//--------------------------------------------------------------
	//构造函数.
	public EquipAttrConvertGUI(int x,int y) 
	{
		// The requested position only; Init passes it to GUIResource and then overwrites it with
		// the resolved origin.
		startpositionX = x;
		startpositionY = y;
	}
	//打开界面.
	public void Open ()
	{
		// gdata exists only after Init, so Open must follow Init.
		gdata.isShow = true;
	}
	//关闭界面.
	public void Close ()
	{
		this.Free();
	}
	//初始化界面的数据和资源.
	public void Init ()
	{
		gdata = new GuiData();
		gdata.isShow = false;
		gdata.id = GUIDef.GUI_EquipAttrConvertGUI;
		
		// Every rects and images index used below refers to this resource.
		guiRes = new GUIResource("EquipAttrConvertGUI",true,startpositionX,startpositionY);
		
		gdata.x = (int)guiRes.ox;					
		gdata.y = (int)guiRes.oy;					
		gdata.width = guiRes.width;				
		gdata.height = guiRes.height;			
		startpositionX = gdata.x;
		startpositionY = gdata.y;
		
		firstResponseRect = guiRes.rects[15];
		secondResponseRect = guiRes.rects[17];
		rectFlyResult = guiRes.rects[16];
		
		// If a load returns null, DrawPicNumber falls back to a text label for that digit.
		numberTextures = new Texture2D[10];
		for(int i=0;i<numberTextures.Length;i++)
		{
			numberTextures[i] = Resources.Load("UI3/number/sys1_num_00"+i,typeof(Texture2D)) as Texture2D;
		}
		
		// Paired with the LoadSelectFrameSquare(false) call in Free.
		CommonTexture2.LoadSelectFrameSquare(true);
	}
	//销毁界面及资源.
	private void Free()
	{
		// Each item still held is passed to SetPropsDrag with true before the references are
		// dropped.
		if(firstProps != null)
		{
			Control.packageManager.SetPropsDrag(firstProps.id,true);
		}
		if(secondProps != null)
		{
			Control.packageManager.SetPropsDrag(secondProps.id,true);
		}
		if(guiRes != null)
		{
			guiRes.Free();
			guiRes = null;
		}
		// With gdata null, Draw draws nothing after Close.
		gdata = null;
		firstProps = null;
		secondProps = null;
		
		for(int i=0; i<numberTextures.Length; i++)
		{
			Resources.UnloadAsset(numberTextures[i]);
		}
		
		CommonTexture2.LoadSelectFrameSquare(false);
		Graphics.FreeFlyIconAndString();
	}

	public void Action()
	{
		
	}
	//绘制界面.
	public void Draw ()
	{
		if(gdata != null && gdata.isShow)
		{
			ShowWindow(gdata.id);
		}
	}
	//绘制界面.
	private void ShowWindow(int windowID)
	{
		//设置界面的背景.
		GUI.DrawTexture(new Rect(gdata.x,gdata.y,gdata.width,gdata.height),Resource.uibgTexture[0]);
		
		GUI.DrawTexture(guiRes.rects[14],guiRes.images[14]);
		GUI.DrawTexture(guiRes.rects[3],guiRes.images[3]);
		GUI.DrawTexture(guiRes.rects[4],guiRes.images[4]);
		GUI.DrawTexture(guiRes.rects[8],guiRes.images[8]);
		
		GUI.DrawTexture(guiRes.rects[39],guiRes.images[39]);
		GUI.DrawTexture(guiRes.rects[40],guiRes.images[40]);
		GUI.DrawTexture(guiRes.rects[41],guiRes.images[41]);
		GUI.DrawTexture(guiRes.rects[45],guiRes.images[45]);
		GUI.DrawTexture(guiRes.rects[46],guiRes.images[46]);
			
		//----------金币--------------------
			
		GUI.DrawTexture(guiRes.rects[5],guiRes.images[5]);
		GUI.DrawTexture(guiRes.rects[6],guiRes.images[6]);
		GUI.Label(guiRes.rects[11],""+PlayerManager.player.iGold,CommonText.str18rightStyles[2]);
		
		GUI.DrawTexture(guiRes.rects[1],guiRes.images[5]);
		GUI.DrawTexture(guiRes.rects[10],guiRes.images[10]);
		GUI.Label (guiRes.rects[7],""+PlayerManager.player.iIngot,CommonText.str18rightStyles[2]);
		
		GUI.DrawTexture(guiRes.rects[9],guiRes.images[5]);
		GUI.DrawTexture(guiRes.rects[12],guiRes.images[12]);
		GUI.Label (guiRes.rects[13],""+PlayerManager.player.iYinPiao,CommonText.str18rightStyles[2]);
		
		
		GUI.Label(guiRes.rects[102],"强化转移",CommonText.str22middleStyles[14]);
	
		
		GUI.DrawTexture(guiRes.rects[15],guiRes.images[15]);
		if(firstProps != null)
		{
			if(firstProps.texPicture != null)
			{
				GUI.DrawTexture(guiRes.rects[29],firstProps.texPicture);
			}
			
			// iQuality indexes the style array, so the name's style follows the item's quality.
			GUI.Label(guiRes.rects[75],firstProps.strName,CommonText.str18middleStyles[firstProps.iQuality]);
			
			// The current level puts its tens digit in rects[21] and its ones digit in rects[22].
			DrawPicNumber(guiRes.rects[21],guiRes.rects[22],firstProps.iCurStrengthen);
			GUI.DrawTexture(guiRes.rects[23],guiRes.images[23]);
			// A single-digit maximum is drawn in rects[24], where a two-digit maximum starts. A
			// max of 8 draws "8" at 24; a max of 12 draws "1" at 24 and "2" at 25.
			if(firstProps.iMaxStrengthen<10)
			{
				DrawPicNumber(guiRes.rects[25],guiRes.rects[24],firstProps.iMaxStrengthen);
			}
			else
			{
				DrawPicNumber(guiRes.rects[24],guiRes.rects[25],firstProps.iMaxStrengthen);
			}
			
			// An invisible button over the icon empties the slot. The return skips the rest of
			// this frame's drawing after the click.
			if(GUI.Button(guiRes.rects[29],"",CommonStyle.rectEmptyButtonStyle))
			{
				GUIEvent (1);
				return;
			}
			
		}
		else
		{
			
		}
		// Flashes the source slot while the dragged item meets the same conditions
		// ReceiveDragProps applies for that slot.
		if(Control.packageManager.MoveProps != null
			&& Control.packageManager.MoveProps.iBigType==PackageManager.iEnumBigType[1]
			&& Control.packageManager.MoveProps.iCurStrengthen>0)
		{
			Graphics.DrawFlashTexture(guiRes.rects[29],CommonTexture2.SelectFrameSquare);
		}
		
		
		// The arrow flashes only while a transfer is possible in principle.
		if(firstProps!=null && firstProps.iCurStrengthen>0 && secondProps != null)
		{
			Graphics.DrawFlashTexture(guiRes.rects[16],guiRes.images[16]);
		}
		else
		{
			GUI.DrawTexture(guiRes.rects[16],guiRes.images[16]);
		}
		
		GUI.DrawTexture(guiRes.rects[17],guiRes.images[15]);
		if(secondProps != null)
		{
			if(secondProps.texPicture != null)
			{
				GUI.DrawTexture(guiRes.rects[18],secondProps.texPicture);
			}
			
			GUI.Label(guiRes.rects[19],secondProps.strName,CommonText.str18middleStyles[secondProps.iQuality]);
			
			DrawPicNumber(guiRes.rects[20],guiRes.rects[26],secondProps.iCurStrengthen);
			GUI.DrawTexture(guiRes.rects[27],guiRes.images[23]);
			if(secondProps.iMaxStrengthen <10)
			{
				DrawPicNumber(guiRes.rects[30],guiRes.rects[28],secondProps.iMaxStrengthen);
			}
			else
			{
				DrawPicNumber(guiRes.rects[28],guiRes.rects[30],secondProps.iMaxStrengthen);
			}
			
			
			if(GUI.Button(guiRes.rects[18],"",CommonStyle.rectEmptyButtonStyle) )
			{
				GUIEvent (2);
				return;
			}			
		}
		else
		{
			
		}
		// Flashes the target slot under the same rules ReceiveDragProps uses for the second area.
		if(Control.packageManager.MoveProps != null
			&& Control.packageManager.MoveProps.iBigType==PackageManager.iEnumBigType[1]
			&& Control.packageManager.MoveProps.iCurStrengthen==0
			&& Control.packageManager.MoveProps.iMaxStrengthen>0)
		{
			Graphics.DrawFlashTexture(guiRes.rects[18],CommonTexture2.SelectFrameSquare);
		}
		
		
		
		GUI.DrawTexture(guiRes.rects[33],guiRes.images[33]);
		GUI.Label(guiRes.rects[31],"说明：",CommonText.str18upperleftStyles[10]);
		GUI.Label(guiRes.rects[32],"将一件已强化装备的强化等级转移到一件未强化的装备上，强化等级一定概率下降0-3级。",CommonText.str18upperleftStyles[2]);
		
		
		//花费说明
		GUI.DrawTexture(guiRes.rects[36], guiRes.images[5]);
		
		GUI.DrawTexture(guiRes.rects[37], guiRes.images[6]);
		GUI.Label(guiRes.rects[38],"花费黄金：", CommonText.str18leftStyles[14]);
		// When the cost exceeds the player's gold, the amount is drawn in a different style.
		if (iCostGold > PlayerManager.player.iGold) 
		{
			GUI.Label(guiRes.rects[42], "" + iCostGold, CommonText.str18rightStyles[9]);
		}
		else 
		{
			GUI.Label(guiRes.rects[42], "" + iCostGold, CommonText.str18rightStyles[0]);
		}
		
		
		//确认按钮
		GUI.DrawTexture(guiRes.rects[54], guiRes.images[33]);
		//quxiao
		if (GUI.Button(guiRes.rects [55], "", CommonStyle.leaveButtonStyle2)) 
		{
			GUIEvent (0);
			return;
		}
		
		// The button is drawn gray unless the source is enhanced and the target is at zero. The
		// gray button's click result is ignored, so it does nothing.
		if(firstProps == null || firstProps.iCurStrengthen<=0 ||secondProps==null||secondProps.iCurStrengthen!=0)
		{
			GUI.Button(guiRes.rects[56],"强化转移", CommonStyle.buttonGrayStyle2);
		}
		else
		{
		//querenqianghuazhuanyi
			if (GUI.Button (guiRes.rects [56],"强化转移",CommonStyle.buttonStyle2)) 
			{
				GUIEvent (3);
			}
		}
		
		// Draws queued fly strings, such as the one FlyTips adds.
		Graphics.DrawFlyString();
	}
	//获取界面当前被按钮.注意是GUIEvent()方法中的内容被点击.
	public int CurrentClickButton()
	{
		// Always returns 0.
		return 0;
	}
	//绘制文字提示.
	public void DrawHintBox(Rect targetposition,bool showme,HintType type)
	{

	}
	//获取界面的数据.
	public GuiData GetGUIData ()
	{
		return gdata;
	}
	//界面点击事件.
	public void GUIEvent(int eventType)
	{
		// The status is recorded before the focus check, so it is set even when the click is then
		// ignored.
		Control.guiManager.currentGUIStatusType = eventType;		
		// Clicks are ignored while the window is unfocused or the input manager's state is false.
		if(!gdata.isFocus || !Control.inputManager.GetState()) return;
		Control.audioManager.PlayUISound ("ui/sg_yx_dianji",false);
		
		Control.guiManager.CloseGUI(GUIDef.GUI_TipsInfoGUI);
		
		// Event 0 replaces the full-screen window's left panel with a new PlayerEquipGUI and
		// resets the package view.
		if(eventType == 0)
		{
			FullScreenGUI fullScreenGUI = (FullScreenGUI)Control.guiManager.FindGUI(GUIDef.GUI_FullScreenGUI);
			if(fullScreenGUI!=null)
			{
				PlayerEquipGUI playerEquipGUI = new PlayerEquipGUI(0,0);
				fullScreenGUI.SetLeftIGUI(playerEquipGUI);
			}
			
			Control.packageManager.SetPackageShowAllType();
		}
		else if(eventType == 1)
		{
			// The item is handed back through SetPropsDrag, and the cost returns to 0 because a
			// slot is empty.
			Control.packageManager.SetPropsDrag(firstProps.id,true);
			firstProps = null;
			
			iCostGold = 0;
		}
		else if(eventType == 2)
		{
			Control.packageManager.SetPropsDrag(secondProps.id,true);
			secondProps = null;
			
			iCostGold = 0;
		}
		else if(eventType == 3)
		{
			// Gold is checked here because the enabled button does not check it.
			if(iCostGold > PlayerManager.player.iGold)
			{
				Control.guiManager.OpenGUI(new TipsInfoGUI(1,1,"黄金不足！",false));
				return;
			}
			
			// If the target's maximum covers the source level, the transfer runs directly by slot
			// positions. Otherwise a question window asks first; for example, a source at +12 and
			// a target max of 10 open the question.
			if(secondProps.iMaxStrengthen >= firstProps.iCurStrengthen)
			{
				Control.equipmentManager.ConvertEquipmentAttr(true,firstProps.iWeiZhi,secondProps.iWeiZhi,null);
			}
			else
			{
				//转移时，最大强化值过低，将下降.
				EquipAttrConvertQuestion equipAttrConvertEvent = new EquipAttrConvertQuestion();
				equipAttrConvertEvent.SetData(firstProps.iWeiZhi,secondProps.iWeiZhi);
				QuestionGUI questionGUI = new QuestionGUI("接受强化转移的装备，最大强化值过低，是否继续转移？",equipAttrConvertEvent,null,-1);
				
				Control.guiManager.OpenGUI(questionGUI);
			}
		}
	}
	//设置界面的焦点状态.
	public void SetFoucs (bool ok)
	{
		gdata.isFocus = ok;
	}
	//获取界面是否接受拖动物品.
	public bool ReceiveDragProps(Props dragProps,Vector2 mousePosition)
	{
		// Items of any other big type are rejected with no message.
		if(dragProps.iBigType != PackageManager.iEnumBigType[1])
		{
			return false;
		}
		
		// The first area is tested before the second; a point in neither area returns false.
		if(firstResponseRect.Contains(mousePosition))
		{
			if(dragProps.iCurStrengthen>0)
			{
				// Replacing an item hands the old one back before storing the new one.
				if(firstProps!=null)
				{
					Control.packageManager.SetPropsDrag(firstProps.id,true);
				}
				
				firstProps = dragProps;
				CalculationGoldCost();
				return true;
			}
			else
			{
				Control.guiManager.OpenGUI(new TipsInfoGUI(1,2,"请放入已强化装备！",false));
				return false;
			}
		}
		else if(secondResponseRect.Contains(mousePosition))
		{
			if(dragProps.iCurStrengthen ==0)
			{
				// A target whose maximum is 0 can never hold a level, so it is refused.
				if(dragProps.iMaxStrengthen ==0)
				{
					Control.guiManager.OpenGUI(new TipsInfoGUI(1,2,"该装备不可接受强化！",false));
					return false;
				}
				
				if(secondProps != null)
				{
					Control.packageManager.SetPropsDrag(secondProps.id,true);
				}
				
				secondProps = dragProps;
				CalculationGoldCost();
				//绑定属性
				if(secondProps.iBinDing == PackageManager.iEnumBinDing[1]
					||secondProps.iBinDing == PackageManager.iEnumBinDing[2])
				{
					Control.guiManager.OpenGUI(new ShowInfoGUI(true,
						"接受强化转移的装备将变为【<color=#ff5454>已绑定</color>】！",
						string.Empty,null));
					
				}
				
				return true;
			}
			else
			{
				Control.guiManager.OpenGUI(new TipsInfoGUI(1,2,"请放入未强化装备！",false));
				return false;
			}
		}
		
		return false;
	}
	
	/// <summary>
	/// Requires both slots to be filled. It overwrites both current levels with the given values
	/// and clears the cost without recalculating it.
	/// </summary>
	public void SetNewAttr(int firstStrengthen,int secondStrengthen)
	{
		firstProps.iCurStrengthen = firstStrengthen;
		secondProps.iCurStrengthen = secondStrengthen;
		
		iCostGold = 0;
	}
	
	private void CalculationGoldCost()
	{
		// If either slot is empty, the previous cost is kept.
		if(firstProps != null && secondProps != null)
		{
			//强化转移费用 = 3 * Pow(（原属性强化值 + 1），2） *Pow(装备等级, 1.2) * Abs(原装备品质 – 目标装备品质)
			
			float exp1 = 3 * Mathf.Pow((firstProps.iCurStrengthen+1),2);
			float exp2 = Mathf.Pow(firstProps.iLevel, 1.2f);
			float exp3 = Mathf.Abs( firstProps.iQuality - secondProps.iQuality );
			
			// Example: level +5, item level 20, qualities 3 and 1. That gives 3*36 = 108, times
			// 20^1.2 ≈ 36.41, times 2 ≈ 7864.6, floored to 7864. Equal qualities give a cost of 0.
			iCostGold = (int)Mathf.Floor(exp1 * exp2 * exp3);
		}
		
	}
	
	public void SetMainEquip(Props main)
	{
		// A null item or an item that is not equipment is ignored.
		if(main == null || main.iBigType != PackageManager.iEnumBigType[1])
		{
			return;
		}
		
		// An enhanced item goes to the source slot, and an unenhanced item with a nonzero maximum
		// goes to the target slot. Anything else is ignored.
		if(main.iCurStrengthen > 0)
		{
			if(firstProps!=null)
			{
				Control.packageManager.SetPropsDrag(firstProps.id,true);
			}
			
			firstProps = main;
			
			// Unlike the drop path, the newly placed item is passed to SetPropsDrag with false.
			Control.packageManager.SetPropsDrag(firstProps.id,false);
			
			CalculationGoldCost();
		}
		else if(main.iMaxStrengthen>0)
		{
			if(secondProps!=null)
			{
				Control.packageManager.SetPropsDrag(secondProps.id,true);
			}
			
			secondProps = main;
			Control.packageManager.SetPropsDrag(secondProps.id,false);
			CalculationGoldCost();
			//绑定属性
			if(secondProps.iBinDing == PackageManager.iEnumBinDing[1]
				||secondProps.iBinDing == PackageManager.iEnumBinDing[2])
			{
				Control.guiManager.OpenGUI(new ShowInfoGUI(true,
					"接受强化转移的装备将变为【<color=#ff5454>已绑定</color>】！",
					string.Empty,null));
				
			}
		}
	}
	
	private void DrawPicNumber(Rect rectTen,Rect rectOne,int number)
	{
		if(numberTextures==null || numberTextures.Length != 10)
			return;
		
		// A negative value is drawn by its magnitude.
		number = Mathf.Abs(number);
		
		// The tens digit is drawn only when it is nonzero, so 7 draws one image at rectOne and 15
		// draws "1" and "5".
		int ten = number/10;
		int one = number%10;
		
		if(ten > 0)
		{
			if(numberTextures[ten] != null)
			{
				GUI.DrawTexture(rectTen,numberTextures[ten]);
			}
			else
			{
				GUI.Label(rectTen,""+ten);
			}
		}
		
		if(numberTextures[one] != null)
		{
			GUI.DrawTexture(rectOne,numberTextures[one]);
		}
		else
		{
			GUI.Label(rectOne,""+one);
		}
		
	}
	
	public void FlyTips()
	{
		// The string is queued against gdata at rectFlyResult and shown by the DrawFlyString call
		// in ShowWindow.
		Graphics.AddStringReadyToFly("转移成功",gdata,rectFlyResult,2,30,
		CommonText.str18middleStyles[3]);
	}

}
