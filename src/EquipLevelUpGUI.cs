/*
 * Shows a centered level-up window for one equipment guid and the formula given to the
 * constructor. Init counts how many of each material the package holds and clears the formula's
 * isCanMake when any material is short. The window is drawn through GUI.Window and brought to the
 * front on every pass. Materials appear in stacked rows. Each short material gets a "get" button
 * that closes all windows and opens either the material store or the dungeon route, depending on
 * its iFubenId. The level-up button sends the guid to the equipment manager. Free unloads the
 * product icon, which ShowWindow loads the first time it draws.
 */
using System;
using UnityEngine;

//装备升级
public class EquipLevelUpGUI : IGUI
{
	//界面事件
	private const int EVENT_CLOSE = 0;
	/// <summary>
	/// Event ids are local to this window and are passed to GUIEvent in place of GUIEventType
	/// values.
	/// </summary>
	private const int EVENT_GET_MATERIAL = 1;
	private const int EVENT_LEVELUP = 2;
	
	//图片读取
	private GUIResource guiRes = null;
	private GuiData gdata = null;
	
	//界面游戏数据
	private Formula curShowFormula = null;
	/// <summary>
	/// The material row whose "get" button was clicked, set just before EVENT_GET_MATERIAL is
	/// raised.
	/// </summary>
	private int iSelectIndex = 0;//选中的原料索引
	
	//局部变量
	private long lcurLevelUpGuid = -1;//当前需要升级的装备guid
	
	//构造函数
	public EquipLevelUpGUI(Formula formula,long lEquipGuid)
	{
		this.curShowFormula = formula;
		this.lcurLevelUpGuid = lEquipGuid;
	}
	//打开界面的时候执行
	public void Open()
	{		
		this.gdata.isShow = true;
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
		this.gdata.id = GUIDef.GUI_EquipLevelUpGUI;
		//读取界面资源
		this.guiRes = new GUIResource("EquipLevelUpGUI",true,0,0);
		//其他位置
		//屏幕一半
		this.gdata.width = this.guiRes.width;
		this.gdata.height = this.guiRes.height;
		// Centered on screen. For example, a 1280-wide screen with a 600-wide window gives x =
		// 340.
		this.gdata.x = (Screen.width - this.gdata.width) / 2;
		this.gdata.y = (Screen.height - this.gdata.height) / 2;
		
		///////////////////////////////////////////////////////////
		//统计已有材料数量
		if(this.curShowFormula != null && this.curShowFormula.aMaterials != null)
		{
			for(int i = 0; i < this.curShowFormula.aMaterials.Length; i++)
			{
				// Empty rows and rows with template ids at or below zero are skipped and are not
				// counted.
				if(this.curShowFormula.aMaterials[i] == null || this.curShowFormula.aMaterials[i].iPropsId <= 0)
					continue;
				
				this.curShowFormula.aMaterials[i].iCurNum = Control.packageManager.GetPropsNumByID(this.curShowFormula.aMaterials[i].iPropsId, PackageManager.EnumTabType.NotType);
				if(this.curShowFormula.aMaterials[i].iCurNum < this.curShowFormula.aMaterials[i].iNeedNum)
				{
					// This code only clears isCanMake and never sets it back to true.
					this.curShowFormula.isCanMake = false;
				}
			}
		}
	}
	//释放界面资源的时候执行
	private void Free()
	{	
		this.gdata = null;
		
		if(this.guiRes != null)
		{
			this.guiRes.Free();
			this.guiRes = null;
		}
		// The product icon was loaded locked in ShowWindow, so it has to be freed here by its
		// name.
		if(this.curShowFormula != null)
			Resource.FreeIcon(this.curShowFormula.strProductIcon);
		this.curShowFormula = null;
	}
	//询问界面，是否是活跃的界面,做界面事件处理
	public void Action()
	{
	}
	//询问界面，是否是活跃的界面,绘制活跃的界面
	public void Draw()
	{
		if(this.gdata.isShow)
		{
			// The window id is the GUI id, so BringWindowToFront targets this same window.
			GUI.Window(this.gdata.id,new Rect(this.gdata.x,this.gdata.y,this.gdata.width,this.gdata.height),this.ShowWindow,"",GUIStyle.none);
			GUI.BringWindowToFront(this.gdata.id);//指定窗口置于最前端
		}
	}
	//游戏窗口
	private void ShowWindow(int windowID)
	{
		GUI.DrawTexture(this.guiRes.rects[31],this.guiRes.images[31]);
		GUI.DrawTexture(this.guiRes.rects[32],this.guiRes.images[32]);
		GUI.DrawTexture(this.guiRes.rects[33],this.guiRes.images[33]);
		GUI.DrawTexture(this.guiRes.rects[34],this.guiRes.images[34]);
		GUI.DrawTexture(this.guiRes.rects[35],this.guiRes.images[35]);
		GUI.DrawTexture(this.guiRes.rects[36],this.guiRes.images[36]);
		GUI.DrawTexture(this.guiRes.rects[37],this.guiRes.images[37]);
		GUI.DrawTexture(this.guiRes.rects[38],this.guiRes.images[38]);
		GUI.DrawTexture(this.guiRes.rects[39],this.guiRes.images[39]);
		GUI.DrawTexture(this.guiRes.rects[14],this.guiRes.images[14]);
		
		GUI.Label(this.guiRes.rects[17],"装备升级",CommonText.str18middleStyles[0]);
		// The close button is checked first. On the frame it is clicked, the rest of the window is
		// not drawn.
		if(GUI.Button(this.guiRes.rects[9],"",CommonStyle.closeButtonStyle2)){
			this.GUIEvent(EVENT_CLOSE);
		}else	
		{
			//formula 
			//显示该公式的 图标，名字，需求等级，原料1，原料2，原料3，原料4，显示图标，名字，数量，锁定框
			if(this.curShowFormula != null)
			{
				GUI.DrawTexture(this.guiRes.rects[4],this.guiRes.images[4]);
				if(this.curShowFormula.texProductIcon != null)
				{
					// When no icon is loaded yet, this frame only requests it, and it is drawn
					// from the next pass on.
					GUI.DrawTexture(this.guiRes.rects[4],this.curShowFormula.texProductIcon);
				}else{
					this.curShowFormula.texProductIcon = Resource.GetIcon(this.curShowFormula.strProductIcon,1,1);//锁住，不能釋放，需要手動释放
				}
				
				GUI.Label(this.guiRes.rects[7],this.curShowFormula.strProductName,CommonText.str18middleStyles[this.curShowFormula.iProductQuality]);
				GUI.Label(this.guiRes.rects[2],"角色需求等级：",CommonText.str18leftStyles[(int)TextColor.white]);
				// The required level turns red when the player is below it.
				if(this.curShowFormula.iPlayerLevel > PlayerManager.player.iLevel)
					GUI.Label(this.guiRes.rects[16],""+this.curShowFormula.iPlayerLevel,CommonText.str18leftStyles[(int)TextColor.red]);
				else
					GUI.Label(this.guiRes.rects[16],""+this.curShowFormula.iPlayerLevel,CommonText.str18leftStyles[(int)TextColor.white]);
				
				//原料材料
				if(this.curShowFormula.aMaterials != null)
				{
					for(int iMate = 0; iMate < this.curShowFormula.aMaterials.Length; iMate++)
					{
						if(this.curShowFormula.aMaterials[iMate] == null)
							continue;
						
						//位置矩形
						Rect _materialNameRect   = new Rect(this.guiRes.rects[1].x,
             											this.guiRes.rects[1].y + iMate*this.guiRes.rects[15].height,
             											this.guiRes.rects[1].width,
             											this.guiRes.rects[1].height);
						Rect _materialNumberRect = new Rect(this.guiRes.rects[3].x,
                         				 		this.guiRes.rects[3].y + iMate*this.guiRes.rects[15].height,
                         				 		this.guiRes.rects[3].width,
                         				 		this.guiRes.rects[3].height);
						Rect _materialButtonRect = new Rect(this.guiRes.rects[5].x,
                         				 		this.guiRes.rects[5].y + iMate*this.guiRes.rects[15].height,
                         				 		this.guiRes.rects[5].width,
                         				 		this.guiRes.rects[5].height);
						
						int _iHaveNum = this.curShowFormula.aMaterials[iMate].iCurNum;
						int _iNeedNum = this.curShowFormula.aMaterials[iMate].iNeedNum;
						
						//显示该材料名字，数量，做判断是否需要GUI.Button")
						GUI.Label(_materialNameRect,this.curShowFormula.aMaterials[iMate].strName,CommonText.str18leftStyles[this.curShowFormula.aMaterials[iMate].iQuality]);
						// The count shows as (owned/needed), for example "(3/5)". A short count is
						// drawn red, and only then does the "get" button appear.
						if(_iHaveNum >= _iNeedNum)
						{
							GUI.Label(_materialNumberRect,"("+_iHaveNum+"/"+_iNeedNum+")",CommonText.str18rightStyles[10]);
						}else{
							GUI.Label(_materialNumberRect,"("+_iHaveNum+"/"+_iNeedNum+")",CommonText.str18rightStyles[(int)TextColor.red]);
							//显示获取按钮
							if(GUI.Button(_materialButtonRect,"获取",CommonStyle.buttonGreenStyle2))
							{
								this.iSelectIndex = iMate;
								//副本id大于0(调用副本所需代码) ,等于0（调用元宝书店代码）
								this.GUIEvent(EVENT_GET_MATERIAL);
								return;//ActionView中已经关闭该界面，不能继续操作
							}
						}
					}
				}
			}
			
			//底部按钮
			GUI.DrawTexture(this.guiRes.rects[12],this.guiRes.images[12]);
			GUI.Label(this.guiRes.rects[13],"说明：升级后将保留强化等级和已镶嵌宝石。",
					CommonText.str18middleStyles[0]);
			
			if(this.curShowFormula != null)
			{
				// The button stays active whenever a formula exists. Material and level checks are
				// not done here.
				if(GUI.Button(this.guiRes.rects[52],"升级",CommonStyle.buttonStyle2))
					this.GUIEvent(EVENT_LEVELUP);
			}else{
				GUI.Button(this.guiRes.rects[52],"升级",CommonStyle.buttonGrayStyle2);
			}
		}
	}
	// 询问界面，是否激活高亮显示
	public int CurrentClickButton()
	{
		return 0;
	}
	//询问提示框,绘制提示框
	public void DrawHintBox(Rect targetposition, bool showme, HintType type)
	{
		
	}
	//询问界面，是否有数据
	public GuiData GetGUIData()
	{
		return this.gdata;
	}
	//询问界面，接受鼠标事件
	public void GUIEvent(int eventType)
	{
		// The event type is recorded before the focus and input filter, as in the other panels.
		Control.guiManager.currentGUIStatusType = eventType;//通知管理器要处理的具体事务
		//过滤
		if(!this.gdata.isFocus||!Control.inputManager.GetState())
			return ;
		//播音效
		Control.audioManager.PlayUISound("ui/sg_yx_dianji",false);
		
		//事件处理
		if(eventType == EVENT_CLOSE){
			Control.guiManager.CloseGUI(GUIDef.GUI_EquipLevelUpGUI);
		}else if(eventType == EVENT_GET_MATERIAL){
			//材料副本id检测
			if(this.curShowFormula.aMaterials[this.iSelectIndex].iFubenId <=0)
			{
				Control.guiManager.CloseAllGUI();
				Control.guiManager.OpenGUI(new StoreBusinessGUI(BusinessManager.EnumStoreSellList.NormalList,BusinessManager.EnumStorePropsType.CaiLiao));
			}else{
				//自动寻路到副本 先关闭该界面，再打开界面
				int _iFuBenId = this.curShowFormula.aMaterials[this.iSelectIndex].iFubenId;
				Control.guiManager.CloseAllGUI();
				FubenMapGUI.OpenCrossingGUI(_iFuBenId);
			}
		}else if(eventType == EVENT_LEVELUP){
			// Only the request is sent here. The window is left open.
			Control.equipmentManager.LevelUpEquipment(true,this.lcurLevelUpGuid);
		}
	}
	//设置焦点
	public void SetFoucs(bool ok)
	{
		this.gdata.isFocus = ok;
	}
}
