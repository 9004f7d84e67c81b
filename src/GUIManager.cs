/*
 * Keeps a stack of open windows in a fixed array of MAX_GUI slots, where slots 0 to guiShowCount-1
 * hold the shown windows from bottom to top and the top one is normally the current, focused
 * window. Open requests are queued, either as instances or as ids, and Update takes at most one
 * from each queue per frame: it initialises the window, fits the main camera and fight HUD to its
 * size, applies guide filter data, then OpenGUI2 puts it on the stack. OnGUI draws the fight HUD,
 * the stack from bottom to top, the drag layer, the tips window and the guide, and also runs a
 * close that was deferred by CloseGUI2(int). Closing removes a window, shifts the windows above it
 * down, refocuses the new top, refits the camera, and can start the next guide task once nothing
 * is open.
 */
using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// 控制界面显示
/// 游戏对话框如下:所有的界面 属性等级0 属性等级小于20 点击界面时自动层次显示
/// </summary>
public class GUIManager : MonoBehaviour
{
	/// <summary>
	/// The array is created from this value in Awake, so changing it after Awake does not resize
	/// allGUI.
	/// </summary>
	public static int MAX_GUI = 30;	//最大界面个数
	
	/// <summary>
	/// Read and reset by GetCurrentGUIActionType, so it is -1 whenever nothing has set it since the
	/// last read.
	/// </summary>
	public int currentGUIStatusType = -1;	//界面自身通讯类型
	public int currentGUIFilterEventType = -1; //可以进入此界面的当前标记
	
	/// <summary>
	/// Slots below guiShowCount form the stack with the bottom first; the window in the last of
	/// those slots is drawn in front.
	/// </summary>
	private IGUI[] allGUI;			//界面集合(所有的)
	private IGUI   currentGUI;		//当前操作的界面(onGUI和Update刷新的界面)
	
	/// <summary>
	/// Count of stacked windows; the close methods use guiShowCount-1 as the index of the top slot.
	/// </summary>
	public int guiShowCount;		//界面显示的数量
	/// <summary>
	/// Set by SetOperational from the id of each window opened through OpenGUI2 and cleared by
	/// every close; while it is true and fewer than two windows are shown, IsHaveOpenGUI reports
	/// that no window is open.
	/// </summary>
	public bool isOperational;		//是否可以操作
	/// <summary>
	/// Counter behind GetGUID; the guid it hands out is what FindGUI(long) matches.
	/// </summary>
	private int guidCount;			//保存界面的标识符
	
	public HandleDragGUI handleDragGUI;//拖拽

	#region 新手引导颜色改变界面
	/// <summary>
	/// 新手引导时使用 根据不同  Idle状态 保存颜色率
	/// </summary>
	public int currentGUIType = 0;
	/// <summary>
	/// Together with currentGUIType, set by SetFilterEvent when the target window is not open yet;
	/// SetFilterData applies them when a matching window is later opened while the guide is active.
	/// </summary>
	public int currentEventType = 0;
	
	/// <summary>
	/// CheckGuide clears this flag and calls the task manager's CheckGuideTask2 the first time a
	/// close leaves the stack empty.
	/// </summary>
	public bool isNeedCheckGuide;	//当界面关闭时 是否处理下一个任务
	public bool isNeedCheckGuide2;	//是否关闭主界面时 判断主角是否为站立状态
	#endregion
	
	/// <summary>
	/// Holds one value only, so GetGUIFromID receives whatever OpenGUI(id, parm) set last by the
	/// time the queued id is processed.
	/// </summary>
	private int guiParm;	//打开GUI时传递参数
	public static float ox;
	public static float oy;
	
	//界面的宽度和高度
	public static float guiWidth  = 800.0f;
	public static float guiHeight = 480.0f;
	
	public static bool is43Screen = false;	//是不是4 : 3屏
	
	public static float scaleUIX = 1.0f;
	public static float scaleUIY = 1.0f;
	
	/// <summary>
	/// Set only in the 4:3 branch of SetGUICamera; when it is true, a full-cover window hides the
	/// fight HUD but leaves the main camera enabled.
	/// </summary>
	private bool isCloseFightGUI;
	public bool isShowTipsInfoGUI; //是否显示 提示界面
	public IGUI tipsInfoGUI;
	/// <summary>
	/// Together with closeGUIID, a close requested by CloseGUI2(int) that the next OnGUI carries
	/// out.
	/// </summary>
	private bool isCloseGUI;
	private int  closeGUIID;
	
	private Control control;
	/// <summary>
	/// guiQueue holds IGUI instances from OpenGUI(IGUI); guiQueue2 holds boxed int ids from
	/// OpenGUI(int), which Update casts back to int.
	/// </summary>
	private Queue guiQueue;
	private Queue guiQueue2;
	
	/// <summary>
	/// Set by OpenGUI2 from GetMaskType of the newly opened window whenever a window sits below it.
	/// </summary>
	public bool maskFlag;

	public Control Control
    {
		get
        {
			return this.control;
		}
		set
        {
			this.control = value;
		}
	}    

	//初始化control对象	
	public void SetControlObject(Control control)
	{
		this.control = control;
	}

	//初始化界面集合
	void Awake()
	{
		// Keeps the manager and its stack alive across scene loads.
		DontDestroyOnLoad(this);

		allGUI = new IGUI[MAX_GUI];
		
		// Common fonts, text and styles are loaded here, and the drag component is added, before
		// any window is drawn.
		AddCommonGUI();
		
		guiQueue  = new Queue();
		guiQueue2 = new Queue();
	}

	void Start()
	{
	}

	//每帧刷新界面状态
	void Update()
	{
		// Only one request from each queue is handled per frame, so five queued opens take five
		// frames; each window is initialised and the camera fitted before OpenGUI2 stacks it.
		if(guiQueue.Count>0)
		{
			IGUI gui = (IGUI)guiQueue.Dequeue();
			if(gui!=null)
			{
				gui.Init();
				SetGUICamera(gui.GetGUIData().width,gui.GetGUIData().height,gui);
				// Pending filter data is only applied while the guide manager reports its state as
				// on.
				if(Control.guideManager.GetState())
				{
					SetFilterData(gui);
				}
				OpenGUI2(gui);
			}
		}
		if(guiQueue2.Count>0)
		{
			int id = (int)guiQueue2.Dequeue();
			// Ids that GetGUIFromID does not know give null, and the request is dropped.
			IGUI gui = GetGUIFromID(id,guiParm);
			if(gui!=null)
			{
				gui.Init();
				SetGUICamera(gui.GetGUIData().width,gui.GetGUIData().height,gui);
				if(Control.guideManager.GetState())
				{
					SetFilterData(gui);
				}
				OpenGUI2(gui);
			}
		}

		// Runs after the queued opens, so a window opened this frame already gets its Action call
		// this frame.
		DoAction();
		
		ChatSystemGUI.UpdateBillBoard();
	}
	
	//onGUI刷新界面显示
	void OnGUI()
    {
		// Drawn first so the stacked windows are painted over the HUD; it is skipped while a scene
		// is loading.
		if(Control.gameStatus == Control.STATUS_GAMELOOP && !Control.sceneManager.isLoadingScene())
		{
			Control.fightGUI.Draw();
		}
		
		if(!Control.isLoadSelectRoleScene)
		{
			// Show draws the stack from bottom to top, so under immediate-mode GUI the top window
			// is painted last and appears in front.
			Show();
		}
		
		if(handleDragGUI!=null)
		{
			handleDragGUI.Draw();
		}
		
		if(isShowTipsInfoGUI)//界面的提示界面
		{
			if(tipsInfoGUI!=null)
				tipsInfoGUI.Draw();	
		}
			
		// The deferred close runs after Show has finished walking the stack, so the array is not
		// shifted while it is being drawn.
		if(isCloseGUI)
		{
			isCloseGUI = false;
			CloseGUI(closeGUIID);
		}

		Control.guideManager.Draw(); //是否显示引导
		
		ChatSystemGUI.DrawBillBoard();
	}

	#region 控制界面的打开与关闭
	/// <summary>
	/// 打开界面命令
	/// </summary>
	public void OpenGUI(IGUI gui)
	{
		// Only queues the window; it is opened on a later Update, so FindGUI cannot find it right
		// after this call.
		guiQueue.Enqueue(gui);
	}
	//打开界面
	public void OpenGUI2(IGUI gui)
	{
		// The tips window bypasses the stack: it is kept in tipsInfoGUI and OnGUI draws it
		// separately.
		if(gui.GetGUIData().id == GUIDef.GUI_TipsInfoGUI)//如果是提示界面，则特殊处理
		{
			tipsInfoGUI = gui;
			tipsInfoGUI.Open();
			isShowTipsInfoGUI = true;
			return;
		}
		
		// The scan records the first empty slot in index and, for a single-instance window, the
		// first slot holding the same id in index2; any tips window met in the stack is closed
		// along the way.
		GuiData data = gui.GetGUIData();
		if(gui!=null && data!=null)
		{
			int index = -1;
			int index2 = -1;
			for (int i = 0; i < MAX_GUI; i++)
			{
				if(allGUI[i] == null)
				{
					if(index == -1)
					{
						index = i;
					}
					continue;
				}
				GuiData curdata = allGUI[i].GetGUIData();
				if(curdata == null)
				{
					continue;
				}
				if(curdata.id == GUIDef.GUI_TipsInfoGUI)
				{
					CloseGUI(GUIDef.GUI_TipsInfoGUI);
					continue;
				}
				
				if(curdata.id == data.id && data.isSingleUI && index2 == -1)
				{
					index2 = i;	
				}
				
			}
			
			// An existing single-instance window is replaced without its Close (which may fire
			// events, such as a ready window's start of the fight): it is removed, the windows above
			// it move down, and the new one goes on top; the decrement cancels the increment below
			// so the count stays the same.
			if(index2!=-1)//如果是单界面，并且要打开的界面已经存在
			{
				for(int i=index2;i<guiShowCount-1;i++)
				{
					allGUI[i] = allGUI[i+1];
				}
				index = guiShowCount-1;
				guiShowCount--;
			}
			//显示
			if(index!=-1)
			{
				// With three windows shown, slots 0 to 2 are full, so index is 3, the window goes
				// into slot 3 and guiShowCount becomes 4.
				allGUI[index] = gui;
				guiShowCount++;
				currentGUI = gui;
				
				// Whether the window below keeps focus depends on GetFoucs of the new window's id:
				// most ids take focus away from it, and a few listed ids leave it focused.
				if(index-1>=0)
				{
					if(allGUI[index-1]!=null)
					{
						maskFlag = GetMaskType(allGUI[index].GetGUIData().id);
						bool isFocus = GetFoucs(allGUI[index].GetGUIData().id);
						allGUI[index-1].SetFoucs(isFocus);
					}
				}
				SetOperational(allGUI[index].GetGUIData().id);
				// Every window opened this way gets a fresh guid, which FindGUI(long) uses to find
				// it.
				gui.GetGUIData().guid = GetGUID();
				gui.SetFoucs(true);
				gui.Open();
			}
		}
	}

	/// <summary>
	/// 打开界面
	/// </summary>
	/// <param name="id">
	/// A <see cref="System.Int32"/>
	/// </param>
	public void OpenGUI(int id)
	{
		// The window is built later, in Update, through GetGUIFromID.
		guiQueue2.Enqueue(id);
	}

	public void OpenGUI(int id,int parm)
	{
		guiQueue2.Enqueue(id);
		// The parameter replaces any earlier value that is still pending.
		guiParm = parm;
	}

	/// <summary>
	/// 打开界面
	/// </summary>
	/// <param name="gui">
	/// A <see cref="IGUI"/>
	/// </param>
	/// <param name="is_close_prev">
	/// A <see cref="System.Boolean"/> 是否关闭上一个界面
	/// </param>
	public void OpenGUI(IGUI gui,bool is_close_prev)
	{
		// Opens at once, with no Init, camera fitting, filter data, guid or single-instance check,
		// unlike the queued path through OpenGUI2.
		if(gui!=null)
		{
			// When all MAX_GUI slots are full, the loop finds no empty slot and nothing is opened.
			for (int i = 0; i < MAX_GUI; i++)
			{
				if(allGUI[i] == null)
				{
					// With is_close_prev the window below the first empty slot is closed and the
					// new window takes its place, so the count is unchanged; when slot 0 is
					// already empty the window is simply stored there.
					if(is_close_prev && i>0)//关闭上一个界面
					{
						if((i-1)>=0)
						{
							if(allGUI[i-1]!=null)
							{
								allGUI[i-1].Close();
								allGUI[i-1] = null;
								guiShowCount--;
								allGUI[i-1] = gui;
								guiShowCount++;
							}
						}
					}
					else
					{
						allGUI[i] = gui;
						guiShowCount++;
					}
					currentGUI = gui;
					gui.SetFoucs(true);
					gui.Open();
					break;
				}
			}
		}
	}
	/// <summary>
	/// 检测是否新手引导 -----处理下一个任务
	/// </summary>
	private void CheckGuide()
	{
		if (isNeedCheckGuide)
		{
			// A guide step waits until every window has been closed.
			if (guiShowCount == 0)
			{
				isNeedCheckGuide = false;
				Control.taskManager.CheckGuideTask2();
			}
		}
	}
	/// <summary>
	/// 关闭所有显示的界面
	/// </summary>
	public void CloseAllGUI()
	{
		// Each stacked window gets its Close call; camera, HUD and joysticks are then reset
		// through SetGUICamera(-1, ...).
		SceneManager.isTouchGUIButton = true;
		for(int i=0;i<guiShowCount;i++)
		{
			if(allGUI[i]!=null)
			{
				allGUI[i].Close();
				allGUI[i] = null;
			}
		}
		currentGUI = null;
		guiShowCount = 0;		
		
		// With currentGUI null, the reset branch shows the fight HUD, gives the camera the full
		// viewport and reactivates the joysticks, since the count is now 0.
		SetGUICamera(-1,0,null);
		isOperational = false;

		CheckGuide();
	}
	
	/// <summary>
	/// 关闭前一个界面
	/// </summary>
	public void CloseGUI()
	{
		SceneManager.isTouchGUIButton = true;
		// Closes whatever currentGUI refers to, then clears the top slot, whichever window that
		// slot held.
		if(currentGUI!=null)
		{
			currentGUI.Close();
			currentGUI = null;
		}
		
		if(guiShowCount == 0)
		{
			return;
		}
		allGUI[guiShowCount-1] = null;
		guiShowCount--;
		// After the pop, the new top becomes current and gets focus; when the stack is empty,
		// currentGUI stays null.
		if(guiShowCount-1>=0)
		{
			currentGUI = allGUI[guiShowCount-1];
			if(currentGUI!=null)
			{
				currentGUI.SetFoucs(true);
			}
		}
		
		SetGUICamera(-1,0,null);
		isOperational = false;

		CheckGuide();
	}
	
	/// <summary>
	/// 关闭前一个界面(不处理下一个任务)
	/// </summary>
	public void CloseGUI2()
	{
		// Same as CloseGUI() except that SetGUICamera is not called, so the camera, HUD and
		// joystick state stay as they were.
		SceneManager.isTouchGUIButton = true;
		if(currentGUI!=null)
		{
			currentGUI.Close();
			currentGUI = null;
		}
		
		if(guiShowCount == 0)
		{
			return;
		}
		allGUI[guiShowCount-1] = null;
		guiShowCount--;
		if(guiShowCount-1>=0)
		{
			currentGUI = allGUI[guiShowCount-1];
			if(currentGUI!=null)
			{
				currentGUI.SetFoucs(true);
			}
		}
		
		isOperational = false;

		CheckGuide();
	}
	
	public void CloseGUI2(int id)
	{
		// Only records the request; CloseGUI(id) runs in the next OnGUI, and a second call before
		// then replaces the pending id.
		isCloseGUI = true;
		closeGUIID = id;
	}
	
	/// <summary>
	/// 关闭界面
	/// </summary>
	/// <param name="id">
	/// A <see cref="System.Int32"/>
	/// </param>
	public void CloseGUI(int id)
	{
		// The tips window lives outside the stack, so it is only hidden and closed here.
		if(id==GUIDef.GUI_TipsInfoGUI)
		{
			isShowTipsInfoGUI = false;
			if(tipsInfoGUI!=null)
				tipsInfoGUI.Close();
			return ;
		}
		
		SceneManager.isTouchGUIButton = true;
		int index = -1;				//要查找的索引值
		int count = GetGUICount();  //界面个数
		// Only the lowest window with this id is removed.
		for(int i=0;i<count;i++)
		{
			if(allGUI[i] != null && allGUI[i].GetGUIData().id == id)
			{
				index = i;
				break;	//找到这个ID号
			}
		}
		if(index == -1)
		{
			return;
		}
		
		if(allGUI[index]!=null)
		{
			allGUI[index].Close();
			allGUI[index] = null;
			// With a count of 4 and a match at slot 1, slots 2 and 3 move to 1 and 2, slot 3 is
			// cleared, the count drops to 3 and slot 2 becomes current.
			for(int i=index;i<count-1;i++)//删除了一个界面，后面的界面全部要按顺序前移
			{
				allGUI[i] = allGUI[i+1];
			}
			allGUI[count-1] = null;	//后面空出来的界面清空
			guiShowCount--;
			
			// With an empty stack the index clamps to 0, and since slot 0 is then null, currentGUI
			// becomes null.
			int temp = guiShowCount - 1 < 0 ? 0 : guiShowCount - 1;
			currentGUI = allGUI[temp];
			if(currentGUI!=null)
			{
				currentGUI.SetFoucs(true);
			}
		}
		
		SetGUICamera(-1,0,null);
		isOperational = false;

		CheckGuide();
	}
	
	/// <summary>
	/// Same removal as CloseGUI(int), but it matches the exact instance instead of the id.
	/// </summary>
	public void CloseGUI(IGUI igui)
	{
		if(igui==null)
		{
			return;
		}
		SceneManager.isTouchGUIButton = true;
		int index = -1;				//要查找的索引值
		int count = GetGUICount();  //界面个数
		for(int i=0;i<count;i++)
		{
			if(allGUI[i]==igui)
			{
				index = i;
				break;	//找到这个界面
			}
		}
		if(index == -1)
		{
			return;
		}
		
		if(allGUI[index]!=null)
		{
			allGUI[index].Close();
			allGUI[index] = null;
			
			// The shift also copies slot count, normally empty, into slot count-1, which clears
			// the vacated top slot.
			for(int i=index;i<count;i++)//删除了一个界面，后面的界面全部要按顺序前移
			{
				allGUI[i] = allGUI[i+1];
			}
			
			guiShowCount--;
			int index2 = guiShowCount - 1 < 0 ? 0 : guiShowCount - 1;
			currentGUI = allGUI[index2];
			
			if(currentGUI!=null)
			{
				currentGUI.SetFoucs(true);
			}
		}
		
		SetGUICamera(-1,0,null);
		isOperational = false;
		CheckGuide();
	}
	
	/// <summary>
	/// 获得当前显示界面的个数
	/// </summary>
	public int GetGUICount()
	{
		return guiShowCount;
	}
	
	/// <summary>
	/// 是否有界面打开
	/// </summary>
	/// <returns>
	/// A <see cref="System.Boolean"/>
	/// </returns>
	public bool IsHaveOpenGUI()
	{
		// False when the top window has one of the ids SetOperational lists and at most one window
		// is shown; otherwise true when there is a current window or anything is stacked.
		if(isOperational && guiShowCount<2)
		{
			return false;
		}
		return currentGUI!=null||guiShowCount>0;
	}
	
	/// <summary>
	/// 根据ID查找界面
	/// </summary>
	/// <param name="id">
	/// A <see cref="System.Int32"/> 界面ID
	/// </param>
	/// <returns>
	/// A <see cref="IGUI"/> 查找的界面
	/// </returns>
	public IGUI FindGUI(int id)
	{
		// Searches from the bottom, so the lowest window with the id is returned.
		for (int i = 0; i < guiShowCount; i++) 
		{
			if(allGUI[i] != null)
			{
				GuiData guidata = allGUI[i].GetGUIData();
				if(guidata!=null)
				{
					if(guidata.id == id)
					{
						return allGUI[i];
					}
				}
			}
		}
		return null;
	}
	
	/// <summary>
	/// 根据界面类型查找界面
	/// </summary>
	public IGUI FindGUI(IGUI gui)
	{
		if(gui==null)
		{
			return null;
		}
		
		for (int i = 0; i < guiShowCount; i++) 
		{
			if (allGUI[i] != null && allGUI[i] == gui) 
			{
				return allGUI[i]; 
			}
		}
		return null;
	}

	public IGUI FindGUI(long guid)
	{
		for (int i = 0; i < guiShowCount; i++) 
		{
			if(allGUI[i] != null )
			{
				if(allGUI[i].GetGUIData().guid == guid)
				{
					return allGUI[i];
				}
			}
		}
		return null;	
	}

	/// <summary>
	/// 返回当前次要面板
	/// </summary>
	public IGUI GetLastGUI()
	{
		// The window directly below the top one; null when fewer than two windows are shown.
		if(guiShowCount-2>=0)
		{
			return allGUI[guiShowCount-2];
		}
		return null;
	}

	/// <summary>
	/// 返回最终界面
	/// </summary>
	public IGUI GetCurrentGUI()
	{
		return currentGUI;
	}
	
	public Rect GetGUIRect()
	{
		// A zero rect is returned when there is no current window or it has no data.
		Rect rt = new Rect(0,0,0,0);
		IGUI gui = GetCurrentGUI();
		if(gui!=null)
		{
			if(gui.GetGUIData()!=null)
			{
				rt.x = gui.GetGUIData().x;
				rt.y = gui.GetGUIData().y;
				rt.width = gui.GetGUIData().width;
				rt.height = gui.GetGUIData().height;
			}
		}
		return rt;
	}
	
	public int GetCurrentGUIActionType()
	{
		// Reading resets the value, so a second call returns -1 until something sets it again.
		int type = currentGUIStatusType;
		currentGUIStatusType = -1;
		return type;
	}
	#endregion
	
	/// <summary>
	/// 根据保存的界面数据进行界面显示
	/// </summary>
	private void Show()
	{
		if(allGUI!=null)
		{
			if(guiShowCount > 0)
			{
				for (int i = 0; i < guiShowCount; i++)
				{
					if (allGUI[i] != null)
					{
						allGUI[i].Draw();
					}
				}
			}
		}
	}
	
	//控制父子级界面的自身通讯
	private void DoAction()
	{
		if(allGUI!=null)
		{
			if(guiShowCount > 0)
			{
				for (int i = 0; i < guiShowCount; i++)
				{
					if (allGUI[i] != null)
					{
						allGUI[i].Action();
					}
				}
			}
		}
	}
	
	//装载界面公共资源
	private void AddCommonGUI()
	{
		CommonFont.Load(true); //公共字体
		CommonText.Load(true); //公共文字
		CommonStyle.Load(true);//公共样式

		// The drag component sits on this same GameObject and is drawn in every OnGUI.
		handleDragGUI = gameObject.AddComponent<HandleDragGUI>();
		handleDragGUI.Open(); //初始化拖拽界面
	}
	
	/// <summary>
	/// 根据id 生成一个新的界面
	/// </summary>
	private IGUI GetGUIFromID(int id, int parm)
	{
		// Ids not listed here, and GUI_RewardVIPGUI, give null, and the queued open is then skipped.
		// Some cases return a shared Instance() rather than a new window.
		switch(id)
		{
			case GUIDef.GUI_CreateRoleGUI:
				return new CreateRoleGUI();
			case GUIDef.GUI_PackageGUI:	//背包
				return new PackageGUI(0,0);
			case GUIDef.GUI_ServerSelectGUI:
				return new ServerSelectGUI();
			case GUIDef.GUI_BindingAccountGUI:
				return new BindingAccountGUI();
				
			// The warehouse opens as one FullScreenGUI that pairs a warehouse panel with a package
			// panel, so it takes a single stack slot.
			case GUIDef.GUI_WareHouseGUI: //仓库
			{
				WareHouseGUI wareHouseGUI = new WareHouseGUI(0,0);
				PackageGUI packageGUI = new PackageGUI(true);
				FullScreenGUI full = new FullScreenGUI(wareHouseGUI, packageGUI);
				return full;
			}	
			
			case GUIDef.GUI_NPCBusinessGUI: //购买的新的
			{
				NPCBusinessGUI npcbusiness = new NPCBusinessGUI();
				return npcbusiness;
			}	
			
			case GUIDef.GUI_AuctionMainGUI: //拍卖
			{
				AuctionMainGUI auction = new AuctionMainGUI();
				return auction;
			}	
			case GUIDef.GUI_StoreBusinessGUI:
			{
				StoreBusinessGUI storeBusinessGUI = new StoreBusinessGUI(false);
				return storeBusinessGUI;
			}
			case GUIDef.GUI_RewardVIPGUI:
			{
				return null;
			}
			
			case GUIDef.GUI_RecommendGUI:  //推荐
			{
				RecommendGUI recommendGUI = new RecommendGUI();
				return recommendGUI;
			}
			case GUIDef.GUI_WorldmapGUI:  //世界地图/副本
			{
				WorldmapGUI gui = new WorldmapGUI();
				return gui;
			}	
			case GUIDef.GUI_ChooseTrialsGUI:  //英雄试练
				// Shared instances are returned here, so opening them again stacks the same
				// object.
				return ChooseTrialsGUI.Instance();
				
			case GUIDef.GUI_NPCMaidanGUI: //马棚
				return NPCMaidanGUI.Instance();

			case GUIDef.GUI_ShowImageGUI: //显示图片
			{
				// The only case here that uses the parameter passed to OpenGUI(id, parm).
				ShowImageGUI gui = new ShowImageGUI(parm);
				return gui;
			}
			case GUIDef.GUI_PetFubenGUI:
				return PetFubenGUI.Instance();
			case GUIDef.GUI_ModifyNamePostGUI:
				return new ModifyNamePostGUI();
            case GUIDef.GUI_FeteReceiveGUI:
                return new FeteReceiveGUI();
            case GUIDef.GUI_FeteSubmitGUI:
                return new FeteSubmitGUI(0, 0);
            case GUIDef.GUI_MentorshipRegisterGUI:
                return MentorshipRegisterGUI.Instance();
			default:
				break;
		}
		return null;
	}
	
	//设置当前 界面摄像机
	private void SetGUICamera(int width,int height, IGUI tempGui)
	{
		// Without a main camera nothing is changed, not even the HUD or the joysticks.
		if(Control.sceneManager.mainCamera == null)
		{
			return;
		}
		
		int Operational = -1;
		
		// A width of -1 is the reset used after closes: the camera is refitted to whatever window
		// is now current.
		if(width == -1)
		{
			IGUI tempCurrentGUI = GetCurrentGUI();
			if(tempCurrentGUI != null 
				&& tempCurrentGUI.GetGUIData() != null)
			{
				// A window at least as tall as the screen docks on the left, and the scene renders
				// to its right; with Screen.width 800 and a window 320 wide, fratio is 0.4 and the
				// rect is (0.4, 0, 0.6, 1).
				if(tempCurrentGUI.GetGUIData().height >= Screen.height)
				{
					if(tempCurrentGUI.GetGUIData().width < Screen.width - 1)
					{
						Control.sceneManager.mainCamera.enabled = true;
					}
					
					
					float fcrosswidth = tempCurrentGUI.GetGUIData().width;
					float fscreen =Screen.width;
					float fratio = fcrosswidth / fscreen;
					Control.sceneManager.mainCamera.rect = new Rect(fratio, 0,1 - fratio,1);
					
				}
				else
				{
					// Otherwise the camera gets the full viewport; the HUD is hidden when the
					// equipment window is current with others below it, or when the window covers
					// at least 798 by 478 (guiWidth-2 by guiHeight-2).
					if(guiShowCount > 1 && tempCurrentGUI.GetGUIData().id == GUIDef.GUI_PlayerEquipGUI)
					{
						Control.fightGUI.GetGUIData().isShow = false;
					}
					else
					{
						if(tempCurrentGUI.GetGUIData().width >= (guiWidth - 2)
							&& tempCurrentGUI.GetGUIData().height >= (guiHeight - 2))
						{
							Control.fightGUI.GetGUIData().isShow = false;
						}
						else
						{
							Control.fightGUI.GetGUIData().isShow = true;
						}
					}
					Control.sceneManager.mainCamera.rect = new Rect(0, 0,1,1);
					Control.sceneManager.mainCamera.enabled = true;
				}
			}
			else
			{
				Control.fightGUI.GetGUIData().isShow = true;
				Control.sceneManager.mainCamera.enabled = true;
				Control.sceneManager.mainCamera.rect = new Rect(0, 0,1,1);
			}
			
			// Joysticks come back only when the stack is empty.
			if(InputManager.joySticks != null && guiShowCount <= 0)
			{
				InputManager.joySticks.SetActive(true);
			}
			// Each reset restores Config.frameRate, which also undoes the 20 fps cap set for the
			// limit tower result window.
			Application.targetFrameRate = Config.frameRate;
		}
		else
		{
			// On the open path a height within 2 px of the screen counts as full height; if the
			// window below is exactly screen height, their widths are added, so two 400 px panels
			// on an 800 px screen give 800 ≥ 798 and Operational becomes 1.
			if(height >= Screen.height - 2)//全屏
			{
				IGUI lastGUI = GetLastGUI();
				if(lastGUI!=null)
				{
					if(lastGUI.GetGUIData().height == Screen.height)//背包页面的情况
					{
						width += lastGUI.GetGUIData().width;
					}
				}
				
				// Operational 1 means the whole screen is covered; 2 means a full-height strip on
				// the left.
				if(width >= Screen.width - 2)//占满全部
				{
					Operational = 1;
				}
				else
				{
					Operational = 2;
				}	
			}
			
			// On 4:3 screens a window of at least 798 by 478 counts as full cover, but
			// isCloseFightGUI keeps the camera enabled.
			if(is43Screen)
			{
				isCloseFightGUI = false;
				if(width >= (guiWidth - 2)
					&& height >= (guiHeight - 2))
				{
					isCloseFightGUI = true;
					Operational = 1;	
				}
			}
		}
		
		if(Operational == 1)//占满全部
		{
			// Full cover hides the HUD and the joysticks, and turns the camera off unless the 4:3
			// case set isCloseFightGUI.
			Control.fightGUI.GetGUIData().isShow = false;
			if(!isCloseFightGUI)
			{
				Control.sceneManager.mainCamera.enabled = false;
			}
			if(InputManager.joySticks != null)
			{
				InputManager.joySticks.SetActive(false);
			}
		}
		else if(Operational == 2)
		{
			// The same ratio as in the reset branch: the camera renders only to the right of the
			// strip.
			float fcrosswidth = width;
			float fscreen = Screen.width;
			float fratio = fcrosswidth / fscreen;
			Control.sceneManager.mainCamera.rect = new Rect(fratio, 0 ,1 - fratio, 1);
			
			if(InputManager.joySticks != null)
			{
				InputManager.joySticks.SetActive(false);
			}
		}
		else if(tempGui != null)
		{
			// Smaller windows only hide the joysticks when their id is in the list below.
			int guiId = tempGui.GetGUIData().id;
			SetJoySticksInvisible(guiId);
			
			// 兽人副本结算界面
			if(guiId == GUIDef.GUI_CompleteLimitTowerGUI)
			{
				// The cap lasts until the next reset restores Config.frameRate.
				Application.targetFrameRate = 20;
			}	
		}
	}
	
	//是否关闭操纵杆显示
	private void SetJoySticksInvisible(int id)
	{
		//战斗状态打开下列界面则隐藏操纵杆
		if(id == GUIDef.GUI_PlayerEquipGUI
			|| id == 9
			|| id == 113
			|| id == 1401
			|| id == 1301
			|| id == 751
			|| id == 505
			|| id == GUIDef.GUI_BindingAccountGUI
			|| id == 114
			|| id == 1303
			|| id == 1302
			|| id == 27
			|| id == 759
			|| id == 1907
			|| id == 1604
			|| id == GUIDef.GUI_FeteSubmitGUI) 
		{
			if(InputManager.joySticks != null)
			{
				InputManager.joySticks.SetActive(false);
			}
		}
	}
	
	/// <summary>
	/// 该界面是否获得输入焦点
	/// </summary>
	private bool GetFoucs(int type)
	{
		// True for the listed ids, and OpenGUI2 passes the result to the window below, so only
		// these windows leave it focused.
		if(type == 501)
		{
			return true;
		}
		if(type == GUIDef.GUI_TipsInfoGUI)
		{
			return true;
		}
		if(type == 757)
		{
			return true;
		}
		if(type == 1451)
		{
			return true;
		}
		if(type == 459)
		{
			return true;
		}
		return false;
	}

	/// <summary>
	/// 覆盖层上层界面是否消失
	/// </summary>
	private bool GetMaskType(int type)
	{
		if(type == 113)
		{
			return false;
		}
		return true;
	}

	//摄像机刷新
	private void SetOperational(int type)
	{
		// The listed ids set isOperational, which affects IsHaveOpenGUI.
		if(type == GUIDef.GUI_TipsInfoGUI
			|| type == 954
			|| type == 22
			|| type == 459
			|| type == 1905)
		{
			isOperational = true;
		}
		else
		{
			isOperational = false;
		}
	}

	#region 引导过滤功能
	//设置过滤事件
	public void SetFilterEvent(int guitype, int eventtype)
	{
		// An open window gets the event at once (for a FullScreenGUI, both panels, the right one
		// only when a left one exists); otherwise the pair is stored for SetFilterData.
		currentGUIFilterEventType = eventtype;
		
		if(guitype == GUIDef.GUI_FightGUI)
		{
			GuiData data = Control.fightGUI.GetGUIData();
			data.filterEvent = eventtype;
		}
		else
		{
			IGUI gui = FindGUI(guitype);//已经打开界面
			if(gui!=null)
			{
				GuiData data = gui.GetGUIData();
				if(data.id == GUIDef.GUI_FullScreenGUI)//全屏界面 就设置左边面板
				{
					FullScreenGUI fullgui = (FullScreenGUI)gui;
					IGUI leftgui = fullgui.GetLeftGUI();
					if(leftgui!=null)
					{
						leftgui.GetGUIData().filterEvent = eventtype;
						if(fullgui.GetRightGUI()!=null)
						{
							fullgui.GetRightGUI().GetGUIData().filterEvent = eventtype;
						}
					}
				}
				else
				{
					data.filterEvent = eventtype;
				}
			}
			else//未打开界面的情况 在打开如果 主界面就不打开
			{
				// Only one pending pair is kept; a later call replaces it.
				currentGUIType  = guitype;
				currentEventType = eventtype;
			}
		}
	}
	private void SetFilterData(IGUI gui)
	{
		// Called from Update before OpenGUI2 while the guide is active; a FullScreenGUI takes
		// currentEventType whatever currentGUIType is, and any other window takes it only when its
		// id matches.
		GuiData guidata = gui.GetGUIData();
		if(guidata.id == GUIDef.GUI_FullScreenGUI)
		{
			FullScreenGUI fullgui = (FullScreenGUI)gui;
			IGUI leftgui = fullgui.GetLeftGUI();
			if(leftgui!=null)
			{
				leftgui.GetGUIData().filterEvent = currentEventType;
				if(fullgui.GetRightGUI()!=null)
				{
					fullgui.GetRightGUI().GetGUIData().filterEvent = currentEventType;
				}
			}
		}
		else if(guidata.id == currentGUIType)
		{
			guidata.filterEvent = currentEventType;
		}
		
		//显示小手图片
		Control.guideManager.SetShow();
	}
	#endregion
	
	//恢复所有界面过滤事件
	public void RestoreAllGUI()
	{
		// Walks every slot, not just the first guiShowCount, setting filterEvent back to -1.
		for(int i = 0; i < allGUI.Length; i++)
		{
			IGUI gui = allGUI[i];
			if(gui!=null)
			{
				if(gui.GetGUIData().id == GUIDef.GUI_FullScreenGUI)
				{
					FullScreenGUI fullgui = (FullScreenGUI)gui;
					IGUI leftgui = fullgui.GetLeftGUI();
					if(leftgui!=null)
					{
						leftgui.GetGUIData().filterEvent = -1;
						if(fullgui.GetRightGUI()!=null)
						{
							fullgui.GetRightGUI().GetGUIData().filterEvent = -1;
						}
					}
				}
				else
				{
					gui.GetGUIData().filterEvent = -1;
				}
			}
		}
	}

	public IGUIMessage GetIGUIMessage(int id)
	{
        return null;
	}
	public IGUIMessage GetIGUIMessageInst(int id)
	{
		// The first window with the id is cast directly, so a window that does not implement
		// IGUIMessage throws InvalidCastException.
		for (int i = 0; i < guiShowCount; i++)
		{
			if (allGUI[i] != null)
			{
				if (allGUI[i].GetGUIData().id == id)
				{
					return (IGUIMessage)allGUI[i];
				}
			}
		}
		return null;
	}

	//生成界面的id 标识
	private int GetGUID()
	{
		// The first guid is 1; when the counter reaches int.MaxValue it is reset, and 0 is
		// returned.
		guidCount++;
		//超过最大值后从 0 开始
		if(guidCount >= int.MaxValue)
		{
			guidCount = 0;
		}
		return guidCount;
	}
}
