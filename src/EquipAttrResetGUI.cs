/*
 * A panel that lets the player drop one equipment item (iBigType equal to iEnumBigType[1]) into a
 * slot, shows its stats, its attribute stars and the reset material for its quality, and sends a
 * reset request. Init must run before Open or Draw because it creates gdata and guiRes, and Close
 * calls Free, which nulls both so Draw stops drawing. An item in the slot is locked from dragging
 * in the package, and the lock is released whenever the item leaves the slot. Material counts live
 * in the static EquipmentManager.equipResetNeed array, indexed by item quality. Button clicks in
 * ShowWindow go through GUIEvent.
 */
using UnityEngine;

public class EquipAttrResetGUI : IGUI
{
	private GUIResource guiRes;
	
	private GuiData gdata;
					
	/// <summary>
	/// Passed to GUIResource in Init, then overwritten there with the resolved window origin.
	/// </summary>
	private int startpositionX;
	private int startpositionY;

	/// <summary>
	/// The equipment in the slot, or null when the slot is empty.
	/// </summary>
	private Props mainProps;
	
	/// <summary>
	/// Drop target checked by ReceiveDragProps; it is the same rect as the equipment slot,
	/// rects[35].
	/// </summary>
	private Rect mianResponseRect;
	
	private Rect rectFlyResult;
	/// <summary>
	/// Seven star positions; the first iAttrQuality of them are drawn filled.
	/// </summary>
	private Rect[] rectStars;
	
	/// <summary>
	/// Only stores the position; nothing can be drawn until Init has run.
	/// </summary>
	public EquipAttrResetGUI(int x, int y)
	{
		startpositionX = x;
		startpositionY = y;
	}
	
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
		gdata.id = GUIDef.GUI_EquipAttrResetGUI;
		
		guiRes = new GUIResource("EquipAttrResetGUI", true, startpositionX, startpositionY);
		
		gdata.x = (int)guiRes.ox;
		gdata.y = (int)guiRes.oy;
	
		gdata.width = guiRes.width;
		gdata.height = guiRes.height;
		
		// From here on the fields hold the origin resolved by GUIResource, not the value given to
		// the constructor.
		this.startpositionX = gdata.x;
		this.startpositionY = gdata.y;
		
		mianResponseRect = guiRes.rects[35];
		rectFlyResult = guiRes.rects[20];
		
		// The stars come from rects 27 and 29 to 34, so index 28 is not in the order.
		rectStars = new Rect[7];
		rectStars[0] = guiRes.rects[27];
		rectStars[1] = guiRes.rects[29];
		rectStars[2] = guiRes.rects[30];
		rectStars[3] = guiRes.rects[31];
		rectStars[4] = guiRes.rects[32];
		rectStars[5] = guiRes.rects[33];
		rectStars[6] = guiRes.rects[34];
		
		
		// Loads the flashing selection frame used as a drop hint; Free unloads it with false.
		CommonTexture2.LoadSelectFrameSquare(true);
		
		// If the material table is not loaded, it is requested from equipmentManager; otherwise
		// each entry's count is refreshed from the package of type iEnumPackage[1].
		if(EquipmentManager.equipResetNeed == null)
		{
			Control.equipmentManager.InitEquipResetData(true, null);
		}
		else
		{
			for(int i = 0;i < EquipmentManager.equipResetNeed.Length;i++)
			{
				EquipmentManager.equipResetNeed[i].iCurStack = Control.packageManager.GetPropsNumByID(EquipmentManager.equipResetNeed[i].iPropsId,
					PackageManager.iEnumPackage[1]);
			}
		}
	}
	
	private void Free()
	{
		// Unlocks the held item in the package before the reference is dropped, so it can be
		// dragged again.
		if(mainProps != null)
		{
			Control.packageManager.SetPropsDrag(mainProps.id,true);
		}
		
		if(guiRes != null)
		{
			guiRes.Free();
			guiRes = null;
		}
		
		gdata = null;
		
		mainProps = null;
		
		CommonTexture2.LoadSelectFrameSquare(false);
		Graphics.FreeFlyIconAndString();
	}
	
	public void Action()
	{
	}
	
	public void Draw()
	{
		// gdata is null before Init and after Free, so this check is what makes Draw do nothing
		// then.
		if(gdata != null && gdata.isShow)
		{
			ShowWindow(gdata.id);
		}

	}
	
	private void ShowWindow(int windowID) 
	{ 
		// Draw order matters: each later call paints over the earlier ones in the same rect.
		GUI.DrawTexture(new Rect(gdata.x, gdata.y, gdata.width, gdata.height),Resource.uibgTexture[0]);
		
		GUI.DrawTexture(guiRes.rects[14], guiRes.images[14]);
		GUI.DrawTexture(guiRes.rects[3], guiRes.images[3]);
		GUI.DrawTexture(guiRes.rects[4], guiRes.images[4]);

		GUI.DrawTexture(guiRes.rects[8], guiRes.images[8]);
		GUI.DrawTexture(guiRes.rects[39], guiRes.images[39]);
		GUI.DrawTexture(guiRes.rects[40], guiRes.images[40]);
		GUI.DrawTexture(guiRes.rects[41], guiRes.images[41]);
		
		GUI.DrawTexture(guiRes.rects[45], guiRes.images[45]);
		GUI.DrawTexture(guiRes.rects[46], guiRes.images[46]);
		
		GUI.DrawTexture(guiRes.rects[5], guiRes.images[5]);
		GUI.DrawTexture(guiRes.rects[6], guiRes.images[6]);
		// Gold, ingot and YinPiao balances are read from the player every frame.
		GUI.Label(guiRes.rects[11], "" + PlayerManager.player.iGold, CommonText.str18rightStyles[2]);
		
		
		GUI.DrawTexture(guiRes.rects[1], guiRes.images[5]);
		GUI.DrawTexture(guiRes.rects[10], guiRes.images[10]);
		GUI.Label(guiRes.rects[7], "" + PlayerManager.player.iIngot, CommonText.str18rightStyles[2]);
		

		GUI.DrawTexture(guiRes.rects[9], guiRes.images[5]);
		GUI.DrawTexture(guiRes.rects[12], guiRes.images[12]);
		GUI.Label(guiRes.rects[13], "" + PlayerManager.player.iYinPiao, CommonText.str18rightStyles[2]);
		
		GUI.Label(guiRes.rects[102], "装备洗炼", CommonText.str22middleStyles[14]);
		
		// The empty slot frame is drawn first, and the item picture on top of it.
		GUI.DrawTexture(guiRes.rects[35], guiRes.images[35]);
		//装备显示
		if(mainProps != null)
		{
			if(mainProps.texPicture != null)
			{
				GUI.DrawTexture(guiRes.rects[35], mainProps.texPicture);
			}
			GUI.Label(guiRes.rects[36],mainProps.strName,CommonText.str18middleStyles[mainProps.iQuality]);
			
			if(mainProps.iEquipScore > 0)
			{
				GUI.Label(guiRes.rects[19], "战力：" + mainProps.iEquipScore, CommonText.str18middleStyles[9]);
			}
			
			// Clicking the filled slot raises event 1 to take the item out; the return skips the
			// rest of this frame.
			if(GUI.Button(guiRes.rects[35], string.Empty, CommonStyle.rectEmptyButtonStyle))
			{
				GUIEvent(1);
				return;
			}
		}
		
		GUI.DrawTexture(guiRes.rects[37], guiRes.images[35]);
		// The material entry is chosen by the item's quality; for example, iQuality 3 uses
		// equipResetNeed[3], so every quality must be a valid index into the array.
		if(EquipmentManager.equipResetNeed != null && mainProps != null && EquipmentManager.equipResetNeed[mainProps.iQuality] != null)
		{
			if(EquipmentManager.equipResetNeed[mainProps.iQuality].texPicture != null)
			{
				GUI.DrawTexture(guiRes.rects[37], EquipmentManager.equipResetNeed[mainProps.iQuality].texPicture);
			}
			// A count of zero or less uses style 9, any positive count uses style 10.
			if(EquipmentManager.equipResetNeed[mainProps.iQuality].iCurStack <= 0)
			{
				GUI.Label(guiRes.rects[37],"拥有:" +  EquipmentManager.equipResetNeed[mainProps.iQuality].iCurStack, CommonText.str14lowerrightStyles[9]);
			}
			else
			{
				GUI.Label(guiRes.rects[37],"拥有:" +  EquipmentManager.equipResetNeed[mainProps.iQuality].iCurStack, CommonText.str14lowerrightStyles[10]);
			}
			
			
			GUI.Label(guiRes.rects[38],EquipmentManager.equipResetNeed[mainProps.iQuality].strName, CommonText.str18middleStyles[EquipmentManager.equipResetNeed[mainProps.iQuality].iQuality]);
		}
		
		// While an equipment item is being dragged, the slot flashes to show where it can be
		// dropped.
		if(Control.packageManager.MoveProps != null)
		{
			if(Control.packageManager.MoveProps.iBigType == PackageManager.iEnumBigType[1])
			{
				Graphics.DrawFlashTexture(guiRes.rects[35], CommonTexture2.SelectFrameSquare);
			}
		}
		
		// Each stat row draws its label and background always, and its value only when an item is
		// in the slot.
		GUI.DrawTexture(guiRes.rects[54], guiRes.images[54]);
		GUI.Label(guiRes.rects[44], "攻       击", CommonText.str18leftStyles[14]);
		GUI.DrawTexture(guiRes.rects[48], guiRes.images[5]);
		if(mainProps != null)
		{
			GUI.Label(guiRes.rects[47], "" + mainProps.iAttack, CommonText.str18rightStyles[2]);
		}

		GUI.Label(guiRes.rects[49], "防       御", CommonText.str18leftStyles[14]);
		GUI.DrawTexture(guiRes.rects[50], guiRes.images[5]);
		if(mainProps != null)
		{
			GUI.Label(guiRes.rects[51], "" + mainProps.iDefense, CommonText.str18rightStyles[2]);
		}
		
		GUI.Label(guiRes.rects[52], "命       中", CommonText.str18leftStyles[14]);
		GUI.DrawTexture(guiRes.rects[53], guiRes.images[5]);
		if(mainProps != null)
		{
			GUI.Label(guiRes.rects[15], "" + mainProps.iHit, CommonText.str18rightStyles[2]);
		}
		

		GUI.Label(guiRes.rects[16], "闪       避", CommonText.str18leftStyles[14]);
		GUI.DrawTexture(guiRes.rects[17], guiRes.images[5]);
		if(mainProps != null)
		{
			GUI.Label(guiRes.rects[18], "" + mainProps.iDodge, CommonText.str18rightStyles[2]);
		}
		
		GUI.Label(guiRes.rects[58], "暴       击", CommonText.str18leftStyles[14]);
		GUI.DrawTexture(guiRes.rects[59], guiRes.images[5]);
		if(mainProps != null)
		{
			GUI.Label(guiRes.rects[60], "" + mainProps.iCrit, CommonText.str18rightStyles[2]);
		}
		
		GUI.Label(guiRes.rects[61], "破       防", CommonText.str18leftStyles[14]);
		GUI.DrawTexture(guiRes.rects[62], guiRes.images[5]);
		if(mainProps != null)
		{
			GUI.Label(guiRes.rects[63], "" + mainProps.iPoFang, CommonText.str18rightStyles[2]);
		}
		
		GUI.Label(guiRes.rects[64], "生命恢复", CommonText.str18leftStyles[14]);
		GUI.DrawTexture(guiRes.rects[65], guiRes.images[5]);
		if(mainProps != null)
		{
			GUI.Label(guiRes.rects[66],"" + mainProps.iHpAdd, CommonText.str18rightStyles[2]);
		}
		
		GUI.Label(guiRes.rects[67], "魔法恢复", CommonText.str18leftStyles[14]);
		GUI.DrawTexture(guiRes.rects[68], guiRes.images[5]);
		if(mainProps != null)
		{
			GUI.Label(guiRes.rects[69],"" + mainProps.iMpAdd, CommonText.str18rightStyles[2]);
		}
		
		GUI.Label(guiRes.rects[21], "生命上限", CommonText.str18leftStyles[14]);
		GUI.DrawTexture(guiRes.rects[22], guiRes.images[5]);
		if(mainProps != null)
		{
			GUI.Label(guiRes.rects[23],"" + mainProps.iHp, CommonText.str18rightStyles[2]);
		}
		

		GUI.Label(guiRes.rects[24], "法力上限", CommonText.str18leftStyles[14]);
		GUI.DrawTexture(guiRes.rects[25], guiRes.images[5]);
		if(mainProps != null)
		{
			GUI.Label(guiRes.rects[26],"" + mainProps.iMp, CommonText.str18rightStyles[2]);
		}
		
		// All seven stars are drawn empty first, then the filled ones are drawn over them.
		GUI.DrawTexture(guiRes.rects[27], guiRes.images[27]);
		GUI.DrawTexture(guiRes.rects[29], guiRes.images[27]);
		GUI.DrawTexture(guiRes.rects[30], guiRes.images[27]);
		GUI.DrawTexture(guiRes.rects[31], guiRes.images[27]);
		GUI.DrawTexture(guiRes.rects[32], guiRes.images[27]);
		GUI.DrawTexture(guiRes.rects[33], guiRes.images[27]);
		GUI.DrawTexture(guiRes.rects[34], guiRes.images[27]);
		
		
		if(mainProps != null)
		{
			
			// For example, iAttrQuality 4 fills stars 0 to 3, and a value of 9 stops at 7 because
			// of the break.
			for(int i = 0; i < mainProps.iAttrQuality; i++)
			{
				if(i >= rectStars.Length)
				{
					break;
				}
				GUI.DrawTexture(rectStars[i], guiRes.images[28]);
			}
		}
		
		
		// Event 0 leaves the panel; the return stops drawing for this frame.
		if(GUI.Button(guiRes.rects[55], string.Empty, CommonStyle.leaveButtonStyle2))
		{
			GUIEvent(0);
			return;
		}
			
		if(GUI.Button(guiRes.rects[56], "洗炼", CommonStyle.buttonStyle2))
		{
			GUIEvent(2);
		}
		// Drawn last so the flying text stays on top of the panel.
		Graphics.DrawFlyString();
	}
	
	/// <summary>
	/// Always returns 0.
	/// </summary>
	public int CurrentClickButton()
	{
		return 0;
	}
	
	
	public void DrawHintBox(Rect targetposition,bool showme,HintType type)
	{
	}
	
	public GuiData GetGUIData()
	{
		return gdata;
	}
	
	/// <summary>
	/// Routes button events: 0 opens the equipment panel on the left side and resets the package
	/// filter, 1 empties the slot, and 2 starts a reset.
	/// </summary>
	public void GUIEvent(int eventType)
	{
		
		// The event type is recorded before the focus and input check, so it is stored even when
		// the event is then ignored.
		Control.guiManager.currentGUIStatusType = eventType;
		if(!gdata.isFocus || !Control.inputManager.GetState())
		{
			return;
		}
		
		Control.audioManager.PlayUISound("ui/sg_yx_dianji",false);
		Control.guiManager.CloseGUI(GUIDef.GUI_TipsInfoGUI);
		if(eventType == 0)
		{
			FullScreenGUI fg = (FullScreenGUI)Control.guiManager.FindGUI(GUIDef.GUI_FullScreenGUI);
			if(fg != null)
			{
				IGUI gui = new PlayerEquipGUI(0,0);
				fg.SetLeftIGUI(gui);
			}
			
			Control.packageManager.SetPackageShowAllType();
			
		}
		else if(eventType == 1)
		{
			// Only reached from the slot button, which is drawn only while mainProps is set.
			Control.packageManager.SetPropsDrag(mainProps.id,true);
			mainProps = null;
		}
		else if(eventType == 2) //洗炼
		{
			if(mainProps != null && EquipmentManager.equipResetNeed != null && EquipmentManager.equipResetNeed[mainProps.iQuality] != null)
			{
				if(EquipmentManager.equipResetNeed[mainProps.iQuality].iCurStack > 0)
				{
					// From 6 stars up, a confirmation dialog carrying the item id is shown; below
					// 6, the reset request is sent straight away.
					if(mainProps.iAttrQuality >= 6)
					{
						EquipResetQuestion eqr = new EquipResetQuestion();
						eqr.SetData(mainProps.id);
						QuestionGUI questionGUI = new QuestionGUI(string.Format("该装备已达{0}星，确认继续洗炼？", mainProps.iAttrQuality),eqr,null, -1f);
						Control.guiManager.OpenGUI(questionGUI);
					}
					else
					{
						Control.equipmentManager.ResetEquipmentAttr(true, mainProps.id, null);
					}
					
				}
				else
				{
					// With no material left, a two-button question dialog opens and its handler
					// takes over instead of sending a request.
					HolyBeastGetWuXingQuestion hbwx = new HolyBeastGetWuXingQuestion();
						
					QuestionGUI questionGUI = new QuestionGUI("您的<color=red>洗炼石</color>不足！\n\n是否前往商城购买？", string.Empty,"前往","取消",hbwx, CommonText.str18middleStyles[2], -1f);
					Control.guiManager.OpenGUI(questionGUI);
				}
			}
		}
	}
	
	public void SetFoucs(bool ok)
	{
		gdata.isFocus = ok;
	}
		
	/// <summary>
	/// Always returns false, whether or not the item was taken; only equipment dropped inside the
	/// slot rect replaces the current item.
	/// </summary>
	public bool ReceiveDragProps(Props dragProps, Vector2 mousePosition)
	{
		if(dragProps.iBigType != PackageManager.iEnumBigType[1])
		{
			return false;
		}
		if(mianResponseRect.Contains(mousePosition))
		{
			if(mainProps != null)
			{
				Control.packageManager.SetPropsDrag(mainProps.id,true);
				mainProps = null;
			}
			SetMainEquip(dragProps);
			return false;
		}
		return false;
	}
	
	/// <summary>
	/// With isNeedCalculate true, every non-null material entry is recounted from the package; with
	/// false, one unit is taken off the current item's material after a reset.
	/// </summary>
	public void ModifyStonesNum(bool isNeedCalculate = false)
	{
		if(EquipmentManager.equipResetNeed == null)
		{
			return;
		}
		
		if(isNeedCalculate)
		{
			for(int i = 0;i < EquipmentManager.equipResetNeed.Length;i++)
			{
				if(EquipmentManager.equipResetNeed[i] == null)
				{
					continue;
				}
				EquipmentManager.equipResetNeed[i].iCurStack = Control.packageManager.GetPropsNumByID(EquipmentManager.equipResetNeed[i].iPropsId,
					PackageManager.iEnumPackage[1]);
			}
		}
		else
		{
			if(mainProps != null && EquipmentManager.equipResetNeed[mainProps.iQuality] != null)
			{
				if(EquipmentManager.equipResetNeed[mainProps.iQuality].iCurStack > 0)
				{
					// Only decrements while the count is above zero, so it never goes negative
					// here; then it shows the success text and recomputes the score.
					EquipmentManager.equipResetNeed[mainProps.iQuality].iCurStack--;
					FlyTips();
					CalCulateEquipScore();
				}
			}
		}
	}
	
	public void SetMainEquip(Props main)
	{
		if(main == null || main.iBigType != PackageManager.iEnumBigType[1])
		{
			return;
		}
		
		// If the item still needs its details, they are requested and the method returns without
		// changing the slot.
		if(main.isNeedUpdate)
		{
			Control.packageManager.InitSelectProps(true,main.id, main.iPropsId,-1, null);
			return;
		}
		
		if(mainProps != null)
		{
			// The previous item is unlocked before the new one is taken in and locked.
			Control.packageManager.SetPropsDrag(mainProps.id,true);
		}
		
		mainProps = main;
		Control.packageManager.SetPropsDrag(mainProps.id,false);
		
		// Any binding other than iEnumBinDing[4] shows a notice that the item will become bound
		// after a reset.
		if(mainProps != null && mainProps.iBinDing != PackageManager.iEnumBinDing[4])
		{
			ShowInfoGUI showGUI = new ShowInfoGUI(true,"温馨提示：洗炼后的装备将变为【<color=#ff5454>已绑定</color>】！",string.Empty,null);
			Control.guiManager.OpenGUI(showGUI);
		}
		CalCulateEquipScore();
	}
	
	public void FlyTips()
	{
		// The text flies from rectFlyResult and is drawn by the Graphics.DrawFlyString call at the
		// end of ShowWindow.
		Graphics.AddStringReadyToFly("洗炼成功",gdata,rectFlyResult,2.0f,30,CommonText.str18middleStyles[3]);
	}
	
	
	/// <summary>
	/// Stores the score on the item itself; ShowWindow shows it only when it is above zero.
	/// </summary>
	private void CalCulateEquipScore()
	{
		if(mainProps != null)
		{
			mainProps.iEquipScore = Control.equipmentManager.CalCulateEquipScore(mainProps);
		}
	}
}
