/*
 * Runs a Unity IMGUI character-creation screen: the player picks a general from one of three type
 * groups, drags to spin the shown 3D model, enters or randomizes a nickname and submits it. Init
 * builds styles and row rectangles and hides the FPS display; Open, when a model name was given to
 * the constructor, calls StartToShow to sort PlayerManager.CanCreateRoleList into groups and show
 * the first role of group 4. Each frame, Action handles drag rotation and camera shake, and
 * Draw/ShowWindow render the window and route clicks through GUIEvent as numeric codes.
 * ChangeToShow swaps the displayed model whenever curSelectRoleIndex differs from
 * lastSelectRoleIndex. Close calls Free, which unloads the textures and restores the FPS flag.
 */
using UnityEngine;
using System.Collections.Generic;

public class CreateRoleGUI : IGUI
{
	private GUIResource guiRes;
	private GuiData gdata;

	private string rolename = string.Empty;
	private bool isNicknameTrue = false;
	/// <summary>
	/// Shown in a TipsInfoGUI when Utils.CheckRoleName rejects the name on the create event.
	/// </summary>
	private string usernameTips = "昵称长度不符或存在非法字符!";

	/// <summary>
	/// Both indexes point into PlayerManager.CanCreateRoleList itself, not into the per-type lists;
	/// curSelectRoleIndex is -1 when that list is null.
	/// </summary>
	private int lastSelectRoleIndex = 0;   //上一个被显示的role index
	private int curSelectRoleIndex = 0;   //当前被角色索引

	//复选框
	private List<int> MengJiangIndexs;
	private GUIStyle MengJiangStyle;
	private bool isMengJiang = false;
	/// <summary>
	/// Each Store flag holds the toggle value last accepted; ShowWindow raises an event whenever
	/// the live flag differs from it, and SetToggleBool brings them back in line.
	/// </summary>
	private bool isMengJiangStore = false;

	/// <summary>
	/// StartToShow fills these lists with positions in CanCreateRoleList whose iGeneralType equals
	/// PackageManager.iEnumGeneral[4]; it uses [3] for MengJiangIndexs and [5] for WuJiIndexs.
	/// </summary>
	private List<int> MouShiIndexs;
	private GUIStyle MouShiStyle;
	private bool isMouShi = false;
	private bool isMouShiStore = false;

	private List<int> WuJiIndexs;
	private GUIStyle WuJiStyle;
	private bool isWuJi = false;
	private bool isWuJiStore = false;

	/// <summary>
	/// There is one rectangle per row, iMaxCreate long; ShowTypeList uses the position within a
	/// type list as the row index, so each type list is expected to hold at most iMaxCreate
	/// entries.
	/// </summary>
	private Rect[] rectBtn;
	private Rect[] rectIcon;
	private Rect[] rectName;
	/// <summary>
	/// SetUIEnable(false) clears this, which disables the window's controls and makes GUIEvent drop
	/// events.
	/// </summary>
	private bool guiEnable = true;

	private GUIStyle selectRoleBtnUpStyle;
	private GUIStyle selectRoleBtnDownStyle;
	private GUIStyle randomBtnStyle;

	/// <summary>
	/// Holds 3, 4 or 5, the same index used for CommonTexture2.GeneralTypeIcon and
	/// PackageManager.iEnumGeneral for the group being listed.
	/// </summary>
	private int iCurShowType;
	private Texture2D texSelectType;

	//旋转事件相关
	private float rotateY = 0;
	/// <summary>
	/// True only while a left-button press that began inside rectSliderArea is held, so drags that
	/// start elsewhere never rotate the model.
	/// </summary>
	private bool isMouseInSliderArea = false;
	/// <summary>
	/// Time of the last applied rotation step; steps are at least 0.01 s apart.
	/// </summary>
	private float fMouseDownTimeStore = 0;
	private Vector2 posMouseDown;
	private Rect rectSliderArea;

	private float lastSharkTime = 0f;//上一次震动的时间
	private float sharkSpaceTime = 6f;
	/// <summary>
	/// Captured in Init and written back to the main camera at the start of every Action frame
	/// after input handling.
	/// </summary>
	private Vector3 cameraPos;
	/// <summary>
	/// Only the string constructor sets this; Open then calls StartToShow with strCloseModel as the
	/// model to hide.
	/// </summary>
	private bool isChangeModelWhenOpenGUI = false;
	private string strCloseModel;

	//限制创建角色数量
	private int iMaxCreate = 3;

	//是否显示fps
	private bool isShowFps = true;

    /// <summary>
    /// A private instance reads the pointer for dragging, while GUIEvent checks the shared
    /// Control.inputManager state.
    /// </summary>
    InputManager inputManager = new InputManager();

	public CreateRoleGUI()
	{
		isChangeModelWhenOpenGUI = false;
	}
    
    public CreateRoleGUI(string strColseModel)
	{
		isChangeModelWhenOpenGUI = true;
		strCloseModel = strColseModel;
	}

    /// <summary>
    /// Init must have run first, since gdata is created there.
    /// </summary>
    public void Open()
    {
        gdata.isShow = true;
        if (isChangeModelWhenOpenGUI)
        {
            StartToShow(strCloseModel);
        }
    }

    public void Close()
    {
        Free();
    }
    
    public void Init()
    {
        gdata = new GuiData();
        gdata.isShow = false;
        gdata.id = GUIDef.GUI_CreateRoleGUI;
        
        guiRes = new GUIResource("CreateRoleGUI", true, 0, 0);
        // The window is inset 5 pixels on each side of the resource origin, so width and height
        // shrink by 10.
        gdata.x = (int)guiRes.ox + 5;
        gdata.y = (int)guiRes.oy + 5;
        gdata.width = guiRes.width - 10;
        gdata.height = guiRes.height - 10;

		
		//复选框
		MengJiangStyle = new GUIStyle();
	
		MouShiStyle = new GUIStyle();
		
		WuJiStyle = new GUIStyle();

		selectRoleBtnUpStyle = new GUIStyle();
		selectRoleBtnUpStyle.normal.background = (Texture2D)Resources.Load("UI3/sys1_jsxe_up", typeof(Texture2D));
		selectRoleBtnUpStyle.active.background = (Texture2D)Resources.Load("UI3/sys1_jsxe_down", typeof(Texture2D));

		selectRoleBtnDownStyle = new GUIStyle();
		selectRoleBtnDownStyle.normal.background = (Texture2D)Resources.Load("UI3/sys1_jsxe_down", typeof(Texture2D));
		selectRoleBtnDownStyle.active.background = (Texture2D)Resources.Load("UI3/sys1_jsxe_down", typeof(Texture2D));

		randomBtnStyle = new GUIStyle();
		randomBtnStyle.normal.background = (Texture2D)Resources.Load("UI3/sys1_suiji_up", typeof(Texture2D));
		randomBtnStyle.active.background = (Texture2D)Resources.Load("UI3/sys1_suiji_down", typeof(Texture2D));        
        
        CommonTexture2.LoadGeneralTypeIcon(true);

		texSelectType = (Texture2D)Resources.Load("UI3/sys1_zhiye_xuanze", typeof(Texture2D));

		lastSharkTime = Time.time;
		if(Camera.main)
		{
			cameraPos = Camera.main.transform.position;
		}

		if(PlayerManager.CanCreateRoleList != null && PlayerManager.CanCreateRoleList.Count > 0)//为了避免第一次进该界面时旋转方向错乱，故赋值
		{
			rotateY = PlayerManager.CanCreateRoleList[0].dir.y;
		}
		
		// rects[10] bounds the area where a drag rotates the model.
		rectSliderArea = guiRes.rects[10];

		//创建角色按钮rect
		rectBtn = new Rect[iMaxCreate];
		rectIcon = new Rect[iMaxCreate];
		rectName = new Rect[iMaxCreate];

		for(int i = 0; i < iMaxCreate; i++)
		{
			// Row i moves down by i times the height of rects[20]; for example, with a height of
			// 80, row 2 starts 160 below rects[5].y.
			float addOffset = i * guiRes.rects[20].height;
			rectBtn[i] = new Rect(guiRes.rects[5].x, guiRes.rects[5].y + addOffset, guiRes.rects[5].width, guiRes.rects[5].height);
			rectIcon[i] = new Rect(guiRes.rects[4].x, guiRes.rects[4].y + addOffset, guiRes.rects[4].width, guiRes.rects[4].height);
			rectName[i] = new Rect(guiRes.rects[19].x, guiRes.rects[19].y + addOffset, guiRes.rects[19].width, guiRes.rects[19].height);
		}

		// The FPS display flag is saved and turned off while the screen is up; Free puts the saved
		// value back.
		isShowFps = Control.fps.IsShowFPS;
		Control.fps.IsShowFPS = false;
    }
    
    /// <summary>
    /// Releases everything Init loaded plus the role portraits; afterwards gdata is null, so Action
    /// and Draw return at once.
    /// </summary>
    private void Free()
    {
        if (guiRes != null)
        {
            guiRes.Free();
            guiRes = null;
        }

		gdata = null;
		
		MengJiangStyle = null;

		MouShiStyle = null;

		WuJiStyle = null;

		// The style fields are dereferenced without null checks, so Free expects Init to have run.
		Resources.UnloadAsset(selectRoleBtnDownStyle.normal.background);
		Resources.UnloadAsset(selectRoleBtnDownStyle.active.background);
		selectRoleBtnDownStyle = null;

		Resources.UnloadAsset(selectRoleBtnUpStyle.normal.background);
		Resources.UnloadAsset(selectRoleBtnUpStyle.active.background);
		selectRoleBtnUpStyle = null;

		Resources.UnloadAsset(randomBtnStyle.normal.background);
		Resources.UnloadAsset(randomBtnStyle.active.background);
		randomBtnStyle = null;	

		//icon图片
		if(PlayerManager.CanCreateRoleList != null)
		{
			for(int i = 0; i < PlayerManager.CanCreateRoleList.Count; i++)
			{
				// Colour portraits go back through Resource.FreeIcon by their path, while the grey
				// copies built by Utils.Color2Gray are destroyed as objects.
				if(PlayerManager.CanCreateRoleList[i].texPhoto != null)
				{
					Resource.FreeIcon(PlayerManager.CanCreateRoleList[i].strPhoto);
					PlayerManager.CanCreateRoleList[i].texPhoto = null;
				}
				
				if(PlayerManager.CanCreateRoleList[i].texPhotoGray != null)
				{
					GameObject.Destroy(PlayerManager.CanCreateRoleList[i].texPhotoGray);
					PlayerManager.CanCreateRoleList[i].texPhotoGray = null;
				}
			}
		}

        CommonTexture2.LoadGeneralTypeIcon(false);
		Resources.UnloadAsset(texSelectType);
		
		Control.fps.IsShowFPS = isShowFps;
    }
    
    public void Action()
    {
        // Runs only when shown, focused and at least one creatable role exists.
        if (gdata == null || !gdata.isShow || !gdata.isFocus)
            return;

		if(PlayerManager.CanCreateRoleList == null || PlayerManager.CanCreateRoleList.Count <= 0)
		{
			return;
		}

		if(rolename != string.Empty)
		{
			// Cut to a limit of 12 through Utils.HandleCutString, the same limit passed to the
			// TextArea in ShowWindow.
			rolename = Utils.HandleCutString(rolename, 12);
		}

		if(PlayerManager.curShowRoleGameObj != null)
		{
			Vector2 posMouseCurrent = inputManager.GetPosition();
			if(inputManager.GetMouseButtonDown(0) && rectSliderArea.Contains(posMouseCurrent))
			{
				//初始化
				isMouseInSliderArea = true;
				posMouseDown = posMouseCurrent;
			}
			else if(inputManager.GetMouseButtonUp(0))
			{
				if(isMouseInSliderArea)
				{
					isMouseInSliderArea = false;
				}
			}
			else if(inputManager.GetMouseButton(0))
			{
			 	if(rectSliderArea.Contains(posMouseCurrent))
				{
					// Each step adds the horizontal travel since the previous step to rotateY and
					// then re-bases posMouseDown, so rotation is relative: moving from x=300 to
					// x=280 adds 20 degrees.
					if(isMouseInSliderArea && Time.time - fMouseDownTimeStore > 0.01f )
					{								
						Vector2 disMousePos = posMouseDown - posMouseCurrent;
	
						rotateY += disMousePos.x;
						PlayerManager.curShowRoleGameObj.transform.rotation = Quaternion.Euler(new Vector3(0f, rotateY, 0f));//应用于3d
						
						fMouseDownTimeStore = Time.time;

						posMouseDown = posMouseCurrent;
					}
				}
			}
		}


		if(Camera.main)
		{
			Camera.main.transform.position = cameraPos;
		}
		// Once more than 6 seconds have passed, plays a shake with a horizontal range of 0.2–0.4,
		// 3–6 vibrations (the int maximum is exclusive) and a time of 0.06–0.1.
		if(Time.time - lastSharkTime > 6f)
		{
			float fHorizontalRange = UnityEngine.Random.Range(0.2f, 0.4f);
			int iVibrato = UnityEngine.Random.Range(3, 7);
			float fTime = UnityEngine.Random.Range(0.06f, 0.1f);
			sharkSpaceTime = UnityEngine.Random.Range(4, 10);

			Control.cameraAnimationManager.playShake(fHorizontalRange, iVibrato, fTime);
			lastSharkTime = Time.time;
		}
    }

    public void Draw()
    {
        if (gdata == null || !gdata.isShow)
            return;

        // The window is centred on screen, and ShowWindow is its draw callback; BringWindowToFront
        // keeps it above other windows.
        GUI.Window(gdata.id, new Rect((Screen.width - gdata.width) / 2, (Screen.height - gdata.height) / 2, gdata.width, gdata.height), ShowWindow, string.Empty, string.Empty);

        GUI.BringWindowToFront(gdata.id);
    }
    
    private void ShowWindow(int windowID)
    {
		// guiEnable gates every control drawn below.
		GUI.enabled = guiEnable;

        GUI.DrawTexture(guiRes.rects[8], guiRes.images[8]);//背景板

		//复选框
		if(CommonTexture2.GeneralTypeIcon[4] != null)
		{
			GUI.DrawTexture(guiRes.rects[7], CommonTexture2.GeneralTypeIcon[4]);
		}
		// Toggle returns the new value; a difference from isMouShiStore means it was clicked,
		// reported as event 100, with 101 and 102 for the other two toggles.
		isMouShi = GUI.Toggle(guiRes.rects[7], isMouShi, string.Empty, MouShiStyle);
		if(isMouShi != isMouShiStore)
		{
			GUIEvent(100);
		}

		if(CommonTexture2.GeneralTypeIcon[3] != null)
		{
			GUI.DrawTexture(guiRes.rects[6], CommonTexture2.GeneralTypeIcon[3]);
		}
		isMengJiang = GUI.Toggle(guiRes.rects[6], isMengJiang, string.Empty, MengJiangStyle);
		if(isMengJiang != isMengJiangStore)
		{
			GUIEvent(101);
		}
		
		if(CommonTexture2.GeneralTypeIcon[5] != null)
		{
			GUI.DrawTexture(guiRes.rects[11], CommonTexture2.GeneralTypeIcon[5]);
		}
		isWuJi = GUI.Toggle(guiRes.rects[11], isWuJi, string.Empty, WuJiStyle);
		if(isWuJi != isWuJiStore)
		{
			GUIEvent(102);
		}

		//当前选择到的职业指引
		if(isMouShi)
		{
			GUI.DrawTexture(guiRes.rects[7], texSelectType);
		}
		else if(isMengJiang)
		{
			GUI.DrawTexture(guiRes.rects[6], texSelectType);
		}
		else if(isWuJi)
		{
			GUI.DrawTexture(guiRes.rects[11], texSelectType);
		}

		GUI.Label(guiRes.rects[17], "角色介绍", CommonText.str22middleStyles[13]);

		if(PlayerManager.CanCreateRoleList != null)
		{
			if(iCurShowType == 3)
			{
				ShowTypeList(MengJiangIndexs);
			}
			else if(iCurShowType == 4)
			{
				ShowTypeList(MouShiIndexs);
			}					
			else if(iCurShowType == 5)
			{
				ShowTypeList(WuJiIndexs);
			}

			// -1 means there is no role list, so no description is drawn.
			if(curSelectRoleIndex >= 0)
			{
				GUI.Label(guiRes.rects[18], PlayerManager.CanCreateRoleList[curSelectRoleIndex].strDes, CommonText.str18upperleftStyles[13]);
			}
		}			

		if(GUI.Button(guiRes.rects[15], string.Empty, CommonStyle.returnButtonStyle2))
        {
            GUIEvent(2);
			// After event 2, CloseAllGUI may already have closed this GUI, so nothing more is
			// drawn.
			return;
        }
		
        GUI.DrawTexture(guiRes.rects[2], guiRes.images[2]);
        rolename = GUI.TextArea(guiRes.rects[1], rolename, 12, CommonText.str18middleStyles[0]);
		// The random-name button is hidden for the KUNLUN_KOREA pay channel, where StartToShow
		// puts a placeholder name instead.
		if(!(Config.CHANNEL_PAY == Config.CHANNEL_KUNLUN_KOREA))
		{
			if (GUI.Button(guiRes.rects[3], string.Empty, randomBtnStyle))
			{
				GUIEvent(3);
			}
		}
        
		if (GUI.Button(guiRes.rects[53], "创建", CommonStyle.buttonStyle2))
		{
			GUIEvent(4);
		}

        GUI.enabled = true;
    }

	/// <summary>
	/// Draws one row per entry of the given type list, loading portraits as needed; a click on an
	/// unselected row selects it.
	/// </summary>
	private void ShowTypeList(List<int> indexsList)
	{
		if(indexsList != null && indexsList.Count > 0)
		{
			for(int i = 0; i < indexsList.Count; i++)
			{
				// The colour portrait loads on one pass and the grey copy is made on a later pass,
				// so an unselected row shows no icon until then.
				if(PlayerManager.CanCreateRoleList[indexsList[i]].texPhoto == null)
				{
					PlayerManager.CanCreateRoleList[indexsList[i]].texPhoto = Resource.GetIcon(PlayerManager.CanCreateRoleList[indexsList[i]].strPhoto, 1, 1, false, false);
				}
				else if(PlayerManager.CanCreateRoleList[indexsList[i]].texPhotoGray == null && PlayerManager.CanCreateRoleList[indexsList[i]].texPhoto != null)
				{
					PlayerManager.CanCreateRoleList[indexsList[i]].texPhotoGray = Utils.Color2Gray(PlayerManager.CanCreateRoleList[indexsList[i]].texPhoto);
				}

				// The selected row uses the down style, and its click result is ignored; other
				// rows show the grey portrait and, when clicked, become selected and raise event
				// 1.
				if(indexsList[i] == curSelectRoleIndex)
				{
					GUI.Button(rectBtn[i], string.Empty, selectRoleBtnDownStyle);

					if(PlayerManager.CanCreateRoleList[indexsList[i]].texPhoto != null)
					{
						GUI.DrawTexture(rectIcon[i], PlayerManager.CanCreateRoleList[indexsList[i]].texPhoto);
					}
				}
				else
				{
					if(GUI.Button(rectBtn[i], string.Empty, selectRoleBtnUpStyle))
					{
						curSelectRoleIndex = indexsList[i];
						GUIEvent(1);
					}

					if(PlayerManager.CanCreateRoleList[indexsList[i]].texPhotoGray != null)
					{
						GUI.DrawTexture(rectIcon[i], PlayerManager.CanCreateRoleList[indexsList[i]].texPhotoGray);
					}
				}

				GUI.Label(rectName[i], PlayerManager.CanCreateRoleList[indexsList[i]].strGeneralName, CommonText.str18middleStyles[0]);
			}
		}
	}
    
	public int CurrentClickButton()
    {
        // Always returns 0.
        return 0;
    }
    
    public void DrawHintBox(Rect targetposition, bool showme, HintType type)
    {
        
    }
    
    public GuiData GetGUIData()
    {
        return this.gdata;
    }

    public void GUIEvent(int eventType)
    {
        // The code is recorded in the guiManager even when the event is then dropped for lack of
        // focus, input state or enabled UI.
        Control.guiManager.currentGUIStatusType = eventType;

        if (!gdata.isFocus || !Control.inputManager.GetState() || !guiEnable)
            return;

        Control.audioManager.PlayUISound("ui/sg_yx_dianji", false);

		Control.guiManager.CloseGUI(GUIDef.GUI_TipsInfoGUI);

		// For a toggle event, a flag that is now true selects the group's first role and clears
		// the other groups; unticking the active toggle forces it back on, so one group always
		// stays chosen.
		if(eventType == 100)
		{
			if(isMouShi)
			{
				iCurShowType = 4;
				// Indexing [0] requires the group to have at least one role.
				curSelectRoleIndex = MouShiIndexs[0];
				ChangeToShow();
				SetToggleBool(4);
			}
			else
			{
				isMouShi = true;
			}
		}
		else if(eventType == 101)
		{
			if(isMengJiang)
			{
				iCurShowType = 3;
				curSelectRoleIndex = MengJiangIndexs[0];
				ChangeToShow();
				SetToggleBool(3);
			}
			else
			{
				isMengJiang = true;
			}
		}
		else if(eventType == 102)
		{
			if(isWuJi)
			{
				iCurShowType = 5;
				curSelectRoleIndex = WuJiIndexs[0];
				ChangeToShow();
				SetToggleBool(5);
			}
			else
			{
				isWuJi = true;
			}
		}
		else if(eventType == 1)//切换角色
		{
			ChangeToShow();
		}
        else if (eventType == 2)//返回
        {
			// With no existing characters, going back calls QuitAccountFreeData; otherwise it
			// opens SelectRoleGUI on the last-login role, or on the first existing role when none
			// matches.
			if(PlayerManager.AlreadyCreateRoleList == null || PlayerManager.AlreadyCreateRoleList.Count == 0)
			{
				Control.actorManager.QuitAccountFreeData();
			}
			else
			{
				string closeModelName = PlayerManager.CanCreateRoleList[curSelectRoleIndex].strGeneralName;
				string showModelName = null;
				if(PlayerManager.AlreadyCreateRoleList != null && PlayerManager.AlreadyCreateRoleList.Count > 0)
				{
					for(int i = 0; i < PlayerManager.AlreadyCreateRoleList.Count; i++)
					{
						// lastLoginRole must be positive to match; otherwise the loop finds
						// nothing and the fallback below applies.
						if(PlayerManager.lastLoginRole > 0 && PlayerManager.AlreadyCreateRoleList[i].iRoleID == PlayerManager.lastLoginRole)
						{
							showModelName = PlayerManager.AlreadyCreateRoleList[i].strGeneralName;
							break;
						}
					}
					
					if(showModelName == null)
					{
						showModelName = PlayerManager.AlreadyCreateRoleList[0].strGeneralName;
					}
				}
				Control.guiManager.CloseAllGUI();
				SelectRoleGUI selectRoleGUI1 = new SelectRoleGUI(closeModelName, showModelName);     			
				selectRoleGUI1.SetCurSelectRole(PlayerManager.lastLoginRole, false);
				Control.guiManager.OpenGUI(selectRoleGUI1);
			}
        }
		else if(eventType == 3)
		{
			// Requests a random nickname for the selected role's general type.
			Control.playerManager.RandomNickname(true, PlayerManager.CanCreateRoleList[curSelectRoleIndex].iGeneralType, null);
		}
        else if (eventType == 4)
        {
			// A name that passes Utils.CheckRoleName is sent to CreateRole with the selected
			// role's iGeneralID; otherwise the tips window opens.
			isNicknameTrue = Utils.CheckRoleName(rolename);
			if(isNicknameTrue)
			{
				Control.audioManager.PlayUISound("ui/sg_yx_jinru", false);

				Control.playerManager.CreateRole(true, rolename, PlayerManager.CanCreateRoleList[curSelectRoleIndex].iGeneralID, null);
			}
			else
			{
				Control.guiManager.OpenGUI(new TipsInfoGUI(1, 2, usernameTips, CommonText.textColors[9], false));
			}
        }
    }

    public void SetFoucs(bool ok)
    {
        gdata.isFocus = ok;
    }


	public void SetNickName(string randomName)
	{
		rolename = randomName;
		isNicknameTrue = Utils.CheckRoleName(rolename);
	}

	/// <summary>
	/// The network request indicator shows exactly when the UI is disabled; re-enabling also
	/// attaches the selected role's weapon to the shown model.
	/// </summary>
	public void SetUIEnable(bool isEnable)
	{
		guiEnable = isEnable ;

		NetworkReqGUI.isShow = !isEnable;
		if(isEnable)
		{
			AddWeapon();
		}
	}

	public void AddWeapon()
	{
		// Returns without action when there is no role list or nothing is selected.
		if(PlayerManager.CanCreateRoleList == null || curSelectRoleIndex < 0)
		{
			return;
		}
		Role role = PlayerManager.CanCreateRoleList[curSelectRoleIndex];
		WeaponForgeManager.SetWeaponToEvent(new WeaponToGameObejctEvent (PlayerManager.curShowRoleGameObj), role.iGeneralID, 0);
	}

	//开始显示模式
	public void StartToShow(string unShowName)
	{
		// Rotation starts from the direction held in PlayerManager.vectDir.
		rotateY = PlayerManager.vectDir.y;

		//初始化
		MengJiangIndexs = new List<int>();
		MouShiIndexs = new List<int>();
		WuJiIndexs = new List<int>();

		// A null role list leaves the index at -1; the description label in ShowWindow and
		// AddWeapon, which runs next, both check for this.
		if(PlayerManager.CanCreateRoleList == null)
		{
			curSelectRoleIndex = -1;
			SetUIEnable(true);
			return;
		}

		// Roles whose type matches none of the three entries are left out of every group.
		for(int i = 0; i < PlayerManager.CanCreateRoleList.Count; i++)
		{
			int iGeneralType = PlayerManager.CanCreateRoleList[i].iGeneralType;

			if(iGeneralType == PackageManager.iEnumGeneral[3])
			{
				MengJiangIndexs.Add(i);
			}
			else if(iGeneralType == PackageManager.iEnumGeneral[4])
			{
				MouShiIndexs.Add(i);
			}
			else if(iGeneralType == PackageManager.iEnumGeneral[5])
			{
				WuJiIndexs.Add(i);
			}
		}
		
		// Group 4 is shown first, with its flag and Store both set so ShowWindow raises no event.
		iCurShowType = 4;
		isMouShi = true;
		isMouShiStore = true;
		string showModelName = string.Empty;
		// Indexing [0] requires group 4 to have at least one role.
		curSelectRoleIndex = MouShiIndexs[0];
		// Setting the last index equal to the current one keeps ChangeToShow from swapping models
		// until the selection changes.
		lastSelectRoleIndex = curSelectRoleIndex;
		showModelName = PlayerManager.CanCreateRoleList[curSelectRoleIndex].strGeneralName;
		// Hides the model named unShowName and shows the selected role's model.
		Control.playerManager.ChangeModelToShow(unShowName, showModelName);

		if(!(Config.CHANNEL_PAY == Config.CHANNEL_KUNLUN_KOREA))
		{
			Control.playerManager.RandomNickname(true, PlayerManager.CanCreateRoleList[curSelectRoleIndex].iGeneralType, null);
		}
		else
		{
			SetNickName("输入昵称");
		}		
	}

	//切换角色显示
	private void ChangeToShow()
	{
		// Swaps models only when the selection changed, reading the old name before
		// lastSelectRoleIndex is updated.
		if(curSelectRoleIndex != lastSelectRoleIndex)
		{
			string closeModelName = PlayerManager.CanCreateRoleList[lastSelectRoleIndex].strGeneralName;
			lastSelectRoleIndex = curSelectRoleIndex;

			string showModelName = PlayerManager.CanCreateRoleList[curSelectRoleIndex].strGeneralName;
			Control.playerManager.ChangeModelToShow(closeModelName, showModelName);
			// The new model's rotation restarts from PlayerManager.vectDir.
			rotateY = PlayerManager.vectDir.y;
		}
	}

	/// <summary>
	/// Clears every flag except the one for the given type (3, 4 or 5) and copies each into its
	/// Store; for type 4, isMengJiang and isWuJi become false and isMouShi keeps its value.
	/// </summary>
	public void SetToggleBool(int type)
	{
		if(type != 3)
		{
			isMengJiang = false;
		}

		isMengJiangStore = isMengJiang;
		
		if(type != 4)
		{
			isMouShi = false;
		}
		
		isMouShiStore = isMouShi;
		
		if(type != 5)
		{
			isWuJi = false;
		}
		
		isWuJiStore = isWuJi;
	}
}
