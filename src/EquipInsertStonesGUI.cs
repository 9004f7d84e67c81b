/*
 * Runs the gem-inlay panel. The player drags an equipment item from the package onto the main
 * slot, and gem items onto up to five socket rectangles. Each pick stays pending until the insert
 * button sends it to the equipment manager. Init must run before Open or Draw, because it creates
 * gdata, the resource rects and the five-entry pending stones array. Draw rebuilds the panel on
 * every IMGUI pass and reads mainEquip.aStones and the pending stones in parallel by slot index.
 * iSelectStonesIndex is shared by Draw, ReceiveDragProps and GUIEvent. Every item held here is
 * handed back to the package with SetPropsDrag(id,true) when it is removed, replaced or timed out,
 * or when the panel is freed.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class EquipInsertStonesGUI : IGUI
{
	/// <summary>
	/// Loaded in Init from the "EquipInsertStonesGUI" layout. Its rects and images arrays are
	/// indexed by fixed slots throughout the class.
	/// </summary>
	private GUIResource guiRes = null;
	private GuiData gdata = null;
	private int startpositionX = 0;
	private int startpositionY = 0;
	
	//界面游戏
	private Props mainEquip = null;
	/// <summary>
	/// Pending gems indexed by socket, five entries. An entry is non-null only when a gem was
	/// dropped on an open socket and has not yet been taken back, timed out or merged by
	/// UpdateMainEquip.
	/// </summary>
	private Props[] stones = null;
	
	//界面内矩形
	private Rect mainEquipRect;
	/// <summary>
	/// Socket hit areas, used both for drawing and for drop tests in ReceiveDragProps, so these two
	/// always agree on positions.
	/// </summary>
	private Rect[] stonesRects;
	/// <summary>
	/// Caption strips under each socket, where the "click to take back" text for a pending gem is
	/// drawn.
	/// </summary>
	private Rect[] stonesDesRects;
	
	private Rect rectFlyResult;//飘字
	
	/// <summary>
	/// Draw and GUIEvent use this value directly as an index into stones and aStones, so any value
	/// other than -1 must be a valid socket index, 0 to 4.
	/// </summary>
	private int iSelectStonesIndex = -1;//选中拖入的宝石(-1：无选中，     -2,-3：已占领)

	//构造函数
	public EquipInsertStonesGUI(int x,int y)
	{
		this.startpositionX = x;
		this.startpositionY = y;
	}
	//打开界面的时候执行
	public void Open()
	{
		this.gdata.isShow = true;		
		Control.guiManager.OpenGUI(new TipsInfoGUI(1,2,"亲，请将宝石拖入左侧孔内进行镶嵌！",false)); //指引提示
	}
	//关闭界面的时候执行
	public void Close()
	{
		this.Free();
	}
	//初始化，用于创建该界面，请严格保持这个顺序
	public void Init()
	{
		this.gdata = new GuiData();
		this.gdata.isShow = false;
		this.gdata.id = GUIDef.GUI_EquipInsertStonesGUI;
		
		//读取界面资源
		this.guiRes = new GUIResource("EquipInsertStonesGUI",true,this.startpositionX,this.startpositionY);
				
		this.gdata.x = (int)this.guiRes.ox;
		this.gdata.y = (int)this.guiRes.oy;
		this.gdata.width = this.guiRes.width;
		this.gdata.height = this.guiRes.height;  
		
		///////////////////////////////////////////////////////////
		this.startpositionX = this.gdata.x ;
		// Store the resolved on-screen origin back over the constructor values, so both pairs now
		// hold the same position.
		this.startpositionY = this.gdata.y ;
				
		//初始化界面内信息
		int slotNum = 5;
		this.stones = new Props[slotNum];
		// Sockets start empty. Index i matches socket i in aStones and in stonesRects.
		for(int i = 0; i < this.stones.Length; i++)
			this.stones[i] = null;
		
		//装备
		this.mainEquipRect = this.guiRes.rects[20];
		
		//宝石根矩形
		this.stonesRects = new Rect[slotNum];
		//宝石作用文本矩形
		this.stonesDesRects = new Rect[slotNum];
		for(int i = 0; i <5; i++)
		{
			// Sockets are laid out in a row, spaced by the width of resource slot 25. For example,
			// i=2 with a spacing width of 80 shifts the socket 160 to the right of slot 15.
			float _tempWidth = i * this.guiRes.rects[25].width;
			
			this.stonesRects[i] = new Rect(this.guiRes.rects[15].x + _tempWidth,
										this.guiRes.rects[15].y,
										this.guiRes.rects[15].width,
										this.guiRes.rects[15].height);
			
			// The caption strip starts 10 scaled pixels above the socket's bottom edge and is 18
			// scaled pixels tall, so it overlaps the socket by 10 and sticks out 8 below it.
			this.stonesDesRects[i] = new Rect(this.stonesRects[i].x,
										this.stonesRects[i].y + this.stonesRects[i].height - 10*Utils.scaleY,
										this.stonesRects[i].width,
										18*Utils.scaleY);			
		}
		
		// Floating "success" text appears over the main equipment slot.
		this.rectFlyResult = this.guiRes.rects[20];
					
		// Shared textures are loaded with true here and unloaded with false in Free, so the two
		// calls must stay paired.
		CommonTexture2.LoadPropsBGLockRound(true);
		CommonTexture2.LoadSelectFrameRound(true);						//选中框
		CommonTexture2.LoadSelectFrameSquare(true);	
	}
	//释放界面资源的时候执行
	private void Free()
	{
		// Hand the main equipment and any pending gems back to the package before the references
		// are dropped. If this were skipped, they could stay undraggable.
		if(this.mainEquip != null)
			Control.packageManager.SetPropsDrag(this.mainEquip.id,true);
		
		if(this.stones != null)
		{
			for(int i = 0;i< stones.Length; i++)
			{
				if(this.stones[i] != null)
					Control.packageManager.SetPropsDrag(this.stones[i].id,true);
			}
		}
		
		if(this.guiRes != null)
		{
			this.guiRes.Free();
			this.guiRes = null;
		}
		
		this.gdata = null;
		this.mainEquip = null;
		this.stones = null;
		this.stonesRects = null;
		
		CommonTexture2.LoadPropsBGLockRound(false);
		CommonTexture2.LoadSelectFrameRound(false);						//选中框
		CommonTexture2.LoadSelectFrameSquare(false);
		
		// Clears any floating text queued by FlyTips, so it does not outlive the panel.
		Graphics.FreeFlyIconAndString();
	}
	
	//询问界面，是否是活跃的界面,做界面事件处理
	public void Action()
	{
	}
	//询问界面，是否是活跃的界面,绘制活跃的界面
	public void Draw()
	{
		if(this.gdata != null && this.gdata.isShow)
		{
			this.ShowWindow(this.gdata.id);
		}
	}
	//游戏窗口
	private void ShowWindow(int windowID)
	{
        // Panel background, then the currency strip. The labels show the player's gold, ingot and
        // silver-note balances, read fresh each frame.
        GUI.DrawTexture(new Rect(gdata.x, gdata.y, gdata.width, gdata.height), Resource.uibgTexture[(int)WindowBgTexType.co0_1]);	
		
		GUI.DrawTexture(guiRes.rects[14],guiRes.images[14]);
		//游戏金币
		GUI.DrawTexture(guiRes.rects[3],guiRes.images[3]);
		GUI.DrawTexture(guiRes.rects[4],guiRes.images[4]);
        GUI.DrawTexture(guiRes.rects[8], guiRes.images[8]);
        GUI.DrawTexture(guiRes.rects[39], guiRes.images[39]);
        GUI.DrawTexture(guiRes.rects[40], guiRes.images[40]);
        GUI.DrawTexture(guiRes.rects[41], guiRes.images[41]);
        GUI.DrawTexture(guiRes.rects[45], guiRes.images[45]);
        GUI.DrawTexture(guiRes.rects[46], guiRes.images[46]);
		GUI.DrawTexture(guiRes.rects[5],guiRes.images[5]);
		GUI.DrawTexture(guiRes.rects[6],guiRes.images[6]);
		GUI.Label(guiRes.rects[11], ""+PlayerManager.player.iGold, CommonText.str18rightStyles[(int)TextColor.white]);//金币
		GUI.DrawTexture(guiRes.rects[1],guiRes.images[5]);
		GUI.DrawTexture(guiRes.rects[10],guiRes.images[10]);
		GUI.Label(guiRes.rects[7], ""+PlayerManager.player.iIngot,  CommonText.str18rightStyles[(int)TextColor.white]);//元宝		
		GUI.DrawTexture(guiRes.rects[9],guiRes.images[5]);
		GUI.DrawTexture(guiRes.rects[12],guiRes.images[12]);
		GUI.Label(guiRes.rects[13],""+PlayerManager.player.iYinPiao,  CommonText.str18rightStyles[(int)TextColor.white]);//银票
		
        GUI.Label(guiRes.rects[102], "宝石镶嵌", CommonText.str22middleStyles[14]);
		
		//装备主面板：背景，图标，作用 文本显示
		if(this.mainEquip != null)
		{
			// When the icon is not loaded yet, this frame only requests it and draws nothing. The
			// picture shows from the next pass on.
			if(this.mainEquip.texPicture == null)
			{
				this.mainEquip.texPicture = Resource.GetIcon(this.mainEquip.strPictureName,1,1);//用的时候为空，自动读图，并且锁住
			}else{
				GUI.DrawTexture(this.guiRes.rects[20], this.mainEquip.texPicture);
			}
			GUI.Label(this.guiRes.rects[75],this.mainEquip.strName,CommonText.str18middleStyles[this.mainEquip.iQuality]);
			
			if(this.mainEquip.iEquipScore > 0)
				GUI.Label(this.guiRes.rects[28],"战力："+this.mainEquip.iEquipScore,CommonText.str18middleStyles[(int)TextColor.white]);
			
			// An invisible button over the main slot. Clicking it takes the equipment and all
			// pending gems back out through FreeMainEquipData.
			if(GUI.Button(this.guiRes.rects[20],"",CommonStyle.rectEmptyButtonStyle))
			{
				this.GUIEvent(GUIEventType.INSERTSTONE_BUTTON_MAIN_EQUIP);
			}
		}
		// While an equipment-type item is being dragged from the package, the main slot flashes to
		// show it is a drop target.
		if(Control.packageManager.MoveProps != null && Control.packageManager.MoveProps.iBigType == PackageManager.iEnumBigType[1])
			Graphics.DrawFlashTexture(this.guiRes.rects[20],CommonTexture2.SelectFrameSquare);
		
		//宝石：显示
		for (int i = 0; i < this.stonesRects.Length; i++)
		{
			// Empty socket frames are drawn first, so sockets without data still show a
			// background.
			GUI.DrawTexture(this.stonesRects[i], this.guiRes.images[15]);
		}
		if(this.mainEquip!= null && this.mainEquip.aStones != null)
		{
			for(int i = 0; i < this.mainEquip.aStones.Length; i++)
			{
				// aStones may be longer than the five drawn sockets, and extra entries are
				// ignored.
				if(i >= this.stonesRects.Length)
					break;
				
				// iPropsId selects the socket's state. A positive value is an inserted gem, which
				// is drawn and clickable for its info. A value of -1 is an open socket that can
				// hold a pending gem. The values -2 and -3 both get the images[22] overlay and
				// take no input.
				if(this.mainEquip.aStones[i].iPropsId > 0)
				{
					if(this.mainEquip.aStones[i].texIcon == null && this.mainEquip.aStones[i].strIcon != null)
					{
						this.mainEquip.aStones[i].texIcon = Resource.GetIcon(this.mainEquip.aStones[i].strIcon,1,1);//用的时候为空，自动读图，并且锁住
					}
					
					if(this.mainEquip.aStones[i].texIcon != null)
					{
						GUI.DrawTexture(this.stonesRects[i], this.mainEquip.aStones[i].texIcon);
					}
					// Overlay drawn on top of an inserted gem's icon.
					GUI.DrawTexture(this.stonesRects[i], this.guiRes.images[23]);
					if(GUI.Button(this.stonesRects[i],"",CommonStyle.circleEmptyButtonStyle))
					{
						this.iSelectStonesIndex = i;
						// Selecting an inserted gem shows its details below. The event fetches the
						// description first if the name has not arrived yet.
						this.GUIEvent(GUIEventType.INSERTSTONE_BUTTON_STONES_HAVED);
					}
				}else if(this.mainEquip.aStones[i].iPropsId == -2){
					GUI.DrawTexture(this.stonesRects[i], this.guiRes.images[22]);
				}else if(this.mainEquip.aStones[i].iPropsId == -1)
				{
					//可镶嵌道具
					if(this.stones[i] != null)
					{
						// Clicking a pending gem returns it to the package and clears the
						// selection.
						if(GUI.Button(this.stonesRects[i],this.stones[i].texPicture,CommonStyle.circleEmptyButtonStyle))
						{
							this.iSelectStonesIndex = i;
							this.GUIEvent(GUIEventType.INSERTSTONE_BUTTON_STONES_SLOT);
						}						
						GUI.Label(this.stonesDesRects[i],"点击取回",CommonText.str14middleStyles[2]);
					}
					// Open sockets flash while a gem-type item is being dragged.
					if(Control.packageManager.MoveProps != null && Control.packageManager.MoveProps.iBigType == PackageManager.iEnumBigType[2])
						Graphics.DrawFlashTexture(this.stonesRects[i],CommonTexture2.SelectFrameRound);
					
				}else if(this.mainEquip.aStones[i].iPropsId == -3)
				{
					GUI.DrawTexture(this.stonesRects[i], this.guiRes.images[22]);
				}
			}
		}
		
		//提示文本显示 背景
		GUI.DrawTexture(this.guiRes.rects[33],this.guiRes.images[33]);
		//若 装备 宝石都在 则显示相应道具信息
		if(this.mainEquip != null && this.iSelectStonesIndex != -1)
		{
			// Both blocks write to the same two label rects. If both apply, the pending gem's text
			// is drawn second and sits on top.
			if(this.mainEquip.aStones != null && this.mainEquip.aStones[this.iSelectStonesIndex] != null && this.mainEquip.aStones[this.iSelectStonesIndex].strName != null )
			{
				GUI.Label(this.guiRes.rects[26],this.mainEquip.aStones[this.iSelectStonesIndex].strName+"　Lv."+this.mainEquip.aStones[this.iSelectStonesIndex].iPropsLevel,CommonText.str18leftStyles[this.mainEquip.aStones[this.iSelectStonesIndex].iQuality]);
				GUI.Label(this.guiRes.rects[27],this.mainEquip.aStones[this.iSelectStonesIndex].strDes,CommonText.str14upperleftStyles[(int)TextColor.normal]);
			}
			if(this.stones != null && this.stones[this.iSelectStonesIndex] != null && this.stones[this.iSelectStonesIndex].strName != null )
			{
				GUI.Label(this.guiRes.rects[26],this.stones[this.iSelectStonesIndex].strName,CommonText.str18leftStyles[this.stones[this.iSelectStonesIndex].iQuality]);
				GUI.Label(this.guiRes.rects[27],this.stones[this.iSelectStonesIndex].strDes,CommonText.str14upperleftStyles[(int)TextColor.normal]);
			}
			// A round frame marks the selected socket.
			GUI.DrawTexture(this.stonesRects[this.iSelectStonesIndex],CommonTexture2.SelectFrameRound);
		}
		
		// With nothing selected, the same two rects show the usage hint instead.
		if(this.iSelectStonesIndex == -1)
		{
			GUI.Label(this.guiRes.rects[26],"温馨提示：",CommonText.str18leftStyles[(int)TextColor.orange]);
			GUI.Label(this.guiRes.rects[27],"先放入需要进行镶嵌的装备，再放入宝石进行镶嵌。(<color=red>不用担心镶嵌的不对，你随时可以进行宝石摘除哦！</color>)",CommonText.str14upperleftStyles[(int)TextColor.blue]);
		}
		
		//操作按钮
		GUI.DrawTexture(this.guiRes.rects[54],this.guiRes.images[33]);
		if(GUI.Button(this.guiRes.rects[55],"",CommonStyle.leaveButtonStyle2)){
			GUIEvent(GUIEventType.BUTTON_CLOSE);
			// Leave the draw pass right after the close event, so nothing below runs against a
			// panel that is being torn down.
			return;
		}else if(this.mainEquip == null ){
			// Without equipment, the gray button is drawn only and its click result is ignored.
			GUI.Button(this.guiRes.rects[56],"镶嵌",CommonStyle.buttonGrayStyle2);
		}else if(GUI.Button(this.guiRes.rects[56],"镶嵌",CommonStyle.buttonStyle2)){
			this.GUIEvent(GUIEventType.BUTTON_STONES_INSERT);}
		
		Graphics.DrawFlyString();
	}
	// 询问界面，是否激活高亮显示
	public int CurrentClickButton()
	{
		return 0;
	}
	//询问提示框,绘制提示框
	public void DrawHintBox(Rect targetposition, bool showme, HintType type)
	{}
	//询问界面，是否有数据
	public GuiData GetGUIData()
	{
		return this.gdata;
	}
	//询问界面，接受鼠标事件
	public void GUIEvent(int eventType)
	{
		// The manager is told the event type before the focus and input filter. It therefore
		// records clicks that are then dropped here.
		Control.guiManager.currentGUIStatusType = eventType;//通知管理器要处理的具体事务
		
		//过滤
		if(!this.gdata.isFocus||!Control.inputManager.GetState())
			return ;
		//播音效
		Control.audioManager.PlayUISound("ui/sg_yx_dianji",false);
		
		//事件处理
		Control.guiManager.CloseGUI(GUIDef.GUI_TipsInfoGUI);//关掉展示界面
		// Closing swaps the full-screen window's left pane back to the player equipment view and
		// resets the package filter.
		if(eventType == GUIEventType.BUTTON_CLOSE){
			//返回装备页
			FullScreenGUI _fullGUI = (FullScreenGUI)Control.guiManager.FindGUI(GUIDef.GUI_FullScreenGUI);
			if(_fullGUI!=null)
			{
				PlayerEquipGUI _gui = new PlayerEquipGUI(0,0);
				_fullGUI.SetLeftIGUI(_gui);							
			}
			Control.packageManager.SetPackageShowAllType();
		}else if(eventType == GUIEventType.INSERTSTONE_BUTTON_MAIN_EQUIP){
			this.FreeMainEquipData();
		}else if(eventType == GUIEventType.INSERTSTONE_BUTTON_STONES_SLOT){
			//释放已有的数据
			Control.packageManager.SetPropsDrag(this.stones[this.iSelectStonesIndex].id,true);
			this.stones[this.iSelectStonesIndex] = null;
			this.iSelectStonesIndex = -1;
		}else if(eventType == GUIEventType.INSERTSTONE_BUTTON_STONES_HAVED)
		{
			//显示该宝石信息
			if(this.mainEquip.aStones[this.iSelectStonesIndex].strName == null)
				Control.packageManager.GetPropsDes(true,this.mainEquip.aStones[this.iSelectStonesIndex].iPropsId,null);
		}else if(eventType == GUIEventType.BUTTON_STONES_INSERT){
			if(this.mainEquip == null){
				return ;
			}
			
			//判断宝石孔位工作
			int iSlotNumber = 0;
			// Counts the open sockets against the gems the player wants to insert. For example, if
			// the equipment has two -1 sockets and three gems are pending, then 3 > 2 and
			// insertion stops with the "too many gems" tip.
			int iJewelCount = 0;//想要镶嵌宝石个数
			List<int> iJewelTypes = new List<int>();
			List<int> iJewelPositions = new List<int>();
			for(int i = 0; i < this.mainEquip.aStones.Length; i++)
			{
				if(this.mainEquip.aStones[i].iPropsId == -1)
					iSlotNumber += 1;
			}
			for(int i = 0; i < this.stones.Length; i++)
			{
				if(this.stones[i] != null && this.stones[i].id > 0)
				{
					iJewelCount += 1;
					// Sockets are sent as 1-based numbers, so socket 0 goes out as 1. The matching
					// entry in iJewelPositions is the gem's own iWeiZhi.
					iJewelTypes.Add(i+1);
					iJewelPositions.Add(this.stones[i].iWeiZhi);
					
					// A single pending gem above the player's level cancels the whole request,
					// even if others are valid.
					if(this.stones[i].iLevel > PlayerManager.player.iLevel)
					{
						Control.guiManager.OpenGUI(new TipsInfoGUI(1,2,"有未达到使用等级的宝石，镶嵌终止！",false));
						return;
					}
				}
			}
			if(iJewelCount <= 0)
			{
				Control.guiManager.OpenGUI(new TipsInfoGUI(1,2,"请拖动放入需要镶嵌的宝石！",false));//提示
				return;
			}
			if(iJewelCount > iSlotNumber)
			{
				Control.guiManager.OpenGUI(new TipsInfoGUI(1,2,"错误！拖入宝石数量过多！",false));//提示
				return;
			}
			
			//发送装备数据
			
			Control.equipmentManager.InsertStones(true,this.mainEquip.id,iJewelTypes, iJewelPositions);//向服务器发送更改状态请求,走更新
			iJewelTypes = null;
			iJewelPositions = null;
		}
	}
	//设置焦点
	public void SetFoucs(bool ok)
	{
		this.gdata.isFocus = ok;
	}
	/*
	 * 	拖入宝石方法
	 */
	//接受拖动 道具
	public bool ReceiveDragProps(Props dragProps ,Vector2 mousePosition)
	{
		// Only equipment-type and gem-type items are accepted. Anything else is refused at once.
		if(dragProps.iBigType != PackageManager.iEnumBigType[1] && dragProps.iBigType != PackageManager.iEnumBigType[2])
			return false;
			
		//拖入主装备
		if(dragProps.iBigType == PackageManager.iEnumBigType[1] && this.mainEquipRect.Contains(mousePosition))
		{
			// Dropping equipment replaces the current one and its pending gems. It returns false
			// even when the item is taken.
			this.FreeMainEquipData();
			this.SetMainEquip(dragProps);
			return false;//保持自己状态
		}
		//拖入宝石
		if(dragProps.iBigType == PackageManager.iEnumBigType[2] && this.mainEquip != null)
		{
			// A gem is placed only when the drop point is inside a socket rect, and only if
			// equipment is already set.
			for (int i = 0; i < this.stonesRects.Length; i++)
			{
				if(this.stonesRects[i].Contains(mousePosition))
				{
					// The socket must exist on the equipment and be open, meaning -1. A taken or
					// blocked socket shows a tip and refuses the gem.
					if(i >= this.mainEquip.aStones.Length || this.mainEquip.aStones[i].iPropsId != -1)
					{
						Control.guiManager.OpenGUI(new TipsInfoGUI(1,2,"该宝石孔不可镶嵌宝石！",false));
						return false;
					}
					if( dragProps.iLevel > PlayerManager.player.iLevel)
					{
						Control.guiManager.OpenGUI(new TipsInfoGUI(1,2,"您还不可以使用此等级的宝石！",false));
						return false;
					}
					//释放原来插槽内的宝石道具锁
					if(this.stones[i] != null)
						Control.packageManager.SetPropsDrag(this.stones[i].id,true);
					
					this.stones[i] = dragProps;
					this.iSelectStonesIndex = i;
					// Returns true only when a gem was placed, and the new socket becomes the
					// selected one.
					return true;
				}
			}
		}
		
		return false;
	}
	
	//根据拖入的宝石 更新 装备
	public void UpdateMainEquip()
	{
		// Copies each pending gem's template data into the matching aStones entry, so the sockets
		// show as inserted. It then releases the pending gems and recalculates the score.
		if(this.mainEquip != null && this.stones != null)
		{
			for(int iStones = 0; iStones < this.stones.Length; iStones++)
			{
				if(this.stones[iStones] != null)
				{
					if(this.mainEquip.aStones[iStones] == null)
						this.mainEquip.aStones[iStones] = new Props.Stones();
					
					// After this copy the socket's iPropsId is positive, so Draw treats it as
					// inserted and no longer as open.
					this.mainEquip.aStones[iStones].iPropsId = this.stones[iStones].iPropsId;//宝石道具ID（模板）
                    this.mainEquip.aStones[iStones].strName = this.stones[iStones].strName;
                    this.mainEquip.aStones[iStones].iPropsLevel = this.stones[iStones].iPropsLevel;
                    this.mainEquip.aStones[iStones].iLevel = this.stones[iStones].iLevel;
					this.mainEquip.aStones[iStones].iQuality = this.stones[iStones].iQuality;			//宝石道具品质
					this.mainEquip.aStones[iStones].strDes = this.stones[iStones].strDes;				//作用描述
					this.mainEquip.aStones[iStones].strIcon = this.stones[iStones].strPictureName;		//图标
				}
			}
			
			//释放原有宝石
			for(int iStones = 0;iStones < this.stones.Length; iStones++)
			{
				if(this.stones[iStones] != null)
				{
					Control.packageManager.SetPropsDrag(this.stones[iStones].id,true);
					this.stones[iStones] = null;
				}
			}
			
			//计算战力
			this.CalCulateEquipScore();
		}
	}
	
	//接收装备
	public void SetMainEquip(Props equip)
	{
		// Ignores null and non-equipment items.
		if(equip == null || equip.iBigType != PackageManager.iEnumBigType[1]) {
			return;}
		if(equip.isNeedUpdate){
			// Equipment marked isNeedUpdate is not stored. Instead, a refresh is requested from
			// the package manager.
			Control.packageManager.InitSelectProps(true,equip.id,equip.iPropsId,-1);
		}else{
			bool _isHave = false;
			if(equip.aStones != null) {
				foreach(Props.Stones s in equip.aStones) {
					// The equipment is accepted only if at least one socket is open, meaning -1.
					if(s.iPropsId == -1)
					{
						_isHave = true;
						break;
					}
				}
			}
			if(_isHave) {
				this.FreeMainEquipData();
				this.mainEquip = equip;
				Control.packageManager.SetPropsDrag(this.mainEquip.id,false);
				//计算战力
				this.CalCulateEquipScore();
			}else{
				// Rejected equipment gets its drag flag restored, so it stays usable in the
				// package.
				Control.packageManager.SetPropsDrag(equip.id,true);
				Control.guiManager.OpenGUI(new TipsInfoGUI(1,2,"该装备无宝石孔可镶嵌！",CommonText.textColors[(int)TextColor.red],false));
			}
		}
	}
	
	//处理时间到导致得宝石 封条 情况
	public void PropsTimeOut(long[] timeoutGuid)
	{
		// Called with item guids whose time ran out. Each matching pending gem has iLimitTime
		// zeroed, is released and leaves its socket. The nested loop compares every guid with
		// every socket.
		if(timeoutGuid == null)
			return;
		if(this.stones == null)
			return ;
		
		for(int i = 0; i < timeoutGuid.Length; i++)
		{
			for(int j = 0; j < this.stones.Length; j++)
			{
				if(this.stones[j] != null && timeoutGuid[i] == this.stones[j].id)
				{
					this.stones[j].iLimitTime = 0;
					Control.packageManager.SetPropsDrag(this.stones[j].id,true);
					this.stones[j] = null;
				}
			}
		}
	}
	//接收宝石描述
	public void SetStonesDes(Props stone)
	{
		// Descriptions with a negative template id are ignored.
		if(stone == null || this.mainEquip == null || stone.iPropsId < 0)
			return;
		if(this.mainEquip.aStones != null)
		{
			for(int i = 0; i < this.mainEquip.aStones.Length; i++)
			{
				// Matches by template id, so every socket holding the same kind of gem gets the
				// same text.
				if(this.mainEquip.aStones[i] != null && this.mainEquip.aStones[i].iPropsId == stone.iPropsId)
				{
					this.mainEquip.aStones[i].strName = stone.strName;
					this.mainEquip.aStones[i].strDes = stone.strDes;
					this.mainEquip.aStones[i].iPropsLevel = stone.iPropsLevel;
					this.mainEquip.aStones[i].iLevel = stone.iLevel;
                    this.mainEquip.aStones[i].iQuality = stone.iQuality;
				}
			}
		}
	}
	//释放装备和宝石 已拖入道具
	private void FreeMainEquipData()
	{
		// Unloads the icons of inserted gems by their strIcon name, then drops the equipment, the
		// selection and all pending gems. After this call the panel is empty.
		if(this.mainEquip == null)
			return;
		Control.packageManager.SetPropsDrag(this.mainEquip.id,true);
		//释放装备
		if(this.mainEquip.aStones != null)
		{
			for(int iStone = 0; iStone < this.mainEquip.aStones.Length; iStone++)
			{
				if(this.mainEquip.aStones[iStone] == null)
					continue;
				if(this.mainEquip.aStones[iStone].texIcon != null)
				{
					Resource.FreeIcon(this.mainEquip.aStones[iStone].strIcon);
					this.mainEquip.aStones[iStone].texIcon = null;
				}
			}
		}
		this.mainEquip = null;
		this.iSelectStonesIndex = -1;
		
		//释放宝石
		if(this.stones != null)
		{
			for(int i = 0; i < this.stones.Length; i++)
			{
				if(this.stones[i] != null)
				{
					Control.packageManager.SetPropsDrag(this.stones[i].id,true);
					this.stones[i] = null;
				}
			}
		}
	}
	public void FlyTips()
	{
		// Queues "inlay succeeded" text over the main slot with 2f and 30 as the timing arguments.
		// Free clears any queued text.
		Graphics.AddStringReadyToFly("镶嵌成功",this.gdata,rectFlyResult,2f,30,CommonText.str18middleStyles[(int)TextColor.green]);
	}
	//计算战力
	private void CalCulateEquipScore()
	{
		// The score is recomputed from the current aStones, so call this after each change to the
		// sockets.
		if(this.mainEquip != null)
			this.mainEquip.iEquipScore = Control.equipmentManager.CalCulateEquipScore(this.mainEquip);
	}
}
