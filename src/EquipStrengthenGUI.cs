/*
 * An IMGUI window that strengthens one equipment item placed in its slot. Init must run first: it
 * creates gdata, loads the layout and digit textures, selects the crystal option and builds the
 * shared StrengthenRate table. Draw renders every frame and sends clicks and toggle changes to
 * GUIEvent. GUIEvent changes iCurCostLevel and re-derives gold, ingot and crystal costs and the
 * success rate through CalculateCostAndProbability. The item is held in mainEquip, which
 * ReceiveDragProps and SetMainEquip replace; Free releases it and unloads the textures. FlyTips
 * shows the result text and refreshes the item's score.
 */
using UnityEngine;

public class EquipStrengthenGUI : IGUI
{
	private GUIResource guiRes = null;
	private GuiData gdata = null;
	private int startpositionX;
	private int startpositionY;
	
	private Props mainEquip = null;
	private Texture2D[] numberTextures = null;

	private Texture2D addGrayBtn = null;
	private Texture2D reduceGrayBtn = null;

	/// <summary>
	/// Ranges from 0 to the highest cost level of the checked option; 0 means a plain strengthen
	/// with no extra cost.
	/// </summary>
	private int iCurCostLevel = 0; //当前消耗强化等级
	private int iMaxIngotLevel = 0; //最大元宝消耗等级
	private int iMaxNingjingLevel = 0; //最大凝晶消耗等级
	/// <summary>
	/// Each toggle has a stored copy. Draw fires GUIEvent 5 or 6 in any frame where a toggle
	/// differs from its copy, and SetToggleBool then re-syncs both pairs.
	/// </summary>
	private bool isIngotST = false; //元宝消耗勾选状态
	private bool isStoreIngotST = false; //元宝消耗储存勾选状态
	private bool isNingJingST = false; //凝晶消耗勾选状态
	private bool isStoreNingJingST = false; //凝晶消耗储存勾选状态
	private int iCostGold = 0;
	private int iCostIngot = 0;
	private int iCostNingJing = 0;
	private float fProbability = 0; //成功率
	private float fAddProbability = 0; //消耗附加成功率

	Rect responseRect; //拖放装备触发区域
	Rect rectFlyResult; //强化是否成功飘字
	Rect rectFlyGetNJ; //飘获得凝晶数字

	/// <summary>
	/// Only records the requested position; Init replaces it with the origin that GUIResource
	/// resolves.
	/// </summary>
	public EquipStrengthenGUI(int x,int y)
	{
		startpositionX=x;
		startpositionY=y;
	}

	/// <summary>
	/// gdata is null until Init has run, so Open must come after Init.
	/// </summary>
	public void Open()
	{
		gdata.isShow=true;
	}

	public void Close()
	{
		Free();
	}

	public void Init()
	{
		gdata = new GuiData();
		gdata.isShow=false;
		gdata.id = GUIDef.GUI_EquipStrengthenGUI;
		guiRes = new GUIResource("EquipStrengthenGUI",true,startpositionX,startpositionY);
		gdata.x=(int)guiRes.ox;
		gdata.y=(int)guiRes.oy;
		gdata.width=guiRes.width;
		gdata.height=guiRes.height;
		
		// Keeps the start position in step with the resolved layout origin.
		startpositionX=gdata.x; 
		startpositionY=gdata.y;

		// The drop area and the success or failure text both use rect 20, the equipment slot.
		responseRect = guiRes.rects[20];
		rectFlyResult = guiRes.rects[20];
		// The crystal-gain text floats 30 scaled pixels below the crystal counter rect.
		rectFlyGetNJ = new Rect(guiRes.rects[15].x,guiRes.rects[15].y+30*Utils.scaleY,guiRes.rects[15].width,guiRes.rects[15].height);

		numberTextures = new Texture2D[10];

		for(int i=0 ; i<numberTextures.Length ; i++)
		{
			// Loaded by index, so numberTextures[d] draws digit d; DrawPicNumber needs exactly 10
			// entries.
			numberTextures[i] = Resources.Load("UI3/number/sys1_num_00"+i,typeof(Texture2D)) as Texture2D;
		}

		addGrayBtn = Resources.Load("UI3/sys1_+_dis",typeof(Texture2D)) as Texture2D;
		reduceGrayBtn = Resources.Load("UI3/sys1_-_dis",typeof(Texture2D)) as Texture2D;
		CommonTexture2.LoadSelectFrameSquare(true);

		// Crystal is checked by default. Setting the stored copy too stops Draw from firing
		// GUIEvent 5 on the first frame.
		isNingJingST = true;
		isStoreNingJingST = isNingJingST;

		InitStrengRate();
	}

	private void Free()
	{
		// Calls SetPropsDrag(id, true) on the held item before the reference is dropped.
		if(mainEquip != null)
		{
			Control.packageManager.SetPropsDrag(mainEquip.id,true);
		}
		if(guiRes!=null)
		{
			guiRes.Free();
			guiRes=null;
		}
		
		gdata=null;
		mainEquip = null;
		
		if(numberTextures != null)
		{
			for(int i=0 ; i<numberTextures.Length ; i++)
			{
				Resources.UnloadAsset(numberTextures[i]);
			}
			numberTextures = null;
		}
		
		Resources.UnloadAsset(addGrayBtn);
		Resources.UnloadAsset(reduceGrayBtn);

		CommonTexture2.LoadSelectFrameSquare(false);
		// Calls InitStrengthenRate(false) and then recalculates the total strengthen value on
		// close.
		Control.equipmentManager.InitStrengthenRate(false);
		Graphics.FreeFlyIconAndString();

		Control.equipmentManager.CalCulateEquipTotalStreng(true);
	}

	public void Action(){
	}
	public void Draw()
	{
		if(gdata != null && gdata.isShow)
		{
			ShowWindow(gdata.id);
		}
	}
	
	/// <summary>
	/// Draws in this order: currencies, the equipment slot, the option toggles, the cost panel, and
	/// the exit and strengthen buttons. The method returns right after a slot or exit click, so the
	/// rest of that frame is not drawn with stale state.
	/// </summary>
	private void ShowWindow(int windowID)
	{
		GUI.DrawTexture(new Rect(gdata.x,gdata.y,gdata.width,gdata.height), Resource.uibgTexture[0]);

		GUI.DrawTexture(guiRes.rects[14],guiRes.images[14]); //绿色角标

		//按钮贴图
		GUI.DrawTexture(guiRes.rects[3],guiRes.images[3]);
		GUI.DrawTexture(guiRes.rects[4],guiRes.images[4]);
		GUI.DrawTexture(guiRes.rects[8],guiRes.images[8]);
		
		GUI.DrawTexture(guiRes.rects[39],guiRes.images[39]);
		GUI.DrawTexture(guiRes.rects[40],guiRes.images[40]);
		GUI.DrawTexture(guiRes.rects[41],guiRes.images[41]);
		GUI.DrawTexture(guiRes.rects[45],guiRes.images[45]);
		GUI.DrawTexture(guiRes.rects[46],guiRes.images[46]);
		
		//钱币
		GUI.DrawTexture(guiRes.rects[5],guiRes.images[5]);
		GUI.DrawTexture(guiRes.rects[6],guiRes.images[6]);
		GUI.Label(guiRes.rects[11], ""+PlayerManager.player.iGold, CommonText.str18rightStyles[2]);
		GUI.DrawTexture(guiRes.rects[1],guiRes.images[5]);
		GUI.DrawTexture(guiRes.rects[10],guiRes.images[10]);
		GUI.Label(guiRes.rects[7], ""+PlayerManager.player.iIngot, CommonText.str18rightStyles[2]);
		GUI.DrawTexture(guiRes.rects[9],guiRes.images[5]);
		GUI.DrawTexture(guiRes.rects[12],guiRes.images[12]);
		GUI.Label(guiRes.rects[13], ""+PlayerManager.player.iYinPiao, CommonText.str18rightStyles[2]);

		GUI.Label(guiRes.rects[102],"装备强化",CommonText.str22middleStyles[14]);
		
		//强化区
		GUI.DrawTexture(guiRes.rects[15],guiRes.images[5]);
		GUI.DrawTexture(guiRes.rects[16],guiRes.images[16]);
		GUI.Label(guiRes.rects[17],""+PlayerManager.player.iNingJing,CommonText.str18rightStyles[2]);
		
		if(mainEquip != null)
		{
			// The icon loads lazily: in the frame that loads it the slot stays empty, and it is
			// drawn from the next frame on.
			if(mainEquip.texPicture == null)
			{
				mainEquip.texPicture = Resource.GetIcon(mainEquip.strPictureName,1,1,false,false);
			}else{
				GUI.DrawTexture(guiRes.rects[20],mainEquip.texPicture);
			}
			
			GUI.Label(guiRes.rects[75],mainEquip.strName,CommonText.str18middleStyles[mainEquip.iQuality]);
			if(mainEquip.iEquipScore > 0)
			{
				GUI.Label(guiRes.rects[18],"战力："+mainEquip.iEquipScore,CommonText.str18middleStyles[8]);
			}
			DrawPicNumber(guiRes.rects[21],guiRes.rects[22],mainEquip.iCurStrengthen);
			GUI.DrawTexture(guiRes.rects[23],guiRes.images[23]);
			// Swaps the rects for single digits. For 12, '1' goes in rect 24 and '2' in rect 25.
			// For 8, rect 25 is passed as the tens rect but gets nothing, because the tens digit
			// is 0, and '8' lands in rect 24.
			if(mainEquip.iMaxStrengthen < 10)
			{
				DrawPicNumber(guiRes.rects[25],guiRes.rects[24],mainEquip.iMaxStrengthen);
			}else{
				DrawPicNumber(guiRes.rects[24],guiRes.rects[25],mainEquip.iMaxStrengthen);
			}

			// An invisible button over the slot removes the item through event 1.
			if(GUI.Button(guiRes.rects[20], "",CommonStyle.rectEmptyButtonStyle) )
			{
				GUIEvent(1);
				return;
			}
		}
		
		//闪烁框
		if(Control.packageManager.MoveProps != null && Control.packageManager.MoveProps.iBigType == PackageManager.iEnumBigType[1])
		{
			Graphics.DrawFlashTexture(guiRes.rects[20],CommonTexture2.SelectFrameSquare);
		}
		
		GUI.DrawTexture(guiRes.rects[47],guiRes.images[47]);
		// GUI.Toggle returns the clicked value; the comparison below with the stored copy turns a
		// click into event 5.
		isNingJingST = GUI.Toggle(guiRes.rects[47], isNingJingST ,"", CommonStyle.rectEmptyButtonStyle);
		GUI.Label(guiRes.rects[30],"凝晶",CommonText.str18rightStyles[0]);
		if(isNingJingST != isStoreNingJingST)
		{
			GUIEvent(5);
		}
		if(isNingJingST)
		{
			GUI.DrawTexture(guiRes.rects[70], guiRes.images[70]);
		}else{
			GUI.DrawTexture(guiRes.rects[70], guiRes.images[27]);
		}

		GUI.DrawTexture(guiRes.rects[26],guiRes.images[47]);
		isIngotST = GUI.Toggle(guiRes.rects[26], isIngotST ,"", CommonStyle.rectEmptyButtonStyle);
		GUI.Label(guiRes.rects[28],"元宝",CommonText.str18rightStyles[0]);
		if(isIngotST != isStoreIngotST)
		{
			GUIEvent(6);
		}
		if(isIngotST)
		{
			GUI.DrawTexture(guiRes.rects[27], guiRes.images[70]);
		}else{
			GUI.DrawTexture(guiRes.rects[27], guiRes.images[27]);
		}

		GUI.DrawTexture(guiRes.rects[33],guiRes.images[33]);
		// Uses the stored copies, and ingot takes priority over crystal. Red style 9 marks a cost
		// above what the player has. Ingot cost is checked against iIngot plus iYinPiao, the same
		// sum used by event 100.
		if(isStoreIngotST)
		{
			GUI.DrawTexture(guiRes.rects[38],guiRes.images[5]);
			if(EquipmentManager.iStrengthenCostType == 1)
			{
				//绑元宝
				GUI.DrawTexture(guiRes.rects[42],guiRes.images[12]);
				GUI.Label(guiRes.rects[44],"花费银元宝：",CommonText.str18leftStyles[14]);
			}else if(EquipmentManager.iStrengthenCostType == 2)
			{
				//元宝
				GUI.DrawTexture(guiRes.rects[42],guiRes.images[10]);
				GUI.Label(guiRes.rects[44],"花费金元宝：",CommonText.str18leftStyles[14]);
			}
			if(iCostIngot > PlayerManager.player.iIngot + PlayerManager.player.iYinPiao)
			{
				GUI.Label(guiRes.rects[43],""+iCostIngot,CommonText.str18rightStyles[9]);
			}else{
				GUI.Label(guiRes.rects[43],""+iCostIngot,CommonText.str18rightStyles[2]);
			}
		}else if(isStoreNingJingST)
		{
			GUI.DrawTexture(guiRes.rects[38],guiRes.images[5]);
			GUI.DrawTexture(guiRes.rects[48],guiRes.images[16]);
			GUI.Label(guiRes.rects[44],"花费凝晶：",CommonText.str18leftStyles[14]);
			if(iCostNingJing > PlayerManager.player.iNingJing)
			{
				GUI.Label(guiRes.rects[43],""+iCostNingJing,CommonText.str18rightStyles[9]);
			}else{
				GUI.Label(guiRes.rects[43],""+iCostNingJing,CommonText.str18rightStyles[2]);
			}
		}

		// The gold cost, the plus and minus buttons and the total rate are shown only when one
		// option is checked.
		if(isStoreIngotST || isStoreNingJingST)
		{
			GUI.DrawTexture(guiRes.rects[34],guiRes.images[5]);
			GUI.DrawTexture(guiRes.rects[35],guiRes.images[6]);
			
			GUI.Label(guiRes.rects[37],"花费黄金：",CommonText.str18leftStyles[14]);
			if(iCostGold > PlayerManager.player.iGold)
			{
				GUI.Label(guiRes.rects[36],""+iCostGold,CommonText.str18rightStyles[9]);
			}else{
				GUI.Label(guiRes.rects[36],""+iCostGold,CommonText.str18rightStyles[2]);
			}
			
			if(Control.equipmentManager.StrengthenRate != null)
			{
				// Plus is grayed when the rate has reached 100, when the checked option is at its
				// highest cost level, or when no item is set.
				if(fProbability >= 100 || (isIngotST && iCurCostLevel >= iMaxIngotLevel)|| (isNingJingST && iCurCostLevel >= iMaxNingjingLevel) || mainEquip == null)
				{
					if(addGrayBtn != null)
					{
						GUI.DrawTexture(guiRes.rects[53],addGrayBtn);
					}
				}else{
					if(GUI.Button(guiRes.rects[53],"",CommonStyle.addButtonStyle2))
					{
						GUIEvent(2);
					}
				}
				
				// Minus is grayed at cost level 0 or with no item.
				if((isIngotST && iCurCostLevel <= 0)|| (isNingJingST && iCurCostLevel <= 0) || mainEquip == null)
				{
					if(reduceGrayBtn != null)
					{
						GUI.DrawTexture(guiRes.rects[52],reduceGrayBtn);
					}
				}else{
					if(GUI.Button(guiRes.rects[52],"",CommonStyle.reduceButtonStyle2))
					{
						GUIEvent(3);
					}
				}
			}
			
			GUI.DrawTexture(guiRes.rects[49],guiRes.images[5]);
			GUI.Label(guiRes.rects[51],"总成功率：",CommonText.str18leftStyles[14]);
			// The cast truncates, so 57.8 shows as "57%". Below 100 the text uses style 9; at 100
			// it uses style 10.
			if(fProbability < 100)
			{
				GUI.Label(guiRes.rects[50],((int)fProbability).ToString()+"%",CommonText.str18rightStyles[9]);
			}else{
				GUI.Label(guiRes.rects[50],((int)fProbability).ToString()+"%",CommonText.str18rightStyles[10]);
			}
		}

		//退出
		GUI.DrawTexture(guiRes.rects[54],guiRes.images[33]);
		if(GUI.Button(guiRes.rects[55],"", CommonStyle.leaveButtonStyle2))
		{
			GUIEvent(0);
			return;
		}
		
		// The gray button's click result is ignored, so without an item or focus strengthening
		// cannot start.
		if(mainEquip == null || !gdata.isFocus)
		{
			GUI.Button(guiRes.rects[56],"强化",CommonStyle.buttonGrayStyle2);
		}else{
			if(GUI.Button(guiRes.rects[56],"强化",CommonStyle.buttonStyle2))
			{
				GUIEvent(100);
			}
		}

		Graphics.DrawFlyString();//飘字符串
	}

	/// <summary>
	/// Splits a value into tens and ones. For 23, '2' is drawn in rectTen and '3' in rectOne; for
	/// 7, only rectOne is drawn. A missing digit texture falls back to a text label.
	/// </summary>
	private void DrawPicNumber(Rect rectTen,Rect rectOne,int number){
		if(numberTextures == null || numberTextures.Length != 10)
		{
			return;
		}

		number = Mathf.Abs(number);
		int ten = number / 10;
		int one = number % 10;
		if(ten > 0)
		{
			if(numberTextures[ten] != null)
			{
				GUI.DrawTexture(rectTen,numberTextures[ten]);
			}else{
				GUI.Label(rectTen,""+ten);
			}
		}
		if(numberTextures[one] != null)
		{
			GUI.DrawTexture(rectOne,numberTextures[one]);
		}else{
			GUI.Label(rectOne,""+one);
		}
	}
	
	public int CurrentClickButton()
	{
		return 0;
	}
	
	public void DrawHintBox(Rect targetposition,bool showme,HintType type) {

	}
	
	public GuiData GetGUIData() {
		return gdata;
	}

	public void GUIEvent(int eventType){
		// While a different event is being filtered, both toggles are cleared and the event is
		// dropped.
		if(gdata.filterEvent!=-1 && gdata.filterEvent!=eventType)
		{
			SetToggleBool(0);
			return;
		}
		
		// The status type is recorded even when the window has no focus; everything after the
		// focus check is skipped.
		Control.guiManager.currentGUIStatusType = eventType;
		
		if(!gdata.isFocus)
		{
			return;
		}
		
		Control.audioManager.PlayUISound("ui/sg_yx_dianji",false);
		Control.guiManager.CloseGUI(GUIDef.GUI_TipsInfoGUI);

		// Exit swaps the full-screen left panel back to PlayerEquipGUI and resets the package
		// view.
		if(eventType == 0)
		{
			FullScreenGUI gui = (FullScreenGUI)Control.guiManager.FindGUI(GUIDef.GUI_FullScreenGUI);
			if(gui != null)
			{
				PlayerEquipGUI equipGUI = new PlayerEquipGUI(0,0);
				gui.SetLeftIGUI(equipGUI);
			}
			Control.packageManager.SetPackageShowAllType();
		}else if(eventType == 1)
		{
			// Removing the item releases it, resets the cost level and zeroes every cost and rate.
			Control.packageManager.SetPropsDrag(mainEquip.id,true);
			mainEquip = null;
			iCurCostLevel = 0;
			FreeParameters();
		}else if(eventType == 2)
		{
			if(mainEquip == null)
			{
				return;
			}
			// Raises the level only up to the checked option's maximum; with neither option
			// checked nothing changes.
			if(isIngotST)
			{
				if(iCurCostLevel < iMaxIngotLevel)
				{
					iCurCostLevel++;
					CalculateCostAndProbability();
				}
			}else if(isNingJingST)
			{
				if(iCurCostLevel < iMaxNingjingLevel)
				{
					iCurCostLevel++;
					CalculateCostAndProbability();
				}
			}
		}else if(eventType == 3)
		{
			if(mainEquip == null)
			{
				return;
			}
			if(iCurCostLevel >= 1)
			{
				iCurCostLevel--;
				CalculateCostAndProbability();
			}
		}else if(eventType == 100)
		{
			// Checks run in order: strengthen cap, then ingot, gold and crystal. The first failure
			// shows a tip and stops. mainEquip is dereferenced here because Draw enables the
			// button only when an item is set.
			if(mainEquip.iCurStrengthen == mainEquip.iMaxStrengthen)
			{
				Control.guiManager.OpenGUI(new TipsInfoGUI(1,1,"装备已达强化上限！"));
			}else if(iCostIngot > PlayerManager.player.iIngot + PlayerManager.player.iYinPiao)
			{
				Control.playerManager.HandleIngotNotEnough();
			}else if(iCostGold > PlayerManager.player.iGold)
			{
				Control.guiManager.OpenGUI(new TipsInfoGUI(1,1,"黄金不足！"));
			}else if(iCostNingJing > PlayerManager.player.iNingJing)
			{
				Control.guiManager.OpenGUI(new TipsInfoGUI(1,1,"凝晶不足！"));
			}else{
				// The mode argument is 0 for a plain strengthen at level 0, 1 for ingot and 2 for
				// crystal.
				if(iCurCostLevel <= 0)
				{
					//普通强化
					Control.equipmentManager.StrengthenEquipment(true,mainEquip.id,0,iCurCostLevel,null);
				}else if(isIngotST)
				{
					//使用元宝强化
					Control.equipmentManager.StrengthenEquipment(true,mainEquip.id,1,iCurCostLevel,null);
				}else if(isNingJingST)
				{
					//使用凝晶强化
					Control.equipmentManager.StrengthenEquipment(true,mainEquip.id,2,iCurCostLevel,null);
				}
				
			}
		}else if(eventType == 5)
		{
			// If the toggle became checked, the level resets and costs are re-derived. If it was
			// unchecked, it is forced back on, so clicking a checked option keeps it checked.
			// SetToggleBool(2) then clears ingot, so the two options behave like radio buttons.
			if(isNingJingST)
			{
				iCurCostLevel = 0;
				CalculateCostAndProbability();
			}else{
				isNingJingST = true;
			}
			SetToggleBool(2);
		}else if(eventType == 6)
		{
			// Mirrors event 5 for the ingot option, leaving ingot as the only option checked.
			if(isIngotST)
			{
				iCurCostLevel = 0;
				CalculateCostAndProbability();
			}else{
				isIngotST = true;
			}
			SetToggleBool(1);
		}
	}

	public void SetFoucs(bool ok)
	{
		gdata.isFocus = ok;
	}

	/// <summary>
	/// Returns true only when an equipment-type item with strengthen room is dropped on the slot. A
	/// maximum of 0 means it cannot be strengthened at all. Dropping a different item releases the
	/// old one; re-dropping the same id keeps it but still resets the level.
	/// </summary>
	public bool ReceiveDragProps(Props dragProps , Vector2 mousePosition)
	{
		if(responseRect.Contains(mousePosition))
		{
			if(dragProps.iBigType == PackageManager.iEnumBigType[1])
			{//是否为装备
				if(dragProps.iMaxStrengthen == 0)
				{
					TipsInfoGUI tigui = new TipsInfoGUI(1,1,"该装备无法进行强化！");
					Control.guiManager.OpenGUI(tigui);
					return false;
				}else if(dragProps.iCurStrengthen == dragProps.iMaxStrengthen)
				{
					TipsInfoGUI tigui = new TipsInfoGUI(1,1,"装备已达强化上限！");
					Control.guiManager.OpenGUI(tigui);
					return false;
				}else{
					if(mainEquip == null)
					{
						mainEquip = dragProps;
					}else{
						if(mainEquip.id != dragProps.id)
						{
							Control.packageManager.SetPropsDrag(mainEquip.id,true);
							mainEquip = dragProps;
						}
					}
					iCurCostLevel = 0;
					CalculateCostAndProbability();
					return true;
				}
			}else{
				TipsInfoGUI tigui = new TipsInfoGUI(1,1,"请放入装备！");
				Control.guiManager.OpenGUI(tigui);
				return false;
			}
		}else{
			return false;
		}
	}

	public void CalculateCostAndProbability()
	{
		if(mainEquip == null)
		{
			return;
		}

		FreeParameters();

		// Gold = floor((cur+1)^2 * level^1.2 * quality/3) + 1. For cur 2, level 10 and quality 3:
		// 9 * 15.85 * 1 = 142.6, floored to 142, plus 1 gives 143.
		float fNextStrengthenLevel = Mathf.Pow(mainEquip.iCurStrengthen + 1,2);
		float fEquipLevel = Mathf.Pow(mainEquip.iLevel,1.2f);
		float fEuipQuality = mainEquip.iQuality / 3.0f;
		iCostGold = (int)Mathf.Floor(fNextStrengthenLevel * fEquipLevel * fEuipQuality) + 1;

		// The base rate comes from the first entry for this strengthen level at cost level 0, of
		// any type, stored as a fraction. If nothing matches, the base stays 0.
		for(int i=0 ; i<Control.equipmentManager.StrengthenRate.Count ; i++)
		{
			if(Control.equipmentManager.StrengthenRate[i].iStrengthenLevel == mainEquip.iCurStrengthen
			   && Control.equipmentManager.StrengthenRate[i].iCostLevel == 0)
			{
				fProbability = Control.equipmentManager.StrengthenRate[i].fProbability * 100;
				break;
			}
		}

		// The extra entry must match the checked option's type (1 ingot, 2 crystal), the
		// strengthen level and the cost level; its iCost becomes that option's cost. A base of 0.6
		// plus an extra of 0.25 gives 85.
		if(iCurCostLevel > 0 && Control.equipmentManager.StrengthenRate != null)
		{
			for(int i=0 ; i<Control.equipmentManager.StrengthenRate.Count ; i++)
			{
				if(isIngotST)
				{
					if(Control.equipmentManager.StrengthenRate[i].iType == 1
					   &&Control.equipmentManager.StrengthenRate[i].iStrengthenLevel == mainEquip.iCurStrengthen
					   && Control.equipmentManager.StrengthenRate[i].iCostLevel == iCurCostLevel)
					{
						fAddProbability = Control.equipmentManager.StrengthenRate[i].fProbability * 100;
						iCostIngot = Control.equipmentManager.StrengthenRate[i].iCost;
						break;
					}
				}else if(isNingJingST)
				{
					if(Control.equipmentManager.StrengthenRate[i].iType == 2
					   &&Control.equipmentManager.StrengthenRate[i].iStrengthenLevel == mainEquip.iCurStrengthen
					   && Control.equipmentManager.StrengthenRate[i].iCostLevel == iCurCostLevel)
					{
						fAddProbability = Control.equipmentManager.StrengthenRate[i].fProbability * 100;
						iCostNingJing = Control.equipmentManager.StrengthenRate[i].iCost;
						break;
					}
				}
			}
			fProbability = fProbability + fAddProbability;
		}

		// Caps the rate at 100; the plus button's gray state depends on this cap.
		if(fProbability >= 100)
		{
			fProbability = 100;
		}
	}

	/// <summary>
	/// Type 1 leaves only ingot checked, 2 only crystal, and any other value clears both. The
	/// stored copies are synced so Draw does not fire again.
	/// </summary>
	public void SetToggleBool(int type)
	{
		if(type == 1)
		{
			isIngotST = true;
		}else{
			isIngotST = false;
		}
		isStoreIngotST = isIngotST;

		if(type == 2)
		{
			isNingJingST = true;
		}else{
			isNingJingST = false;
		}
		isStoreNingJingST = isNingJingST;
	}

	/// <summary>
	/// Zeroes costs and rates but leaves iCurCostLevel unchanged.
	/// </summary>
	private void FreeParameters()
	{
		iCostGold = 0;
		iCostIngot = 0;
		iCostNingJing = 0;
		fProbability = 0;
		fAddProbability = 0;
	}

	/// <summary>
	/// Accepts only equipment-type items. The previous item is released and the new one is passed
	/// false to SetPropsDrag before costs are re-derived at level 0.
	/// </summary>
	public void SetMainEquip(Props main)
	{
		if(main == null || main.iBigType != PackageManager.iEnumBigType[1])
		{
			return;
		}

		if(mainEquip != null)
		{
			Control.packageManager.SetPropsDrag(mainEquip.id,true);
		}
		
		mainEquip = main;
		Control.packageManager.SetPropsDrag(mainEquip.id,false);

		InitStrengRate();
		iCurCostLevel = 0;
		CalculateCostAndProbability();
	}

	/// <summary>
	/// Does nothing if the table already exists. After building it, scans for the highest cost
	/// level per type; ingot entries at levels 1, 2 and 3 give iMaxIngotLevel 3.
	/// </summary>
	private void InitStrengRate()
	{
		if(Control.equipmentManager.StrengthenRate != null)
		{
			return;
		}
		Control.equipmentManager.InitStrengthenRate(true);

		if(Control.equipmentManager.StrengthenRate != null)
		{
			for(int i=0 ; i<Control.equipmentManager.StrengthenRate.Count ; i++)
			{
				if(Control.equipmentManager.StrengthenRate[i].iType == 1)
				{
					if(Control.equipmentManager.StrengthenRate[i].iCostLevel > iMaxIngotLevel)
					{
						iMaxIngotLevel = Control.equipmentManager.StrengthenRate[i].iCostLevel;
					}
				}else if(Control.equipmentManager.StrengthenRate[i].iType == 2)
				{
					if(Control.equipmentManager.StrengthenRate[i].iCostLevel > iMaxNingjingLevel)
					{
						iMaxNingjingLevel = Control.equipmentManager.StrengthenRate[i].iCostLevel;
					}
				}
			}
		}
	}

	/// <summary>
	/// iType 1 floats the success text and 2 the failure text; other values show no result text.
	/// The crystal line appears only for a positive gain, and the item's score is recomputed
	/// afterwards.
	/// </summary>
	public void FlyTips(int iType , int iGetNingJing)
	{
		if(iType == 1)
		{
			Graphics.AddStringReadyToFly("强化成功",gdata,rectFlyResult,2.0f,-1,CommonText.str18middleStyles[3]);
		}else if(iType == 2)
		{
			Graphics.AddStringReadyToFly("强化失败",gdata,rectFlyResult,2.0f,-1,CommonText.str18middleStyles[9]);
		}
		if(iGetNingJing > 0)
		{
			Graphics.AddStringReadyToFly("获得凝晶 x"+iGetNingJing,gdata,rectFlyGetNJ,2.0f,-1,CommonText.str18rightStyles[3]);
		}
		CalCulateEquipScore();
	}
	private void CalCulateEquipScore()
	{
		if(mainEquip != null)
		{
			mainEquip.iEquipScore = Control.equipmentManager.CalCulateEquipScore(mainEquip);
		}
	}
}
