/*
 * A movable screenshot panel: Init loads the layout and builds the hint text, and Open shows the
 * panel and makes sure the save folder exists. Each frame, Action lets the user drag the panel by
 * its right-hand area, and Draw renders the window through MainWindow. Its buttons route to
 * GUIEvent, which either closes the panel or takes a full-screen capture, optionally with the
 * other UI hidden. The single instance lives in a static field; Close restores hidden UI, frees
 * resources and clears that field, so the next Instance call yields a new object that needs Init
 * again.
 */
using UnityEngine;
using System.IO;
using System;

public class PrintScreenGUI : IGUI
{
	/// <summary>
	/// Indices into guiRes.rects and guiRes.images; one index picks both the rectangle and the
	/// texture of a part.
	/// </summary>
	private const int RECT_HINT_BG = 1;
	private const int RECT_R_BG = 2;
	private const int RECT_HEAD = 2;
	private const int RECT_BTN_CHECK = 3;
	private const int RECT_BG = 38;
	private const int RECT_MID = 39;
	private const int RECT_F1 = 40;
	private const int RECT_F2 = 41;
	private const int RECT_F3 = 42;
	private const int RECT_F4 = 43;
	private const int RECT_E1 = 44;
	private const int RECT_E2 = 45;
	private const int RECT_E3 = 46;
	private const int RECT_TIPS = 116;
	private const int RECT_CHECK_TIP = 127;
	private const int RECT_UNCHECK = 128;
	private const int RECT_CHECK = 129;
	private const int RECT_CLOSE = 131;
	private const int RECT_BTN_SHOT = 136;

	/// <summary>
	/// Event codes passed to GUIEvent, which stores them as the manager's currentGUIStatusType.
	/// </summary>
	private const int BUTTON_CLOSE = 1;
	private const int BUTTON_SHOT = 2;

	private GUIResource guiRes;
	GuiData gdata;				//View Data
	private string strPath;		//图片保存路径
	private bool isHideUI = false;	
	
	private Vector2 lastTouchPos;
	private bool isTouchRightRect = false;
	private bool isTouchMove = false;
	private Rect rightRect;
	private string strSavePath;
	private PrintScreenGUI()
	{
	}
	
	/// <summary>
	/// Lazily created by Instance and set back to null by Close.
	/// </summary>
	private static PrintScreenGUI printScreenGUI;
	public static  PrintScreenGUI Instance()
	{
		if (printScreenGUI == null) {
			printScreenGUI = new PrintScreenGUI();
		}
		return printScreenGUI;
	}

	/// <summary>
	/// Needs Init first, because gdata is dereferenced here.
	/// </summary>
	public void Open()
	{
		gdata.isShow = true;
		if(System.IO.Directory.Exists(Resource.I_DIR) == false)
		{			
			// If the folder cannot be created, the user is told to create it by hand in the parent
			// folder, and the panel closes itself without being used.
			try
			{
				System.IO.Directory.CreateDirectory(Resource.I_DIR);
			}
			catch(Exception)
			{
				string str = Resource.I_DIR;
				str = str.Replace("/PrintScreen/",string.Empty);
				
				Control.guiManager.OpenGUI(new ShowInfoGUI(false,string.Format(
					"保存截图文件夹不存在且创建失败,请在{0}文件夹下手动创建image文件夹" ,
					str),string.Empty,null));
				
				Control.guiManager.CloseGUI(GUIDef.GUI_PrintScreenGUI);
				
				return;
			}	
			
		}
		
	}

	private bool showFps;
	private bool showNetwork;
	public void Close()
	{		
		//关闭UI
		HideAllUI(false);
						
		Free();
		
		printScreenGUI = null;
	}
	
	public void Init()
	{
		gdata = new GuiData();
		gdata.isShow = false;
		gdata.id = GUIDef.GUI_PrintScreenGUI;
		
		guiRes = new GUIResource("PrintScreenGUI",true,0,0);
		
		gdata.width = guiRes.width;
		gdata.height = guiRes.height;
		
		gdata.isSingleUI = true;		
		
		strPath = "拍照时此窗口自动隐藏！"+
			"\n隐藏UI模式下摇杆将在拍照时自动隐藏！"+
			"\n图片保存于";
		strPath += Resource.I_DIR;
		
		isHideUI = false;
		
		// Drag hit area in screen coordinates: the layout rect offset by the window position,
		// moved again in Action whenever the window moves.
		rightRect = guiRes.rects[RECT_R_BG];
		rightRect.x = gdata.x + guiRes.rects[RECT_R_BG].x;
		rightRect.y = gdata.y + guiRes.rects[RECT_R_BG].y;

		// Captured once so HideAllUI only hides and restores readouts that were on at Init.
		showFps = Control.fps.IsShowFPS;
		showNetwork = Control.fps.IsShowNetwork;
	}
	
	private void Free()
	{			
		if (guiRes != null) {
			guiRes.Free();
			guiRes = null;
		}

		gdata = null;

	}
	
	public void Action()
	{
		if(gdata == null || gdata.isShow == false) return;

		Vector2 position = Control.inputManager.GetPosition();

		if (Control.inputManager.GetMouseButtonDown(0)) {
			if(rightRect.Contains(position)){
				isTouchRightRect = true;
				lastTouchPos = position;
			}else{
				isTouchRightRect = false;
			}
		} else if (Control.inputManager.GetMouseButton(0)) {
			// The 20-pixel threshold is measured from the last applied point, so the window moves
			// in jumps; from (100,100), (115,110) is about 18 away and does nothing, while
			// (120,112) moves the window by (20,12).
			if(isTouchRightRect && Vector2.Distance(lastTouchPos,position) > 20){
				//移动
				isTouchMove = true;
				gdata.x += (int)(position.x - lastTouchPos.x);
				gdata.y += (int)(position.y - lastTouchPos.y);
				// Keeps the whole window on screen; with a 1280-wide screen and a 400-wide window,
				// x stays within 0 to 880.
				gdata.x = Mathf.Clamp(gdata.x,0,Screen.width - gdata.width);
				gdata.y = Mathf.Clamp(gdata.y,0,Screen.height - gdata.height);
				lastTouchPos = position;
			
				rightRect.x =  gdata.x + guiRes.rects[RECT_R_BG].x;
				rightRect.y =  gdata.y + guiRes.rects[RECT_R_BG].y;
			}		
		} else if (Control.inputManager.GetMouseButtonUp(0)) {
			// A press without movement leaves isTouchRightRect set until the next press recomputes
			// it.
			if (isTouchMove) {
				isTouchRightRect = false;
				isTouchMove = false;
			}
		}
	}
	
	public void Draw()
	{
		if (gdata != null && gdata.isShow) {			
			
			GUI.Window(gdata.id,new Rect(gdata.x,gdata.y,gdata.width,gdata.height),
                MainWindow,string.Empty,GUIStyle.none);
			GUI.BringWindowToFront(gdata.id);
		}
	}

	private void MainWindow(int windowID)
	{	
		
		//背景
		GUI.DrawTexture(guiRes.rects[RECT_BG],guiRes.images[RECT_BG]);
		GUI.DrawTexture(guiRes.rects[RECT_HEAD],guiRes.images[RECT_HEAD]);
		GUI.DrawTexture(guiRes.rects[RECT_MID],guiRes.images[RECT_MID]);
		GUI.DrawTexture(guiRes.rects[RECT_F1],guiRes.images[RECT_F1]);
		GUI.DrawTexture(guiRes.rects[RECT_F2],guiRes.images[RECT_F2]);
		GUI.DrawTexture(guiRes.rects[RECT_F3],guiRes.images[RECT_F3]);
		GUI.DrawTexture(guiRes.rects[RECT_F4],guiRes.images[RECT_F4]);
		GUI.DrawTexture(guiRes.rects[RECT_E1],guiRes.images[RECT_E1]);
		GUI.DrawTexture(guiRes.rects[RECT_E2],guiRes.images[RECT_E2]);
		GUI.DrawTexture(guiRes.rects[RECT_E3],guiRes.images[RECT_E3]);
		
			
		//标识可拖动
		GUI.Label(guiRes.rects[RECT_TIPS],"按住拖动",CommonText.str22middleStyles[2]);
	
		//关闭按钮
		if(GUI.Button(guiRes.rects[RECT_CLOSE],string.Empty,CommonStyle.closeButtonStyle2))
		{
			// Returns at once so nothing else is drawn on this pass.
			GUIEvent(BUTTON_CLOSE);
			return;
		}
		
		GUI.Label(guiRes.rects[RECT_CHECK_TIP],"隐藏UI",CommonText.str18leftStyles[2]);
		GUI.DrawTexture(guiRes.rects[RECT_UNCHECK],guiRes.images[RECT_UNCHECK]);
		
		if(isHideUI)
			GUI.DrawTexture(guiRes.rects[RECT_CHECK],guiRes.images[RECT_CHECK]);
		
		if(GUI.Button(guiRes.rects[RECT_BTN_CHECK],string.Empty,GUIStyle.none))
		{	
			//点击到了GUI
			SceneManager.isTouchGUIButton = true;
			
			// Both branches make the same call, so the flag's new value alone decides whether UI
			// is hidden or shown.
			isHideUI = (!isHideUI);
			if(isHideUI)
			{
				HideAllUI(isHideUI);
			}
			else
			{
				HideAllUI(isHideUI);
			}
		}
	
		if(GUI.Button(guiRes.rects[RECT_BTN_SHOT],"拍照",CommonStyle.buttonGreenStyle2))
		{
			//点击到了GUI
			SceneManager.isTouchGUIButton = true;
			GUIEvent(BUTTON_SHOT);
		}

		//提示框
		GUI.Label(guiRes.rects[RECT_HINT_BG],strPath,CommonText.str18middleStyles[14]);
	}

	private void HideAllUI(bool ok)
	{		
		// FPS and network readouts are shown when ok is false, but only if they were on at Init.
		Control.fightGUI.HideAllUI = ok;
		
		if(showFps)
			Control.fps.IsShowFPS = !ok;
		if(showNetwork)
			Control.fps.IsShowNetwork = !ok;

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
	

	public void GUIEvent(int eventType)
	{	
		// Recorded even when the lack of focus or input state makes the event be ignored just
		// below.
		Control.guiManager.currentGUIStatusType = eventType;
		
		if(gdata.isFocus == false || Control.inputManager.GetState() == false )
			return;
		
		Control.audioManager.PlayUISound("ui/sg_yx_dianji",false);		
		
		if(eventType == BUTTON_CLOSE)
		{
			Control.guiManager.CloseGUI(GUIDef.GUI_PrintScreenGUI);
		}
		else if(eventType == BUTTON_SHOT)
		{
			// Captures the full screen from the origin; isHideUI tells the capture whether to hide
			// UI.
			Control.inputManager.PrintScreen(Screen.width,
			                                 Screen.height,
			                                 0,
			                                 0,isHideUI);
		}
	}

	public void SetFoucs (bool ok) {
		gdata.isFocus = ok;
	}
	
	public void SetActive(bool open)
	{
		gdata.isShow = open;	
	}
}
