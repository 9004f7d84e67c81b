/*
 * Keeps the client's state for the current scene and drives its lifecycle. A scene or instance
 * reply is parsed by SetSceneData, which frees the old scene and then reads, in one fixed message
 * order, the scene header, NPCs, events, other players and, for instances, monsters, before
 * handing the resource name to the loader. Update counts down instance time limits, turns mouse
 * clicks into a selected target by raycasting, unloads unused assets while outside normal scenes,
 * and feeds queued events in once loading has finished. Scene events move from a pending list to a
 * born map as partitions and seven-star crossings open. Monster templates and placements from
 * local .dat tables are merged into each spawned monster, and SceneLimit answers feature questions
 * from the bigType byte.
 */
using System;
using System.Text;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 场景管理工具SceneManager
/// 管理场景数据
/// 管理场景的资源加载
/// 管理场景事件
/// </summary>
public class SceneManager : MonoBehaviour
{
    #region variables
    /// <summary>
    /// Current and previous click target, shared by every SceneManager because it is static; Start
    /// and FreeScene replace it with a fresh instance so no selection carries over into a new
    /// scene.
    /// </summary>
    public static TouchObject touchObject = null;
    // 场景所有事件.
    public List<SceneEvent> allEvents;
    /// <summary>
    /// Untyped queue of EventSyncState items; Update dequeues at most one per frame, and only while
    /// no scene is loading, so queued events are spread over frames after a load.
    /// </summary>
    private Queue  eventQueue;
    public GameObject cameraGameObject;
    public Camera     mainCamera;

    // 相机控制接口数据
    public CameraFollow mainCameraScript;

    // 淡入淡出控制
    public FadeInOut fadeInOut;

    // 射线检测接口数据
    public Ray ray;
    public RaycastHit hit;
    /// <summary>
    /// Result of the last click raycast; cleared when the hit is ignored (Player or Facility tag)
    /// and whenever a target is set from code through SetTouchObject.
    /// </summary>
    public bool isHasRay = false;
    public float absoluteHeight;
    public float cameraAngle;
    public float cameraDis;
    /// <summary>
    /// Position saved when the player leaves a normal scene for an instance; LoadSceneData uses it
    /// in place of the server position on the next normal-scene load while isNeedEnterFubenPos is
    /// set.
    /// </summary>
    public Vector3 enterFubenPos = Vector3.zero;
    public bool isNeedEnterFubenPos = false;

    private int sceneWidth;
    private int sceneHeight;

    public MiniMap miniMap;
    
    // 场景管理数据
    public static bool isReady = false;
    public static bool isTouchGUIButton = false;
    /// <summary>
    /// True between SetLoadingScene(true) and SetLoadingScene(false); Update will not dequeue
    /// events while it is set.
    /// </summary>
    public bool isLoadScene=false;
    //带用loadingbar不显示BUG
    public bool isLoadingSceneCompleted = true;
    /// <summary>
    /// Both ids come from the scene message; HandleInitSafeZone drops any safe-zone message whose
    /// two ids do not match these.
    /// </summary>
    public static int serverSceneID = -1;
    public static long sceneID = -1;
    public string sceneName;
    /// <summary>
    /// Instance table id read from an instance reply just after the scene header; only
    /// ti_guanqia_guaiwu rows with this id are kept in sceneMonsters.
    /// </summary>
    public static int sceneDataId = default(int);
    public static int iReliveTime = 0; 
    /// <summary>
    /// Scene category byte read from the scene message; SceneLimit looks it up in the lists below,
    /// and OnLoadSceneOver, SetSceneData and GetCamera test it for special values.
    /// </summary>
    public byte bigType;
    public byte smallType;
    /// <summary>
    /// Resource name passed to the loader by SetSceneData; LoadSceneData and SetName write it and
    /// GetName returns it, while sceneName holds the separately read display name.
    /// </summary>
    private string sceneResources;	// 地图资源.
    private string sceneScript;		// 地图脚本.
    /// <summary>
    /// Partition whose walls and portals are born at load; -1 makes LoadSceneData born the walls
    /// and portals of every partition.
    /// </summary>
    private int iStartPartition;
    private string tipsName;
    private bool isFading = false;
    /// <summary>
    /// Set to 0 when loading starts and to 1000 when it ends by SetLoadingScene.
    /// </summary>
    public int loadingProcessCount = 0;

    // 清除资源使用
    private float fUnloadInter = 2f;

    // 鼠标位置信息
    private Vector2 mousePositon = new Vector2();

    public string selectRoleSceneName;
    /// <summary>
    /// Teleport destinations from ti_npc_chuansong.dat keyed by MigrateData.no; filled by
    /// GetMigrateData and read through GetMigrate.
    /// </summary>
    public Dictionary<int, MigrateData> migrateData = new Dictionary<int, MigrateData>();

    // 连接管理
    private Control control;
    
    #region Partition Data 少于10个区域

    /// <summary>
    /// Events read with the scene but not yet born; OpenPartition and BornSevenStarEvent move
    /// entries from here into the scene.
    /// </summary>
    private List<EventSyncState> eventsToAdd;
    /// <summary>
    /// Events already handed to the actor manager, keyed by event id; SetSceneEventBorn adds an id
    /// only once, so a repeated id keeps its first entry.
    /// </summary>
    private Dictionary<int, EventSyncState> eventsHadAdd;

    #endregion

    //主地图和副本地图
    public Dictionary<int, IEventBehaviour> sceneEvents;
    /// <summary>
    /// Store states activated together by ActiveAllStroe and emptied by DelAllEvent.
    /// </summary>
    public List<StroeState> allStroes;

    // 音效数据
    public string strBgMusic = string.Empty;
    /// <summary>
    /// strBgMusic and this hold '|'-separated track names that SetLoadingScene(false) splits and
    /// passes to the audio manager together with musicMode and fMusicInterval.
    /// </summary>
    public string strSpMusic = string.Empty;
    public byte musicMode = 0;
    public float fMusicInterval = 0f;
    public Vector3 bornPos;

    // 副本时限
    public string timeLimitTitle = "倒计时";
    /// <summary>
    /// Set by LoadSceneData when the limit read is not -1; Update then counts fLimitTime down in
    /// seconds and leaves the instance when it runs out.
    /// </summary>
    public bool isLimitTime = false;
    public float fLimitTime = 0f;
    /// <summary>
    /// Extra seconds added to fLimitTime before expiry is checked; LoadSceneData and the expiry
    /// branch in Update reset it to 0.
    /// </summary>
    public float fLimitDelayTime = 0f;
    public bool isShowLimitOnTop = false;
    public bool isDeathToExit = false;
    public bool isHasFlop = true;
    public bool isAutoExit = true;
    public bool isTimeScale = false;

    // 场景中的怪物数据
    private Dictionary<long, BaseMonster> baseMonsters = new Dictionary<long, BaseMonster>();
    /// <summary>
    /// baseMonsters is keyed by template id and sceneMonsters by iMonster from the instance table;
    /// InitMonsterData matches them against a spawned monster's templateId and inSceneId.
    /// </summary>
    private Dictionary<long, SceneMonster> sceneMonsters = new Dictionary<long, SceneMonster>();

    //自动打开界面设置
    private static byte nextSceneAutoGUIBigTypeLimit = 0;
    /// <summary>
    /// Scene category a pending auto-open GUI waits for; 0 lets it open in whichever scene loads
    /// next, and OnLoadSceneOver resets it to 0 afterwards.
    /// </summary>
    public static byte NextSceneAutoGUIBigTypeLimit
    {
        get { return SceneManager.nextSceneAutoGUIBigTypeLimit; }
        set { SceneManager.nextSceneAutoGUIBigTypeLimit = value; }
    }

    /// <summary>
    /// GUI opened by OnLoadSceneOver after the next load; cleared there whether it was opened or
    /// not, so it is used at most once.
    /// </summary>
    private static IGUI nextSceneAutoOpenGUI = null;
    public static IGUI NextSceneAutoOpenGUI
    {
        get { return SceneManager.nextSceneAutoOpenGUI; }
        set { SceneManager.nextSceneAutoOpenGUI = value; }
    }

    #endregion

    #region SafeZone
    /// <summary>
    /// Static mesh and texture shared by every safe zone and every SceneManager; HandleInitSafeZone
    /// creates each on first need and ClearField releases them.
    /// </summary>
    private static Mesh safe_zone_mesh;
    private static Texture2D safe_zone_texture;
    /// <summary>
    /// Safe zones of the current scene; ClearField destroys their GameObjects and empties the list.
    /// </summary>
    public List<SafeZoneState> safe_zone_list = new List<SafeZoneState>();
    #endregion

    // migrateData numbers of the cities the world map sends to: 义军军营, 汜水镇, 许昌城 (not open).
    public const int WILD_1 = 1;
    public const int WILD_2 = 2;
    public const int WILD_3 = 3;
    // JumpOpinion module that needs the city-teleport permission.
    public const int WILD_SCENE_EXIT_1 = 1;

    /// <summary>
    /// Values of bigType.
    /// </summary>
    public enum ENUM_BIGTYPE_ID
    {
        E_ENUM_BIG_CHALLENGE = 7,
    }

    /// <summary>
    /// Values of bigType, all of them scenes where ListUseHPMPType allows potions.
    /// </summary>
    public enum sceneType
    {
        CopyHero = 2,
        CopyTarrise = 4,
        Normal = 5,
        ZhenFa = 6,
        CopyBusiness = 8,
        CopyBoss = 9,
        KuaFuGo = 11,
        FactionStation = 14,
        CopyVIP = 16,
        Tower = 17,
        Exp = 18,
        DrawExp = 19,
    }

    /// <summary>
    /// Task scene ids whose tracking leads to a wild entrance instead of the crossing window.
    /// </summary>
    public enum SpecialScene
    {
        emXUANTIANXUFUBEN8001 = 8001,
        emXUANTIANXUFUBEN8002 = 8002,
        emXUANTIANXUFUBEN8003 = 8003,
        emYANSHOUGUIDAO8001 = 8101,
        emYANSHOUGUIDAO8002 = 8102,
        emYANSHOUGUIDAO8003 = 8103,
        emQUANSHIZHAN8001 = 8201,
        emQUANSHIZHAN8002 = 8202,
        emQUANSHIZHAN8003 = 8203,
    }

    #region SceneLimit
    /// <summary>
    /// Each value is answered by SceneLimit, mostly by checking bigType against the matching list
    /// below, with a few values adding player or guide state.
    /// </summary>
    public enum EnumSceneLimitType
    {
        OpenPackage,
        UseHPMP,
        ShowMap,
        AutoFight,
        ShowHelper,
        ShowMember,
        TakePet,
        Relive,
        Athletics,
        Monster,
        SyncOtherPlayer,
        ShowPlayerHp,
        ShowDivorceStuck,
        NotRoleExtraVisual,
        HPMPCD,
        SummonMount,
        FoundMonster,
        OnlyShowName,
        NotExitFubenInBattle,
        WingEnable,
    }

    //打开背包限制
    private List<byte> ListOpenBagType = new List<byte>()
    {
        1, 2, 4, 5, 6, 8, 9, 11, 14, 16, 17, 18, 19, 20
    };

    //使用血量/蓝量限制
    private List<byte> ListUseHPMPType = new List<byte>()
    {
        2, 4, 5, 6, 8, 9, 11, 14, 16, 17, 18, 19, 20
    };

    //血量/蓝量冷却限制
    private List<byte> ListHPMPCDType = new List<byte>()
    {
        14, 16, 17, 18, 20
    };

    //地图
    private List<byte> ListShowMapType = new List<byte>()
    {
        2, 4, 5, 6, 8, 9, 11, 14, 16, 17, 18, 19, 20
    };

    //自动战斗
    private List<byte> ListAutoFightType = new List<byte>()
    {
        2, 5, 8, 11, 18
    };

    //小助手
    private List<byte> ListShowHelperType = new List<byte>()
    {
        2, 3, 4, 5, 6, 7, 8, 9, 10, 11, 12, 13, 14, 15, 16, 17, 18, 19, 20, 21, 23
    };

    //宠物
    private List<byte> ListTakePetType = new List<byte>()
    {
        1, 2, 3, 4, 5, 6, 7, 8, 9, 10, 11, 12, 13, 14, 15, 16, 17, 18, 19, 20, 21, 22, 23
    };

    //翅膀
    private List<byte> ListWingEnableType = new List<byte>()
    {
        1, 2, 3, 4, 5, 6, 7, 8, 9, 10, 11, 12, 13, 14, 15, 16, 17, 18, 19, 20, 21, 22, 23
    };

    //复活
    private List<byte> ListRelive = new List<byte>()
    {
        2, 4, 5, 6, 8, 9, 11, 14, 16, 17, 18, 19, 20, 21
    };

    //竞技场
    private List<byte> ListAthletics = new List<byte>()
    {
        3, 10, 12, 22
    };

    //是否有怪物
    private List<byte> ListMonster = new List<byte>()
    {
        2, 4, 5, 6, 8, 9, 11, 14, 16, 17, 18, 19, 20, 21
    };

    //主城/新手村同步其他角色
    private List<byte> ListOtherPlayerSync = new List<byte>()
    {
        1, 14
    };

    //显示其他角色血量
    private List<byte> ListShowOtherPlayerHp = new List<byte>()
    {
        3, 7, 10, 12, 13, 14, 15, 16, 17, 20, 22, 23
    };

    //显示离婚卡主
    private List<byte> ListShowDivorceStuck = new List<byte>()
    {
        2, 4, 5, 6, 8, 9, 11
    };

    //不是自己的额外形象
    private List<byte> ListNotRoleExtraVisual = new List<byte>()
    {
        13, 14, 15, 16, 17, 20, 22, 23
    };

    //召唤坐骑
    private List<byte> ListSummonMount = new List<byte>()
    {
        1, 2, 3, 4, 5, 6, 7, 8, 9, 10, 11, 12, 13, 14, 15, 16, 17, 18, 19, 20, 21, 22, 23
    };

    //发现怪物
    private List<byte> ListFoundMonster = new List<byte>()
    {
        1, 2, 3, 4, 5, 6, 7, 8, 9, 10, 11, 12, 18, 19
    };

    //只显示姓名
    private List<byte> ListOnlyShowName = new List<byte>()
    {
        3, 13, 15, 16, 22, 23
    };

    //不在战斗中退出副本
    private List<byte> ListNotExitFubenInBattle = new List<byte>()
    {
        14
    };

    #endregion

    /// <summary>
    /// Unity calls Start before the first Update, so the queue, event maps and monster dictionaries
    /// that Update and the loaders use are created here; the MiniMap is added to this same
    /// GameObject.
    /// </summary>
    void Start()
    {
        // 添加所有地图事件TypeList...
        allEvents       = new List<SceneEvent>();
        eventQueue      = new Queue();
        // 给当前点击实例化空间...
        touchObject = new TouchObject();

        miniMap = this.gameObject.AddComponent<MiniMap>();
        miniMap.Init();

        eventsToAdd = new List<EventSyncState>();
        eventsHadAdd = new Dictionary<int, EventSyncState>();
        sceneEvents = new Dictionary<int, IEventBehaviour>();
        baseMonsters = new Dictionary<long, BaseMonster>();
        sceneMonsters = new Dictionary<long, SceneMonster>();
        allStroes = new List<StroeState>();
    }

    /// <summary>
    /// Returns true when the mouse lies inside InputManager.rectSkillShow. Input.mousePosition has
    /// its origin at the bottom left, so y is flipped to GUI coordinates: with a 720-pixel screen,
    /// a mouse y of 100 becomes 620.
    /// </summary>
    bool CheckTouchZone()
    {
        mousePositon.x = Input.mousePosition.x;
        mousePositon.y = Screen.height - Input.mousePosition.y;
        if (InputManager.rectSkillShow.Contains(mousePositon))
        {
            return true;

        }
        return false;
    }

    /// <summary>
    /// Runs once per frame: instance time limit, click selection, periodic asset unloading, at most
    /// one queued event, and a one-shot time-scale reset, in that order.
    /// </summary>
    void Update()
    {
        if (isLimitTime)
        {
            // Counts down in real frame time; with fLimitTime 10 and fLimitDelayTime 0 the
            // instance is left after about 10 seconds.
            fLimitTime = fLimitTime - Time.deltaTime;
            if (fLimitTime + fLimitDelayTime <= 0f)
            {
                Control.playerManager.HandleLogoutFuben(true);
                fLimitDelayTime = 0f;
                // Setting fLimitTime to -1 and isLimitTime to false makes the logout fire only
                // once.
                fLimitTime = -1;
                isLimitTime = false;
                timeLimitTitle = "倒计时";
            }
        }
        // Click handling needs the camera from GetCamera; without it the rest of Update still
        // runs.
        if (mainCamera != null)
        {


            // Any open GUI swallows the click, and this return also skips the unload timer, the
            // event queue and the time-scale reset for this frame.
            if (Control.guiManager.IsHaveOpenGUI()) return;
            // A press inside the skill rectangle belongs to the skill buttons and ends this
            // frame's update before any raycast.
            if (Control.inputManager.GetMouseButtonDown(0) && CheckTouchZone())
            {
                return;
            }
            if (Control.inputManager.GetMouseButtonUpToMove())
            {
                if(InputManager.isInLimitArea)
                {
                    return;
                }
                // isTouchGUIButton is consumed by one release: it is cleared and that release does
                // not select anything.
                if (isTouchGUIButton)
                {
                    isTouchGUIButton = false;
                    return;
                }else{
                ray = mainCamera.ScreenPointToRay(Input.mousePosition);

                // Layers the click must not hit; other players are added to them only outside
                // normal scenes, so in an instance a click passes through other players.
                int Mask = 1 << Config.LAYER_MONSTER | 1 << Config.LAYER_DROP
                    | 1 << Config.LAYER_MECHANISM | 1 << Config.LAYER_MOUSERAY
                    | 1 << Config.LAYER_RESULTANT;
                if (!PlayerManager.isInScene)
                {
                    Mask |= 1 << Config.LAYER_OTHERPLAYER;
                }
                // Inverting the collected bits turns the list of excluded layers into the mask
                // that Physics.Raycast accepts.
                Mask = ~Mask;
                isHasRay = Physics.Raycast(ray, out hit, float.PositiveInfinity, Mask);
                if (isHasRay)
                {
                    //基础选择设置
                    if (hit.collider.gameObject.tag == "Player")
                    {
                        // Clicking the local player is ignored, and the current target stays
                        // untouched because this runs before the target is saved.
                        isHasRay = false;
                        return;
                    }
                    GameObject obj = hit.collider.gameObject;


                    // The current target is saved as the previous one and cleared, so each branch
                    // below starts with no current script.
                    if (touchObject.script != null)
                    {
                        touchObject.lastSelectType = touchObject.type;
                        touchObject.lastSelectObjectID = touchObject.script.GetData().id;
                        //防止NPC对话界面出问题
                        touchObject.lastScript = touchObject.script;
                        touchObject.script = null;
                    }
                    if (obj.tag == "NPC")
                    {
                        // NPCs are always selectable; GetComponent returns null when no NPCState
                        // is attached, which leads to the restore path below.
                        touchObject.script = obj.GetComponent<NPCState>();
                        touchObject.type = ActorManager.ACTOR_NPC;
                    }
                    else if (obj.tag == "OtherPlayer")
                    {
                        // Other players can be selected only while PlayerManager.isInScene is
                        // true, and only when they are not invisible.
                        if (PlayerManager.isInScene)
                        {
                            //普通场景中，玩家无法选定其他角色
                            MilitaryState mil = obj.GetComponent<OtherPlayerState>();
                            if (mil != null && !mil.IsInvisible)
                            {
                                touchObject.script = mil;
                                touchObject.type = ActorManager.ACTOR_OTHER_PLAYER;
                            }
                        }
                    }
                    else if (obj.tag == "Facility")
                    {
                        // A facility is marked selected only while no GUI is open and the
                        // facility-move window is absent; the facility never becomes
                        // touchObject.script.
                        if (!Control.guiManager.IsHaveOpenGUI() && Control.guiManager.FindGUI(GUIDef.GUI_FacilityMoveGUI) == null)
                        {
                            FacilityState fac = obj.GetComponent<FacilityState>();
                            if (fac != null)
                            {
                                fac.SetSelected(true);
                            }
                        }
                        // By this point the previous target has been moved to lastScript and
                        // script is null, and this return leaves them that way.
                        isHasRay = false;
                        return;
                    }

                    // When a new target was found, the previous one is deselected and the new one
                    // is marked, so at most one of these two carries the selected flag.
                    if (touchObject.script != null)
                    {
                        if (touchObject.lastScript != null)
                        {
                            touchObject.lastScript.SetSelected(false);
                        }
                        touchObject.script.SetSelected(true);
                        touchObject.gameObject = hit.collider.gameObject;
                        touchObject.hasTouch = true;
                    }
                    else
                    {
                        // A hit that produced no target (ground, or an invisible player) restores
                        // the previous script but clears hasTouch.
                        touchObject.script = touchObject.lastScript;
                        touchObject.hasTouch = false;
                    }
                }
             }
          }
        }
        // Outside normal scenes UnloadUnusedAssets runs about every 2 seconds; in a normal scene
        // the timer is paused at its current value.
        if (!PlayerManager.isInScene)
        {
            if (fUnloadInter > 0) 
            {
                fUnloadInter -= Time.deltaTime;
                if (fUnloadInter <= 0f)
                {
                    // 卸载无用的资源
                    Resources.UnloadUnusedAssets();
                    fUnloadInter = 2f;
                }
            }

        }

        // 读取队列中的信息
        if (!isLoadScene && isLoadingSceneCompleted && eventQueue.Count > 0)
        {
            // Only one event is added per frame, and only after loading has finished, so events
            // queued during a load wait for it.
            EventSyncState eventSync = (EventSyncState)(eventQueue.Dequeue());
            if (eventSync != null)
            {
                AddEvent(eventSync);
            }
        }

        // One-shot request: the flag is cleared at once and Time.timeScale is put back to 1 if
        // something changed it.
        if (isTimeScale)
        {
            isTimeScale = false;
            if (Time.timeScale != 1f)
            {
                Time.timeScale = 1f;
            }
        }
    }

    /// <summary>
    /// Must run before SetSceneData, JumpScene or HandleCreateRole, which pass resources to the
    /// loader through this instance field.
    /// </summary>
    public void SetControlObject(Control control) 
    {
        this.control = control;
    }

    /// <summary>
    /// Sets the touch object.
    /// 同客户端逻辑同步时，设置客户端操作目标.
    /// </summary>
    /// <param name="target">Target.</param>
    public void SetTouchObject(TargetData target) 
    { 
        // A null target leaves the current selection unchanged; otherwise the old target is
        // deselected and recorded as the previous one before the new one is stored and marked.
        if (target == null) 
            return;

        if (touchObject.script != null)
        {
            touchObject.script.SetSelected(false);
            touchObject.lastSelectType = touchObject.type;
            touchObject.lastSelectObjectID = touchObject.script.GetData().id;
            touchObject.lastScript = touchObject.script;
        }
        else
        {
            // With no current target the previous-target fields are reset to -1 and null instead
            // of keeping stale values.
            touchObject.lastSelectType = -1;
            touchObject.lastSelectObjectID = -1;
            touchObject.lastScript = null;
        }
        touchObject.hasTouch = true;
        touchObject.type = target.iType;
        touchObject.gameObject = target.roleObject;
        touchObject.script = target.roleScript;
        if (touchObject.script != null)
        {
            touchObject.script.SetSelected(true);
        }
        // Clearing isHasRay marks that the target came from code, not from a click.
        isHasRay = false;
    }

    /// <summary>
    /// Same steps as the TargetData overload but with the parts passed separately and no null
    /// check, so a null script yields a touch with hasTouch true and nothing marked selected.
    /// </summary>
    public void SetTouchObject(int type, IMonoBehaviour script, GameObject gameObject)
    {
        if (touchObject.script != null)
        {
            touchObject.script.SetSelected(false);
            touchObject.lastSelectType = touchObject.type;
            touchObject.lastSelectObjectID = touchObject.script.GetData().id;
            touchObject.lastScript = touchObject.script;
        }
        else
        {
            touchObject.lastSelectType = -1;
            touchObject.lastSelectObjectID = -1;
            touchObject.lastScript = null;
        }
        touchObject.hasTouch = true;
        touchObject.type = type;
        touchObject.gameObject = gameObject;
        touchObject.script = script;
        if (touchObject.script != null)
        {
            script.SetSelected(true);
        }
        isHasRay = false;
    }

    /// <summary>
    /// The int id is stored in the static long sceneID, so every instance shares it and GetID
    /// returns it.
    /// </summary>
    public void SetID(int id) 
    { 
        sceneID = id; 
    }
    public long GetID() 
    { 
        return sceneID; 
    }

    /// <summary>
    /// Sets the resource name the loader uses, not the display name sceneName.
    /// </summary>
    public void SetName(string name) 
    {
        sceneResources = name;
    }
    public string GetName() 
    { 
        return sceneResources; 
    }

    /// <summary>
    /// Width and height are read from the scene message in LoadSceneData and stay 0 until a scene
    /// has loaded.
    /// </summary>
    public int GetWidth() 
    { 
        return sceneWidth; 
    }

    public int GetHeight() 
    { 
        return sceneHeight; 
    }

    public void SetTips(string name) 
    {
        tipsName = name;
    }
    public string GetTips() 
    { 
        return tipsName; 
    }

    public bool isLoadingScene() 
    {
        return isLoadScene;
    }

    /// <summary>
    /// Starting a load silences scene music and resets progress to 0; finishing sets progress to
    /// 1000 and restarts the music from the strings read with the scene.
    /// </summary>
    public void SetLoadingScene(bool ok) 
    {
        if (ok)
        {
            Control.audioManager.SetSceneMusics(null, null, EMUSIC_PLAY_MODE.EMUSIC_PLAY_RANDOM, 0);
            this.loadingProcessCount = 0;
        }
        else
        {
            this.loadingProcessCount = 1000;
            // Both music strings are split on '|', so "a|b" gives two tracks; musicMode is cast to
            // the play-mode enum as is.
            Control.audioManager.SetSceneMusics(strBgMusic.Split('|'), strSpMusic.Split('|'), (EMUSIC_PLAY_MODE)musicMode, fMusicInterval);
            Control.audioManager.PlayMusic(EMUSIC_TYPE.EMUSIC_SCENE);
        }
        isLoadScene = ok;
    }

    /// <summary>
    /// Runs after a scene has finished loading: fires the one-shot auto-open GUI, then sets the
    /// skill-effect display flags for the new scene.
    /// </summary>
    public void OnLoadSceneOver() 
    {
        GuildManager.HandleSceneLoaded();

        // With a limit of 0 any scene qualifies; otherwise the pending GUI opens only when the new
        // bigType equals the limit.
        if (NextSceneAutoGUIBigTypeLimit == 0 || this.bigType == NextSceneAutoGUIBigTypeLimit)
        {
            if (NextSceneAutoOpenGUI != null)
            {
                Control.guiManager.OpenGUI(NextSceneAutoOpenGUI);
            }
        }

        // Both are cleared even when the GUI did not open, so a pending request that misses its
        // scene is dropped.
        NextSceneAutoOpenGUI = null;
        NextSceneAutoGUIBigTypeLimit = 0;

        // In scenes with bigType 14, 16 or 17 other players' skill effects are turned off and a
        // chat notice is posted; other scenes turn on both other-player and monster effects.
        if (bigType == 14 || bigType == 16 || bigType == 17)
        {
            ChatSystemManager.HandleLoaclMessage("温馨提示：您已进入多人战斗区域，默认为您关闭玩家技能特效，如有需要，请在小助手中手动打开。",
                (ChatMessageChannel)5, 0);
            Config.ShowOtherPlayerSkillEffect = false;
        }
        else 
        {
            //开启特效
            Config.ShowOtherPlayerSkillEffect = true;
            Config.ShowMonsterSkillEffect = true;
        }

        ChatSystemGUI.EnableHyperlink = true;
        FieldBossRank.Clear();
    }

    public void SetLimit(int type, float x, float y , float z) 
    {
    }
    public void DelLimit(int id) 
    { 
    }

    // 添加场景事件.
    public void AddEvent(EventSyncState e)
    {
        AddEvent(e.id, e.eventType, e.px, e.py, e.pz, e.dx, e.dy, e.dz, e.sx, e.sy, e.sz);
    }
    public void AddEvent(int id, int type, float px, float py, float pz, float dx, float dy, float dz, float sx, float sy, float sz) 
    {
        // Each event becomes a hidden cube, tagged with the event tag and named after its id,
        // placed, rotated and scaled from the sync data; the cube's collider stays while its
        // renderer is switched off.
        GameObject go = GameObject.CreatePrimitive(PrimitiveType.Cube);

        // 给立方体子类添加脚本.
        EventState state = go.AddComponent<EventState>();

        // 设置不可视.
        go.renderer.enabled = false;
        // 添加静态资源标徽.
        go.tag = Config.TAG_EVENT;

        // 设置标记.
        go.name = id.ToString();

        // 设置移动数据.
        go.transform.position = new Vector3(px, py, pz);

        // 设置旋转数据.
        Quaternion q = new Quaternion();
        // The rotation is given as Euler angles in degrees, in the same dx, dy, dz order the
        // message carries.
        q.eulerAngles = new Vector3(dx, dy, dz);
        go.transform.rotation = q;

        // 设置缩放数据.
        go.transform.localScale = new Vector3(sx, sy, sz);

        SceneEvent _event = new SceneEvent();
        // The stored event type is taken from the id by Utils.GetBitValue with 8.
        _event.type = Utils.GetBitValue(id, 8);
        _event.obj  = go;

        // Kept in allEvents so DelEvent can later find it by position.
        allEvents.Add(_event);

        // 设置事件数据.
        state.events = _event;
    }

    // 删除指定事件.
    public void DelEvent(int id, float x, float y, float z) 
    {
        // Events are matched by exact float equality of position, so the coordinates must equal
        // those used when the event was created; the id is not compared.
        foreach (SceneEvent e in allEvents) 
        {
            if (e != null) 
            {
                if (e.obj.transform.position.x == x && e.obj.transform.position.y == y && e.obj.transform.position.z == z) 
                {
                    Destroy(e.obj);
                    allEvents.Remove(e);
                    // Returning right after Remove ends the foreach, so the list is not enumerated
                    // again after being changed.
                    return;
                }
            }
        }
    }

    /// <summary>
    /// Reads an int id followed by x, y and z floats, in that order, from the server message.
    /// </summary>
    public void DelEvent(Message msg) 
    {
        // 解析服务器数据.
        int id = msg.GetInt();
        float x = msg.GetFloat();
        float y = msg.GetFloat();
        float z = msg.GetFloat();

        DelEvent(id, x, y, z);
    }

    // 删除该区域所有的特殊事件.
    public void DelAllEvent() 
    {
        // Empties the pending, born, behaviour and store collections and the event list; it does
        // not destroy any GameObjects.
        eventsToAdd.Clear();
        eventsHadAdd.Clear();
        sceneEvents.Clear();

        // Clear...
        allEvents.Clear();

        allStroes.Clear();
    }

    /// <summary>
    /// Activates the event.
    /// 根据名字触发一个事件.
    /// </summary>
    /// <param name="name">Name.</param>
    public void ActiveEvent(string name) 
    {

    }

    /// <summary>
    /// 加载或者读取信息
    /// isFuben 是否是副本
    /// </summary>
    /// <param name="msg">Message.</param>
    public void SetSceneData(Message msg, bool isFuben = false)
    {
        // isReady drops to false before the status check, so a failed reply also leaves it false.
        isReady = false;

        // Any status other than CommonData.SUCCEED returns here before anything is freed or read.
        int statue = msg.GetShort();
        if (statue != CommonData.SUCCEED)
        {
            //失败消息由服务器处理
            return;
        }
        // isInScene is switched before FreeScene and LoadSceneData because both read it: FreeScene
        // clears groups only for normal scenes, and the header layout and player list depend on
        // it.
        bool oldIsInScene = PlayerManager.isInScene;
        PlayerManager.isInScene = !isFuben;
        // 设置释放资源
        FreeScene();

        // Reads header, NPCs and events; everything read afterwards from msg depends on this
        // consuming exactly its part of the message.
        LoadSceneData(msg);

        if (isFuben)
        {
            // Leaving a normal scene for an instance saves the player's position, except when
            // bigType is 11, in which case the previously saved position remains.
            if (bigType != 11
                && oldIsInScene && PlayerManager.playerState != null)
            {
                this.enterFubenPos = PlayerManager.playerState.GetPosition();
            }

            // The flag is read by LoadSceneData on a later call, so it affects the next
            // normal-scene load and not this one.
            if (bigType != 19)
            {
                this.isNeedEnterFubenPos = true;
            }

            // Must be read before LoadSceneMonsterDataFromDat, which filters instance monsters by
            // this id.
            sceneDataId = msg.GetInt();

            string finish = string.Empty;
            // The same finish string is passed to every loader below, so a message from the skill
            // loader also stops the monster tables from loading.
            Control.skillManager.LoadSkillInfosFromDat(ref finish);
            Control.skillManager.LoadSkillVisuals(msg);
            //初始化通用可视化
            ResultantManager.LoadCommonVisual();
            Control.fightGUI.LoadShiftPersStyle();
            // Monster tables load only for categories in ListMonster.
            if (SceneLimit(EnumSceneLimitType.Monster))
            {
                LoadSceneMonsterDataFromDat(ref finish);
            }
            // Any loader that wrote into finish leads to a warning window; loading still
            // continues.
            if (finish != string.Empty)
            {
                Control.guiManager.OpenGUI(new ShowInfoGUI(false, "本地资源加载错误,建议退出确认完整性!", "警告"));
            }
        }

        // 加载主角信息test...
        LoadOtherPlayers(msg, true);

        //副本需要初始化几个数据
        if (isFuben)
        {
            // Instances read their monster block after the other players and load active-skill
            // icons; normal scenes free those icons.
            FriendsManager.needToGetInviteData = true;

            // Monsters born here use the first-born path, and their count is added to
            // ActorManager.iMonsterCount.
            LoadMonsters(msg, true);

            //初始化主动技能图标
            Control.playerManager.LoadInitiativeSkillIcons();
        }
        else
        {
            //释放主动技能图标
            Control.playerManager.FreeInitiativeSkillIcons();
        }
            
        Control.sceneManager.isLoadingSceneCompleted = false;
        //添加下载资源...
        control.SetLoadingData(Control.LOADTYPE_SCENE, sceneResources);
        // Picks new loading tips at the same moment the scene resource is queued for loading.
        Resource.curLoadingTips = Resource.GetLoadingTips();
    }

    /// <summary>
    /// Loads the scene data.
    /// 加载场景数据
    /// </summary>
    /// <param name="msg">Message.</param>
    private void LoadSceneData(Message msg)
    {
        // Reads the scene header in fixed order; the player direction is present only in instance
        // replies, so any field change must match the server layout exactly.
        serverSceneID = msg.GetInt();
        sceneID = msg.GetLong();
        iStartPartition = msg.GetInt();
        sceneName = msg.GetString();
        bigType = msg.GetByte();
        smallType = msg.GetByte();
        sceneResources = msg.GetString();
        BornSync playerData = new BornSync();
        playerData.bigType = ActorManager.ACTOR_PLAYER;
        playerData.name = Config.PLAYER_MAIN_NAME;
        playerData.position.x = msg.GetFloat();
        playerData.position.y = msg.GetFloat();
        playerData.position.z = msg.GetFloat();
        // Instance replies carry a direction after the position; normal-scene replies go straight
        // to the width field.
        if (!PlayerManager.isInScene)
        {
            playerData.dir.x = msg.GetFloat();
            playerData.dir.y = msg.GetFloat();
            playerData.dir.z = msg.GetFloat();
        }
        else if (isNeedEnterFubenPos)
        {
            // Returning to a normal scene puts the player back where they entered the instance,
            // replacing the server position.
            playerData.position.x = enterFubenPos.x;
            playerData.position.y = enterFubenPos.y;
            playerData.position.z = enterFubenPos.z;
        }
        else
        {
            Vector3 pos = playerData.position;
            // When IsEnterPosLegal returns false, the value it wrote back into pos becomes the
            // spawn position.
            if (!Control.sevenStarManager.IsEnterPosLegal(ref pos))
            {
                playerData.position = pos;
            }
        }
        // bornPos keeps the final spawn point; LoadOtherPlayers may later overwrite its x and z
        // for the local player in an instance.
        bornPos = playerData.position;

        sceneWidth = msg.GetInt();
        sceneHeight = msg.GetInt();
        absoluteHeight = msg.GetFloat();
        cameraAngle = msg.GetFloat();
        cameraDis = msg.GetFloat();
        musicMode = msg.GetByte();
        // Music interval and time limit arrive as shorts and are kept as floats in seconds.
        fMusicInterval = msg.GetShort();
        fLimitTime = msg.GetShort();
        // A limit of -1 means no countdown; for example 300 starts a 300-second countdown in
        // Update.
        isLimitTime = !(fLimitTime == -1f);
        isShowLimitOnTop = false;
        timeLimitTitle = "倒计时";
        fLimitDelayTime = 0f;
        // Each of these flags is a byte where only 1 means true.
        isDeathToExit = msg.GetByte() == 1;
        isHasFlop = msg.GetByte() == 1;
        isAutoExit = msg.GetByte() == 1;
        sceneScript = msg.GetString();
        strBgMusic = msg.GetString();
        strSpMusic = msg.GetString();
        // 添加NPCS.
        LoadNpcs(msg, true);
        // 释放当前场景事件.
        DelAllEvent();
        // 清空队列后添加所有的进入事件.
        eventQueue.Clear();

        // 添加 Events.
        int count = msg.GetShort();
        // Id of the seven-star wall in partition 1, or -1 when there is none; passed to
        // BornSevenStarEvents after the loop.
        int seven = -1;
        for (int i = 0; i < count; i++){
            EventSyncState e = new EventSyncState();
            e.id = msg.GetInt();
            e.serialNumber = msg.GetShort();
            e.model = msg.GetString();
            e.partition = msg.GetInt();
            e.eventType = msg.GetInt();
            e.px = msg.GetFloat();
            e.py = msg.GetFloat();
            e.pz = msg.GetFloat();
            e.dx = msg.GetFloat();
            e.dy = msg.GetFloat();
            e.dz = msg.GetFloat();
            e.sx = msg.GetFloat();
            e.sy = msg.GetFloat();
            e.sz = msg.GetFloat();
            e.nextPartition = msg.GetString();
            e.nextWarp = msg.GetString();
            try
            {
                // releCrossing is nextPartition as a number, or -1 when it is not a plain integer,
                // for example "3|4".
                e.releCrossing = int.Parse(e.nextPartition);
            }
            catch (System.Exception)
            {
                e.releCrossing = -1;
            }

            // Walls and portals of the start partition, or of every partition when iStartPartition
            // is -1, are born at once through the first-born path.
            if (e.eventType == ActorManager.EVENT_WALL || e.eventType == ActorManager.EVENT_PORTAL)
            {
                if (iStartPartition == -1 || e.partition == iStartPartition)
                {
                    //丢失零星碰撞全开
                    if (e.eventType == ActorManager.EVENT_WALL)
                    {
                        SetSceneEventBorn(e, true);
                    }
                    else
                    {
                        SetSceneEventBorn(e, true);
                    }
                }
            }
            else if (e.eventType == ActorManager.EVENT_SEVENSTAR_WALL && e.partition ==1)
            {
                // When several seven-star walls lie in partition 1, the last one read wins.
                seven = e.id;
            }
            else if (e.eventType == ActorManager.EVENT_FISH)
            {
                // The continue keeps fishing spots out of eventsToAdd; the braced block after this
                // chain is not an else, so every other event, including walls and portals just
                // born, is appended to eventsToAdd.
                Control.homelandManager.SceneEventToFishing(new Vector3(e.px, e.py, e.pz), new Vector3(e.dx, e.dy, e.dz), e.nextPartition, e.id);
                continue;
            }
            {
                //场景Crossing只生成出生的碰撞墙即可,其他的需要先加到等待队列,等待触发.
                eventsToAdd.Add(e);
            }
        }

        // Runs after the loop so the seven-star manager sees the complete pending list.
        Control.sevenStarManager.BornSevenStarEvents(serverSceneID, seven);
        // 负责的信息同步
        Control.actorManager.SetLocalPlayerBornSyncState(playerData);
    }

    #region base monsters
    /// <summary>
    /// Loads the base monster data from dat.
    /// 加载基础怪物数据
    /// </summary>
    /// <param name="finish">完成信息, For debug.</param>
    private void LoadBaseMonsterDataFromDat(ref string finish)
    {
        // Cleared first so a failed read leaves only the rows read before the failure.
        baseMonsters.Clear();
        
        // A missing file leaves baseMonsters empty and finish unchanged.
        FileIO fio = new FileIO("d", "ti_guaiwu.dat", true);
        if (fio.CheckFile())
        {
            try
            {
                // Row count is a short; the rows follow in a fixed field order, so every field has
                // to be read even when its value is not kept.
                int count = fio.GetShort();
                int countTmp = 0;

                for (int i = 0; i < count; i++)
                {
                    BaseMonster bm = new BaseMonster();
                    bm.iMonster = fio.GetInt();
                    bm.iType = fio.GetShort();
                    bm.strName = fio.GetString();
                    bm.strIcon = Control.skillManager.GetResource(fio.GetInt());

                    int iModel = fio.GetInt();
                    bm.strModel = Control.skillManager.GetResource(iModel);

                    bm.iLevel = fio.GetShort();
                    bm.iMidType = fio.GetByte();
                    // Bytes, floats, ints and strings read without assignment advance the file
                    // position past fields that are not used here.
                    fio.GetByte();
                    bm.isHaveSlowMotion = fio.GetByte() == 1;
                    bm.iCamp = fio.GetByte();
                    bm.iMaxHP = fio.GetInt();
                    bm.iMaxMP = fio.GetInt();
                    bm.iRecoveryHP = fio.GetInt();
                    bm.iRecoveryMP = fio.GetInt();
                    bm.iAttack = fio.GetInt();
                    bm.iDefense = fio.GetInt();
                    bm.fAttInterval = fio.GetFloat();
                    bm.fMoveSpeed = fio.GetFloat();
                    bm.iHit = fio.GetInt();
                    bm.iPoFang = fio.GetInt();
                    bm.iDodge = fio.GetInt();
                    bm.iCrit = fio.GetInt();
                    bm.iDefenseNeed = fio.GetInt();
                    bm.iDodgeNeed = fio.GetInt();
                    bm.iCritNeed = fio.GetInt();
                    bm.fAlert = fio.GetFloat();
                    fio.GetFloat();
                    fio.GetInt();
                    fio.GetInt();
                    fio.GetFloat();
                    fio.GetString();
                    fio.GetInt();
                    fio.GetString();
                    fio.GetByte();
                    bm.iEvent = fio.GetInt();
                    fio.GetString();
                    bm.fVisualScale = fio.GetFloat();
                    bm.iFirSkill = fio.GetInt();
                    bm.iSecSkill = fio.GetInt();
                    bm.iThiSkill = fio.GetInt();
                    bm.iFouSkill = fio.GetInt();
                    bm.iFifSkill = fio.GetInt();
                    bm.iSixSkill = fio.GetInt();
                    bm.iSevSkill = fio.GetInt();
                    bm.fScale = fio.GetFloat();
                    bm.iBlindVisual = fio.GetInt();
                    bm.iBornVisual = fio.GetInt();
                    bm.strBornAction = Control.skillManager.GetResource(fio.GetInt());
                    // Colour channels are stored as shorts from 0 to 255 and scaled to 0–1: 255,
                    // 128, 0 becomes 1, about 0.502, 0.
                    bm.skilColor = new Color((float)fio.GetShort() / 255f, (float)fio.GetShort() / 255f, (float)fio.GetShort() / 255f);
                    bm.fAlpha = fio.GetFloat();

                    // When a template id repeats, the first row wins and its model info is filled
                    // only once.
                    if (!baseMonsters.ContainsKey(bm.iMonster))
                    {
                        Control.skillManager.SetMonsterModelInfo(iModel, ref bm);
                        baseMonsters.Add(bm.iMonster, bm);
                        countTmp++;
                    }
                }
            }
            catch (Exception)
            {
                // An exception stops reading at that row, keeps the rows already added and reports
                // the failure through finish.
                finish = "读取ti_guaiwu时出错";
            }
        }
        // Runs after the try, so the file is closed whether or not reading failed.
        fio.Close();
    }

    /// <summary>
    /// Loads the scene monster data from dat.
    /// 加载地图怪物数据
    /// </summary>
    /// <param name="finish">Finish.</param>
    private void LoadSceneMonsterDataFromDat(ref string finish)
    {
        // Templates load first, and any message in finish, including one written before this call,
        // skips the scene table.
        LoadBaseMonsterDataFromDat(ref finish);
        if (finish != string.Empty)
        {
            return;
        }

        sceneMonsters.Clear();

        FileIO fio = new FileIO("d", "ti_guanqia_guaiwu.dat", true);
        if (fio.CheckFile())
        {
            try
            {
                int count = fio.GetShort();
                int countTmp = 0;
                for (int i = 0; i < count; i++)
                {
                    // Leading instance id of the row; rows for other instances are read fully but
                    // discarded.
                    int id = fio.GetInt();
                    SceneMonster sm = new SceneMonster();
                    sm.iMonster = fio.GetInt();
                    sm.iPartition = fio.GetInt();
                    sm.iTemplateId = fio.GetInt();
                    sm.iSerialNumber = fio.GetShort();
                    sm.strName = fio.GetString();
                    sm.bornPos = new Vector3(fio.GetFloat(), fio.GetFloat(), fio.GetFloat());
                    sm.dir = new Vector3(fio.GetFloat(), fio.GetFloat(), fio.GetFloat());
                    // An unused short and float are read so the following strings line up.
                    fio.GetShort();
                    fio.GetFloat();
                    sm.strEvent = fio.GetString();
                    sm.strAiScript = fio.GetString();
                    sm.strPatrol = fio.GetString();
                    sm.isPartitionBoss = fio.GetByte() == 1;
                    // Only rows of the current sceneDataId are kept, keyed by iMonster, and the
                    // first row for a key wins.
                    if (id == sceneDataId)
                    {
                        if (!sceneMonsters.ContainsKey(sm.iMonster))
                        {
                            sceneMonsters.Add(sm.iMonster, sm);
                            countTmp++;
                        }
                    }
                }
            }
            catch (Exception)
            {
                finish = "加载ti_scene_guaiwu出错";
            }
        }
        fio.Close();
    }
    #endregion

    /// <summary>
    /// 跳转场景
    /// </summary>
    /// <param name="name">Name.</param>
    public void JumpScene(string name)
    {
        // Loads a scene resource without server data, pausing the event queue exactly as
        // SetSceneData does.
        Control.sceneManager.isLoadingSceneCompleted = false;
        //添加下载资源...
        control.SetLoadingData(Control.LOADTYPE_SCENE, name);
    }

    /// <summary>
    /// 七星出生
    /// </summary>
    /// <param name="eventId"></param>
    public void BornSevenStarEvent(int eventId)
    {
        // A seven-star event already born is closed through its behaviour; otherwise its pending
        // entry is born through the non-first path.
        if (eventsHadAdd.ContainsKey(eventId))
        {
            ChangeSceneEventState(eventId, ActorManager.EVENT_STATE_CLOSE);
        }
        else
        {
            foreach (EventSyncState e in eventsToAdd)
            {
                if (e.id == eventId)
                {
                    // Only the first pending entry with this id is born, and the break right after
                    // Remove ends the enumeration of the changed list.
                    SetSceneEventBorn(e, false);
                    eventsToAdd.Remove(e);
                    break;
                }
            }
        }
    }

    /// <summary>
    /// 零星震撼打开该场景中具有该零星碰撞墙
    /// </summary>
    /// <param name="partition"></param>
    public void OpenPartition(int partition)
    {
        // Births every pending event of a partition; matches are collected first because removing
        // from a List while foreach enumerates it throws.
        List<EventSyncState> removed = new List<EventSyncState>();
        foreach (EventSyncState e in eventsToAdd)
        {
            if (e.partition == partition)
            {
                SetSceneEventBorn(e, false);
                removed.Add(e);
            }
        }
        foreach (EventSyncState e in removed)
        {
            eventsToAdd.Remove(e);
        }
        removed = null;
    }

    /// <summary>
    /// Fills a SevenStar's wall id, entry position and warp id from events whose releCrossing
    /// equals its crossing id; a null star is ignored.
    /// </summary>
    public void LinkWallAndPortal(ref SevenStar star)
    {
        if (star == null)
        {
            return;
        }
        foreach (EventSyncState e in eventsToAdd)
        {
            if (e.releCrossing == star.iCrossingId)
            {
                if (e.eventType == ActorManager.EVENT_SEVENSTAR_WALL)
                {
                    star.iWallEvent = e.id;
                    star.enterPos = new Vector3(e.px, e.py, e.pz);
                }
                else if (e.eventType == ActorManager.EVENT_SEVENSTAR_PORTAL)
                {
                    star.iWarpEvent = e.id;
                }
            }
        }
        // Born events are scanned after pending ones, so a match here overrides one found in the
        // pending list.
        foreach (EventSyncState e in eventsHadAdd.Values)
        {
            if (e.releCrossing == star.iCrossingId)
            {
                if (e.eventType == ActorManager.EVENT_SEVENSTAR_WALL)
                {
                    star.iWallEvent = e.id;
                    star.enterPos = new Vector3(e.px, e.py, e.pz);
                }
                else if (e.eventType == ActorManager.EVENT_SEVENSTAR_PORTAL)
                {
                    star.iWarpEvent = e.id;
                }
            }
        }
    }

    /// <summary>
    /// 打开场景内所有的碰撞墙.
    /// </summary>
    public void OpenAllWall()
    {
        // Opens every born wall; walls with no behaviour in sceneEvents are skipped by
        // ChangeSceneEventState.
        foreach (int key in eventsHadAdd.Keys)
        {
            if (eventsHadAdd[key] == null)
            {
                continue;
            }
            if (eventsHadAdd[key].eventType == ActorManager.EVENT_WALL)
            {
                ChangeSceneEventState(key, ActorManager.EVENT_STATE_OPEN);
            }
        }
    }
    /// <summary>
    /// 关闭场景内所有的碰撞墙.
    /// </summary>
    public void CloseAllWall()
    {
        // Mirror of OpenAllWall that closes the same born walls.
        foreach (int key in eventsHadAdd.Keys)
        {
            if (eventsHadAdd[key] == null)
            {
                continue;
            }
            if (eventsHadAdd[key].eventType == ActorManager.EVENT_WALL)
            {
                ChangeSceneEventState(key, ActorManager.EVENT_STATE_CLOSE);
            }
        }
    }

    /// <summary>
    /// 出生场景中的碰撞墙之类的
    /// </summary>
    /// <param name="events"></param>
    public void SetSceneEventBorn(EventSyncState events, bool isFirst)
    {
        // Converts an event into a BornSync actor record and records it as born.
        BornSync evt = new BornSync();
        evt.id = events.id;
        evt.serialNumber = events.serialNumber;
        evt.bigType = ActorManager.ACTOR_EVENT;
        evt.smallType = events.eventType;
        evt.prefabName = events.model;
        evt.position = new Vector3(events.px, events.py, events.pz);
        evt.dir = new Vector3(events.dx, events.dy, events.dz);
        evt.scale = new Vector3(events.sx, events.sy, events.sz);
        // The y scale doubles as the actor size.
        evt.size = events.sy;
        evt.partition = events.partition;
        evt.nextPartition = events.nextPartition;
        evt.nextWarp = events.nextWarp;
        // eventID carries the crossing number parsed from nextPartition, or -1.
        evt.eventID = events.releCrossing;
        // An id is registered only once, so a second birth keeps the first stored entry but still
        // reaches the actor manager.
        if (!eventsHadAdd.ContainsKey(events.id))
        {
            eventsHadAdd.Add(events.id, events);
        }

        // isFirst selects the scene-load path of the actor manager; later births use the regular
        // path.
        if (isFirst)
        {
            Control.actorManager.SetFirstBornSyncState(evt);
        }
        else
        {
            Control.actorManager.SetActorBornSyncState(evt);
        }
    }

    /// <summary>
    /// 释放覆盖场
    /// </summary>
    public void ClearField()
    {
        // Destroys every safe zone and releases the shared texture and mesh.
        foreach (var item in safe_zone_list)
        {
            DestroyImmediate(item.gameObject);
        }
        safe_zone_list.Clear();

        if (safe_zone_texture)
        {
            Resources.UnloadAsset(safe_zone_texture);
        }

        // After DestroyImmediate the static mesh compares equal to null under Unity's object
        // comparison, so HandleInitSafeZone generates a new one on next use.
        if (safe_zone_mesh)
        {
            DestroyImmediate(safe_zone_mesh);
        }

        //清除伤害排行数据
        FieldBossRank.Clear();
	}

    /// <summary>
    /// Frees the scene.
    /// 释放场景数据
    /// </summary>
    public void FreeScene()
    {
        // Tears down the old scene before new data is read: selection, safe zones, monsters,
        // actors, NPCs, audio, skills, buffers, GUIs and per-scene counters.
        touchObject = new TouchObject();
        
        ClearField();
        Control.collectionManager.FreeResources();

        baseMonsters.Clear();
        sceneMonsters.Clear();

        MechanismManager.Clear();

        Control.cameraAnimationManager.StopAll();

        // 场景中的怪物、宠物、NPC、其他玩家等
        Control.actorManager.DeleteAllActor();
        VisibilityManager.Reset();
        Control.npcManager.DelAllNPC();

        // 音乐
        Control.audioManager.ClearAllAudio();
        // 技能
        Control.skillManager.FreeSkillDatas();
        Control.bufferManager.RemoveAllBuffers();
        //保持玩家属性
        Control.playerManager.RecoverPlayerData(true);

        PvpPromptGUI.iStatus = EPvpState.None;
        SceneManager.iReliveTime = 0;

        // isInScene already describes the incoming scene here, so groups are cleared only when a
        // normal scene is being entered.
        if (PlayerManager.isInScene)
            Control.groupManager.Clear();

        //清空继续观战记录
        Control.fightGUI.ClearSpectatorData();
        Control.fightGUI.SetAttackActive(true);
        Control.fightGUI.SetCanIntoSpectatorMode(false, false);
        Control.fightGUI.ResetSkillCold();
        Control.inputManager.SetJoystickObject(false);
        Control.fightGUI.IsDeathWarning = false;
        Control.fightGUI.ModifyBattleNumber(-1);

        TowerReliveGUI.iDieCount = 0;

        PetManager.isSummoned = false;

        Control.fightGUI.fFubenCountDownTime = -1;

        Control.downloader.Clear();
        Control.guiManager.CloseAllGUI();

        Control.athleticsManager.Clear();
        AthleticsResultsGUI.Clear();
        PlayerManager.invitation.Clear();

        // Reset to 0 so LoadMonsters counts from zero in the new scene.
        ActorManager.iMonsterCount = 0;

        Control.actorManager.ClearAroundPos();
        Control.behaviorTreeManager.FreeBT();

        Control.resultSyncManager.Clear();

        //让场景一切归于平静
        Resources.UnloadUnusedAssets();

        Control.homelandManager.QuitHomelane();
        PlayerManager.wingManager.FreeCurrSummonWing();
        
        // Collection is forced after assets are unloaded, at the end of the teardown.
        System.GC.Collect();
    }

    /// <summary>
    /// Reqs the scene data.
    /// 请求场景数据
    /// </summary>
    /// <param name="scene_id">Scene_id.</param>
    public void ReqSceneData(long scene_id)
    {
        // Sends a scene-data request for the given scene id.
        Message req = new Message(MessageID.REQSCENEDATAREQ);
        // The long id is cast to int, which in the default unchecked context keeps only its low 32
        // bits.
        req.PutInt((int)scene_id);
        req.Send();
        req = null;

        //请求场景后开始播放战斗流程
        MessageHandler.EnableSendingStatus(MessageID.REQSCENEDATAREP);
    }

    /// <summary>
    /// 触发技能触发事件
    /// </summary>
    /// <param name="evetId"></param>
    public void HandleTriggerEvent(bool isReq, int evetId, Message reMsg)
    {
        // Sends the scene id and event id as a trigger request; with isReq false the call has no
        // effect.
        if (isReq)
        {
            Message req = new Message(MessageID.TRIGGER_EVENT_REQ);
            req.PutLong(sceneID);
            req.PutInt(evetId);
            req.Send();
            req = null;
        }
    }

    /// <summary>
    /// Handle场景中的地图同步
    /// </summary>
    /// <param name="reMsg"></param>
    public void HandleSceneEventStateSync(Message reMsg)
    {
        // Applies a server state change to one event, then spreads an opened wall to its linked
        // partitions and walls.
        int id = reMsg.GetInt();
        byte state = reMsg.GetByte();
        ChangeSceneEventState(id, state);

        //如果为零星碰撞打开或关闭同样序号的所有碰撞
        if (eventsHadAdd.ContainsKey(id) && eventsHadAdd[id] != null
            && state == ActorManager.EVENT_STATE_OPEN && eventsHadAdd[id].eventType == ActorManager.EVENT_WALL)
        {
            #region 开启同区同碰撞墙所需要的所有碰撞墙
            // nextPartition lists wall serial numbers separated by '|'; a piece that is not an
            // integer makes int.Parse throw and ends the call.
            string[] allNextPartition = eventsHadAdd[id].nextPartition.Split('|');
            if (allNextPartition != null && allNextPartition.Length > 0)
            {
                for (int i = 0; i < allNextPartition.Length; i++)
                {
                    int iNext = int.Parse(allNextPartition[i]);
                    // Serial n opens pending partition n + 1: "2|5" births the pending events of
                    // partitions 3 and 6.
                    int iNextP = iNext + 1;
                    OpenPartition(iNextP);
                    // A serial equal to the wall's own serial still opens its partition but does
                    // not reopen walls.
                    if (iNext == eventsHadAdd[id].serialNumber)
                    {
                        continue;
                    }
                    // Opens every other born wall with that serial number; sceneEvents and
                    // eventsToAdd change in this loop but eventsHadAdd does not.
                    foreach (int key in eventsHadAdd.Keys)
                    {
                        if (eventsHadAdd[key] == null)
                        {
                            continue;
                        }
                        if (eventsHadAdd[key].serialNumber == iNext
                            && eventsHadAdd[key].eventType == ActorManager.EVENT_WALL)
                        {
                            ChangeSceneEventState(key, ActorManager.EVENT_STATE_OPEN);
                        }
                    }
                }
            }
            #endregion
        }
    }

    /// <summary>
    /// 变化地图中事件的状态，改变事件行为树的执行状态
    /// </summary>
    /// <param name="state"></param>
    public void ChangeSceneEventState(int eventId, byte state)
    {
        // Ids without a registered, non-null behaviour are ignored.
        if (sceneEvents.ContainsKey(eventId) && sceneEvents[eventId] != null)
        {
            sceneEvents[eventId].ChangeState(state);
        }
    }

    /// <summary>
    /// 副本请求加载数据
    /// </summary>
    public void HandleLoginFuben(bool isReq, int fubenId, Message reMsg = null)
    {
        // The request sends the instance id and fades in; the reply goes to SetSceneData as an
        // instance load.
        if (isReq)
        {
            Message req = new Message(MessageID.FUBEN_REQ);
            req.PutInt(fubenId);
            req.Send();
            FadeInOut(true);
            req = null;

            MessageHandler.EnableSendingStatus(MessageID.FUBEN_REP);
        }
        else
        {
            //副本标识符在SceneData中
            SetSceneData(reMsg, true);
        }
    }

    /// <summary>
    /// 野外请求加载数据
    /// </summary>
    public void HandleLoginField(bool isReq, int fubenId, byte camp, Message reMsg)
    {
        // The request sends the field id and camp and fades in; the reply only reports errors.
        if (isReq)
        {
            Message req = new Message(MessageID.FIELD_REQ);
            req.PutInt(fubenId);
            req.PutByte(camp);
            req.Send();
            FadeInOut(true);
            req = null;
        }
        else
        {
            // Codes -1 to -4 show a tip; any other code shows nothing here.
            int ret = reMsg.GetShort();
            string tip = string.Empty;
            switch (ret)
            {
                case -1:
                    tip = "进入野外,操作失败!";
                    break;
                case -2:
                    tip = "进入野外,服务器错误!";
                    break;
                case -3:
                    tip = "该野外目前处于关闭状态,请留意系统开启公告!";
                    break;
                case -4:
                    tip = "该野外人数已达上限,请稍后再试!";
                    break;
            }
            if (tip != string.Empty)
            {
                Control.guiManager.OpenGUI(new TipsInfoGUI(TipsInfoGUI.SMALL, TipsInfoGUI.FORM, tip));
            }
        }
    }

    /// <summary>
    /// 加载Npc到场景
    /// </summary>
    /// <param name="msg"></param>
    /// <param name="first"></param>
    public void LoadNpcs(Message msg, bool first = true)
    {
        // Reads a short count of NPC records and hands each to the actor manager, in the same
        // field order as the server writes them.
        int count = msg.GetShort();
        for (int i = 0; i < count; i++)
        {
            NPCSyncState npc = new NPCSyncState();
            npc.bigType = ActorManager.ACTOR_NPC;
            npc.id = msg.GetLong();
            npc.serialNumber = msg.GetByte();
            npc.name = msg.GetString();
            npc.prefabName = msg.GetString();
            npc.strIcon = msg.GetString();
            npc.eventID = msg.GetInt();
            string s = msg.GetString();

            // Task status arrives as "task,submitter" pairs joined by '|', so "101,2|102,3" yields
            // two entries.
            string[] _s = s.Split('|');
            npc.taskStatus = new NPCTaskStatus[_s.Length];
            for (int j = 0; j < _s.Length; j++)
            {
                string[] _ss = _s[j].Split(',');
                // Any piece with fewer than two fields nulls the whole array and stops parsing:
                // "101,2|x" gives null even though the first pair was valid.
                if (_ss.Length < 2)
                {
                    npc.taskStatus = null;
                    break;
                }
                npc.taskStatus[j] = new NPCTaskStatus();
                npc.taskStatus[j].taskID = int.Parse(_ss[0]);
                npc.taskStatus[j].taskSubmiter = int.Parse(_ss[1]);
                _ss = null;
            }
            npc.position.x = msg.GetFloat();
            npc.position.y = msg.GetFloat();
            npc.position.z = msg.GetFloat();
            npc.dir.x = msg.GetFloat();
            npc.dir.y = msg.GetFloat();
            npc.dir.z = msg.GetFloat();
            npc.size = msg.GetFloat();
            npc.talk = msg.GetString();
            npc.function = msg.GetString();
            npc.chuansong = msg.GetString();

            // first chooses the scene-load path of the actor manager; later NPC syncs use the
            // regular path.
            if (first)
            {
                Control.actorManager.SetFirstBornSyncState(npc);
            }
            else
            {
                Control.actorManager.SetActorBornSyncState(npc);
            }
            s = null;
            _s = null;
        }
    }

    #region monsters
    /// <summary>
    /// 加载怪物数据到场景中
    /// </summary>
    /// <param name="msg"></param>
    public void LoadMonsters(Message msg, bool isFirstBorn)
    {
        // Reads monsters in the server's field order, fills them from the loaded tables and queues
        // their visuals.
        int count = msg.GetShort();
        // The counter adds to whatever is already there; FreeScene resets it to 0.
        ActorManager.iMonsterCount += count;
        for (int i = 0; i < count; i++)
        {
            BornSync monster = new BornSync();
            monster.bigType = ActorManager.ACTOR_MONSTER;
            monster.id = msg.GetLong();
            monster.isBrush = false;
            monster.inSceneId = msg.GetInt();
            monster.templateId = msg.GetInt();
            monster.bornCamp = monster.camp = msg.GetByte();
            monster.level = msg.GetShort();
            monster.healthPoint = msg.GetInt();
            monster.magicPoint = msg.GetInt();
            monster.maxHealthPoint = msg.GetInt();
            monster.maxMagicPoint = msg.GetInt();
            monster.recoveryHP = msg.GetInt();
            monster.recoveryMP = msg.GetInt();
            monster.attack = msg.GetInt();
            monster.defense = msg.GetInt();
            monster.attInterval = msg.GetFloat();
            monster.velocity = msg.GetFloat();
            monster.poFang = msg.GetInt();
            monster.hit = msg.GetInt();
            monster.dodge = msg.GetInt();
            monster.crit = msg.GetInt();
            monster.defenseNeed = msg.GetInt();
            monster.dodgeNeed = msg.GetInt();
            monster.critNeed = msg.GetInt();
            monster.position = new Vector3(msg.GetFloat(), msg.GetFloat(), msg.GetFloat());

            // Table data must be merged before the monster is handed over, because the model and
            // visual ids used below come from it.
            InitMonsterData(ref monster);

            if (isFirstBorn)
            {
                Control.actorManager.SetFirstBornSyncState(monster);
            }
            else
            {
                Control.actorManager.SetActorBornSyncState(monster);
            }
            // Visuals load after the monster is handed over, using ids filled in by
            // InitMonsterData.
            Control.skillManager.LoadVisual(monster.iBornVisual);
            Control.skillManager.LoadVisual(monster.blindVisual);
            Control.skillManager.LoadVisual(monster.iDeathVisual);
            Control.skillManager.LoadModelVisuals(monster.modelName);
        }
        // Only monsters added after the scene load raise isMonsterBorn.
        if (!isFirstBorn)
        {
            Control.actorManager.isMonsterBorn = true;
        }
    }

    /// <summary>
    /// Fills a spawned monster from sceneMonsters by inSceneId and from baseMonsters by templateId;
    /// missing entries leave the server values as they are.
    /// </summary>
    public void InitMonsterData(ref BornSync monster,bool isBrush = false)
    {
        if (monster == null)
        {
            return;
        }

        // The placement table supplies name, direction, boss flag and serial number.
        if (sceneMonsters.ContainsKey(monster.inSceneId))
        {
            SceneMonster sm = sceneMonsters[monster.inSceneId];
            if (sm != null)
            {
                monster.name = sm.strName;
                monster.dir = sm.dir;
                monster.isboss = sm.isPartitionBoss;
                monster.serialNumber = sm.iSerialNumber;
            }
        }

        // The template supplies model, appearance, death and buffer data.
        if (baseMonsters.ContainsKey(monster.templateId))
        {
            BaseMonster bm = baseMonsters[monster.templateId];
            if (bm != null)
            {
                monster.strIcon = bm.strIcon;
                monster.modelName = bm.strModel;
                monster.materialType = bm.iMatrType;
                monster.smallType = bm.iMidType;
                monster.alert = bm.fAlert;
                monster.eventID = bm.iEvent;
                monster.figureRadius = bm.fRadius;
                monster.size = bm.fScale;
                monster.skinColor = bm.skilColor;
                monster.blindVisual = bm.iBlindVisual;
                monster.isHaveSlowMotion = bm.isHaveSlowMotion;
                monster.iDeathType = bm.iDieType;
                monster.iDeathVisual = bm.iDieVisual;
                monster.deathDis = bm.fDieDist;
                monster.visualScale = bm.fVisualScale;
                monster.skinAlpha = bm.fAlpha;
                monster.bufferLevel = bm.iMidType;  //buffer级别，现在用的小类型
                // Born visual and born action are copied only for monsters spawned after the scene
                // load.
                if (isBrush)
                {
                    monster.iBornVisual = bm.iBornVisual;
                    //刷新怪
                    monster.bornAction = bm.strBornAction;
                }
                // The template name is used only when the placement table gave none.
                if (monster.name == null)
                {
                    monster.name = bm.strName;
                }

                #region 一定要LoadSkillVisual
                // All seven skill visuals of the template are loaded so the monster can use its
                // skills.
                Control.skillManager.LoadSkillVisual(bm.iFirSkill);
                Control.skillManager.LoadSkillVisual(bm.iSecSkill);
                Control.skillManager.LoadSkillVisual(bm.iThiSkill);
                Control.skillManager.LoadSkillVisual(bm.iFouSkill);
                Control.skillManager.LoadSkillVisual(bm.iFifSkill);
                Control.skillManager.LoadSkillVisual(bm.iSixSkill);
                Control.skillManager.LoadSkillVisual(bm.iSevSkill);
                #endregion
            }
        }
    }
    
    #endregion

    /// <summary>
    /// 加载其他玩家数据到场景中
    /// </summary>
    /// <param name="msg"></param>
    public void LoadOtherPlayers(Message msg, bool isFirstBorn)
    {
        // Reads the other-player block; its layout depends on PlayerManager.isInScene, which
        // SetSceneData has already set for the incoming scene.
        int count = msg.GetShort();
        // Normal scenes send a shorter record without camp, team or combat stats.
        if (PlayerManager.isInScene)
        {
            for (int i = 0; i < count; i++)
            {
                BornSync mil = new BornSync();
                mil.bigType = ActorManager.ACTOR_OTHER_PLAYER;
                mil.id = msg.GetLong();
                mil.name = msg.GetString();
                mil.vipLevel = msg.GetByte();
                mil.modelName = msg.GetString();
                mil.strIcon = msg.GetString();
                mil.profession = msg.GetByte();
                //职业特有属性
                mil.isInvisible = msg.GetByte() == 1;
                mil.level = msg.GetShort();
                mil.velocity = msg.GetFloat();
                mil.healthPoint = msg.GetInt();
                mil.maxHealthPoint = msg.GetInt();
                mil.magicPoint = msg.GetInt();
                mil.maxMagicPoint = msg.GetInt();
                mil.size = msg.GetFloat();
                mil.goldenGeneral = msg.GetByte();
                mil.enhancedLevel = msg.GetShort();
                mil.spirit = msg.GetByte();
                // Only x and z are sent, and y is set to 0.
                mil.position = new Vector3(msg.GetFloat(), 0f, msg.GetFloat());

                mil.strGuild = msg.GetString();
                mil.guildDuty = msg.GetByte();
                mil.strGuildTex = msg.GetString();
                #region 称号
                int count_2 = msg.GetShort();
                mil.titles = new Title[count_2];
                for (int j = 0; j < count_2; j++)
                {
                    mil.titles[j] = new Title();
                    mil.titles[j].titleType = (TitleType)msg.GetByte();
                    mil.titles[j].strIcon = msg.GetString();
                }
                #endregion
                #region 额外外观
                int count_3 = msg.GetShort();
                mil.fashion = new Fashion[count_3];
                for (int j = 0; j < count_3; j++)
                {
                    mil.fashion[j] = new Fashion();
                    mil.fashion[j].type = (ExtraVisual)msg.GetShort();
                    mil.fashion[j].strModel = msg.GetString();
                }
                #endregion
                //打手的武器信息
                int weaponTempId = msg.GetInt();
                short weaponLevel = msg.GetShort();
                // The local player's own record only updates its appearance and weapon; it is not
                // born as another actor.
                if (mil.id == PlayerManager.player.id)
                {
                    Control.playerManager.ModifyAppearanceInfo(mil);
                    WeaponForgeManager.SetWeaponToActor(mil.id, weaponTempId, weaponLevel);
                }
                else
                {
                    if (isFirstBorn)
                    {
                        Control.actorManager.SetFirstBornSyncState(mil);
                    }
                    else
                    {
                        Control.actorManager.SetActorBornSyncState(mil);
                    }
                    WeaponForgeManager.SetWeaponToActor(mil.id, weaponTempId, weaponLevel);
                }
            }
        }
        else
        {
            // Instance records add material, camp, team, combat stats and an illusion flag to the
            // fields of the normal-scene record.
            for (int i = 0; i < count; i++)
            {
                BornSync mil = new BornSync();
                mil.bigType = ActorManager.ACTOR_OTHER_PLAYER;
                mil.id = msg.GetLong();
                mil.name = msg.GetString();
                mil.vipLevel = msg.GetByte();
                mil.modelName = msg.GetString();
                mil.materialType = msg.GetByte();
                mil.strIcon = msg.GetString();
                mil.profession = msg.GetByte();
                mil.camp = msg.GetByte();
                mil.bornCamp = mil.camp;
                //职业特有属性
                mil.isInvisible = msg.GetByte() == 1;
                mil.teamId = msg.GetInt();
                mil.level = msg.GetShort();
                mil.healthPoint = msg.GetInt();
                mil.magicPoint = msg.GetInt();
                mil.maxHealthPoint = msg.GetInt();
                mil.maxMagicPoint = msg.GetInt();
                mil.recoveryHP = msg.GetInt();
                mil.recoveryMP = msg.GetInt();
                mil.attack = msg.GetInt();
                mil.defense = msg.GetInt();
                mil.attInterval = msg.GetFloat();
                mil.velocity = msg.GetFloat();
                mil.poFang = msg.GetInt();
                mil.hit = msg.GetInt();
                mil.dodge = msg.GetInt();
                mil.crit = msg.GetInt();
                mil.defenseNeed = msg.GetInt();
                mil.dodgeNeed = msg.GetInt();
                mil.critNeed = msg.GetInt();
                mil.size = msg.GetFloat();
                mil.isHallucination = msg.GetByte() == 1;
                mil.goldenGeneral = msg.GetByte();
                mil.enhancedLevel = msg.GetShort();
                mil.spirit = msg.GetByte();
                mil.position = new Vector3(msg.GetFloat(), 0, msg.GetFloat());

                mil.strGuild = msg.GetString();
                mil.guildDuty = msg.GetByte();
                mil.strGuildTex = msg.GetString();
                #region 称号
                int count_2 = msg.GetShort();
                mil.titles = new Title[count_2];
                for (int j = 0; j < count_2; j++)
                {
                    mil.titles[j] = new Title();
                    mil.titles[j].titleType = (TitleType)msg.GetByte();
                    mil.titles[j].strIcon = msg.GetString();
                }
                #endregion
                #region 额外外观
                int count_3 = msg.GetShort();
                mil.fashion = new Fashion[count_3];
                for (int j = 0; j < count_3; j++)
                {
                    mil.fashion[j] = new Fashion();
                    mil.fashion[j].type = (ExtraVisual)msg.GetShort();
                    mil.fashion[j].strModel = msg.GetString();
                }
                #endregion
                //打手的武器信息
                int weaponTempId = msg.GetInt();
                short weaponLevel = msg.GetShort();
                // On the first load the local player's own record sets the x and z of bornPos and
                // the instance attributes; on later syncs that record takes the actor path below.
                if (mil.id == PlayerManager.player.id && isFirstBorn)
                {
                    bornPos.x = mil.position.x;
                    bornPos.z = mil.position.z;
                    Control.playerManager.ModifyAppearanceInfo(mil);
                    Control.playerManager.InitFubenAttribute(mil);
                }
                else
                {
                    if (isFirstBorn)
                    {
                        Control.actorManager.SetFirstBornSyncState(mil);
                    }
                    else
                    {
                        Control.actorManager.SetActorBornSyncState(mil);
                    }
                }
                // Model visuals and weapons are applied to every record, including the local
                // player's own one.
                Control.skillManager.LoadModelVisuals(mil.modelName);
                WeaponForgeManager.SetWeaponToActor(mil.id, weaponTempId, weaponLevel);
            }
        }
    }

    /// <summary>
    /// Type 0 rebuilds the role list and type 1 loads the role-selection scene; other values do
    /// nothing.
    /// </summary>
    public void HandleCreateRole(int type)
    {
        if (type == 0)
        {
            Control.playerManager.InitRoleList(true, null);
        }
        if (type == 1)
        {
            Control.isLoadSelectRoleScene = true;
            control.SetLoadingData(Control.LOADTYPE_SCENE, selectRoleSceneName);
        }
    }

    /// <summary>
    /// Returns null when the table is missing or has no entry for the id.
    /// </summary>
    public MigrateData GetMigrate(int id)
    {
        if (migrateData != null && migrateData.ContainsKey(id))
        {
            return migrateData[id];
        }
        return null;
    }

	public void GetMigrateData()
	{
		// Loads the teleport table; a missing file leaves migrateData as it was.
		FileIO fio = new FileIO ("d", "ti_npc_chuansong.dat", true);
		if (fio.CheckFile()) {
			try {
				int count = fio.GetShort ();
               
				// The table is cleared only after the count has been read, so a failure on the
				// count keeps the old entries.
				migrateData.Clear();
				for (int i = 0; i < count; i++) {
                    MigrateData md = new MigrateData();
                    md.no = fio.GetInt();
                    md.name = fio.GetString();
                    md.levelLimit = fio.GetInt();
                    md.sceneLimit = fio.GetInt();  // classify scene (capital, battle)
                    md.price = fio.GetInt();
                    md.sceneID = fio.GetInt(); 
                    md.x = fio.GetFloat();
                    md.y = fio.GetFloat();
                    md.z = fio.GetFloat();
                    // A repeated number makes Dictionary.Add throw; the empty catch absorbs it, so
                    // reading stops there with the earlier rows kept.
                    migrateData.Add(md.no,md);
				}
			} catch (Exception) {
			}
		}
		fio.Close ();
	}

    /// <summary>
    /// The request sends the destination scene and entry number; the reply spends gold and moves
    /// the player, either directly or through a follow-up teleport request.
    /// </summary>
    public void HandlerMigrate(bool isreq, MigrateData data, Message msg)
    {
        byte value;
        float x;
        float y;
        float z;
        if (isreq)
        {
            Message req = new Message(MessageID.CHUANSONGREQ);
            req.PutInt(data.sceneID);
            req.PutInt(data.no);
            req.Send();
            req = null;
            MessageHandler.EnableSendingStatus(MessageID.CHUANSONGREP);
        }
        else
        {
            // Any status other than CommonData.SUCCEED only shows a failure tip.
            short result = msg.GetShort();
            if(result == CommonData.SUCCEED)
            {
                int npcNo = msg.GetInt();
                int money = msg.GetInt();
                value = msg.GetByte();
                x = msg.GetFloat();
                y = msg.GetFloat();
                z = msg.GetFloat();

                // Gold is reduced locally by the amount the server reports.
                PlayerManager.player.iGold -= money;

                FadeInOut(true);
                // A value of 0 moves the player inside the current scene and closes the window;
                // other values send a teleport request with the NPC number and coordinates.
                if (value == 0)
                {
                    PlayerManager.playerPos.position = new Vector3(x, y, z);
                    Control.guiManager.CloseGUI();
                }
                else
                {
                    Message req = new Message(MessageID.FUBEN_TELEPORT_REQ);
                    req.PutInt(npcNo);
                    req.PutFloat(x);
                    req.PutFloat(y);
                    req.PutFloat(z);
                    req.Send();
                    req = null;
                }
            }
            else
            {
                Control.guiManager.OpenGUI(new TipsInfoGUI(TipsInfoGUI.SMALL, TipsInfoGUI.FORM, "传送失败！"));
            }
        }
    }
    /// <summary>
    /// place:在场景中修改安全区，这个是现在在场景里设置安全区的方式
    /// </summary>
    /// <param name="msg"></param>
    public void HandleInitSafeZone(Message msg)
    {
        // Ignores messages meant for another scene: both the server scene id and the scene id must
        // match.
        int tempSceneId = msg.GetInt();
        long tempSceneDataId = msg.GetLong();
        if (tempSceneId != serverSceneID || tempSceneDataId != sceneID)
        {
            return;
        }

        short count = msg.GetShort();
        for (int i = 0; i < count; ++i)
        {
            byte camp = msg.GetByte();
            float posX = msg.GetFloat();
            float posY = msg.GetFloat();
            float posZ = msg.GetFloat();
            float radius = msg.GetFloat();

            // The shared mesh and texture are created once and reused for every zone until
            // ClearField releases them.
            if (!safe_zone_mesh)
            {
                Graphics.Generate3dCircularMesh(out safe_zone_mesh);
            }

            if (!safe_zone_texture)
            {
                safe_zone_texture = Resources.Load("UI3/sys1_safe_zone", typeof(Texture2D)) as Texture2D;
                safe_zone_texture.filterMode = FilterMode.Bilinear;
                safe_zone_texture.wrapMode = TextureWrapMode.Repeat;
            }

            GameObject go = new GameObject("Safe Zone Camp->" + camp);
            SafeZoneState safe = go.AddComponent<SafeZoneState>();
            safe.GenerateCircularZone(new Vector3(posX, posY, posZ), radius);
            safe.camp = camp;
            safe.material = new Material(Shader.Find("TalraLia/SafeZone"));
            safe.material.SetTexture("_MainTex", safe_zone_texture);
            // Tiling grows with the radius so the texture keeps its density: radius 4 gives a
            // scale of 20 by 5.
            safe.material.mainTextureScale = new Vector2(radius * 5, 5);
            // The tint is given as 0–255 values divided by 255, at full alpha.
            safe.material.SetColor("_TintColor", new Color(27.0f / 255.0f, 63.0f / 255.0f, 232.0f / 255.0f, 1.0f));

            MeshRenderer mr = go.AddComponent<MeshRenderer>();
            MeshFilter mf = go.AddComponent<MeshFilter>();
            mf.mesh = safe_zone_mesh;
            mr.material = safe.material;

            // Every zone is kept in the list so ClearField can destroy it, and its position is
            // reported to the minimap.
            safe_zone_list.Add(safe);
            Control.sceneManager.miniMap.AddSafeZone(safe.transform.position);
        }
    }

    /// <summary>
    /// index is a migrateData key (the WILD_ constants) and module selects the entry point; key 3
    /// is rejected up front with a tip.
    /// </summary>
    public void JumpOpinion(int index, int module)
    {
        if( index == 3 )
        {
            Control.guiManager.OpenGUI( new TipsInfoGUI( TipsInfoGUI.SMALL, TipsInfoGUI.INFO, "许昌城未开放，敬请期待！", Color.red ) );
            return;
        }
        if(migrateData != null)
        {
            MigrateData md = GetMigrate(index);
            if(md != null)
            {
                // Teleport needs a different scene than the current one and at least the table's
                // level, otherwise a tip explains why.
                if (md.sceneID != serverSceneID)
                {
                    if (PlayerManager.player.iLevel >= md.levelLimit)
                    {
                        // Module 1 teleports only with the CitySend permission and otherwise
                        // tracks a fete NPC; other module values besides 2 and 3 do nothing once
                        // the checks pass.
                        if (module == 1)
                        {
                            if (Control.vipManager.CheckPermisssion(EnumPermission.CitySend))
                            {
                                Control.guiManager.CloseGUI();
                                HandlerMigrate(true, md, null);
                            }
                            else
                            {
                                Control.guiManager.CloseGUI();
                                FeteManager.TrackFeteNPC(1);
                            }
                        }
                        else if (module == 2 || module == 3)
                        {
                            // Modules 2 and 3 teleport without a permission check.
                            Control.guiManager.CloseGUI();
                            HandlerMigrate(true, md, null);
                        }
                    }
                    else
                    {
                        Control.guiManager.OpenGUI(new TipsInfoGUI(TipsInfoGUI.SMALL, TipsInfoGUI.INFO, "角色等级不足" + md.levelLimit  + "级！", Color.red));
                    }
                }
                else
                {
                    Control.guiManager.OpenGUI(new TipsInfoGUI(TipsInfoGUI.SMALL, TipsInfoGUI.INFO, "你已在当前主城！", Color.red));
                }
            }
            else
            {
                Control.guiManager.OpenGUI(new TipsInfoGUI(TipsInfoGUI.SMALL, TipsInfoGUI.INFO, "数据读取错误，请退出游戏重新登录！", Color.red));
            }
        }
    }

    #region 相机控制接口
    /// <summary>
    /// Gets the camera.
    /// 获取场景相机
    /// </summary>
    public void GetCamera()
    {
        // Finds the main camera by tag and applies the scene's camera settings, so it must run
        // after LoadSceneData has read cameraAngle and cameraDis.
        cameraGameObject = GameObject.FindWithTag(Config.TAG_MAINCAMERA);
        if (cameraGameObject != null)
        {
            mainCamera = cameraGameObject.camera;

            if (!Control.isLoadSelectRoleScene)
            {
                // Scenes with bigType 19 use a fixed field of view of 40.
                if (Control.sceneManager.bigType == 19)
                {
                    mainCamera.fieldOfView = 40;
                }
                else
                {
                    int tmp = Config.GetFieldOfView();
                    // Configured values outside 30–45 fall back to 30: 50 becomes 30 while 38
                    // stays 38.
                    if (tmp < 30 || tmp > 45)
                    {
                        tmp = 30;
                    }
                    mainCamera.fieldOfView = tmp;
                }
                mainCamera.farClipPlane = 300;

                // mainCameraScript and fadeInOut are assigned only outside the role-selection
                // scene; the camera methods below rely on mainCameraScript.
                mainCameraScript = (CameraFollow)cameraGameObject.AddComponent(typeof(CameraFollow));
                fadeInOut = (FadeInOut)cameraGameObject.AddComponent(typeof(FadeInOut));
                mainCameraScript.SetAngle(cameraAngle);
                mainCameraScript.SetDist(cameraDis);
            }
            else
            {
                // In the role-selection scene only a FadeInOut component is added and the
                // fadeInOut field is not assigned.
                cameraGameObject.AddComponent(typeof(FadeInOut));

                //preload selectrole resources
                Control.skillManager.LoadCommonPrefabs();
            }
        }
    }

    /// <summary>
    /// Without a camera the call does nothing; otherwise SendMessage calls the named fade method on
    /// the camera's GameObject.
    /// </summary>
    public void FadeInOut(bool isin)
    {
        if (mainCamera == null)
            return;
        if (isin)
        {
            mainCamera.SendMessage(Config.FADE_IN);
        }
        else
        {
            mainCamera.SendMessage(Config.FADE_OUT);
        }
    }

    /// <summary>
    /// This and the following camera helpers use mainCameraScript or mainCamera directly, so they
    /// need GetCamera to have run outside the role-selection scene.
    /// </summary>
    public void SetCameraMode(int mode)
    {
        mainCameraScript.SetMode(mode);
    }

    public int GetCameraMode()
    {
        return mainCameraScript.GetMode();
    }

    /// <summary>
    /// Sets the camera.
    /// 设置Camera相对目标信息
    /// </summary>
    /// <param name="tr">目标场景GameObject.</param>
    public void SetCamera(Transform tr, float dist, Vector3 dir, float angle = -1)
    {
        mainCameraScript.SetTarget(tr, dist, dir, angle);
    }

    /// <summary>
    /// Sets the camera.
    /// 由角色进入场景上线时，设置相机目标
    /// </summary>
    /// <param name="tranform">Tranform.</param>
    public void SetCamera(Transform tranform)
    {
        mainCameraScript.SetTarget(tranform);
    }

    public void SetTargetFlag(bool ok)
    {
        mainCameraScript.SetTargetFlag(ok);
    }

    // 设置位置.
    public void SetCamera(Vector3 pos)
    {
        // Writes the camera transform directly.
        mainCamera.transform.position = pos;
    }
    

    // 设定位置和方向.
    public void SetCamera(Vector3 pos, Vector3 dir)
    {
        // dir is applied as Euler angles in degrees.
        mainCamera.transform.position = pos;
        mainCamera.transform.eulerAngles = dir;
    }

    public Vector3 GetCameraPos()
    {
        return mainCamera.transform.position;
    }

    public Vector3 GetCameraDir()
    {
        return mainCamera.transform.eulerAngles;
    }

    public float GetCameraDist() 
    {
        return mainCameraScript.GetDist();
    }
    #endregion

    /// <summary>
    /// 副本完成
    /// </summary>
    public void DisplayCompleteFuben()
    {
        // Starts the slow-motion timer and moves the camera along a short path when an instance is
        // completed.
        FubenSlowMotionTimer _fstimer = new FubenSlowMotionTimer(Config.SLOW_MOTION_TIME, true);
        Control.eventTimerManager.Add(_fstimer);

        // The path goes from the camera 3 units forward and back to its start over 0.5 seconds,
        // with a second point 4 units ahead passed as the separate array.
        Vector3[] v = new Vector3[3];
        v[0] = mainCamera.transform.position;
        v[1] = mainCamera.transform.position + mainCamera.transform.forward * 3;
        v[2] = mainCamera.transform.position;
        Vector3[] v2 = new Vector3[]{
            mainCamera.transform.position + mainCamera.transform.forward * 4
        };
        Control.cameraAnimationManager.MoveCamera(0.5f, v, v2, false);

    }

    /// <summary>
    /// place:设置相机震动效果--废弃
    /// </summary>
    /// <param name="keeptime"></param>
    /// <param name="cycle"></param>
    public void StartShake(float keeptime, float cycle)
    {

    }

    /// <summary>
    /// Passes the shake to CameraFollow; StartShake above does nothing.
    /// </summary>
    public void StartShake2(float keeptime, float cycle)
    {
        mainCameraScript.StartShake(keeptime, cycle);
    }

	/// <summary>
	/// Activates every non-null store in allStroes.
	/// </summary>
	public void ActiveAllStroe () {
		if (allStroes.Count < 1) {
			return;
		}
		foreach (StroeState ss in allStroes) {
			if (ss != null) {
				ss.Active ();			
			}		
		}
	}

    /// <summary>
    /// Answers a feature check for the current bigType; any case not matched in its list falls
    /// through to false.
    /// </summary>
    public bool SceneLimit(EnumSceneLimitType limitType)
    {
        switch (limitType)
        {
            case EnumSceneLimitType.OpenPackage:
                if (ListOpenBagType.Contains(bigType))
                {
                    return true;
                }
                break;
            case EnumSceneLimitType.UseHPMP:
                if (ListUseHPMPType.Contains(bigType))
                {
                    return true;
                }
                break;
            case EnumSceneLimitType.ShowMap:
                if (ListShowMapType.Contains(bigType))
                {
                    return true;
                }
                break;
            case EnumSceneLimitType.AutoFight:
                // Automatic fighting also needs player level 4 or above: bigType 5 at level 3
                // gives false.
                if (ListAutoFightType.Contains(bigType) && PlayerManager.player.iLevel >= 4)
                {
                    return true;
                }
                break;
            case EnumSceneLimitType.ShowHelper:
                if (ListShowHelperType.Contains(bigType))
                {
                    // The helper is hidden in categories 13, 15 and 23 during guild activity
                    // fights, and in category 7 while the guide reports an active state.
                    if ((bigType == 13 || bigType == 15 || 
                        bigType == 23) && GuildManager.IsInGuildActivityFighting)
                    {
                        return false;
                    }
                    if (bigType == 7 && Control.guideManager.GetState())
                    {
                        return false;
                    }
                    return true;
                }
                break;
            case EnumSceneLimitType.TakePet:
                if (ListTakePetType.Contains(bigType))
                {
                    return true;
                }
                break;
            case EnumSceneLimitType.Relive:
                if (ListRelive.Contains(bigType))
                {
                    return true;
                }
                break;
            case EnumSceneLimitType.Athletics:
                return ListAthletics.Contains(bigType);
            case EnumSceneLimitType.Monster:
                return ListMonster.Contains(bigType);
            case EnumSceneLimitType.SyncOtherPlayer:
                return ListOtherPlayerSync.Contains(bigType);
            case EnumSceneLimitType.ShowPlayerHp:
                return ListShowOtherPlayerHp.Contains(bigType);
            case EnumSceneLimitType.ShowDivorceStuck:
                return ListShowDivorceStuck.Contains(bigType);
            case EnumSceneLimitType.NotRoleExtraVisual:
                return ListNotRoleExtraVisual.Contains(bigType);
            case EnumSceneLimitType.HPMPCD:
                // In category 14 potion cooldown applies only outside a safe zone; other
                // categories use the list.
                if (bigType == 14)
                {
                    return !PlayerManager.player.isInSafeZone;
                }
                else
                {
                    return ListHPMPCDType.Contains(bigType);
                }
            case EnumSceneLimitType.SummonMount:
                return ListSummonMount.Contains(bigType);
            case EnumSceneLimitType.FoundMonster:
                // In category 19 monsters are found only during the FoundMonster guide step.
                if (bigType == 19)
                {
                    return Control.guideSceneManager.curGuideStep == GuideSceneManager.EnumStep.FoundMonster;
                }
                else
                {
                    return ListFoundMonster.Contains(bigType);
                }
            case EnumSceneLimitType.OnlyShowName:
                return ListOnlyShowName.Contains(bigType);
            case EnumSceneLimitType.NotExitFubenInBattle:
                return ListNotExitFubenInBattle.Contains(bigType);
            case EnumSceneLimitType.WingEnable:
                return ListWingEnableType.Contains(bigType);
        }
        // Reached by list cases that did not match and by any value not listed in the switch.
        return false;
    }
}
