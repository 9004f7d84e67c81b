/*
 * Runs an immediate-mode Unity window for taking gems off one equipment item. An item arrives by
 * drag (ReceiveDragProps) or through SetMainEquip, which locks its drag in the package and
 * requests any missing stone descriptions that SetStonesDes later fills in. Each frame Draw calls
 * ShowWindow, whose buttons route through GUIEvent with a code: 0 leaves, 1 clears the item, 2
 * removes the selected stone, 3 removes all stones and 4 selects a stone. Removal requests go to
 * equipmentManager.StonesRemoved with a 1-based hole number, the same numbering UpdateMainEquip
 * takes. Init must run before Open, Draw or GUIEvent, since it creates gdata and guiRes and Free
 * nulls them.
 */
using UnityEngine;

public class EquipRemoveStonesGUI : IGUI
{
	private GUIResource guiRes;
	private GuiData gdata;
	
	/// <summary>
	/// Holds the requested origin from the constructor; Init overwrites it with the origin resolved
	/// by GUIResource.
	/// </summary>
	private int startpositionX;
	private int startpositionY;
		
	/// <summary>
	/// While set, this item's package drag flag is false; FreeMainEquipData and Free set it back to
	/// true.
	/// </summary>
	private Props mainEquip = null;
	private Rect mainEquipRect;
	/// <summary>
	/// Five slot rects built in Init; stones past the fifth are never drawn.
	/// </summary>
	private Rect[] stonesRects;
	private Rect rectFlyResult;
	
	/// <summary>
	/// Index into mainEquip.aStones of the selected stone, or -1 for none; FreeMainEquipData and
	/// UpdateMainEquip reset it.
	/// </summary>
	private int iSelectStonesIndex = -1;
	
	/// <summary>
	/// Gold for the selected stone; iTotalCost is the sum over all stones, filled by
	/// CalculationTotalCost.
	/// </summary>
	private int iCostGold = 0;
	private int iTotalCost = 0;

	public EquipRemoveStonesGUI(int x,int y)
	{
		startpositionX = x;
		startpositionY = y;
	}
	
	public void Open()
	{
		gdata.isShow = true;
	}
	
	/// <summary>
	/// Free nulls gdata, so a closed window needs a new Init before Open can be used again.
	/// </summary>
	public void Close()
	{
		Free();
	}
	
	public void Init()
	{
		gdata = new GuiData();
		gdata.isShow = false;
		gdata.id = GUIDef.GUI_EquipRemoveStonesGUI;

		guiRes = new GUIResource("EquipRemoveStonesGUI", true, startpositionX, startpositionY);
		
		gdata.x = (int)guiRes.ox;
		gdata.y = (int)guiRes.oy;
		gdata.width = guiRes.width;
		gdata.height = guiRes.height;
		startpositionX = gdata.x;
		startpositionY = gdata.y;
		
		// The equipment icon, the drop target and the fly-text position all share rects[20].
		mainEquipRect = guiRes.rects[20];
		rectFlyResult = guiRes.rects[20];
		
		stonesRects = new Rect[5];
		// Slots sit side by side: slot i is at rects[15].x + i * rects[25].width, so with a width
		// of 60, slot 3 is offset by 180.
		for(int i=0;i<stonesRects.Length;i++)
		{
			float ax = i*guiRes.rects[25].width;
			stonesRects[i] = new Rect(guiRes.rects[15].x+ax , guiRes.rects[15].y,guiRes.rects[15].width,guiRes.rects[15].height);
		}
		
		// These shared textures are loaded with true here and released with false in Free.
		CommonTexture2.LoadPropsBGLockRound(true);
		CommonTexture2.LoadSelectFrameRound(true);
		CommonTexture2.LoadSelectFrameSquare(true);
	}

	private void Free()
	{
		// The item's drag permission is given back before the reference is dropped.
		if(mainEquip != null)
		{
			Control.packageManager.SetPropsDrag(mainEquip.id, true);
		}
	
		if(guiRes != null)
		{
			guiRes.Free();
			guiRes = null;
		}

		gdata = null;
		mainEquip = null;
		
		CommonTexture2.LoadPropsBGLockRound(false);
		CommonTexture2.LoadSelectFrameRound(false);
		CommonTexture2.LoadSelectFrameSquare(false);
	}

	public void Action()
	{
	}
	
	public void Draw()
	{
		// gdata is null after Free, so this check stops drawing a closed window.
		if(gdata != null && gdata.isShow)
		{ 
			ShowWindow(gdata.id);
		}
	}
	
	private void ShowWindow(int windowID)
	{
		//背景图片
		GUI.DrawTexture(new Rect(gdata.x, gdata.y, gdata.width, gdata.height), Resource.uibgTexture[0]);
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
		GUI.Label(guiRes.rects[11], "" + PlayerManager.player.iGold, CommonText.str18rightStyles[2]);

		GUI.DrawTexture(guiRes.rects[1], guiRes.images[5]);
		GUI.DrawTexture(guiRes.rects[10],guiRes.images[10]);
		GUI.Label(guiRes.rects[7], "" + PlayerManager.player.iIngot, CommonText.str18rightStyles[2]);
		
		GUI.DrawTexture(guiRes.rects[9], guiRes.images[5]);
		GUI.DrawTexture(guiRes.rects[12],guiRes.images[12]);
		GUI.Label(guiRes.rects[13], "" + PlayerManager.player.iYinPiao, CommonText.str18rightStyles[2]);
		
		GUI.Label(guiRes.rects[102], "宝石拆除", CommonText.str22middleStyles[14]);
		
		//待操作的物品,装备
		if(mainEquip != null)
		{
			if(mainEquip.texPicture != null)
			{
				GUI.DrawTexture(guiRes.rects[20], mainEquip.texPicture);
			}
			GUI.Label(guiRes.rects[75], mainEquip.strName, CommonText.str18middleStyles[mainEquip.iQuality]);
			
			// This transparent button over the icon clears the item (event 1); the return skips
			// the rest of this frame because mainEquip may now be null.
			if(GUI.Button(guiRes.rects[20], "", CommonStyle.rectEmptyButtonStyle))
			{
				GUIEvent(1);
				return;
			}
		}
		// While an item of the equipment big type is being dragged, the drop slot flashes.
		if(Control.packageManager.MoveProps != null && Control.packageManager.MoveProps.iBigType == 
			PackageManager.iEnumBigType[1])
		{
			Graphics.DrawFlashTexture(guiRes.rects[20],CommonTexture2.SelectFrameSquare);
		}
		
		// Empty slot backgrounds are drawn first and stones are drawn over them.
		for(int i=0;i<stonesRects.Length;i++)
		{
			GUI.DrawTexture(stonesRects[i], guiRes.images[15]);
		}
		
		if(mainEquip != null && mainEquip.aStones != null)
		{
			for(int i=0;i<mainEquip.aStones.Length;i++)
			{
				if(i >= stonesRects.Length)
				{
					break;
				}
				
				// A positive id is a stone: its icon loads once and is cached in texIcon until
				// FreeMainEquipData or UpdateMainEquip releases it.
				if(mainEquip.aStones[i].iPropsId>0)
				{
					//图片加载
					if(mainEquip.aStones[i].texIcon == null && mainEquip.aStones[i].strIcon!=null )
					{
						mainEquip.aStones[i].texIcon=Resource.GetIcon(mainEquip.aStones[i].strIcon);
					}
					
					if (mainEquip.aStones[i].texIcon != null)
					{
						GUI.DrawTexture(stonesRects[i], mainEquip.aStones[i].texIcon);
					}
									
					//绘制品质框
					GUI.DrawTexture(stonesRects[i],guiRes.images[23]);
					
					// Selecting stores the index first, because event 4 reads iSelectStonesIndex.
					if(GUI.Button(stonesRects[i], "", CommonStyle.circleEmptyButtonStyle))
					{
						iSelectStonesIndex = i;
						GUIEvent(4);
					}
				}
				else if(mainEquip.aStones[i].iPropsId == -2)
				{
					// Ids -2 and -3 draw the same image; -1 draws nothing over the empty
					// background.
					GUI.DrawTexture(stonesRects[i], guiRes.images[22]);
				}
				else if(mainEquip.aStones[i].iPropsId == -3)
				{
					GUI.DrawTexture(stonesRects[i], guiRes.images[22]);
				}
				else if(mainEquip.aStones[i].iPropsId == -1)
				{
				}
			}
		}
		
		//宝石信息
		GUI.DrawTexture(guiRes.rects[33], guiRes.images[33]);
		if(mainEquip != null)
		{					
			if(iSelectStonesIndex != -1)
			{
				// Name and level show only after the stone's description has arrived; until then
				// only the selection frame is drawn.
				if(mainEquip.aStones != null && mainEquip.aStones[iSelectStonesIndex] != null && 
					mainEquip.aStones[iSelectStonesIndex].strName != null)
				{
					GUI.Label(guiRes.rects[26], mainEquip.aStones[iSelectStonesIndex].strName + "　Lv." + 
						mainEquip.aStones[iSelectStonesIndex].iPropsLevel, CommonText.str18leftStyles[mainEquip.aStones[iSelectStonesIndex].iQuality]);
					GUI.Label(guiRes.rects[27], mainEquip.aStones[iSelectStonesIndex].strDes, CommonText.str14upperleftStyles[1]);
				}
				GUI.DrawTexture(stonesRects[iSelectStonesIndex], CommonTexture2.SelectFrameRound);
			}
		}
		if(iSelectStonesIndex == -1)
		{
			GUI.Label(guiRes.rects[26], "温馨提示：", CommonText.str18leftStyles[10]);
			GUI.Label(guiRes.rects[27], "选中已镶嵌在装备上的宝石进行拆除，花费一定的黄金并得到拆除下来的宝石。", 
				CommonText.str14upperleftStyles[14]);
		}
		GUI.DrawTexture(guiRes.rects[34], guiRes.images[5]);
		GUI.DrawTexture(guiRes.rects[35], guiRes.images[6]);
		GUI.Label(guiRes.rects[37], "花费黄金：", CommonText.str18leftStyles[14]);
		// The cost uses style 9 when it exceeds the player's gold, otherwise style 2.
		if(iCostGold > PlayerManager.player.iGold)
		{
			GUI.Label(guiRes.rects[36],"" +  iCostGold, CommonText.str18rightStyles[9]);
		}
		else
		{
			GUI.Label(guiRes.rects[36],"" +  iCostGold, CommonText.str18rightStyles[2]);
		}

		GUI.DrawTexture(guiRes.rects[54],guiRes.images[33]);

		// The return skips the action buttons on the frame the window is left.
		if(GUI.Button(guiRes.rects[55], "", CommonStyle.leaveButtonStyle2))
		{
			GUIEvent(0);
			return;
		}
		
		if(mainEquip == null)
		{
			// Gray buttons are drawn, but their click result is ignored.
			GUI.Button(guiRes.rects[28], "一键拆除", CommonStyle.buttonGrayStyle2);
		}
		else
		{
			if(GUI.Button(guiRes.rects[28], "一键拆除", CommonStyle.buttonStyle2))
			{
				GUIEvent(3);
			}
		}
		if(mainEquip == null || iSelectStonesIndex == -1)
		{
			GUI.Button(guiRes.rects[56], "拆除选中", CommonStyle.buttonGrayStyle2);
		}
		else
		{
			if(GUI.Button(guiRes.rects[56], "拆除选中", CommonStyle.buttonStyle2))
			{
				GUIEvent(2);
			}
		}
	}

	public int CurrentClickButton()
	{
		return 0;
	}

	public void DrawHintBox(Rect targetposition,bool showme ,HintType type)
	{
	}

	public GuiData GetGUIData()
	{
		return gdata;
	}

	/// <summary>
	/// The event code is always stored in guiManager, but it is acted on only while this window has
	/// focus and inputManager.GetState() is true.
	/// </summary>
	public void GUIEvent(int eventType)
	{
		Control.guiManager.currentGUIStatusType = eventType;
		if(gdata.isFocus &&  Control.inputManager.GetState())
		{
			Control.audioManager.PlayUISound("ui/sg_yx_dianji", false);			
			Control.guiManager.CloseGUI(GUIDef.GUI_TipsInfoGUI);
			
			if(eventType == 0)
			{
				// Leaving swaps the full-screen GUI's left panel to a new PlayerEquipGUI and
				// resets the package filter.
				FullScreenGUI fullGUI = (FullScreenGUI)Control.guiManager.FindGUI(GUIDef.GUI_FullScreenGUI);
				if(fullGUI != null)
				{
					PlayerEquipGUI carddeck = new PlayerEquipGUI(0, 0);
					fullGUI.SetLeftIGUI(carddeck);
				}
				Control.packageManager.SetPackageShowAllType();
			}
			else if(eventType == 1)
			{
				FreeMainEquipData();
			}
			else if(eventType == 2)
			{
				// Checks the cost worked out when the stone was selected; a failed check leaves
				// the selection in place.
				if(iCostGold > PlayerManager.player.iGold)
				{
					Control.guiManager.OpenGUI(new TipsInfoGUI(1, 1, "黄金不足！", false));
					return;
				}

				if(mainEquip.aStones == null)
				{
					Control.guiManager.OpenGUI(new TipsInfoGUI(1, 1, "该装备无可摘除宝石！", false));
					iSelectStonesIndex = -1;
				}
				else if(iSelectStonesIndex >= 0)
				{
					// Hole numbers are 1-based, so index 2 is sent as hole 3.
					Control.equipmentManager.StonesRemoved(true, mainEquip.id, (iSelectStonesIndex+1), null);
				}
			}
			else if(eventType == 3)
			{
				RemoveStonesOneKey(true);
			}
			else if(eventType == 4)
			{
				// If the description is missing, the cost stays 0: SetStonesDes does not recompute
				// it, so the stone has to be selected again once the name is known.
				iCostGold = 0;
				if(mainEquip.aStones[iSelectStonesIndex].strName == null)
				{
					Control.packageManager.GetPropsDes(true, mainEquip.aStones[iSelectStonesIndex].iPropsId, null);
				}
				else
				{
					CalculationGoldCost();
				}
			}
		}
	}

	public void SetFoucs(bool ok)
	{
		gdata.isFocus = ok;
	}
	
	/// <summary>
	/// Always returns false; only drops inside mainEquipRect are handled, and an equipment item
	/// replaces the current one.
	/// </summary>
	public bool ReceiveDragProps(Props dragProps, Vector2 mousePosition)
	{
		if(mainEquipRect.Contains(mousePosition))
		{
			if(dragProps.iBigType == PackageManager.iEnumBigType[1])
			{
				FreeMainEquipData();
				SetMainEquip(dragProps);
				return false;
			}
			else
			{
				Control.guiManager.OpenGUI(new TipsInfoGUI(1, 1, "请放入装备！", false));
				return false;
			}
		}
		return false;
	}
	
	/// <summary>
	/// removeHole is 1-based: 2 clears aStones[1]. Zero or less only resets the selection and cost.
	/// </summary>
	public void UpdateMainEquip(int removeHole)
	{
		if(mainEquip != null && removeHole > 0)
		{
			mainEquip.aStones[removeHole-1].iPropsId = -1;
			// The cached icon is freed before the slot object is replaced, because the new
			// Props.Stones holds no reference to it.
			if(mainEquip.aStones[removeHole-1].texIcon != null)
			{
				Resource.FreeIcon(mainEquip.aStones[removeHole-1].strIcon);
				mainEquip.aStones[removeHole-1].texIcon = null;
			}
			mainEquip.aStones[removeHole-1] = new Props.Stones();
		}
		
		iSelectStonesIndex = -1;
		iCostGold = 0;
	}
	
	public void SetMainEquip(Props equip)
	{
		// Null items and items that are not of the equipment big type are ignored silently.
		if(equip == null || equip.iBigType != PackageManager.iEnumBigType[1])
		{
			return;
		}

		// Stale items only trigger a data request through InitSelectProps; nothing is shown in
		// this call.
		if(equip.isNeedUpdate == true)
		{
			Control.packageManager.InitSelectProps(true, equip.id, equip.iPropsId, -1, null);
		}
		else
		{
			// The item is accepted only if at least one slot has an id above 0.
			bool canRemove = false;
			if(equip.aStones != null)
			{
				foreach(Props.Stones stone in equip.aStones)
				{
					if(stone.iPropsId > 0)
					{
						canRemove = true;
						break;
					}
				}
			}
			
			if(canRemove)
			{
				// The previous item is released first so that its drag flag and icons are
				// restored.
				FreeMainEquipData();
				mainEquip = equip;
				Control.packageManager.SetPropsDrag(mainEquip.id,false);
				foreach(Props.Stones stone in mainEquip.aStones)
				{
					// Descriptions are requested only for named-less stones; the replies arrive
					// through SetStonesDes.
					if(stone.iPropsId > 0 && stone.strName == null)
					{
						Control.packageManager.GetPropsDes(true, stone.iPropsId, null);
					}
				}
			}
			else
			{
				// A rejected item keeps its drag enabled.
				Control.packageManager.SetPropsDrag(equip.id,true);
				Control.guiManager.OpenGUI(new TipsInfoGUI(1, 2,"该装备无宝石可摘除！",CommonText.textColors[9], false));
			}
		}
	}
	
	public void SetStonesDes(Props stone)
	{
		if(stone == null || mainEquip == null || stone.iPropsId < 0)
		{
			return;
		}
		
		if(mainEquip.aStones  != null)
		{
			// Every slot with a matching id is filled, so two identical stones both get the text.
			for(int i=0;i<mainEquip.aStones.Length;i++)
			{
				if(mainEquip.aStones[i] != null && mainEquip.aStones[i].iPropsId == stone.iPropsId)
				{
					mainEquip.aStones[i].strName = stone.strName;
					mainEquip.aStones[i].strDes = stone.strDes;
					mainEquip.aStones[i].iPropsLevel = stone.iPropsLevel;
					mainEquip.aStones[i].iLevel = stone.iLevel;
					mainEquip.aStones[i].iQuality = stone.iQuality;
				}
			}
		}
	}
	
	private void CalculationGoldCost()
	{
		if(mainEquip.aStones != null && mainEquip.aStones[iSelectStonesIndex] != null)
		{// * 3 ^ 宝石等级 *（等级/10 + 品质）
			// Cost is 10 * 3^stoneLevel * (equipLevel/10 + equipQuality), using integer division:
			// for stone level 2, equipment level 35 and quality 3, that is 10 * 9 * (3 + 3) = 540.
			iCostGold = 10 * (int)Mathf.Pow(3,mainEquip.aStones[iSelectStonesIndex].iPropsLevel) *
				(mainEquip.iPropsLevel/10 + mainEquip.iQuality);
		}
	}
	
	private bool CalculationTotalCost()
	{
		bool canRemove = false;
		iTotalCost = 0;
		
		if(mainEquip.aStones == null)
		{
			return canRemove;
		}
		// Uses the same formula as CalculationGoldCost, summed over slots with ids above 0; it
		// returns false when no slot qualifies.
		for(int i=0;i<mainEquip.aStones.Length;i++)
		{
			if(mainEquip.aStones[i] == null || mainEquip.aStones[i].iPropsId <= 0)
			{
				continue;
			}

			canRemove = true;
			iTotalCost += 10 * (int)Mathf.Pow(3,mainEquip.aStones[i].iPropsLevel) *
				(mainEquip.iPropsLevel/10 + mainEquip.iQuality);
		}
		return canRemove;
	}	

	/// <summary>
	/// Restores drag, frees the cached icons and resets the selection and cost; it does nothing
	/// when no item is set.
	/// </summary>
	private void FreeMainEquipData()
	{
		if(mainEquip == null)
		{
			return;
		}

		Control.packageManager.SetPropsDrag(mainEquip.id, true);
		if(mainEquip.aStones != null)
		{
			for(int i=0;i<mainEquip.aStones.Length;i++)
			{
				if(mainEquip.aStones[i] != null && mainEquip.aStones[i].texIcon != null)
				{
					Resource.FreeIcon(mainEquip.aStones[i].strIcon);
					mainEquip.aStones[i].texIcon = null;
				}
			}
		}
		
		mainEquip = null;
		iSelectStonesIndex = -1;
		iCostGold = 0;
	}
	
	public void FlyTips()
	{
		// The floating text is tied to gdata and shown at the equipment rect.
		Graphics.AddStringReadyToFly("摘除成功", gdata, rectFlyResult,2f,30,
			CommonText.str18middleStyles[3]);
	}
	
	public void RemoveStonesOneKey(bool isCheck)
	{
		if(mainEquip == null)
		{
			return;
		}

		// With isCheck true, the total is computed and a QuestionGUI asks for confirmation; with
		// false, the requests are sent directly.
		if(isCheck)
		{
			if(CalculationTotalCost() == true)
			{
				string info = string.Format("是否花费<color=yellow>{0}</color>黄金，一键摘除该装备上所有宝石？", iTotalCost);
				QuestionGUI questionGUI = new QuestionGUI(info,new RemoveStoneOneKeyQuestion(),null,-1);
				Control.guiManager.OpenGUI(questionGUI);
			}
			else
			{
				Control.guiManager.OpenGUI(new TipsInfoGUI(1, 2, "该装备无宝石可摘除！", false));
			}
		}
		else
		{
			// Sends one request per occupied slot: if slots 0 and 2 hold stones, holes 1 and 3 are
			// sent.
			for(int i=0;i<mainEquip.aStones.Length;i++)
			{
				if(mainEquip.aStones[i].iPropsId <= 0)
				{
					continue;
				}
				
				Control.equipmentManager.StonesRemoved(true, mainEquip.id, (i+1), null);
			}
		}
	}
}
