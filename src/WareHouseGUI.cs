/*
 * Shows the warehouse panel: a paged 4 by 4 item grid run by HandlePackageDrag, an arrange button
 * with a cooldown, and a close button that switches the full-screen GUI's left panel to the
 * equipment view. Init loads the layout and then either builds the grid from cached warehouse data
 * or requests fresh data. Until InitToShow creates the drag handler, it stays null, and Action,
 * Draw and arranging skip the grid.
 */
using UnityEngine;

public class WareHouseGUI : IGUI
{
	private GuiData gdata;
	private GUIResource guiRes;
	private int startpositionX;
	private int startpositionY;
	
	private Rect firstFrame; //装备图标背景的初始位置
	private Rect firstNumRect;//装备编号的初始位置
	private int columSpace;	//装备背景之间列间距
	private int rowSpace;   //装备背景之间行间距

	private Rect leftBtnRect; //左边那个按钮--底端装备页面翻页
	private Rect pageNumRect; //页数显示的框的大小--底端装备页面翻页
	private Rect rightBtnRect; //右边那个按钮--底端装备页面翻页
	
	public HandlePackageDrag handlePackageDrag;

	private int rowcount = 4;
	private int colcount = 4;
	
	private bool isInLimitTime;
	private ArrangeWareHouseTimeEvent arrangeWareHouseTimeEvent;
	

	/// <summary>
	/// Init passes this start position to GUIResource and then overwrites it with the resolved
	/// origin.
	/// </summary>
	public WareHouseGUI(int x,int y)
	{
		startpositionX = x;
		startpositionY = y;
	}
	
	
	#region 实现IGUI的接口
	public void Open ()
	{
		gdata.isShow = true;
	}
	
	public void Close()
	{
		Free ();
	}
	
	public void Init()
	{
		gdata = new GuiData();	
		gdata.isShow = false;
		gdata.id = GUIDef.GUI_WareHouseGUI;
		
		
		guiRes = new GUIResource("WareHouseGUI", true, startpositionX, startpositionY);
		
		gdata.x = (int)guiRes.ox;
		gdata.y = (int)guiRes.oy;
		gdata.width = guiRes.width;
		gdata.height = guiRes.height;
		startpositionX = gdata.x;
		startpositionY = gdata.y;
		
		firstFrame = guiRes.rects[29];
		firstNumRect = guiRes.rects[42];
		// The spacing is the gap between slots, because layout rect 51 spans one slot plus its
		// gap. With widths 70 and 64, the column gap is 6.
		columSpace = (int)(guiRes.rects[51].width - guiRes.rects[29].width);
		rowSpace = (int)(guiRes.rects[51].height - guiRes.rects[29].height);
		
		leftBtnRect = guiRes.rects[1];
		pageNumRect = guiRes.rects[35];
		rightBtnRect = guiRes.rects[49];
			
		isInLimitTime = false;
		
		
		// Cached data is used only when it exists and is not flagged stale. Otherwise an update is
		// requested, and the grid waits for InitToShow.
		if(PackageManager.warehouseProps != null && !PackageManager.isNeedUpdateWareHouse)
		{
			InitToShow ();
		}
		else
		{
			Control.packageManager.UpdatePackageData(true,PackageManager.WAREHOUSE,null);		
		}
		
		// 重开仓库的时候你重置下仓库的显示属性给外部的特效邮件、飞行图标规范
	 	Control.packageManager.SetPackageShowAllType();

	}
	
	
	private void Free()
	{
		// Also drops the drag handler, so a reopened warehouse builds a new grid.
		gdata = null;
		if(guiRes != null)
		{
			guiRes.Free();
			guiRes = null;
		}
		if(handlePackageDrag != null)
		{
			handlePackageDrag.Free();
			handlePackageDrag = null;
		}
	}
	public void Action()
	{
		if(gdata == null || !gdata.isFocus)
			return;
	
		if(handlePackageDrag != null)
		{
			handlePackageDrag.DragCheck();
		}
	}
	public void Draw()
	{
		if(gdata != null && gdata.isShow)
			ShowWindow(gdata.id);
	}
	
	private void ShowWindow(int WindowID)
	{
		GUI.DrawTexture(new Rect(gdata.x, gdata.y, gdata.width, gdata.height),Resource.uibgTexture[5]);
		GUI.DrawTexture(guiRes.rects[3],guiRes.images[3]);
		GUI.DrawTexture(guiRes.rects[4],guiRes.images[4]);
		GUI.DrawTexture(guiRes.rects[8],guiRes.images[8]);
		GUI.DrawTexture(guiRes.rects[39],guiRes.images[39]);
		GUI.DrawTexture(guiRes.rects[40],guiRes.images[40]);
		GUI.DrawTexture(guiRes.rects[41],guiRes.images[41]);
		GUI.DrawTexture(guiRes.rects[45],guiRes.images[45]);//仓库背景
		GUI.DrawTexture(guiRes.rects[46],guiRes.images[46]);//仓库背景
		
		GUI.DrawTexture(guiRes.rects[5],guiRes.images[5]);//标题
		GUI.Label(guiRes.rects[6],"仓库",CommonText.str22middleStyles[0]);
		
		if(handlePackageDrag != null)
		{
			handlePackageDrag.DragView();
		}
		
		// While the cooldown runs, the button is drawn gray and ignores clicks. The remaining time
		// is drawn on top while it is above zero.
		if(isInLimitTime)
        {
			GUI.Button(guiRes.rects[32],"整理",CommonStyle.buttonGrayStyle2);
            if(arrangeWareHouseTimeEvent != null && arrangeWareHouseTimeEvent.GetSurplusTime()>0)
            {
                GUI.Label(guiRes.rects[32],arrangeWareHouseTimeEvent.GetSurplusTime() + "",CommonText.str18middleStyles[10]);
            }
		}
        else if(GUI.Button(guiRes.rects[32],"整理",CommonStyle.buttonStyle2))
		{
			GUIEvent (2);
		}
		
		GUI.DrawTexture(guiRes.rects[30],guiRes.images[30]);
		Graphics.DrawUIGBElement(gdata.x,gdata.y,gdata.width,gdata.height,138,138,0,0,2);

        if (GUI.Button(guiRes.rects[7], string.Empty, CommonStyle.closeButtonStyle2))
		{
			GUIEvent(1);
			return;
		}
		
	}
    public int CurrentClickButton()
    {
        return 0;
    }

    public void DrawHintBox(Rect targetposition, bool showme, HintType type)
    {
      
    }
    public GuiData GetGUIData()
	{
		return gdata;
	}
	public void GUIEvent (int eventType)
	{
        Control.guiManager.currentGUIStatusType = eventType;
        if(!gdata.isFocus || !Control.inputManager.GetState())
			return;
        
		Control.audioManager.PlayUISound("ui/sg_yx_dianji",false);
		// This does not close the warehouse directly. If the full-screen GUI is open, it replaces
		// that GUI's left panel with a new equipment view.
		if(eventType == 1)
		{
			FullScreenGUI fullScreenGUI = (FullScreenGUI)Control.guiManager.FindGUI(GUIDef.GUI_FullScreenGUI);
			if(fullScreenGUI != null)
			{	
				fullScreenGUI.SetLeftIGUI(new PlayerEquipGUI(0,0));
			}
		
		}
		else if(eventType == 2)
		{
			// Arranging needs a built grid. It sends the arrange request, registers a timer event
			// created with 10, and locks the button. Apart from Init, isInLimitTime changes only
			// through SetIsInLimitTime.
			if(handlePackageDrag != null )
			{
				Control.packageManager.AutoArrangePackage(true,2,null);//仓库自动整理
				
				arrangeWareHouseTimeEvent = new ArrangeWareHouseTimeEvent(10,true);
				Control.eventTimerManager.Add(arrangeWareHouseTimeEvent);
				
				SetIsInLimitTime(true);
			
			}
		}
	}	
	public void SetFoucs(bool ok)
	{
		gdata.isFocus = ok;
		if(handlePackageDrag != null)
		{
			handlePackageDrag.SetFoucs(ok);	
		}
	}
	#endregion 
	
	
	
	public void SetIsInLimitTime(bool isIn)
	{
		isInLimitTime = isIn;
	}
	
	/// <summary>
	/// 根据服务器返回来的信息进行初始化的操作
	/// </summary>
	public void InitToShow ()
	{
		// Reuses an existing handler, so later server replies re-initialise the same grid instead
		// of creating a new one.
		if(handlePackageDrag == null)
		{
			handlePackageDrag = new HandlePackageDrag(this,true,true,false);
		}		
		handlePackageDrag.Init(PackageManager.iEnumPackage[2],rowcount,colcount,firstFrame,firstNumRect,rowSpace,columSpace,leftBtnRect,pageNumRect,rightBtnRect);
		
		handlePackageDrag.SetAllPropsIndex(PackageManager.iEnumBigType[0],false);
		handlePackageDrag.SetRelationGuiID(-1);
		

	}
	/// <summary>
	/// 收到服务器消息后跟新仓库的显示view
	/// </summary>
	public void UpdateWarehouseShow()
	{
		// InitToShow must have run first, because handlePackageDrag is used here without a null
		// check.
		handlePackageDrag.SetAllPropsIndex(PackageManager.iEnumBigType[0],true);
	}
}
