/*
 * Shows the player's created roles as a scrolling list, with the selected role's 3D model on
 * display, and turns button presses into selecting, creating, entering the game, deleting or
 * returning. Init builds the per-row layout, the slider and the button styles, so it must run
 * before Open, Action, Draw or SetFoucs, which all read what it creates. Each frame Action reads
 * the slider offset and drag input and now and then shakes the camera, while Draw, through
 * ShowWindow, draws the rows at that offset and sends clicks to GUIEvent. curSelectRoleIndex is
 * the highlighted row; lastSelectRoleIndex is the role whose extra visuals are on the shown model,
 * so they are stripped by that index before a switch. Close runs Free, which unloads textures and
 * role photos and restores the FPS display flag saved in Init.
 */
using UnityEngine;
using System;

public class SelectRoleGUI : IGUI
{
    private GUIResource		guiRes;

    private GuiData			gdata;

    /// <summary>
    /// Index of the role whose model and extra visuals are currently shown.
    /// RemoveExtraVisualFromCurrShow reads it to undo them, and GUIEvent only moves it forward
    /// after that removal. A value of -1 means there are no roles.
    /// </summary>
    private int lastSelectRoleIndex;
    /// <summary>
    /// Highlighted row, read by the enter, delete and create handlers. It is set before GUIEvent
    /// runs, so GUIEvent can compare it with lastSelectRoleIndex.
    /// </summary>
    private int curSelectRoleIndex;

    private GUIStyle		selectRoleBtnUpStyle;
    private GUIStyle		selectRoleBtnDownStyle;


    /// <summary>
    /// Row count and the length of every rect array below. ShowWindow and Free loop up to it, so it
    /// must match the arrays that Init builds.
    /// </summary>
    private int				iRectLen = 3;
    /// <summary>
    /// Per-row rectangles relative to the scrolled list group, one element per row index.
    /// </summary>
    private Rect[] 			rectBtn;
    private Rect[] 			rectIcon;
    private Rect[] 			rectLevel;
    private Rect[] 			rectName;
    private Rect[]  		rectAdd;

    /// <summary>
    /// When false, ShowWindow draws disabled controls and GUIEvent ignores events. Only SetUIEnable
    /// changes it.
    /// </summary>
    private bool			guiEnable = true;

    private SliderControl sliderControl;

    /// <summary>
    /// Scroll offset returned by the slider in each Action and used as the y of the inner group in
    /// ShowWindow.
    /// </summary>
    private float fSliderY;
    /// <summary>
    /// Total list height, which is the row count times the row height from rects[20].
    /// </summary>
    private float fTotalHeight;

    /// <summary>
    /// Accumulated yaw in degrees applied to the shown model. It is reset from
    /// PlayerManager.vectDir.y whenever a new model is shown, so dragging starts from that model's
    /// default facing.
    /// </summary>
    private float rotateY;	// 由于自动滑动的那个力量影响，导致转动的时候，模型不在中心，从而旋转的时候看到了其他地方的光，故而去掉自动滑动
    /// <summary>
    /// True only between a press inside rectSliderArea and the next release. Only while it is set
    /// does holding the button rotate the model.
    /// </summary>
    private bool isMouseInSliderArea;
    /// <summary>
    /// Time of the last rotation step. A new step needs more than 0.01 s since this one.
    /// </summary>
    private float fMouseDownTimeStore;
    /// <summary>
    /// Pointer position at the last rotation step, or at the press. Each step rotates by the offset
    /// from here and then moves this to the current position.
    /// </summary>
    private Vector2 posMouseDown;

    private Rect rectSliderArea;

    private float lastSharkTime;	// 抖动
    /// <summary>
    /// Seconds between shakes. It starts at 6, and after each shake it is re-rolled as a whole
    /// number from 4 to 9, because the integer Random.Range excludes its maximum.
    /// </summary>
    private float sharkSpaceTime = 6f;	// 抖动

    /// <summary>
    /// Captured once in Init and written back to the main camera in each Action, before a new shake
    /// is decided.
    /// </summary>
    private Vector3 cameraPos;	// 控制相机位置，抖动后的归位

    /// <summary>
    /// Chooses what Open shows: a swap between the two model names given below, or the last-login
    /// role.
    /// </summary>
    private bool isChangeModelWhenOpenGUI;
    private string strOpenChangeOld;
    private string strOpenChangeNew;

    /// <summary>
    /// Own input instance, used only for dragging the model. The slider and GUIEvent use
    /// Control.inputManager instead.
    /// </summary>
    private InputManager inputManager = new InputManager();

    /// <summary>
    /// FPS display flag saved in Init and put back in Free.
    /// </summary>
    private bool isShowFps;

    public SelectRoleGUI()
    {
        isChangeModelWhenOpenGUI = false;
    }

    /// <summary>
    /// With this constructor, Open swaps the shown model from strOldModel to strNewModel. The
    /// selection indices keep their current values unless SetCurSelectRole is called.
    /// </summary>
    public SelectRoleGUI(string strOldModel, string strNewModel)
    {
        isChangeModelWhenOpenGUI = true;
        strOpenChangeOld = strOldModel;
        strOpenChangeNew = strNewModel;
    }

    public void Open()
    {
        // gdata must already exist here, so Init has to run before Open.
        gdata.isShow = true;

        if (isChangeModelWhenOpenGUI)
        {
            Control.playerManager.ChangeModelToShow(strOpenChangeOld, strOpenChangeNew);
        }
        else
        {
            ShowDefaultModel();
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
        gdata.id = GUIDef.GUI_SelectRoleGUI;

        guiRes = new GUIResource("SelectRoleGUI");
        // The window is the layout size shrunk by 5 on every side. For example, a 800×600 layout
        // gives a 790×590 window. Draw centers it on the screen, but gdata.x and gdata.y still
        // place the slider area.
        gdata.x = (int)guiRes.ox + 5;
        gdata.y = (int)guiRes.oy + 5;
        gdata.width = guiRes.width - 10;
        gdata.height = guiRes.height - 10;

        // The up style shows the down texture only while pressed. The down style always shows it
        // and marks the selected row.
        selectRoleBtnUpStyle = new GUIStyle();
        selectRoleBtnUpStyle.normal.background = (Texture2D)Resources.Load("UI3/sys1_jsxe_up", typeof(Texture2D));
        selectRoleBtnUpStyle.active.background = (Texture2D)Resources.Load("UI3/sys1_jsxe_down", typeof(Texture2D));

        selectRoleBtnDownStyle = new GUIStyle();
        selectRoleBtnDownStyle.normal.background = (Texture2D)Resources.Load("UI3/sys1_jsxe_down", typeof(Texture2D));
        selectRoleBtnDownStyle.active.background = (Texture2D)Resources.Load("UI3/sys1_jsxe_down", typeof(Texture2D));

        // Starting the timer here puts the first shake about 6 seconds after Init.
        lastSharkTime = Time.time;

        if (Camera.main)
        {
            cameraPos = Camera.main.transform.position;
        }

        if (PlayerManager.CanCreateRoleList != null && PlayerManager.CanCreateRoleList.Count > 0)
        {
            rotateY = PlayerManager.vectDir.y;
        }

        // Area in which a press and drag rotates the model.
        rectSliderArea = guiRes.rects[10];


        // The row count is reset on every Init. It stays 3 unless there are more created roles
        // than maxCreate or than 3, and then there is one row per role. With maxCreate 3 and 5 roles you get
        // 5 rows. With 2 roles you get 3 rows, and the last row offers creation.
        iRectLen = 3;

        // A maxCreate of zero or less is replaced by the default of 3 rows.
        if (PlayerManager.maxCreate <= 0)
        {
            PlayerManager.maxCreate = iRectLen;
        }

        if (PlayerManager.AlreadyCreateRoleList.Count > PlayerManager.maxCreate || PlayerManager.AlreadyCreateRoleList.Count > iRectLen)
        {
            iRectLen = PlayerManager.AlreadyCreateRoleList.Count;
        }

        rectBtn = new Rect[iRectLen];
        rectIcon = new Rect[iRectLen];
        rectLevel = new Rect[iRectLen];
        rectName = new Rect[iRectLen];
        rectAdd = new Rect[iRectLen];

        for (int i = 0; i < iRectLen; i++)
        {
            // Layout rects are placed relative to the list area rects[7], and each row is pushed
            // down by one row height from rects[20]. For example, rects[7].y 100, rects[5].y 110
            // and a row height of 80 give the button in row 2 a y of 110 + 160 - 100 = 170.
            float offsetX = -guiRes.rects[7].x;
            float offsetY = i * guiRes.rects[20].height - guiRes.rects[7].y;

            rectBtn[i] = new Rect(guiRes.rects[5].x + offsetX, guiRes.rects[5].y + offsetY, guiRes.rects[5].width, guiRes.rects[5].height);
            rectIcon[i] = new Rect(guiRes.rects[4].x + offsetX, guiRes.rects[4].y + offsetY, guiRes.rects[4].width, guiRes.rects[4].height);
            rectLevel[i] = new Rect(guiRes.rects[1].x + offsetX, guiRes.rects[1].y + offsetY, guiRes.rects[1].width, guiRes.rects[1].height);
            rectName[i] = new Rect(guiRes.rects[19].x + offsetX, guiRes.rects[19].y + offsetY, guiRes.rects[19].width, guiRes.rects[19].height);
            rectAdd[i] = new Rect(guiRes.rects[6].x + offsetX, guiRes.rects[6].y + offsetY, guiRes.rects[6].width, guiRes.rects[6].height);
        }

        fTotalHeight = iRectLen * guiRes.rects[20].height;

        // The slider covers the list area in screen terms, so the window origin gdata.x and
        // gdata.y is added to the rects[7] offset.
        sliderControl = new SliderControl(new Rect(gdata.x + guiRes.rects[7].x, gdata.y + guiRes.rects[7].y, guiRes.rects[7].width, guiRes.rects[7].height),
                                            Control.inputManager);

        // The FPS display is hidden while this GUI is open, and Free restores the saved value.
        isShowFps = Control.fps.IsShowFPS;
        Control.fps.IsShowFPS = false;
    }

    private void Free()
    {
        // With gdata null, Action and Draw return at once, so nothing touches the released
        // resources afterwards.
        gdata = null;

        if (guiRes != null)
        {
            guiRes.Free();
            guiRes = null;
        }

        sliderControl = null;

        Resources.UnloadAsset(selectRoleBtnUpStyle.normal.background);
        Resources.UnloadAsset(selectRoleBtnUpStyle.active.background);
        selectRoleBtnUpStyle = null;

        Resources.UnloadAsset(selectRoleBtnDownStyle.normal.background);
        Resources.UnloadAsset(selectRoleBtnDownStyle.active.background);
        selectRoleBtnDownStyle = null;

        // For each row that has a role, the color photo is handed back through Resource.FreeIcon
        // by its name. The gray copy is destroyed directly because ShowWindow created it with
        // Utils.Color2Gray.
        for (int i = 0; i < iRectLen; i++)
        {
            if (PlayerManager.AlreadyCreateRoleList != null && i < PlayerManager.AlreadyCreateRoleList.Count)
            {
                if (PlayerManager.AlreadyCreateRoleList[i].texPhoto != null)
                {
                    Resource.FreeIcon(PlayerManager.AlreadyCreateRoleList[i].strPhoto);
                    PlayerManager.AlreadyCreateRoleList[i].texPhoto = null;
                }

                if (PlayerManager.AlreadyCreateRoleList[i].texPhotoGray != null)
                {
                    UnityEngine.Object.Destroy(PlayerManager.AlreadyCreateRoleList[i].texPhotoGray);
                    PlayerManager.AlreadyCreateRoleList[i].texPhotoGray = null;
                }
            }
        }

        Control.fps.IsShowFPS = isShowFps;
    }

    public void Action()
    {
        // Nothing runs when the GUI is hidden or unfocused. When there are no roles, the drag,
        // camera reset and shake are also skipped.
        if (gdata == null || !gdata.isShow || !gdata.isFocus)
        {
            return;
        }

        if (PlayerManager.AlreadyCreateRoleList == null || PlayerManager.AlreadyCreateRoleList.Count <= 0)
        {
            return;
        }

        fSliderY = sliderControl.SliderUpDown(fTotalHeight, guiRes.rects[20].height);

        // 无自动旋转
        // 触摸按下模型可以控制其左右旋转
        if (PlayerManager.curShowRoleGameObj != null)
        {
            Vector2 posMouse = inputManager.GetPosition();

            // A three-state drag runs here. A press inside the area arms it, a release disarms it,
            // and a held button inside the armed area rotates the model. Because of the else-if
            // chain, the frame of the press itself never rotates.
            if (inputManager.GetMouseButtonDown(0) && rectSliderArea.Contains(posMouse))
            {
                isMouseInSliderArea = true;

                posMouseDown = posMouse;
            }
            else if (inputManager.GetMouseButtonUp(0))
            {
                if (isMouseInSliderArea)
                {
                    isMouseInSliderArea = false;
                }
            }
            else if (inputManager.GetMouseButton(0) && rectSliderArea.Contains(posMouse) && isMouseInSliderArea && (Time.time - fMouseDownTimeStore) > 0.01f)
            {
                // The old position minus the new one means that moving left turns the model by a
                // positive yaw. For example, x going from 300 to 280 gives +20, so rotateY grows
                // by 20 degrees.
                Vector2 posMouseDelta = posMouseDown - posMouse;

                rotateY += posMouseDelta.x;
                PlayerManager.curShowRoleGameObj.transform.rotation = Quaternion.Euler(new Vector3(0, rotateY, 0));

                fMouseDownTimeStore = Time.time;

                posMouseDown = posMouse;
            }
        }

        if (Camera.main)
        { 
            // Writing back the stored position every frame removes any offset left by the previous
            // shake.
            Camera.main.transform.position = cameraPos;
        }

        // 抖动
        if (Time.time - lastSharkTime > sharkSpaceTime)
        {
            // Random shake parameters: intensity 0.2 to 0.4, travel 3 to 6 because the integer
            // maximum is excluded, and pause 0.06 to 0.1.
            float fIntensity = UnityEngine.Random.Range(0.2f, 0.4f);
            int iTravel = UnityEngine.Random.Range(3, 7);
            float fPause = UnityEngine.Random.Range(0.06f, 0.1f);

            sharkSpaceTime = UnityEngine.Random.Range(4, 10);

            Control.cameraAnimationManager.playShake(fIntensity, iTravel, fPause);

            lastSharkTime = Time.time;
        }
    }

    public void Draw()
    {
        if (gdata != null)
        {
            if (gdata.isShow)
            {
                // The window is centered on the screen every frame and brought to the front, so it
                // stays on top of other GUIs.
                GUI.Window(gdata.id, new Rect((Screen.width - gdata.width) / 2, (Screen.height - gdata.height) / 2, gdata.width, gdata.height), ShowWindow, string.Empty, "");
                GUI.BringWindowToFront(gdata.id);
            }
        }
    }

    private void ShowWindow(int windowID)
    {
        // The rest of the window is drawn disabled while guiEnable is false.
        GUI.enabled = guiEnable;

        GUI.Label(guiRes.rects[17], "选择角色", CommonText.str22middleStyles[(int)GUIColor.Orange]);

        // The outer group clips to the list area, and the inner group, shifted by fSliderY,
        // scrolls the rows inside it.
        GUI.BeginGroup(guiRes.rects[7]);
        GUI.BeginGroup(new Rect(0, fSliderY, guiRes.rects[7].width, fTotalHeight));

        for (int i = 0; i < iRectLen; i++)
        {
            // Rows with an index below the role count show that role, and any rows after that are
            // empty creation slots.
            if (PlayerManager.AlreadyCreateRoleList != null && i < PlayerManager.AlreadyCreateRoleList.Count)
            {
                // lazy load
                if (PlayerManager.AlreadyCreateRoleList[i].texPhoto == null)
                {
                    // The color icon is loaded on the first frame a row is drawn. Its gray copy is
                    // made on a later frame, so an unselected row can show no icon for a frame.
                    PlayerManager.AlreadyCreateRoleList[i].texPhoto = Resource.GetIcon(PlayerManager.AlreadyCreateRoleList[i].strPhoto);
                }
                else
                {
                    if (PlayerManager.AlreadyCreateRoleList[i].texPhotoGray == null && PlayerManager.AlreadyCreateRoleList[i].texPhoto != null)
                    {
                        PlayerManager.AlreadyCreateRoleList[i].texPhotoGray = Utils.Color2Gray(PlayerManager.AlreadyCreateRoleList[i].texPhoto);
                    }
                }

                // The selected row uses the down style and its click is not handled. Only this row
                // shows the color photo, and the others show the gray one.
                if (curSelectRoleIndex == i)
                {
                    GUI.Button(rectBtn[i], string.Empty, selectRoleBtnDownStyle);

                    if (PlayerManager.AlreadyCreateRoleList[i].texPhoto != null)
                    {
                        GUI.DrawTexture(rectIcon[i], PlayerManager.AlreadyCreateRoleList[i].texPhoto);
                    }
                }
                else
                {
                    if(GUI.Button(rectBtn[i], string.Empty, selectRoleBtnUpStyle))
                    {
                        // A press selects the row only when sliderControl.IsClick also holds at
                        // that moment. The index is stored before GUIEvent because GUIEvent
                        // compares it with lastSelectRoleIndex.
                        if (sliderControl.IsClick)
                        {
                            curSelectRoleIndex = i;

                            GUIEvent((int)ButtonEvent.BE_SELECT_ROLE);
                        }
                    }

                    if (PlayerManager.AlreadyCreateRoleList[i].texPhotoGray != null)
                    {
                        GUI.DrawTexture(rectIcon[i], PlayerManager.AlreadyCreateRoleList[i].texPhotoGray);
                    }
                }

                GUI.Label(rectLevel[i], "LV" + PlayerManager.AlreadyCreateRoleList[i].iRoleLevel, CommonText.str18leftStyles[(int)GUIColor.Orange]);
                GUI.Label(rectName[i], PlayerManager.AlreadyCreateRoleList[i].strNickName, CommonText.str18leftStyles[(int)GUIColor.Yellow]);
            }
            else
            {
                // An empty slot opens role creation. The method returns at once because the GUI is
                // replaced; both groups are closed first.
                if(GUI.Button(rectBtn[i], string.Empty, selectRoleBtnUpStyle))
                {
                    GUIEvent((int)ButtonEvent.BTN_CREATE_ROLE);

                    GUI.EndGroup();
                    GUI.EndGroup();
                    return;
                }

                if (GUI.Button(rectAdd[i], string.Empty, CommonStyle.addButtonStyle2))
                {

                }
            }
        }

        // The scrolled group closes first, so the slider arrow is drawn in list-area coordinates
        // before the outer group closes.
        GUI.EndGroup();

        if (sliderControl != null)
        {            
            sliderControl.DrawFlashingArrow(false);
        }
        GUI.EndGroup();

        // After a return or start click the window stops drawing for that frame. A delete click
        // carries on.
        if (GUI.Button(guiRes.rects[15], string.Empty, CommonStyle.returnButtonStyle2))
        {
            GUIEvent((int)ButtonEvent.BTN_RETURN);
            return;
        }
        if (GUI.Button(guiRes.rects[2], "开始", CommonStyle.buttonGreenStyle2))
        {
            GUIEvent((int)ButtonEvent.BTN_ENTER_GAME);
            return;
        }
        if (GUI.Button(guiRes.rects[53], "删除", CommonStyle.buttonStyle2))
        {
            GUIEvent((int)ButtonEvent.BTN_DELETE_ROLE);
        }
        GUI.enabled = true;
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
        // The status type is recorded before the focus, input and guiEnable checks, so it changes
        // even when the event is then ignored.
        Control.guiManager.currentGUIStatusType = eventType;

        if (!gdata.isFocus || !Control.inputManager.GetState() || !guiEnable)
        {
            return;
        }

        Control.audioManager.PlayUISound("ui/sg_yx_dianji", false);
        Control.guiManager.CloseGUI(GUIDef.GUI_TipsInfoGUI);
        if (eventType == (int)ButtonEvent.BE_SELECT_ROLE)
        {
            // Nothing changes when the clicked role is already shown. Otherwise the old role's
            // visuals are removed while lastSelectRoleIndex still points at it, then the model is
            // swapped by general name and the yaw is reset. For example, last 0 and cur 2 strips
            // role 0's visuals, swaps to role 2's model and sets last to 2.
            if (curSelectRoleIndex != lastSelectRoleIndex)
            {
                RemoveExtraVisualFromCurrShow();

                string strOld = PlayerManager.AlreadyCreateRoleList[lastSelectRoleIndex].strGeneralName;

                lastSelectRoleIndex = curSelectRoleIndex;
                string strNew = PlayerManager.AlreadyCreateRoleList[curSelectRoleIndex].strGeneralName;

                Control.playerManager.ChangeModelToShow(strOld, strNew);

                rotateY = PlayerManager.vectDir.y;
            }
        }
        else if (eventType == (int)ButtonEvent.BTN_CREATE_ROLE)
        {
            // The selected role's general name is passed to CreateRoleGUI. It stays null when
            // there are no roles.
            string strModel = null;

            if (PlayerManager.AlreadyCreateRoleList != null && PlayerManager.AlreadyCreateRoleList.Count > 0)
            {
                strModel = PlayerManager.AlreadyCreateRoleList[curSelectRoleIndex].strGeneralName;
            }

            Control.guiManager.CloseAllGUI();

            RemoveExtraVisualFromCurrShow();

            CreateRoleGUI createRoleGUI = new CreateRoleGUI(strModel);
            Control.guiManager.OpenGUI(createRoleGUI);
        }
        else if (eventType == (int)ButtonEvent.BTN_ENTER_GAME)
        {          
            // 点击进入游戏按钮		
            Control.audioManager.PlayUISound("ui/sg_yx_jinru",false);

            // The selected role's id, general, weapon and weapon level are copied into
            // PlayerManager.player, and the id also into NetManager.roleid, before InitGame.
            if (PlayerManager.AlreadyCreateRoleList != null && curSelectRoleIndex != -1 && PlayerManager.AlreadyCreateRoleList.Count > 0 )
            {
                PlayerManager.player.id = PlayerManager.AlreadyCreateRoleList[curSelectRoleIndex].iRoleID;
                PlayerManager.player.iGeneralID = PlayerManager.AlreadyCreateRoleList[curSelectRoleIndex].iGeneralID;
                NetManager.roleid = PlayerManager.player.id;
                PlayerManager.player.iWeaponID = PlayerManager.AlreadyCreateRoleList[curSelectRoleIndex].weapon_id;
                PlayerManager.player.iWeaponIntensify = PlayerManager.AlreadyCreateRoleList[curSelectRoleIndex].weapon_intensify;

                Control.playerManager.InitGame();
            }
        }
        else if (eventType == (int)ButtonEvent.BTN_DELETE_ROLE)
        {
            Control.audioManager.PlayUISound("ui/sg_yx_xinxi",false);
            if (PlayerManager.AlreadyCreateRoleList != null && curSelectRoleIndex != -1 && PlayerManager.AlreadyCreateRoleList.Count > 0)
            {
                // This only opens a confirmation input box for the selected role id. The box
                // carries a DeleteRoleQuestion holding that id.
                DeleteRoleQuestion deleteRoleQuestion = new DeleteRoleQuestion(PlayerManager.AlreadyCreateRoleList[curSelectRoleIndex].iRoleID);
                InputBoxGUI gui = new InputBoxGUI(deleteRoleQuestion, "删除角色确认", 12, false,
                    "请输入大写的YES", "角色删除后只能找GM找回，且至少需要7个工作日，请谨慎操作");

                Control.guiManager.OpenGUI(gui);	
            }
        }
        else if (eventType == (int)ButtonEvent.BTN_RETURN)
        {
            Control.actorManager.QuitAccountFreeData();
        }
    }

    /// <summary>
    /// The focus is also forwarded to the slider, so the slider and the window stay in step.
    /// </summary>
    public void SetFoucs(bool ok)
    {
        gdata.isFocus = ok;
        sliderControl.SetFoucs(ok);
    }

    /// <summary>
    /// Disabling the UI shows the network request indicator, and enabling hides it again. Enabling
    /// also dresses the shown model with the selected role's extra visuals and weapon.
    /// </summary>
    public void SetUIEnable(bool isEnable)
    {
        guiEnable = isEnable;
        NetworkReqGUI.isShow = !isEnable;

        if (isEnable)
        {
            // 这里增加显示英雄特效
            AddExtraVisualToCurrShow();
            AddWeapon();
        }
    }

    /// <summary>
    /// With no roles, both indices become -1 and the UI is enabled. Otherwise the role matching
    /// lastLoginRole is selected and its model is shown with no old model. If no role matches, the
    /// indices keep their values and no model is changed.
    /// </summary>
    public void ShowDefaultModel()
    {
        rotateY = PlayerManager.vectDir.y;

        if (PlayerManager.AlreadyCreateRoleList == null || PlayerManager.AlreadyCreateRoleList.Count == 0)
        {
            curSelectRoleIndex = -1;
            lastSelectRoleIndex = -1;

            SetUIEnable(true);
        }
        else
        {
            for (int i = 0; i < PlayerManager.AlreadyCreateRoleList.Count; i++)
            {
                if (PlayerManager.AlreadyCreateRoleList[i].iRoleID == PlayerManager.lastLoginRole)
                {
                    curSelectRoleIndex = i;
                    lastSelectRoleIndex = i;

                    string strModel = PlayerManager.AlreadyCreateRoleList[i].strGeneralName;
                    Control.playerManager.ChangeModelToShow(null, strModel);

                    break;
                }
            }
        }
    }

    /// <summary>
    /// After a deletion, row 0 is selected. Otherwise the role with roleId is searched for, and
    /// when none is found the indices keep their values. The shown model is not changed here.
    /// </summary>
    public void SetCurSelectRole(int roleId, bool isDeleteRole = false)
    {
        if (PlayerManager.AlreadyCreateRoleList == null || PlayerManager.AlreadyCreateRoleList.Count == 0)
        {
            curSelectRoleIndex = -1;
            lastSelectRoleIndex = -1;

            return;
        }

        if (isDeleteRole)
        {
            curSelectRoleIndex = 0;
            lastSelectRoleIndex = 0;
        }
        else
        {
            for (int i = 0; i < PlayerManager.AlreadyCreateRoleList.Count; i++)
            {
                if (PlayerManager.AlreadyCreateRoleList[i].iRoleID == roleId)
                {
                    curSelectRoleIndex = i;
                    lastSelectRoleIndex = i;

                    break;
                }
            }
        }        
    }

    /// <summary>
    /// Indices out of range are ignored. The golden-general and strengthen effects go from level 0
    /// to the role's levels, scaled by the role's scale.x, and then each fashion piece's model is
    /// applied.
    /// </summary>
    public void AddExtraVisualToCurrShow()
    {
        if (PlayerManager.AlreadyCreateRoleList == null || curSelectRoleIndex < 0 || curSelectRoleIndex >= PlayerManager.AlreadyCreateRoleList.Count) return;

        Role tempRole = PlayerManager.AlreadyCreateRoleList[curSelectRoleIndex];

        float fubeng_scale = tempRole.scale.x;

        ResultantManager.ModifyActorExtraVisual(ExtraVisual.EGoldenGeneral, PlayerManager.curShowRoleGameObj, 0, tempRole.iGoldenGeneral, fubeng_scale);
        ResultantManager.ModifyActorExtraVisual(ExtraVisual.EStrengthen, PlayerManager.curShowRoleGameObj, 0, tempRole.iStrengthenLevel, fubeng_scale);

        if (tempRole.aFashionDress != null)
        {
            for (int i = 0; i < tempRole.aFashionDress.Length; i++)
            {
                ExtraVisual ev = (ExtraVisual)tempRole.aFashionDress[i].iType;
                string strModel = tempRole.aFashionDress[i].strModel;

                ResultantManager.ModifyFashionVisual(ev, string.Empty, strModel, PlayerManager.curShowRoleGameObj);
            }
        }
    }

    public void AddWeapon()
    {
        if (PlayerManager.AlreadyCreateRoleList == null || curSelectRoleIndex < 0 || curSelectRoleIndex >= PlayerManager.AlreadyCreateRoleList.Count) return;

        Role tempRole = PlayerManager.AlreadyCreateRoleList[curSelectRoleIndex];
		WeaponForgeManager.SetWeaponToEvent(new WeaponToGameObejctEvent(PlayerManager.curShowRoleGameObj), tempRole.weapon_id, tempRole.weapon_intensify);
	}

    /// <summary>
    /// This mirrors AddExtraVisualToCurrShow for the role at lastSelectRoleIndex, since that role's
    /// visuals are on the model. The effect levels go back to 0 at scale 1, and each fashion piece
    /// goes from its model back to its default model.
    /// </summary>
    public void RemoveExtraVisualFromCurrShow()
    {
        if (PlayerManager.curShowRoleGameObj == null || lastSelectRoleIndex == -1 || lastSelectRoleIndex >= PlayerManager.AlreadyCreateRoleList.Count) return;
        ResultantManager.ModifyActorExtraVisual(ExtraVisual.EGoldenGeneral, PlayerManager.curShowRoleGameObj, PlayerManager.AlreadyCreateRoleList[lastSelectRoleIndex].iGoldenGeneral, 0,1);
        ResultantManager.ModifyActorExtraVisual(ExtraVisual.EStrengthen, PlayerManager.curShowRoleGameObj, PlayerManager.AlreadyCreateRoleList[lastSelectRoleIndex].iStrengthenLevel, 0, 1);

        if (PlayerManager.AlreadyCreateRoleList[lastSelectRoleIndex].aFashionDress != null)
        {
            for (int i = 0; i < PlayerManager.AlreadyCreateRoleList[lastSelectRoleIndex].aFashionDress.Length; i++)
            {
                ExtraVisual ev = (ExtraVisual)PlayerManager.AlreadyCreateRoleList[lastSelectRoleIndex].aFashionDress[i].iType;
                string strDefaultModel = PlayerManager.AlreadyCreateRoleList[lastSelectRoleIndex].aFashionDress[i].strDefaultModel;
                string strModel = PlayerManager.AlreadyCreateRoleList[lastSelectRoleIndex].aFashionDress[i].strModel;
                ResultantManager.ModifyFashionVisual(ev, strModel, strDefaultModel, PlayerManager.curShowRoleGameObj);
            }
        }		
    }
}
