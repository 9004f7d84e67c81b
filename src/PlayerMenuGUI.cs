/*
 * Shows a scrollable popup menu of actions on another player and sends the chosen entry's event id
 * to an IMenuItem handler. Either constructor fills the parallel strMenus and menuEvents arrays,
 * from caller lists or from a fixed player action list, and Init then places the window on screen
 * and builds the slider and button style. Open publishes the target role id and name through
 * GameMenuItem's static fields before any entry can be clicked. Action scrolls the list and closes
 * the menu on a click outside it, while MenuWindow draws the buttons shifted by the scroll offset.
 */
using UnityEngine;//引擎命名空间
using System.Collections;

/// <summary>
/// 玩家菜单界面
/// </summary>
public class PlayerMenuGUI : IGUI
{
	/// <summary>
	/// Pairs a label with the event id it sends; only InitAttribute uses it to build the default
	/// list.
	/// </summary>
	private class Interactive
	{
		public string item;
		public int eventType;
		public Interactive(string _item,int _type)
		{
			this.item = _item;
			this.eventType = _type;
		}
	}
	private GuiData gdata;
	private GUIResource guiRes;
	/// <summary>
	/// Receives the clicked entry's event; GameMenuItem when none is given.
	/// </summary>
	private IMenuItem 	menuItem;	
	private string[] 	strMenus;
	private int[] 		menuEvents;//菜单事件
	private int 		iStartX,iStartY;
	private GUIStyle	buttonStyle;
	private long 		lRoleId;//角色唯一ID
	private string 		strName;//角色名称
	/// <summary>
	/// Screen rect of the window, used both for GUI.Window and for the outside-click test in
	/// Action.
	/// </summary>
	private Rect 		trueRect;//真正的坐标
	/// <summary>
	/// Window origin saved in Init to convert between the slider's screen rects and window-relative
	/// coordinates.
	/// </summary>
	private int 		TEMP_X,TEMP_Y;
	
	private SliderControl sliderControl;
	/// <summary>
	/// Total height of all entries, one rects[10] row per entry, e.g. 10 entries of 40 pixels give
	/// 400.
	/// </summary>
	private float sideHeight;
	/// <summary>
	/// Current scroll offset from SliderUpDown, applied as the inner group's y.
	/// </summary>
	private float slider;
	
	/// <summary>
	/// 玩家操作菜单，列表，事件
	/// </summary>
	/// <param name='x'>
	/// X.
	/// </param>
	/// <param name='y'>
	/// Y.
	/// </param>
	/// <param name='role'>
	/// Role.
	/// </param>
	/// <param name='name'>
	/// Name.
	/// </param>
	/// <param name='menus'>
	/// Menus.
	/// </param>
	/// <param name='events'>
	/// Events.
	/// </param>
	/// <param name='menuItem'>
	/// Menu item.
	/// </param>
	public PlayerMenuGUI(int x,int y, long role,string name,string[] menus,int[] events,IMenuItem menuItem = null)
	{	
		if(menuItem == null)
			this.menuItem = new GameMenuItem();
		else
			this.menuItem = menuItem;
		this.lRoleId = role;
		this.strName = name;
		this.iStartX = x;
		this.iStartY = y;
		// Events pair with labels by index; labels past the end of events get event 0, e.g. 4
		// labels with 2 events give {e0, e1, 0, 0}, and extra events are ignored.
		if(menus != null && menus.Length > 0)
		{
			this.strMenus = new string[menus.Length];
			this.menuEvents = new int[menus.Length];
			if(events.Length >= this.strMenus.Length){
				for(int i =0;i<menus.Length;i++){
					this.strMenus[i] = menus[i];
					this.menuEvents[i] = events[i];
				}
			}else{
				for(int i =0; i < events.Length;i ++){
					strMenus[i] = menus[i];
					menuEvents[i] = events[i];
				}
				for(int i = events.Length;i < menus.Length;i ++){
					strMenus[i] = menus[i];
					menuEvents[i] = 0;
				}
			}
			//剔除空的
			for(int i =0;i<strMenus.Length;i++){
				if(strMenus[i] == null){
					strMenus[i] = string.Empty;
					menuEvents[i] = 0;
				}
			}
		}
	}
	/// <summary>
	/// 指定玩家唯一ID和名称，直接构造菜单
	/// </summary>
	/// <param name="x">X.</param>
	/// <param name="y">Y.</param>
	/// <param name="role">Role.</param>
	/// <param name="name">Name.</param>
	public PlayerMenuGUI(int x,int y,long role,string name)
	{
		// Uses the default handler and the fixed action list.
		menuItem = new GameMenuItem();
		InitAttribute(x,y,role,name);
	}
	
	public void InitAttribute(int x,int y,long role,string name){
		iStartX = x;
		iStartY = y;
		lRoleId = role;
		strName = name;
		
		ArrayList menus = new ArrayList();
		menus.Add(new PlayerMenuGUI.Interactive("加为好友",GameMenuItem.MENUITEM_ADDFRIEND));
		menus.Add(new PlayerMenuGUI.Interactive("查看玩家",GameMenuItem.MENUITEM_CHKPLAYER));
		menus.Add(new PlayerMenuGUI.Interactive("发送邮件",GameMenuItem.MENUITEM_POSTMAIL));
		menus.Add(new PlayerMenuGUI.Interactive("参观家园",GameMenuItem.MENUITEM_VISIT_HOMELAND));
		// This entry uses a raw event id, 301 + 15 = 316, instead of GameMenuItem.MENUITEM_REQUEST_BUSINESS.
		menus.Add(new Interactive("交    易",301 + 15));
		menus.Add(new PlayerMenuGUI.Interactive("切    磋",GameMenuItem.MENUITEM_FIGHT));
		menus.Add(new PlayerMenuGUI.Interactive("决    斗",GameMenuItem.MENUITEM_DUEL));
		menus.Add(new PlayerMenuGUI.Interactive("袭    击",GameMenuItem.MENUITEM_RAID));
		menus.Add(new PlayerMenuGUI.Interactive("发送消息",GameMenuItem.MENUITEM_CHAT));
		// The guild invite entry appears only for guild managers, and the cancel entry with event
		// 0 always comes last.
		if(GuildManager.IsManager)
			menus.Add(new PlayerMenuGUI.Interactive("邀请军团",GameMenuItem.MENUITEM_GETGUILD));
		menus.Add(new PlayerMenuGUI.Interactive("取    消",0));
		
		if(menus.Count <= 0)
			return;
		int index = 0;
		this.strMenus = new string[menus.Count];
		this.menuEvents = new int[menus.Count];
		foreach(PlayerMenuGUI.Interactive i in menus){
			strMenus[index] = i.item;
			menuEvents[index] = i.eventType;
			index ++;
		}
	}
	
	///初始化菜单界面
	public void Init()
	{
		gdata = new GuiData();
		gdata.isShow = false;
		gdata.id= GUIDef.GUI_PlayerMenuGUI;
		
		guiRes = new GUIResource("PlayerMenuGUI",true,-1,-1);
		gdata.width = guiRes.width;
		gdata.height = guiRes.height;
		// A negative start centres the window, clamped at 0; otherwise it is pulled back so its
		// far edge stays on screen, e.g. screen 1024 wide, width 300, x 900 gives x 724.
		if(iStartX < 0)
		{
			gdata.x = (Screen.width - gdata.width) / 2;
			gdata.x = gdata.x < 0 ? 0 : gdata.x;
		}else{			
			gdata.x = iStartX + gdata.width > Screen.width?Screen.width - gdata.width : iStartX;			
		}
		if(iStartY < 0)
		{
			gdata.y = (Screen.height - gdata.height) / 2;
			gdata.y = gdata.y<0 ? 0 : gdata.y;
		}else{	
			gdata.y = iStartY + gdata.height > Screen.height? Screen.height - gdata.height : iStartY;
		}
		
		buttonStyle = new GUIStyle();
		buttonStyle.alignment = TextAnchor.MiddleCenter;
		buttonStyle.font = CommonFont.commonFont;
		buttonStyle.fontSize = CommonFont.normalSize;
		buttonStyle.active.background = (Texture2D)Resources.Load("UI3/sys1_shurukuang_down",typeof(Texture2D));
		buttonStyle.normal.background = (Texture2D)Resources.Load("UI3/sys1_shurukuang",typeof(Texture2D));
		buttonStyle.normal.textColor = CommonText.textColors[0];
		buttonStyle.active.textColor = new Color(0.0f/255.0f,239.0f/255.0f,225.0f/255.0f);
		
		TEMP_X = gdata.x;
		TEMP_Y = gdata.y;
		
		// The slider works in screen space, so the rects[24] viewport is offset by the window
		// origin.
		sliderControl = new SliderControl(new Rect(guiRes.rects[24].x + TEMP_X,guiRes.rects[24].y + TEMP_Y,guiRes.rects[24].width,guiRes.rects[24].height),Control.inputManager,6.0f);
	
		sideHeight = guiRes.rects[10].height * this.strMenus.Length;
		trueRect = new Rect(gdata.x,gdata.y,gdata.width,gdata.height);
	}
	
	///打开界面
	public void Open()
	{
		if(gdata != null)
		{
			gdata.isShow = true;
			// The static target fields are set on open so the handler acts on this menu's player.
			GameMenuItem.targetID = lRoleId;
			GameMenuItem.targetName = strName;
		}
	}
	
	///关闭界面
	public void Close()
	{
		// Clears the athletics screen's target, then drops the menu data; guiRes.Free is called
		// without a null check, so Close needs Init first.
		AthleticsMainGUI atgui=(AthleticsMainGUI)Control.guiManager.FindGUI(GUIDef.GUI_AthleticsMainGUI);
		if(atgui!=null)
			atgui.SetTarget(-1);
		
		this.strMenus=null;
		this.menuEvents=null;
		this.menuItem = null;
		gdata=null;
		guiRes.Free();
		sliderControl = null;
	}
	
	///界面逻辑控制
	public void Action()
	{
		// Input is handled only while this menu is shown and is the current GUI.
		if(gdata == null || !gdata.isShow || !Control.inputManager.GetState()){
			return;
		}
		if(Control.guiManager.GetCurrentGUI().GetGUIData().id != gdata.id){
			return;		
		}
		//滑动菜单控制
		slider = sliderControl.SliderUpDown(sideHeight ,0.0f);
		// A press outside trueRect closes the menu without sending any event.
		if(Control.inputManager.GetMouseButtonDown(0))
		{
			Vector2 truePosition = Control.inputManager.GetTruePosition();
			if(!trueRect.Contains(truePosition)){
				Control.guiManager.CloseGUI();
				return;
			}
		}
	}
	
	///界面绘制
	public void Draw()
	{
		if( gdata != null && gdata.isShow)
		{		
			gdata.OnStatus();
			// Drawn without a style and brought to front every frame so it stays above other
			// windows.
			GUI.Window(gdata.id, trueRect, MenuWindow, string.Empty, GUIStyle.none);
			GUI.BringWindowToFront(gdata.id);
		}				
	}
	
	private void MenuWindow(int windowID)
	{
		GUI.DrawTexture(guiRes.rects[23],guiRes.images[23]);
		
		GUI.DrawTexture(guiRes.rects[13],guiRes.images[13]);
		GUI.DrawTexture(guiRes.rects[14],guiRes.images[14]);
		GUI.DrawTexture(guiRes.rects[15],guiRes.images[15]);
		GUI.DrawTexture(guiRes.rects[16],guiRes.images[16]);
		GUI.DrawTexture(guiRes.rects[17],guiRes.images[17]);
		GUI.DrawTexture(guiRes.rects[18],guiRes.images[18]);
		GUI.DrawTexture(guiRes.rects[21],guiRes.images[21]);
		GUI.DrawTexture(guiRes.rects[19],guiRes.images[19]);
		
		// The outer group clips to the viewport; the inner group is shifted by slider and tall
		// enough for every entry.
		GUI.BeginGroup(guiRes.rects[24]);
		GUI.BeginGroup(new Rect(0.0f,slider,guiRes.rects[24].width,guiRes.rects[24].height + sideHeight));
		for(int j = 0;j < strMenus.Length;j ++){
			// A press counts only when the slider reports a click and a handler exists; both
			// groups are ended before the early return to keep GUI group nesting balanced.
			if(GUI.Button(new Rect(0,j*guiRes.rects[10].height,guiRes.rects[9].width,guiRes.rects[9].height),strMenus[j],buttonStyle) && sliderControl.IsClick && menuItem != null){
				menuItem.Call(menuEvents[j]);
				Control.guiManager.CloseGUI();
				GUI.EndGroup();
				GUI.EndGroup();
				return;
			}
		}
		GUI.EndGroup();
		GUI.EndGroup();

		if(sliderControl.IsNeedDrawBar)
		{
			// The bar rect is in screen space, so the window origin is subtracted to draw it
			// inside the window.
			GUI.Label(new Rect(sliderControl.SliderBarRect().x - TEMP_X,sliderControl.SliderBarRect().y - TEMP_Y,sliderControl.SliderBarRect().width,sliderControl.SliderBarRect().height),string.Empty,CommonStyle.sliderBarStyle2);
		}
	}
	
	///返回菜单的界面数据
	public GuiData GetGUIData()
	{
		return gdata;
	}
	
	///事件处理
	public void GUIEvent(int eventType)
	{
		
	}
	
	///设置焦点
	public void SetFoucs(bool ok)
	{
		gdata.isFocus = ok;
	}
	///返回点击的按钮，当按钮被按下将返回该按钮的值，未按下返回0
    public int CurrentClickButton()
    {
        // Always 0; entry clicks are handled directly in MenuWindow.
        return 0;
    }
	///界面提示框绘制
	public void DrawHintBox(Rect targetposition, bool showme, HintType type)
	{
		
		
	}
}
