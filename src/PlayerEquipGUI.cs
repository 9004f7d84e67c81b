/*
 * Shows the player's equipment panel: a rendered copy of the player model, eight equipment slots,
 * two fashion slots, currency and combat stats, and buttons that swap the right-hand panel of the
 * full-screen GUI. Init builds the slot rects, clones the player object with its extra visuals and
 * loads shared square textures, and Close releases them through Free. Init must run before Open,
 * SetFoucs or GUIEvent, which all dereference gdata. Each frame ShowWindow reads
 * Control.equipmentManager and Control.packageManager, and clicks become GUIEvent calls while
 * drops arrive through ReceiveDragProps and go to the equipment manager.
 */
using UnityEngine;
using System.Collections.Generic;

public class PlayerEquipGUI : IGUI
{	
	 private GUIResource guiRes;
	 private GuiData gdata;	
	 /// <summary>
	 /// Origin offsets handed to GUIResource in Init; the resource's resolved ox and oy become the
	 /// window position in gdata.
	 /// </summary>
	 private int startX;
	 private int startY;	
	
	 /// <summary>
	 /// Full-screen container looked up in Action; it stays null until found, and every event that
	 /// swaps the right-hand panel checks it first.
	 /// </summary>
	 private FullScreenGUI fullGUI;
	
	///选中的位置
	private int iSelectPosition;		
		
	/// <summary>
	/// Renders the cloned player into the screen rect derived from rects[47]; it is updated in
	/// Action only while focused and drawn in ShowWindow.
	/// </summary>
	private ModelView modelView;
	
	/// <summary>
	/// Private clone of PlayerManager.playerGameObject made in Init and destroyed in Free together
	/// with the model view.
	/// </summary>
	private GameObject player;
	/// <summary>
	/// Maps each extra-visual position to its attached child object on the clone, so
	/// ModifyExtraVisual can replace or remove that attachment.
	/// </summary>
	protected Dictionary<ExtraVisual,GameObject> extraVisual;
	
	///装备的位置
	private Rect[] PositionRects;
	/// <summary>
	/// Two fashion slot rects; slot i accepts dropped fashion props whose iSecondType equals i + 1.
	/// </summary>
	private Rect[] FashionRects;
	/// <summary>
	/// Zero-based index into FashionDress, unlike iSelectPosition, which is one-based.
	/// </summary>
	private int iSelectFashionIndex;
	
	
	/// <summary>
	/// Only stores the offset; every resource is created later in Init.
	/// </summary>
	public PlayerEquipGUI(int x = 0,int y = 0)
	{
		startX = x;
		startY = y;
	}
	
	///加载资源打开界面
	public void Open()
	{				
		gdata.isShow = true;
	}
	
	///关闭界面
	public void Close()
	{	
		// Free sets gdata to null, so Draw stops rendering and Action stops updating the model
		// after closing.
		Free();
	}
	
	///初始化,第一次打开界面时调用
	public void Init()
	{
		////初始化界面的基本属性
		gdata = new GuiData();
		gdata.isShow = false;
		gdata.id = GUIDef.GUI_PlayerEquipGUI;			
		
		guiRes = new GUIResource("PlayerEquipGUI",true,startX,startY);
		gdata.x = (int)guiRes.ox;
		gdata.y = (int)guiRes.oy;
		gdata.width = guiRes.width;
		gdata.height = guiRes.height;
		
		// PositionRects is ordered by equipment position minus one, not by layout rect number: a
		// prop with iPosition 1 lands in PositionRects[0], which is rects[16], and
		// DressEquipment[i] is drawn at PositionRects[i].
		PositionRects = new Rect[8];
		PositionRects[0] = guiRes.rects[16];
		PositionRects[1] = guiRes.rects[22];
		PositionRects[2] = guiRes.rects[15];
		PositionRects[3] = guiRes.rects[20];
		PositionRects[4] = guiRes.rects[17];
		PositionRects[5] = guiRes.rects[21];
		PositionRects[6] = guiRes.rects[18];
		PositionRects[7] = guiRes.rects[19];
		
		// Fashion slots reuse rects 26 and 28, whose frames ShowWindow draws with images[26].
		FashionRects = new Rect[2];
		FashionRects[0] = guiRes.rects[26];
		FashionRects[1] = guiRes.rects[28];
		
		// The live player is cloned, not moved, and the zoom factor is fRealScale divided by the
		// clone's local x scale, e.g. 1.2 / 0.6 = 2.
		player = GameObject.Instantiate(PlayerManager.playerGameObject) as GameObject;	
        ResultantManager.ZoomGameObject(player.transform,PlayerManager.player.fRealScale/player.transform.localScale.x);	
		GameObject.Destroy(player.GetComponent<MilitaryState>());
		AnimationControl an = player.GetComponent<AnimationControl>();
		
		extraVisual = new Dictionary<ExtraVisual, GameObject>();
		// Entries with a null name are skipped, and each name is resolved to a child of the clone,
		// not of the live player.
		Dictionary<ExtraVisual, string> ev = PlayerManager.playerState.GetExtraVisual();
		if(ev != null){
			foreach (ExtraVisual pos in ev.Keys){
				if(ev[pos] != null){
					extraVisual.Add(pos,Utils.GetChildrenGameObject(player,ev[pos]));
				}
			}
		}
		
		an.InitAnimationData(true);
		// The clone's wing animation follows whether the live player currently flies a wing, then
		// it plays idle.
		an.SetCurrWingAnimation(PlayerManager.playerState.IsCurrFlyWing());
		an.DisplayIdle(false,1);
		// rects[47] is window-relative, so the GUIManager origin is added to give ModelView a
		// screen rect; ShowWindow later draws the render target back at the relative rects[47].
		float x = guiRes.rects[47].x + GUIManager.ox;
		float y = guiRes.rects[47].y + GUIManager.oy;
		modelView = new ModelView(new Rect(x,y,guiRes.rects[47].width,guiRes.rects[47].height),player,1.3f,ViewMode.ViewPortMode,0.7f);
		
		// Each true load here is matched by a false load in Free.
		CommonTexture2.LoadPropsColorBGSquare(true);
		CommonTexture2.LoadSelectFrameSquare(true);
		CommonTexture2.LoadPropsBGSquare(true);
		
		// The total score is recalculated once when the panel is built, not every frame.
		Control.equipmentManager.CalCulateEquipTotalScore();
	}
	
	///释放资源
	private void Free()
	{
		// GUIEvent and SetFoucs dereference gdata, so once this runs they are only valid after a
		// new Init.
		gdata = null;
		if(guiRes != null)
		{
			guiRes.Free();
			guiRes = null;
				
		}	
		CommonTexture2.LoadPropsColorBGSquare(false);
		CommonTexture2.LoadSelectFrameSquare(false);
		CommonTexture2.LoadPropsBGSquare(false);
		PositionRects = null;
		// The clone is destroyed only when a model view exists, and Init always creates one.
		if(modelView != null){
			modelView.Free();
			GameObject.Destroy(player);
		}
	}
	
	///每帧调用的逻辑控制
	public void Action()
	{		
		// The model view updates only while the panel has focus; the fullGUI lookup repeats each
		// frame until it succeeds.
		if(gdata != null && gdata.isFocus && modelView != null){
			modelView.Update();
		}
		if(fullGUI == null)
		{	
			fullGUI = (FullScreenGUI)Control.guiManager.FindGUI(GUIDef.GUI_FullScreenGUI);
		}
	}
	
	///绘制
	public void Draw()
	{
		if(gdata != null && gdata.isShow)
		{
			// Disabling GUI while unfocused stops the slot and panel buttons from reacting;
			// GUI.enabled is restored so later GUIs draw normally.
			GUI.enabled = gdata.isFocus;
			
			ShowWindow();
			
			GUI.enabled = true;
		}
	}
	
	private void ShowWindow()
	{
		GUI.DrawTexture(guiRes.rects[48],Resource.uibgTexture[0]);
		GUI.DrawTexture(guiRes.rects[14],guiRes.images[14]);
		GUI.DrawTexture(guiRes.rects[3],guiRes.images[3]);
		GUI.DrawTexture(guiRes.rects[4],guiRes.images[4]);
		GUI.DrawTexture(guiRes.rects[8],guiRes.images[8]);
		GUI.DrawTexture(guiRes.rects[39],guiRes.images[39]);
		GUI.DrawTexture(guiRes.rects[40],guiRes.images[40]);
		GUI.DrawTexture(guiRes.rects[41],guiRes.images[14]);//生命
		GUI.DrawTexture(guiRes.rects[45],guiRes.images[45]);
		GUI.DrawTexture(guiRes.rects[46],guiRes.images[46]);
		GUI.DrawTexture (guiRes.rects[5], guiRes.images[5]);
		GUI.DrawTexture (guiRes.rects[6], guiRes.images[6]);
		/////金币
		GUI.Label(guiRes.rects[11],PlayerManager.player.iGold + string.Empty,CommonText.str18rightStyles[2]);
		
		GUI.DrawTexture(guiRes.rects[1],guiRes.images[5]);
		GUI.DrawTexture(guiRes.rects[10],guiRes.images[10]);
		GUI.Label(guiRes.rects[7],PlayerManager.player.iIngot + string.Empty,CommonText.str18rightStyles[2]);
		
		GUI.DrawTexture(guiRes.rects[9],guiRes.images[5]);
		GUI.DrawTexture(guiRes.rects[12],guiRes.images[12]);
		GUI.Label(guiRes.rects[13],PlayerManager.player.iYinPiao + string.Empty,CommonText.str18rightStyles[2]);
		
		if(modelView != null){
			modelView.Show();
			if(modelView.RenderTarget)
				 GUI.DrawTexture(guiRes.rects[47], modelView.RenderTarget);
		}		
		
		GUI.DrawTexture(guiRes.rects[25],guiRes.images[25]);		
		GUI.Label(guiRes.rects[27],PlayerManager.player.strName, CommonText.str18middleStyles[2]);
		
		// All eight empty slot backgrounds are drawn first; occupied slots are painted over them
		// below.
		GUI.DrawTexture(guiRes.rects[15],guiRes.images[15]);//盔甲
		GUI.DrawTexture(guiRes.rects[16],guiRes.images[16]);//头盔
		GUI.DrawTexture(guiRes.rects[17],guiRes.images[17]);//护臂
		GUI.DrawTexture(guiRes.rects[18],guiRes.images[18]);//护腿
		GUI.DrawTexture(guiRes.rects[19],guiRes.images[19]);//靴子
		GUI.DrawTexture(guiRes.rects[20],guiRes.images[20]);//腰带
		GUI.DrawTexture(guiRes.rects[21],guiRes.images[21]);//盾牌
		GUI.DrawTexture(guiRes.rects[22],guiRes.images[22]);//武器
		
		// For each occupied slot (id above 0) the steps are: base square, a quality colour square,
		// the icon, then an invisible button covering the slot.
		if(Control.equipmentManager.DressEquipment!=null)
		{
			for(int i = 0; i < Control.equipmentManager.DressEquipment.Length; i ++)
			{
				if(Control.equipmentManager.DressEquipment[i].id > 0)
				{
					GUI.DrawTexture(PositionRects[i],CommonTexture2.PropsBGSquare);
					// Qualities 1 up to QualityMythical get a colour square indexed directly by
					// the quality value, flashing from QualityParagon upward; quality 0 or higher
					// values get none.
					if(Control.equipmentManager.DressEquipment[i].iQuality > 0 && Control.equipmentManager.DressEquipment[i].iQuality <= (int)PropsQualityType.QualityMythical)
					{
						if(Control.equipmentManager.DressEquipment[i].iQuality < (int)PropsQualityType.QualityParagon)
						{
							GUI.DrawTexture(PositionRects[i],CommonTexture2.PropsColorBGSquare[Control.equipmentManager.DressEquipment[i].iQuality]);
						}else{
							Graphics.DrawFlashTexture(PositionRects[i],CommonTexture2.PropsColorBGSquare[Control.equipmentManager.DressEquipment[i].iQuality]);
						}
					}	
           			// Icons are loaded lazily and cached on the prop, so GetIcon runs once per
           			// prop unless it returns null, in which case it is tried again next frame.
           			if(Control.equipmentManager.DressEquipment[i].texPicture == null)
           			{	
						Control.equipmentManager.DressEquipment[i].texPicture = Resource.GetIcon(Control.equipmentManager.DressEquipment[i].strPictureName,1,1);
           			}      			
           			if(Control.equipmentManager.DressEquipment[i].texPicture != null)
           			{
						GUI.DrawTexture(PositionRects[i],Control.equipmentManager.DressEquipment[i].texPicture);
           			}
					if(GUI.Button(PositionRects[i], string.Empty, CommonStyle.rectEmptyButtonStyle))
					{
						// Stored one-based; GUIEvent reads DressEquipment[iSelectPosition - 1].
						iSelectPosition= i + 1;
						GUIEvent((int)EventTypeEnum.EVENT_SELECT_EUQIP);			
					
					}	
				}
				// This highlight sits outside the id check, so empty slots are compared too,
				// matching the moved equipment's iPosition against the slot entry's iPosition.
				if(Control.packageManager.MoveProps != null &&
					Control.packageManager.MoveProps.iBigType == PackageManager.iEnumBigType[(int)PropsBigType.BIG_TYPE_EQUIP] && 
					Control.packageManager.MoveProps.iPosition == Control.equipmentManager.DressEquipment[i].iPosition){
					Graphics.DrawFlashTexture(PositionRects[i],CommonTexture2.SelectFrameSquare);
				}
			}
		}
		
		//时装部分
		GUI.DrawTexture(guiRes.rects[26],guiRes.images[26]);
		GUI.Label(guiRes.rects[29],"时装",CommonText.str18middleStyles[1]);
		GUI.DrawTexture(guiRes.rects[28],guiRes.images[26]);
		GUI.Label(guiRes.rects[30],"时装",CommonText.str18middleStyles[1]);
		// Fashion slots follow the same drawing steps and add an expired label when iLimitTime is
		// 0.
		if(Control.equipmentManager.FashionDress != null){
			for(int i = 0;i < Control.equipmentManager.FashionDress.Length;i ++)
			{
				if(Control.equipmentManager.FashionDress[i].id > 0)
				{
					GUI.DrawTexture(FashionRects[i],CommonTexture2.PropsBGSquare);
					if(Control.equipmentManager.FashionDress[i].iQuality > 0 && Control.equipmentManager.FashionDress[i].iQuality <= (int)PropsQualityType.QualityMythical)
					{
						if(Control.equipmentManager.FashionDress[i].iQuality < (int)PropsQualityType.QualityParagon)
						{
							GUI.DrawTexture(FashionRects[i],CommonTexture2.PropsColorBGSquare[Control.equipmentManager.FashionDress[i].iQuality]);
						}else{
							Graphics.DrawFlashTexture(FashionRects[i],CommonTexture2.PropsColorBGSquare[Control.equipmentManager.FashionDress[i].iQuality]);
						}
					}	
           			if(Control.equipmentManager.FashionDress[i].texPicture == null)
           			{	
						Control.equipmentManager.FashionDress[i].texPicture = Resource.GetIcon(Control.equipmentManager.FashionDress[i].strPictureName,1,1);
           			}      			
           			if(Control.equipmentManager.FashionDress[i].texPicture != null)
           			{
						GUI.DrawTexture(FashionRects[i],Control.equipmentManager.FashionDress[i].texPicture);
           			}
					if(Control.equipmentManager.FashionDress[i].iLimitTime == 0){
						GUI.Label(FashionRects[i],"已过期",CommonText.str18middleStyles[9]);
					}
					if(GUI.Button(FashionRects[i], string.Empty, CommonStyle.rectEmptyButtonStyle))
					{
						// Used directly as the FashionDress index in GUIEvent.
						iSelectFashionIndex= i;
						GUIEvent((int)EventTypeEnum.EVENT_SELECT_FASHION_DRESS);					
					}	
				}
				// Fashion highlights match on iSecondType instead of iPosition.
				if(Control.packageManager.MoveProps != null &&
					Control.packageManager.MoveProps.iBigType == PackageManager.iEnumBigType[(int)PropsBigType.BIG_TYPE_FASHIONDRESS] && 
					Control.packageManager.MoveProps.iSecondType == Control.equipmentManager.FashionDress[i].iSecondType){
					Graphics.DrawFlashTexture(FashionRects[i],CommonTexture2.SelectFrameSquare);
				}
			}
		}
		
		
		GUI.Label(guiRes.rects[23],"攻　　击：",CommonText.str18leftStyles[14]);
		GUI.DrawTexture(guiRes.rects[36],guiRes.images[5]);				
		GUI.Label(guiRes.rects[37],PlayerManager.player.iAttack + string.Empty, CommonText.str18leftStyles[2]);
		
		
		GUI.Label(guiRes.rects[24],"防　　御：",CommonText.str18leftStyles[14]);	
		GUI.DrawTexture(guiRes.rects[38],guiRes.images[5]);
		GUI.Label(guiRes.rects[42],PlayerManager.player.iDefense + string.Empty, CommonText.str18leftStyles[2]);		
		
		GUI.Label(guiRes.rects[49],"装备评分：",CommonText.str18leftStyles[14]);	
		GUI.DrawTexture(guiRes.rects[50],guiRes.images[5]);
		GUI.Label(guiRes.rects[51],PlayerManager.player.iEuqipTotalScore + string.Empty, CommonText.str18leftStyles[2]);		
			
		// Each of the two buttons toggles: when the right panel already shows the panel it opens,
		// it offers the package panel instead, and drawing ends for this frame after any event
		// that can replace the right panel.
		if(fullGUI != null && fullGUI.GetRightGUIID() == GUIDef.GUI_PlayerAttributeGUI){
			if(GUI.Button(guiRes.rects[43],"背包",CommonStyle.buttonGreenStyle2))
			{					
				GUIEvent((int)EventTypeEnum.EVENT_OPEN_PACKAGE);									
				return;
			}							
		}else if(GUI.Button(guiRes.rects[43],"详细属性",CommonStyle.buttonStyle2))
		{			
			GUIEvent((int)EventTypeEnum.EVENT_OPEN_PLAYER_ATTRIBUTE);			
			return;
		}		
		
		if(fullGUI != null && fullGUI.GetRightGUIID() == GUIDef.GUI_PlayerOfficerGUI)
		{
			if(GUI.Button(guiRes.rects[31],"背包",CommonStyle.buttonGreenStyle2))
			{					
				GUIEvent((int)EventTypeEnum.EVENT_OPEN_PACKAGE);									
				return;
			}		
		}else if(GUI.Button(guiRes.rects[31],"官职属性",CommonStyle.buttonStyle2))
		{
			GUIEvent((int)EventTypeEnum.EVENT_OPEN_PLAYER_OFFICER);	
			return;
		}
	}
	
	///当前点击那个按钮
    public int CurrentClickButton()
    {
        // Always 0 for this panel.
        return 0;
    }
	public void DrawHintBox(Rect targetposition, bool showme, HintType type)
	{
		
		
	}
	
	///返回界面数据
	public GuiData GetGUIData()
	{
		return gdata;
	}
	
	///处理事件
	public void GUIEvent(int eventType)
	{
		// An event is dropped when a different event is filtered in, when the panel lacks focus,
		// or while a network request window is showing.
		if(gdata.filterEvent != -1 && gdata.filterEvent != eventType)
		{
			return;
		}
		if( !gdata.isFocus || NetworkReqGUI.isShow)
		{
			return;
		}
		// Every accepted event plays the click sound and closes any open props info window before
		// branching.
		Control.audioManager.PlayUISound("ui/sg_yx_dianji",false);		
		Control.guiManager.CloseGUI((GUIDef.GUI_PropsInfoGUI));
		
		if( eventType == (int)EventTypeEnum.EVENT_SELECT_EUQIP)
		{	
			// While the guide is active only position 3 can be opened, which is PositionRects[2],
			// i.e. rects[15].
			if(Control.guideManager.GetState() && iSelectPosition != 3)
				return;
			Control.guiManager.currentGUIStatusType = eventType;			
			// Only id -1 counts as empty here, while ShowWindow shows the button only for ids
			// above 0.
			if(Control.equipmentManager.DressEquipment[iSelectPosition - 1].id != -1)
			{
				Control.packageManager.SelectProps = Control.equipmentManager.DressEquipment[iSelectPosition - 1];
				PropsInfoGUI info;
				// Props flagged isNeedUpdate are passed to PropsInfoGUI by id with -1, otherwise
				// the prop object itself is passed; either way it is wrapped in a GameMenuGUI at
				// 0,0.
				if(Control.equipmentManager.DressEquipment[iSelectPosition - 1].isNeedUpdate)
				{
					info = new PropsInfoGUI(Control.equipmentManager.DressEquipment[iSelectPosition - 1].id,-1,true);
				}else{
					info = new PropsInfoGUI(Control.equipmentManager.DressEquipment[iSelectPosition - 1],true);
				}
				
				GameMenuGUI menu = new GameMenuGUI(info,0,0);
				Control.guiManager.OpenGUI(menu);
			}
		}else if(eventType == (int)EventTypeEnum.EVENT_OPEN_PLAYER_ATTRIBUTE)
		{
			// The right panel is replaced only if the full-screen GUI does not already hold that
			// panel, so repeated clicks do not rebuild it.
			if(fullGUI != null && fullGUI.GetGUIByID(GUIDef.GUI_PlayerAttributeGUI) == null)
			{	
				PlayerAttributeGUI gui = new PlayerAttributeGUI(true);
				fullGUI.SetRightGUI(gui);
			}
		}else if(eventType == (int)EventTypeEnum.EVENT_OPEN_PACKAGE)
		{
			if(fullGUI != null && fullGUI.GetGUIByID(GUIDef.GUI_PackageGUI) == null)
			{	
				PackageGUI pgui = new PackageGUI(true);
				fullGUI.SetRightGUI(pgui);
			}
		}else if(eventType == (int)EventTypeEnum.EVENT_SELECT_FASHION_DRESS){
			if(Control.equipmentManager.FashionDress[iSelectFashionIndex].id != -1)
			{
				Control.packageManager.SelectProps = Control.equipmentManager.FashionDress[iSelectFashionIndex];
				PropsInfoGUI info;
				if(Control.equipmentManager.FashionDress[iSelectFashionIndex].isNeedUpdate)
				{
					info = new PropsInfoGUI(Control.equipmentManager.FashionDress[iSelectFashionIndex].id,-1,true);
				}else{
					info = new PropsInfoGUI(Control.equipmentManager.FashionDress[iSelectFashionIndex],true);
				}
				
				GameMenuGUI menu = new GameMenuGUI(info,0,0);
				Control.guiManager.OpenGUI(menu);
			}
		}else if(eventType == (int)EventTypeEnum.EVENT_OPEN_PLAYER_OFFICER)
		{
			if(fullGUI != null && fullGUI.GetGUIByID(GUIDef.GUI_PlayerOfficerGUI) == null)
			{	
				PlayerOfficerGUI officerGUI = new PlayerOfficerGUI(true);
				fullGUI.SetRightGUI(officerGUI);
			}
		}
	}
	
	///设置是否焦点
	public void SetFoucs(bool ok)
	{
		// Requires gdata from Init.
		gdata.isFocus = ok;
	}
	
	///处理装备的穿拖动
	public bool ReceiveDragProps(Props dragProps,Vector2 mousePosition)
	{
		// Only equipment and fashion props are considered, and this method returns false on every
		// path, including accepted drops.
		if(dragProps.iBigType != PackageManager.iEnumBigType[(int)PropsBigType.BIG_TYPE_EQUIP]
			&& dragProps.iBigType != PackageManager.iEnumBigType[(int)PropsBigType.BIG_TYPE_FASHIONDRESS])
		{
			return false;
		}
		if(dragProps.iBigType == PackageManager.iEnumBigType[(int)PropsBigType.BIG_TYPE_EQUIP])
		{
			bool receive = false;
			// A drop counts only on the slot that matches the prop: equipment with iPosition 3
			// must land inside PositionRects[2], and dropping it on any other slot does nothing.
			for(int i = 0; i < PositionRects.Length; i ++)
			{
				if(PositionRects[i].Contains(mousePosition) && dragProps.iPosition == i+1)
				{				
					receive = true;
					break;
				}			
			}
			
			if(receive)
			{
				// SelectProps must be set before HandleChangeEquip, which takes no arguments and
				// works from that selection.
				Control.packageManager.SelectProps = dragProps;
				Control.equipmentManager.HandleChangeEquip();			
			}			
		}
		if(dragProps.iBigType == PackageManager.iEnumBigType[(int)PropsBigType.BIG_TYPE_FASHIONDRESS])
		{
			bool receive = false;
			for(int i = 0;i < FashionRects.Length; i ++)
			{
				// Fashion props with iSecondType 1 fit FashionRects[0] and 2 fit FashionRects[1].
				if(FashionRects[i].Contains(mousePosition) && dragProps.iSecondType == i+1)
				{				
					receive = true;
					break;
				}			
			}
			
			if(receive)
			{
				Control.packageManager.SelectProps = dragProps;
				Control.equipmentManager.HandleChangeFashionDress();			
			}	
		}
		return false;		
	}
	///装备装换
	public void ModifyExtraVisual(ExtraVisual pos ,GameObject visual)
	{
		// A null visual only destroys the attachment at pos; the entry stays, and once Unity
		// destroys the object its null check treats it as null, so a later visual for pos is
		// attached at the clone's root.
		if(visual == null){
			if(extraVisual.ContainsKey(pos) && extraVisual[pos] != null){
				GameObject.Destroy(extraVisual[pos]);
			}
			return;
		}
		// When the current attachment has the same name as the source visual, the new copy is
		// discarded and nothing changes.
		GameObject obj = GameObject.Instantiate(visual) as GameObject;
		if(extraVisual.ContainsKey(pos)){
			GameObject wing = extraVisual[pos];
			if(wing != null){
				if(wing.name == visual.name){
					GameObject.Destroy(obj);	
					return;
				}else{
					// A replacement takes the old attachment's parent and local position so it
					// mounts where the previous one was; with no previous object it goes under the
					// clone's root at zero offset.
					obj.transform.parent = wing.transform.parent;
					obj.transform.localPosition = wing.transform.localPosition;
					GameObject.Destroy(wing);
				}
			}else{
				obj.transform.parent = player.transform;
				obj.transform.localPosition = Vector3.zero;
			}
			extraVisual[pos] = obj;
		}else{
			obj.transform.parent = player.transform;
			obj.transform.localPosition = Vector3.zero;
			extraVisual.Add(pos,obj);
		}
		
		// The model view is refreshed only after an attachment is added or replaced.
		modelView.UpdateToView();
	}
}
