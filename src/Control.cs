/*
 * Bootstraps and runs the client as a state machine held in the static gameStatus field. Start
 * sets STATUS_INIT, and the first Update calls LoadStart, which builds the managers into static
 * fields that the rest of the program reads. Update then moves the flow through the SD card check,
 * resource install, version check and download, and on to login. OnGUI draws the screen that
 * belongs to the current status, and in two cases it also changes the status. A scene change
 * starts at SetLoadingData and runs through LoadNullScene, OnLevelWasLoaded, LoadSceneFormWWW,
 * LoadScene and OnSceneWasLoaded. DeviceCallback turns colon-separated messages from native SDK
 * code into login, logout, pay and exit actions.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

/// <summary>
/// 逻辑总控制类
/// </summary>
public class Control : MonoBehaviour
{

    /// <summary>
    /// Codes stored in gameStatus. They are not numbered in flow order: STATUS_INIT3 is 111 and
    /// STATUS_INSTALL is 100. The code here only ever compares them for equality, never by size.
    /// </summary>
    public static int STATUS_INIT = 0;
    public static int STATUS_INIT2 = 1;
	/// <summary>
	/// Reached from STATUS_INIT2 when DeviceInterface.CheckSDcard returns true. On the next frame,
	/// Update decides between installing resources and going straight to the version check.
	/// </summary>
	public static int STATUS_INIT3 = 111;     //SD卡是否已插入标志
    /// <summary>
    /// While in this status, Update polls installManager every frame until it reports
    /// STATUS_FINISH. Meanwhile OnGUI draws the install size and a progress bar.
    /// </summary>
    public static int STATUS_INSTALL = 100;   //安装资源
    /// <summary>
    /// Set together with updateManager.ConnectServer. The status moves to STATUS_UPDATEVER once the
    /// update manager reports STATUS_START.
    /// </summary>
    public static int STATUS_CHECKVER = 2;
    public static int STATUS_UPDATEVER = 20;
    /// <summary>
    /// Tap-to-start screen. DeviceCallback also returns here after an SDK logout, a failed SDK
    /// login or a closeui message.
    /// </summary>
    public static int STATUS_LOGO = 3;
    public static int STATUS_LOGIN = 4;
    public static int STATUS_SELECT_SERVER = 5;
    public static int STATUS_CREATE_CHAR = 6;
    /// <summary>
    /// Lasts one Update. It is set by SetLoadingData, and Update then moves it to
    /// STATUS_LOADING_DATA, which has an empty branch in Update. OnGUI draws the loading overlay in
    /// both statuses.
    /// </summary>
    public static int STATUS_START_LOAD = 7;
    public static int STATUS_LOADING_DATA = 8;
    public static int STATUS_GAMELOOP = 9;
    public static int STATUS_PAUSE = 10;
    /// <summary>
    /// OnGUI draws only the background and logo for this status.
    /// </summary>
    public static int STATUS_INSTALL_APK = 11;
    /// <summary>
    /// Splash status used only for the pay channel tested at the end of LoadStart. OnGUI moves it
    /// on to STATUS_INIT2 after 4 seconds.
    /// </summary>
    public static int STATUS_GAMELEVEL = 13;

    /// <summary>
    /// Values for loadType. Update only treats LOADTYPE_SCENE specially, by first switching to the
    /// Null scene. The other values go straight to STATUS_LOADING_DATA without any scene load in
    /// this class.
    /// </summary>
    public static int LOADTYPE_SCENE = 1;
    public static int LOADTYPE_PLAYER = 2;
    public static int LOADTYPE_ACTOR = 3;
    public static int LOADTYPE_CREATE_ACTOR = 4;

    /// <summary>
    /// FightGUI events: a feature button raises its FightGUI.Func value, the other main-screen
    /// buttons raise the numbers FightGUI draws them with.
    /// </summary>
    public enum EventType
    {
        /// <summary>
        /// C# allows two enum members to share a value, so a Func value equal to one of the fixed
        /// numbers below (101, 104 and so on) would make both names compare equal.
        /// </summary>
        mEVENT_ACTIVITY = (int)FightGUI.Func.huodong,
        EVENT_BILL = (int)FightGUI.Func.jiangli,
        EVENT_HUANSHENG_SKILL = (int)FightGUI.Func.jineng,
        EVENT_HUANSHENG_BAG = (int)FightGUI.Func.zhuangbei,
        EVENT_SHIFT_NPC = (int)FightGUI.Func.npc,
        EVENT_BATTLE = (int)FightGUI.Func.fuben,
        EVENT_STORE = (int)FightGUI.Func.shangcheng,
        EVENT_PURCHASEAUCTION = (int)FightGUI.Func.jishou,
        EVENT_FRIEND = (int)FightGUI.Func.shejiao,
        EVENT_GENERALGROUP = (int)FightGUI.Func.wujiang,
        EVENT_PLAYER_YUANSHENKONG = (int)FightGUI.Func.yuanshen,
        EVENT_PLAYER_PET = (int)FightGUI.Func.shouhu,
        EVENT_TASK = (int)FightGUI.Func.renwu,
        EVENT_BACKPACK = (int)FightGUI.Func.beibao,
        EVENT_RANKBOARD = (int)FightGUI.Func.paixing,
        EVENT_SETUP = (int)FightGUI.Func.xitong,
        EVENT_GUILD = (int)FightGUI.Func.juntuan,
        EVENT_PLAYER_WING = (int)FightGUI.Func.jiangxingZhiyi,
        EVENT_SOUL_JEWEL = (int)FightGUI.Func.zhenhunShenyu,
        EVENT_SOUL_LINEN = (int)FightGUI.Func.zhanying,
        EVENT_CHAT = (int)FightGUI.Func.liaotian,
        EVENT_CHAT_PHRASE = (int)FightGUI.Func.kuaijieyu,
        EVENT_CHALLENGE = (int)FightGUI.Func.tiaozhan,
        EVENT_BAG = (int)FightGUI.Func.jinnang,
        EVENT_PRAY = (int)FightGUI.Func.qirang,
        EVENT_DEFENSETOWER = (int)FightGUI.Func.tafang,
        EVENT_LUCK_YOU_GO = (int)FightGUI.Func.dati,
        EVENT_CRAZY_HET = (int)FightGUI.Func.wujinta,
        EVENT_SCENE_JJC = (int)FightGUI.Func.jingji,
        EVENT_SMALLASS = (int)FightGUI.Func.xiaozhushou,
        EVENT_CROCK = (int)FightGUI.Func.qixingtai,
        EVENT_PENETRATEARM = (int)FightGUI.Func.duobaoqibing,
        EVENT_ONEYUANBUY = (int)FightGUI.Func.yaoqianshu,
        EVENT_ARENA = (int)FightGUI.Func.leitai,
        EVENT_WORSHIP = (int)FightGUI.Func.jisi,
        EVENT_GUILD_MATCH = (int)FightGUI.Func.longzhenghudou,
        EVENT_LIMITTOWER = (int)FightGUI.Func.jixianta,
        EVENT_DAILY_LOGIN = (int)FightGUI.Func.xianmoshilian,
        EVENT_MEUN_STAR = (int)FightGUI.Func.xingxiu,
        EVENT_QUICKBUY_EQUIP_QIANGHUA = (int)FightGUI.Func.zhuangbeiqianghua,
        EVENT_QUICKBUY_UPLEVELWEAPON = (int)FightGUI.Func.wuqishangren,
        EVENT_QUICKBUY_SHIELD = (int)FightGUI.Func.fangjushangren,
        EVENT_QUICKBUY_HELM = (int)FightGUI.Func.shoushishangren,
        EVENT_CONTINUE_LOGIN = (int)FightGUI.Func.lianxudenglu,
        EVENT_QINGGIFT = (int)FightGUI.Func.vipjiangli,
        EVENT_SIGNGIFT = (int)FightGUI.Func.baifangjiangli,
        EVENT_BONUSGIFT = (int)FightGUI.Func.meirijiangli,
        EVENT_MOUNT_GUI = (int)FightGUI.Func.zuoqi,
        EVENT_MEUN_HOME = (int)FightGUI.Func.jiayuan,
        EVENT_MEUN_SHOP = (int)FightGUI.Func.jiayuan_shangcheng,
        EVENT_MEUN_STORAGE = (int)FightGUI.Func.jiayuan_cangku,
        EVENT_MEUN_FARMLAND = (int)FightGUI.Func.jiayuan_nongtian,
        EVENT_MEUN_FISHPOND = (int)FightGUI.Func.jiayuan_yutang,
        EVENT_MEUN_RECHARGE = (int)FightGUI.Func.chongzhijiangli,
        EVENT_MEUN_7DAYREWD = (int)FightGUI.Func.tianjiecifu,
        EVENT_CS_BATTLE = (int)FightGUI.Func.kuafu,
        EVENT_MEUN_ANIMAL = (int)FightGUI.Func.chongwuguanliyuan,
        EVENT_MEUN_FIRSTRECHAGGE = (int)FightGUI.Func.shouchong,
        EVENT_MEUN_WEAPONFORGE = (int)FightGUI.Func.shenbing,

        /// <summary>
        /// From here on the values are fixed numbers. The exceptions are EVENT_USE_XIAOXIONG and
        /// EVENT_RAISE_ZHANLI, which still take their values from Func.
        /// </summary>
        EVENT_ATTCKPLAYER = 101,
        EVENT_USE_XIAOXIONG = (int)FightGUI.Func.PlayerInfo,
        EVENT_RAISE_ZHANLI = (int)FightGUI.Func.Zhanli_top_left_icon,
        EVENT_AUTOTASK = 104,
        EVENT_SHIFT = 105,
        EVENT_YONGSHI = 106,
        EVENT_USETILI_MEDICINE = 108,
        EVENT_MENU_SOCILE = 109,
        EVENT_SHIFT_PET_AU = 110,
        EVENT_QUICK_USE_HP = 111,
        EVENT_QUICK_USE_MP = 112,
        EVENT_MEUN_FIND_MOSTER = 113,
        EVENT_MENU_APP = 114,
        EVENT_CLOSEPLAYERMOSTERLING = 115,
        EVENT_CARD_SETING = 116,
        MENU_OPEN_PET = 117,
        MENU_CLOSE_PET = 118,
        EVENT_MENU_SCENE_JJC = 119,
        EVENT_MENU_SCENE_MAP = 120,
        EVENT_DOWNPATAPP = 121,
        EVENT_MEUN_ALLRELIVEAPP = 122,
        EVENT_COORDINATED = 124,

        EVENT_COMMAND_ATTACK = 201,
        EVENT_GONGJI = 202,
        EVENT_XIEXIA = 203,
        EVENT_WING_PHANTASM = 204,
        EVENT_FESTIVAL_ACTIVITY = 206,

        // A PlayerMenuGUI entry, handled by GameMenuItem.
        EVENT_SPECTATOR_FOLLOW = GameMenuItem.MENUITEM_SHIFT_PERSPECTIVE,
    }

    /// <summary>
    /// PropsInfoGUI events; the Open* entries are menu codes that GameMenuItem.Call handles.
    /// </summary>
    public enum WindowAction
    {
        /// <summary>
        /// Values 1 to 6 are plain window actions. The Open* members copy GameMenuItem constants,
        /// so a GameMenuItem constant in the range 1 to 6 would alias one of these.
        /// </summary>
        Close = 1,
        ShowCompareStonesDes = 2,
        ShowMainStonesDes = 3,
        ShowCompareSkillsDes = 4,
        ShowMainSkillsDes = 5,
        DressAutoGeneral = 6,

        OpenStreng = GameMenuItem.MENUITEM_STRENG_GUI,
        OpenConvert = GameMenuItem.MENUITEM_CONVERT_GUI,
        OpenInsert = GameMenuItem.MENUITEM_INSERT_GUI,
        OpenRemove = GameMenuItem.MENUITEM_REMOVE_GUI,
        OpenComposeStones = GameMenuItem.MENUITEM_COMPOSE_GUI,
        OpenUpLevel = GameMenuItem.MENUITEM_LEVELUP_EQUIP,
        OpenResetProps = GameMenuItem.MENUITEM_RESET_ATTR_GUI,
        OpenBreakUpProps = GameMenuItem.MENUITEM_BREAK_EQUIP_GUI,
        OpenSpiritLevelUp = GameMenuItem.MENUITEM_LEVELUP_SPIRIT_GUI,
        OpenComposeCrystal = GameMenuItem.MENUITEM_COMPOSE_CRYSTAL_GUI,
        OpenComposeFashion = GameMenuItem.MENUITEM_COMPOSE_FASHION_GUI,
        OpenPropsGoldPlated = GameMenuItem.MENUITEM_GOLD_PLATED_GUI,
    }

    /// <summary>
    /// Subsystems are reached through these static references. Each stays null until the first
    /// Update has run LoadStart, so code that runs earlier finds nothing here.
    /// </summary>
    public static NetManager netManager;
    public static MessageQueue messageQueue;
    public static MessageHandler messageHandler;
    public static MessageEvents messageEvents;
    public static SceneManager sceneManager;
    public static EventTimerManager eventTimerManager;
    public static InputManager inputManager;
    public static GUIManager guiManager;
    public static TaskManager taskManager;
    public static EquipmentManager equipmentManager;
    public static PackageManager packageManager;
    public static PlayerManager playerManager;
    public static ActorManager actorManager;
    public static BusinessManager businessManager;
    public static RecommendManager recommendManager;
    public static OnLineAwardManager onLineAwardManager;
    public static CollectionManager collectionManager;
    public static DailyAnswerManager dailyAnswerManager;
    public static GeneralManager generalManager;
    public static OfficerManager officerManager;
    public static VIPManager vipManager;
    public static DailyLoginManager dailyLoginManager;
    public static FestEventsManager festEventsManger;
    public static GameStoryManager gameStoryManager;
    public static AlphardSystemManager alphardSystemManager;
    public static SkillManager skillManager;
    public static BufferManager bufferManager;
    public static GroupManager groupManager;
    public static ClanManager clanManager;
    public static AthleticsManager athleticsManager;
    public static RoleAroundManager roleAroundManager;
    public static NPCManager npcManager;
    public static EventNoticeManager eventNoticeManager;
    public static AudioManager audioManager;
    public static Downloader downloader;
    public static FightGUI fightGUI;
    public static NetworkReqGUI networkReqGUI;
    public static SpiritManager spiritManager;
    public static SignInManager signInManager;
    public static RechargeAwardsManager rechargeAwardsManager;
    public static ScheduleHelperManager scheduleHelperManager;
    public static FeteManager feteManager;
    public static MechanismManager mechanismManager;
    public static LotteryManager lotteryManager;
    public static TipsGuildManager tipsGuildManager;
    public static MysteryShopManager mysteryShopManager;
    public static ResultSyncManager resultSyncManager;
    public static SevenStarManager sevenStarManager;
    public static ArenacontestManager arenacontestManager;
    public static HomelandManager homelandManager;
    public static CameraAnimationManager cameraAnimationManager;
    public static GMSystemManager gmSystemManager;
    public static UpdateManager updateManager;
    public static GuideManager guideManager;
    public static GuideSceneManager guideSceneManager;
    public static BehaviorTreeManager behaviorTreeManager;
    public static VersionManager versionManager;
    public static ErrorReporter errorReporter;
    public static InstallManager installManager;
    public static PayManager payManager;
    public static IMailManager mailManager;
    public static GameObject actorManagerGameObject;
    public static GameObject guiManagerGameObject;
    public static GameObject messageQueueGameObject;
    public static ShowFps fps;
    /// <summary>
    /// Current stage of the flow. It is read by Update and OnGUI on every frame, and written here,
    /// in DeviceCallback, and by any class, since the field is public and static.
    /// </summary>
    public static int gameStatus;
    /// <summary>
    /// The status that was current when a load was requested, unless the caller of SetLoadingData
    /// passes another one.
    /// </summary>
    public static int lastGameStatus;
    /// <summary>
    /// Chosen by SetLoadingData and checked once, on the STATUS_START_LOAD frame.
    /// </summary>
    public int loadType;
    /// <summary>
    /// Set just before the Null scene is loaded, so that OnLevelWasLoaded can tell that load apart
    /// from the target scene load. It is cleared there, so the second OnLevelWasLoaded call does
    /// not start another bundle fetch.
    /// </summary>
    private bool isLoadNullScene;
    /// <summary>
    /// When true, OnSceneWasLoaded treats the loaded scene as the character selection scene. It
    /// clears the flag afterwards.
    /// </summary>
    public static bool isLoadSelectRoleScene;
    /// <summary>
    /// Set when an SDK login or account change result arrives. While it is true, Update ignores
    /// taps on STATUS_LOGO and OnGUI hides the prompt and the login buttons, so a second login
    /// cannot be started from that screen.
    /// </summary>
    public static bool isLoginReturn;
    private int loadBaseDataCount;
    /// <summary>
    /// Holds the scene bundle request while LoadSceneFormWWW waits on it. It is dropped once the
    /// bundle has been handed to downloader.
    /// </summary>
    private WWW www;
    /// <summary>
    /// Latches after the version check error dialog opens. Update runs the STATUS_CHECKVER branch
    /// every frame, and without this latch it would open the dialog again on each one.
    /// </summary>
    private bool isShowGUI;

    /// <summary>
    /// 初始化数据
    /// </summary>
    void Awake()
    {
        // Control has to survive the switch to the Null scene and then to the target scene. It
        // owns the loading coroutines and the flow state, and LoadStart adds many manager
        // components to this same GameObject.
        DontDestroyOnLoad(this);

        // 设置后台运行
        Application.runInBackground = true;
        // 关闭的停止休眠
        Screen.sleepTimeout = SleepTimeout.NeverSleep;
        // 关闭垂直同步
        QualitySettings.vSyncCount = 0;
        // 设置游戏帧数
        Application.targetFrameRate = Config.frameRate;
    }

    /// <summary>
    /// 程序开始
    /// </summary>
    void Start()
    {
        // Only the status is set here. The heavy setup runs in LoadStart, which the STATUS_INIT
        // branch of the first Update calls.
        gameStatus = STATUS_INIT;
    }

    /// <summary>
    /// 加载数据开始
    /// </summary>
    void LoadStart()
    {
		// 创建目录
        Resource.CheckDir();
        // 读取配置
        Resource.ReadConfig();

        // 屏幕初始化
        Utils.InitScreenScale(800, 480);
        // 图形初始化
        Utils.InitImageScale();

        // 加载贴图
        Resource.LoadLoadDataTexture(true);
        // Each Load*Texture(true) call loads a texture set, and the matching call with false
        // releases it. OnSceneWasLoaded does that for the loading texture after every scene load.
        Resource.LoadTaskFlagTexture(true);
        Resource.LoadHandTexture(true);
        Resource.LoadNumberTexture(true);
        Resource.LoadDelayAniTexturn(true);
        Resource.LoadSelectedHalo(true);
        Resource.LoadMilitaryTexture(true);
        Resource.LoadUIBaseTexture(true);

        Resource.LoadUIBaseTexture(true);

        // <<<<<<<<<<<<<<<<<<<<<<<<<<<<< 以下脚本要在GUI_Manager创建之前创建
        actorManagerGameObject = new GameObject("ActorManager");
        // The existing comment asks for these objects to be created before GUIManager.
        // ActorManager gets its own GameObject and receives a reference back to Control.
        actorManager = actorManagerGameObject.AddComponent<ActorManager>();
        actorManager.SetControl(this);

        // 创建消息列队
        messageEvents = new MessageEvents(this);
        // Creation order follows the constructors. MessageEvents takes Control, MessageHandler
        // takes MessageEvents, and NetManager takes both the handler and the queue.
        messageHandler = new MessageHandler(messageEvents);
        // 创建
        messageQueueGameObject = new GameObject("MessageQueue");
        messageQueue = messageQueueGameObject.AddComponent<MessageQueue>();
        // 创建消息管理器
        netManager = new NetManager(messageHandler, messageQueue);
        // NetManager needs the handler and the queue in its constructor, so they can only be given
        // the NetManager once it exists.
        messageHandler.SetNetManager(netManager);
       messageQueue.SetNetManager(netManager);

        // 装备
        equipmentManager = new EquipmentManager(this);

        // 任务
        taskManager = new TaskManager();

        // 时间管理器
        eventTimerManager = gameObject.AddComponent<EventTimerManager>();
        // The heartbeat, result-sync and time-sync events are registered as soon as the timer
        // manager exists, before any login. Their first constructor arguments are 10, 5 and 1800.
        SendHeartPacketEvent heartPacket = new SendHeartPacketEvent(10, false);
        eventTimerManager.Add(heartPacket);
        ResultSyncTimer resulttSyncr = new ResultSyncTimer(5, false);
        eventTimerManager.Add(resulttSyncr);
        FixedSynTimeEvent fixedSynTimeEvent = new FixedSynTimeEvent(1800, false);
        eventTimerManager.Add(fixedSynTimeEvent);

        // 输入管理器
        inputManager = gameObject.AddComponent<InputManager>();

        // 创建GUI管理器
        guiManagerGameObject = new GameObject("GUIManager");
        // GUIManager gets its own GameObject. Update, DoLogin and DeviceCallback open every dialog
        // through it, so it has to exist before the first status branch that shows one.
        guiManager = guiManagerGameObject.AddComponent<GUIManager>();
        guiManager.SetControlObject(this);

        // FightGUI lives on this GameObject and is opened straight away. EventType takes most of
        // its values from FightGUI.Func.
        fightGUI = gameObject.AddComponent<FightGUI>();
        fightGUI.Open();

        networkReqGUI = gameObject.AddComponent<NetworkReqGUI>();

        // 创建场景管理器
        sceneManager = gameObject.AddComponent<SceneManager>();
        sceneManager.SetControlObject(this);

        // 音频管理器
        audioManager = gameObject.AddComponent<AudioManager>();

        // 资源下载器
        downloader = gameObject.AddComponent<Downloader>();

        fps = gameObject.AddComponent<ShowFps>();
        fps.IsShowFPS = true;

        // 机关管理器
        mechanismManager = gameObject.AddComponent<MechanismManager>();

        // 奇遇宝箱管理器
        lotteryManager = gameObject.AddComponent<LotteryManager>();

        // From here on, most managers are plain objects rather than components, and many of them
        // take Control in their constructor.
        packageManager = new PackageManager(this);
        playerManager = new PlayerManager(this);

        skillManager = gameObject.AddComponent<SkillManager>();
        skillManager.SetControlObject(this);

        // 相机动画特效管理器
        cameraAnimationManager = gameObject.AddComponent<CameraAnimationManager>();

        // BufferManager is not a component, so Control.Update calls its Update on every frame in
        // every status.
        bufferManager = new BufferManager(this);

        groupManager = new GroupManager(this);
        clanManager = new ClanManager(this);
        athleticsManager = new AthleticsManager();
        roleAroundManager = new RoleAroundManager();
        npcManager = new NPCManager();
        businessManager = new BusinessManager(this);

        resultSyncManager = new ResultSyncManager();

        sevenStarManager = new SevenStarManager();

        arenacontestManager = new ArenacontestManager();

        eventNoticeManager = new EventNoticeManager();

        recommendManager = new RecommendManager(this);

        onLineAwardManager = new OnLineAwardManager(this);

        collectionManager = new CollectionManager(this);

        dailyAnswerManager = new DailyAnswerManager(this);

        generalManager = new GeneralManager(this);

        officerManager = new OfficerManager(this);
        vipManager = new VIPManager(this);
        dailyLoginManager = new DailyLoginManager(this);
        festEventsManger = new FestEventsManager();

        gameStoryManager = new GameStoryManager(this);

        alphardSystemManager = new AlphardSystemManager(this);

        gmSystemManager = new GMSystemManager();

        behaviorTreeManager = new BehaviorTreeManager();

        // 庄园管理器脚本
        homelandManager = gameObject.AddComponent<HomelandManager>();

        // 游戏状态管理器
        updateManager = gameObject.AddComponent<UpdateManager>();

        // 错误报告管理器
        errorReporter = gameObject.AddComponent<ErrorReporter>();

        // 安装程序管理器
        installManager = gameObject.AddComponent<InstallManager>();

        guideManager = new GuideManager();

        guideSceneManager = new GuideSceneManager();

        spiritManager = new SpiritManager();

        signInManager = new SignInManager();
        rechargeAwardsManager= new RechargeAwardsManager();
        scheduleHelperManager = new ScheduleHelperManager();
        feteManager = new FeteManager();
        tipsGuildManager = new TipsGuildManager();
        mysteryShopManager = new MysteryShopManager();

        versionManager = new VersionManager();
        payManager = new PayManager();

        // The mail manager comes from MailManager.Instance() and is stored through the
        // IMailManager interface.
        mailManager = MailManager.Instance();

        // These are global physics settings. Player, other-player, monster and NPC layers ignore
        // collisions among themselves as listed, and the DAEMON and CROP layers ignore all the
        // others named here. Pairs that are not listed still collide, for example player with NPC,
        // player with mechanism, and DAEMON with CROP.
        Physics.IgnoreLayerCollision(Config.LAYER_PLAYER, Config.LAYER_PLAYER);
        Physics.IgnoreLayerCollision(Config.LAYER_PLAYER, Config.LAYER_MONSTER);
        Physics.IgnoreLayerCollision(Config.LAYER_PLAYER, Config.LAYER_OTHERPLAYER);
        Physics.IgnoreLayerCollision(Config.LAYER_OTHERPLAYER, Config.LAYER_OTHERPLAYER);
        Physics.IgnoreLayerCollision(Config.LAYER_MONSTER, Config.LAYER_MONSTER);
        Physics.IgnoreLayerCollision(Config.LAYER_NPC, Config.LAYER_NPC);
        Physics.IgnoreLayerCollision(Config.LAYER_OTHERPLAYER, Config.LAYER_MONSTER);
        Physics.IgnoreLayerCollision(Config.LAYER_OTHERPLAYER, Config.LAYER_MECHANISM);
        Physics.IgnoreLayerCollision(Config.LAYER_MONSTER, Config.LAYER_MECHANISM);
        Physics.IgnoreLayerCollision(Config.LAYER_DAEMON, Config.LAYER_DAEMON);
        Physics.IgnoreLayerCollision(Config.LAYER_DAEMON, Config.LAYER_OTHERPLAYER);
        Physics.IgnoreLayerCollision(Config.LAYER_DAEMON, Config.LAYER_PLAYER);
        Physics.IgnoreLayerCollision(Config.LAYER_DAEMON, Config.LAYER_MONSTER);
        Physics.IgnoreLayerCollision(Config.LAYER_DAEMON, Config.LAYER_MECHANISM);
        Physics.IgnoreLayerCollision(Config.LAYER_DAEMON, Config.LAYER_NPC);
        Physics.IgnoreLayerCollision(Config.LAYER_CROP, Config.LAYER_CROP);
        Physics.IgnoreLayerCollision(Config.LAYER_CROP, Config.LAYER_OTHERPLAYER);
        Physics.IgnoreLayerCollision(Config.LAYER_CROP, Config.LAYER_PLAYER);
        Physics.IgnoreLayerCollision(Config.LAYER_CROP, Config.LAYER_MONSTER);
        Physics.IgnoreLayerCollision(Config.LAYER_CROP, Config.LAYER_MECHANISM);
        Physics.IgnoreLayerCollision(Config.LAYER_CROP, Config.LAYER_NPC);

        // 多说韩语
        if (Config.CHANNEL_PAY == Config.CHANNEL_KUNLUN_KOREA)
        {
            // This channel first shows a full-screen image. showStartTime marks the start, OnGUI
            // switches to STATUS_INIT2 after 4 seconds, and so the SD card check is delayed rather
            // than skipped.
            Resource.LoadGameLevelTexture(true);
            gameStatus = STATUS_GAMELEVEL;
            showStartTime = Time.realtimeSinceStartup;
        }
        // 其他
        else
        {
            // Every other channel goes to the SD card check on the next Update.
            gameStatus = STATUS_INIT2;
        }

        // 游戏系统数据初始化
        Config.InitSystem();

        // SDK统计初始化
        Statistics.OnStart();
    }

    /// <summary>
    /// 循环函数
    /// </summary>
    void Update()
    {
        // 因应用程序内存增加，场景重载后，无法第一时间进行垃圾回收，以至游戏速度变慢
        if (Time.frameCount % 30 == 0)
        {
            // At 30 frames per second this runs about once a second, whatever the current status.
            System.GC.Collect();
        }

        // Only one status branch runs per frame, so a status set in one branch is acted on in the
        // next Update. LoadStart runs only once because it always sets a new status before it
        // returns.
        if (gameStatus == STATUS_INIT)
        {
            LoadStart();
        }
        // 安卓首次判断SD卡安插标志
        else if (gameStatus == STATUS_INIT2)
        {
            // When the check fails, the status becomes STATUS_LOGIN, which has no Update branch.
            // The flow then waits behind the info dialog, whose event is QuitGame.
            if (DeviceInterface.CheckSDcard() == true)
            {
                gameStatus = STATUS_INIT3;
            }
            else
            {
                gameStatus = STATUS_LOGIN;
                ShowInfoGUI showInfoGUI = new ShowInfoGUI(false, "SD卡已打开，需要关闭才能正常游戏！", string.Empty, null);
                showInfoGUI.SetGUIEvent(new QuitGame());
                guiManager.OpenGUI(showInfoGUI);
            }
        }
        // 安卓首次资源文件安装
        else if (gameStatus == STATUS_INIT3)
        {
            // loadNext decides whether this same frame continues to the version check. When
            // Install() returns true, the flow waits instead: most channels watch the progress in
            // STATUS_INSTALL, while one pay channel parks on STATUS_LOGIN behind a QuestionGUI.
            bool loadNext = true;
            if (Config.enableInstall)
            {
                if (installManager.Install())
                {
                    if (Config.CHANNEL_PAY != Config.CHANNEL_KUNLUN_FT)
                    {
                        gameStatus = STATUS_INSTALL;
                        loadNext = false;
                    }
                    else
                    {
                        gameStatus = STATUS_LOGIN;
                        
                        string str1 = "首次运行需安装游戏资源，将自动切换到后台下载，可在设备消息栏中查看下载进度，期间可正常使用其他应用，完成后需手动打开游戏！";
                        string str2 = string.Empty;
                        if (Config.CHANNEL_PAY == Config.CHANNEL_XIAOMI)
                        {
                            str2 = "（需要以下设置：系统设置->通知栏设置->自定义通知->玉契OL->显示通知栏通知）";
                        }
                        QuestionGUI questionGUI = new QuestionGUI(str1 + str2, new InstallServiceQuestion());
                        guiManager.OpenGUI(questionGUI);
                        loadNext = false;
                    }
                }
                else
                {
                    loadNext = true;
                }
            }

            // This is the same continuation that STATUS_INSTALL runs once it has finished. It
            // notifies the device, then either starts the version check or, when updates are
            // disabled, goes to the tap-to-start screen.
            if (loadNext)
            {
                DeviceInterface.NotiInfo();
                if (Config.enableUpdate)
                {
                    gameStatus = STATUS_CHECKVER;
                    updateManager.ConnectServer();
                }
                else
                {
                    gameStatus = STATUS_LOGO;
                }
            }
        }
        else if (gameStatus == STATUS_INSTALL)
        {
            // Polled on every frame. Until the installer reports STATUS_FINISH the status stays
            // the same and OnGUI keeps drawing the install progress.
            if (installManager.GetStatus() == InstallManager.STATUS_FINISH)
            {
                DeviceInterface.NotiInfo();
                if (Config.enableUpdate)
                {
                    gameStatus = STATUS_CHECKVER;
                    updateManager.ConnectServer();
                }
                else
                {
                    gameStatus = STATUS_LOGO;
                }
            }
        }
        else if (gameStatus == STATUS_LOGO)
        {
            // Any tap starts login unless an SDK result has already come back. When DoLogin sets
            // STATUS_LOGO again, a tap only reruns it, and login has to go through the buttons
            // that OnGUI draws.
            if (Input.GetMouseButtonDown(0) && !isLoginReturn)
            {
                DoLogin();
            }
        }
        else if (gameStatus == STATUS_CHECKVER)
        {
            // The version check waits for the update manager to start downloading. A connection
            // error opens a single dialog, whose UpdateConnectServerQuestion handles the retry.
            if (updateManager.GetStatus() == UpdateManager.STATUS_START)
            {
                gameStatus = STATUS_UPDATEVER;

            }
            else if (isShowGUI == false && updateManager.GetStatusCode() == UpdateManager.STATUSCODE_ERROR)
            {
                isShowGUI = true;

                ShowInfoGUI showInfoGUI = new ShowInfoGUI(false, "获取更新数据失败，请检查网络连接！",
                    string.Empty, null);
                showInfoGUI.SetGUIEvent(new UpdateConnectServerQuestion());
                guiManager.OpenGUI(showInfoGUI);
            }
        }
        else if (gameStatus == STATUS_UPDATEVER)
        {
            // Each status code maps to one dialog or action. STATUSCODE_FINISH leads on to login,
            // and the other codes leave the status unchanged.
            int statusCode = updateManager.GetStatusCode();

            if (statusCode == UpdateManager.STATUSCODE_FILE_ERROR)
            {
                InstallErrorQuestion installErrorQuestion = new InstallErrorQuestion();

                ShowInfoGUI showInfoGUI = new ShowInfoGUI(false, "更新失败！手机容量不足或者储存卡错误！",
                    string.Empty, null);
                showInfoGUI.SetGUIEvent(installErrorQuestion);
                guiManager.OpenGUI(showInfoGUI);
            }
            else if (statusCode == UpdateManager.STATUSCODE_ERROR)
            {
                UpdateReconnectQuestion updateReconnectQuestion = new UpdateReconnectQuestion();

                ShowInfoGUI showInfoGUI = new ShowInfoGUI(false, "同步数据失败，请检查网络连接！",
                    string.Empty, null);
                showInfoGUI.SetGUIEvent(updateReconnectQuestion);
                guiManager.OpenGUI(showInfoGUI);
            }
            else if (statusCode == UpdateManager.STATUSCODE_TIPSGUI1)
            {
                // 平台处理特殊
                string tipsInfo = null;
                if (Config.CHANNEL_PAY == Config.CHANNEL_360)
                {
                    tipsInfo = "当前版本不可用，请到360应用商店更新新版本！";
                }
                else if (Config.CHANNEL_PAY == Config.CHANNEL_LENOVO)
                {
                    tipsInfo = "当前版本不可用，请到联想乐商店更新新版本！";
                }
                else if (Config.CHANNEL_PAY == Config.CHANNEL_91)
                {
                    tipsInfo = "当前版本不可用，请到91手机助手更新新版本！";
                }
                else
                {
                    tipsInfo = "当前版本不可用，请更新版本！";
                }

                // The true argument marks the case where this version can no longer be used. The
                // new-resources branch below passes false.
                UpdateResourceQuestion updateResourceQuestion = new UpdateResourceQuestion(true);
                ShowInfoGUI showInfoGUI = new ShowInfoGUI(false, tipsInfo,
                    string.Empty, null);
                showInfoGUI.SetGUIEvent(updateResourceQuestion);
                guiManager.OpenGUI(showInfoGUI);
            }
            else if (statusCode == UpdateManager.STATUSCODE_TIPSGUI2)
            {
                UpdateResourceQuestion updateResourceQuestion = new UpdateResourceQuestion(false);

                string tipsInfo = null;
                // isLocalFileLost only chooses the message text. Both cases use the same
                // UpdateResourceQuestion(false).
                if (updateManager.isLocalFileLost)
                {
                    tipsInfo = "游戏资源不存在，需要重新下载！";
                }
                else
                {
                    tipsInfo = "发现新版本资源，请更新！";
                }

                ShowInfoGUI showInfoGUI = new ShowInfoGUI(false, tipsInfo,
                    string.Empty, null);
                showInfoGUI.SetGUIEvent(updateResourceQuestion);
                guiManager.OpenGUI(showInfoGUI);
            }
            else if (statusCode == UpdateManager.STATUSCODE_FINISH)
            {
                // The remaining configuration is read only here, after resources are up to date.
                // ReadConfig was already run earlier, in LoadStart.
                Resource.ReadOtherConfig();

                // 多说韩语特殊处理
                if (Config.CHANNEL_PAY == Config.CHANNEL_KUNLUN_KOREA)
                {
                    // When Config.IsYunyingzhengce is set, login starts at once. Otherwise the
                    // flow parks on STATUS_LOGIN with YunYingZhengCeGUI open.
                    if (Config.IsYunyingzhengce == true)
                    {
                        DoLogin();
                    }
                    else
                    {
                        gameStatus = STATUS_LOGIN;
                        YunYingZhengCeGUI yunyingzhengceGui = new YunYingZhengCeGUI(true);
                        guiManager.OpenGUI(yunyingzhengceGui);
                    }
                }
                // 其他平台
                else
                {
                    DoLogin();
                }
            }
        }
        else if (gameStatus == STATUS_START_LOAD)
        {
            // Only LOADTYPE_SCENE unloads to the Null scene. That starts the chain that goes on
            // through OnLevelWasLoaded.
            if (loadType == LOADTYPE_SCENE)
            {
                LoadNullScene();
            }
            gameStatus = STATUS_LOADING_DATA;
        }
        else if (gameStatus == STATUS_LOADING_DATA)
        {

        }

        // bufferManager already exists on the first frame, because LoadStart above created it in
        // the same call.
        bufferManager.Update();

        // On Android, Escape is the back key. It is ignored during the version check and download,
        // while inputManager.GetState() is false, while a guide is active, and while a question or
        // progress dialog is open, so one press cannot stack a second dialog.
        if (Application.platform == RuntimePlatform.Android && Input.GetKeyDown(KeyCode.Escape)
          && gameStatus != STATUS_UPDATEVER && gameStatus != STATUS_CHECKVER && inputManager.GetState()&& guideManager.GetState() == false
          && guiManager.FindGUI(GUIDef.GUI_QuestionGUI) == null && guiManager.FindGUI(GUIDef.GUI_ProgressBarGUI) == null)
        {
            // 只允许控制在安装（玩到这里已经安装一半），登录界面和选服界面之前，退出游戏
            if ((gameStatus != STATUS_LOGO) || (gameStatus == STATUS_LOGO && Config.CHANNEL_PAY == Config.CHANNEL_QQ))
            {
                // On the logo screen the outer test lets the key through for only one channel. Two
                // channels hand the exit to the SDK, and all the others ask first with a
                // QuestionGUI.
                if (Config.CHANNEL_PAY == Config.CHANNEL_UC || Config.CHANNEL_PAY == Config.CHANNEL_360)
                {
                    DeviceInterface.ExitSDK();
                }
                else
                {
                    ExitGameQuestion exitGameQuestion = new ExitGameQuestion();
                    QuestionGUI questionGUI = new QuestionGUI("确定要离开游戏?", exitGameQuestion);
                    guiManager.OpenGUI(questionGUI);
                }
            }
        }
    }

    /// <summary>
    /// 处理登录
    /// </summary>
    public void DoLogin()
    {
        // STATUS_LOGIN has no Update branch, so the flow pauses here while OnGUI draws the login
        // background. Without SDK login, every GUI is closed and UserLoginGUI is opened. With SDK
        // login, DeviceCallback handles the sdkLogin messages.
        gameStatus = STATUS_LOGIN;
        audioManager.LoadUISounds(CommonSound.UISounds);
        audioManager.PlayMusic(EMUSIC_TYPE.EMUSIC_LOGIN);
        if (Config.enableUCLogin)
        {
            if (Config.CHANNEL_PAY == Config.CHANNEL_QQ)
            {
                // This channel returns to the logo screen, where OnGUI draws its two client login
                // buttons.
                gameStatus = STATUS_LOGO;
            }
            else
            {
                DeviceInterface.ShowLoginActivity(Config.cpID, Config.gameID, Config.serverID, Config.isDebug, string.Empty);
            }
        }
        else
        {
            guiManager.CloseAllGUI();
            guiManager.OpenGUI(new UserLoginGUI());
        }
    }

    /// <summary>
    /// 根据指定的参数加载场景
    /// </summary>
    /// <param name="loadtype"></param>
    /// <param name="name"></param>
    /// <param name="laststatus"></param>
    public void SetLoadingData(int loadtype, string name, int laststatus)
    {
        // Only the request is recorded here, and the actual switch starts on the next Update. The
        // name is kept in sceneManager, where LoadSceneFormWWW and LoadScene read it with GetName.
        // Only this overload calls FadeInOut(false).
        loadType = (int)loadtype;
        lastGameStatus = laststatus;
        gameStatus = STATUS_START_LOAD;
        sceneManager.SetName(name);
        sceneManager.SetLoadingScene(true);
        sceneManager.FadeInOut(false);
    }

    public void SetLoadingData(int loadtype, string name)
    {
        // The current status is kept as the one to remember.
        SetLoadingData(loadtype, name, gameStatus);
    }

    /// <summary>
    /// 根据指定的参数加载场景
    /// </summary>
    /// <param name="loadtype"></param>
    /// <param name="id"></param>
    /// <param name="laststatus"></param>
    public void SetLoadingData(int loadtype, int id, int laststatus)
    {
        // Selects the scene by id instead of by name, and does not call FadeInOut. The later
        // loading steps still read sceneManager.GetName().
        loadType = (int)loadtype;
        lastGameStatus = laststatus;
        gameStatus = STATUS_START_LOAD;
        sceneManager.SetID(id);
        sceneManager.SetLoadingScene(true);
    }

    /// <summary>
    /// 卸载当前场景，加载空白场景
    /// </summary>
    void LoadNullScene()
    {
        // The flag has to be set before LoadLevel. The Null load raises OnLevelWasLoaded, which
        // then starts the bundle fetch. Loading the empty scene also destroys the current scene's
        // objects before the next bundle is read.
        isLoadNullScene = true;
        Application.LoadLevel("Null");
        // 以下再次清除内存
        Handheld.ClearShaderCache();
    }

    IEnumerator LoadScene()
    {
        // The scene loads asynchronously under the name held by sceneManager. OnSceneWasLoaded
        // runs only after the AsyncOperation has finished, and receives the same name that serves
        // as the downloader key.
        AsyncOperation async = Application.LoadLevelAsync(sceneManager.GetName());
        yield return async;
        OnSceneWasLoaded(sceneManager.GetName());
    }

    /// <summary>
    /// 根据指定的参数异步加载场景，主要是加载WWW加载
    /// </summary>
    /// <returns></returns>
    IEnumerator LoadSceneFormWWW()
    {
        // The bundle file lies in the sc folder under Resource.R_DIR and has exactly the scene's
        // name.
        string name = Resource.R_DIR + "/sc/" + sceneManager.GetName();
        www = new WWW(name);
        yield return www;
        // A scene stored in an asset bundle can only be loaded while its bundle is loaded. The
        // bundle is therefore kept in downloader under the scene name and unloaded later, in
        // OnSceneWasLoaded.
        AssetBundle ab = www.assetBundle;

        // 加入列表
        downloader.AddAssetBundle(sceneManager.GetName(), ab);
        name = null;
        www = null;

        StartCoroutine(LoadScene());
    }

    void OnLevelWasLoaded(int level)
    {
        // Called for both the Null scene and the target scene, and only the first of these has the
        // flag set.
        if (isLoadNullScene)
        {
            isLoadNullScene = false;
            StartCoroutine(LoadSceneFormWWW());
        }
    }

    /// <summary>
    /// 场景加载完成
    /// </summary>
    /// <param name="name"></param>
    void OnSceneWasLoaded(string name)
    {
        // Unload(false) frees the bundle but keeps the objects already loaded from it, so the new
        // scene stays intact.
        AssetBundle ab = downloader.loadedGameObject[name];
        if (ab != null) ab.Unload(false);

        // Normal scene: the minimap is set up only when the scene allows it, the loading state is
        // cleared, and both actor flags go back to false. The existing comment says actors are
        // loaded after the map.
        if (isLoadSelectRoleScene == false)
        {
            // 取镜头
            sceneManager.GetCamera();
            // 地图限制类型
            if (sceneManager.SceneLimit(SceneManager.EnumSceneLimitType.ShowMap))
            {
                sceneManager.miniMap.SetData(name, sceneManager.GetWidth(), sceneManager.GetHeight());
            }

            sceneManager.SetLoadingScene(false);
            sceneManager.isLoadingSceneCompleted = true;

            // 地图加载完成后行走角色
            actorManager.isFirstRolesLoaded = false;
            actorManager.isLocalPlayerLoaded = false;
        }
        else
        {
            // 取镜头
            sceneManager.GetCamera();

            sceneManager.isLoadScene = false;

            // STATUS_CREATE_CHAR has no Update branch, so the role screen is driven by the GUI
            // opened below.
            gameStatus = STATUS_CREATE_CHAR;

            isLoadSelectRoleScene = false;
            versionManager.isCanLoadRole = true;

            // 可以选择角色时，模型直接显示出来
            actorManager.isFirstRolesLoaded = true;
            actorManager.isLocalPlayerLoaded = true;

            // When both role lists in PlayerManager are null, HandleCreateRole(0) is called
            // directly instead of opening SelectRoleGUI.
            if( PlayerManager.AlreadyCreateRoleList == null && PlayerManager.CanCreateRoleList == null)
            {
                sceneManager.HandleCreateRole(0);
            }
            else
            {
                SelectRoleGUI selectRoleGUI = new SelectRoleGUI();

                guiManager.OpenGUI(selectRoleGUI);
            }
        }

        Config.setVisualAngle();
        // The loading, login and logo textures are released after every scene load. OnGUI reloads
        // the loading texture the next time it is needed.
        Resource.LoadLoadDataTexture(false);
        Resource.LoadUserLoginTexture(false);
        Resource.LoadLogoTexture(false);

        // 清除shader
        DestroyImmediate(Resource.logoEffectMat);
    }

    /// <summary>
    /// Real time, not affected by timeScale, at which the STATUS_GAMELEVEL image started; it is set
    /// at the end of LoadStart. showEndTime holds the seconds elapsed since then.
    /// </summary>
    float showStartTime = 0;
    float showEndTime = 0;

    /// <summary>
    /// 画布绘制，只能在类中使用
    /// </summary>
    void OnGUI()
    {
        //下载游戏资源文件时，给个遮幕
        if (gameStatus == STATUS_START_LOAD || gameStatus == STATUS_LOADING_DATA)
        {
            // The texture is reloaded here because OnSceneWasLoaded released it after the previous
            // scene load.
            if (Resource.loadDataTexturn == null) Resource.LoadLoadDataTexture(true);

            // The texture is centred. For example, a 400 by 200 texture at scale 1 on an 800 by
            // 480 screen is drawn at x 200, y 140.
            float w = Resource.loadDataTexturn.width * Utils.imageScaleX;
            float h = Resource.loadDataTexturn.height * Utils.imageScaleY;
            float x = (Screen.width - w) / 2;
            float y = (Screen.height - h) / 2;

            GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), FadeInOut.fadeOutTexture);
            GUI.DrawTexture(new Rect(x, y, w, h), Resource.loadDataTexturn);

            if (Resource.curLoadingTips != null)
            {
                GUI.Label(new Rect(0, 260 * Utils.scaleY, Screen.width, 22), "小提示：" + Resource.curLoadingTips, CommonText.str18middleStyles[(int)TEXT_COLOR_SKIN.ITEM]);
            }            


            // The counter grows with each OnGUI call rather than with real loading progress, and
            // OnGUI can run several times per frame. After 500 calls the bar shows 50, and from
            // 1000 calls on the label stays at 100%.
            sceneManager.loadingProcessCount++;
            Graphics.DrawProcessingBar(0, Screen.height - 8, Screen.width, 8,  sceneManager.loadingProcessCount / 10, 100);
            if (sceneManager.loadingProcessCount / 10 < 100)
            {
                GUI.Label(new Rect(Screen.width - 50 * Utils.scaleX, Screen.height - 32 * Utils.scaleX, 50 * Utils.scaleX, 20 * Utils.scaleX), (sceneManager.loadingProcessCount / 10) + "%", CommonText.str18leftStyles[(int)TEXT_COLOR_SKIN.ITEM]);
            }
            else
            {
                GUI.Label(new Rect(Screen.width - 50 * Utils.scaleX, Screen.height - 32 * Utils.scaleX, 50 * Utils.scaleX, 20 * Utils.scaleX), "100%", CommonText.str18leftStyles[(int)TEXT_COLOR_SKIN.ITEM]);
            }
        }

        // 下载文件时的进度条，安装文件时的进度条
        if (gameStatus == STATUS_LOGIN || gameStatus == STATUS_SELECT_SERVER || STATUS_CHECKVER == gameStatus
            || gameStatus == STATUS_UPDATEVER || gameStatus == STATUS_INSTALL)
        {
            Graphics.DrawBGImage();
            if (gameStatus == STATUS_LOGIN || gameStatus == STATUS_SELECT_SERVER)
            {
                // A fixed notice line is drawn at the bottom of the login and server selection
                // screens, and the logo is shown only on login.
                GUI.Label(new Rect(0, Screen.height - CommonFont.normalSize, Screen.width, CommonFont.normalSize), "抵制不良游戏，拒绝盗版游戏，注意自我保护，谨防受骗上当。适度游戏益脑，沉迷游戏伤身，合理安排时间，享受健康生活。", CommonText.str14middleStyles[(int)TEXT_COLOR_SKIN.ITEM]);

                if (gameStatus == STATUS_LOGIN)
                {
                    Graphics.DrawLogoImage();
                }
            }
            else if (gameStatus == STATUS_UPDATEVER)
            {
                Graphics.DrawLogoImage();

                GUI.Label(new Rect(2, Screen.height - 38 * Utils.scaleY, 300 * Utils.scaleX, 30 * Utils.scaleY), "下载：" + updateManager.GetCurrentSendSizeString() + "M / " + updateManager.GetMaxSendSizeString() + "M", CommonText.str18leftStyles[(int)TEXT_COLOR_SKIN.ITEM]);

                // The label is hidden once the update manager reports STATUS_COMPLETE, but the bar
                // is still drawn.
                float current100 = updateManager.GetCurrentSend100();
                Graphics.DrawProcessingBar(0, Screen.height - 8, Screen.width, 8, current100, 100);
                if (updateManager.GetStatus() != UpdateManager.STATUS_COMPLETE)
                {
                    GUI.Label(new Rect(Screen.width - 80 * Utils.scaleX, Screen.height - 38 * Utils.scaleY, 80 * Utils.scaleX, 30 * Utils.scaleY), ((int)current100) + "%", CommonText.str18leftStyles[(int)TEXT_COLOR_SKIN.ITEM]);
                }
            }
            else if (STATUS_CHECKVER == gameStatus)
            {
                Graphics.DrawLogoImage();
                // Milliseconds modulo 500 below 250 shows the text for 250 ms out of every 500, so
                // it blinks twice a second.
                if ((Utils.GetSystemMillisecond() % 500) < 250)
                {
                    Graphics.DrawBlackSideString(230f, 22f, "正在检查更新...");
                }
            }
            else if (STATUS_INSTALL == gameStatus)
            {
                Graphics.DrawLogoImage();

                Graphics.DrawBlackSideString(396f, 22f, "正在安装资源，不会产生网络流量，请稍候...");

                GUI.Label(new Rect(2, Screen.height - 38 * Utils.scaleY, 300 * Utils.scaleX, 30 * Utils.scaleY), "安装：" + installManager.GetCurrentInstallSizeString() + "M / " + installManager.GetMaxInstallSizeString() + "M", CommonText.str18leftStyles[(int)TEXT_COLOR_SKIN.ITEM]);

                float current100 = (float)(installManager.GetCurrentInstallSize() / installManager.GetMaxInstallSize() * 100d);
                Graphics.DrawProcessingBar(0, Screen.height - 8, Screen.width, 8, current100, 100);
                GUI.Label(new Rect(Screen.width - 80 * Utils.scaleX, Screen.height - 38 * Utils.scaleY, 80 * Utils.scaleX, 30 * Utils.scaleY), ((int)current100) + "%", CommonText.str18leftStyles[(int)TEXT_COLOR_SKIN.ITEM]);
            }
        }
        else if (gameStatus == STATUS_INIT || gameStatus == STATUS_INIT2 || gameStatus == STATUS_INSTALL_APK)
        {
            Graphics.DrawBGImage();
            Graphics.DrawLogoImage();
        }
        else if (gameStatus == STATUS_GAMELEVEL)
        {
            // The splash is ended by OnGUI, not by Update. Once more than 4 seconds have passed
            // since showStartTime, the status becomes STATUS_INIT2 and the image is released.
            if (Resource.gameLevelTexture != null)
            {
                GUI.DrawTexture(new Rect(0, 0, 
                    Screen.width, Screen.height), Resource.gameLevelTexture);
            }

            showEndTime = Time.realtimeSinceStartup - showStartTime;
            // 显示4秒
            if (showEndTime > 4.0f)
            {
                gameStatus = STATUS_INIT2;
                Resource.LoadGameLevelTexture(false);
            }
        }
        else if (gameStatus == STATUS_LOGO)
        {

            Graphics.DrawBGImage();

            Graphics.DrawLogoImage();


            // 有UC登录模式要求再处理返回的登录消息时，只能画黑色图片，输出："...的背光..."，不可见状态
            if (isLoginReturn == false)
            {
                // QQ飞行棋的微信和QQ登录按钮
                if (Config.CHANNEL_PAY == Config.CHANNEL_QQ)
                {
                    // Rects use the 800 by 480 layout scaled by Utils.scaleX. The two buttons sit
                    // at x 180 and x 442.
                    if (GUI.Button(new Rect(
                        180 * Utils.scaleX, Screen.height - 108 * Utils.scaleX, 180 * Utils.scaleX, 38 * Utils.scaleX),
                     string.Empty, CommonStyle.QQButtonStyle))
                    {
                        // The matching client app must be installed before the SDK login is
                        // started with it. Otherwise an info dialog opens and the status does not
                        // change.
                        if (DeviceInterface.CheckClient("QQ"))
                        {
                            DeviceInterface.ShowLoginActivity(Config.cpID, Config.gameID, Config.serverID, Config.isDebug, "QQ");
                        }
                        else
                        {
                            ShowInfoGUI showInfoGUI = new ShowInfoGUI(false, "没有安装QQ客户端，安装后才能登录！", string.Empty, null);
                            guiManager.OpenGUI(showInfoGUI);
                        }
                    }
                    if (GUI.Button(new Rect(
                        442 * Utils.scaleX, Screen.height - 108 * Utils.scaleX, 180 * Utils.scaleX, 38 * Utils.scaleX),
                     string.Empty, CommonStyle.weixinButtonStyle))
                    {
                        if (DeviceInterface.CheckClient("weixin"))
                        {
                            DeviceInterface.ShowLoginActivity(Config.cpID, Config.gameID, Config.serverID, Config.isDebug, "weixin");
                        }
                        else
                        {
                            ShowInfoGUI showInfoGUI = new ShowInfoGUI(false, "没有安装微信客户端，安装后才能登录！", string.Empty, null);
                            guiManager.OpenGUI(showInfoGUI);
                        }
                    }
                }
                else
                {
                    // Blinking tap prompt for the other channels. The tap itself is handled by
                    // Update's STATUS_LOGO branch.
                    if ((Utils.GetSystemMillisecond() % 500) < 250)
                    {
                        GUI.Label(new Rect(331 * Utils.scaleX, 443 * Utils.scaleY, 138 * Utils.scaleX, 32 * Utils.scaleY), "点击继续...", CommonText.str18middleStyles[(int)TEXT_COLOR_SKIN.ITEM]);
                    }
                }
            }
        }
    }

    /// <summary>
    /// 退出游戏
    /// </summary>
	public static void QuitGame(bool ok)
	{
        // Logout and closing the connection run before Application.Quit is called. ExitSDK runs
        // only when ok is true and SDK login is enabled, and DeviceCallback's exit paths pass
        // false.
        messageHandler.Logout();
        netManager.CloseConnect();
        Application.Quit();
		if (ok) 
		{
			if (Config.enableUCLogin) 
			{
				DeviceInterface.ExitSDK();
			}
		}
	}

    /// <summary>
    /// 游戏停止进程
    /// </summary>
    /// <param name="pause"></param>
    void PasueGame(bool pause)
    {
    }

    /// <summary>
    /// 应用程序停止进程
    /// </summary>
    /// <param name="pause"></param>
    void OnApplicationPause(bool pause)
    {
        PasueGame(pause);
    }

    /// <summary>
    /// 应用程序失去焦点停止进程
    /// </summary>
    /// <param name="focus"></param>
    void OnApplicationFocus(bool focus)
    {
        PasueGame(focus);
    }

    void OnApplicationQuit()
    {
        // Common skill prefabs are cleared only when downloader holds common visual kit entries.
        // The statistics session always ends.
        if (downloader.commonVisualKit.Count > 0)
            skillManager.ClearCommonPrefabs();

        Statistics.OnEnd();
    }
    /// <summary>
    /// 用于输出调式信息
    /// </summary>
    /// <param name="info"></param>
    public void InterfaceDebug(string info)
    {
    }
    /// <summary>
    /// UC等第三方插件传递过来的消息
    /// </summary>
    /// <param name="info"></param>
    public void DeviceCallback(string info)
    {
        // Messages have the form code:kind:data. Anything that does not split into exactly three
        // parts is ignored, including data that itself contains a colon. The code must parse as an
        // integer, since int.Parse throws otherwise. Kinds are matched with case-sensitive
        // Contains, so sdkExit does not match exit.
        string[] strInfo = info.Split(':');
        if (strInfo != null && strInfo.Length == 3)
        {
            // A negative code means failure. Only sdkInit and sdkLogin failures are acted on, and
            // the method always returns here. Example: -1:sdkLogin:exit only sets STATUS_LOGO,
            // without a dialog.
            if (int.Parse(strInfo[0]) < 0)
            {
                ShowInfoGUI showInfoGUI = null;
                if (strInfo[1].Contains("sdkInit"))
                {
                    showInfoGUI = new ShowInfoGUI(false, "初始化失败！", string.Empty, null);
                    guiManager.OpenGUI(showInfoGUI);
                }
                else if (strInfo[1].Contains("sdkLogin"))
                {
                    if (strInfo[2].Contains("exit") == false)
                    {
                        showInfoGUI = new ShowInfoGUI(false, "登录失败！请重新再试！", string.Empty, null);
                        guiManager.OpenGUI(showInfoGUI);

                        gameStatus = STATUS_LOGO;
                    }
                    else
                    {
                        gameStatus = STATUS_LOGO;
                    }
                }

                return;
            }

            if (strInfo[1].Contains("exit"))
            {
                QuitGame(false);
            }
            else if (strInfo[1].Contains("sdkLogin"))
            {
                // isLoginReturn is set first, so the logo screen stops taking taps. The data is
                // split on #. Example: 5:sdkLogin:acc#play calls ChannelLoginEx with acc, play and
                // "0". A third part replaces that "0".
                isLoginReturn = true;

                // 需要进一步处理sdk返回的字符串，因应用需走登录账号,清掉成功的一个标示位
                string[] strs = strInfo[2].Split('#');
                if (strs != null)
                {
                    if (strs.Length == 2)
                    {
                        // 登录账号和游玩账号
                        messageHandler.ChannelLoginEx(Config.CHANNEL_LOGIN, strs[0], strs[1], "0",
                            Config.enableLoginActive, Config.ver, Config.packageID, "0", "0");
                    }
                    else if (strs.Length == 3)
                    {
                        // 登录账号和 游玩账号 是否自动激活
                        messageHandler.ChannelLoginEx(Config.CHANNEL_LOGIN, strs[0], strs[1], strs[2],
                            Config.enableLoginActive, Config.ver, Config.packageID, "0", "0");
                    }
                    else if (strs.Length >= 4)
                    {
                        #region 腾讯信息处理

                        // The long form stores parts 4, 5 and 2 in pf, pfKey and payToken. It then
                        // logs in with parts 2 and 3 as the last two arguments and "0" in place of
                        // packageID.
                        messageEvents.pf = strs[4];
                        messageEvents.pfKey = strs[5];
                        messageEvents.payToken = strs[2];

                        // 用IOS渠道号处理部分
                        messageHandler.ChannelLoginEx(Config.CHANNEL_LOGIN, strs[0], strs[1], "0",
                            Config.enableLoginActive, Config.ver, "0", strs[2], strs[3]);

                        #endregion
                    }
                    else
                    {
                        // When the data has no #, the whole data string serves as both account
                        // names.
                        messageHandler.ChannelLoginEx(Config.CHANNEL_LOGIN, strInfo[2], strInfo[2], "0",
                            Config.enableLoginActive, Config.ver, Config.packageID, "0", "0");
                    }
                }
                else
                {
                    messageHandler.ChannelLoginEx(Config.CHANNEL_LOGIN, strInfo[2], strInfo[2], "0",
                        Config.enableLoginActive, Config.ver, Config.packageID, "0", "0");
                }

                strs = null;
            }
            else if (strInfo[1].Contains("sdkLogout"))
            {
                // An SDK logout sends the logout message, closes the connection and returns to the
                // logo screen.
                messageHandler.Logout();
                netManager.CloseConnect();
                gameStatus = STATUS_LOGO;
            }
            else if (strInfo[1].Contains("doPay"))
            {
                // EnableSendingStatus is called with the fixed code only when the data does not
                // contain exit and messageEvents.isReviceMsg is false.
                if (strInfo[2].Contains("exit") == false)
                {
                    // 不能乱点充值界面
                    if (messageEvents.isReviceMsg == false)
                        MessageHandler.EnableSendingStatus(11020);
                }
            }
            else if (strInfo[1].Contains("payCheck"))
            {
                // mOrderId ,strInfo
                // 适配QQ_APP
                string[] strs = strInfo[2].Split('#');
                // At least two #-separated parts are needed, and extra parts are ignored. Example:
                // 0:payCheck:A#B calls CheckReceipt("A", "B").
                if (strs != null
                    && strs.Length > 1)
                    messageEvents.CheckReceipt(strs[0], strs[1]);
            }
            else if (strInfo[1].Contains("sdkExit"))
            {
                QuitGame(false);
            }
            else if (strInfo[1].Contains("closeui"))
            {
                // During install the status is kept, so the install progress screen stays up.
                if (gameStatus != STATUS_INSTALL)
                {
                    gameStatus = STATUS_LOGO;
                }
            }
            else if (strInfo[1].Contains("sdkOp"))
            {
                // The data must equal logout exactly. Outside server selection, actor data is
                // freed and the connection closed, with the status left as it is. On server
                // selection, all GUIs close and the status goes back to STATUS_LOGO.
                if (strInfo[2].Equals("logout"))
                {
                    // 游戏状态先从STATUS_LOGO, STATUS_LOGIN状态改回，避免重复登录
                    if (gameStatus != STATUS_SELECT_SERVER)
                    {
                        actorManager.QuitAccountFreeData();
                        netManager.CloseConnect();
                    }
                    else
                    {
                        guiManager.CloseAllGUI();
                        // 如果正在安装，此状态不能重置,否则矫正体验服更新后，会出现安装界面到登录界面的状态
                        if (gameStatus != STATUS_INSTALL)
                        {
                            gameStatus = STATUS_LOGO;
                        }
                    }
                }
            }
            else if (strInfo[1].Contains("sdkChangeAccount"))
            {
                // 游戏状态先从STATUS_LOGO, STATUS_LOGIN状态改回，避免重复登录
                if (gameStatus != STATUS_SELECT_SERVER)
                {
                    // Follows the same split as sdkOp logout, except that on server selection the
                    // status goes to STATUS_LOGIN. Login then starts at once only when the data
                    // has exactly two # parts, and "0" is passed in place of packageID.
                    actorManager.QuitAccountFreeData();
                    netManager.CloseConnect();
                }
                else
                {
                    guiManager.CloseAllGUI();
                    gameStatus = STATUS_LOGIN;
                }

                isLoginReturn = true;

                // 需要进一步处理sdk返回的字符串，因游戏需走登录账号
                string[] strs = strInfo[2].Split('#');
                if (strs != null && strs.Length == 2)
                {
                    // 登录账号和游玩账号
                    messageHandler.ChannelLoginEx(Config.CHANNEL_LOGIN, strs[0], strs[1], "0",
                        Config.enableLoginActive, Config.ver, "0", "0", "0");

                    strs = null;
                }
            }
        }
    }

}
