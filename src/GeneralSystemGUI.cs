/*
 * Shows a window of general card slots next to a paged package of generals, and lets the player
 * equip, remove, feed, upgrade and inspect them. Init builds the slot layout from the
 * "GeneralSystemGUI" resource and the length of Control.generalManager.SecondaryGeneralCard. It
 * then either shows the package through InitToShow or asks the package manager for fresh data.
 * Each frame, Action handles focus, closes the detail panel on outside clicks and runs drag
 * checks, and Draw renders MainWindow. Buttons, card clicks and panel actions all go through
 * GUIEvent as GeneralEvent codes. They share floatContent, iSelectIndex and the two enable flags,
 * and Close must be followed by Init before the window is used again.
 */
using UnityEngine;
using System;
public class GeneralSystemGUI : IGUI
{
    /// <summary>
    /// rowCount and colCount are the package page size passed to HandlePackageDrag.Init.
    /// SetFloatContent uses their product as the slots per page but also hard-codes 12 for the last
    /// slot, so the two must stay consistent.
    /// </summary>
    private int rowCount = 3;
	 
    private int colCount = 4;
    /// <summary>
    /// 格子模板 大资源
    /// </summary>    
    private GUIResource guiRes = null;
    /// <summary>
    /// 浮动 大资源
    /// </summary>
    private GUIResource floatRes = null;

    /// <summary>
    /// gui数据结构
    /// </summary>		
    private GuiData gdata = null;

    #region 背包拖拽的数据
    /// <summary>
    /// Created only in InitToShow, so it stays null until package data is available. Action,
    /// MainWindow, GUIEvent and SetFoucs all use it; most check it for null first.
    /// </summary>
    public HandlePackageDrag handlePackageDrag = null;
    /// <summary>
    /// 第一个格子对应的位置
    /// </summary>
    private Rect firstFrame = new Rect();
    /// <summary>
    /// 第一个格子 钱对应的显示位置
    /// </summary>
    private Rect firstNumRect = new Rect();
    /// <summary>
    /// 第1个格子 名称对应的显示位置
    /// </summary>
    private Rect firstNameRect = new Rect();
    /// <summary>
    /// 每一列距离
    /// </summary>
    private int columSpace = 0;
    /// <summary>
    /// 每一行距离
    /// </summary>
    private int rowSpace = 0;

    /// <summary>
    /// These three rects are copied from guiRes in Init and used only as arguments to
    /// HandlePackageDrag.Init.
    /// </summary>
    private Rect leftBtnRect = new Rect();
    private Rect pageNumRect = new Rect();
    private Rect rightBtnRect = new Rect();

    #endregion

    #region 整个武将系统界面所需资源
    /// <summary>
    /// 显示的武将个数
    /// </summary>
    private int generalCount = 8;
    /// <summary>
    /// 武将的背景框
    /// </summary>
    private Rect[] generalBGRects = null;
    /// <summary>
    /// 武将卡牌
    /// </summary>
    private Rect[] generalRects = null;
    /// <summary>
    /// 武将属性资源
    /// </summary>
    private Rect[] generalAttrRects = null;
    /// <summary>
    /// 武将等级资源
    /// </summary>
    private Rect[] generalLevelRects = null;
    /// <summary>
    /// 武将包边资源
    /// </summary>
    private Rect[] generalLockRects = null;
    /// <summary>
    /// 武将包边
    /// </summary>
    private Texture2D[] texLockBG = null;
    /// <summary>
    /// 净化级别，五角星
    /// </summary>
    private Rect[][] mainStarsRect=null;

    //对武将进行操作的时候的相关变量
    /// <summary>
    /// 选中武将下标
    /// </summary>
    private int iSelectIndex = -1;
    /// <summary>
    /// 选择的矩形资源
    /// </summary>
    private Rect rectSelectGeneral = new Rect();
    #endregion

    /// <summary>
    ///是否显示提示箭头
    /// </summary>
    private bool isDrawGuidTips = false;
    /// <summary>
    /// 时间开始计时
    /// </summary>
    private float fStartShowTipsTime = 0;
    /// <summary>
    /// 整个界面内的提示框
    /// </summary>
    private FloatContent floatContent = null;

    /// <summary>
    /// A 1-based package position range for the current page, filled in by the auto-swallow event
    /// and handed to GeneralLoopSwallowQuestion.
    /// </summary>
    private int iStartWeiZhi = 1;
    private int iEndWeiZhi = 1;

    /// <summary>
    /// isBtnEnable is false whenever the detail panel is open, which greys out the top row of
    /// buttons. isTouchEnable turns false after a click inside the panel, and it gates the card
    /// buttons and the drag handler.
    /// </summary>
    private bool isTouchEnable = true;
    private bool isBtnEnable = true;
    /// <summary>
    /// The seven star positions relative to the detail panel. Filled stars are drawn on the first
    /// iAttrQuality of them, and this array's length caps that loop.
    /// </summary>
    private Rect[] floatStarsRect = null;

    /// <summary>
    /// How many seconds the drag hint stays visible after InitToShow starts its timer.
    /// </summary>
    private float fShowTipsTime = 10.0f;
    /// <summary>
    /// Where the detail panel sits. MainWindow opens its GUI group here, and Action hit-tests mouse
    /// clicks against it to decide whether to close the panel.
    /// </summary>
    private Rect floatContentRect = new Rect();

    /// <summary>
    /// 初始化
    /// </summary>
	public GeneralSystemGUI()
    {
		
    }
    /// <summary>
    /// Only sets the visibility flag. gdata is created in Init, so Init must run first.
    /// </summary>
    public void Open()
    {
        gdata.isShow = true;
    }
    /// <summary>
    /// Releases every resource through Free. Because gdata becomes null, Draw stops drawing until
    /// Init runs again.
    /// </summary>
    public void Close()
    {
        Free();
    }

    /// <summary>
    /// Creates gdata hidden with this window's id and copies the window position and size from the
    /// resource. The layout arrays below are sized from SecondaryGeneralCard at this moment, so
    /// that array must be non-null and keep its length while the window is open.
    /// </summary>
    public void Init()
    {
        gdata = new GuiData();
        gdata.isShow = false;
        gdata.id = GUIDef.GUI_GeneralSystemGUI;
        guiRes = new GUIResource("GeneralSystemGUI");
        gdata.x = (int)guiRes.ox;
        gdata.y = (int)guiRes.oy;
        gdata.width = guiRes.width;
        gdata.height = guiRes.height;
        
        //浮动框资源
        floatRes = new GUIResource("GeneralAttrFloatGUI");
        // floatStarsRect is the only thing guarded here. MainWindow and SetFloatContent still read
        // floatRes directly.
        if (floatRes != null)
        {
            // Indices 92 and 94 to 99 make seven star slots. Index 93 is skipped because its image
            // is the filled star drawn over them.
            floatStarsRect = new Rect[]{floatRes.rects[92], floatRes.rects[94], floatRes.rects[95], 
                                            floatRes.rects[96],floatRes.rects[97],floatRes.rects[98],floatRes.rects[99]};
        }

        // Replaces the default of 8 with the real slot count, so every per-slot array below
        // matches the card array index for index.
        generalCount = Control.generalManager.SecondaryGeneralCard.Length;
        mainStarsRect= new Rect[generalCount][];

        generalBGRects = new Rect[generalCount];
        generalRects = new Rect[generalCount];
        generalAttrRects = new Rect[generalCount];
        generalLevelRects = new Rect[generalCount];
        generalLockRects = new Rect[generalCount];
        // Slots are laid out four per row. The size of guiRes.rects[70] gives the horizontal and
        // vertical step.
        int iNum= 4; //每行个数
        for (int i = 0; i < generalCount; i++)
        {
            // Column offset, with i % iNum as the column. For example, i = 5 gives column 1, so x
            // = 1 × rects[70].width.
            float x = (i % iNum) * guiRes.rects[70].width;
            // Row offset, with (i - i % iNum) / iNum as the row. For i = 5 that is (5 - 1) / 4 =
            // 1, so y = 1 × rects[70].height.
            float y = ((i - i % iNum) / iNum) * guiRes.rects[70].height;
            
            // Each per-slot rect is its template rect from guiRes shifted by (x, y), keeping the
            // template's size.
            generalBGRects[i] = new Rect(guiRes.rects[60].x + x, guiRes.rects[60].y + y, guiRes.rects[60].width, guiRes.rects[60].height);
            generalRects[i] = new Rect(guiRes.rects[71].x + x, guiRes.rects[71].y + y, guiRes.rects[71].width, guiRes.rects[71].height);
            generalAttrRects[i] = new Rect(guiRes.rects[72].x + x, guiRes.rects[72].y + y, guiRes.rects[72].width, guiRes.rects[72].height);
            generalLevelRects[i] = new Rect(guiRes.rects[82].x + x, guiRes.rects[82].y + y, guiRes.rects[82].width, guiRes.rects[82].height);
            generalLockRects[i] = new Rect(guiRes.rects[84].x + x, guiRes.rects[84].y + y, guiRes.rects[84].width, guiRes.rects[84].height);

            // Each slot gets its own seven star rects, built from the same template indices as
            // floatStarsRect and shifted by the slot offset.
            mainStarsRect[i]= new Rect[]{new Rect(guiRes.rects[92].x + x, guiRes.rects[92].y + y, guiRes.rects[92].width, guiRes.rects[92].height),
                                            new Rect(guiRes.rects[94].x + x, guiRes.rects[94].y + y, guiRes.rects[94].width, guiRes.rects[94].height),
                                            new Rect(guiRes.rects[95].x + x, guiRes.rects[95].y + y, guiRes.rects[95].width, guiRes.rects[95].height), 
                                            new Rect(guiRes.rects[96].x + x, guiRes.rects[96].y + y, guiRes.rects[96].width, guiRes.rects[96].height),
                                            new Rect(guiRes.rects[97].x + x, guiRes.rects[97].y + y, guiRes.rects[97].width, guiRes.rects[97].height),
                                            new Rect(guiRes.rects[98].x + x, guiRes.rects[98].y + y, guiRes.rects[98].width, guiRes.rects[98].height),
                                            new Rect(guiRes.rects[99].x + x, guiRes.rects[99].y + y, guiRes.rects[99].width, guiRes.rects[99].height)};
        }
       
        // Geometry of the first package cell, passed to HandlePackageDrag.Init and reused by
        // SetFloatContent to place the panel beside a package cell.
        this.firstFrame = guiRes.rects[151];
        this.firstNumRect = guiRes.rects[152];
        this.firstNameRect = guiRes.rects[5];
        // The gap is the size difference between two template rects. For example, if rects[153] is
        // 90 wide and rects[151] is 80, columSpace is 10.
        this.columSpace = (int)(guiRes.rects[153].width - guiRes.rects[151].width);
        this.rowSpace = (int)(guiRes.rects[153].height - guiRes.rects[151].height);


        this.leftBtnRect = guiRes.rects[59];
        this.pageNumRect = guiRes.rects[109];
        this.rightBtnRect = guiRes.rects[58];
        //背景锁资源
        texLockBG = new Texture2D[2];
        // Index 0 covers the card area of a locked slot, and index 1 is the lock drawn on the
        // slot's lock rect. Free unloads both.
        texLockBG[0] = Resources.Load("UI3/sys1_tiaozhan_tiaozhan5", typeof(Texture2D)) as Texture2D;
        texLockBG[1] = Resources.Load("UI3/sys1_wujiang_suo", typeof(Texture2D)) as Texture2D;

        // These three shared textures are loaded with true here and released with false in Free,
        // so the calls must stay paired.
        CommonTexture2.LoadGeneralLevelBG(true);
        CommonTexture2.LoadAttrNames(true);
        CommonTexture2.LoadSelectFrameSquare(true);

        //包含武将的描述信息，并且初始化具体的拖拽
        if (PackageManager.generalPackageProps != null && PackageManager.isNeedUpdateGeneralPackage == false)
        {
            // Cached package data is used only when it exists and is not flagged for update.
            // Otherwise an update is requested, and handlePackageDrag stays null until InitToShow
            // is called.
            InitToShow(false);
        }
        else
        {
            Control.packageManager.UpdatePackageData(true, PackageManager.iEnumPackage[4], null);
        }

        //是否允许升级
        Control.generalManager.InitGeneralLevelUpdata(true);
    }
    /// <summary>
    /// Releases both GUI resources, the shared textures, the lock textures, the drag handler and
    /// the large card pictures, then turns off level-update checks. Free reads texLockBG without a
    /// null check, so it relies on Init having run.
    /// </summary>
    private void Free() 
    {
        if (guiRes != null) 
        {
            guiRes.Free();
            guiRes = null;
        }
        if (floatRes != null) 
        {
            floatRes.Free();
            floatRes = null;
        }
        gdata = null;

        CommonTexture2.LoadGeneralLevelBG(false);
        CommonTexture2.LoadAttrNames(false);
        CommonTexture2.LoadSelectFrameSquare(false);

        // Unloads each texture loaded with Resources.Load in Init before dropping the array.
        for (int i = 0; i < texLockBG.Length; i++)
        {
            Resources.UnloadAsset(texLockBG[i]);
        }
        texLockBG = null;

        if (handlePackageDrag != null)
        {
            handlePackageDrag.Free();
            handlePackageDrag = null;
        }

        //释放浮动信息资源
        FreeBigPicture();
     
        // Undoes the InitGeneralLevelUpdata(true) call made at the end of Init.
        Control.generalManager.InitGeneralLevelUpdata(false);

    }
    /// <summary>
    /// Runs every frame and does nothing while the window lacks focus.
    /// </summary>
    public void Action()
    {
        if (!gdata.isFocus)
        {
            return;
        }
        // While the panel is open, a press outside it closes the panel and removes the highlight
        // rect. iSelectIndex is kept and is reset only by the remove event or by opening a package
        // panel. A press inside keeps touch disabled, so the same click does not also reach the
        // grid or the drag handler.
        if (floatContent != null)
        {
            isBtnEnable = false;
            if (Control.inputManager.GetMouseButtonDown(0))
            {
                Vector2 mouse = Control.inputManager.GetPosition();
                if (!floatContentRect.Contains(mouse))
                {
                    floatContent = null;
                    isTouchEnable = true;
                    rectSelectGeneral = new Rect();
                }
                else 
                {
                    isTouchEnable = false;
                }
            }
        }
        else
        {
            // With no panel open, both the top buttons and touch input are enabled again.
            isBtnEnable = true;
            isTouchEnable = true;
        }
    
        if (handlePackageDrag != null && isTouchEnable)
        {
            // Drag handling runs only when touch is enabled, so it pauses while the player clicks
            // inside the detail panel.
            handlePackageDrag.DragCheck();
        }
    }
    public void Draw()
    {
        // gdata is null after Close, so this check also covers a freed window.
        if (gdata == null || gdata.isShow == false)
        {
            return;
        }
		// Drawn as a borderless GUI window with this GUI's id and brought to the front each frame.
		GUI.Window(gdata.id, new Rect(gdata.x, gdata.y, gdata.width, gdata.height), MainWindow, string.Empty, GUIStyle.none);
        GUI.BringWindowToFront(gdata.id);
    }

    /// <summary>
    /// Draws the background, then the top buttons, the card slots, the package, the close button,
    /// the drag hint and the detail panel, in that order. Later items paint over earlier ones.
    /// </summary>
    private void MainWindow(int windowID)
    {
        Graphics.DrawUIGB(0);
        GUI.DrawTexture(guiRes.rects[2],guiRes.images[2]);
        GUI.Label(guiRes.rects[100], "武将培养", CommonText.str22middleStyles[0]);
       
        GUI.DrawTexture(guiRes.rects[31],guiRes.images[31]);
        GUI.DrawTexture(guiRes.rects[13],guiRes.images[13]);
        GUI.DrawTexture(guiRes.rects[22],guiRes.images[22]);

        // While the detail panel is open, this disables the six buttons down to the reset below.
        GUI.enabled = isBtnEnable;
        if (GUI.Button(guiRes.rects[45], "招募",CommonStyle.buttonStyle2))
        {
            GUIEvent((int)GeneralEvent.GENERAL_RECRUIT);
        }
        if (GUI.Button(guiRes.rects[85], "属性", CommonStyle.buttonStyle2))
        {
            GUIEvent((int)GeneralEvent.GENERAL_ATTR);
        }
        if (GUI.Button(guiRes.rects[87], "升星", CommonStyle.buttonStyle2))
        {
            GUIEvent((int)GeneralEvent.DESCRIPTION_STAR);
        }
        if (GUI.Button(guiRes.rects[32], "整理",CommonStyle.buttonStyle2))
        {
            GUIEvent((int)GeneralEvent.GENERAL_CLEAN);
        }

        if (GUI.Button(guiRes.rects[28], "一键吸收",CommonStyle.buttonStyle2))
        {
            GUIEvent((int)GeneralEvent.GENERAL_AUTO_SWALLOW);
        }
        if (GUI.Button(guiRes.rects[26], "武将引荐",CommonStyle.buttonStyle2))
        {
            GUIEvent((int)GeneralEvent.GENERAL_RECOMMEND);
            // After the recommendation button fires, the rest of this frame's drawing is skipped.
            return;
        }
        GUI.enabled = true;

        //绘制除了所有的武将
        for (int i = 0; i < generalCount; i++)
        {
            // Each slot's card id chooses how it is drawn: -2 is locked, -1 is empty, and a
            // positive id is a general. An id of 0, or below -2, matches no branch and draws
            // nothing.
            if (Control.generalManager.SecondaryGeneralCard != null)
            {
                // Locked slot: shows the lock textures and an invisible button that records the
                // slot and raises the unlock event to show its opening level.
                if (Control.generalManager.SecondaryGeneralCard[i].id == -2)//锁定的格子
                {
                    GUI.DrawTexture(generalRects[i], texLockBG[0]);
                    GUI.DrawTexture(generalLockRects[i], texLockBG[1]);

                    GUI.DrawTexture(generalBGRects[i], guiRes.images[60]);
                    GUI.enabled = isTouchEnable;
                    if (GUI.Button(generalRects[i],string.Empty, CommonStyle.rectEmptyButtonStyle))
                    {
                        iSelectIndex = i;
                        GUIEvent((int)GeneralEvent.GENERAL_UNLOCK);
                    }
                    GUI.enabled = true;
                }
                else if (Control.generalManager.SecondaryGeneralCard[i].id == -1)//没有，则是添加
                {
                    // Empty slot: shows the placeholder image. It has no button; generals are
                    // equipped here by dragging.
                    GUI.DrawTexture(generalRects[i], guiRes.images[12]);
                    GUI.DrawTexture(generalBGRects[i], guiRes.images[60]);
                }
                else if (Control.generalManager.SecondaryGeneralCard[i].id > 0)
                {
                    // The large picture is loaded on demand. In the frame where it loads, the
                    // picture, stars and selection frame are skipped and appear from the next
                    // frame. FreeBigPicture releases it.
                    if (Control.generalManager.SecondaryGeneralCard[i].texPicture == null)
                    {
                        Control.generalManager.SecondaryGeneralCard[i].texPicture = Resource.GetIcon(Control.generalManager.SecondaryGeneralCard[i].strPictureName + "_big", 1, 1);
                    }
                    else
                    {
                        GUI.DrawTexture(generalRects[i], Control.generalManager.SecondaryGeneralCard[i].texPicture);

                        // Stars appear only when the card's quality is at least iEnumQuality[7].
                        // Every slot first gets the empty star, and the first iAttrQuality slots
                        // get the filled star on top. For example, with iAttrQuality 3, slots 0–2
                        // are filled and 3–6 are empty.
                        if (Control.generalManager.SecondaryGeneralCard[i].iQuality >= PackageManager.iEnumQuality[7])
                        {
                            for (int j = 0; j < mainStarsRect[i].Length; j++)
                            {
                                GUI.DrawTexture(mainStarsRect[i][j], guiRes.images[92]);
                                if (j < Control.generalManager.SecondaryGeneralCard[i].iAttrQuality)
                                {
                                    GUI.DrawTexture(mainStarsRect[i][j], floatRes.images[93]);
                                }
                            }
                        }

                        // rectSelectGeneral is set to this card's rect by the info event, so only
                        // the selected card gets the frame.
                        if (i == iSelectIndex)
                        {
                            GUI.DrawTexture(rectSelectGeneral, CommonTexture2.SelectFrameSquare);
                        }
                    }
                    GUI.enabled = isTouchEnable;
                    // Clicking a general records its slot and opens its detail panel. The
                    // background frame is drawn after the button, so it sits on top of the
                    // picture.
                    if (GUI.Button(generalRects[i], string.Empty, CommonStyle.rectEmptyButtonStyle))
                    {
                        iSelectIndex = i;
                        GUIEvent((int)GeneralEvent.GENERAL_INFO);
                    }
                    GUI.enabled = true;
                    GUI.DrawTexture(generalBGRects[i], guiRes.images[60]);

                    // The attribute icon is drawn only when the dictionary has a non-null texture
                    // for the card's attribute type.
                    if (CommonTexture2.AttrNamesIcon.ContainsKey(Control.generalManager.SecondaryGeneralCard[i].iThirdype) && CommonTexture2.AttrNamesIcon[Control.generalManager.SecondaryGeneralCard[i].iThirdype] != null)
                    {
                        GUI.DrawTexture(generalAttrRects[i], CommonTexture2.AttrNamesIcon[Control.generalManager.SecondaryGeneralCard[i].iThirdype]);
                    }
                    GUI.DrawTexture(generalLevelRects[i], CommonTexture2.GeneralLevelBG);
                    // The name and level label style is indexed by iQuality, so iQuality must be a
                    // valid index into str18middleStyles.
                    GUI.Label(generalLevelRects[i], Control.generalManager.SecondaryGeneralCard[i].strName+".Lv"+ Control.generalManager.SecondaryGeneralCard[i].iPropsLevel,
                        CommonText.str18middleStyles[Control.generalManager.SecondaryGeneralCard[i].iQuality]);
                }
            }
            else
            {
                // If the card array is null, every slot is drawn as empty.
                GUI.DrawTexture(generalRects[i], guiRes.images[12]);
                GUI.DrawTexture(generalBGRects[i], guiRes.images[60]);
            }
        }

        if (handlePackageDrag != null)
        {
            // The package view takes on the same touch gate as the card buttons.
            GUI.enabled = isTouchEnable;
            handlePackageDrag.DragView(); //绘制
            GUI.enabled = true;
        }

        Graphics.DrawUIGBElement(0, gdata.width, gdata.height);
        //绘制关闭按键
		if ( GUI.Button(guiRes.rects[9], string.Empty, CommonStyle.closeButtonStyle2) ){ //关闭界面
            GUIEvent((int)GeneralEvent.GENERAL_CLOSE);
            // Closing runs Free inside GUIEvent, which nulls guiRes, floatRes and gdata, so
            // nothing below may run this frame.
            return; //当该页面被释放时！返回
		}

        // The drag hint stays up until fShowTipsTime seconds have passed since fStartShowTipsTime.
        // This class never sets isDrawGuidTips back to false, so the elapsed time alone ends the
        // hint.
        if (isDrawGuidTips && Time.time - this.fStartShowTipsTime < this.fShowTipsTime)
        {
            GUI.DrawTexture(guiRes.rects[88], guiRes.images[88]);
            GUI.Label(guiRes.rects[89], "<color=#a0ff00>拖动<color=red>背包内的武将</color>到左侧<color=red>空格子</color>进行<color=red>装备</color>。</color>", CommonText.str22middleStyles[2]);
            GUI.Label(guiRes.rects[90], "<color=#a0ff00>拖动到<color=red>已装备武将的格子</color>进行<color=red>喂养</color>。</color>", CommonText.str22middleStyles[2]);
        }

       
        //绘制浮动物体
        if (floatContent != null)
        {
            // The panel is drawn inside a group, so the floatRes rects are relative to
            // floatContentRect. Every early return below calls EndGroup first to keep BeginGroup
            // and EndGroup balanced.
            GUI.BeginGroup(floatContentRect);
            GUI.DrawTexture(floatRes.rects[31], floatRes.images[31]);
            GUI.DrawTexture(floatRes.rects[32], floatRes.images[32]);
            GUI.DrawTexture(floatRes.rects[33], floatRes.images[33]);
            GUI.DrawTexture(floatRes.rects[34], floatRes.images[34]);
            GUI.DrawTexture(floatRes.rects[35], floatRes.images[35]);
            GUI.DrawTexture(floatRes.rects[36], floatRes.images[36]);
            GUI.DrawTexture(floatRes.rects[37], floatRes.images[37]);
            GUI.DrawTexture(floatRes.rects[38], floatRes.images[38]);
            GUI.DrawTexture(floatRes.rects[39], floatRes.images[39]);

            GUI.Label(floatRes.rects[1], floatContent.strGeneralName+"　Lv."+floatContent.iLevel, CommonText.str22leftStyles[floatContent.iQuality]);

            // All seven star slots are first drawn with the empty-star image. The loop below
            // overlays filled stars.
            GUI.DrawTexture(floatRes.rects[92], floatRes.images[92]);
            GUI.DrawTexture(floatRes.rects[94], floatRes.images[92]);
            GUI.DrawTexture(floatRes.rects[95], floatRes.images[92]);
            GUI.DrawTexture(floatRes.rects[96], floatRes.images[92]);
            GUI.DrawTexture(floatRes.rects[97], floatRes.images[92]);
            GUI.DrawTexture(floatRes.rects[98], floatRes.images[92]);
            GUI.DrawTexture(floatRes.rects[99], floatRes.images[92]);
           
            //评价星级
            for (int i = 0; i < floatContent.iAttrQuality; i++)
            {
                // Ratings above the seven available slots are clipped rather than indexing past
                // floatStarsRect.
                if (i >= this.floatStarsRect.Length)
                {
                    continue;
                }
                GUI.DrawTexture(this.floatStarsRect[i], floatRes.images[93]);
            }

            GUI.Label(floatRes.rects[2], floatContent.strAttr+"：", CommonText.str18leftStyles[0]);
            GUI.Label(floatRes.rects[5], "" + floatContent.iAttr, CommonText.str18leftStyles[2]);
            GUI.Label(floatRes.rects[3], "经　　验：", CommonText.str18leftStyles[0]);
            GUI.Label(floatRes.rects[6], floatContent.iCurExp + "/" + floatContent.iUpExp, CommonText.str18leftStyles[2]);

            GUI.Label(floatRes.rects[4], "武将被吸收后将保留武将经验", CommonText.str18leftStyles[8]);
           


            //绘制一些操作按键
            if (iSelectIndex != -1)
            {
                // iSelectIndex is set only when the panel came from a card slot, which offers
                // removal. SetFloatContent resets it to -1 for package items, which offers
                // equipping instead.
                if (GUI.Button(floatRes.rects[8], "卸下",CommonStyle.buttonStyle2))
                {
                    GUIEvent((int)GeneralEvent.GENERAL_REMOVE_EQ);
                    GUI.EndGroup();
                    return;
                }
            }
            else
            {
                if (GUI.Button(floatRes.rects[8], "装备",CommonStyle.buttonStyle2))
                {
                    GUIEvent((int)GeneralEvent.GENERAL_EQ);
                    GUI.EndGroup();
                    return;
                }
            }


            // The star button appears only at quality iEnumQuality[7] with fewer than seven stars,
            // and the other label appears at quality iEnumQuality[6]. Both raise the same upgrade
            // event. Any other quality shows no second button.
            if (floatContent.iQuality == PackageManager.iEnumQuality[7] && floatContent.iAttrQuality <7)
            {
                if (GUI.Button(floatRes.rects[7], "升星",CommonStyle.buttonStyle2))
                {
                    GUIEvent((int)GeneralEvent.GENERAL_UPGRADE_STARS);
                    GUI.EndGroup();
                    return;
                }
            }
            else if (floatContent.iQuality == PackageManager.iEnumQuality[6])
            {
                if (GUI.Button(floatRes.rects[7], "升金",CommonStyle.buttonStyle2))
                {
                    GUIEvent((int)GeneralEvent.GENERAL_UPGRADE_STARS);
                    GUI.EndGroup();
                    return;
                }
            }
           
            GUI.EndGroup();
        }
        
        // The combat-power change display is drawn over this window.
        Control.fightGUI.DrawPlayerZhanLiChange();

        // When another window has focus and the GUI manager's mask flag is set, the whole screen
        // is dimmed over this window.
        if (gdata != null && gdata.isFocus == false && Control.guiManager.maskFlag)
        {
            //将当前界面压暗
            FadeInOut.DrawAlpha(new Rect(0,0,Screen.width,Screen.height), -1f);
        }
    }
    public int CurrentClickButton()
    {
        // Always returns 0.
        return 0;
    }

    /// <summary>
    /// 温馨提示，暂且无用
    /// </summary>
    /// <param name="targetposition"></param>
    /// <param name="showme"></param>
    /// <param name="type"></param>
    public void DrawHintBox(Rect targetposition, bool showme, HintType type)
    {
	
	}
	public GuiData GetGUIData()
    {
        // Returns null after Close.
        return gdata;
    }
    public void GUIEvent(int eventType)
    {
		// The event code is recorded before the focus and input checks, so it is stored even when
		// the event is then ignored.
		Control.guiManager.currentGUIStatusType = eventType;
        if (!gdata.isFocus || !Control.inputManager.GetState())
        {
            return;
        }

        // Every accepted event first closes any open tips window and plays the click sound. The
        // unlock event therefore replaces an existing tip rather than stacking another.
        Control.guiManager.CloseGUI(GUIDef.GUI_TipsInfoGUI);
        Control.audioManager.PlayUISound("ui/sg_yx_dianji",false);

        if ( eventType == (int)GeneralEvent.GENERAL_CLOSE) 
        {
            /* 关闭界面 */
            Control.guiManager.CloseGUI(GUIDef.GUI_GeneralSystemGUI);

            // Recommendation data is released after this window closes.
            Control.recommendManager.FreeRecommendData();
        }
		else if( eventType == (int)GeneralEvent.GENERAL_INFO)
        {
            //显示浮动框
            if (floatContent == null) 
            {
                // The card becomes the package manager's selected item and gets the highlight
                // rect. The panel is built with isInPackage false, so it is placed to the right of
                // this slot's background rect. Nothing happens if a panel is already open.
                Control.packageManager.SelectProps = Control.generalManager.SecondaryGeneralCard[iSelectIndex];

                rectSelectGeneral = generalRects[iSelectIndex];
                SetFloatContent(Control.generalManager.SecondaryGeneralCard[iSelectIndex], false);
            }
		}
		else if(eventType == (int)GeneralEvent.GENERAL_RECRUIT )
        {
            //请求招募信息
            if (floatContent == null)
            {
                // Recruiting, the attribute summary, tidying and auto-swallow are all blocked
                // while a panel is open, although Action already disables their buttons.
                Control.generalManager.InitRecruitGeneral(true);
            }
        }
        else if (eventType == (int)GeneralEvent.GENERAL_ATTR)
        {
            //武将属性汇总界面
            if (floatContent == null)
            {
                Control.guiManager.OpenGUI(new GeneralTotalAttrGUI());
            }
        }
        else if (eventType == (int)GeneralEvent.GENERAL_CLEAN)//整理
        {
            //武将背包整理
            if (floatContent == null)
            {
                Control.packageManager.AutoArrangePackage(true, 4, null);
            }
        }
        else if (eventType == (int)GeneralEvent.GENERAL_AUTO_SWALLOW)
        {
            if (floatContent == null)
            {
                // 1-based positions covering the package page on screen. For example, page 2 with
                // 12 per page gives 13 to 24.
                iStartWeiZhi = (handlePackageDrag.GetCurPage - 1) * handlePackageDrag.GetPageCount + 1;
                iEndWeiZhi = iStartWeiZhi + handlePackageDrag.GetPageCount - 1;

                GeneralLoopSwallowQuestion iGUIEvent = new GeneralLoopSwallowQuestion();
                iGUIEvent.SetData(iStartWeiZhi, iEndWeiZhi);

                // Nothing is swallowed here. The range goes to GeneralLoopSwallowQuestion inside a
                // confirmation dialog.
                string str = string.Format("是否确定自动吸收<color=red>当前页</color>" +
                    "所有武将？\n\n（<color={0}>紫色</color>及以上品质不参与一键吸收）",
                    Utils.ColorToHex(CommonText.textColors[5]));
                QuestionGUI question = new QuestionGUI(str, iGUIEvent);
                Control.guiManager.OpenGUI(question);
            }
           
        }
        else if (eventType == (int)GeneralEvent.GENERAL_RECOMMEND)
        {
            if (floatContent == null)
            {
                //打开武将推荐界面
                if (RecommendManager.recommendNPC != null)
                {
                    // With recommendation data already cached, all GUIs are closed and the
                    // recommendation window is opened. Otherwise the data is requested first.
                    Control.guiManager.CloseAllGUI();
                    Control.guiManager.OpenGUI(new RecommendGUI());
                }
                else
                {
                    Control.recommendManager.InitRecommendData(true, null);
                }
            }
        }
        else if (eventType == (int)GeneralEvent.GENERAL_REMOVE_EQ)//卸下
        {
            // The slot is passed 1-based (iSelectIndex + 1) with -1 as the second argument. Then
            // the selection, highlight and panel are all cleared.
            Control.generalManager.ChangeGeneralCard(true, (iSelectIndex + 1), -1);
            rectSelectGeneral = new Rect();
            iSelectIndex = -1;
            floatContent = null;
        }
        else if (eventType == (int)GeneralEvent.GENERAL_EQ)//装备
        {
            // Equipping from the panel passes -1. ReceiveDragProps passes a 1-based slot number
            // when a general is dropped on an empty slot.
            Control.generalManager.HandleChangeGeneral(-1);
            floatContent = null;
        }
        else if (eventType == (int)GeneralEvent.GENERAL_SELL)//出售
        {
            Control.businessManager.HandleSoldToNPC();
            floatContent = null;
        }
        else if (eventType == (int)GeneralEvent.GENERAL_UPGRADE_STARS)//升级星级
        {
            // floatContent is checked before its lGuid is read, and the panel is closed either
            // way.
            if (floatContent != null)
            {
                Control.generalManager.InitGeneralStarUpData(true, floatContent.lGuid);
            }
            floatContent = null;
            
        }
        else if (eventType == (int)GeneralEvent.GENERAL_UNLOCK)//解锁
        {
            // Shows the opening level for the clicked locked slot, but only when cardOpenLevel has
            // an entry at that index.
            if (GeneralManager.cardOpenLevel != null && iSelectIndex < GeneralManager.cardOpenLevel.Length)
            {
                TipsInfoGUI tipsGUI = new TipsInfoGUI(1, 1,
                    GeneralManager.cardOpenLevel[iSelectIndex]+ "级开启",
                    CommonText.textColors[9]);
                Control.guiManager.OpenGUI(tipsGUI);
            }
        }
        else if (eventType == (int)GeneralEvent.DESCRIPTION_STAR)
        {
            // Opens a fixed text explaining upgrades and star levels. It is not blocked by an open
            // panel.
            string str = "1、橙色武将可以消耗将令升级为金色武将，且经验值保持不变；\n\n2、只有金色武将可以消耗将令提升星等，增强属性；\n\n3、两个金将互相吞噬时，经验值叠加，但只保留二者最高星等。";
            ShowInfoGUI showInfo = new ShowInfoGUI(true, str, string.Empty, CommonText.str18leftStyles[2]);

            Control.guiManager.OpenGUI(showInfo);
        }
	
	}
    public void SetFoucs(bool ok) 
    {
		// Unfocused, Action and GUIEvent ignore input and MainWindow dims the screen. The drag
		// handler receives the same focus state.
		gdata.isFocus = ok;
        if (handlePackageDrag != null)
        {
            handlePackageDrag.SetFoucs(ok);
        }
    }
    /// <summary>
    /// Accepts only props whose big type is iEnumBigType[7]. It finds the first slot rect that
    /// contains the mouse. A drop on a locked slot does nothing, a drop on an empty slot equips
    /// into that 1-based slot, and a drop on an occupied slot feeds the dragged item to that card.
    /// For example, a drop on the third slot gives i = 2 and curRightIndex = 3. Every path returns
    /// false.
    /// </summary>
    public bool ReceiveDragProps(Props dragProps, Vector2 mousePosition)
    {
        //只接受道具包指定的东西
        if (dragProps.iBigType != PackageManager.iEnumBigType[7])
        {
            return false;
        }
        int curRightIndex = -1;//当前鼠标放置位置
        for (int i = 0; i < this.generalRects.Length; i++)
        {
            if (this.generalRects[i].Contains(mousePosition))
            {
                curRightIndex = i+1;
                //如果是解锁表
                if (Control.generalManager.SecondaryGeneralCard[i].id == -2)
                {
                }
                //如果是位置表
                else if (Control.generalManager.SecondaryGeneralCard[i].id == -1)
                {
                    Control.generalManager.HandleChangeGeneral(curRightIndex);
                }
                else//如果是本来就存在的人
                {
                    Control.generalManager.HandleGeneralSwallow(false, dragProps, Control.generalManager.SecondaryGeneralCard[i], 1);
                }
                break;
            }
        }
        return false;
    }
    /// <summary>
    /// 初始化需要的数据
    /// </summary>
    /// <param name="isShowCurPackage"></param>
    public void InitToShow(bool isShowCurPackage)
    {
        // The drag handler is created and initialised once with this window's grid geometry. Later
        // calls only refresh its item list.
        if (this.handlePackageDrag == null)
        {
            this.handlePackageDrag = new HandlePackageDrag(this, true,false, true);
            this.handlePackageDrag.SetUnitFormat(true, 1);
            this.handlePackageDrag.Init(
                PackageManager.iEnumPackage[4],
                this.rowCount,
                this.colCount,
                this.firstFrame,
                this.firstNumRect,
                this.rowSpace,
                this.columSpace,
                this.leftBtnRect,
                this.pageNumRect,
                this.rightBtnRect,
                this.firstNameRect);

            this.handlePackageDrag.SetRelationGuiID(GUIDef.GUI_GeneralSystemGUI);
           
        }
        // Refreshes which package items are shown, on every call.
        this.handlePackageDrag.SetAllPropsIndex(PackageManager.iEnumBigType[0],isShowCurPackage);

        // The drag hint turns on if any slot is empty, the player's level is below 35 and the bag
        // has items. The loop stops at the first empty slot, so the timer starts once per call.
        if (Control.generalManager.SecondaryGeneralCard != null)
        {
            foreach (Props props in Control.generalManager.SecondaryGeneralCard)
            {
                if (props.id == -1 && PlayerManager.player.iLevel < 35 && this.handlePackageDrag.IsHavePropsInBag())
                {
                    this.isDrawGuidTips = true;
                    this.fStartShowTipsTime = Time.time;
                    break;
                }
            }
        }
    }
    /// <summary>
    /// Releases the "_big" pictures that MainWindow loads on demand and clears texPicture, so they
    /// reload the next time they are drawn.
    /// </summary>
    private void FreeBigPicture()
    {
        if (Control.generalManager.SecondaryGeneralCard != null)
        {
            for (int i = 0; i < Control.generalManager.SecondaryGeneralCard.Length; i++)
            {
                if (Control.generalManager.SecondaryGeneralCard[i] != null && Control.generalManager.SecondaryGeneralCard[i].texPicture != null)
                {
                    Resource.FreeIcon(Control.generalManager.SecondaryGeneralCard[i].strPictureName + "_big");
                    Control.generalManager.SecondaryGeneralCard[i].texPicture = null;
                }
            }
        }
    }
    /// <summary>
    /// Builds a fresh snapshot of the general's values and decides where the panel goes. If
    /// isInPackage is false and no slot is selected, the panel sits at (0, 0).
    /// </summary>
    public void SetFloatContent(Props general, bool isInPackage)
    {
        floatContent = new FloatContent();
        int x = 0;
        int y = 0;
        if (isInPackage)
        {
            this.iSelectIndex = -1;
            this.rectSelectGeneral = new Rect();
            // Converts the 1-based package position to a position on its page, with a remainder of
            // 0 mapped to 12. For example, iWeiZhi 18 gives 6, so iIndex 5, column 1 and row 1.
            // The panel's right edge then lines up with that cell's left edge, and its top with
            // the cell's top.
            int posTmp = general.iWeiZhi % (rowCount * colCount);
            if (posTmp == 0)
            {
                posTmp = 12;
            }
            int iIndex = posTmp - 1;
            x = (int)(firstFrame.x + (iIndex % colCount) * (firstFrame.width + columSpace))-floatRes.width;
            y = (int)(firstFrame.y + (iIndex - iIndex % colCount) / colCount * (firstFrame.height + rowSpace));

            //将选择的武将特效释放
            if (Control.packageManager.SelectProps != null)
            {
                // Releases the icon of the previously selected item before the package view takes
                // over the selection.
                Resource.FreeIcon(Control.packageManager.SelectProps.strPictureName);
                Control.packageManager.SelectProps.texPicture = null;
            }
        }
        else if (this.iSelectIndex != -1)
        {
            //如果是来自武将表，iSelectIndex
            x = (int)(generalBGRects[this.iSelectIndex].x + generalBGRects[this.iSelectIndex].width);
            // For a card slot, the panel is placed at the right edge of the slot's background
            // rect, level with its top.
            y = (int)generalBGRects[this.iSelectIndex].y;

            //将选择的武将特效释放
            if (Control.packageManager.SelectProps != null)
            {
                Resource.FreeIcon(Control.packageManager.SelectProps.strPictureName);
                Resource.FreeIcon(Control.packageManager.SelectProps.strPictureName + "_big");
                Control.packageManager.SelectProps.texPicture = null;
            }
        }
        this.floatContentRect = new Rect(x, y, floatRes.width, floatRes.height);
        #region price
        // The panel reads only this snapshot, so later changes to the Props are not shown until
        // SetFloatContent runs again.
        floatContent.lGuid = general.id;
        floatContent.strGeneralName = general.strName;
        floatContent.iAttrQuality = (int)general.iAttrQuality;
        floatContent.isEnableLevelUp = general.isEnableUpLevel;
        floatContent.iQuality = general.iQuality;
        floatContent.iLevel = general.iPropsLevel;
        floatContent.iCurExp = general.iCurExp;
        floatContent.iUpExp = general.iUpdateExp;

        // The attribute name is looked up by iThirdype. The switch picks the matching stat, and
        // types not listed leave iAttr at its default of 0.
        floatContent.strAttr = PackageManager.strEnumAttr[general.iThirdype];
        switch (general.iThirdype)
        {
            case 3://血
                floatContent.iAttr = general.iHp;
                break;
            case 4://内力
                floatContent.iAttr = general.iMp;
                break;
            case 7://攻击力
                floatContent.iAttr = general.iAttack;
                break;
            case 8://防御力
                floatContent.iAttr = general.iDefense;
                break;
            case 11://破防
                floatContent.iAttr = general.iPoFang;
                break;
            case 12://命中
                floatContent.iAttr = general.iHit;
                break;
            case 13://闪避
                floatContent.iAttr = general.iDodge;
                break;
            case 14://暴击
                floatContent.iAttr = general.iCrit;
                break;
        }
        #endregion
    }

    /// <summary>
    /// Codes passed as ints to GUIEvent and stored in the GUI manager's currentGUIStatusType.
    /// </summary>
    private enum GeneralEvent
    {
        GENERAL_CLOSE = 0,
        GENERAL_INFO = 1,
        GENERAL_RECRUIT = 2,
        GENERAL_ATTR = 3,
        GENERAL_CLEAN = 4,
        GENERAL_AUTO_SWALLOW = 5,
        GENERAL_RECOMMEND = 6,
        GENERAL_REMOVE_EQ = 7,
        GENERAL_EQ = 8,
        GENERAL_SELL = 9,
        GENERAL_UPGRADE_STARS = 10,
        GENERAL_UNLOCK = 11,
        DESCRIPTION_STAR = 12
    }

    /// <summary>
    /// A copy of one general's values that the detail panel draws from. A non-null instance means
    /// the panel is open.
    /// </summary>
    private class FloatContent
    {
        public long lGuid;
        public string strGeneralName;
        public int iQuality;
        public int iLevel;
        public int iCurExp;
        public int iUpExp;
        public string strAttr;
        public int iAttr;
        public int iAttrQuality;
        public bool isEnableLevelUp;
    }
}
