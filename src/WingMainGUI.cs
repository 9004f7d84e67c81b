/*
 * A singleton window for wings. It shows a copy of the player model wearing the selected wing, a
 * pager over the owned wings, a ten-socket crystal view, a draggable package grid, an attribute
 * tab and a help overlay. Init loads the layouts, builds the model and drag grid, and reads wing
 * data from PlayerManager.wingManager. After that, Draw opens a GUI.Window whose ShowWindow
 * callback redraws everything each frame, and Action does the per-frame updates. Every button
 * funnels through GUIEvent, which changes local view state or forwards the request to wingManager
 * or another GUI. SelecteWing must come before Init to keep its selection. Close calls Free, which
 * also drops the singleton.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class WingMainGUI : IGUI
{
    // UI拖动
    private HandlePackageDrag handlePackageDrag;

    //UI资源
    private GuiData guiData;
    /// <summary>
    /// Main window layout: rects and images are looked up by fixed index, and the same index often
    /// pairs a rect with its texture.
    /// </summary>
    private GUIResource guiRes;
    /// <summary>
    /// Second layout, used for the crystal sockets and the attribute tab. Its rects are also
    /// window-relative.
    /// </summary>
    private GUIResource guiCrystalRes;
    /// <summary>
    /// Wing currently shown and acted on. It stays null until wing data is loaded and an owned wing
    /// is found.
    /// </summary>
    private Wing selectWing;

    //显示时用到
    private Rect[] wingRect;
    /// <summary>
    /// Copies of one check-button rect. They differ only in x so that each sits under its own wing
    /// slot.
    /// </summary>
    private Rect[] wingCheckRect;
    private GUIStyle checkStyle;
    /// <summary>
    /// Index in allHadWings of the wing drawn in the first of the four visible slots. Left and
    /// Right move it by one.
    /// </summary>
    private int iStartWing = 0;
    /// <summary>
    /// Index of the selected wing in allHadWings. It is compared against the loop index to draw the
    /// selection frame.
    /// </summary>
    private int iSelectedWing = 0;
    /// <summary>
    /// Written by a slot button just before it raises SelectWing, so GUIEvent knows which wing was
    /// clicked.
    /// </summary>
    private int iClickWing = 0;
    /// <summary>
    /// Real id of the selected wing. Init sets it to -1 unless a guided open supplied one;
    /// InitWingInfo turns it into an index and then stores the wing's real id back.
    /// </summary>
    private int iSelectedGuid = 0;//从GUID初始化
    /// <summary>
    /// Template id and socket position of the last filled socket clicked. The remove menu and
    /// UnwieldCrystal both use them.
    /// </summary>
    private long iSelectedCrystalID = 0;
    private byte iSelectedPos = 0;
    private GUIStyle prayBtnStyle;

    //是否显示水晶
    private bool isShowCrystal = false;
    /// <summary>
    /// Ten socket rects. Position i lines up with GetCurrCrystal(i) and currCrystal[i], so the
    /// order of the picked layout indexes matters.
    /// </summary>
    private Rect[] cryStalRects;
    private Rect[] cryStalNameRects;
    /// <summary>
    /// Set when the illustrated GUI is opened. The next ShowWindow pass sees it and closes this
    /// window.
    /// </summary>
    private bool needToClose = false;
    /// <summary>
    /// Tab labels for the selection grid. The chosen index is kept in iSelectedTag (0 = package, 1
    /// = attributes).
    /// </summary>
    private string[] ShowNames = new string[] { "背包", "详细属性" };

    /// <summary>
    /// Help overlay flag. While it is set, the package grid is drawn disabled and drag checks are
    /// skipped.
    /// </summary>
    private bool isShowDes = false;
    private GUIResource desRes;

    /// <summary>
    /// Set by SelecteWing. It keeps the passed guid through Init and triggers the congratulation
    /// popup in InitWingInfo.
    /// </summary>
    private bool hadToGuild = false;
    /// <summary>
    /// This GUI's own copy of the player model. Wing models are parented under its bones, and Free
    /// destroys it.
    /// </summary>
    private GameObject player;
    private AnimationControl animationControl;

    // 背包数据
    private int iBigTypes = 0;
    /// <summary>
    /// The grid is 4 rows by 4 columns. Init overwrites both spacing fields with values measured
    /// from the layout.
    /// </summary>
    private int iRowcount = 4;
    private int iColcount = 4;
    private int iColumSpace = 6;//背包格子间隔
    private int iRowSpace = 6;

    private int iSelectedTag = 0;		//用于选择背包和其他页面

    private Rect rectFirstFrame;
    private Rect rectFirstNumRect;
    private Rect rectLeftBtnRect;
    private Rect rectPageNumRect;
    private Rect rectRightBtnRect;

    /// <summary>
    /// GUI id handed to the drag handler so it can relate drags to this window.
    /// </summary>
    private int iRelationGUIID = GUIDef.GUI_WingGUI;
    //背包数据

    ModelView modelView;
    /// <summary>
    /// The constructor is private, so instances are only made through Instance().
    /// </summary>
    private WingMainGUI() { }
    private static WingMainGUI wingMainGUI = null;
    /// <summary>
    /// Creates the instance lazily. Because Free sets the static to null, opening again after a
    /// close builds a new object with default field values.
    /// </summary>
    public static WingMainGUI Instance()
    {
        if (wingMainGUI == null)
        {
            wingMainGUI = new WingMainGUI();
        }
        return wingMainGUI;
    }

    /// <summary>
    /// Stores the guid to select and the guided flag, and returns the singleton so calls can be
    /// chained. If guild is false, Init later replaces the guid with -1.
    /// </summary>
    public WingMainGUI SelecteWing(int guid, bool guild)
    {
        iSelectedGuid = guid;
        hadToGuild = guild;
        return wingMainGUI;
    }

    // 初始化资源，创建UI，初始化翅膀信息
    public void Init()
    {
        // The three layouts are loaded first because every rect and style below reads from them.
        guiRes = new GUIResource("WingMainGUI", true);
        guiCrystalRes = new GUIResource("CrystalGUI", true);
        desRes = new GUIResource("WingMainDesGUI", true);
        guiData = new GuiData();
        guiData.isShow = false;
        guiData.id = GUIDef.GUI_WingGUI;
        guiData.x = (int)guiRes.ox;
        guiData.y = (int)guiRes.oy;
        guiData.width = guiRes.width;
        guiData.height = guiRes.height;
        guiData.isSingleUI = true;

        // The four wing slots use layout rects 30–33. DrawWingImage also paints those same rects
        // as slot backgrounds.
        wingRect = new Rect[4];

        wingRect[0] = guiRes.rects[30];
        wingRect[1] = guiRes.rects[31];
        wingRect[2] = guiRes.rects[32];
        wingRect[3] = guiRes.rects[33];
        // Rect is a struct, so each element is an independent copy of rects[72]. Setting x changes
        // only that slot. Slot 0 keeps rects[72]'s own x.
        wingCheckRect = new Rect[4];
        wingCheckRect[0] = guiRes.rects[72];
        wingCheckRect[1] = guiRes.rects[72];
        wingCheckRect[2] = guiRes.rects[72];
        wingCheckRect[3] = guiRes.rects[72];
        wingCheckRect[1].x = wingRect[1].x;
        wingCheckRect[2].x = wingRect[2].x;
        wingCheckRect[3].x = wingRect[3].x;

        // Style for the large action buttons. Its two textures come from Resources.Load and are
        // unloaded explicitly in Free.
        prayBtnStyle = new GUIStyle();
        prayBtnStyle.font = CommonFont.commonFont;
        prayBtnStyle.fontSize = CommonFont.normalSize;
        prayBtnStyle.clipping = TextClipping.Overflow;
        prayBtnStyle.wordWrap = true;
        prayBtnStyle.normal.textColor = new Color(.8196f, .6392f, .3372f);
        prayBtnStyle.active.textColor = new Color(1, .99607f, .74509f);
        prayBtnStyle.normal.background = (Texture2D)Resources.Load(
            "UI3/sys1_qirang_01btn_up", typeof(Texture2D));
        prayBtnStyle.active.background = (Texture2D)Resources.Load(
            "UI3/sys1_qirang_01btn_down", typeof(Texture2D));
        prayBtnStyle.alignment = TextAnchor.MiddleCenter;

        checkStyle = new GUIStyle();
        checkStyle.font = CommonFont.commonFont;
        checkStyle.fontSize = CommonFont.smallSize;
        checkStyle.clipping = TextClipping.Overflow;
        checkStyle.wordWrap = true;

        // Style for the small "查看属性" check button, which is drawn only under the selected wing.
        checkStyle.normal.textColor = CommonText.textColors[2];
        checkStyle.active.textColor = CommonText.textColors[12];
        checkStyle.normal.background = guiRes.images[115];
        checkStyle.active.background = guiRes.images[117];
        checkStyle.alignment = TextAnchor.MiddleCenter;

        rectFirstFrame = guiRes.rects[60];
        rectFirstNumRect = guiRes.rects[61];
        // Spacing is the size difference between a cell pitch rect (59) and a frame rect (60). For
        // example, heights 70 and 64 give a row space of 6.
        iRowSpace = (int)(guiRes.rects[59].height - guiRes.rects[60].height);
        iColumSpace = (int)(guiRes.rects[59].width - guiRes.rects[60].width);

        rectLeftBtnRect = guiRes.rects[27];
        rectPageNumRect = guiRes.rects[28];
        rectRightBtnRect = guiRes.rects[36];

        // Item category the grid lists. The same value is passed to SetAllPropsIndex here and on
        // every refresh in ModifyPackage.
        iBigTypes = PackageManager.iEnumBigType[10];
        // The drag handler receives this GUI plus the first frame, the number rect, the spacing
        // and the pager rects, and lays out a 4×4 paged grid over package slot type 1.
        handlePackageDrag = new HandlePackageDrag(this, true, true, false);
        handlePackageDrag.Init(PackageManager.iEnumPackage[1],
            iRowcount, iColcount,
            rectFirstFrame, rectFirstNumRect, iRowSpace, iColumSpace,
            rectLeftBtnRect, rectPageNumRect, rectRightBtnRect, new Rect());

        //初始化一些关联的变量
        handlePackageDrag.SetRelationGuiID(iRelationGUIID);
        handlePackageDrag.SetUnitFormat(true);
        handlePackageDrag.SetAllPropsIndex(iBigTypes, false);

        // Rects drawn inside ShowWindow are relative to the window. The model view rect gets the
        // window origin added, so it is positioned in screen terms.
        Rect tempRect = guiRes.rects[48];
        tempRect.x += guiData.x;
        tempRect.y += guiData.y;
        modelView = new ModelView(tempRect,
            null, 2f, ViewMode.ViewPortMode, 0.7f);

        //水晶显示时需要
        cryStalRects = new Rect[10];
        cryStalRects[0] = guiCrystalRes.rects[31];
        cryStalRects[1] = guiCrystalRes.rects[34];
        cryStalRects[2] = guiCrystalRes.rects[44];
        cryStalRects[3] = guiCrystalRes.rects[56];
        cryStalRects[4] = guiCrystalRes.rects[75];
        cryStalRects[5] = guiCrystalRes.rects[51];
        cryStalRects[6] = guiCrystalRes.rects[81];
        cryStalRects[7] = guiCrystalRes.rects[104];
        cryStalRects[8] = guiCrystalRes.rects[109];
        cryStalRects[9] = guiCrystalRes.rects[100];

        cryStalNameRects = new Rect[10];
        cryStalNameRects[0] = guiCrystalRes.rects[113];
        cryStalNameRects[1] = guiCrystalRes.rects[114];
        cryStalNameRects[2] = guiCrystalRes.rects[119];
        cryStalNameRects[3] = guiCrystalRes.rects[120];
        cryStalNameRects[4] = guiCrystalRes.rects[121];
        cryStalNameRects[5] = guiCrystalRes.rects[122];
        cryStalNameRects[6] = guiCrystalRes.rects[123];
        cryStalNameRects[7] = guiCrystalRes.rects[125];
        cryStalNameRects[8] = guiCrystalRes.rects[126];
        cryStalNameRects[9] = guiCrystalRes.rects[124];

        // A copy of the player's model is made so the wing preview never touches the live player
        // object.
        player = Control.downloader.CopyGameObject(PlayerManager.player.strModel);
        if (player != null)
        {
            // Only the clothing fashion entry is applied to the copy, and the loop stops at the
            // first match.
            if (PlayerManager.player.strFashion != null)
            {
                foreach (ExtraVisual key in PlayerManager.player.strFashion.Keys)
                {
                    if (key == ExtraVisual.EChothes)
                    {
                        ResultantManager.ModifyFashionVisual(ExtraVisual.EChothes, string.Empty,
                            PlayerManager.player.strFashion[key], player);
                        break;
                    }
                }
            }

            // An AnimationControl is guaranteed here because BlindWingToPlayer calls it without a
            // null check.
            animationControl = player.GetComponent<AnimationControl>();
            if (animationControl == null)
            {
                animationControl = player.AddComponent<AnimationControl>();
            }
            animationControl.InitAnimationData();
            animationControl.DisplayIdle(false, 1);
        }
        // Called even when the copy failed, in which case the view receives null.
        modelView.SetModel(player);

        // For a normal open, the guid becomes -1 and the resolved selection depends on
        // GetCurrSelectedIndex(-1).
        if (!hadToGuild)
        {
            iSelectedWing = 0;
            iSelectedGuid = -1;
        }

        // If the wing list is already known, icons and models load now and the selection is
        // resolved at once. Otherwise only a request is made, and InitWingInfo is not called on
        // this path.
        if (WingManager.hadGetInfo)
        {
            PlayerManager.wingManager.LoadIcons();
            PlayerManager.wingManager.LoadModels();
            InitWingInfo();
        }
        else
        {
            PlayerManager.wingManager.HandleInitWingInfo(true);
        }
        CommonTexture2.LoadSelectFrameSquare(true);
    }


    /// <summary>
    /// Releases what Init acquired and drops the singleton reference, so the next Instance() starts
    /// fresh.
    /// </summary>
    public void Free()
    {
        modelView.Free();
        guiRes.Free();
        desRes.Free();
        PlayerManager.wingManager.FreeIcons();
        PlayerManager.wingManager.FreeModels();
        wingMainGUI = null;
        // The loaded button textures are unloaded before the style reference is dropped, while
        // they can still be reached.
        Resources.UnloadAsset(prayBtnStyle.normal.background);
        Resources.UnloadAsset(prayBtnStyle.active.background);
        prayBtnStyle = null;
        CommonTexture2.LoadSelectFrameSquare(false);
        if (handlePackageDrag != null)
        {
            handlePackageDrag.Free();
            handlePackageDrag = null;
        }

        // Destroying the model copy also destroys any wing model still parented under its bones.
        if (player != null)
        {
            UnityEngine.Object.Destroy(player);
        }
        PlayerManager.wingManager.RecordWingSurTime();
        Graphics.FreeFlyIconAndString();
    }

    public void Open()
    {
        guiData.isShow = true;
    }

    /// <summary>
    /// Closing frees everything, so a closed instance cannot be reopened. Callers must go through
    /// Instance() and Init again.
    /// </summary>
    public void Close()
    {
        guiData.isShow = false;
        Free();
    }

    /// <summary>
    /// Each frame while shown, the window is issued with ShowWindow as its callback and is pushed
    /// to the front so other windows cannot cover it.
    /// </summary>
    public void Draw()
    {
        if (guiData != null && guiData.isShow)
        {

            GUI.Window(guiData.id, new Rect(guiData.x, guiData.y, guiData.width, guiData.height), ShowWindow, string.Empty, GUIStyle.none);
            GUI.BringWindowToFront(guiData.id);
        }
    }

    /// <summary>
    /// Re-binds the current wing only when the reported index is the selected one. The passed model
    /// itself is not used.
    /// </summary>
    public void SetModel(int index, GameObject model)
    {
        if (index == iSelectedWing)
        {
            BlindWingToPlayer(selectWing);
        }
    }

    /// <summary>
    /// Resolves iSelectedGuid into an index and a Wing, binds that wing to the model, and refreshes
    /// remaining-time data. With reset, guid 0 is resolved instead.
    /// </summary>
    public void InitWingInfo(bool reset = false)
    {
        if (reset)
        {
            iSelectedGuid = 0;
        }
        iSelectedWing = PlayerManager.wingManager.GetCurrSelectedIndex(iSelectedGuid);
        selectWing = PlayerManager.wingManager.GetCurrWing(iSelectedWing);
        if (selectWing != null)
        {
            iSelectedGuid = selectWing.iRealId;
            BlindWingToPlayer(selectWing);

            // The page start moves to the selected index only when it is already 4 or more. Values
            // from 0 to 3 are left alone.
            if (iStartWing >= 4)
            {
                iStartWing = iSelectedWing;
            }
            // A guided open shows a one-time congratulation dialog naming the wing. A reset call
            // never shows it.
            if (hadToGuild && !reset)
            {
                string content = string.Format("恭喜获得新翅膀<color=yellow>{0}</color>\n", selectWing.strName);
                content += string.Format("点击<color={0}>穿戴</color>,看看效果吧!\n", CommonText.strTextColors[3]);
                Control.guiManager.OpenGUI(new ShowInfoGUI(true, content, "温馨提示", null));
            }
        }

        PlayerManager.wingManager.ComputeWingSurTime();
    }

    /// <summary>
    /// Hit-tests the drop point against the ten sockets and stops at the first hit. If that socket
    /// has data, it opens a confirmation that inlays the dragged item there. Every path returns
    /// false.
    /// </summary>
    public bool ReceiveDragProps(Props dragProps, Vector2 mousePosition)
    {
        for (int i = 0; i < cryStalRects.Length; i++)
        {
            if (cryStalRects[i].Contains(mousePosition))
            {
                Crystal crystal = PlayerManager.wingManager.GetCurrCrystal(i);
                if (crystal != null)
                {
                    string content = string.Format("确定镶嵌{0}到这个孔上?", dragProps.strName);
                    // A template id above zero means the socket is occupied, so the prompt adds a
                    // warning that the old crystal returns to the package.
                    if (crystal.lTemplateId > 0)
                    {
                        content += string.Format("<color=red>该孔上原有的水晶将自动卸到背包!</color>");
                    }

                    QuestionGUI gui = new QuestionGUI(content,
                            new InlayCrystalQuestion(true, dragProps.id, crystal.iPos), null, -1);
                    Control.guiManager.OpenGUI(gui);
                }
                return false;
            }
        }
        return false;
    }

    /// <summary>
    /// Asks for confirmation before removing the crystal recorded by the last socket click, using
    /// its stored id and position.
    /// </summary>
    public void UnwieldCrystal()
    {
        string content = string.Format("确定卸下该水晶?");
        QuestionGUI gui = new QuestionGUI(content,
                new InlayCrystalQuestion(false, iSelectedCrystalID, iSelectedPos), null, -1);
        Control.guiManager.OpenGUI(gui);
    }


    /// <summary>
    /// Rebuilds the grid's item list for the same category, for example after an inlay or removal
    /// changes the package.
    /// </summary>
    public void ModifyPackage()
    {
        if (handlePackageDrag != null)
        {
            handlePackageDrag.SetAllPropsIndex(iBigTypes, true);
        }
    }

    public GuiData GetGUIData()
    {
        return guiData;
    }

    /// <summary>
    /// Central handler for every button in this window. The event id is recorded before the focus
    /// and input checks, so ignored events are still recorded.
    /// </summary>
    public void GUIEvent(int eventType)
    {
        Control.guiManager.currentGUIStatusType = eventType;
        if (!guiData.isFocus)
        {
            return;
        }
        if (!Control.inputManager.GetState())//不是按键消息
        {
            return;
        }

        switch (eventType)
        {
            case (int)GuiEventId.Close:
                Control.guiManager.CloseGUI();
                break;
            // Clears any selected package item, then opens a remove/cancel menu attached to an
            // info view of the clicked crystal.
            case (int)GuiEventId.CancelInlayCrystal:
                Control.packageManager.SelectProps = null;
                string[] menu1 = new string[] { "摘除", "取消" };
                int[] menuType1 = new int[] { (int)GameMenuItem.MENUITEM_REMOVE_CRYSTAL, (int)GameMenuItem.MENUITEM_CANCEL };
                PropsInfoGUI gui1 = new PropsInfoGUI(iSelectedCrystalID, -1);
                GameMenuGUI gui2 = new GameMenuGUI(gui1, 0, 0, menu1, menuType1);
                Control.guiManager.OpenGUI(gui2);
                break;
            case (int)GuiEventId.Wield:
                if (selectWing != null)
                {
                    PlayerManager.wingManager.HandleChangeCurrWing(true, selectWing.iRealId, 1);
                }

                break;
            // There are no bounds checks here. DrawWingImage only offers Left when iStartWing > 0,
            // and only offers Right while more wings remain past the page.
            case (int)GuiEventId.Left:
                iStartWing--;
                break;
            case (int)GuiEventId.Right:
                iStartWing++;
                break;
            // The close is deferred through needToClose, so it happens on the next ShowWindow pass
            // after the other GUI opens.
            case (int)GuiEventId.OpenIllustrated:
                needToClose = true;
                Control.guiManager.OpenGUI(WingIllustratedGUI.Instance());
                break;
            case (int)GuiEventId.SelectWing:
                SetCurrWing(iClickWing);
                break;
            // Opens the tower chooser only if the fight GUI reports that module as open.
            case (int)GuiEventId.JixiantaMax:
                if (Control.fightGUI.OpenModule(FightGUI.Func.jixianta))
                {
                    Control.guiManager.OpenGUI(ChooseLimitTowerGUI.Instance());
                }
                break;
            // Summon (1) and unsummon (0) are sent only for a wing whose isBattle flag is set.
            case (int)GuiEventId.Summon:
                if (selectWing != null && selectWing.isBattle)
                {
                    PlayerManager.wingManager.HandleSummon(true, 1);
                }
                break;
            case (int)GuiEventId.DisSummon:
                if (selectWing != null && selectWing.isBattle)
                {
                    PlayerManager.wingManager.HandleSummon(true, 0);
                }
                break;
            case (int)GuiEventId.ShowDes:
                isShowDes = true;
                break;
            case (int)GuiEventId.CloseDes:
                isShowDes = false;
                break;
            case (int)GuiEventId.Discard:
                if (selectWing != null)
                {
                    PlayerManager.wingManager.HandleDiscardWing(true, selectWing.iRealId);
                }
                break;
            case (int)GuiEventId.ViewAttrs:
                if (selectWing != null)
                {
                    PlayerManager.wingManager.HandleViewWingAttrs(true, selectWing.iRealId);
                }
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Focus is passed on to the drag grid so it matches the window.
    /// </summary>
    public void SetFoucs(bool ok)
    {
        guiData.isFocus = ok;
        if (handlePackageDrag != null)
        {
            handlePackageDrag.SetFoucs(ok);
        }
    }

    /// <summary>
    /// Per-frame update, which runs only while focused. Drag checks need the socket view visible
    /// and the help overlay hidden, because sockets are the only drop targets.
    /// </summary>
    public void Action()
    {
        if (guiData == null || !guiData.isFocus)
        {
            return;
        }
        if (modelView != null)
        {
            modelView.Update();
        }
        if (handlePackageDrag != null && isShowCrystal && !isShowDes)
        {
            handlePackageDrag.DragCheck();
        }
        PlayerManager.wingManager.UpdateWingSurTime();
    }

    /// <summary>
    /// There is no tracked button, so this always reports -1.
    /// </summary>
    public int CurrentClickButton()
    {
        return -1;
    }

    public void DrawHintBox(Rect targetposition, bool showme, HintType type) { }

    /// <summary>
    /// Pushes model changes into the preview view.
    /// </summary>
    public void ModifySelectedMount()
    {
        if (modelView != null)
        {
            modelView.UpdateToView();
        }
    }

    #region Event Fun
    /// <summary>
    /// 展示window
    /// </summary>
    private void ShowWindow(int iWindowID)
    {
        // Controls are disabled as a whole while the window is unfocused. Textures are drawn back
        // to front, and the crystal panel background sits under the shared frames.
        GUI.enabled = guiData.isFocus;
        GUI.DrawTexture(guiRes.rects[15], guiRes.images[15]);//最底层背景
        GUI.DrawTexture(guiRes.rects[14], guiRes.images[15]);

        if (isShowCrystal)
        {
            GUI.DrawTexture(guiCrystalRes.rects[11], guiCrystalRes.images[11]);
        }

        GUI.DrawTexture(guiRes.rects[24], guiRes.images[15]);
        GUI.DrawTexture(guiRes.rects[62], guiRes.images[62]);//背包背景
        GUI.DrawTexture(guiRes.rects[63], guiRes.images[63]);//展示区背景
        GUI.DrawTexture(guiRes.rects[34], guiRes.images[63]);
        GUI.DrawTexture(guiRes.rects[133], guiRes.images[63]);

        //四个角窗口背景
        GUI.DrawTexture(guiRes.rects[3], guiRes.images[3]);
        GUI.DrawTexture(guiRes.rects[4], guiRes.images[4]);
        GUI.DrawTexture(guiRes.rects[8], guiRes.images[8]);
        GUI.DrawTexture(guiRes.rects[39], guiRes.images[39]);
        GUI.DrawTexture(guiRes.rects[40], guiRes.images[40]);
        GUI.DrawTexture(guiRes.rects[41], guiRes.images[63]);
        GUI.DrawTexture(guiRes.rects[45], guiRes.images[45]);
        GUI.DrawTexture(guiRes.rects[46], guiRes.images[46]);

        //四个角窗口边线
        GUI.DrawTexture(guiRes.rects[16], guiRes.images[3]);
        GUI.DrawTexture(guiRes.rects[17], guiRes.images[4]);
        GUI.DrawTexture(guiRes.rects[18], guiRes.images[8]);
        GUI.DrawTexture(guiRes.rects[19], guiRes.images[39]);
        GUI.DrawTexture(guiRes.rects[20], guiRes.images[40]);
        GUI.DrawTexture(guiRes.rects[21], guiRes.images[63]);
        GUI.DrawTexture(guiRes.rects[22], guiRes.images[45]);
        GUI.DrawTexture(guiRes.rects[23], guiRes.images[46]);//四个角

        GUI.DrawTexture(guiRes.rects[42], guiRes.images[42]);//图标
        GUI.Label(guiRes.rects[47], "将星之翼", CommonText.str18middleStyles[0]);

        //左边的背包或详细属性
        if (iSelectedTag == 0)
        {
            DrawCrystalPackage();
        }
        else
        {
            DrawAttributeInfo();
        }
        // 右边的翅膀或水晶
        if (isShowCrystal)
        {
            DrawCrystalInfo(PlayerManager.wingManager.currCrystal);
        }
        else
        {
            DrawWingImage(PlayerManager.wingManager.allHadWings);
        }

        iSelectedTag = GUI.SelectionGrid(guiRes.rects[53], iSelectedTag, ShowNames, ShowNames.Length,
            CommonStyle.selectionGridStyle2);

        // needToClose is checked before the button so a deferred close happens without a click.
        if (needToClose || GUI.Button(guiRes.rects[29], string.Empty, CommonStyle.closeButtonStyle2))
        {
            GUIEvent((int)GuiEventId.Close);
        }
    }

    // 绘制翅膀
    private void DrawWingImage(List<Wing> wings)
    {
        GUI.DrawTexture(guiRes.rects[30], guiRes.images[30]);//最底层背景
        GUI.DrawTexture(guiRes.rects[31], guiRes.images[30]);
        GUI.DrawTexture(guiRes.rects[32], guiRes.images[30]);
        GUI.DrawTexture(guiRes.rects[33], guiRes.images[30]);

        // The tab images here are swapped compared with DrawCrystalInfo, which marks which tab is
        // active.
        GUI.DrawTexture(guiRes.rects[115], guiRes.images[117]);
        GUI.DrawTexture(guiRes.rects[117], guiRes.images[115]);
        GUI.Label(guiRes.rects[115], "形象展示", CommonText.str18middleStyles[2]);

        GUI.Label(guiRes.rects[117], "镶嵌水晶", CommonText.str18middleStyles[2]);
        if (GUI.Button(guiRes.rects[117], string.Empty, GUIStyle.none))
        {
            isShowCrystal = true;
        }

        // With no wings, both pager arrows are drawn disabled and nothing else in the slot area is
        // drawn.
        if (wings == null || wings.Count < 1)
        {
            GUI.enabled = false;
            GUI.Button(guiRes.rects[80], string.Empty, CommonStyle.leftPageButtonStyle2);
            GUI.Button(guiRes.rects[81], string.Empty, CommonStyle.rightPageButtonStyle2);
            GUI.enabled = true;
        }
        else
        {
            // index counts visible slots from 0 to 3, while i walks the whole list. Example: with
            // iStartWing = 2 and 7 wings, slots 0–3 show wings 2–5, Left is enabled, and Right is
            // enabled because 2 + 4 = 6 < 7.
            int index = 0;
            for (int i = 0; i < wings.Count; i++)
            {
                if (i < iStartWing)
                {
                    continue;
                }
                else
                {
                    if (i >= iStartWing + 4)
                    {
                        break;
                    }
                }

                // An invisible button over the slot catches clicks. The icon drawn after it
                // appears on top without blocking the click.
                if (GUI.Button(wingRect[index], string.Empty, GUIStyle.none))
                {
                    iClickWing = i;
                    GUIEvent((int)GuiEventId.SelectWing);
                }

                if (wings[i].tex != null)
                {
                    GUI.DrawTexture(wingRect[index], wings[i].tex);
                }
                if (iSelectedWing == i)
                {
                    GUI.DrawTexture(wingRect[index], CommonTexture2.SelectFrameSquare);
                    if (GUI.Button(wingCheckRect[index], "查看属性", checkStyle))
                    {
                        GUIEvent((int)GuiEventId.ViewAttrs);
                    }
                }

                index++;
            }

            if (iStartWing > 0)
            {
                if (GUI.Button(guiRes.rects[80], string.Empty, CommonStyle.leftPageButtonStyle2))
                {
                    GUIEvent((int)GuiEventId.Left);
                }
            }
            else
            {
                GUI.enabled = false;
                GUI.Button(guiRes.rects[80], string.Empty, CommonStyle.leftPageButtonStyle2);
                GUI.enabled = true;
            }

            // Right is disabled once the page reaches the end. For example, with 5 wings it is
            // disabled at iStartWing = 1 because 1 + 4 >= 5.
            if (iStartWing + 4 >= wings.Count)
            {
                GUI.enabled = false;
                GUI.Button(guiRes.rects[81], string.Empty, CommonStyle.rightPageButtonStyle2);
                GUI.enabled = true;
            }
            else
            {
                if (GUI.Button(guiRes.rects[81], string.Empty, CommonStyle.rightPageButtonStyle2))
                {
                    GUIEvent((int)GuiEventId.Right);
                }
            }
        }

        if (selectWing != null)
        {
            GUI.DrawTexture(guiRes.rects[64], guiRes.images[64]);
            GUI.Label(guiRes.rects[65], selectWing.strName, CommonText.str18middleStyles[selectWing.iQuality]);

            bool flag = true;
            // fSurTime of -1 means the wing has no time limit. A positive value is shown as a
            // countdown, and zero or less counts as expired.
            if (selectWing.fSurTime != -1)
            {

                if (selectWing.fSurTime > 0)
                {
                    GUI.Label(guiRes.rects[70], string.Format("限时:{0}", Utils.TimeFormateToSMHD((int)selectWing.fSurTime)), CommonText.str14middleStyles[9]);
                }
                else
                {
                    // For an expired wing the normal buttons are suppressed (flag = false). It can
                    // only be unsummoned if summoned, or discarded otherwise.
                    GUI.Label(guiRes.rects[70], "已经过期无法穿戴", CommonText.str14middleStyles[9]);
                    flag = false;
                    GUI.enabled = false;
                    GUI.Button(guiRes.rects[165], "使用", prayBtnStyle);
                    GUI.enabled = true;
                    if (selectWing.hasSummon)
                    {
                        if (GUI.Button(guiRes.rects[68], "卸下", prayBtnStyle))
                        {
                            GUIEvent((int)GuiEventId.DisSummon);
                        }
                    }
                    else
                    {
                        if (GUI.Button(guiRes.rects[68], "舍弃", prayBtnStyle))
                        {
                            GUIEvent((int)GuiEventId.Discard);
                        }
                    }
                }
            }
            if (flag)
            {
                // A wing that is not worn offers wear. A worn wing offers unsummon while summoned
                // and wear otherwise.
                if (!selectWing.isBattle)
                {
                    if (GUI.Button(guiRes.rects[68], "穿戴", prayBtnStyle))
                    {
                        GUIEvent((int)GuiEventId.Wield);
                    }
                }
                else
                {
                    if (selectWing.hasSummon)
                    {
                        if (GUI.Button(guiRes.rects[68], "卸下", prayBtnStyle))
                        {
                            GUIEvent((int)GuiEventId.DisSummon);
                        }
                    }
                    else
                    {
                        if (GUI.Button(guiRes.rects[68], "穿戴", prayBtnStyle))
                        {
                            GUIEvent((int)GuiEventId.Wield);
                        }
                    }
                }
            }
        }

        if (GUI.Button(guiRes.rects[66], "极限塔", prayBtnStyle))
        {
            GUIEvent((int)GuiEventId.JixiantaMax);
        }

        if (GUI.Button(guiRes.rects[165], "说明", prayBtnStyle))
        {
            GUIEvent((int)GuiEventId.ShowDes);
        }

        if (isShowDes)
        {
            DrawDes();
        }

        if (GUI.Button(guiRes.rects[161], "图鉴", prayBtnStyle))
        {
            GUIEvent((int)GuiEventId.OpenIllustrated);
        }
        // The model preview is drawn last, over the slot and button textures.
        modelView.Show();
    }


    /// <summary>
    /// 绘制水晶信息
    /// </summary>
    private void DrawCrystalInfo(Crystal[] currCryStal)
    {
        GUI.DrawTexture(guiRes.rects[115], guiRes.images[115]);
        GUI.DrawTexture(guiRes.rects[117], guiRes.images[117]);
        GUI.Label(guiRes.rects[115], "形象展示", CommonText.str18middleStyles[2]);
        GUI.Label(guiRes.rects[117], "镶嵌水晶", CommonText.str18middleStyles[2]);
        if (GUI.Button(guiRes.rects[115], string.Empty, GUIStyle.none))
        {
            isShowCrystal = false;
        }

        // If there is no crystal data, every socket is drawn with the locked overlay and the hint
        // label is not shown.
        if (currCryStal == null || currCryStal.Length < 1)
        {
            for (int i = 0; i < cryStalRects.Length; i++)
            {
                GUI.DrawTexture(cryStalRects[i], guiCrystalRes.images[12]);
                GUI.DrawTexture(cryStalRects[i], guiCrystalRes.images[13]);
                GUI.DrawTexture(cryStalRects[i], guiCrystalRes.images[30]);
            }
        }
        else
        {
            for (int i = 0; i < cryStalRects.Length; i++)
            {
                // An index past the array or a null entry is drawn as locked, the same as the
                // empty-data case.
                if (currCryStal.Length > i && currCryStal[i] != null)
                {
                    GUI.DrawTexture(cryStalRects[i], guiCrystalRes.images[12]);
                    GUI.DrawTexture(cryStalRects[i], guiCrystalRes.images[30]);
                    if (currCryStal[i].isLocked)
                    {
                        GUI.DrawTexture(cryStalRects[i], guiCrystalRes.images[13]);
                    }
                    else if (currCryStal[i].lTemplateId > 0)
                    {
                        if (currCryStal[i].icon != null)
                        {
                            GUI.DrawTexture(cryStalRects[i], currCryStal[i].icon);
                        }
                        if (GUI.Button(cryStalRects[i], string.Empty, GUIStyle.none))
                        {
                            iSelectedCrystalID = currCryStal[i].lTemplateId;
                            iSelectedPos = currCryStal[i].iPos;
                            GUIEvent((int)GuiEventId.CancelInlayCrystal);
                        }
                        FadeInOut.DrawAlpha(cryStalNameRects[i]);
                        GUI.Label(cryStalNameRects[i], currCryStal[i].strName,
                            CommonText.str14middleStyles[currCryStal[i].iQuality]);
                    }
                }
                else
                {
                    GUI.DrawTexture(cryStalRects[i], guiCrystalRes.images[12]);
                    GUI.DrawTexture(cryStalRects[i], guiCrystalRes.images[13]);
                    GUI.DrawTexture(cryStalRects[i], guiCrystalRes.images[30]);
                }
            }

            GUI.Label(guiCrystalRes.rects[112], "水晶的镶嵌孔随着极限塔通关的层数开启", CommonText.str14middleStyles[2]);
        }
    }


    /// <summary>
    /// 绘制背包
    /// </summary>
    private void DrawCrystalPackage()
    {
        GUI.Label(guiRes.rects[73], "速度", CommonText.str18leftStyles[14]);
        GUI.DrawTexture(guiRes.rects[78], guiRes.images[78]);
        if (selectWing != null)
        {
            GUI.Label(guiRes.rects[79], "" + selectWing.fSpeed, CommonText.str18rightStyles[2]);
        }
        else
        {
            GUI.Label(guiRes.rects[79], "0", CommonText.str18rightStyles[2]);
        }

        GUI.Label(guiRes.rects[82], "战力", CommonText.str18leftStyles[14]);
        GUI.DrawTexture(guiRes.rects[83], guiRes.images[78]);
        GUI.Label(guiRes.rects[84], "" + PlayerManager.wingManager.iFighting, CommonText.str18rightStyles[2]);

        if (handlePackageDrag != null)
        {
            // The grid is drawn disabled under the help overlay, and GUI.enabled is restored so
            // later controls are not affected.
            GUI.enabled = !isShowDes;
            handlePackageDrag.DragView();
            GUI.enabled = true;
        }
    }


    /// <summary>
    /// 绘制详细属性
    /// </summary>
    private void DrawAttributeInfo()
    {
        GUI.DrawTexture(guiCrystalRes.rects[111], guiCrystalRes.images[111]);
        GUI.DrawTexture(guiCrystalRes.rects[110], guiCrystalRes.images[111]);

        GUI.Label(guiCrystalRes.rects[27], "攻       击", CommonText.str18leftStyles[14]);
        GUI.DrawTexture(guiCrystalRes.rects[28], guiCrystalRes.images[28]);
        GUI.Label(guiCrystalRes.rects[36], "" + PlayerManager.wingManager.iCurrAttack, CommonText.str18rightStyles[2]);

        GUI.Label(guiCrystalRes.rects[7], "防       御", CommonText.str18leftStyles[14]);
        GUI.DrawTexture(guiCrystalRes.rects[58], guiCrystalRes.images[28]);
        GUI.Label(guiCrystalRes.rects[59], "" + PlayerManager.wingManager.iCurrDefense, CommonText.str18rightStyles[2]);

        GUI.Label(guiCrystalRes.rects[60], "命       中", CommonText.str18leftStyles[14]);
        GUI.DrawTexture(guiCrystalRes.rects[61], guiCrystalRes.images[28]);
        GUI.Label(guiCrystalRes.rects[9], "" + PlayerManager.wingManager.iCurrHit, CommonText.str18rightStyles[2]);

        GUI.Label(guiCrystalRes.rects[10], "闪       避", CommonText.str18leftStyles[14]);
        GUI.DrawTexture(guiCrystalRes.rects[64], guiCrystalRes.images[28]);
        GUI.Label(guiCrystalRes.rects[65], "" + PlayerManager.wingManager.iCurrDodge, CommonText.str18rightStyles[2]);

        GUI.Label(guiCrystalRes.rects[66], "暴       击", CommonText.str18leftStyles[14]);
        GUI.DrawTexture(guiCrystalRes.rects[67], guiCrystalRes.images[28]);
        GUI.Label(guiCrystalRes.rects[68], "" + PlayerManager.wingManager.iCurrCrit, CommonText.str18rightStyles[2]);

        GUI.Label(guiCrystalRes.rects[69], "破       防", CommonText.str18leftStyles[14]);
        GUI.DrawTexture(guiCrystalRes.rects[71], guiCrystalRes.images[28]);
        GUI.Label(guiCrystalRes.rects[72], "" + PlayerManager.wingManager.iCurrPoFang, CommonText.str18rightStyles[2]);

        GUI.Label(guiCrystalRes.rects[73], "生命恢复", CommonText.str18leftStyles[14]);
        GUI.DrawTexture(guiCrystalRes.rects[78], guiCrystalRes.images[28]);
        GUI.Label(guiCrystalRes.rects[79], "" + PlayerManager.wingManager.iCurrHPRecovery, CommonText.str18rightStyles[2]);

        GUI.Label(guiCrystalRes.rects[82], "魔法恢复", CommonText.str18leftStyles[14]);
        GUI.DrawTexture(guiCrystalRes.rects[83], guiCrystalRes.images[28]);
        GUI.Label(guiCrystalRes.rects[84], "" + PlayerManager.wingManager.iCurrMPRecovery, CommonText.str18rightStyles[2]);

        GUI.Label(guiCrystalRes.rects[85], "速       度", CommonText.str18leftStyles[14]);
        GUI.DrawTexture(guiCrystalRes.rects[86], guiCrystalRes.images[28]);

        if (selectWing == null)
        {
            GUI.Label(guiCrystalRes.rects[87], "0", CommonText.str18rightStyles[2]);
        }
        else
        {
            GUI.Label(guiCrystalRes.rects[87], "" + selectWing.fSpeed, CommonText.str18rightStyles[2]);


        }

        GUI.Label(guiCrystalRes.rects[88], "战       力", CommonText.str18leftStyles[14]);
        GUI.DrawTexture(guiCrystalRes.rects[89], guiCrystalRes.images[28]);
        GUI.Label(guiCrystalRes.rects[90], "" + PlayerManager.wingManager.iFighting, CommonText.str18rightStyles[2]);

        GUI.Label(guiCrystalRes.rects[91], "生       命", CommonText.str18leftStyles[14]);
        GUI.DrawTexture(guiCrystalRes.rects[92], guiCrystalRes.images[28]);
        GUI.Label(guiCrystalRes.rects[93], "" + PlayerManager.wingManager.iCurrHP, CommonText.str18rightStyles[2]);

        GUI.Label(guiCrystalRes.rects[94], "法       力", CommonText.str18leftStyles[14]);
        GUI.DrawTexture(guiCrystalRes.rects[95], guiCrystalRes.images[28]);
        GUI.Label(guiCrystalRes.rects[96], "" + PlayerManager.wingManager.iCurrMP, CommonText.str18rightStyles[2]);
    }

    /// <summary>
    /// 翅膀的一些描述
    /// </summary>
    private void ShowDes(int iWindowId)
    {

    }

    /// <summary>
    /// 绘制窗口 翅膀描述
    /// </summary>
    private void DrawDes()
    {
        GUI.DrawTexture(desRes.rects[17], desRes.images[17]);
        GUI.DrawTexture(desRes.rects[42], desRes.images[42]);
        GUI.Label(desRes.rects[43], "说明", CommonText.str18middleStyles[0]);
        GUI.DrawTexture(desRes.rects[44], desRes.images[44]);
        GUI.DrawTexture(desRes.rects[45], desRes.images[44]);
        GUI.DrawTexture(desRes.rects[111], desRes.images[111]);
        GUI.DrawTexture(desRes.rects[112], desRes.images[112]);
        GUI.DrawTexture(desRes.rects[113], desRes.images[113]);
        GUI.DrawTexture(desRes.rects[115], desRes.images[115]);
        GUI.DrawTexture(desRes.rects[39], desRes.images[39]);
        GUI.DrawTexture(desRes.rects[117], desRes.images[117]);
        GUI.DrawTexture(desRes.rects[118], desRes.images[118]);
        GUI.DrawTexture(desRes.rects[114], desRes.images[114]);
        if (GUI.Button(desRes.rects[9], string.Empty, CommonStyle.closeButtonStyle2))
        {
            GUIEvent((int)GuiEventId.CloseDes);
        }
        GUI.Label(desRes.rects[4], "1）选择翅膀后点击穿戴即可直接穿戴到角色身上；", CommonText.str18leftStyles[14]);
        GUI.Label(desRes.rects[12], "2）主界面翅膀按钮可快捷穿戴卸下翅膀；", CommonText.str18leftStyles[14]);
        GUI.Label(desRes.rects[5], "3）水晶的镶嵌孔随着极限塔通关的层数开启；", CommonText.str18leftStyles[14]);
        GUI.Label(desRes.rects[1], "4）更换翅膀时，水晶不需要重新镶嵌；", CommonText.str18leftStyles[14]);
        GUI.Label(desRes.rects[2], "5）在没有穿戴翅膀的情况下，水晶加成的属性也能生效；", CommonText.str18leftStyles[14]);
        GUI.Label(desRes.rects[3], "6）不同翅膀加成的移动速度各不相同；", CommonText.str18leftStyles[14]);
        GUI.Label(desRes.rects[6], "7）翅膀和水晶通过极限塔掉落。", CommonText.str18leftStyles[14]);
    }

    #endregion

    /// <summary>
    /// Ignores a click on the already-selected index and any index past the owned list. Otherwise
    /// it detaches the old wing model before binding the new one.
    /// </summary>
    private void SetCurrWing(int index)
    {
        if (iSelectedWing != index)
        {
            if (PlayerManager.wingManager.allHadWings.Count > index)
            {
                iSelectedWing = index;
                // 改变原有Wing
                if (selectWing != null && selectWing.modelShow != null)
                {
                    // Unparenting keeps the old wing model from staying on the preview bones while
                    // the new one is attached.
                    selectWing.modelShow.transform.parent = null;
                }
                selectWing = PlayerManager.wingManager.GetCurrWing(iSelectedWing);
                // 显示新Wing
                BlindWingToPlayer(selectWing);
            }
        }
    }
    /// <summary>
    /// Attaches the wing's model under the named bone of the preview copy, using the wing's stored
    /// local offset and Euler rotation. Then it refreshes the view and switches to the wing's fly
    /// or non-fly idle animation.
    /// </summary>
    private void BlindWingToPlayer(Wing wing)
    {
        // It silently returns if the wing, its model or the named bone is missing. In that case no
        // animation or view update happens.
        if (wing == null)
        {
            return;
        }

        if (wing.modelShow == null)
        {
            return;
        }
        GameObject bindBone = Utils.GetChildrenGameObject(player, wing.strBlindBones);
        if (bindBone == null)
        {
            return;
        }
        wing.modelShow.transform.parent = bindBone.transform;
        wing.modelShow.transform.localPosition = wing.blindPos;
        Quaternion rotation = Quaternion.identity;
        rotation.eulerAngles = new Vector3(wing.dir.x, wing.dir.y, wing.dir.z);
        wing.modelShow.transform.localRotation = rotation;
        modelView.UpdateToView();
        animationControl.SetCurrWingAnimation(wing.canFly);
        animationControl.DisplayIdle(false, 1);
    }

    /// <summary>
    /// Button event ids. They are passed as int to GUIEvent and recorded in
    /// guiManager.currentGUIStatusType.
    /// </summary>
    private enum GuiEventId
    {
        Close = 0,
        CancelInlayCrystal = 1,
        Wield = 2,
        Left = 3,
        Right = 4,
        OpenIllustrated = 5,
        SelectWing = 6,
        JixiantaMax = 7,
        Summon = 8,
        DisSummon = 9,
        ShowDes = 10,
        CloseDes = 11,
        Discard = 12,
        ViewAttrs = 13,
    }
}
