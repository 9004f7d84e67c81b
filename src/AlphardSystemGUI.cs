/*
 * Draws and runs a Unity IMGUI window for the holy-beast panel. The window shows one of four
 * beasts, its five equipped spirit slots, its six unequipped slots, and three tabs: attributes
 * with a feed bag, wuxing practice, and the bag. Init reads layout rects from GUIResource, loads
 * textures, resets the selection to the first beast, builds the bag drag helper and decides
 * whether the guide runs. Each frame, Draw hands ShowWindow to GUI.Window, and ShowWindow turns
 * every button into an integer code handled by GUIEvent. Action runs the press-hold-release spirit
 * drag in DragCheck and the bag helper's drag. Selection and drag state are shared with
 * AlphardSystemManager and the package manager through their static and Control members, and Close
 * calls Free, which unloads what Init loaded.
 */
using UnityEngine;
using System.Collections.Generic;

public class AlphardSystemGUI : IGUI
{
    //资源
    private GUIResource guiRes;
    /// <summary>
    /// Window record holding id, position, size, isShow and isFocus. Init creates it from the
    /// layout origin and Free sets it to null, so the window must be re-initialised before it is
    /// opened again. Action, ShowWindow's focus handling and the overlay mask all check it for null
    /// before reading isFocus.
    /// </summary>
    private GuiData gdata;

    //跳转类型
    private string[] selStrings = new string[] { "圣兽属性", "星宿五行", "打开背包" };

    /// <summary>
    /// Zero-based index into AlphardSystemManager.aHolyBeast. GUIEvent 3 and 4 keep it between 0
    /// and 3, and each time it changes AlphardSystemManager.iSelectHolyBeastType is set to index +
    /// 1. For example, index 2 means type 3.
    /// </summary>
    private int iSelectHolyBeastIndex = 0;//当前圣兽类型
    /// <summary>
    /// Value returned by GUI.SelectionGrid each frame. It differs from iStoreSelectGrid only in the
    /// frame after the user clicks a new tab, and InitPackageToShow and the guide read this field.
    /// </summary>
    private int iSelectGrid = 0;//点击的选项卡
    /// <summary>
    /// Tab that is actually drawn and used by Action and Open. ShowWindow detects a mismatch with
    /// iSelectGrid and raises GUIEvent(1000), which copies the new tab here and rebuilds the bag.
    /// </summary>
    private int iStoreSelectGrid = 0;//记录的选项卡

    /// <summary>
    /// Same layout rect (index 11) as the QingLong picture. ReceiveDragProps uses it as the drop
    /// area that feeds the current beast.
    /// </summary>
    private Rect rectHolyBeast;
    /// <summary>
    /// Highlighted beast pictures, indexed in the order QingLong, BaiHu, ZhuQue, XuanWu, matching
    /// the four branches in ShowWindow that draw them while flashing.
    /// </summary>
    private Texture2D[] texHolyBeastLight;//圣兽头发点亮

    /// <summary>
    /// Icon rect per equipped slot; index i matches EquipSpirits[i]. The spirit drag, the bag drop
    /// and the click button all hit-test against these five rects.
    /// </summary>
    private Rect[] rectSpiritIcon;//精灵头像
    /// <summary>
    /// Quality frame per equipped slot, indexed like rectSpiritIcon.
    /// </summary>
    private Rect[] rectSpiritQuality;//精灵头像边框
    /// <summary>
    /// Name label rect per equipped slot; ShowWindow draws the name twice here to give it a
    /// one-pixel shadow.
    /// </summary>
    private Rect[] rectSpiritNames;//精灵名字
    /// <summary>
    /// Rect for the positive XiangSheng value of each equipped slot.
    /// </summary>
    private Rect[] rectXiangSheng;//相生
    /// <summary>
    /// Rect for the negative XiangKe value of each equipped slot.
    /// </summary>
    private Rect[] rectXiangKe;//相克
    /// <summary>
    /// Rect for the wuxing marker of each equipped slot, filled when the spirit's iThirdype is 1 to
    /// 5.
    /// </summary>
    private Rect[] rectWuXingIcon;//五行标识

    /// <summary>
    /// Frames of the six unequipped slots, indexed like UnPickSpirits. Slot 0 has its own layout
    /// entry and slots 1 to 5 are laid out in a row by Init.
    /// </summary>
    private Rect[] rectUnPickFram;//未装备边框
    /// <summary>
    /// Wuxing marker rect for each unequipped slot.
    /// </summary>
    private Rect[] rectUnPickWX;//未装备五行
    /// <summary>
    /// Name plate rect for each unequipped slot.
    /// </summary>
    private Rect[] rectUnPickNames;//未装备名字

    /// <summary>
    /// Quality frames indexed by quality 0 to 7. ShowWindow reads only indices 1 to 7.
    /// </summary>
    private Texture2D[] texQualityIcon;//圣灵外框

    //拖动图片效果
    private float startmovespace = 0.15f; // 等待时间
    /// <summary>
    /// Set once CheckStartMove has picked a spirit after the hold delay. DragCheck copies it into
    /// ismoving while the button stays down.
    /// </summary>
    private bool isstartmove = false; // 开始移动最短等待时间已经到达
    /// <summary>
    /// True only between a mouse release and the next Freeden. CheckEndMove handles a drop only
    /// while it is set.
    /// </summary>
    private bool isendmove = false; //button是否释放
    /// <summary>
    /// True while a picked spirit is being dragged. The hold timer in DragCheck stops accumulating
    /// while it is set.
    /// </summary>
    private bool ismoving = false; //窗口是否移动

    /// <summary>
    /// Cursor position at the last drag update. Freeden parks it at (-500, -500) so it lies outside
    /// every slot rect.
    /// </summary>
    private Vector2 mouseposition = new Vector2(); //鼠标位置
    /// <summary>
    /// Cursor position at the last button press. CheckStartMove needs this point and the current
    /// cursor inside the same slot, so a press that began elsewhere cannot pick a spirit by sliding
    /// onto it.
    /// </summary>
    private Vector2 startposition = new Vector2(); //开始位置

    /// <summary>
    /// Offsets subtracted from every cursor read in DragCheck before hit-testing.
    /// </summary>
    private int startpositionX; //开始位置偏差
    private int startpositionY;

    /// <summary>
    /// Seconds the left button has been held. DragCheck adds Time.deltaTime to it and resets it to
    /// 0 on release.
    /// </summary>
    private float startmovedelay = 0f; // 已等待时间

    /// <summary>
    /// Slot being dragged. ShowWindow covers it with the gray mask while MoveSpirit is set, and
    /// Freeden resets it to a zero-size rect.
    /// </summary>
    private Rect grayCoverRect;//灰色遮罩

    /// <summary>
    /// Spirit in the slot under the release point, possibly an empty slot record. CheckWatToDo
    /// compares it with MoveSpirit, and GUIEvent(9) passes both to HandleSpiritDrag.
    /// </summary>
    private Props TargetProps = null;//目标精灵

    /// <summary>
    /// Equipped slot clicked in ShowWindow, stored just before GUIEvent(1) reads it to pick the
    /// spirit whose info is shown.
    /// </summary>
    private int iSelectEquipIndex = -1;//当前选择的装备的界面上坐标
    /// <summary>
    /// Unequipped slot clicked in ShowWindow, stored just before GUIEvent(2) reads it.
    /// </summary>
    private int iSelectUnPickIndex = -1;//当前选择的未装备的界面上坐标

    /// <summary>
    /// Kind of spirit move chosen by CheckWatToDo from where the dragged spirit and the target came
    /// from. GUIEvent(9) reads it.
    /// </summary>
    private AlphardSystemManager.EnumDragType enumDragType;//拖动类型

    /// <summary>
    /// Backs IsAutoCallAndSwallow. Within this class it is only set, and only to true, by the
    /// quick-summon branch of GUIEvent(8); other code reads or clears it through the property.
    /// </summary>
    private bool isAutoCallAndSwallow = false;//自动召唤吞噬
    //背包相关
    private HandlePackageDrag handlePackageDrag = null;
    //第一个格子
    private Rect rectFirstFrame;
    //第一个框的数量显示
    private Rect rectFirstNumRect;

    //拖动容器项
    private int iRowcount = 3;
    /// <summary>
    /// Grid size and spacing defaults. InitPackageToShow overwrites all four for the attribute and
    /// bag tabs before handing them to HandlePackageDrag.
    /// </summary>
    private int iColcount = 4;
    /// <summary>
    /// Horizontal gap between bag cells in pixels. InitPackageToShow derives it from the width
    /// difference of two layout rects.
    /// </summary>
    private int iColumSpace = 6;
    /// <summary>
    /// Vertical gap between bag cells, derived the same way from the heights.
    /// </summary>
    private int iRowSpace = 6;

    //左分页按钮
    private Rect rectLeftBtnRect;
    //页数显示
    private Rect rectPageNumRect;
    //右分页按钮
    private Rect rectRightBtnRect;
    //相关的界面ID
    private int iRelationGUIID = GUIDef.GUI_AlphardSystemGUI;

    //五行属性
    private Rect[] rectWuXingFacotor;
    //点数
    private Rect[] rectPoint;
    //新增
    private Rect[] rectAddPoint;

    //是否闪烁获得圣灵
    private bool isFlashingGetSL = false;
    //闪烁开始时间
    private float fFlashingStartTime = 0f;
    //闪烁时间
    private float fFlashingTime = 4f;
    // Tabs of selStrings that SetSelectGrid can open on.
    public enum ALPHARD_DETAIL
    {
        /// <summary>
        /// Only value of the enum; nothing else in this class reads it.
        /// </summary>
        LEVLE_UP_DETAIL = 1,
    }
    //引导流程
    public enum EnumAlphardGuidStep
    {
        /// <summary>
        /// First guide step, set by CheckStartGuild. DrawGuild points a bobbing hand and a label at
        /// the summon button.
        /// </summary>
        callSpirit = 1,
        /// <summary>
        /// Step in which NextGuildStep animates spirit 1 flying from unequipped slot 1 to equipped
        /// slot 1. The animation is skipped if isEquipGuildHaveDoOnce is set.
        /// </summary>
        equipSpirit = 2,
        /// <summary>
        /// Step that ends the guide by setting isGuildEnd and labels the combat-power line for
        /// fOneStepTime seconds.
        /// </summary>
        zhanliTips = 3,
        /// <summary>
        /// Step that flies the first bag item onto the beast picture. CheckStartGuild can jump
        /// straight here, and it also ends the guide.
        /// </summary>
        feedHolyBeast = 4,
    }

    /// <summary>
    /// Guide active flag. It is decided in CheckStartGuild during Init, and NextGuildStep and
    /// DrawGuild do nothing while it is false.
    /// </summary>
    private bool isShowGuild = false;
    /// <summary>
    /// Seconds each guide hint stays on screen and each fly animation lasts. DrawGuild stops
    /// drawing once Time.time - fStartTime exceeds it.
    /// </summary>
    private float fOneStepTime = 3f;
    /// <summary>
    /// Once true, NextGuildStep ignores later steps. DrawGuild still shows the current step's hint
    /// until its time runs out.
    /// </summary>
    private bool isGuildEnd = false;
    /// <summary>
    /// Current guide step that selects which hint DrawGuild draws. It starts at callSpirit.
    /// </summary>
    private EnumAlphardGuidStep enumGuildStep = EnumAlphardGuidStep.callSpirit;
    /// <summary>
    /// Guide hand and label background, loaded only when the guide starts and unloaded in Free if
    /// present.
    /// </summary>
    private Texture2D texGuildHand;
    private Texture2D texGuildWordBG;
    /// <summary>
    /// Time.time when the current guide step began, reset on every accepted NextGuildStep call.
    /// </summary>
    private float fStartTime = 0f;
    /// <summary>
    /// Public so other code can mark the equip-step animation as already shown. NextGuildStep still
    /// records the step and time, but adds no fly icons when this is true.
    /// </summary>
    public bool isEquipGuildHaveDoOnce = false;
    #region /**********主体流程***********/
    /**
    　　* @功能:  打开界面
    　　* @参数: 无
    　　* @返回值: 无
       * @修改：
    　　*/
    public void Open()
    {
        // Opening only makes the window visible; all loading has already happened in Init.
        gdata.isShow = true;
        // On reopening with the wuxing tab stored, a tip about wuxing points opens alongside the
        // window.
        if (iStoreSelectGrid == 1)
        {
            Control.guiManager.OpenGUI(new TipsInfoGUI(1, 4, "五行点数每增加<color=red>200</color>点，可以极大提高战力哦！", CommonText.textColors[2]));
        }
    }

    /**
     　　* @功能: 关闭界面
     　　* @参数: 无
     　　* @返回值: 无
        * @修改：
     　　*/
    public void Close()
    {
        // Close does nothing beyond Free, so after it this instance needs Init again before Open
        // or Draw.
        Free();
    }

    /**
     　　* @功能: 初始化gui数据
     　　* @参数: 无
     　　* @返回值: 无
        * @修改：
     　　*/
    public void Init()
    {
        // Window id comes from iRelationGUIID, the same id that GUIEvent(0) closes and that the
        // bag helper is given.
        gdata = new GuiData();
        gdata.isShow = false;
        gdata.id = iRelationGUIID;

        // Layout loads first because every rect below and the window's origin and size are copied
        // from it.
        guiRes = new GUIResource("AlphardSystemGUI");
        gdata.x = (int)guiRes.ox;
        gdata.y = (int)guiRes.oy;
        gdata.width = guiRes.width;
        gdata.height = guiRes.height;
        // Beast drop area, copied from the same rect that draws the QingLong picture.
        rectHolyBeast = guiRes.rects[11];
        // Init maps the five equipped slots to scattered layout indices. Entry i of
        // rectXiangSheng, rectXiangKe, rectSpiritIcon, rectSpiritQuality, rectSpiritNames and
        // rectWuXingIcon all belong to slot i, which the server side addresses as i + 1.
        rectXiangSheng=new Rect[5];
        rectXiangSheng[0]=guiRes.rects[160];
        rectXiangSheng[1] = guiRes.rects[156];
        rectXiangSheng[2] = guiRes.rects[154];
        rectXiangSheng[3] = guiRes.rects[152];
        rectXiangSheng[4] = guiRes.rects[158];

        rectXiangKe = new Rect[5];
        rectXiangKe[0] = guiRes.rects[161];
        rectXiangKe[1] = guiRes.rects[157];
        rectXiangKe[2] = guiRes.rects[155];
        rectXiangKe[3] = guiRes.rects[153];
        rectXiangKe[4] = guiRes.rects[159];

        rectSpiritIcon = new Rect[5];
        rectSpiritIcon[0] = guiRes.rects[112];
        rectSpiritIcon[1] = guiRes.rects[109];
        rectSpiritIcon[2] = guiRes.rects[102];
        rectSpiritIcon[3] = guiRes.rects[98];
        rectSpiritIcon[4] = guiRes.rects[106];

        rectSpiritQuality = new Rect[5];
        rectSpiritQuality[0] = guiRes.rects[111];
        rectSpiritQuality[1] = guiRes.rects[108];
        rectSpiritQuality[2] = guiRes.rects[101];
        rectSpiritQuality[3] = guiRes.rects[103];
        rectSpiritQuality[4] = guiRes.rects[105];

        rectSpiritNames = new Rect[5];
        rectSpiritNames[0] = guiRes.rects[232];
        rectSpiritNames[1] = guiRes.rects[230];
        rectSpiritNames[2] = guiRes.rects[228];
        rectSpiritNames[3] = guiRes.rects[201];
        rectSpiritNames[4] = guiRes.rects[234];

        rectWuXingIcon = new Rect[5];
        rectWuXingIcon[0] = guiRes.rects[113];
        rectWuXingIcon[1] = guiRes.rects[110];
        rectWuXingIcon[2] = guiRes.rects[104];
        rectWuXingIcon[3] = guiRes.rects[99];
        rectWuXingIcon[4] = guiRes.rects[107];

        rectUnPickFram = new Rect[6];
        rectUnPickWX = new Rect[6];
        rectUnPickNames = new Rect[6];

        // Slot 0 of the unequipped row uses its own layout entries instead of the computed row.
        rectUnPickFram[0] = guiRes.rects[229];
        rectUnPickWX[0] = guiRes.rects[237];
        rectUnPickNames[0] = guiRes.rects[231];

        // Slots 1 to 5 copy the rects at 60, 68 and 215 and shift them right by (i - 1) widths of
        // rects[64]. For example, slot 3 sits two widths right of slot 1, and slot 1 sits exactly
        // on the template.
        for (int i = 1; i < rectUnPickFram.Length; i++)
        {
            float fOffsetWidth = (i - 1) * guiRes.rects[64].width;
            rectUnPickFram[i] = new Rect(guiRes.rects[60].x + fOffsetWidth, guiRes.rects[60].y, guiRes.rects[60].width, guiRes.rects[60].height);
            rectUnPickWX[i] = new Rect(guiRes.rects[68].x + fOffsetWidth, guiRes.rects[68].y, guiRes.rects[68].width, guiRes.rects[68].height);
            rectUnPickNames[i] = new Rect(guiRes.rects[215].x + fOffsetWidth, guiRes.rects[215].y, guiRes.rects[215].width, guiRes.rects[215].height);
        }

        // Entry i is the row of wuxing factor i. DrawWuXing draws the element labels at rects 165,
        // 169, 173, 177 and 181 beside these rows.
        rectWuXingFacotor = new Rect[5];
        rectWuXingFacotor[0] = guiRes.rects[166];
        rectWuXingFacotor[1] = guiRes.rects[170];
        rectWuXingFacotor[2] = guiRes.rects[174];
        rectWuXingFacotor[3] = guiRes.rects[178];
        rectWuXingFacotor[4] = guiRes.rects[182];

        rectPoint = new Rect[5];
        rectPoint[0] = guiRes.rects[167];
        rectPoint[1] = guiRes.rects[171];
        rectPoint[2] = guiRes.rects[175];
        rectPoint[3] = guiRes.rects[179];
        rectPoint[4] = guiRes.rects[183];

        rectAddPoint = new Rect[5];
        rectAddPoint[0] = guiRes.rects[168];
        rectAddPoint[1] = guiRes.rects[172];
        rectAddPoint[2] = guiRes.rects[176];
        rectAddPoint[3] = guiRes.rects[180];
        rectAddPoint[4] = guiRes.rects[184];

        // Quality frames loaded from Resources; Free unloads every entry of this array.
        texQualityIcon = new Texture2D[8];
        texQualityIcon[0] = (Texture2D)Resources.Load("UI3/sys1_shengshou_suo", typeof(Texture2D));
        texQualityIcon[1] = (Texture2D)Resources.Load("UI3/sys1_shengshou_hui", typeof(Texture2D));
        texQualityIcon[2] = (Texture2D)Resources.Load("UI3/sys1_shengshou_bai", typeof(Texture2D));
        texQualityIcon[3] = (Texture2D)Resources.Load("UI3/sys1_shengshou_lv", typeof(Texture2D));
        texQualityIcon[4] = (Texture2D)Resources.Load("UI3/sys1_shengshou_lan", typeof(Texture2D));
        texQualityIcon[5] = (Texture2D)Resources.Load("UI3/sys1_shengshou_zi", typeof(Texture2D));
        texQualityIcon[6] = (Texture2D)Resources.Load("UI3/sys1_shengshou_cheng", typeof(Texture2D));
        texQualityIcon[7] = (Texture2D)Resources.Load("UI3/sys1_shengshou_jin", typeof(Texture2D));

        // Highlighted beast pictures, loaded in the order ShowWindow indexes them.
        texHolyBeastLight = new Texture2D[4];
        texHolyBeastLight[0] = (Texture2D)Resources.Load("UI3/sys1_shengshou_qinglong_1", typeof(Texture2D));
        texHolyBeastLight[1] = (Texture2D)Resources.Load("UI3/sys1_shengshou_baihu_1", typeof(Texture2D));
        texHolyBeastLight[2] = (Texture2D)Resources.Load("UI3/sys1_shengshou_zhuque_1", typeof(Texture2D));
        texHolyBeastLight[3] = (Texture2D)Resources.Load("UI3/sys1_shengshou_xuanwu_1", typeof(Texture2D));

        // Loaded with true here and released with false in Free; the two sets of calls must stay
        // paired.
        CommonTexture2.LoadWuXingIcon(true);
        CommonTexture2.LoadPropsColorBGSquare(true);
        CommonTexture2.LoadGrayCoverSquare(true);
        CommonTexture2.LoadSelectFrameSquare(true);

        // Quality experience data is prepared before any spirit info can be opened from this
        // window.
        Control.alphardSystemManager.InitSpiritQualityExp();//初始化品质升级经验
        // Each Init returns to the first beast, type 1, so the bag filter and the guide check
        // below see that beast.
        iSelectHolyBeastIndex = 0;
        AlphardSystemManager.iSelectHolyBeastType = 1;//每次开启界面的时候默认当前选项为青龙圣兽

        // Builds the bag helper for the current tab. It has to run after the layout is loaded and
        // before CheckStartGuild, which asks the helper for bag contents.
        InitPackageToShow();


        // Refreshes iHaveCount for every practice tier that costs an item, so DrawWuXing can
        // colour the cost without querying the package each frame. In this class the counts are
        // only refreshed here.
        if (AlphardSystemManager.aGrowCost != null)
        {
            for (int i = 0; i < AlphardSystemManager.aGrowCost.Length; i++)
            {
                if (AlphardSystemManager.aGrowCost[i] == null)
                    continue;
                int iPropsId = AlphardSystemManager.aGrowCost[i].iCostPropsID;
                if (iPropsId > 0)
                {
                    AlphardSystemManager.aGrowCost[i].iHaveCount=Control.packageManager.GetPropsNumByID(iPropsId, PackageManager.iEnumPackage[1]);
                }
            }
        }
        // Clears any one-key practice state, so the one-key button starts in its idle form.
        AlphardSystemManager.isPracticeWuXingOneKey = false;
        AlphardSystemManager.iPracticeWuXingTimes = 0;

        // Runs last because it needs the beast data, the selected index and the bag helper set up
        // above.
        CheckStartGuild();
    }

    /**
     　　* @功能: 清除数据
     　　* @参数: 无
     　　* @返回值: 无
        * @修改：
     　　*/
    void Free()
    {
        // Dropping gdata makes Action skip its work even if it is called again.
        gdata = null;
        if (guiRes != null)
        {
            guiRes.Free();
            guiRes = null;
        }
        // Frees the textures Init loaded through Resources.Load.
        if (texQualityIcon != null)
        {
            for (int i = 0; i < texQualityIcon.Length; i++)
            {
                Resources.UnloadAsset(texQualityIcon[i]);
             
            }
            texQualityIcon = null;
        }
        if (texHolyBeastLight != null)
        {
            for (int i = 0; i < texHolyBeastLight.Length; i++)
            {
                Resources.UnloadAsset(texHolyBeastLight[i]);             
            }
            texHolyBeastLight = null;
        }
        // The bag helper frees its own resources before the reference is cleared.
        if (handlePackageDrag!=null)
        {
            handlePackageDrag.Free();
            handlePackageDrag = null;
        }
        // Releases the shared textures that Init loaded with true.
        CommonTexture2.LoadWuXingIcon(false);
        CommonTexture2.LoadPropsColorBGSquare(false);
        CommonTexture2.LoadGrayCoverSquare(false);
        CommonTexture2.LoadSelectFrameSquare(false);
        // Frees the spirit icons that ShowWindow loaded lazily for every beast.
        FreeIcons();
        Graphics.FreeFlyIconAndString();
        // Stops any one-key practice when the window goes away.
        AlphardSystemManager.isPracticeWuXingOneKey = false;
        AlphardSystemManager.iPracticeWuXingTimes = 0;

        // Guide textures exist only if CheckStartGuild started a guide, hence the null checks.
        if (texGuildHand != null)
        {
            Resources.UnloadAsset(texGuildHand);
        }
        if (texGuildWordBG != null)
        {
            Resources.UnloadAsset(texGuildWordBG);
        }
    }

    /**
    　　* @功能: action行为
    　　* @参数: 无
    　　* @返回值: 无
       * @修改：
    　　*/
    public void Action()
    {
        // Input is processed only while this window has focus.
        if (gdata != null && gdata.isFocus)
        {

            // Spirit drags run every focused frame, whatever tab is shown.
            DragCheck();
            // The bag drag is skipped on the wuxing tab (1), which draws no bag.
            if (handlePackageDrag != null&&iStoreSelectGrid!=1)
            {
                handlePackageDrag.DragCheck();
            }
            // Keeps the beast flashing for fFlashingTime seconds after FlyGetShengLing stamps
            // fFlashingStartTime. With the start at 0, it also flashes during the first 4 seconds
            // of Time.time. For example, a stamp at 10.0 flashes until 14.0.
            if (Time.time-fFlashingStartTime<=fFlashingTime)
            {
                isFlashingGetSL = true;
            }
            else
            {
                isFlashingGetSL = false;
            }
        }
    }

    /// <summary>
    /// 拖动检查
    /// </summary>
    public void DragCheck()
    {
        //////////////////////detect mouse down time 设置检查拖放item时间//////////////////////
        if (startmovedelay < startmovespace && Control.inputManager.GetMouseButton(0) && !ismoving)
        {
            // The hold timer grows only while the button is down, no drag is moving and the delay
            // has not yet reached startmovespace.
            startmovedelay += Time.deltaTime; // 保存已经等待时间在timer

            // A pick is tried as soon as the held time comes within 0.01 of startmovespace. At 60
            // fps, deltaTime is about 0.0167, so the ninth frame reaches about 0.150, which is
            // above 0.14, and triggers the pick.
            if (startmovedelay > (startmovespace - 0.01))
            {
                //拖动坐标
                mouseposition = new Vector2(Control.inputManager.GetPosition ().x - startpositionX,Control.inputManager.GetPosition ().y  - startpositionY);

                // A successful CheckStartMove has already set MoveSpirit and the gray cover.
                if (isstartmove == false && CheckStartMove(mouseposition))
                { //在拖放item最低时间后才能开始拖放
                    isstartmove = true;//开始移动
                }
                else
                {
                    isstartmove = false;
                }
            }
        }
        ///////////////////detect mouse keep down and move mouse///////////////////////
        if (startmovedelay > startmovespace && Control.inputManager.GetMouseButton(0))
        { //检查鼠标keep按著并拖动
            if (isstartmove)
            {
                ismoving = true;
            }
            else
            {
                ismoving = false;
            }

            mouseposition.x = Control.inputManager.GetPosition().x - startpositionX;
            mouseposition.y = Control.inputManager.GetPosition().y - startpositionY;
        }
        ////////////////////////detect mouse up///////////////////////////
        if (Control.inputManager.GetMouseButtonDown(0))//按下
        {
            // Records the press point that CheckStartMove compares against, and clears the flags
            // of any earlier drag.
            startposition.x = Control.inputManager.GetPosition().x - startpositionX;
            startposition.y = Control.inputManager.GetPosition().y - startpositionY;

            ismoving = false;

            isendmove = false;
            isstartmove = false;
        }
        // On release the timer resets, and isendmove is set before CheckEndMove because
        // CheckEndMove ignores drops without it.
        if (Control.inputManager.GetMouseButtonUp(0))//抬起
        {
            mouseposition.x = Control.inputManager.GetPosition().x - startpositionX;
            mouseposition.y = Control.inputManager.GetPosition().y - startpositionY;

            startmovedelay = 0;
            isstartmove = false;

            isendmove = true;
            ismoving = false;

            // A release with nothing picked only clears the drag state.
            if (Control.alphardSystemManager.MoveSpirit!=null)
            {
                CheckEndMove(mouseposition);
            }
            else
            {
                Freeden();
            }
        }
    }

    /// <summary>
    /// 检查是否开始移动
    /// </summary>
    /// <param name="position"></param>
    /// <returns></returns>
    private bool CheckStartMove(Vector2 position)
    {
        // Picks the spirit under the cursor, checking equipped slots first and then unequipped
        // ones. Empty slots (null, or id <= 0 for equipped and id < 0 for unequipped) cannot be
        // picked.
        if (AlphardSystemManager.aHolyBeast==null||AlphardSystemManager.aHolyBeast[iSelectHolyBeastIndex] == null)
            return false;
        //圣兽头像上的精灵
        if (AlphardSystemManager.aHolyBeast[iSelectHolyBeastIndex].EquipSpirits!=null)
        {
            for (int i = 0; i < AlphardSystemManager.aHolyBeast[iSelectHolyBeastIndex].EquipSpirits.Length; i++)
            {
                // Equipped slots with no spirit (id 0 or below) cannot be picked.
                if (AlphardSystemManager.aHolyBeast[iSelectHolyBeastIndex].EquipSpirits[i] == null || AlphardSystemManager.aHolyBeast[iSelectHolyBeastIndex].EquipSpirits[i].id <= 0)
                    continue;
                // Hit-testing needs both the press point and the current point inside the same
                // slot icon.
                if (rectSpiritIcon[i].Contains(position) && rectSpiritIcon[i].Contains(startposition))
                {
                    // An iPosition of -1 means unset, so it is filled with the 1-based slot
                    // number; slot 0 becomes position 1.
                    if (AlphardSystemManager.aHolyBeast[iSelectHolyBeastIndex].EquipSpirits[i].iPosition == -1)
                    {
                        AlphardSystemManager.aHolyBeast[iSelectHolyBeastIndex].EquipSpirits[i].iPosition = i + 1;//为了处理新增
                    }
                    // The picked spirit becomes the shared MoveSpirit, which drives the gray cover
                    // and the highlight frames, and the package manager's SelectProps.
                    Control.alphardSystemManager.MoveSpirit = AlphardSystemManager.aHolyBeast[iSelectHolyBeastIndex].EquipSpirits[i];
                    Control.packageManager.SelectProps=AlphardSystemManager.aHolyBeast[iSelectHolyBeastIndex].EquipSpirits[i];
                    // The gray mask covers the slot the drag started from.
                    grayCoverRect = rectSpiritIcon[i];
                    return true;
                }
            }
        }
        if (AlphardSystemManager.aHolyBeast[iSelectHolyBeastIndex].UnPickSpirits!=null)
        {
            for (int i = 0; i < AlphardSystemManager.aHolyBeast[iSelectHolyBeastIndex].UnPickSpirits.Length; i++)
            {
                if (AlphardSystemManager.aHolyBeast[iSelectHolyBeastIndex].UnPickSpirits[i] == null || AlphardSystemManager.aHolyBeast[iSelectHolyBeastIndex].UnPickSpirits[i].id < 0)
                    continue;
                if (rectUnPickFram[i].Contains(position) && rectUnPickFram[i].Contains(startposition))
                {
                    // Unequipped spirits store a 0-based iWeiZhi, unlike the 1-based iPosition of
                    // equipped ones.
                    if (AlphardSystemManager.aHolyBeast[iSelectHolyBeastIndex].UnPickSpirits[i].iWeiZhi == -1)
                    {
                        AlphardSystemManager.aHolyBeast[iSelectHolyBeastIndex].UnPickSpirits[i].iWeiZhi = i;
                    }
                    Control.alphardSystemManager.MoveSpirit = AlphardSystemManager.aHolyBeast[iSelectHolyBeastIndex].UnPickSpirits[i];
                    Control.packageManager.SelectProps = AlphardSystemManager.aHolyBeast[iSelectHolyBeastIndex].UnPickSpirits[i];
                    // The cover rect is the unequipped frame instead of an icon rect.
                    grayCoverRect = rectUnPickFram[i];
                    return true;
                }
            }
        }
        return false;
    }

    /// <summary>
    /// 检查拖动结束
    /// </summary>
    /// <param name="position"></param>
    private void CheckEndMove(Vector2 position)
    {
        // Drops are ignored on a beast whose iPlayerLevel is -1, the same marker GUIEvent 3 and 4
        // treat as not open.
        if (AlphardSystemManager.aHolyBeast == null || AlphardSystemManager.aHolyBeast[iSelectHolyBeastIndex] == null || AlphardSystemManager.aHolyBeast[iSelectHolyBeastIndex].iPlayerLevel == -1)
            return;
        //圣兽头像上的精灵
        if (AlphardSystemManager.aHolyBeast[iSelectHolyBeastIndex].EquipSpirits!=null)
        {
            for (int i = 0; i < AlphardSystemManager.aHolyBeast[iSelectHolyBeastIndex].EquipSpirits.Length; i++)
            {
                // Every equipped slot whose icon contains the release point becomes a target,
                // empty slots included; CheckWatToDo tells empty targets apart by id.
                if (isendmove && rectSpiritIcon[i].Contains(position))
                {
                    // The target is stored in a field because CheckWatToDo and then GUIEvent(9)
                    // read it without parameters.
                    TargetProps = AlphardSystemManager.aHolyBeast[iSelectHolyBeastIndex].EquipSpirits[i];
                    // Same 1-based position fill as in CheckStartMove, so a target in slot 2 gets
                    // position 3.
                    if (TargetProps.iPosition == -1)
                    {
                        TargetProps.iPosition = i + 1;//为了处理新增
                    }
                    CheckWatToDo();
                }
            }
        }
        //未装备的精灵
        if (AlphardSystemManager.aHolyBeast[iSelectHolyBeastIndex].UnPickSpirits!=null)
        {
            for (int i = 0; i < AlphardSystemManager.aHolyBeast[iSelectHolyBeastIndex].UnPickSpirits.Length; i++)
            {
                // CheckWatToDo ends in Freeden, which clears isendmove. A drop already handled by
                // the loop above therefore makes every check in this loop false.
                if (isendmove)
                {
                    if (rectUnPickFram[i].Contains(position))
                    {
                        if (rectUnPickFram[i].Contains(position))
                        {
                            TargetProps = AlphardSystemManager.aHolyBeast[iSelectHolyBeastIndex].UnPickSpirits[i];
                            // An unset iWeiZhi on the target is filled with its 0-based index.
                            if (TargetProps.iWeiZhi == -1)
                            {
                                TargetProps.iWeiZhi = i;
                            }
                            CheckWatToDo();
                           
                        }
                    }
                    else if (i == rectUnPickFram.Length - 1)
                    {
                        Freeden();
                    }
                }

            }
        }
        
        
    }

    /// <summary>
    /// 清除
    /// </summary>
    private void Freeden()
    {
        // Parks the cursor where no slot rect can contain it.
        mouseposition.x = -500f;
        mouseposition.y = -500f;
        isendmove = false;
        ismoving = false;
        isstartmove = false;
        // A zero-size cover rect draws nothing.
        grayCoverRect = default(Rect);
        // With MoveSpirit null, ShowWindow stops drawing the mask and highlights, and the next
        // release takes the plain Freeden branch in DragCheck.
        Control.alphardSystemManager.MoveSpirit = null;
    }

    /// <summary>
    /// 设置拖动处理类型
    /// </summary>
    private void CheckWatToDo()
    {
        // Dropping a spirit onto one with the same id, such as itself, cancels the drag.
        if (Control.alphardSystemManager.MoveSpirit.id == TargetProps.id)
        {
            Freeden();
            return;
        }
        //从装备精灵开始
        if (Control.alphardSystemManager.MoveSpirit.iFromWhere == EnumFromWhere.EquipSpirit)
        {
            if (TargetProps.iFromWhere == EnumFromWhere.EquipSpirit)
            {
                if (TargetProps.id > 0)
                {
                    enumDragType = AlphardSystemManager.EnumDragType.E2E;
                    // GUIEvent(9) runs before the Freeden at the end, while MoveSpirit and
                    // TargetProps still hold this drop.
                    GUIEvent(9);
                }
                else
                {
                    enumDragType = AlphardSystemManager.EnumDragType.E2UE;
                    GUIEvent(9);
                }
            }
        }
        if (Control.alphardSystemManager.MoveSpirit.iFromWhere == EnumFromWhere.UnPickSpirit)
        {
            if (TargetProps.iFromWhere == EnumFromWhere.EquipSpirit)//未装备拖动到装备上
            {
                if (TargetProps.id > 0)
                {
                    enumDragType = AlphardSystemManager.EnumDragType.UP2E;
                    GUIEvent(9);
                }
                else
                {
                    enumDragType = AlphardSystemManager.EnumDragType.UP2UE;
                    GUIEvent(9);
                }
            }
            // An empty unequipped target (id 0 or below) sets no type, so that drop is only
            // cleared.
            if (TargetProps.iFromWhere == EnumFromWhere.UnPickSpirit)//未装备拖动到未装备上
            {
                if (TargetProps.id > 0)
                {
                    enumDragType = AlphardSystemManager.EnumDragType.UP2UP;
                    GUIEvent(9);
                }
            }
        }
        // Every path out of here resets the drag state, whether or not an event was sent.
        Freeden();
    }

    #endregion 主体流程
    #region /***********主要被调方法******************/

    /**
	　　* @功能: 绘制界面
	　　* @参数: 无
	　　* @返回值: 无
       * @修改：
	　　*/
	public void Draw()
    {
        // The window is drawn every frame it is shown, with no frame style, and pulled to the
        // front so overlays from other windows stay below it.
        if (gdata.isShow == true)
        {
            GUI.Window(gdata.id, new Rect(gdata.x, gdata.y, gdata.width, gdata.height), ShowWindow, string.Empty ,GUIStyle.none );
            GUI.BringWindowToFront(gdata.id);     
        }
    }

    /**
     　　* @功能: 绘制公共部分
     　　* @参数: 无
     　　* @返回值: 无
        * @修改：
     　　*/

    private void ShowWindow(int windowID)
    {
        //绘制最底层公共背景
        Graphics.DrawUIGB(0);
        //中部背景
        GUI.DrawTexture(guiRes.rects[5], guiRes.images[5]);
        //绘制上部地图底框
        GUI.DrawTexture(guiRes.rects[3], guiRes.images[3]);
        //绘制下部底框
        GUI.DrawTexture(guiRes.rects[4], guiRes.images[4]);
        //画五个圣兽缺省底图
        GUI.DrawTexture(guiRes.rects[8], guiRes.images[8]);
        //画常规精灵缺省底图
        GUI.DrawTexture(guiRes.rects[39], guiRes.images[39]);
        //画普通精灵缺省底图
        GUI.DrawTexture(guiRes.rects[40], guiRes.images[40]);
        //画高级精灵缺省底图
        GUI.DrawTexture(guiRes.rects[41], guiRes.images[41]);
        //画五行精灵缺省底图
        GUI.DrawTexture(guiRes.rects[45], guiRes.images[45]);
        //画天官精灵缺省底图
        GUI.DrawTexture(guiRes.rects[46], guiRes.images[46]);
        //画青龙圣兽缺省底图
        GUI.DrawTexture(guiRes.rects[16], guiRes.images[3]);
        //画白虎圣兽缺省底图
        GUI.DrawTexture(guiRes.rects[17], guiRes.images[4]);
        //画朱雀圣兽缺省底图
        GUI.DrawTexture(guiRes.rects[18], guiRes.images[8]);
        //画玄武圣兽缺省底图
        GUI.DrawTexture(guiRes.rects[19], guiRes.images[39]);
        //画黄龙圣兽缺省底图
        GUI.DrawTexture(guiRes.rects[20], guiRes.images[40]);

        // Rects 16 to 23 reuse images stored under other layout indices rather than their own.
        GUI.DrawTexture(guiRes.rects[21], guiRes.images[41]);
        //画帝释缺省底图       
        GUI.DrawTexture(guiRes.rects[22], guiRes.images[45]);
        //马王缺省底图
        GUI.DrawTexture(guiRes.rects[23], guiRes.images[46]);
        //绘制背景底线
        GUI.DrawTexture(guiRes.rects[2], guiRes.images[2]);

        //绘制圣兽
        if (AlphardSystemManager.aHolyBeast != null && AlphardSystemManager.aHolyBeast[iSelectHolyBeastIndex] != null)
        {
            // The beast flashes while a bag item of big type 5 and consume type 22 is being
            // dragged. That is the item ReceiveDragProps feeds to the beast when it lands on
            // rectHolyBeast. The beast also flashes during the FlyGetShengLing window.
            bool isFlashing = false;
            if (Control.packageManager.MoveProps!=null)
            {
                if(Control.packageManager.MoveProps.iBigType==PackageManager.iEnumBigType[5] && Control.packageManager.MoveProps.iSecondType==PackageManager.iEnumConsumeType[22])
                    isFlashing = true;
            }
            // Each of the four types has its own picture rect and highlight texture. A beast of
            // any other type gets no picture and no name label.
            if (AlphardSystemManager.aHolyBeast[iSelectHolyBeastIndex].iType == HolyBeast.HolyBeastType.QingLong)
            {
                if (isFlashing||isFlashingGetSL)
                    Graphics.DrawFlashTexture(guiRes.rects[11], texHolyBeastLight[0]);
                else
                    GUI.DrawTexture(guiRes.rects[11], guiRes.images[11]);
                // The beast name is drawn in the same rect for every type.
                GUI.Label(guiRes.rects[100], "青龙圣兽", CommonText.str22middleStyles[0]);
            }
            else if (AlphardSystemManager.aHolyBeast[iSelectHolyBeastIndex].iType == HolyBeast.HolyBeastType.BaiHu)
            {
                if (isFlashing || isFlashingGetSL)
                    Graphics.DrawFlashTexture(guiRes.rects[6], texHolyBeastLight[1]);
                else
                    GUI.DrawTexture(guiRes.rects[6], guiRes.images[6]);
                GUI.Label(guiRes.rects[100], "白虎圣兽", CommonText.str22middleStyles[0]);
            }
            else if (AlphardSystemManager.aHolyBeast[iSelectHolyBeastIndex].iType == HolyBeast.HolyBeastType.ZhuQue)
            {
                if (isFlashing || isFlashingGetSL)
                    Graphics.DrawFlashTexture(guiRes.rects[59], texHolyBeastLight[2]);
                else
                    GUI.DrawTexture(guiRes.rects[59], guiRes.images[59]);
                GUI.Label(guiRes.rects[100], "朱雀圣兽", CommonText.str22middleStyles[0]);
            }
            else if (AlphardSystemManager.aHolyBeast[iSelectHolyBeastIndex].iType == HolyBeast.HolyBeastType.XuanWu)
            {
                if (isFlashing || isFlashingGetSL)
                    Graphics.DrawFlashTexture(guiRes.rects[58], texHolyBeastLight[3]);
                else
                    GUI.DrawTexture(guiRes.rects[58], guiRes.images[58]);
                GUI.Label(guiRes.rects[100], "玄武圣兽", CommonText.str22middleStyles[0]);
            }
            //绘制精灵
            if (AlphardSystemManager.aHolyBeast[iSelectHolyBeastIndex].iPlayerLevel != -1 && AlphardSystemManager.aHolyBeast[iSelectHolyBeastIndex].EquipSpirits!=null)
            {
                // The first pass draws only the flashing XiangSheng and XiangKe markers, so the
                // frames, icons and text of the second pass are drawn over them. Slots beyond
                // index 4 are skipped because the layout has five.
                for (int i = 0; i < AlphardSystemManager.aHolyBeast[iSelectHolyBeastIndex].EquipSpirits.Length; i++)
                {
                    if (AlphardSystemManager.aHolyBeast[iSelectHolyBeastIndex].EquipSpirits[i] == null || AlphardSystemManager.aHolyBeast[iSelectHolyBeastIndex].EquipSpirits[i].id <= 0 || i >= 5)
                        continue;

                    float fxiangsheng = AlphardSystemManager.aHolyBeast[iSelectHolyBeastIndex].EquipSpirits[i].fSpiritXiangSheng;
                    float fxiangke = AlphardSystemManager.aHolyBeast[iSelectHolyBeastIndex].EquipSpirits[i].fSpiritXiangke;
                    // Each slot uses a fixed pair of layout images: slot 0 uses 93 for XiangSheng
                    // and 95 for XiangKe, slot 1 uses 88 and 96, and so on.
                    if (i == 0)
                    {
                        if (fxiangsheng > 0)
                        {
                            Graphics.DrawFlashTexture(guiRes.rects[93], guiRes.images[93]);
                        }
                        if (fxiangke > 0)
                        {
                            Graphics.DrawFlashTexture(guiRes.rects[95], guiRes.images[95]);
                        }
                    }
                    if (i == 1)
                    {
                        if (fxiangsheng > 0)
                        {
                            Graphics.DrawFlashTexture(guiRes.rects[88], guiRes.images[88]);
                        }
                        if (fxiangke > 0)
                        {
                            Graphics.DrawFlashTexture(guiRes.rects[96], guiRes.images[96]);
                        }
                    }
                    if (i == 2)
                    {
                        if (fxiangsheng > 0)
                        {
                            Graphics.DrawFlashTexture(guiRes.rects[90], guiRes.images[90]);
                        }
                        if (fxiangke > 0)
                        {
                            Graphics.DrawFlashTexture(guiRes.rects[94], guiRes.images[94]);
                        }
                    }
                    if (i == 3)
                    {
                        if (fxiangsheng > 0)
                        {
                            Graphics.DrawFlashTexture(guiRes.rects[91], guiRes.images[91]);
                        }
                        if (fxiangke > 0)
                        {
                            Graphics.DrawFlashTexture(guiRes.rects[89], guiRes.images[89]);
                        }
                    }
                    if (i == 4)
                    {
                        if (fxiangsheng > 0)
                        {
                            Graphics.DrawFlashTexture(guiRes.rects[92], guiRes.images[92]);
                        }
                        if (fxiangke > 0)
                        {
                            Graphics.DrawFlashTexture(guiRes.rects[97], guiRes.images[97]);
                        }
                    }
                }
            }
            // The second pass draws the quality frame, name, icon, wuxing marker and values, plus
            // an invisible click button, for every occupied slot below 5.
            if (AlphardSystemManager.aHolyBeast[iSelectHolyBeastIndex].iPlayerLevel != -1&&AlphardSystemManager.aHolyBeast[iSelectHolyBeastIndex].EquipSpirits!=null)
            {
                for (int i = 0; i < AlphardSystemManager.aHolyBeast[iSelectHolyBeastIndex].EquipSpirits.Length; i++)
                {
                    if(AlphardSystemManager.aHolyBeast[iSelectHolyBeastIndex].EquipSpirits[i]==null||AlphardSystemManager.aHolyBeast[iSelectHolyBeastIndex].EquipSpirits[i].id <=0||i>= 5)
                        continue;
                    int iQuality = AlphardSystemManager.aHolyBeast[iSelectHolyBeastIndex].EquipSpirits[i].iQuality;
                    // Quality selects both the frame texture and the name colour style. A quality
                    // outside 1 to 7 draws neither frame nor name.
                    if (iQuality >= 1 && iQuality <= 7)
                    {
                        GUI.DrawTexture(rectSpiritQuality[i], texQualityIcon[iQuality]);
                        string strName = AlphardSystemManager.aHolyBeast[iSelectHolyBeastIndex].EquipSpirits[i].strName;
                        string strLevel = "Lv" + AlphardSystemManager.aHolyBeast[iSelectHolyBeastIndex].EquipSpirits[i].iPropsLevel;
                        // The name is drawn once in style 11, offset by one pixel, then again in
                        // the quality colour on top as a shadow.
                        GUI.Label(new Rect(rectSpiritNames[i].x + 1, rectSpiritNames[i].y + 1, rectSpiritNames[i].width, rectSpiritNames[i].height), strName + strLevel, CommonText.str14middleStyles[11]);
                        GUI.Label(rectSpiritNames[i], strName + strLevel, CommonText.str14middleStyles[iQuality]);
                    }
                    // The large icon is loaded lazily. The frame that finds it null only requests
                    // name + "_big" through Resource.GetIcon, and it is drawn from the next frame.
                    // FreeIcons releases it under the same name.
                    if (AlphardSystemManager.aHolyBeast[iSelectHolyBeastIndex].EquipSpirits[i].texBigPicture != null)
                    {
                        GUI.DrawTexture(rectSpiritIcon[i], AlphardSystemManager.aHolyBeast[iSelectHolyBeastIndex].EquipSpirits[i].texBigPicture);
                    }
                    else
                    {
                        if (AlphardSystemManager.aHolyBeast[iSelectHolyBeastIndex].EquipSpirits[i].strPictureName != string.Empty)
                        {
                            AlphardSystemManager.aHolyBeast[iSelectHolyBeastIndex].EquipSpirits[i].texBigPicture = Resource.GetIcon(AlphardSystemManager.aHolyBeast[iSelectHolyBeastIndex].EquipSpirits[i].strPictureName + "_big");
                        }
                    }
                    int iThirdType = AlphardSystemManager.aHolyBeast[iSelectHolyBeastIndex].EquipSpirits[i].iThirdype;
                    // iThirdype 1 to 5 selects the wuxing icon; other values draw no marker.
                    if (iThirdType >= 1 && iThirdType <= 5)
                    {
                        GUI.DrawTexture(rectWuXingIcon[i], CommonTexture2.TexWuXingIcon[iThirdType]);
                    }
                    // Positive values are printed with a leading + and -, so 12.5 shows as +12.5
                    // or -12.5.
                    if (AlphardSystemManager.aHolyBeast[iSelectHolyBeastIndex].EquipSpirits[i].fSpiritXiangSheng > 0f)
                    {                        
                        GUI.Label(rectXiangSheng[i], "+" + AlphardSystemManager.aHolyBeast[iSelectHolyBeastIndex].EquipSpirits[i].fSpiritXiangSheng, CommonText.str14middleStyles[10]);
                    }
                    if (AlphardSystemManager.aHolyBeast[iSelectHolyBeastIndex].EquipSpirits[i].fSpiritXiangke>0f)
                    {
                        GUI.Label(rectXiangKe[i], "-" + AlphardSystemManager.aHolyBeast[iSelectHolyBeastIndex].EquipSpirits[i].fSpiritXiangke, CommonText.str14middleStyles[8]);
                    }
                    // An invisible button over the icon opens the spirit's info through
                    // GUIEvent(1) after recording which slot was clicked.
                    if (GUI.Button(rectSpiritIcon[i], string.Empty, CommonStyle.rectEmptyButtonStyle))
                    {
                        iSelectEquipIndex = i;
                        GUIEvent(1);
                    }
                }
            }
        }
        //钻石
        GUI.DrawTexture(guiRes.rects[1], guiRes.images[1]);
        GUI.DrawTexture(guiRes.rects[10], guiRes.images[10]);
        // Currency amounts are read live from the player each frame.
        GUI.Label(guiRes.rects[7], "" + PlayerManager.player.iIngot, CommonText.str18rightStyles[2]);
        //银票
        GUI.DrawTexture(guiRes.rects[9], guiRes.images[1]);
        GUI.DrawTexture(guiRes.rects[12], guiRes.images[12]);
        GUI.Label(guiRes.rects[13], "" + PlayerManager.player.iYinPiao, CommonText.str18rightStyles[2]);
        //圣灵
        GUI.DrawTexture(guiRes.rects[233], guiRes.images[1]);
        GUI.DrawTexture(guiRes.rects[235], guiRes.images[235]);
        GUI.Label(guiRes.rects[236], "" + PlayerManager.player.iShengLing, CommonText.str18rightStyles[2]);
        //绘制未装备精灵底框
        for (int i=0;i< rectUnPickFram.Length;i++)
        {
            GUI.DrawTexture(rectUnPickFram[i], guiRes.images[229]);
        }
        //绘制未装备精灵
        if(AlphardSystemManager.aHolyBeast != null && AlphardSystemManager.aHolyBeast[iSelectHolyBeastIndex] != null && AlphardSystemManager.aHolyBeast[iSelectHolyBeastIndex].UnPickSpirits!=null)
        {
            for (int i = 0; i < AlphardSystemManager.aHolyBeast[iSelectHolyBeastIndex].UnPickSpirits.Length; i++)
            {
                // Empty unequipped slots (id 0 or below) get no icon, name or button.
                if (AlphardSystemManager.aHolyBeast[iSelectHolyBeastIndex].UnPickSpirits[i] == null || AlphardSystemManager.aHolyBeast[iSelectHolyBeastIndex].UnPickSpirits[i].id <= 0)
                    continue;
                // Small icons are loaded lazily the same way as the large ones, under the plain
                // picture name.
                if (AlphardSystemManager.aHolyBeast[iSelectHolyBeastIndex].UnPickSpirits[i].texPicture != null)
                {
                    GUI.DrawTexture(rectUnPickFram[i], AlphardSystemManager.aHolyBeast[iSelectHolyBeastIndex].UnPickSpirits[i].texPicture);
                }
                else
                {
                    if (AlphardSystemManager.aHolyBeast[iSelectHolyBeastIndex].UnPickSpirits[i].strPictureName != string.Empty)
                    {
                        AlphardSystemManager.aHolyBeast[iSelectHolyBeastIndex].UnPickSpirits[i].texPicture = Resource.GetIcon(AlphardSystemManager.aHolyBeast[iSelectHolyBeastIndex].UnPickSpirits[i].strPictureName);
                    }
                }
                int iQuality = AlphardSystemManager.aHolyBeast[iSelectHolyBeastIndex].UnPickSpirits[i].iQuality;
                // Qualities 1 to 4 draw a still coloured background; 5 to 7 draw a flashing one.
                if (iQuality >= 1 && iQuality <= 7)
                {
                    if (iQuality < 5)
                    {
                        GUI.DrawTexture(rectUnPickFram[i], CommonTexture2.PropsColorBGSquare[iQuality]);
                    }
                    else
                    {
                        Graphics.DrawFlashTexture(rectUnPickFram[i], CommonTexture2.PropsColorBGSquare[iQuality]);
                    }
                    GUI.DrawTexture(rectUnPickNames[i], guiRes.images[231]);
                    GUI.Label(rectUnPickNames[i], AlphardSystemManager.aHolyBeast[iSelectHolyBeastIndex].UnPickSpirits[i].strName + "Lv" + AlphardSystemManager.aHolyBeast[iSelectHolyBeastIndex].UnPickSpirits[i].iPropsLevel, CommonText.str14middleStyles[iQuality]);
                }
                int iThirdType = AlphardSystemManager.aHolyBeast[iSelectHolyBeastIndex].UnPickSpirits[i].iThirdype;
                if (iThirdType >= 1 && iThirdType <= 5)
                {
                    GUI.DrawTexture(rectUnPickWX[i], CommonTexture2.TexWuXingIcon[iThirdType]);
                }
                // Clicking an unequipped spirit records its slot and opens its info through
                // GUIEvent(2).
                if (GUI.Button(rectUnPickFram[i], string.Empty, CommonStyle.rectEmptyButtonStyle))
                {
                    iSelectUnPickIndex = i;
                    GUIEvent(2);
                }
            }
        }
        //绘制拖动灰色遮罩
        if (Control.alphardSystemManager.MoveSpirit != null)
        {
            GUI.DrawTexture(grayCoverRect, CommonTexture2.GrayCoverSquare);
            //拖动未装备提示可拖动装备
            if (Control.alphardSystemManager.MoveSpirit.iFromWhere == EnumFromWhere.UnPickSpirit)
            {
                for (int i = 0; i < rectSpiritIcon.Length; i++)
                {
                    Graphics.DrawFlashTexture(rectSpiritIcon[i], CommonTexture2.SelectFrameSquare);
                }
                for (int i = 0; i < rectUnPickFram.Length; i++)
                {
                    Graphics.DrawFlashTexture(rectUnPickFram[i], CommonTexture2.SelectFrameSquare);
                }
                Graphics.DrawFlashTexture(guiRes.rects[229], CommonTexture2.SelectFrameSquare);
            }
            else if (Control.alphardSystemManager.MoveSpirit.iFromWhere == EnumFromWhere.EquipSpirit)
            {
                for (int i = 0; i < rectSpiritIcon.Length; i++)
                {
                    Graphics.DrawFlashTexture(rectSpiritIcon[i], CommonTexture2.SelectFrameSquare);
                }
            }
        }
        //拖动提示
        if (Control.packageManager.MoveProps != null)
        {
            // Bag items of big type 9, and of big type 5 with consume type 23, highlight the
            // equipped slots, which are where ReceiveDragProps accepts them.
            if(Control.packageManager.MoveProps.iBigType==PackageManager.iEnumBigType[9] ||(Control.packageManager.MoveProps.iBigType==PackageManager.iEnumBigType[5] && Control.packageManager.MoveProps.iSecondType==PackageManager.iEnumConsumeType[23]))//拖动精灵|| 喂养精灵
            {
                for (int i = 0; i < rectSpiritIcon.Length; i++)
                {
                    Graphics.DrawFlashTexture(rectSpiritIcon[i], CommonTexture2.SelectFrameSquare);
                }
            }
        }
        //绘制圣兽更换提示
        if (GUI.Button(guiRes.rects[80], string.Empty, CommonStyle.leftPageButtonStyle2))
        {
            // Left and right arrows step the beast index through GUIEvent 3 and 4, which check
            // whether the next beast is open.
            GUIEvent(3);
        }
        // Hint arrows blink: Time.time % 2 < 1 shows them for the first second of every two. The
        // left one appears only above index 0 and the right one only below index 3.
        if (iSelectHolyBeastIndex > 0 && Time.time % 2 < 1)
        {
            GUI.DrawTexture(guiRes.rects[242], guiRes.images[242]);
        }

        if (GUI.Button(guiRes.rects[81], string.Empty, CommonStyle.rightPageButtonStyle2))
        {
            GUIEvent(4);
        }
        if (iSelectHolyBeastIndex < 3 && Time.time % 2 < 1)
        {
            GUI.DrawTexture(guiRes.rects[243], guiRes.images[243]);
        }
        // All four page dots are drawn with image 85, then the current index's dot is drawn again
        // with image 83. Index 0 maps to rects[85], 1 to 84, 2 to 82 and 3 to 83.
        GUI.DrawTexture(guiRes.rects[85], guiRes.images[85]);
        GUI.DrawTexture(guiRes.rects[84], guiRes.images[85]);
        GUI.DrawTexture(guiRes.rects[82], guiRes.images[85]);
        GUI.DrawTexture(guiRes.rects[83], guiRes.images[85]);
        if (iSelectHolyBeastIndex == 0)
        {
            GUI.DrawTexture(guiRes.rects[85], guiRes.images[83]);
        }
        else if(iSelectHolyBeastIndex == 1)
        {
            GUI.DrawTexture(guiRes.rects[84], guiRes.images[83]);
        }
        else if(iSelectHolyBeastIndex == 2)
        {
            GUI.DrawTexture(guiRes.rects[82], guiRes.images[83]);
        }
        else if(iSelectHolyBeastIndex == 3)
        {
            GUI.DrawTexture(guiRes.rects[83], guiRes.images[83]);
        }
        GUI.DrawTexture(guiRes.rects[14], guiRes.images[41]);

        if (AlphardSystemManager.aHolyBeast!=null && AlphardSystemManager.aHolyBeast[iSelectHolyBeastIndex]!=null)
        {
            // One-key swallow is offered whenever a beast is loaded; GUIEvent(5) decides whether
            // there is anything to swallow.
            if (GUI.Button(guiRes.rects[43], "一键吞噬", CommonStyle.buttonStyle2))
            {
                GUIEvent(5);
            }
                
            // Without a cooldown, the summon button shows the free calls left. When those are used
            // up it shows the paid calls left with their ingot price, and otherwise it is gray but
            // still clickable, so GUIEvent(6) can explain why.
            if (AlphardSystemManager.aHolyBeast[iSelectHolyBeastIndex].callSpiritCoolTimeEvent == null)
            {
                if (AlphardSystemManager.aHolyBeast[iSelectHolyBeastIndex].iLeftCallTime > 0)
                {
                    string strContent = "召唤精灵(" + AlphardSystemManager.aHolyBeast[iSelectHolyBeastIndex].iLeftCallTime + ")";
                    if (GUI.Button(guiRes.rects[70], strContent, CommonStyle.buttonGreenStyle2))
                    {
                        GUIEvent(6);
                    }
                }
                else if (AlphardSystemManager.aHolyBeast[iSelectHolyBeastIndex].iContinueCallCount > 0)
                {
                    string strContent = "继续召唤(" + AlphardSystemManager.aHolyBeast[iSelectHolyBeastIndex].iContinueCallCount + ")";
                    if (GUI.Button(guiRes.rects[70], strContent, CommonStyle.buttonGreenStyle2))
                    {
                        GUIEvent(6);
                    }
                    Graphics.DrawFlashTexture(guiRes.rects[240], guiRes.images[240]);
                    GUI.Label(guiRes.rects[241], AlphardSystemManager.iContinueCallCost + "金元宝/次", CommonText.str18middleStyles[7]);
                }
                else
                {
                    if (GUI.Button(guiRes.rects[70], "继续召唤", CommonStyle.buttonGrayStyle2))
                    {
                        GUIEvent(6);
                    }
                }
                if (GUI.Button(guiRes.rects[75], "快速召唤", CommonStyle.buttonStyle2))
                {
                    GUIEvent(8);
                }
            }
            else
            {
                // With a cooldown running, the same button clears it for a price and shows the
                // remaining time.
                int iSurplus=AlphardSystemManager.aHolyBeast[iSelectHolyBeastIndex].callSpiritCoolTimeEvent.GetSurplusTime();
                if (GUI.Button(guiRes.rects[70], "清除CD:"+Utils.TimeFormate(iSurplus,false), CommonStyle.buttonStyle2))
                {
                    GUIEvent(7);
                }
                // During cooldown, quick summon is drawn gray and its click result is discarded.
                GUI.Button(guiRes.rects[75], "快速召唤", CommonStyle.buttonGrayStyle2);
            }
        }

        // Only the tab grid follows focus and the guide state. GUI.enabled is set back to true
        // straight after, so everything drawn later stays enabled.
        if (gdata != null)
            GUI.enabled = gdata.isFocus;
        //引导流程中
        if (Control.guideManager.GetState())
        {
            GUI.enabled = false;
        }
        // Three tabs in three columns, so they form a single row.
        iSelectGrid=GUI.SelectionGrid(guiRes.rects[28], iSelectGrid, selStrings, 3, CommonStyle.selectionGridStyle2);
        GUI.enabled = true;
        // If GUIEvent returns early because focus or input is off, iStoreSelectGrid keeps its old
        // value and the change is raised again on the next frame.
        if (iSelectGrid != iStoreSelectGrid)
        {
            GUIEvent(1000);
        }
        //绘制公共标题
        GUI.DrawTexture(guiRes.rects[25], guiRes.images[25]);
        GUI.DrawTexture(guiRes.rects[26], guiRes.images[26]);
        //关闭刷新按钮
        if (GUI.Button(guiRes.rects[29], string.Empty, CommonStyle.closeButtonStyle2))
        {
            // Returning right after the close request keeps the rest of this frame from drawing.
            GUIEvent(0);
            return;
        }
        // Tab content comes from iStoreSelectGrid, so a newly clicked tab is drawn only after
        // GUIEvent(1000) commits it.
        if (iStoreSelectGrid == 0)
        {
            DrawHolyBeastAttr();
        }   
        else if (iStoreSelectGrid == 1)
        {
            DrawWuXing();
        }
       else if (iStoreSelectGrid == 2)
        {
            DrawPackage();
        }
        // Overlays are drawn last, above the tab content: flying icons, guide hints, the
        // combat-power change and flying text.
        Graphics.DrawFlyIcon();
        DrawGuild();

        

        Control.fightGUI.DrawPlayerZhanLiChange();//战力增加动态效果
        Graphics.DrawFlyString();
        // When the window has lost focus and the manager's mask flag is set, the whole screen is
        // dimmed.
        if(gdata != null && !gdata.isFocus)
            if (Control.guiManager.maskFlag)
                FadeInOut.DrawAlpha (new Rect (0,0,Screen.width,Screen.height), -1f);
    }

    /// <summary>
    /// 圣兽属性
    /// </summary>
    void DrawHolyBeastAttr()
    {
        // Nothing on this tab is drawn without a loaded beast, not even the bag.
        if (AlphardSystemManager.aHolyBeast == null || AlphardSystemManager.aHolyBeast[iSelectHolyBeastIndex] == null)
            return;
		GUI.DrawTexture(guiRes.rects[47], guiRes.images[47]);
        GUI.Label(guiRes.rects[48], "圣兽：", CommonText.str18leftStyles[14]);
        GUI.Label(guiRes.rects[49], AlphardSystemManager.aHolyBeast[iSelectHolyBeastIndex].strName, CommonText.str18leftStyles[2]);
        GUI.Label(guiRes.rects[50], "精灵：", CommonText.str18leftStyles[14]);
        GUI.Label(guiRes.rects[51], AlphardSystemManager.aHolyBeast[iSelectHolyBeastIndex].strSpiritNames, CommonText.str18leftStyles[2]);
		GUI.DrawTexture(guiRes.rects[116], guiRes.images[47]);
        GUI.Label(guiRes.rects[52], "等       级：", CommonText.str18leftStyles[14]);
        // The percentage is iCurExp / iUpdateExp * 100 with two decimals; for example, 150 / 600
        // gives "25.00%". An iUpdateExp of zero or less shows the bare level, which avoids the
        // division.
        if (AlphardSystemManager.aHolyBeast[iSelectHolyBeastIndex].iUpdateExp<=0)
        {
            GUI.Label(guiRes.rects[53], "" + AlphardSystemManager.aHolyBeast[iSelectHolyBeastIndex].iLevel, CommonText.str18leftStyles[2]);
        }
        else
        {
            GUI.Label(guiRes.rects[53], "" + AlphardSystemManager.aHolyBeast[iSelectHolyBeastIndex].iLevel+" ("+((float)AlphardSystemManager.aHolyBeast[iSelectHolyBeastIndex].iCurExp/(float)AlphardSystemManager.aHolyBeast[iSelectHolyBeastIndex].iUpdateExp*100f).ToString("F2")+"%)", CommonText.str18leftStyles[2]);
        }
        GUI.Label(guiRes.rects[54], "战       力：", CommonText.str18leftStyles[14]);
        GUI.Label(guiRes.rects[71], "" + AlphardSystemManager.aHolyBeast[iSelectHolyBeastIndex].iZhanLi, CommonText.str18leftStyles[2]);
        GUI.Label(guiRes.rects[72], "经       验：", CommonText.str18leftStyles[14]);
        GUI.DrawTexture(guiRes.rects[73], guiRes.images[73]);
        if (AlphardSystemManager.aHolyBeast[iSelectHolyBeastIndex].iUpdateExp > 0)
        {
            // The exp bar clips a full-width texture to a group as wide as the exp ratio. For
            // example, 150 / 600 on a 200-pixel bar leaves 50 pixels visible.
            GUI.BeginGroup(new Rect(guiRes.rects[114].x, guiRes.rects[114].y, (float)AlphardSystemManager.aHolyBeast[iSelectHolyBeastIndex].iCurExp / (float)AlphardSystemManager.aHolyBeast[iSelectHolyBeastIndex].iUpdateExp * guiRes.rects[114].width, guiRes.rects[114].height));
            GUI.DrawTexture(new Rect(0, 0, guiRes.rects[114].width, guiRes.rects[114].height), guiRes.images[114]);
            GUI.EndGroup();
            GUI.Label(guiRes.rects[115], AlphardSystemManager.aHolyBeast[iSelectHolyBeastIndex].iCurExp + "/" + AlphardSystemManager.aHolyBeast[iSelectHolyBeastIndex].iUpdateExp, CommonText.str14middleStyles[2]);
        }
        else
        {          
            // Without a next-level requirement the bar stays empty and the text reads 0/0.
            GUI.Label(guiRes.rects[115], "0/0", CommonText.str14middleStyles[2]);
        }
        GUI.DrawTexture(guiRes.rects[77], guiRes.images[47]);
        GUI.Label(guiRes.rects[141], "生       命",CommonText.str18leftStyles[14]);
		GUI.DrawTexture(guiRes.rects[142], guiRes.images[1]);
		GUI.Label(guiRes.rects[143], "" + AlphardSystemManager.aHolyBeast[iSelectHolyBeastIndex].iMaxHP,CommonText.str18rightStyles[2]);
        GUI.Label(guiRes.rects[144], "法       力",CommonText.str18leftStyles[14]);
        GUI.DrawTexture(guiRes.rects[145], guiRes.images[1]);
        GUI.Label(guiRes.rects[146], "" + AlphardSystemManager.aHolyBeast[iSelectHolyBeastIndex].iMaxMP,CommonText.str18rightStyles[2]);
        GUI.Label(guiRes.rects[117], "攻       击",CommonText.str18leftStyles[14]);
        GUI.DrawTexture(guiRes.rects[118], guiRes.images[1]);
        GUI.Label(guiRes.rects[119], "" + AlphardSystemManager.aHolyBeast[iSelectHolyBeastIndex].iAttack,CommonText.str18rightStyles[2]);
        GUI.Label(guiRes.rects[120], "防       御",CommonText.str18leftStyles[14]);
        GUI.DrawTexture(guiRes.rects[121], guiRes.images[1]);
        GUI.Label(guiRes.rects[122], "" + AlphardSystemManager.aHolyBeast[iSelectHolyBeastIndex].iDefense,CommonText.str18rightStyles[2]);
        GUI.Label(guiRes.rects[123], "命       中",CommonText.str18leftStyles[14]);
        GUI.DrawTexture(guiRes.rects[124], guiRes.images[1]);
        GUI.Label(guiRes.rects[125], "" + AlphardSystemManager.aHolyBeast[iSelectHolyBeastIndex].iHit,CommonText.str18rightStyles[2]);
        GUI.Label(guiRes.rects[126], "闪       避",CommonText.str18leftStyles[14]);
        GUI.DrawTexture(guiRes.rects[127], guiRes.images[1]);
        GUI.Label(guiRes.rects[128], "" + AlphardSystemManager.aHolyBeast[iSelectHolyBeastIndex].iDodge,CommonText.str18rightStyles[2]);
        GUI.Label(guiRes.rects[129], "暴       击",CommonText.str18leftStyles[14]);
        GUI.DrawTexture(guiRes.rects[130], guiRes.images[1]);
        GUI.Label(guiRes.rects[131], "" + AlphardSystemManager.aHolyBeast[iSelectHolyBeastIndex].iCrit,CommonText.str18rightStyles[2]);
        GUI.Label(guiRes.rects[132], "破       防",CommonText.str18leftStyles[14]);
        GUI.DrawTexture(guiRes.rects[133], guiRes.images[1]);
        GUI.Label(guiRes.rects[134], "" + AlphardSystemManager.aHolyBeast[iSelectHolyBeastIndex].iPoFang,CommonText.str18rightStyles[2]);
        GUI.Label(guiRes.rects[135], "生命恢复",CommonText.str18leftStyles[14]);
        GUI.DrawTexture(guiRes.rects[136], guiRes.images[1]);
        GUI.Label(guiRes.rects[137], "" + AlphardSystemManager.aHolyBeast[iSelectHolyBeastIndex].iRecoveryHP,CommonText.str18rightStyles[2]);
        GUI.Label(guiRes.rects[138], "魔法恢复",CommonText.str18leftStyles[14]);
        GUI.DrawTexture(guiRes.rects[139], guiRes.images[1]);
        GUI.Label(guiRes.rects[140], "" + AlphardSystemManager.aHolyBeast[iSelectHolyBeastIndex].iRecoveryMP,CommonText.str18rightStyles[2]);
        GUI.DrawTexture(guiRes.rects[147], guiRes.images[47]);
        // This tab's bag shows beast feed items (big type 5, consume type 22), as set up by
        // InitPackageToShow for tab 0.
        if (handlePackageDrag != null)
        {
            handlePackageDrag.DragView();
        }
        // Feed-all is active only when the bag helper reports items. Otherwise a gray button is
        // drawn and its click result is discarded.
        if (handlePackageDrag != null && handlePackageDrag.IsHavePropsInBag())
        {
            if (GUI.Button(guiRes.rects[66], "全部喂养", CommonStyle.buttonStyle2))
            {
                GUIEvent(100);
            }
        }
        else
        {
            GUI.Button(guiRes.rects[66], "全部喂养", CommonStyle.buttonGrayStyle2);
        }
        if (GUI.Button(guiRes.rects[148], "获取经验", CommonStyle.buttonGreenStyle2))
        {
            GUIEvent(101);
        }
        if (GUI.Button(guiRes.rects[150], "说明", CommonStyle.buttonStyle2))
        {
            GUIEvent(102);
        }
    }

    /// <summary>
    /// 星宿五行
    /// </summary>
    void DrawWuXing()
    {
        // The tab draws nothing without wuxing factors. Row i uses rectWuXingFacotor[i],
        // rectPoint[i] and rectAddPoint[i], which Init sized to five.
        if (AlphardSystemManager.aWuXingFactor == null||AlphardSystemManager.aWuXingFactor.Length<=0)
            return;
		GUI.DrawTexture(guiRes.rects[56], guiRes.images[56]);
        GUI.DrawTexture(guiRes.rects[65], guiRes.images[231]);
        GUI.DrawTexture(guiRes.rects[78], guiRes.images[39]);
        GUI.DrawTexture(guiRes.rects[79], guiRes.images[39]);
        GUI.Label(guiRes.rects[162], "相生/相克", CommonText.str18middleStyles[14]);
        GUI.Label(guiRes.rects[163], "原点数", CommonText.str18middleStyles[14]);
        GUI.Label(guiRes.rects[164], "新增点数", CommonText.str18middleStyles[14]);
        GUI.Label(guiRes.rects[165], "金", CommonText.str18middleStyles[7]);
        GUI.Label(guiRes.rects[169], "木", CommonText.str18middleStyles[10]);
        GUI.Label(guiRes.rects[173], "水", CommonText.str18middleStyles[4]);
        GUI.Label(guiRes.rects[177], "火", CommonText.str18middleStyles[8]);
        GUI.Label(guiRes.rects[181], "土", CommonText.str18middleStyles[6]);
        for (int i=0;i< AlphardSystemManager.aWuXingFactor.Length;i++)
        {
            if (AlphardSystemManager.aWuXingFactor[i] == null)
                continue;
            // XiangSheng and XiangKe are printed to three decimals inside color tags built from
            // the shared text colours, for example 0.125 / 0.050.
            string strXiangSheng = "<color=" + Utils.ColorToHex(CommonText.textColors[10]) + ">" + AlphardSystemManager.aWuXingFactor[i].fXiangSheng.ToString("F3") + "</color>";
            string strXiangKe = "<color=" + Utils.ColorToHex(CommonText.textColors[8]) + ">" + AlphardSystemManager.aWuXingFactor[i].fXiangKe.ToString("F3") + "</color>";
            GUI.Label(rectWuXingFacotor[i],strXiangSheng+" / "+strXiangKe , CommonText.str18leftStyles[2]);
            GUI.Label(rectPoint[i], AlphardSystemManager.aWuXingFactor[i].iCurPoint + " / " + AlphardSystemManager.aWuXingFactor[i].iMaxPoint, CommonText.str18middleStyles[2]);
            int iAddPoint = AlphardSystemManager.aWuXingFactor[i].iAddPoint;
            // Pending points are green (style 10) when positive, red (style 9) when negative, and
            // green 0 when unchanged. For example, 3 prints as +3 and -2 as -2.
            if (iAddPoint > 0)
            {
                GUI.Label(rectAddPoint[i], "+"+iAddPoint, CommonText.str18rightStyles[10]);
            }
            else if (iAddPoint < 0)
            {
                GUI.Label(rectAddPoint[i], string.Empty + iAddPoint, CommonText.str18rightStyles[9]);
            }
            else
            {
                GUI.Label(rectAddPoint[i], string.Empty + iAddPoint, CommonText.str18rightStyles[10]);
            }
        }
        GUI.DrawTexture(guiRes.rects[185], guiRes.images[185]);
        GUI.Label(guiRes.rects[186], "普通修炼", CommonText.str18leftStyles[14]);
        // Three practice tiers act as radio buttons. The selected tier draws image 187 and the
        // others image 190, and each tier's frame is an invisible button raising events 200 to
        // 202.
        if (AlphardSystemManager.iSelectGrowType == 0)
        {
            GUI.DrawTexture(guiRes.rects[187], guiRes.images[187]);
        }
        else
        {
            GUI.DrawTexture(guiRes.rects[187], guiRes.images[190]);
        }
        if (GUI.Button(guiRes.rects[185], string.Empty, CommonStyle.rectEmptyButtonStyle))
        {
            GUIEvent(200);
        }
        GUI.DrawTexture(guiRes.rects[188], guiRes.images[185]);
        GUI.Label(guiRes.rects[189], "加强修炼", CommonText.str18leftStyles[14]);
        if (AlphardSystemManager.iSelectGrowType == 1)
        {
            GUI.DrawTexture(guiRes.rects[190], guiRes.images[187]);
        }
        else
        {
            GUI.DrawTexture(guiRes.rects[190], guiRes.images[190]);
        }
        if (GUI.Button(guiRes.rects[188], string.Empty, CommonStyle.rectEmptyButtonStyle))
        {
            GUIEvent(201);
        }
        GUI.DrawTexture(guiRes.rects[216], guiRes.images[185]);
        GUI.Label(guiRes.rects[217], "至尊修炼", CommonText.str18leftStyles[14]);
        if (AlphardSystemManager.iSelectGrowType == 2)
        {
            GUI.DrawTexture(guiRes.rects[227], guiRes.images[187]);
        }
        else
        {
            GUI.DrawTexture(guiRes.rects[227], guiRes.images[190]);
        }
        if (GUI.Button(guiRes.rects[216], string.Empty, CommonStyle.rectEmptyButtonStyle))
        {
            GUIEvent(202);
        }
        GUI.DrawTexture(guiRes.rects[191], guiRes.images[47]);
        GUI.DrawTexture(guiRes.rects[192], guiRes.images[192]);
        // The cost panel is shown only when the selected tier has a cost record. An ingot cost is
        // checked first, then an item cost, then wuxing points, and each is green when affordable
        // and red otherwise.
        if (AlphardSystemManager.aGrowCost != null && AlphardSystemManager.iSelectGrowType < AlphardSystemManager.aGrowCost.Length && AlphardSystemManager.aGrowCost[AlphardSystemManager.iSelectGrowType] != null )
        {
            if (AlphardSystemManager.aGrowCost[AlphardSystemManager.iSelectGrowType].iCostIngot > 0)
            {
                GUI.Label(guiRes.rects[195], "需求金钱", CommonText.str18middleStyles[14]);
                GUI.Label(guiRes.rects[196], "金元宝", CommonText.str18middleStyles[7]);
                if (PlayerManager.player.iIngot >= AlphardSystemManager.aGrowCost[AlphardSystemManager.iSelectGrowType].iCostIngot)
                {
                    GUI.Label(guiRes.rects[197], string.Empty + AlphardSystemManager.aGrowCost[AlphardSystemManager.iSelectGrowType].iCostIngot, CommonText.str18middleStyles[10]);
                }
                else
                {
                    GUI.Label(guiRes.rects[197], string.Empty + AlphardSystemManager.aGrowCost[AlphardSystemManager.iSelectGrowType].iCostIngot, CommonText.str18middleStyles[9]);
                }
            }
            else if (AlphardSystemManager.aGrowCost[AlphardSystemManager.iSelectGrowType].iCostPropsID > 0)
            {
                GUI.Label(guiRes.rects[195], "需求物品", CommonText.str18middleStyles[14]);
                GUI.Label(guiRes.rects[196], AlphardSystemManager.aGrowCost[AlphardSystemManager.iSelectGrowType].strCostName, CommonText.str18middleStyles[AlphardSystemManager.aGrowCost[AlphardSystemManager.iSelectGrowType].iCostQuality]);
                // Item counts come from iHaveCount, refreshed in Init, and are printed as
                // (needed/owned). For example, 5 needed with 3 owned shows (5/3) in red.
                if (AlphardSystemManager.aGrowCost[AlphardSystemManager.iSelectGrowType].iHaveCount >= AlphardSystemManager.aGrowCost[AlphardSystemManager.iSelectGrowType].iCostCount)
                {
                    GUI.Label(guiRes.rects[197], "(" + AlphardSystemManager.aGrowCost[AlphardSystemManager.iSelectGrowType].iCostCount + "/" + AlphardSystemManager.aGrowCost[AlphardSystemManager.iSelectGrowType].iHaveCount + ")", CommonText.str18middleStyles[10]);
                }
                else
                {
                    GUI.Label(guiRes.rects[197], "(" + AlphardSystemManager.aGrowCost[AlphardSystemManager.iSelectGrowType].iCostCount + "/" + AlphardSystemManager.aGrowCost[AlphardSystemManager.iSelectGrowType].iHaveCount + ")", CommonText.str18middleStyles[9]);
                }
            }
            else
            {
                GUI.Label(guiRes.rects[195], "需求五行点数", CommonText.str18middleStyles[14]);
                GUI.Label(guiRes.rects[196], "五行点", CommonText.str18middleStyles[7]);
                if (PlayerManager.player.iWuXingPoint >= AlphardSystemManager.aGrowCost[AlphardSystemManager.iSelectGrowType].iCostWuXingPoint)
                {
                    GUI.Label(guiRes.rects[197], "(" + AlphardSystemManager.aGrowCost[AlphardSystemManager.iSelectGrowType].iCostWuXingPoint + "/" + PlayerManager.player.iWuXingPoint + ")", CommonText.str18middleStyles[10]);
                }
                else
                {
                    GUI.Label(guiRes.rects[197], "(" + AlphardSystemManager.aGrowCost[AlphardSystemManager.iSelectGrowType].iCostWuXingPoint + "/" + PlayerManager.player.iWuXingPoint + ")", CommonText.str18middleStyles[9]);
                }
            }         
        }
        // A scan of the pending points sets isPositive if any factor gained, isMinus if any lost,
        // and isZero if none changed.
        bool isPositive = false;
        bool isMinus = false;
        bool isZero = true;
        for (int i = 0; i < AlphardSystemManager.aWuXingFactor.Length; i++)
		{
			if(AlphardSystemManager.aWuXingFactor[i]==null)
				continue;
            if (AlphardSystemManager.aWuXingFactor[i].iAddPoint > 0)
			{
				isZero = false;
				isPositive = true;
			}
            if (AlphardSystemManager.aWuXingFactor[i].iAddPoint < 0)
			{
				isZero = false;
				isMinus = true;
			}
		}
        // The same event 205 starts one-key practice (after a question) or stops it, and the
        // button's label and style show which.
        if (AlphardSystemManager.isPracticeWuXingOneKey)
        {
            if (GUI.Button(guiRes.rects[238], "修炼中...", CommonStyle.buttonGrayStyle2))
            {
                GUIEvent(205);
            }
        }
        else
        {
            if (GUI.Button(guiRes.rects[238], "一键修炼", CommonStyle.buttonGreenStyle2))
            {
                GUIEvent(205);
            }
        }
        // Save is enabled only when some factor gained. Practice is enabled when some factor lost
        // or nothing changed. For example, {+3,0,0,0,0} allows only save, {+3,-1,0,0,0} allows
        // both, and all zeros allow only practice.
        if (isPositive)
		{
			if (GUI.Button(guiRes.rects[198], "保存", CommonStyle.buttonStyle2))
			{
                GUIEvent(204);
			}
		}
		else
		{
			GUI.Button(guiRes.rects[198], "保存", CommonStyle.buttonGrayStyle2);
		}
        if (isMinus || isZero)
        {
            if (GUI.Button(guiRes.rects[193], "修炼", CommonStyle.buttonGreenStyle2))
            {
                GUIEvent(203);
            }
        }
        else
        {
            GUI.Button(guiRes.rects[193], "修炼", CommonStyle.buttonGrayStyle2);
        }
    }

    /// <summary>
    /// 包裹
    /// </summary>
    void DrawPackage()
    {
        // The bag tab shows spirits of the current beast's type and consume-type-23 items, set up
        // by InitPackageToShow for tab 2.
        if (handlePackageDrag != null)
        {
            handlePackageDrag.DragView();
        }
        //画包裹标题底图
        GUI.DrawTexture(guiRes.rects[226], guiRes.images[47]);
        // Arrange sorts the same package that the bag helper shows, through GUIEvent(300).
        if (GUI.Button(guiRes.rects[221], "整理", CommonStyle.buttonStyle2))
        {
            GUIEvent(300);
        }
    }


    #endregion  绘制界面
    #region /********辅助方法************/


    /**
	　　* @功能: 返回按下的按钮(供指引功能调用)
	　　* @参数: 无
	　　* @返回值: 无
	　　*/
    public int CurrentClickButton()
    {
        // Returns 0 whatever was clicked.
        return 0;
    }

    /**
	　　* @功能: 绘制帮助提示(供指引功能调用)
	　　* @参数: 无
	　　* @返回值: 无
	　　*/
    public void DrawHintBox(Rect targetposition, bool showme, HintType type)
    {
      
    }

    /// <summary>
    /// 返回gui数据对象
    /// </summary>
    /// <returns></returns>
    public GuiData GetGUIData()
    {
        // This is the same record Free sets to null, so after Close callers get null.
        return gdata;
    }



    /**
　　* @功能: 处理用户界面交互事件
　　* @参数: 无
　　* @返回值: 无
   * @修改：
　　*/
    public void GUIEvent(int eventType)
    {
        // The status code is recorded before the focus check, so even ignored events update it.
        Control.guiManager.currentGUIStatusType = eventType;
        // Events are dropped while the window lacks focus or input is disabled; callers that set
        // state first, such as the tab change, retry on later frames.
        if (!this.gdata.isFocus || !Control.inputManager.GetState())
        {
            return;
        }
        Control.audioManager.PlayUISound("ui/sg_yx_dianji");
        // Any accepted event closes an open tip window first, so a new tip replaces the old one.
        Control.guiManager.CloseGUI(GUIDef.GUI_TipsInfoGUI);
        if (eventType == 0)
        {//关闭界面
            Control.guiManager.CloseGUI(GUIDef.GUI_AlphardSystemGUI);
        }
        else if (eventType == 1)
        {//点击装备
            // Clicks on slots are ignored while a spirit drag is live.
            if (Control.alphardSystemManager.MoveSpirit != null)
                return;
            Control.packageManager.SelectProps = AlphardSystemManager.aHolyBeast[iSelectHolyBeastIndex].EquipSpirits[iSelectEquipIndex];
            PropsInfoGUI pGUI;
            // Spirits flagged isNeedUpdate open their info by id (with -1) instead of passing the
            // held object.
            if(Control.packageManager.SelectProps.isNeedUpdate)
            {
                pGUI = new PropsInfoGUI(Control.packageManager.SelectProps.id, -1, true);
            }
            else
            {
                pGUI = new PropsInfoGUI(Control.packageManager.SelectProps, true);
            }
            
            // The info view is opened wrapped in a GameMenuGUI.
            GameMenuGUI g = new GameMenuGUI(pGUI);
            Control.guiManager.OpenGUI(g);
            // Opening info also clears any half-started drag state.
            Freeden();
        }
        else if (eventType == 2)
        {//点击未装备精灵
            if (Control.alphardSystemManager.MoveSpirit != null)
                return;
            Control.packageManager.SelectProps = AlphardSystemManager.aHolyBeast[iSelectHolyBeastIndex].UnPickSpirits[iSelectUnPickIndex];
            PropsInfoGUI pGUI;
            if (Control.packageManager.SelectProps.isNeedUpdate)
            {
                pGUI = new PropsInfoGUI(Control.packageManager.SelectProps.id, -1, true);
            }
            else
            {
                pGUI = new PropsInfoGUI(Control.packageManager.SelectProps, true);
            }
            GameMenuGUI g = new GameMenuGUI(pGUI);
            Control.guiManager.OpenGUI(g);
            Freeden();
        }
        else if (eventType == 3)
        {//左侧按钮上圣兽
            // Moving left requires the previous beast to be open (iPlayerLevel not -1) and the
            // player level to reach its requirement. For example, a requirement of 40 with the
            // player at 35 shows a tip and keeps the current beast. A requirement of 0 changes
            // nothing and shows no tip.
            if (iSelectHolyBeastIndex > 0)
            {
                int iPlayerLv = AlphardSystemManager.aHolyBeast[iSelectHolyBeastIndex - 1].iPlayerLevel;
                string strName = AlphardSystemManager.aHolyBeast[iSelectHolyBeastIndex - 1].strName;
                if (iPlayerLv == -1)
                {
                    Control.guiManager.OpenGUI(new TipsInfoGUI(1, 2, string.Format("{0}圣兽未开放！",strName), CommonText.textColors[9]));
                }
                else if (iPlayerLv > 0)
                {
                    if (PlayerManager.player.iLevel >= iPlayerLv)
                    {
                        iSelectHolyBeastIndex--;
                        // The type is kept equal to index + 1, and the bag is rebuilt so the bag
                        // tab filters by the new beast.
                        AlphardSystemManager.iSelectHolyBeastType = iSelectHolyBeastIndex + 1;
                        InitPackageToShow();
                    }
                    else
                    {
                        Control.guiManager.OpenGUI(new TipsInfoGUI(1, 2, string.Format("{0}圣兽需要角色达到{1}级才能开启！", strName, iPlayerLv), CommonText.textColors[9]));
                    }
                }
            }
        }
        else if (eventType == 4)
        {//右侧按钮下圣兽
            if (iSelectHolyBeastIndex < 3)
            {
                // Moving right applies the same rules to the next beast, up to index 3.
                int iPlayerLv = AlphardSystemManager.aHolyBeast[iSelectHolyBeastIndex + 1].iPlayerLevel;
                string strName = AlphardSystemManager.aHolyBeast[iSelectHolyBeastIndex + 1].strName;
                if (iPlayerLv == -1)
                {
                    Control.guiManager.OpenGUI(new TipsInfoGUI(1, 2, string.Format("{0}圣兽未开放！", strName), CommonText.textColors[9]));
                }
                else if (iPlayerLv > 0)
                {
                    if (PlayerManager.player.iLevel >= iPlayerLv)
                    {
                        iSelectHolyBeastIndex++;
                        AlphardSystemManager.iSelectHolyBeastType = iSelectHolyBeastIndex + 1;
                        InitPackageToShow();
                    }
                    else
                    {
                        Control.guiManager.OpenGUI(new TipsInfoGUI(1, 2, string.Format("{0}圣兽需要角色达到{1}级才能开启！", strName, iPlayerLv), CommonText.textColors[9]));
                    }
                }
            }
        }
        else if (eventType == 5)
        {//吞噬精灵
            // Counts unequipped spirits with an id above 0. The confirmation opens only for two or
            // more, so a single spirit gives the nothing-to-swallow tip.
            int iHaveUnpickSpirits = 0;
            for (int i = 0; i < AlphardSystemManager.aHolyBeast[iSelectHolyBeastIndex].UnPickSpirits.Length; i++)
            {
                if (AlphardSystemManager.aHolyBeast[iSelectHolyBeastIndex].UnPickSpirits[i].id > 0)
                {
                    iHaveUnpickSpirits++;
                }
            }
            if (iHaveUnpickSpirits > 1)
            {
                HolyBeastSwallowOneKeyQuestion question = new HolyBeastSwallowOneKeyQuestion();
                QuestionGUI questionGUI = new QuestionGUI("是否一键吞噬格子内的精灵！", question, CommonText.str18middleStyles[2]);
                Control.guiManager.OpenGUI(questionGUI);
            }
            else
            {
                Control.guiManager.OpenGUI(new TipsInfoGUI(1, 2, "无可吞噬精灵！", CommonText.textColors[9]));
            }
        }
        else if (eventType == 6)
        {//召唤精灵  
            // Free calls are used first, then paid calls after a confirmation. When both are gone,
            // the tip depends on whether the VIP level is below 12.
            if (AlphardSystemManager.aHolyBeast[iSelectHolyBeastIndex].iLeftCallTime > 0)
            {
                 Control.alphardSystemManager.CallSpirit(true, AlphardSystemManager.iSelectHolyBeastType);
            }
            else if (AlphardSystemManager.aHolyBeast[iSelectHolyBeastIndex].iContinueCallCount > 0)
            {
                HolyBeastIngotCallQuestion question = new HolyBeastIngotCallQuestion();
                QuestionGUI questionGUI = new QuestionGUI(string.Format("是否花费{0}金元宝继续召唤！", AlphardSystemManager.iContinueCallCost), question, CommonText.str18middleStyles[2]);
                Control.guiManager.OpenGUI(questionGUI);
            }
            else
            {
                //召唤次数用完
                if (VIPManager.iPlayerVIPLevel < 12)
                {
                    Control.guiManager.OpenGUI(new TipsInfoGUI(1, 2, "亲，今日召唤次数已用完，提高VIP等级可以增加次数！", CommonText.textColors[9]));
                }
                else
                {
                    Control.guiManager.OpenGUI(new TipsInfoGUI(1, 2, "亲，今日召唤次数已用完！", CommonText.textColors[9]));
                }
            }
        }
        else if (eventType == 7)
        {//清除召唤精灵冷却
            // Clearing the cooldown always goes through a confirmation that states
            // iClearCoolingCost.
            HolyBeastClearCDQuestion question = new HolyBeastClearCDQuestion();
            QuestionGUI questionGUI = new QuestionGUI(string.Format("是否花费{0}银元宝清除冷却！\n\n（<color=red>银元宝不足的部分将用金元宝代替</color>）", AlphardSystemManager.iClearCoolingCost), question, CommonText.str18middleStyles[2]);
            Control.guiManager.OpenGUI(questionGUI);
        }
        else if (eventType == 8)
        {//快速召唤
            // Quick summon looks only at unequipped slots 1 to 5. Any of them at quality
            // iEnumQuality[5] or above blocks it with a tip.
            bool isHighQualityPropsInBag = false;
            bool isHasUnPick = false;
            for (int i = 0; i < AlphardSystemManager.aHolyBeast[iSelectHolyBeastIndex].UnPickSpirits.Length; i++)
            {
                if (i != 0 && AlphardSystemManager.aHolyBeast[iSelectHolyBeastIndex].UnPickSpirits[i].id > 0)
                {
                    isHasUnPick = true;
                }
                if (i != 0 && AlphardSystemManager.aHolyBeast[iSelectHolyBeastIndex].UnPickSpirits[i].iQuality >= PackageManager.iEnumQuality[5])
                {
                    isHighQualityPropsInBag = true;
                }
            }
            if (isHighQualityPropsInBag)
            {
                Control.guiManager.OpenGUI(new TipsInfoGUI(1, 2, "存在高品质精灵！", CommonText.textColors[9]));
            }
            else
            {
                // The flag is raised before the request. If slots 1 to 5 hold any spirit, they are
                // swallowed first; otherwise a spirit is summoned straight away.
                IsAutoCallAndSwallow = true;
                if (isHasUnPick)
                {
                    Control.alphardSystemManager.SwallowSpiritOnkey(true, AlphardSystemManager.iSelectHolyBeastType);
                }
                else
                {
                    Control.alphardSystemManager.CallSpirit(true, AlphardSystemManager.iSelectHolyBeastType);
                }
            }
        }
        else if (eventType == 9)
        {
            // Sends the move chosen by CheckWatToDo with the dragged spirit and the target;
            // CheckWatToDo calls Freeden only after this returns.
            Control.alphardSystemManager.HandleSpiritDrag(enumDragType, Control.alphardSystemManager.MoveSpirit, TargetProps);
        }
        else if (eventType == 1000)
        {
            // Commits the clicked tab and rebuilds the bag helper for it; tab 1 leaves the helper
            // as it was.
            iStoreSelectGrid = iSelectGrid;
            InitPackageToShow();
        }
        else if (eventType == 100)
        {
            HolyBeastFeedOneKeyQuestion question = new HolyBeastFeedOneKeyQuestion();
            QuestionGUI questionGUI = new QuestionGUI("是一键喂养背包内的所有灵丹给当前圣兽？", question, CommonText.str18middleStyles[2]);
            Control.guiManager.OpenGUI(questionGUI);
        }
        else if (eventType == 101)
        {
            HolyBeastGetExpQuestion question = new HolyBeastGetExpQuestion();
            string strContent = "<color=yellow>温馨提示</color>\n\n通关任意<color=red>副本</color>可获得【圣兽灵丹】\n\n<color=red>家园</color>可以种植【圣兽灵丹】和【精灵经验丹】";
            // This question uses the overload with a title and two option labels.
            QuestionGUI questionGUI = new QuestionGUI(strContent, "获取经验", "前往副本", "前往家园", question, CommonText.str18middleStyles[2]);
            Control.guiManager.OpenGUI(questionGUI);
        }
        else if (eventType == 102)
        {
            Control.guiManager.OpenGUI(new AlphardSystemDesGUI());
        }
        else if (eventType == 200)
        {//普通修炼
            // Only selects the tier; DrawWuXing shows its cost and event 203 practises with it.
            AlphardSystemManager.iSelectGrowType = 0;
        }
        else if (eventType == 201)
        {//精英修炼
            AlphardSystemManager.iSelectGrowType = 1;
        }
        else if (eventType == 202)
        {//至尊修炼
            AlphardSystemManager.iSelectGrowType = 2;
        }
        else if (eventType == 203)
        {//五行修炼
            // Practises once with the selected tier.
            Control.alphardSystemManager.WuXingGrow(true, AlphardSystemManager.iSelectGrowType);
        }
        else if (eventType == 204)
        {//保存设置        
            // Sums pending points across factors. A negative sum asks for confirmation first, so
            // {+2,-5,0,0,0} with a sum of -3 opens the question, while {+2,-1,0,0,0} with a sum of
            // 1 saves directly.
            int iSum = 0;
            if (AlphardSystemManager.aWuXingFactor != null)
            {
                for (int i = 0; i < AlphardSystemManager.aWuXingFactor.Length; i++)
                {
                    if (AlphardSystemManager.aWuXingFactor[i] != null)
                    {
                        iSum += AlphardSystemManager.aWuXingFactor[i].iAddPoint;
                    }
                }
            }
            if (iSum < 0)
            {
                HolyBeastSaveGrowQuestion questionGrow = new HolyBeastSaveGrowQuestion();
                QuestionGUI questionGUIGrow = new QuestionGUI("修炼点之和为负数，是否确定保存？", questionGrow, CommonText.str18middleStyles[2]);
                Control.guiManager.OpenGUI(questionGUIGrow);
            }
            else
            {
                Control.alphardSystemManager.SaveGrow(true);
            }
        }
        else if (eventType == 205)
        {
            // A running one-key practice is stopped at once and its counter reset; starting one
            // needs confirmation of iPracticeWuXingMaxTimes rounds.
            if (AlphardSystemManager.isPracticeWuXingOneKey)
            {
                AlphardSystemManager.isPracticeWuXingOneKey = false;
                AlphardSystemManager.iPracticeWuXingTimes = 0;
            }
            else
            {
                PracticeWuXingOneKeyQuestion question = new PracticeWuXingOneKeyQuestion();
                QuestionGUI questionGUI = new QuestionGUI(string.Format("一键修炼开启后，若五行点之和为负数将自动放弃！\n\n（<color=red>每轮自动修炼{0}次，中途不可停止修炼！</color>）\n\n是否确定继续该操作？", AlphardSystemManager.iPracticeWuXingMaxTimes), question);
                Control.guiManager.OpenGUI(questionGUI);
            }          
        }
        else if (eventType == 300)
        {
            // Arranges the same package index that InitPackageToShow gives the bag helper.
            Control.packageManager.AutoArrangePackage(true, PackageManager.iEnumPackage[1]);
        }
    }

    /**
	　　* @功能: 设置是否focus
	　　* @参数: 无
	　　* @返回值: 无
  　　*/
    public void SetFoucs(bool ok)
    {
        // Focus is passed on to the bag helper so both drag systems pause together.
        gdata.isFocus = ok;
        if (handlePackageDrag != null)
        {
            handlePackageDrag.SetFoucs(ok);
        }
        // Losing focus cancels any spirit drag in progress.
        if (!ok)
        {
            Freeden();
        }
    }
    #endregion 辅助方法
    #region /***********包裹相关方法************/
    /// <summary>
    /// 初始化
    /// </summary>
    public void InitPackageToShow(bool isNeedNewHandle = true, bool isShowCurPage=false)
    {
        // typeLists and secondTypeLists are parallel: entry k of the second list holds the second
        // types allowed for big type k of the first.
        List<int> typeLists = new List<int>();
        List<int[]> secondTypeLists = new List<int[]>();
        // Attribute tab: a 2 x 4 grid of beast feed items. Spacing is the size difference between
        // rects[55] and rects[30]; for example, heights 80 and 74 give a 6-pixel row gap. The
        // paging rects are parked at -500 so no paging controls appear.
        if (iSelectGrid == 0)
        {
            iRowcount = 2;
            iColcount = 4;
            typeLists.Add(PackageManager.iEnumBigType[5]);
            int[] iConsumeType = new int[] { PackageManager.iEnumConsumeType[22] };
            secondTypeLists.Add(iConsumeType);
            rectFirstFrame = guiRes.rects[30];
            rectFirstNumRect = guiRes.rects[57];
            iRowSpace = (int)(guiRes.rects[55].height - guiRes.rects[30].height);
            iColumSpace = (int)(guiRes.rects[55].width - guiRes.rects[30].width);
            rectLeftBtnRect = new Rect(-500, -500, 1, 1);
            rectPageNumRect = new Rect(-500, -500, 1, 1);
            rectRightBtnRect = new Rect(-500, -500, 1, 1);
            // With isNeedNewHandle false the existing helper is kept and only re-initialised. With
            // the default true, a fresh helper replaces whatever existed.
            if (handlePackageDrag == null)
            {
                handlePackageDrag = new HandlePackageDrag(this);
            }
            if (isNeedNewHandle)
            {
                if (handlePackageDrag != null)
                {
                    handlePackageDrag.Free();
                    handlePackageDrag = null;
                }
                handlePackageDrag = new HandlePackageDrag(this);
            }
            // Package index 1 is the bag shown on both tabs; no empty-area rect is passed for this
            // grid.
            handlePackageDrag.Init(PackageManager.iEnumPackage[1], iRowcount, iColcount, rectFirstFrame, rectFirstNumRect, iRowSpace, iColumSpace, rectLeftBtnRect, rectPageNumRect, rectRightBtnRect, default(Rect));
            handlePackageDrag.SetRelationGuiID(iRelationGUIID);
            // isShowCurPage is passed through when the item list is rebuilt.
            handlePackageDrag.SetAllPropsIndex(typeLists, secondTypeLists, isShowCurPage);
        }
        else if (iSelectGrid == 2)
        {          
            // Bag tab: a 3 x 4 grid with paging, holding spirits (big type 9) whose second type
            // equals the current beast type, plus consume-type-23 items.
            iRowcount = 3;
            iColcount = 4;
            typeLists.Add(PackageManager.iEnumBigType[9]);
            int[] iSpiritType = new int[] { AlphardSystemManager.iSelectHolyBeastType };
            secondTypeLists.Add(iSpiritType);
            typeLists.Add(PackageManager.iEnumBigType[5]);
            int[] iConsumeType = new int[] { PackageManager.iEnumConsumeType[23] };
            secondTypeLists.Add(iConsumeType);
            rectFirstFrame = guiRes.rects[219];
            rectFirstNumRect = guiRes.rects[220];
            iRowSpace = (int)(guiRes.rects[218].height - guiRes.rects[219].height);
            iColumSpace = (int)(guiRes.rects[218].width - guiRes.rects[219].width);
            rectLeftBtnRect = guiRes.rects[223];
            rectPageNumRect = guiRes.rects[224];
            rectRightBtnRect = guiRes.rects[225];
            // The bag tab passes rects[214] as the last Init argument, where the attribute tab
            // passes an empty rect.
            Rect rectNoly=guiRes.rects[214];
            if (handlePackageDrag == null)
            {
                handlePackageDrag = new HandlePackageDrag(this);
            }
            if (isNeedNewHandle)
            {
                if (handlePackageDrag != null)
                {
                    handlePackageDrag.Free();
                    handlePackageDrag = null;
                }
                handlePackageDrag = new HandlePackageDrag(this);
            }
            // The bag tab also calls SetUnitFormat(true, 4) before the list is built.
            handlePackageDrag.Init(PackageManager.iEnumPackage[1], iRowcount, iColcount, rectFirstFrame, rectFirstNumRect, iRowSpace, iColumSpace, rectLeftBtnRect, rectPageNumRect, rectRightBtnRect, rectNoly);
            handlePackageDrag.SetRelationGuiID(iRelationGUIID);
            handlePackageDrag.SetUnitFormat(true,4);
            handlePackageDrag.SetAllPropsIndex(typeLists, secondTypeLists, isShowCurPage);
        }
    }

    /// <summary>
    /// 接收拖动道具
    /// </summary>
    /// <param name="dragProps"></param>
    /// <param name="mousePosition"></param>
    /// <returns></returns>
    public bool ReceiveDragProps(Props dragProps, Vector2 mousePosition)
    {
        // Bag drops act only on an open beast with equipped-slot data. The method returns false on
        // every path, including drops it acted on.
        if (AlphardSystemManager.aHolyBeast == null || AlphardSystemManager.aHolyBeast[iSelectHolyBeastIndex] == null || AlphardSystemManager.aHolyBeast[iSelectHolyBeastIndex].iPlayerLevel == -1|| AlphardSystemManager.aHolyBeast[iSelectHolyBeastIndex].EquipSpirits==null)
            return false;
        //拖动圣兽到精灵头像
        if (dragProps.iBigType == PackageManager.iEnumBigType[9])
        {
            for (int i = 0; i < rectSpiritIcon.Length; i++)
            {
                if (rectSpiritIcon[i].Contains(mousePosition) && AlphardSystemManager.aHolyBeast[iSelectHolyBeastIndex].EquipSpirits[i] != null)
                {
                    if (AlphardSystemManager.aHolyBeast[iSelectHolyBeastIndex].EquipSpirits[i].id > 0)//已存在精灵
                    {
                        Control.alphardSystemManager.HandleSpiritDrag(AlphardSystemManager.EnumDragType.PA2E, dragProps, AlphardSystemManager.aHolyBeast[iSelectHolyBeastIndex].EquipSpirits[i]);
                    }
                    else
                    {
                        Control.alphardSystemManager.ChangeEquipSpirit(true, AlphardSystemManager.iSelectHolyBeastType, i + 1, dragProps.id, 1);
                    }
                    return false;
                }
            }
        }
        else if (dragProps.iBigType == PackageManager.iEnumBigType[5])//如果是灵丹
        {
            // A consume-type-23 item is fed, one at a time, to an occupied slot only.
            if (dragProps.iSecondType == PackageManager.iEnumConsumeType[23])//拖动精灵到精灵头像喂养
            {
                for (int i = 0; i < rectSpiritIcon.Length; i++)
                {
                    if (rectSpiritIcon[i].Contains(mousePosition) && AlphardSystemManager.aHolyBeast[iSelectHolyBeastIndex].EquipSpirits[i] != null && AlphardSystemManager.aHolyBeast[iSelectHolyBeastIndex].EquipSpirits[i].id > 0)
                    {
                        Control.alphardSystemManager.FeedSpirit(true, AlphardSystemManager.iSelectHolyBeastType, i + 1, 1, dragProps.id);
                        return false;
                    }
                }
            }
            // A beast feed item dropped on the beast picture is fed with its whole stack
            // (iCurStack).
            if (dragProps.iSecondType == PackageManager.iEnumConsumeType[22])//喂养圣兽
            {
                if (rectHolyBeast.Contains(mousePosition))
                {
                    Control.alphardSystemManager.FeedHolyBeast(true, AlphardSystemManager.iSelectHolyBeastType, dragProps.id, dragProps.iCurStack);
                    return false;
                }
            }
        }
        return false;
    }

    /// <summary>
    /// 飘字显示获得
    /// </summary>
    /// <param name="iGetShengLing"></param>
    public void FlyGetShengLing(int iGetShengLing)
    {
        // Restamping the start time makes Action flash the beast again for fFlashingTime seconds,
        // the same time the text stays on screen.
        fFlashingStartTime = Time.time;
        string strText = string.Format("<color=yellow>获得圣令 X {0}</color>", iGetShengLing);
        string strText2 = "\n<color=red>可升级精灵！</color>";
        // The text flies from the beast picture rect and lasts fFlashingTime seconds.
        Graphics.AddStringReadyToFly(strText+strText2, gdata, guiRes.rects[11], fFlashingTime,0, CommonText.str18middleStyles[2]);
    }
    #endregion
    /// <summary>
    /// 是否连带自动召唤和吞噬
    /// </summary>
    public bool IsAutoCallAndSwallow
    {
        // Plain access to isAutoCallAndSwallow for code outside this window.
        get { return isAutoCallAndSwallow; }
        set { isAutoCallAndSwallow = value; }
    }
    /// <summary>
    /// 释放icon
    /// </summary>
    void FreeIcons()
    {
        // For every beast, including ones not shown, icons of occupied slots are freed under the
        // names they were loaded with. The texture fields are then cleared, so the next Draw loads
        // them again.
        if (AlphardSystemManager.aHolyBeast != null)
        {
            for (int i = 0; i < AlphardSystemManager.aHolyBeast.Length; i++)
            {
                if (AlphardSystemManager.aHolyBeast[i] != null && AlphardSystemManager.aHolyBeast[i].EquipSpirits != null)
                {
                    foreach (Props p in AlphardSystemManager.aHolyBeast[i].EquipSpirits)
                    {
                        if (p != null && p.id > 0)
                        {
                            if (p.texPicture != null)
                            {
                                Resource.FreeIcon(p.strPictureName);
                            }
                            if (p.texBigPicture != null)
                            {
                                Resource.FreeIcon(p.strPictureName + "_big");
                            }
                            p.texPicture = null;
                            p.texBigPicture = null;
                        }
                    }
                }
                if (AlphardSystemManager.aHolyBeast[i] != null && AlphardSystemManager.aHolyBeast[i].UnPickSpirits != null)
                {
                    foreach (Props p in AlphardSystemManager.aHolyBeast[i].UnPickSpirits)
                    {
                        if (p != null && p.id > 0)
                        {
                            if (p.texPicture != null)
                            {
                                Resource.FreeIcon(p.strPictureName);
                            }
                            if (p.texBigPicture != null)
                            {
                                Resource.FreeIcon(p.strPictureName + "_big");
                            }
                            p.texPicture = null;
                            p.texBigPicture = null;
                        }
                    }
                }
            }
        }
    }
    /// <summary>
    /// 设置当前选项卡
    /// </summary>
    /// <param name="iGrid"></param>
    public void SetSelectGrid(int iGrid)
    {
        // Only tabs 0 to 2 are accepted. Setting both fields means ShowWindow sees no change,
        // raises no GUIEvent(1000) and does not rebuild the bag; Init's InitPackageToShow reads
        // iSelectGrid.
        if (iGrid < 0 || iGrid > 2)
            return;
        iSelectGrid = iGrid;
        iStoreSelectGrid = iGrid;
    }

    /// <summary>
    /// 开启引导
    /// </summary>
    void CheckStartGuild()
    {
        // The guide runs only for players below level 30 whose first beast is QingLong with both
        // slot arrays loaded.
        if (PlayerManager.player.iLevel >= 30)
            return;
        if (AlphardSystemManager.aHolyBeast == null || AlphardSystemManager.aHolyBeast[iSelectHolyBeastIndex] == null)
            return;
        if (AlphardSystemManager.aHolyBeast[iSelectHolyBeastIndex].iType != HolyBeast.HolyBeastType.QingLong)
            return;
        if (AlphardSystemManager.aHolyBeast[iSelectHolyBeastIndex].EquipSpirits == null)
            return;
        if (AlphardSystemManager.aHolyBeast[iSelectHolyBeastIndex].UnPickSpirits == null)
            return;
        // The full guide starts only if no spirit is equipped or unequipped, no summon cooldown is
        // running, and some free or paid call remains.
        isShowGuild = true; ;
        foreach (Props p in AlphardSystemManager.aHolyBeast[iSelectHolyBeastIndex].EquipSpirits)
        {
            if (p.id > 0)
            {
                isShowGuild = false;
                break;
            }
        }
        foreach (Props p in AlphardSystemManager.aHolyBeast[iSelectHolyBeastIndex].UnPickSpirits)
        {
            if (p.id > 0)
            {
                isShowGuild = false;
                break;
            }
        }
        if (AlphardSystemManager.aHolyBeast[iSelectHolyBeastIndex].callSpiritCoolTimeEvent!=null)
        {
            isShowGuild = false;
        }
        if (AlphardSystemManager.aHolyBeast[iSelectHolyBeastIndex].iLeftCallTime <= 0&& AlphardSystemManager.aHolyBeast[iSelectHolyBeastIndex].iContinueCallCount <= 0)
        {
            isShowGuild = false;
        }
        // Guide textures are loaded only when a guide actually starts, and Free unloads them.
        if (isShowGuild)
        {
            texGuildHand = (Texture2D)Resources.Load("UI3/sys1_yindao_shouzhi", typeof(Texture2D));
            texGuildWordBG = (Texture2D)Resources.Load("UI3/sys1_yindao_dikuang", typeof(Texture2D));

            enumGuildStep = EnumAlphardGuidStep.callSpirit;
            fStartTime = Time.time;
        }
        else if (handlePackageDrag != null&& handlePackageDrag.IsHavePropsInBag())
        {
            Props p=handlePackageDrag.GetCurPagePropsByIndex(0, 0);
            if (p!=null)
            {
                if (p.iThirdype==0)
                {
                    texGuildHand = (Texture2D)Resources.Load("UI3/sys1_yindao_shouzhi", typeof(Texture2D));
                    texGuildWordBG = (Texture2D)Resources.Load("UI3/sys1_yindao_dikuang", typeof(Texture2D));
                    isShowGuild = true;
                    fStartTime = Time.time;
                    // The feeding step also sets isGuildEnd, so this shortcut shows a single hint.
                    NextGuildStep(EnumAlphardGuidStep.feedHolyBeast);
                }
            }
        }
    }

    /// <summary>
    /// 下一步指引
    /// </summary>
    /// <param name="step"></param>
    public void NextGuildStep(EnumAlphardGuidStep step)
    {
        // Steps are ignored once the guide is off or has ended.
        if (!isShowGuild || isGuildEnd)
            return;
        fStartTime = Time.time;
        enumGuildStep = step;
        // The step and its start time are recorded on any tab, but fly animations are added only
        // on the attribute tab.
        if (iSelectGrid != 0)
            return;
        if (enumGuildStep == EnumAlphardGuidStep.equipSpirit)
        {
            if (isEquipGuildHaveDoOnce)
                return;
            // The hand starts at the centre of unequipped slot 1 and ends at the centre of
            // equipped slot 1, moving alongside the icon of spirit 1 for fOneStepTime seconds.
            Rect rectfly = new Rect(rectUnPickFram[1].x + rectUnPickFram[1].width / 2f, rectUnPickFram[1].y + rectUnPickFram[1].height / 2f, rectUnPickFram[1].width, rectUnPickFram[1].height);
            Rect rectTarget = new Rect(rectSpiritIcon[1].x + rectSpiritIcon[1].width / 2f, rectSpiritIcon[1].y + rectSpiritIcon[1].height / 2f, rectfly.width, rectfly.height);
            Texture2D texProp = Resource.GetIcon(AlphardSystemManager.aHolyBeast[iSelectHolyBeastIndex].UnPickSpirits[1].strPictureName);
            Graphics.AddIconReadyToFly(rectUnPickFram[1], rectSpiritIcon[1], texProp, AlphardSystemManager.aHolyBeast[iSelectHolyBeastIndex].UnPickSpirits[1].strPictureName, fOneStepTime);//背景图
            Graphics.AddIconReadyToFly(rectfly, rectTarget, texGuildHand, null, fOneStepTime);//手
        }
        else if (enumGuildStep == EnumAlphardGuidStep.zhanliTips)
        {
            // The combat-power hint ends the guide; DrawGuild still shows it for one step's time.
            isGuildEnd = true;
        }
        else if (enumGuildStep == EnumAlphardGuidStep.feedHolyBeast)
        {
            isGuildEnd = true;
            // The hand moves from the centre of the first bag cell to a point one third into the
            // beast picture.
            Rect rectfly = new Rect(rectFirstFrame.x + rectFirstFrame.width / 2f, rectFirstFrame.y + rectFirstFrame.height / 2f, rectFirstFrame.width, rectFirstFrame.height);
            Rect rectTarget = new Rect(guiRes.rects[11].x + guiRes.rects[11].width / 3f, guiRes.rects[11].y + guiRes.rects[11].height / 3f, rectfly.width, rectfly.height);
            Props p = handlePackageDrag.GetCurPagePropsByIndex(0,0);
            if (p!=null)
            {
                // The first bag item's icon is loaded here if the bag has not loaded it yet.
                if (p.texPicture == null)
                {
                    p.texPicture = Resource.GetIcon(p.strPictureName);
                }
                Graphics.AddIconReadyToFly(rectFirstFrame, guiRes.rects[11], p.texPicture, p.strPictureName, fOneStepTime);//背景图
            }
            Graphics.AddIconReadyToFly(rectfly, rectTarget, texGuildHand, null, fOneStepTime);//手
        }
    }

    /// <summary>
    /// 绘制指引
    /// </summary>
    void DrawGuild()
    {
        // Hints are drawn only while the guide is on, its textures exist, the attribute tab is
        // selected and the current step is younger than fOneStepTime.
        if (!isShowGuild)
            return;
        if (texGuildHand == null || texGuildWordBG == null)
            return;
        if (iSelectGrid != 0)
            return;
        if (Time.time - fStartTime > fOneStepTime)
            return;
        float fOffsetXNow = 0f;
        float fOffsetYNow = 0f;
        // The hand bobs: for the first half of each second it sits at the anchor, and for the
        // second half it shifts 10 * Utils.scaleX on both axes.
        if (Time.time % 1f < 0.5)
        {
            fOffsetXNow = 0f;
            fOffsetYNow = 0f;
        }
        else
        {
            fOffsetXNow = 10f * Utils.scaleX;
            fOffsetYNow = 10f * Utils.scaleX;
        }
        if (enumGuildStep == EnumAlphardGuidStep.callSpirit)
        {
            // The hand sits at the centre of the summon button, with the label box 50 scaled
            // pixels above the button.
            GUI.DrawTexture(new Rect(guiRes.rects[70].x + guiRes.rects[70].width / 2f + fOffsetXNow, guiRes.rects[70].y + guiRes.rects[70].height / 2f + fOffsetYNow, 60f * Utils.scaleX, 60f * Utils.scaleX), texGuildHand);
            GUI.DrawTexture(new Rect(guiRes.rects[70].x, guiRes.rects[70].y - 50f * Utils.scaleY, 135f * Utils.scaleX, 45f * Utils.scaleY), texGuildWordBG);
            GUI.Label(new Rect(guiRes.rects[70].x, guiRes.rects[70].y - 50f * Utils.scaleY, 135f * Utils.scaleX, 45f * Utils.scaleY), "点击召唤精灵", CommonText.str22middleStyles[2]);
        }
        else if (enumGuildStep == EnumAlphardGuidStep.equipSpirit)
        {
            // The equip hint appears two slot widths to the right of unequipped slot 1; the hand
            // for this step comes from the fly animation.
            GUI.DrawTexture(new Rect(rectUnPickFram[1].x + rectUnPickFram[1].width * 2f, rectUnPickFram[1].y, 135f * Utils.scaleX, 45f * Utils.scaleY), texGuildWordBG);
            GUI.Label(new Rect(rectUnPickFram[1].x + rectUnPickFram[1].width * 2f, rectUnPickFram[1].y, 135f * Utils.scaleX, 45f * Utils.scaleY), "拖动装备精灵", CommonText.str22middleStyles[2]);
        }
        else if (enumGuildStep == EnumAlphardGuidStep.zhanliTips)
        {
            // The label sits above the combat-power title, and the hand points at the centre of
            // the value beside it.
            GUI.DrawTexture(new Rect(guiRes.rects[54].x, guiRes.rects[54].y - 45f * Utils.scaleY, 160f * Utils.scaleX, 45f * Utils.scaleY), texGuildWordBG);
            GUI.Label(new Rect(guiRes.rects[54].x, guiRes.rects[54].y - 45f * Utils.scaleY, 160f * Utils.scaleX, 45f * Utils.scaleY), "圣兽战力提升↑", CommonText.str22middleStyles[2]);

            GUI.DrawTexture(new Rect(guiRes.rects[71].x + guiRes.rects[71].width / 2f, guiRes.rects[71].y + guiRes.rects[71].height / 2f, 60f * Utils.scaleX, 60f * Utils.scaleX), texGuildHand);
        }
        else if (enumGuildStep == EnumAlphardGuidStep.feedHolyBeast)
        {
            // The feed label sits 60 scaled pixels above the first bag cell.
            GUI.DrawTexture(new Rect(rectFirstFrame.x, rectFirstFrame.y - 60f* Utils.scaleY, 135f * Utils.scaleX, 45f * Utils.scaleY), texGuildWordBG);
            GUI.Label(new Rect(rectFirstFrame.x, rectFirstFrame.y - 60f * Utils.scaleY, 135f * Utils.scaleX, 60f * Utils.scaleY), "拖动喂养圣兽", CommonText.str22middleStyles[2]);
        }
    }
}
