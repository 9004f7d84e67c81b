/*
 * Holds the shared state of a partial MonoBehaviour that draws the in-game HUD. It declares button
 * lists grouped by screen area, the textures, rectangles and GUIStyles used when drawing, and the
 * timers, flags and lookup tables that other parts of the partial class read and write between
 * frames. The constructor calls Init, so setup starts when the component is built rather than in a
 * Unity callback. The static fields are shared by every instance and can be changed from anywhere.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using UnityEngine;

public partial class FightGUI : MonoBehaviour
{
    /// <summary>
    /// Public static and not readonly, so any code can change these thresholds at runtime, and
    /// every FightGUI instance sees the new value.
    /// </summary>
    public static int ACTIVITY_START_NUM = 25;
    public static int ACTIVITY_END_NUM = 40;
    public static int ACTIVITY_EXC_NUM = 32;
    /// <summary>
    /// A plain getter over isShowAnxinwan; the setter has a side effect, so assigning the field
    /// directly skips the tip.
    /// </summary>
    public bool IsShowAnxinwan
    {
        get
        {
            return isShowAnxinwan;
        }

        set
        {
            isShowAnxinwan = value;
            // The tip opens only on a change to false, and it opens on every such assignment, even
            // if the value was already false.
            if (!isShowAnxinwan)
            {
                // The tip goes through Control.guiManager.OpenGUI, is tied to the ZUMIAN button
                // value and shows a fixed yellow message.
                Control.guiManager.OpenGUI(new TipsInfoGUI(1, (int)BUTTONS.ZUMIAN, "忠诚度已经满啦", Color.yellow, false));
            }
        }
    }

    /// <summary>
    /// Maps each function to its button item so one lookup by Func reaches the button; the area
    /// lists below hold items for layout.
    /// </summary>
    private Dictionary<FightGUI.Func, FightGUI.BtnItem> allBtns = new Dictionary<FightGUI.Func, FightGUI.BtnItem>();
    /// <summary>
    /// One list per screen region, each drawn in its own layout; a BtnItem can be found through
    /// allBtns as well as through its area list.
    /// </summary>
    private List<FightGUI.BtnItem> topRightArea = new List<FightGUI.BtnItem>();
    private List<FightGUI.BtnItem> rightArea = new List<FightGUI.BtnItem>();
    private List<FightGUI.BtnItem> bottomArea_1 = new List<FightGUI.BtnItem>();
    private List<FightGUI.BtnItem> bottomArea_2 = new List<FightGUI.BtnItem>();
    private List<FightGUI.BtnItem> homeland_button = new List<FightGUI.BtnItem>();
    private List<FightGUI.BtnItem> fubenBtnArea = new List<FightGUI.BtnItem>();

    /// <summary>
    /// Holds Func values that are compared when deciding whether the cross button twinkles.
    /// </summary>
    private List<FightGUI.Func> crossBtnTwinkleCompareList = new List<FightGUI.Func>();
    /// <summary>
    /// The previous system id list is kept next to the current one so the two can be compared from
    /// one pass to the next.
    /// </summary>
    private List<int> oldSysIdList = new List<int>();
    private List<int> sysIdList = new List<int>();
    // 活跃排行榜弹出
    private bool tipFlag = true;
    /// <summary>
    /// Public twinkle state: multiTwinklers keeps an int per function and singleTwinklers an on/off
    /// flag per function. Both are reachable from outside the class.
    /// </summary>
    public System.Collections.Generic.Dictionary<Func, int> multiTwinklers = new System.Collections.Generic.Dictionary<Func, int>();
    public System.Collections.Generic.Dictionary<Func, bool> singleTwinklers = new System.Collections.Generic.Dictionary<Func, bool>();
    //主手系列
    private string autoSelectedName = string.Empty;

    /// <summary>
    /// Lookup tables keyed by int id. They are public and start empty, so they must be filled
    /// before any lookup by id succeeds.
    /// </summary>
    public Dictionary<int, ModuleOpenLimit> mols = new Dictionary<int, ModuleOpenLimit>();
    public System.Collections.Generic.Dictionary<int, ZhuShou> zss = new Dictionary<int, ZhuShou>();
    public System.Collections.Generic.Dictionary<int, ZhuShouType> zsts = new Dictionary<int, ZhuShouType>();
    public System.Collections.Generic.Dictionary<int, Switcher> switchers = new Dictionary<int, Switcher>();

    /// <summary>
    /// -1 means no event is selected, since valid indexes into the action arrays start at 0.
    /// </summary>
    int iSelectedEvent = -1;

    /// <summary>
    /// The label arrays run parallel to the event arrays below: index i of a name array labels
    /// index i of the matching event array. Normal mode has 2 entries and fuben mode has 3, so a
    /// new action needs a name and an event added at the same index.
    /// </summary>
    private string[] normalActionName = { "跟随", "驻点" };
    private string[] fubenActionName = { "勇敢", "胆小", "机智" };
    int[] normalActionEvent = { (int)EPetAiType.Follow, (int)EPetAiType.Stay };
    int[] fubenActionEvent = { (int)EPetAiType.Brave, (int)EPetAiType.Timid, (int)EPetAiType.Flyness };

	//装X系统变量
	Color guiColorStore = Color.white;
	
    /// <summary>
    /// The base constructor runs first, then Init on the new object.
    /// </summary>
    public FightGUI()
        : base()
    {
        Init();
    }

    /// <summary>
    /// Starts as null until it is assigned.
    /// </summary>
    private GuiData gdata = null;
    private bool isHideAll = false;
    private bool canAttack = true;
    /// <summary>
    /// Two timing values for the open-system tip. fStoreOpenSystemTipsTime below holds a stored
    /// time for the same tip.
    /// </summary>
    private float fOpenSystemTipsTime = 3.5f;
    private float fOpenSystemTipsStayTime = 2.5f;

    // the whole right  area
    private Rect initRectRight;
    // the whole bottom area
    private Rect initRectBottom_1;
    private Rect initRectBottom_2;

    /// <summary>
    /// Both flags start false, so the menu begins closed.
    /// </summary>
    private bool isMenuShow = false;
    private bool isMenuStatus = false;
    private float rightHeight;
    private float bottomWidth_1;
    private float bottomWidth_2;

    /// <summary>
    /// Animation state: speed, a grow direction flag and a rotation angle that persist between draw
    /// calls.
    /// </summary>
    private float speed;
    private bool grow;
    private float rotateAngle;

    private Rect festBtnRect;
    private Texture2D taskTexture;
    private Texture2D fubenTextureWithNoName;
    private Texture2D zhuchengTexture;
    Texture2D twinklyTexture;
    /// <summary>
    /// Counter for the twinkle effect, starting at 0; twinklyFlag is public so outside code can
    /// switch it.
    /// </summary>
    float twinklyCount = 0;
    public bool twinklyFlag = false;
    private GUIStyle menuStyle;

    //主界面任务栏
    Texture2D findMonster;
    Texture2D taskTrackBG;
    Rect taskTrackRect;
    Rect taskNameRect;

    Texture2D menuBtnBG;
    Texture2D menuBtnTwinkle;
    Rect menuBtnRect;

    /// <summary>
    /// Starts false, so the menu button twinkle is not drawn until this is set.
    /// </summary>
    bool isNeedDrawMenuTwinkle = false;

    Texture2D crossBtn;
    Texture2D fubenExitBtn;
    Texture2D autoAttackBtn;
    Texture2D autoAttackBtn2;

    Rect fubenExitRect;
    Rect autoAttackBtnRect;
    Rect zengjiaTiliBtnRect;
    Rect anxinwanBtnRect;
    GUIStyle addBtnStyle;

    Rect shejiaoBtnRect;
    Rect shejiaoBtnEndRect;
    Rect shejiaoBtnDisRect;
    Texture2D shejiaoBtnTex;
    FightGUI.BtnItem shejiaoBtn;

    Texture2D channelBtnTex = null;

    Rect npcBtnRect;
    Rect npcBtnEndRect;
    Rect npcBtnDisRect;
    Texture2D npcBtnTex;

    Rect wordBtnRect;
    Rect wordBtnEndRect;
    Rect wordBtnDisRect;
    Texture2D wordBtnTex;

    Rect photoBtnRect;
    Rect photoBtnEndRect;
    Rect photoBtnDisRect;
    Texture2D photoBtnTex;

    Rect miniMapRect;
    Rect tipsRect;
    GUIStyle tipsStyle;

    private Texture2D texLevelBG = null;
    private Texture2D texExpBar = null;
    private Texture2D texHP = null;
    private Texture2D texMP = null;
    private Texture2D texPlayerBG = null;
    private Texture2D sinewBar = null;
    private Texture2D texHPGrey = null;

    /// <summary>
    /// Arrays of rects indexed by slot. Each must be sized before use, because they start
    /// unassigned.
    /// </summary>
    private Rect[] playerHPMPRects;
    private Rect[] buffRects;
    private GUIStyle propsBuffnumStyle = new GUIStyle();
    private GUIStyle propsBuffnumStyle2 = new GUIStyle();

    private GUIStyle playerHpMpNumStyle = new GUIStyle();
    private GUIStyle playerHpMpNumStyle2 = new GUIStyle();

    private Rect mountRect;
    private Texture2D mountUpTex;
    private Texture2D mountDownTex;
    private Rect wingRect;
    private Texture2D wingUpTex;
    private Texture2D wingDownTex;

    // team member 
    private Rect[] memberBgRects;
    private Rect[] memberHeadRects;
    private Rect[] memberHpRects;
    private Rect[] memberMpRects;
    private Rect[] memberLevelBgRects;
    private Rect[] memberNameRects;
    private Rect[] memberLevelRects;
    private Rect[] memberClickRects;
    private Rect[] memberAiFlagRects;
    private Texture2D memberAiFlatTex = null;

    //boss 血条
    private Rect[] bossHPRects;
    private Texture2D bossBG = null;
    private Texture2D bossHP = null;

    // skill buttons
    int clickSkillID = -1;
    Button normalAttackBtn = null;
    Button skillButton_1 = null;
    Button skillButton_2 = null;
    Button skillButton_3 = null;
    Button skillButton_4 = null;
    Rect[] buttonRects;

    private Texture2D texSkillUnLock = null;

    // 副本倒计时
    public float fFubenCountDownTime = 0.0f; // -1代表无倒计时...
    private GUIStyle countDownStyle = new GUIStyle();
    private Texture2D countDownBg = null;
    private Rect countDownBgRect;
    private Rect countDownRect1;

    // warning notification
    ArrayList notificationsToRemove;
    ArrayList notifications;
    Rect notificationRect;


    // death warning
    private Texture2D deathWarning = null;

    private bool isCloseToDeath = false;

    // relive button
    private bool drawReliveButton = false;
    private Texture2D reliveBtn;
    private Rect reliveRect;

    //限时活动
    private Texture2D limitLogo;
    private Texture2D limitBg;
    private Rect limitLogoRect;
    private Rect limitBgRect;
    private Rect limitNameRect;
    private Rect limitTimeRect;
    private GUIStyle limitStyle;
    private DateTime dateTime;

    // tips infomations
    bool isCanIntoSpectatorMode = false;

    Rect spectatorModeTipsRect;

    bool isShiftPerspective = false;
    /// <summary>
    /// Static, so this state is shared by every FightGUI and readable without an instance.
    /// </summary>
    public static bool isInSpectatorMode = false;
    public static bool isAvatarBody = true;

    GUIStyle shiftPersStyle;

    bool updateBtnsFlag = false;

    Rect exitShiftPersRect;

    /// <summary>
    /// A fixed array of 8 slots. Indexes 0 to 7 are valid, and anything beyond that throws.
    /// </summary>
    SkillMark[] skillMarks = new SkillMark[8];

    // 宠物信息相关设置
    private Texture2D petBGTex = null;
    private Texture2D petHP = null;
    private Texture2D petEXP = null;
    private Texture2D petIcon = null;
    private Texture2D petLevelTex = null;

    private Rect petIconRect;
    private Rect petLevel; // 宠物等级
    private Rect[] petAiRect;  // 宠物行为
    private GUIStyle petAiStyle = new GUIStyle();

    private bool isShowAllPetAction = false;
    /// <summary>
    /// The current action starts at index 0, while -1 in iSelectedAction means no action is chosen.
    /// </summary>
    private int iCurrAction = 0;
    private int iSelectedAction = -1;

    /// <summary>
    /// The backing field for IsShowAnxinwan. It starts false, and writing it directly does not open
    /// the tip.
    /// </summary>
    private bool isShowAnxinwan = false;

    // guild war leitai pic
    private Texture2D leitaiTex = null;
    private Rect leitaiRect;

    // medicine's buttons
    Button medicineButton_1 = null;
    Button medicineButton_2 = null;

    private GUIStyle findMonsterButton = new GUIStyle();

    // medicine's number
    private Texture2D texMedicineNum = null;
    /// <summary>
    /// Public SkillMark fields for the two medicine kinds, so outside code can reach them directly.
    /// </summary>
    public SkillMark coldHPMarks;
    public SkillMark coldMPMarks;
    private Rect[] medicineBtnRects;
    private Rect[] medicineNumRects;

    private Rect rectAutoRun1;
    private Rect rectAutoRun2;

    float zhishiX;
    float zhishiY;
    float zhishiW;
    float zhishiW1;
    float zhishiH;
    float zhishiH1;
    float autoFightX;
    float autoFightY;
    float autoFightW1;
    float autoFightH1;
    int offsetx;
    int offsety;

    // 自动战斗 状态文字图片
    Texture2D texDiKuang = null;
    Texture2D texJianTouRight = null;
    Texture2D texJianTouUp = null;

    private Rect[] rectMyGuildTeam = null;
    private Rect[] rectOtherGuildTeam = null;
    private Texture2D texGuildTeamHpDiTu = null;
    private Texture2D texGuildTeamHpBG = null;
    private Texture2D texGuildTeamHpBar = null;

    //战力 
    private bool isShowZhanLiChange = false;
    private int iStoreZhanLiChange = 0;
    private float fZhanLiChange = 0.0f;
    private float fZhanLiShowTime = 0.0f;

    private Rect rectZhanLiChangeBG = new Rect();
    private Rect rectZhanLiChange = new Rect();
    private Texture2D texZhanLiUpBG = null;
    private Texture2D texZhanLiDownBG = null;

    private Rect rectZhanLi = new Rect();
    private Rect rectZhanLiBG = new Rect();
    private Rect rectZhanLiValue = new Rect();
    private Texture2D texZhanLi = null;
    private Texture2D texZhanLiBG = null;
    private Texture2D texZhanLiIcon = null;

    //网络延迟
    public bool isShowNetwork = false;
    /// <summary>
    /// Timer value that starts at 0; isShowNetwork is public, so showing can be switched from
    /// outside.
    /// </summary>
    private float fCheckNetwork = 0.0f;

    // 数值战斗 
    private BattleNumberMsg battleNumber;
    /// <summary>
    /// Starts at 0.0, so the first comparison against it begins from zero.
    /// </summary>
    private float last_collect_battle_time = 0.0f;

    // 提示信息
    private Rect rectOpenSystemTips = new Rect();
    private Rect rectOpenSystemTipsBG = new Rect();
    private Texture2D texOpenSystemTips = null;
    private Material materialOpenSystem = null;
    private float fStoreOpenSystemTipsTime = 0.0f;
    /// <summary>
    /// Public and null until assigned, so readers must check for null before using it.
    /// </summary>
    public TipGuild openSystemTipGuild = null;
}
