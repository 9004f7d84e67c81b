/*
 * Runs the mount management window. Init loads two layout resources, caches the star and
 * mount-slot rectangles, styles the prompt buttons and builds a model view. It then either fills
 * its state from mount manager data already present or asks the manager to fetch it. Each frame,
 * Draw opens a window whose callback ShowWindow paints the currencies, riding attributes and
 * coefficients, the paged mount list, the 3D model and an optional description panel. Every button
 * goes through GUIEvent, which drops the event unless the window has focus, input is allowed and
 * the description panel is closed, then calls the mount manager or changes local paging or visual
 * state. Instance keeps one shared object; Free clears it, so the next Instance call builds a new
 * one that needs Init again.
 */
using System.Collections.Generic;
using UnityEngine;

public class MountGUI : IGUI
{
    ModelView   modelView;
    GuiData     guiData;
    /// <summary>
    /// guiRes holds the main layout's rectangles and images, addressed by index; desRes holds the
    /// description panel's layout, which is only drawn while isShowDes is true.
    /// </summary>
    GUIResource guiRes, desRes;
    /// <summary>
    /// Ten star slots filled in Init; DrawRidingAttr paints a filled star into slot i only while i
    /// is below riding.Star.
    /// </summary>
    Rect[]      starRect;
    
    /// <summary>
    /// Mount whose details, model and actions are shown; set by SetCurrMount and InitMountInfo, and
    /// null until data arrives, in which case DrawAllMount draws fixed placeholder values.
    /// </summary>
    Mount       selectMount;
    /// <summary>
    /// Experience bar rectangle; its width is rebuilt in ModifyExp from the full width of
    /// rects[144], and it stays at zero width while data is still being requested.
    /// </summary>
    Rect        expeRect;
    
    /// <summary>
    /// Four visible mount slots; the list is shown as a window of four entries starting at
    /// iStartMount.
    /// </summary>
    Rect[]      mountRect;
    /// <summary>
    /// iStartMount is the list index of the first visible mount, iSelectedMount is the list index
    /// of the selected one, and iSelectedGuid is that mount's iRealId, used for manager requests
    /// and to find the index again in InitMountInfo.
    /// </summary>
    int         iStartMount,iSelectedMount, iSelectedGuid;
    /// <summary>
    /// Shared style for the description, illustrated, discard and illusion buttons; its two
    /// background textures are loaded in Init and unloaded in Free.
    /// </summary>
    GUIStyle    prayBtnStyle;
    
    /// <summary>
    /// Number texture for the riding level, picked by ModifyLevelTex; while null, DrawRidingAttr
    /// falls back to bigWhiteNumberTexture[1].
    /// </summary>
    Texture2D   levelTex;
    
    /// <summary>
    /// Training cost entries from the mount manager; they stay null until InitMountInfo runs, and
    /// while null the matching buttons are drawn gray and inert.
    /// </summary>
    Riding.Train normalTrain, strengTrain;
    /// <summary>
    /// Repetition counts for each training type; they start at 1 and are replaced through
    /// SetInputNum after the number pad is used.
    /// </summary>
    int iNormalTrainTime = 1,iStrengTrainTime = 1;
    /// <summary>
    /// needToClose makes ShowWindow raise EClose without a click; isShowDes shows the description
    /// panel and makes GUIEvent ignore every event while it is true.
    /// </summary>
    bool needToClose = false, isShowDes=false;
    /// <summary>
    /// Set by SelecteMount; when true, Init keeps the preselected guid and InitMountInfo shows the
    /// new-mount prompt.
    /// </summary>
    bool hadToGuild = false;
    /// <summary>
    /// Passed unchanged to RidingAction for train and speed requests; only SetHadShowTrainNeed
    /// changes it.
    /// </summary>
    bool hadShowTrainNeed = false;

    /// <summary>
    /// The single shared instance; the private constructor leaves Instance as the only way to
    /// create one.
    /// </summary>
    static MountGUI mountGUI;
    private MountGUI( ){}
    
    /// <summary>
    /// Creates the instance lazily; after Free sets the field to null, the next call returns a
    /// fresh object.
    /// </summary>
    public static MountGUI Instance( )
    {
        if( mountGUI == null )
            mountGUI =new MountGUI();
        return mountGUI;
    }
    
    /// <summary>
    /// Must be called before Init to take effect, because Init overwrites iSelectedMount and
    /// iSelectedGuid when hadToGuild is false; returns the static instance so calls can be chained.
    /// </summary>
    public MountGUI  SelecteMount(int guid, bool guild)
    {
        iSelectedGuid = guid;
        hadToGuild = guild;
        return mountGUI;
    }
    
    /// <summary>
    /// Order matters here: guiData is built from guiRes before the model view's rectangle is offset
    /// by it, and modelView must exist before InitMountInfo, which calls SetModel on it.
    /// </summary>
    public void Init()
    {
        guiRes  = new GUIResource("MountGUI", true, -1, -1);
        desRes  = new GUIResource("MountDesGUI", true, -1, -1); 
        
        guiData = new GuiData();
        guiData.isShow = false;
        guiData.id = GUIDef.GUI_MountGUI;
        guiData.x = (int)guiRes.ox;
        guiData.y = (int)guiRes.oy; 
        guiData.width = guiRes.width;
        guiData.height = guiRes.height;
        guiData.isSingleUI = true;
        
        // The first seven star slots come from rects 134 to 140 and the last three from rects 5, 6
        // and 11; the array order decides which slot fills first as the star count rises.
        starRect = new Rect[10];
        starRect[0] = guiRes.rects[134];
        starRect[1] = guiRes.rects[135];
        starRect[2] = guiRes.rects[136];
        starRect[3] = guiRes.rects[137];
        starRect[4] = guiRes.rects[138];
        starRect[5] = guiRes.rects[139];
        starRect[6] = guiRes.rects[140];
        
        starRect[7] = guiRes.rects[5];
        starRect[8] = guiRes.rects[6];
        starRect[9] = guiRes.rects[11];
        
        
        // The same four rectangles also get the slot frame image drawn under them in DrawAllMount.
        mountRect = new Rect[4];
        mountRect[0] = guiRes.rects[30];
        mountRect[1] = guiRes.rects[31];
        mountRect[2] = guiRes.rects[32];
        mountRect[3] = guiRes.rects[33];
        
        prayBtnStyle = new GUIStyle();
        prayBtnStyle.font           = CommonFont.commonFont;
        prayBtnStyle.fontSize       = CommonFont.normalSize;
        prayBtnStyle.clipping       = TextClipping.Overflow;
        prayBtnStyle.wordWrap       = true;
        // Unity colors take 0 to 1 channels, so byte values are divided by 255; for example
        // 209/255f is about 0.82.
        prayBtnStyle.normal.textColor = new Color( 209/255f, 163/255f, 86/255f);
        prayBtnStyle.active.textColor = new Color( 255/255f, 254/255f, 190/255f);
		prayBtnStyle.normal.background = (Texture2D)Resources.Load("UI3/sys1_qirang_01btn_up",typeof(Texture2D));
		prayBtnStyle.active.background = (Texture2D)Resources.Load("UI3/sys1_qirang_01btn_down",typeof(Texture2D));
        prayBtnStyle.alignment      = TextAnchor.MiddleCenter;
        
        // Rect is a struct, so r is a copy and rects[48] is not changed; the layout rectangle is
        // relative to the window, so the window origin is added, e.g. rect x 100 with window x 200
        // gives 300.
        Rect r = guiRes.rects[48];
        r.x += guiData.x;
        r.y += guiData.y;
        modelView = new ModelView(r, null, 2f, ViewMode.ViewPortMode,0.7f);
        // Without a preselected mount, the first list entry is selected and the guid is set to -1
        // before InitMountInfo asks the manager which index to use.
        if(!hadToGuild)
        {
            iSelectedMount = 0;
            iSelectedGuid = -1;
        }

        // When the manager already holds mount data, icons and models are loaded and state is
        // filled at once; otherwise the experience bar is emptied and the manager is asked to
        // fetch it, leaving selectMount and the trainings unset so the draw code shows
        // placeholders.
        if(MountManager.hadGetInfo)
        {
            PlayerManager.mountManager.LoadIcons();
            PlayerManager.mountManager.LoadModels();
            InitMountInfo();
        }
        else
        {
            expeRect = guiRes.rects[144];
            expeRect.width = 0;
            PlayerManager.mountManager.HandleInitMountInfo(true);
        }
        // Loads the selection frame used over the chosen slot; Free releases it by passing false.
        CommonTexture2.LoadSelectFrameSquare(true);
    }
    

    /// <summary>
    /// Releases everything Init loaded and clears the static instance, so this object should not be
    /// drawn again; the mount time is recorded with the manager as the window goes away.
    /// </summary>
    public void Free()
    {
        modelView.Free();
        guiRes.Free();
        PlayerManager.mountManager.FreeIcons();
        PlayerManager.mountManager.FreeModels();
        mountGUI = null;
        Resources.UnloadAsset(prayBtnStyle.normal.background);
        Resources.UnloadAsset(prayBtnStyle.active.background);
        prayBtnStyle=null;
        CommonTexture2.LoadSelectFrameSquare(false);
        Graphics.FreeFlyIconAndString(); 
        PlayerManager.mountManager.RecordMountSurTime();
    }
    
    public void Open()
    {
        guiData.isShow = true;
    }
    
    /// <summary>
    /// Hides and frees in one step, so a later Instance call builds a new window that needs Init.
    /// </summary>
    public void Close()
    {
        guiData.isShow = false;
        Free();
    }
    
    /// <summary>
    /// guiData is null until Init, so Draw does nothing before then; GUIStyle.none gives the window
    /// no frame of its own, and every visible element comes from ShowWindow.
    /// </summary>
    public void Draw()
    {
        if(guiData != null && guiData.isShow == true)
        {
            GUI.Window(guiData.id, new Rect(guiData.x, guiData.y, guiData.width, guiData.height), ShowWindow, string.Empty, GUIStyle.none);            
        }
    }
        
    void ShowWindow(int iWindowID)
    {
        // Controls drawn from here on are inert while another window holds focus.
        GUI.enabled = (guiData.isFocus);
        
        GUI.DrawTexture(guiRes.rects[15], guiRes.images[15]);
        GUI.DrawTexture(guiRes.rects[24], guiRes.images[15]);
        GUI.DrawTexture(guiRes.rects[129], guiRes.images[129]);
        GUI.DrawTexture(guiRes.rects[38], guiRes.images[38]);
        GUI.DrawTexture(guiRes.rects[34], guiRes.images[38]);
        GUI.DrawTexture(guiRes.rects[35],guiRes.images[38]);
        GUI.Label(guiRes.rects[130], "坐骑属性加成", CommonText.str18middleStyles[(int)EColor.ORANGE]);
        GUI.DrawTexture(guiRes.rects[131],guiRes.images[131]);
        GUI.DrawTexture(guiRes.rects[132],guiRes.images[131]);
        GUI.DrawTexture(guiRes.rects[133],guiRes.images[38]);        
        GUI.DrawTexture(guiRes.rects[14],guiRes.images[38]);
        
        GUI.DrawTexture(guiRes.rects[3], guiRes.images[3]);
        GUI.DrawTexture(guiRes.rects[4], guiRes.images[4]);
        GUI.DrawTexture(guiRes.rects[8], guiRes.images[8]);
        GUI.DrawTexture(guiRes.rects[39],guiRes.images[39]);
        GUI.DrawTexture(guiRes.rects[40],guiRes.images[40]);
        GUI.DrawTexture(guiRes.rects[41],guiRes.images[38]);
        GUI.DrawTexture(guiRes.rects[45],guiRes.images[45]);
        GUI.DrawTexture(guiRes.rects[46],guiRes.images[46]);
        
        GUI.DrawTexture(guiRes.rects[16],guiRes.images[3]);
        GUI.DrawTexture(guiRes.rects[17],guiRes.images[4]);
        GUI.DrawTexture(guiRes.rects[18],guiRes.images[8]);
        GUI.DrawTexture(guiRes.rects[19],guiRes.images[39]);
        GUI.DrawTexture(guiRes.rects[20],guiRes.images[40]);
        GUI.DrawTexture(guiRes.rects[21],guiRes.images[38]);
        GUI.DrawTexture(guiRes.rects[22],guiRes.images[45]);
        GUI.DrawTexture(guiRes.rects[23],guiRes.images[46]);


        GUI.DrawTexture(guiRes.rects[2],guiRes.images[2]);
        GUI.Label(guiRes.rects[100], "骑术",CommonText.str18middleStyles[(int)EColor.WHITE]);
        GUI.DrawTexture(guiRes.rects[54],guiRes.images[1]);
        
        
        GUI.DrawTexture(guiRes.rects[1],guiRes.images[1]);
        GUI.DrawTexture(guiRes.rects[12],guiRes.images[12]);
        // Currency totals are read from the player on every repaint, so they follow changes
        // without any callback.
        GUI.Label(guiRes.rects[7], "" + PlayerManager.player.iYinPiao, CommonText.str18rightStyles[(int)EColor.ORANGE]);
        GUI.DrawTexture(guiRes.rects[9],guiRes.images[1]);
        GUI.DrawTexture(guiRes.rects[10],guiRes.images[10]);
        GUI.Label(guiRes.rects[13], "" + PlayerManager.player.iIngot, CommonText.str18rightStyles[(int)EColor.ORANGE]);

        // The riding entry may be null, in which case the attribute and coefficient areas show
        // zeros and gray buttons.
        DrawRidingAttr(PlayerManager.mountManager.Riding);
        
        GUI.DrawTexture(guiRes.rects[42],guiRes.images[2]);
        GUI.Label(guiRes.rects[47], "坐骑", CommonText.str18middleStyles[(int)EColor.WHITE]);
        DrawAllMount(PlayerManager.mountManager.AllMount);

        // Drawn after DrawAllMount, so a slot clicked in this frame has already swapped the model
        // through SetCurrMount.
        modelView.Show();

        // The panel is drawn after the main controls so it sits on top; it stays open until its
        // own close button clears the flag.
        if (GUI.Button(guiRes.rects[163], "说明", prayBtnStyle))
        {
            isShowDes = true;
        }
        if (isShowDes)
        {
            DrawDes();
        }
        // The illustrated event sets needToClose, so this window closes itself on the following
        // frame through the check below.
        if (GUI.Button(guiRes.rects[161], "图鉴", prayBtnStyle))
        {
            GUIEvent( (int)EGUIEvent.EIllustrated);
        }
        Graphics.DrawFlyString(); 
        Control.fightGUI.DrawPlayerZhanLiChange(); 
        // When needToClose is set, the short-circuit skips drawing the close button and fires
        // EClose each frame; if GUIEvent ignores it, the flag stays set and the close is retried
        // next frame.
        if (needToClose || GUI.Button(guiRes.rects[29], string.Empty, CommonStyle.closeButtonStyle2))
        {
            GUIEvent( (int)EGUIEvent.EClose );
        }
    }

    /// <summary>
    /// Draws the description panel from desRes: fixed rule text, a table of riding rank against
    /// base power, and a close button that clears isShowDes; while it is open, GUIEvent ignores
    /// events from the buttons underneath.
    /// </summary>
    void DrawDes()
    {
        GUI.DrawTexture(desRes.rects[17], desRes.images[17]);
        GUI.DrawTexture(desRes.rects[42], desRes.images[42]);
        GUI.Label(desRes.rects[43], "说明", CommonText.str18middleStyles[(int)EColor.WHITE]);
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
            isShowDes = false;
        }
        GUI.Label(desRes.rects[4], "1）骑术是角色的一项技能,更换坐骑不影响骑术等级;", CommonText.str18leftStyles[14]);
        GUI.Label(desRes.rects[12], "2）在没有出征坐骑的情况下,角色的骑术也能提高战斗力;", CommonText.str18leftStyles[14]);
        GUI.Label(desRes.rects[5], "3）骑术每升10星会提高一个阶等,提升阶等会改变坐骑的形象;", CommonText.str18leftStyles[14]);
        GUI.Label(desRes.rects[1], "4）橙色品坐骑需要骑术达到4阶才可进行幻化改变形象;", CommonText.str18leftStyles[14]);
        GUI.Label(desRes.rects[2], "5）收集坐骑可加成骑术战斗属性,不同坐骑加成系数可叠加,相同坐骑加成系数不能叠加;", CommonText.str18leftStyles[14]);
        GUI.Label(desRes.rects[3], "6）坐骑在进行战斗训练时，属性加成百分比只会提高或保持不变，不会下降；", CommonText.str18leftStyles[14]);
        GUI.Label(desRes.rects[6], "7）所有坐骑速度相同,坐骑可提速上限由品质最高坐骑决定", CommonText.str18leftStyles[14]);
        // Two-column table of rank 1 to 7 against base power, written as fixed literals rather
        // than read from data.
        GUI.Label(desRes.rects[8], "坐骑阶数", CommonText.str14middleStyles[(int)EColor.WHITE]);
        GUI.Label(desRes.rects[10], "基础战力", CommonText.str14middleStyles[(int)EColor.WHITE]);
        GUI.Label(desRes.rects[11], "1", CommonText.str14middleStyles[(int)EColor.ORANGE]);
        GUI.Label(desRes.rects[13], "8370", CommonText.str14middleStyles[(int)EColor.ORANGE]);
        GUI.Label(desRes.rects[14], "2", CommonText.str14middleStyles[(int)EColor.ORANGE]);
        GUI.Label(desRes.rects[15], "19530", CommonText.str14middleStyles[(int)EColor.ORANGE]);
        GUI.Label(desRes.rects[16], "3", CommonText.str14middleStyles[(int)EColor.ORANGE]);
        GUI.Label(desRes.rects[18], "33480", CommonText.str14middleStyles[(int)EColor.ORANGE]);
        GUI.Label(desRes.rects[19], "4", CommonText.str14middleStyles[(int)EColor.ORANGE]);
        GUI.Label(desRes.rects[20], "50220", CommonText.str14middleStyles[(int)EColor.ORANGE]);
        GUI.Label(desRes.rects[21], "5", CommonText.str14middleStyles[(int)EColor.ORANGE]);
        GUI.Label(desRes.rects[22], "69750", CommonText.str14middleStyles[(int)EColor.ORANGE]);
        GUI.Label(desRes.rects[23], "6", CommonText.str14middleStyles[(int)EColor.ORANGE]);
        GUI.Label(desRes.rects[24], "92070", CommonText.str14middleStyles[(int)EColor.ORANGE]);
        GUI.Label(desRes.rects[25], "7", CommonText.str14middleStyles[(int)EColor.ORANGE]);
        GUI.Label(desRes.rects[26], "151465", CommonText.str14middleStyles[(int)EColor.ORANGE]);
    }
    
    /// <summary>
    /// Draws the level number, attribute rows, star row and experience bar from riding, then the
    /// two training controls, and finally hands off to DrawRidingCoefficient with the same riding
    /// value.
    /// </summary>
    void DrawRidingAttr( Riding riding)
    {
        if (levelTex != null)
        {
            GUI.DrawTexture(guiRes.rects[51], levelTex);
        }
        else
        {
            GUI.DrawTexture(guiRes.rects[51], Resource.bigWhiteNumberTexture[1]);
        }
        
        GUI.DrawTexture(guiRes.rects[50], guiRes.images[50]);
        GUI.DrawTexture(guiRes.rects[109], guiRes.images[109]);

        // Nine of the star slot rectangles get images[109] as an empty background; the filled star
        // image is painted over them further down.
        GUI.DrawTexture(guiRes.rects[135],guiRes.images[109]);
        GUI.DrawTexture(guiRes.rects[136],guiRes.images[109]);
        GUI.DrawTexture(guiRes.rects[137],guiRes.images[109]);
        GUI.DrawTexture(guiRes.rects[138],guiRes.images[109]);
        GUI.DrawTexture(guiRes.rects[139],guiRes.images[109]);
        GUI.DrawTexture(guiRes.rects[140],guiRes.images[109]);        
        GUI.DrawTexture(guiRes.rects[5],guiRes.images[109]);
        GUI.DrawTexture(guiRes.rects[6],guiRes.images[109]);
        GUI.DrawTexture(guiRes.rects[11],guiRes.images[109]);
        



        GUI.Label(guiRes.rects[27], "攻       击", CommonText.str18leftStyles[(int)EColor.ORANGE]);
        GUI.DrawTexture(guiRes.rects[28],guiRes.images[1]);
        GUI.Label(guiRes.rects[37], "防       御", CommonText.str18leftStyles[(int)EColor.ORANGE]);
        GUI.DrawTexture(guiRes.rects[58],guiRes.images[1]);
        GUI.Label(guiRes.rects[60], "命       中", CommonText.str18leftStyles[(int)EColor.ORANGE]);
        GUI.DrawTexture(guiRes.rects[61],guiRes.images[1]);
        GUI.Label(guiRes.rects[63], "闪       避", CommonText.str18leftStyles[(int)EColor.ORANGE]);
        GUI.DrawTexture(guiRes.rects[64],guiRes.images[1]);
        GUI.Label(guiRes.rects[66], "暴       击", CommonText.str18leftStyles[(int)EColor.ORANGE]);
        GUI.DrawTexture(guiRes.rects[67],guiRes.images[1]);
        GUI.Label(guiRes.rects[69], "破       防", CommonText.str18leftStyles[(int)EColor.ORANGE]);
        GUI.DrawTexture(guiRes.rects[71],guiRes.images[1]);
        GUI.Label(guiRes.rects[73], "生命恢复", CommonText.str18leftStyles[(int)EColor.ORANGE]);
        GUI.DrawTexture(guiRes.rects[78],guiRes.images[1]);
        GUI.Label(guiRes.rects[82], "魔法恢复", CommonText.str18leftStyles[(int)EColor.ORANGE]);
        GUI.DrawTexture(guiRes.rects[83],guiRes.images[1]);
        GUI.Label(guiRes.rects[85], "当前速度", CommonText.str18leftStyles[(int)EColor.ORANGE]);
        GUI.DrawTexture(guiRes.rects[86],guiRes.images[1]);
        GUI.Label(guiRes.rects[88], "战       力", CommonText.str18leftStyles[(int)EColor.ORANGE]);
        GUI.DrawTexture(guiRes.rects[89],guiRes.images[1]);
        GUI.Label(guiRes.rects[91], "生       命", CommonText.str18leftStyles[(int)EColor.ORANGE]);
        GUI.DrawTexture(guiRes.rects[92],guiRes.images[1]);
        GUI.Label(guiRes.rects[94], "法       力", CommonText.str18leftStyles[(int)EColor.ORANGE]);
        GUI.DrawTexture(guiRes.rects[95],guiRes.images[1]);
        GUI.Label(guiRes.rects[142], "经       验：", CommonText.str18leftStyles[(int)EColor.ORANGE]);
        GUI.DrawTexture(guiRes.rects[143],guiRes.images[143]);
        // The width comes from ModifyExp; at zero the bar texture is drawn but covers nothing.
        GUI.DrawTexture(expeRect,guiRes.images[144]);
        GUI.DrawTexture(guiRes.rects[146], guiRes.images[1]);
        GUI.DrawTexture(guiRes.rects[149], guiRes.images[1]);
        GUI.DrawTexture(guiRes.rects[153], guiRes.images[12]);
        
        GUI.DrawTexture(guiRes.rects[77], guiRes.images[147]);
        GUI.DrawTexture(guiRes.rects[147], guiRes.images[147]);

        GUI.DrawTexture(guiRes.rects[52], guiRes.images[129]);
        GUI.DrawTexture(guiRes.rects[154],guiRes.images[129]);
        
        
        // No riding data: every value shows 0 and the speed shows a fixed 5/5.
        if (riding == null)
        {
            GUI.Label(guiRes.rects[36], "0", CommonText.str18rightStyles[(int)EColor.ORANGE]);
            GUI.Label(guiRes.rects[59], "0", CommonText.str18rightStyles[(int)EColor.ORANGE]);
            GUI.Label(guiRes.rects[62], "0", CommonText.str18rightStyles[(int)EColor.ORANGE]);
            GUI.Label(guiRes.rects[65], "0", CommonText.str18rightStyles[(int)EColor.ORANGE]);
            GUI.Label(guiRes.rects[68], "0", CommonText.str18rightStyles[(int)EColor.ORANGE]);
            GUI.Label(guiRes.rects[72], "0", CommonText.str18rightStyles[(int)EColor.ORANGE]);
            GUI.Label(guiRes.rects[79], "0", CommonText.str18rightStyles[(int)EColor.ORANGE]);
            GUI.Label(guiRes.rects[84], "0", CommonText.str18rightStyles[(int)EColor.ORANGE]);
            GUI.Label(guiRes.rects[90], "0", CommonText.str18rightStyles[(int)EColor.ORANGE]);
            GUI.Label(guiRes.rects[93], "0", CommonText.str18rightStyles[(int)EColor.ORANGE]);
            GUI.Label(guiRes.rects[96], "0", CommonText.str18rightStyles[(int)EColor.ORANGE]);

            GUI.Label(guiRes.rects[145], "0", CommonText.str18middleStyles[(int)EColor.ORANGE]);
            GUI.Label(guiRes.rects[87], "5/5", CommonText.str18rightStyles[(int)EColor.ORANGE]);
        }
        else
        {
            GUI.Label(guiRes.rects[36], "" + riding.iFinalAttack, CommonText.str18rightStyles[(int)EColor.ORANGE]);
            GUI.Label(guiRes.rects[59], "" + riding.iFinalDefense, CommonText.str18rightStyles[(int)EColor.ORANGE]);
            GUI.Label(guiRes.rects[62], "" + riding.iFinalHit, CommonText.str18rightStyles[(int)EColor.ORANGE]);
            GUI.Label(guiRes.rects[65], "" + riding.iFinalDodge, CommonText.str18rightStyles[(int)EColor.ORANGE]);
            GUI.Label(guiRes.rects[68], "" + riding.iFinalCrit, CommonText.str18rightStyles[(int)EColor.ORANGE]);
            GUI.Label(guiRes.rects[72], "" + riding.iFinalPoFang, CommonText.str18rightStyles[(int)EColor.ORANGE]);
            GUI.Label(guiRes.rects[79], "" + riding.iFinalRecoveryHP, CommonText.str18rightStyles[(int)EColor.ORANGE]);
            GUI.Label(guiRes.rects[84], "" + riding.iFinalRecoveryMP, CommonText.str18rightStyles[(int)EColor.ORANGE]);
            GUI.Label(guiRes.rects[90], "" + riding.iFighting, CommonText.str18rightStyles[(int)EColor.ORANGE]);
            GUI.Label(guiRes.rects[93], "" + riding.iFinalHP, CommonText.str18rightStyles[(int)EColor.ORANGE]);
            GUI.Label(guiRes.rects[96], "" + riding.iFinalMP, CommonText.str18rightStyles[(int)EColor.ORANGE]);
            GUI.Label(guiRes.rects[87], riding.fCurrSpeed + "/" + riding.fMaxSpeed , CommonText.str18rightStyles[(int)EColor.ORANGE]);
            // Fills stars in slot order and stops at riding.Star, capped by the ten slots; e.g.
            // Star 3 fills slots 0, 1 and 2, and any Star of 10 or more fills all ten.
            for(int i =0; i < 10 ;i++)
            {
                if(i >= riding.Star)
                    break;
                GUI.DrawTexture(starRect[i], guiRes.images[134]); 
            }
            
            // riding.Expe is already a string, so it is shown as given.
            GUI.Label(guiRes.rects[145], riding.Expe, CommonText.str18middleStyles[(int)EColor.ORANGE]);
        }
        // The chosen repetition count is shown even before training data exists.
        GUI.Label(guiRes.rects[150],string.Format("x{0}次",iNormalTrainTime),CommonText.str18rightStyles[(int)EColor.ORANGE]);
        if (normalTrain != null)
        {
            GUI.Label(guiRes.rects[148],"" + normalTrain.iNeedCount, CommonText.str18rightStyles[(int)EColor.ORANGE]);
            GUI.Label(guiRes.rects[141],"" +normalTrain.iHadCount, CommonText.str18rightStyles[(int)EColor.ORANGE]);
            // With enough materials the green train button appears, otherwise a second label; both
            // send ENormal, and GUIEvent shows a hint instead of training when the count is short.
            if(normalTrain.iNeedCount <= normalTrain.iHadCount)
            {
                if (GUI.Button(guiRes.rects[155], "普通训练", CommonStyle.buttonGreenStyle2))
                {
                    GUIEvent((int)EGUIEvent.ENormal);
                }
            }
            else
            {
                if (GUI.Button(guiRes.rects[155], "获取马鞍", CommonStyle.buttonStyle2))
                {
                    GUIEvent((int)EGUIEvent.ENormal);
                }                
            }
            // The plus button opens a number pad whose maximum is set in GUIEvent under
            // ENormalNum.
            if(GUI.Button(guiRes.rects[152],string.Empty , CommonStyle.addButtonStyle2))
            {
                GUIEvent((int)EGUIEvent.ENormalNum);
            }
        }
        else
        {
            GUI.Label(guiRes.rects[141],"0", CommonText.str18rightStyles[(int)EColor.ORANGE]);
            GUI.Label(guiRes.rects[148], "0", CommonText.str18rightStyles[(int)EColor.ORANGE]);
            // Gray placeholder buttons; their return values are ignored, so clicks do nothing.
            GUI.Button(guiRes.rects[155], "普通训练", CommonStyle.buttonGrayStyle2);
            GUI.Button(guiRes.rects[152],string.Empty, CommonStyle.addButtonGrayStyle2);
        }
        GUI.Label(guiRes.rects[159],string.Format("x{0}次",iStrengTrainTime),CommonText.str18rightStyles[(int)EColor.ORANGE]);
        // The strengthened cost is shown from iYinPiao; no affordability check is made before
        // sending EStreng.
        if (strengTrain != null)
        {
            GUI.Label(guiRes.rects[151],"" + strengTrain.iYinPiao, CommonText.str18rightStyles[(int)EColor.ORANGE]);
            if(GUI.Button(guiRes.rects[157], "加强训练", CommonStyle.buttonStyle2))
            {
                GUIEvent((int)EGUIEvent.EStreng);
            }
            if(GUI.Button(guiRes.rects[160],string.Empty, CommonStyle.addButtonStyle2))
            {
                GUIEvent((int)EGUIEvent.EStrengNum);
            }
        }
        else
        {
            GUI.Label(guiRes.rects[151],"0", CommonText.str18rightStyles[(int)EColor.ORANGE]);
            GUI.Button(guiRes.rects[157], "加强训练", CommonStyle.buttonGrayStyle2);
            GUI.Button(guiRes.rects[160], string.Empty, CommonStyle.addButtonGrayStyle2);
        }

        DrawRidingCoefficient(riding);
    }
    
    /// <summary>
    /// Draws the ten coefficient rows; with riding data each value uses a style picked by the color
    /// index the riding supplies, and the train and speed buttons follow its canTrain flag and
    /// speed values.
    /// </summary>
    void DrawRidingCoefficient(Riding riding)
    {
        GUI.Label(guiRes.rects[97], "攻       击", CommonText.str18leftStyles[(int)EColor.ORANGE]);
        GUI.DrawTexture(guiRes.rects[98],guiRes.images[1]);
        GUI.Label(guiRes.rects[101], "防       御", CommonText.str18leftStyles[(int)EColor.ORANGE]);
        GUI.DrawTexture(guiRes.rects[102],guiRes.images[1]);
        GUI.Label(guiRes.rects[104], "命       中", CommonText.str18leftStyles[(int)EColor.ORANGE]);
        GUI.DrawTexture(guiRes.rects[105],guiRes.images[1]);
        GUI.Label(guiRes.rects[107], "闪       避", CommonText.str18leftStyles[(int)EColor.ORANGE]);
        GUI.DrawTexture(guiRes.rects[108],guiRes.images[1]);
        GUI.Label(guiRes.rects[111], "暴       击", CommonText.str18leftStyles[(int)EColor.ORANGE]);
        GUI.DrawTexture(guiRes.rects[112],guiRes.images[1]);
        GUI.Label(guiRes.rects[114], "破       防", CommonText.str18leftStyles[(int)EColor.ORANGE]);
        GUI.DrawTexture(guiRes.rects[115],guiRes.images[1]);
        GUI.Label(guiRes.rects[117], "生命恢复", CommonText.str18leftStyles[(int)EColor.ORANGE]);
        GUI.DrawTexture(guiRes.rects[118],guiRes.images[1]);
        GUI.Label(guiRes.rects[120], "魔法恢复", CommonText.str18leftStyles[(int)EColor.ORANGE]);
        GUI.DrawTexture(guiRes.rects[121],guiRes.images[1]);
        GUI.Label(guiRes.rects[123], "生       命", CommonText.str18leftStyles[(int)EColor.ORANGE]);
        GUI.DrawTexture(guiRes.rects[124],guiRes.images[1]);
        GUI.Label(guiRes.rects[126], "法       力", CommonText.str18leftStyles[(int)EColor.ORANGE]);
        GUI.DrawTexture(guiRes.rects[127],guiRes.images[1]);
        
        if (riding == null)
        {
            GUI.Label(guiRes.rects[99], "0%/0%", CommonText.str18middleStyles[(int)EColor.ORANGE]);
            GUI.Label(guiRes.rects[103], "0%/0%", CommonText.str18middleStyles[(int)EColor.ORANGE]);
            GUI.Label(guiRes.rects[106], "0%/0%", CommonText.str18middleStyles[(int)EColor.ORANGE]);
            GUI.Label(guiRes.rects[110], "0%/0%", CommonText.str18middleStyles[(int)EColor.ORANGE]);
            GUI.Label(guiRes.rects[113], "0%/0%", CommonText.str18middleStyles[(int)EColor.ORANGE]);
            GUI.Label(guiRes.rects[116], "0%/0%", CommonText.str18middleStyles[(int)EColor.ORANGE]);
            GUI.Label(guiRes.rects[119], "0%/0%", CommonText.str18middleStyles[(int)EColor.ORANGE]);
            GUI.Label(guiRes.rects[122], "0%/0%", CommonText.str18middleStyles[(int)EColor.ORANGE]);
            GUI.Label(guiRes.rects[125], "0%/0%", CommonText.str18middleStyles[(int)EColor.ORANGE]);
            GUI.Label(guiRes.rects[128], "0%/0%", CommonText.str18middleStyles[(int)EColor.ORANGE]);
            
            // No riding data: both action buttons are gray, with labels that differ from the live
            // ones drawn in the else branch.
            GUI.Button(guiRes.rects[75], "坐骑提速", CommonStyle.buttonGrayStyle2);
            GUI.Button(guiRes.rects[43], "坐骑训练", CommonStyle.buttonGrayStyle2);
        }
        else
        {
            GUI.Label(guiRes.rects[99], riding.strAttackCoefficient, CommonText.str18middleStyles[riding.iAttackColor]);
            GUI.Label(guiRes.rects[103], riding.strDefenseCoefficient, CommonText.str18middleStyles[riding.iDefenseColor]);
            GUI.Label(guiRes.rects[106], riding.strHitCoefficient, CommonText.str18middleStyles[riding.iHitColor]);
            GUI.Label(guiRes.rects[110], riding.strDodgeCoefficient, CommonText.str18middleStyles[riding.iDodgeColor]);
            GUI.Label(guiRes.rects[113], riding.strCritCoefficient, CommonText.str18middleStyles[riding.iCritColor]);
            GUI.Label(guiRes.rects[116], riding.strPoFangCoefficient, CommonText.str18middleStyles[riding.iPoFangColor]);
            GUI.Label(guiRes.rects[119], riding.strHPRecoveryCoefficient, CommonText.str18middleStyles[riding.iHPRecoveryColor]);
            GUI.Label(guiRes.rects[122], riding.strMPRecoveryCoefficient, CommonText.str18middleStyles[riding.iMPRecoveryColor]);
            GUI.Label(guiRes.rects[125], riding.strHPCoefficient, CommonText.str18middleStyles[riding.iHPColor]);
            GUI.Label(guiRes.rects[128], riding.strMPCoefficient, CommonText.str18middleStyles[riding.iMPColor]);

            // Battle training is offered only when the riding reports canTrain.
            if (riding.canTrain)
            {
                if (GUI.Button(guiRes.rects[43], "战斗训练", CommonStyle.buttonStyle2))
                {
                    GUIEvent((int)EGUIEvent.EBattleTrain);
                }
            }
            else
            {
                GUI.Button(guiRes.rects[43], "战斗训练", CommonStyle.buttonGrayStyle2);
            }

            // At or above the maximum speed the button is gray and inert; e.g. 5/5 disables it,
            // 3/5 enables EIncreaseSpeed.
            if (riding.fCurrSpeed >= riding.fMaxSpeed)
            {
                GUI.Button(guiRes.rects[75], "提升速度", CommonStyle.buttonGrayStyle2);
            }
            else
            {
                if (GUI.Button(guiRes.rects[75], "提升速度", CommonStyle.buttonStyle2))
                {
                    GUIEvent((int)EGUIEvent.EIncreaseSpeed);
                }
            }
        }
    }
    
    /// <summary>
    /// Draws the slot frames, the visible page of up to four mounts, the paging arrows, and then
    /// the selected mount's values and action buttons.
    /// </summary>
    void DrawAllMount(List<Mount> mounts)
    {
        GUI.DrawTexture(guiRes.rects[30],guiRes.images[30]);
        GUI.DrawTexture(guiRes.rects[31],guiRes.images[30]);
        GUI.DrawTexture(guiRes.rects[32],guiRes.images[30]);
        GUI.DrawTexture(guiRes.rects[33],guiRes.images[30]);
        
        // Empty or missing list: both arrows are drawn disabled, and GUI.enabled is turned back on
        // for the controls that follow.
        if (mounts == null || mounts.Count < 1)
        {
            GUI.enabled = false;
            GUI.Button(guiRes.rects[80], string.Empty, CommonStyle.leftPageButtonStyle2);
            GUI.Button(guiRes.rects[81], string.Empty, CommonStyle.rightPageButtonStyle2);
            GUI.enabled = true;
        }
        else
        {
            // i walks the whole list while j counts the visible slots 0 to 3; e.g. with
            // iStartMount 2 and 7 mounts, entries 2 to 5 land in slots 0 to 3.
            int j = 0;
            for (int i = 0; i < mounts.Count; i++)
            {
                if (i < iStartMount)
                    continue;
                if( i >= iStartMount + 4)
                    break;
                
                // An invisible button covers the slot and is drawn before the icon, so the icon
                // appears on top while clicks still select the entry.
                if (GUI.Button(mountRect[j], string.Empty, GUIStyle.none))
                {
                    SetCurrMount(i, mounts[i]);
                }
                if (mounts[i].tex != null)
                {
                    GUI.DrawTexture(mountRect[j], mounts[i].tex);
                }
                // The selection frame is drawn last so it overlays the icon of the selected entry.
                if (iSelectedMount == i)
                {
                    GUI.DrawTexture(mountRect[j], CommonTexture2.SelectFrameSquare);
                }
                j++;
            }
            // The left arrow is live only when the page does not start at the first entry; each
            // click moves the window by one entry, not a full page.
            if (iStartMount > 0)
            {
                if (GUI.Button(guiRes.rects[80], string.Empty, CommonStyle.leftPageButtonStyle2))
                {
                    GUIEvent((int)EGUIEvent.ELeftMount);
                }
            }
            else
            {
                GUI.enabled = false;
                GUI.Button(guiRes.rects[80], string.Empty, CommonStyle.leftPageButtonStyle2);
                GUI.enabled = true;
            }
            // Traced with 5 mounts: iStartMount 1 gives 5 > 5 false, so the right arrow stays
            // live; iStartMount 2 gives 6 > 5 and disables it.
            if (iStartMount + 4 > mounts.Count)
            {
                GUI.enabled = false;
                GUI.Button(guiRes.rects[81], string.Empty, CommonStyle.rightPageButtonStyle2);
                GUI.enabled = true;
            }
            else
            {
                if (GUI.Button(guiRes.rects[81], string.Empty, CommonStyle.rightPageButtonStyle2))
                {
                    GUIEvent((int)EGUIEvent.ERightMount);
                }
            }
        }
        
        GUI.Label(guiRes.rects[172], "系数加成", CommonText.str18leftStyles[(int)EColor.ORANGE]);
        GUI.DrawTexture(guiRes.rects[176], guiRes.images[1]);
        GUI.Label(guiRes.rects[174], "最大速度", CommonText.str18leftStyles[(int)EColor.ORANGE]);
        GUI.DrawTexture(guiRes.rects[177], guiRes.images[1]);
        // The coefficient and maximum speed come from the selected mount, not from the riding
        // entry.
        if (selectMount != null)
        {
            GUI.Label(guiRes.rects[173], "" + selectMount.fFightCoefficient,CommonText.str18rightStyles[(int)EColor.ORANGE]);
            GUI.Label(guiRes.rects[175], "" + selectMount.fMaxSpeed,CommonText.str18rightStyles[(int)EColor.ORANGE]);
            bool hadShow = false;
            // An fSurTime of -1 skips the timed branch; a positive value shows the remaining time,
            // and zero or less shows the expired text with a discard button, allows only resting,
            // and offers visual switching without the illusion button.
            if (selectMount.fSurTime != -1)
            {
                if (selectMount.fSurTime > 0)
                {
                    GUI.Label(guiRes.rects[171], string.Format("限时:{0}", Utils.TimeFormateToSMHD((int)selectMount.fSurTime)), CommonText.str14middleStyles[(int)EColor.CYAN]);
                }
                else
                {
                    GUI.Label(guiRes.rects[171], "已经过期无法骑乘", CommonText.str14middleStyles[(int)EColor.CYAN]);
                    if (GUI.Button(guiRes.rects[165], "舍弃", prayBtnStyle))
                    {
                        GUIEvent((int)EGUIEvent.EDiscard);
                    }
                    if (selectMount.isBattle)
                    {
                        if (GUI.Button(guiRes.rects[70], "休息", CommonStyle.buttonGreenStyle2))
                        {
                            GUIEvent((int)EGUIEvent.ERestMount);
                        }
                    }
                    else
                    {
                        GUI.Button(guiRes.rects[70], "出征", CommonStyle.buttonGrayStyle2);
                    }

                    // Visual arrows appear only with two or more visuals; e.g. 3 visuals with
                    // index 0 give a live next arrow and the gray previous image 169.
                    if (selectMount.visualize.Length > 1)
                    {
                        if (selectMount.iSelectedVisualize < selectMount.visualize.Length - 1)
                        {
                            GUI.DrawTexture(guiRes.rects[167], guiRes.images[167]);
                            if (GUI.Button(guiRes.rects[167], string.Empty, CommonStyle.circleEmptyButtonStyle))
                            {
                                // The index is changed before the event is sent;
                                // ModifySelectedMountVisualize then compares it with
                                // iLastSelectedVisualize to decide what to rebuild.
                                selectMount.iSelectedVisualize += 1;
                                GUIEvent((int)EGUIEvent.ESwith);
                            }
                        }
                        else
                        {
                            GUI.DrawTexture(guiRes.rects[170], guiRes.images[170]);
                        }
                        if (selectMount.iSelectedVisualize > 0)
                        {
                            GUI.DrawTexture(guiRes.rects[168], guiRes.images[168]);
                            if (GUI.Button(guiRes.rects[168], string.Empty, CommonStyle.circleEmptyButtonStyle))
                            {
                                selectMount.iSelectedVisualize -= 1;
                                GUIEvent((int)EGUIEvent.ESwith);
                            }
                        }
                        else
                        {
                            GUI.DrawTexture(guiRes.rects[169], guiRes.images[169]);
                        }
                    }
                    // Marks the expired case as handled so the normal controls below are not drawn
                    // a second time.
                    hadShow = true;
                }
            }
            // Normal case for unlimited or still-timed mounts: toggle between deploy and rest,
            // browse visuals, and request an illusion.
            if (!hadShow)
            {
                if (selectMount.isBattle)
                {
                    if (GUI.Button(guiRes.rects[70], "休息", CommonStyle.buttonGreenStyle2))
                    {
                        GUIEvent((int)EGUIEvent.ERestMount);
                    }
                }
                else
                {
                    if (GUI.Button(guiRes.rects[70], "出征", CommonStyle.buttonGreenStyle2))
                    {
                        GUIEvent((int)EGUIEvent.EBattleMount);
                    }
                }

                if (selectMount.visualize.Length > 1)
                {
                    if (selectMount.iSelectedVisualize < selectMount.visualize.Length-1)
                    {
                        GUI.DrawTexture(guiRes.rects[167], guiRes.images[167]);
                        if (GUI.Button(guiRes.rects[167], string.Empty, CommonStyle.circleEmptyButtonStyle))
                        {
                            selectMount.iSelectedVisualize += 1;
                            GUIEvent((int)EGUIEvent.ESwith);
                        }
                    }
                    else
                    {
                        GUI.DrawTexture(guiRes.rects[170], guiRes.images[170]);
                    }
                    if (selectMount.iSelectedVisualize > 0)
                    {
                        GUI.DrawTexture(guiRes.rects[168], guiRes.images[168]);
                        if (GUI.Button(guiRes.rects[168], string.Empty, CommonStyle.circleEmptyButtonStyle))
                        {
                            selectMount.iSelectedVisualize -= 1;
                            GUIEvent((int)EGUIEvent.ESwith);
                        }
                    }
                    else
                    {
                        GUI.DrawTexture(guiRes.rects[169], guiRes.images[169]);
                    }

                    // The illusion button is live only while the previewed visual differs from the
                    // one currently applied to the mount.
                    if (selectMount.iSelectedVisualize != selectMount.iCurrVisualize)
                    {
                        if (GUI.Button(guiRes.rects[165], "幻化", prayBtnStyle))
                        {
                            GUIEvent((int)EGUIEvent.EIllusion);
                        }
                    }
                    else
                    {
                        GUI.enabled = false;
                        GUI.Button(guiRes.rects[165], "幻化", prayBtnStyle);
                        GUI.enabled = true;
                    }
                }
                else
                {
                    // A single visual means there is nothing to switch to, so the illusion button
                    // is drawn disabled.
                    GUI.enabled = false;
                    GUI.Button(guiRes.rects[165], "幻化", prayBtnStyle);
                    GUI.enabled = true;
                }
            }
        }
        else
        {
            // With nothing selected, fixed placeholders are shown and the deploy and illusion
            // buttons are inert.
            GUI.Label(guiRes.rects[173], "0", CommonText.str18rightStyles[(int)EColor.ORANGE]);
            GUI.Label(guiRes.rects[175], "5", CommonText.str18rightStyles[(int)EColor.ORANGE]);
            GUI.Button(guiRes.rects[70], "出征", CommonStyle.buttonGrayStyle2);
            GUI.enabled = false;
            GUI.Button(guiRes.rects[165], "幻化", prayBtnStyle);
            GUI.enabled = true;
        }
        
    }

    /// <summary>
    /// Runs only when a different index is clicked, so clicking the selected slot again does not
    /// reload the model; it keeps the list index, guid and mount reference in step.
    /// </summary>
    void SetCurrMount(int index, Mount mount)
    {
        if (iSelectedMount != index)
        {
            iSelectedMount = index;
            iSelectedGuid = mount.iRealId;
            selectMount = mount;
            modelView.SetModel(selectMount.modelShow);
        }
    }

    /// <summary>
    /// Receives a model that finished loading for a list index and shows it only if that index is
    /// still selected; e.g. a model for index 2 arriving while index 0 is selected is ignored.
    /// </summary>
    public void SetModel(int index,GameObject model)
    {
        if (index == iSelectedMount)
        {
            modelView.SetModel(model);
        }
    }
    
    /// <summary>
    /// Rebuilds the bar from the full width every time, so repeated calls do not compound; e.g.
    /// full width 200 with 30 of 120 experience gives 50, a target of 0 gives an empty bar, and 150
    /// of 100 gives 300, which the clamp cuts to 200.
    /// </summary>
    public void ModifyExp(Riding rinding )
    {
        expeRect = guiRes.rects[144];
        if (rinding.iUpdateExpe == 0)
        {
            expeRect.width = 0;
        }
        else
        {
            expeRect.width *= (float)rinding.iCurExpe / (float)rinding.iUpdateExpe;
        }
        expeRect.width = Mathf.Clamp(expeRect.width,0,guiRes.rects[144].width);
    }
    
    /// <summary>
    /// Stores the count chosen on the number pad for either the normal or the strengthened
    /// training.
    /// </summary>
    public void SetInputNum(bool normal,int num)
    {
        if(normal)
        {
            iNormalTrainTime = num;
        }
        else
        {
            iStrengTrainTime = num;
        }
    }

    /// <summary>
    /// Resolves the selection from the guid, syncs the guid back from the mount found, loads its
    /// model, then refreshes the training entries, level texture, experience bar and remaining
    /// mount times; reset forces the guid to 0 before the lookup.
    /// </summary>
    public void InitMountInfo(bool reset = false)
    {
        if (reset)
        {
            iSelectedGuid = 0;
        }
        iSelectedMount = PlayerManager.mountManager.GetCurrSelectedIndex(iSelectedGuid);
        selectMount = PlayerManager.mountManager.GetMount(iSelectedMount);
        if (selectMount != null)
        {
            iSelectedGuid = selectMount.iRealId;
            modelView.SetModel(selectMount.modelShow);
            
            // When the page start has moved to 4 or beyond, it jumps to the selected index;
            // otherwise the current page is kept.
            if (iStartMount >= 4)
            {
                iStartMount = iSelectedMount;
            }

            // The new-mount prompt appears only on a preselected guild entry and not on a reset.
            if ( hadToGuild && !reset)
            {
                string show = string.Format("恭喜获得新坐骑<color=yellow>{0}</color>\n", selectMount.strName);
                show += "坐骑总战斗系数上限得到提升!\n";
                show += string.Format("点击<color={0}>出征</color>按钮,让它随你征战天下吧!", CommonText.strTextColors[3]);
                Control.guiManager.OpenGUI(new ShowInfoGUI(true, show, "温馨提示", null));
            }
        }
        // Both training entries are fetched even when no mount was found, so the training buttons
        // work independently of the selection.
        normalTrain     = PlayerManager.mountManager.RidingTrain(ERidingTrain.ENormal);
        strengTrain     = PlayerManager.mountManager.RidingTrain(ERidingTrain.EStrengthen);
        
        ModifyLevelTex();
        ModifyExp(PlayerManager.mountManager.Riding);
        PlayerManager.mountManager.ComputeMountSurTime();
    }
    
    /// <summary>
    /// Clamps the riding level into the texture array; e.g. with 10 textures, level 12 shows
    /// texture 9 and a negative level shows texture 0.
    /// </summary>
    public void ModifyLevelTex()
    {
        int temp = Mathf.Clamp(PlayerManager.mountManager.Riding.Level,0,Resource.bigWhiteNumberTexture.Length - 1);
        levelTex = Resource.bigWhiteNumberTexture[temp];
    }
    
    /// <summary>
    /// Applies the previewed visual to the mount model: it returns early when there is no change,
    /// an index is out of range or an entry is missing, then swaps the body texture, removes
    /// attachments not linked to the new visual, creates new or different ones, records the applied
    /// index and refreshes the view.
    /// </summary>
    void ModifySelectedMountVisualize()
    {
        if (selectMount == null || selectMount.visualize == null || selectMount.visualize.Length < 0)
        {
            return;
        }
        if (selectMount.iSelectedVisualize == selectMount.iLastSelectedVisualize)
        {
            return;
        }
        else if (selectMount.iSelectedVisualize >= selectMount.visualize.Length )
        {
            return;
        }
        else if (selectMount.modelShow == null)
        {
            return;
        }
        else if (selectMount.iLastSelectedVisualize >= selectMount.visualize.Length)
        {
            return;
        }
        else if (selectMount.visualize[selectMount.iLastSelectedVisualize] == null)
        {
            return;
        }
        else if (selectMount.visualize[selectMount.iSelectedVisualize] == null)
        {
            return;
        }
        else
        {
            string lastTexture = selectMount.visualize[selectMount.iLastSelectedVisualize].strTex;
            string selTexture = selectMount.visualize[selectMount.iSelectedVisualize].strTex;
            MountBlindVisual[] blindVisuals = selectMount.visualize[selectMount.iSelectedVisualize].blindVisuals;
            // The clothing texture is swapped only when the two visuals use different texture
            // names.
            if (lastTexture != selTexture)
            {
                ResultantManager.ModifyFashionVisual(ExtraVisual.EChothes, lastTexture, selTexture, selectMount.modelShow, 1.0f, null);
            }

            // Attachment positions are compared as bytes; any existing attachment whose position
            // is not in the new link set is destroyed.
            List<byte> linkBlinds = MountVisualize.ComputeLink(blindVisuals);
            foreach (EPosition pos in selectMount.extraVisual.Keys)
            {
                if (!linkBlinds.Contains((byte)pos))
                {
                    GameObject.Destroy(selectMount.extraVisual[pos]);
                }
            }
            foreach(MountBlindVisual blindVisual in blindVisuals )
            {
                if (blindVisual == null)
                    continue;
                // An existing attachment with the same model name is kept; one with a different
                // name is destroyed and rebuilt, and a new position first gets a null entry that
                // is filled at the end of the loop.
                if(selectMount.extraVisual.ContainsKey((EPosition)blindVisual.blindPos))
                {
                    GameObject g = selectMount.extraVisual[(EPosition)blindVisual.blindPos];
                    if(g != null && g.name == blindVisual.strModel)
                    {
                        continue;   
                    }
                    else
                    {
                        GameObject.Destroy(g);
                    }
                }
                else
                {
                    selectMount.extraVisual.Add((EPosition)blindVisual.blindPos, null);
                }
                
                // Each attachment is created as a child of the mount model and follows its
                // assigned position.
                Visual extraVisual = new Visual();
                extraVisual.strModel = blindVisual.strModel;
                extraVisual.parent = selectMount.modelShow;
                extraVisual.iBlndType = EBlindType.EBlindFollowPos;
                extraVisual.pos = blindVisual.blindPos;
                extraVisual.fDuration = -1;
                selectMount.extraVisual[(EPosition)extraVisual.pos] = ResultantManager.CreateVisual(extraVisual);
            }
            // Recording the applied index makes a repeated ESwith with the same index return at
            // the first equality check.
            selectMount.iLastSelectedVisualize = selectMount.iSelectedVisualize;
            modelView.UpdateToView();
        }
    }    
    
    public GuiData GetGUIData() 
    {
        return guiData;
    }
    /// <summary>
    /// The event type is recorded with the GUI manager before the focus, input and description
    /// checks, so even ignored events update it.
    /// </summary>
    public void GUIEvent(int eventType)
    {
        Control.guiManager.currentGUIStatusType = eventType;
        if(!guiData.isFocus || !Control.inputManager.GetState())
        {
            return;
        }
        if (isShowDes)
        {
            return;
        }
        switch( eventType )
        {
            case (int)EGUIEvent.EClose:
                Control.guiManager.CloseGUI();
                break;
            case (int)EGUIEvent.EBattleTrain:
                PlayerManager.mountManager.RidingAction( ERidingAction.ECulture , hadShowTrainNeed , this );
                break;
            case (int)EGUIEvent.EBattleMount:
                if (selectMount != null)
                {
                    // Uses iSelectedGuid, which SetCurrMount and InitMountInfo keep equal to the
                    // selected mount's iRealId.
                    PlayerManager.mountManager.HandleSetState(true,iSelectedGuid,(int)EMountState.EBattle);
                }
                break;
            case (int)EGUIEvent.EIncreaseSpeed:
                PlayerManager.mountManager.RidingAction( ERidingAction.EIncreaseSpeed , hadShowTrainNeed , this);
                break;
            case (int)EGUIEvent.ENormal:
                // When materials are short, a hint is shown instead of sending the training
                // request.
                if(normalTrain.iHadCount < normalTrain.iNeedCount)
                {
                    Control.guiManager.OpenGUI(new ShowInfoGUI(false, "可通过军团领地或者商城获得马鞍", "温馨提示", null));
                }
                else
                {
                    PlayerManager.mountManager.TrainingRiding(ERidingTrain.ENormal, iNormalTrainTime);
                }
                break;
            
            case (int)EGUIEvent.EStreng:
                PlayerManager.mountManager.TrainingRiding(ERidingTrain.EStrengthen,iStrengTrainTime);
                break;
                
            case (int)EGUIEvent.EDevil:
                PlayerManager.mountManager.TrainingRiding(ERidingTrain.EDevil,1);
                break;
                
            // Paging moves by one entry; the bounds are kept only by which arrows DrawAllMount
            // leaves live.
            case (int)EGUIEvent.ELeftMount:
                iStartMount--;
                break;
            
            case (int)EGUIEvent.ERightMount:
                iStartMount++;
                break;
            
            case (int)EGUIEvent.ERestMount:
                if (selectMount != null)
                {
                    // State 0 is sent to rest the mount, as opposed to EBattle for deploying.
                    PlayerManager.mountManager.HandleSetState(true,iSelectedGuid, 0);
                }
                break;
            
            case (int)EGUIEvent.ENormalNum:
                // The normal pad's maximum is the number of full material sets owned, by integer
                // division; e.g. 7 owned with 3 needed gives 2.
                NumberPadGUI normalInput = new NumberPadGUI(new InputMountTrainTimeNum(true,normalTrain.iHadCount/normalTrain.iNeedCount),"请输入普通训练次数");
                Control.guiManager.OpenGUI(normalInput);
                break;
                
            case (int)EGUIEvent.EStrengNum:
                // The strengthened pad's maximum is fixed at 99.
                NumberPadGUI strengInput = new NumberPadGUI(new InputMountTrainTimeNum(false,99),"请输入加强训练次数");
                Control.guiManager.OpenGUI(strengInput);
                break;
            case (int)EGUIEvent.EIllustrated:
                // The flag is set before the illustrated window opens, so this window closes on
                // its next draw.
                needToClose = true;
                Control.guiManager.OpenGUI(MountIllustratedGUI.Instance());
                break;
            case (int)EGUIEvent.EIllusion:
                if (selectMount != null)
                {
                    PlayerManager.mountManager.HandleMountIllusion(true, selectMount.iRealId, (byte)selectMount.iSelectedVisualize);
                }
                break;
            
            case (int)EGUIEvent.ESwith:
                ModifySelectedMountVisualize();
                break;
            case (int)EGUIEvent.EDiscard:
                if (selectMount != null)
                {
                    PlayerManager.mountManager.HandleDiscardMount(true, selectMount.iRealId);
                }
                break;
        }
    }
    
    public void SetFoucs(bool ok)
    {
        // Focus set here controls both GUI.enabled in ShowWindow and whether GUIEvent and Action
        // run.
        guiData.isFocus = ok;
    }
    
    /// <summary>
    /// Per-frame work runs only while focused: it advances the model view and the manager's mount
    /// time countdown.
    /// </summary>
    public void Action()
    {
        if (guiData == null || !guiData.isFocus)
        {
            return;
        }
        if(modelView != null)
        {
            modelView.Update();
        }
        PlayerManager.mountManager.UpdateMountSurTime();
    }
    
    public int CurrentClickButton()
    {
        // No button index is reported for this window.
        return -1;
    }
    
    public void DrawHintBox(Rect targetposition,bool showme,HintType type)
    {
        
    }
    
    /// <summary>
    /// Pushes the current model state into the view without changing the selection.
    /// </summary>
    public void ModifySelectedMount()
    {
        if(modelView != null)
        {
            modelView.UpdateToView();
        }
    }

    public void SetHadShowTrainNeed(bool hadShow)
    {
        // Stored for the next battle-training or speed request made through RidingAction.
        hadShowTrainNeed = hadShow;
    }
}
