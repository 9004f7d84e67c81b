/*
 * Loads the data for the interactive scene objects (mechanisms) from binary tables and keeps all
 * of it in static dictionaries that the rest of the game reads. It also handles the network
 * messages that spawn these objects, use them and trigger them. HandleInitMessage drives the load:
 * it reads the scene's placement table, then the info, stage, requirement and function tables in
 * that order, links the loaded records to each other by id, creates NPC trigger areas and spawns
 * the objects nearest the player first. UseMechanism and TriggerFunction send requests to the
 * server and apply its replies, and they do nothing until a successful init message has set
 * isInited. The Update methods pass bag, mission, kill and destroy changes on to every requirement
 * that is not yet met.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

///////////////////////////////////////////////////////////////
//机关管理器
//
///////////////////////////////////////////////////////////////
public class MechanismManager : MonoBehaviour
{
    #region 静态数据
    static public Dictionary<long, Mechanism> Mechanisms = new Dictionary<long, Mechanism>();  //所有生成的机关(key为机关的唯一标识id)
    static public Dictionary<int, MechanismInfo> MechanismInfos = new Dictionary<int, MechanismInfo>();    //模板中读取的机关基础数据(key为机关按场景怪物点放置分配的唯一静态id)  
    static public Dictionary<int, MechanismStage> MechanismStages = new Dictionary<int, MechanismStage>();  //机关一阶段数据，每个数据都可以有从属的一个ti_jiguan_tiaojian数据和一个ti_jiguan_xiaoguo数据，多个阶段数据形成一个状态切换链表(key为ti_jiguan_zhuangtai.dat 中的id)
    static public Dictionary<int, MechanismRequire> MechanismRequires = new Dictionary<int, MechanismRequire>();    //模板中读取出来的需求数据(key为ti_jiguan_tiaojian中一行对应的id)
    static public Dictionary<int, MechanismFunction> MechanismFunctions = new Dictionary<int, MechanismFunction>();    //模板中读取出来的功效数据(key为ti_jiguan_xiaoguo中一行对应的id)
    static public Dictionary<long, MechanismState> MechanismStates = new Dictionary<long, MechanismState>(); //机关状态管理数据(key为机关的唯一标识id)
    static public List<MechanismState> CollisionMechanisms = new List<MechanismState>();    //触发型机关(需要主角进入触发区域算做一次触发)
    static public Dictionary<int, int> RiddlesIndices = new Dictionary<int, int>(); //谜题组的触发顺序记录,key = riddleGroup;加1代表下一个机关应该触发谜题的序号
    static public Dictionary<int, List<long>> RiddlesMechanisms = new Dictionary<int, List<long>>();    //谜题组对应的机关列表,key = riddleGroup
    /// <summary>
    /// Holds the mechanisms from the latest init message until LinkMechanismStageData gives them
    /// riddle indices. The list is cleared there and at the start of HandleInitMessage.
    /// </summary>
    static private List<Mechanism> currLoadMechanisms = new List<Mechanism>();
    /// <summary>
    /// Works as a counter for each riddle group. Each mechanism linked in that group takes the
    /// current value as its riddleIndex and then increments it, so three arrivals in one group get
    /// 0, 1 and 2.
    /// </summary>
    static private Dictionary<int, int> riddleRecord = new Dictionary<int, int>();   //已加载到各谜题组的机关个数
    /// <summary>
    /// These four clips are shared by every mechanism. Awake gives each one its name and makes it
    /// play once.
    /// </summary>
    static public AnimationClip initClip = new AnimationClip();
    static public AnimationClip openClip = new AnimationClip();
    static public AnimationClip closeClip = new AnimationClip();
    static public AnimationClip endClip = new AnimationClip();
    static public GUIStyle clickButtonStyle = new GUIStyle();   //点击机关的按钮风格
    static public Texture2D processBarBG = null;    //机关使用进度条背景
    static public Texture2D processBar = null;      //机关使用进度条
    /// <summary>
    /// A value of -1 means the local player is using nothing. Only a type 1 reply for the local
    /// player on a click-type stage sets a real id here, and interrupts, completions and fades set
    /// it back to -1.
    /// </summary>
    static private long usingMechanismID = -1;  //当前使用的机关唯一ID
    static public bool IsUsingMechanism
    {
        get
        {
            return !(usingMechanismID == -1);
        }
    }
    static public long UsingMechanismID
    {
        get
        {
            return usingMechanismID;
        }
    }
    /// <summary>
    /// UseMechanism and TriggerFunction return early while this is false. HandleInitMessage sets it
    /// to true after a successful load, and Clear sets it back to false.
    /// </summary>
    static private bool isInited = false;
    #endregion
    /// <summary>
    /// This cache is filled by GetResource through a ref argument only when the skill manager has
    /// no resource table. Both Load...FromDat entry points drop it at the end of a load.
    /// </summary>
    private Dictionary<int, string> resourceData;   //读表时临时使用的素材数据
    /// <summary>
    /// This cache is filled by GetModelMaterial only when the skill manager has no model info. It
    /// is dropped at the end of each load.
    /// </summary>
    private Dictionary<int, byte> modelMaterialData;    //读表时临时使用的模型材质数据
    #region 静态方法
    //初始化机关动画和界面资源
    void Awake()
    {
        // The names set here are the keys by which these clips are looked up, so they must not
        // change.
        initClip.name = "init";
        initClip.wrapMode = WrapMode.Once;
        openClip.name = "open";
        openClip.wrapMode = WrapMode.Once;
        closeClip.name = "close";
        closeClip.wrapMode = WrapMode.Once;
        endClip.name = "end";
        endClip.wrapMode = WrapMode.Once;
        // The fonts come from CommonFont, so that class must be set up before this component
        // wakes.
        clickButtonStyle.alignment = TextAnchor.MiddleCenter;
        clickButtonStyle.font = CommonFont.commonFont;
        clickButtonStyle.fontSize = CommonFont.bigSize;
        // Resources.Load returns null when the path does not exist, and the as cast leaves null in
        // the same way, so these two textures may be null.
        processBarBG = Resources.Load("UI3/sys1_xuetiao_beijing", typeof(Texture2D)) as Texture2D;
        processBar = Resources.Load("UI3/sys1_xuetiao_guaiwu", typeof(Texture2D)) as Texture2D;
    }
    /// <summary>
    /// Resets every piece of static state so the next HandleInitMessage starts from nothing. The
    /// inner riddle lists are emptied before the outer dictionary is cleared. currSceneID is an
    /// instance field and is not reset here.
    /// </summary>
    static public void Clear()
    {
        isInited = false;
        foreach (List<long> mids in RiddlesMechanisms.Values)
        {
            mids.Clear();
        }
        RiddlesMechanisms.Clear();
        riddleRecord.Clear();
        currLoadMechanisms.Clear();
        RiddlesIndices.Clear();
        Mechanisms.Clear();
        MechanismInfos.Clear();
        MechanismStages.Clear();
        MechanismRequires.Clear();
        MechanismFunctions.Clear();
        MechanismStates.Clear();
        CollisionMechanisms.Clear();
        usingMechanismID = -1;
    }
    //向服务器查询机关需求中的任务是否已完成
    public void CheckFinishMission(bool isReq, Message msg)
    {
        // With isReq true this sends a query and msg is ignored. With isReq false it parses the
        // server reply from msg.
        if (isReq)
        {
            List<int> ids = new List<int>();
            foreach (MechanismRequire require in MechanismRequires.Values)
            {
                // Each mission id is sent once, even when several requirements share it, and -1
                // means a requirement has no finished-mission condition.
                if (require.finishedMissionID != -1 && !ids.Contains(require.finishedMissionID))
                {
                    ids.Add(require.finishedMissionID);
                }
            }
            // No message is sent when no requirement has a finished-mission condition.
            if (ids.Count == 0) { return; }
            // The layout is a short count followed by that many int mission ids.
            msg = new Message((short)2306);
            msg.PutShort((short)ids.Count);
            foreach (int id in ids)
            {
                msg.PutInt(id);
            }
            msg.Send();
        }
        else
        {
            // Replies other than 0, -1 and -2 are ignored without any message to the player.
            Int16 result = msg.GetShort();
            if (result == 0)
            {
                //有查询到
                Int16 num = msg.GetShort();
                // Each pair in the reply (an int mission id and a finished byte) goes to every
                // requirement. SetFinishMissionState receives the id, so each requirement can tell
                // which mission the pair is about.
                for (short i = 0; i < num; i++)
                {
                    int id = msg.GetInt();
                    byte finished = msg.GetByte();
                    foreach (MechanismRequire require in MechanismRequires.Values)
                    {
                        require.SetFinishMissionState(finished, id);
                    }
                }
            }
            else if (result == -1)
            {
                Control.guiManager.OpenGUI(new ShowInfoGUI(null, "查询完成任务失败!", "错误", null));
            }
            else if (result == -2)
            {
                Control.guiManager.OpenGUI(new ShowInfoGUI(null, "查询完成任务失败!服务器错误", "错误", null));
            }
        }
    }
    //生成需求类型为NPC的触发区域
    public void GenerateRequireTriggerArea()
    {
        // One trigger GameObject is created for each requirement tied to an NPC (npcID not -1).
        // The loop covers all loaded requirements, not only those added by the latest load.
        foreach (MechanismRequire require in MechanismRequires.Values)
        {
            if (require.npcID != -1)
            {
                GameObject go = new GameObject("Mechanism Require :" + require.id);
                MechanismTrigger trigger = go.AddComponent<MechanismTrigger>();
                trigger.GenerateTriggerArea(require);
            }
        }
    }
    //背包更新的时候续扫描各个机关的需求
    public void OnPackageUpdate()
    {
        // Requirements that are already OK are skipped, so once a requirement is met, later bag
        // changes no longer rescan it.
        foreach (MechanismRequire require in MechanismRequires.Values)
        {
            if (!require.OK)
            {
                require.MechanismPropsUpdate();
            }
        }
    }
    //任务状态变化更新所有机关
    public void MechanismMissionUpdate(int state, int missionID)
    {
        foreach (MechanismRequire require in MechanismRequires.Values)
        {
            if (!require.OK)
            {
                require.MechanismMissionUpdate(state, missionID);
            }
        }
        // Every mechanism state is checked, whether its requirements are met or not, because
        // CheckMissionReset acts on the state and not on a requirement.
        foreach (MechanismState ms in MechanismStates.Values)
        {
            ms.CheckMissionReset(state, missionID);
        }
    }
    //杀怪数量发生变化
    public void KillMonsterUpdate(int monsterID)
    {
        foreach (MechanismRequire require in MechanismRequires.Values)
        {
            if (!require.OK)
            {
                require.KillMonsterUpdate(monsterID);
            }
        }
    }
    //机关被破坏
    public void DestroyUpdate(int mechanismInfoID)
    {
        // The id given here is the template (info) id. UseMechanism passes mechanismID after a
        // successful trigger so that requirements counting destroyed mechanisms can advance.
        foreach (MechanismRequire require in MechanismRequires.Values)
        {
            if (!require.OK)
            {
                require.MechanismDestroyUpdate(mechanismInfoID);
            }
        }
    }
    //根据加载完的机关基础数据更新对应的初始阶段数据和custommodel
    private void LinkMechanismStageData()
    {
        // Must run after the info tables are loaded and before LoadAllMechanisms, because riddle
        // ordering there reads the riddleIndex set here. The loop also preloads model and riddle
        // tip visuals.
        foreach (Mechanism mechanism in currLoadMechanisms)
        {
            if (MechanismInfos.ContainsKey((int)mechanism.mechanismID))
            {
                MechanismInfo info = MechanismInfos[(int)mechanism.mechanismID];
                Control.skillManager.LoadModelVisuals(info.model);
                Control.skillManager.LoadVisual(info.riddleTipEffect);
                // A riddleGroup of -1 means no group. LoadSceneMechanismInfo adds a riddleRecord
                // entry for each group it loads, so this lookup finds the counter.
                if (info.riddleGroup > -1)
                {
                    // Indices follow the order in which mechanisms arrived in the init message,
                    // not their distance. This is the order the player must trigger them in.
                    mechanism.riddleIndex = riddleRecord[info.riddleGroup]++;
                }
            }
        }
        // Cleared so that the next init message does not give out indices to the same mechanisms
        // again.
        currLoadMechanisms.Clear();
        // Every stage loaded so far is relinked, not only new ones, so ids that pointed to missing
        // records in an earlier load can resolve now.
        foreach (MechanismStage ms in MechanismStages.Values)
        {
            // An id with no loaded record leaves the reference unset, and callers must allow for a
            // null require, function or nextStage.
            if (ms.requireID != -1 && MechanismRequires.ContainsKey(ms.requireID))
            {
                ms.require = MechanismRequires[ms.requireID];
            }
            if (ms.functionID > 0 && MechanismFunctions.ContainsKey(ms.functionID))
            {
                ms.function = MechanismFunctions[ms.functionID];
                Control.skillManager.LoadSkillVisual(ms.function.skillID);
            }
            if (ms.errorFunctionID > 0 && MechanismFunctions.ContainsKey(ms.errorFunctionID))
            {
                ms.errorFunction = MechanismFunctions[ms.errorFunctionID];
                Control.skillManager.LoadSkillVisual(ms.errorFunction.skillID);
            }
            // This turns the id chain into object links so a state can walk from one stage to the
            // next without a lookup.
            if (ms.nextStageID > 0 && MechanismStages.ContainsKey(ms.nextStageID))
            {
                ms.nextStage = MechanismStages[ms.nextStageID];
            }
            Control.skillManager.LoadVisual(ms.stateVisual);
            Control.skillManager.LoadVisual(ms.alertEffect);
        }
    }
    //加载所有已经加载了基础数据的机关(按照与主角的距离由近及远排序)
    private void LoadAllMechanisms(List<Mechanism> mechanismList)
    {
        // The sort below reorders the caller's list in place.
        if (mechanismList == null) { return; }
        if (mechanismList.Count > 1)
        {
            // Sorts by distance to the player, ascending, so a mechanism 3 units away spawns
            // before one 10 units away.
            mechanismList.Sort(new Comparison<Mechanism>((m1, m2) =>
            {
                return Vector3.Distance(m1.position, PlayerManager.playerPos.position).CompareTo(Vector3.Distance(m2.position, PlayerManager.playerPos.position));
            }));
        }
        foreach (Mechanism mechanism in mechanismList)
        {
            // A mechanism whose template was never found in ti_jiguan.dat is not spawned, although
            // it stays in Mechanisms.
            if (!MechanismInfos.ContainsKey((int)mechanism.mechanismID)) { continue; }
            MechanismInfo info = MechanismInfos[(int)mechanism.mechanismID];
            // Describes the spawn for the actor manager. The id ties the spawned object back to
            // the Mechanisms entry, which AddMachanismToScene looks up.
            BornSync bs = new BornSync();
            bs.id = mechanism.id;
            bs.prefabName = info.model;
            bs.bigType = 8;
            if (info.riddleGroup > -1)
            {
                if (!RiddlesMechanisms.ContainsKey(info.riddleGroup))
                {
                    RiddlesMechanisms.Add(info.riddleGroup, new List<long>());
                }
                // Ids are inserted in riddleIndex order, not in sorted spawn order. TipRiddles and
                // the reset loop in UseMechanism read this list by position, so they rely on the
                // two orders matching.
                List<long> groupIDs = RiddlesMechanisms[info.riddleGroup];
                // FindIndex uses Mechanisms, so every id already in the group must still be
                // registered there.
                int insertAt = groupIDs.FindIndex(mid => Mechanisms[mid].riddleIndex > mechanism.riddleIndex);
                groupIDs.Insert(insertAt < 0 ? groupIDs.Count : insertAt, mechanism.id);
            }
            // A template with no model resource (GetResource returned an empty string) gets a bare
            // GameObject and is set up at once. All other templates are spawned later by the actor
            // manager.
            if (bs.prefabName.Length == 0)
            {
                AddMachanismToScene(new GameObject(), bs);//空模型
            }
            else
            {
                Control.actorManager.SetActorBornSyncState(bs);
            }
        }
    }
    /// <summary>
    /// Attaches a MechanismState to the given object and registers it under the spawn id. That id
    /// must already be in Mechanisms, and Dictionary.Add throws if a state with the same id is
    /// already registered.
    /// </summary>
    public MechanismState AddMachanismToScene(GameObject go, BornSync ss)
    {
        MechanismState ms = go.AddComponent<MechanismState>();
        ms.SetupMechanism(Mechanisms[ss.id]);
        MechanismStates.Add(ss.id, ms);
        return ms;
    }
    //读取机关状态数据
    private Dictionary<int, MechanismStage> LoadAllMechanismStage()
    {
        // Reads the full stage table for all scenes. Callers pass the result around by ref so the
        // file is read at most once per init message.
        Dictionary<int, MechanismStage> stages = new Dictionary<int, MechanismStage>();
        FileIO fs = new FileIO("d", "ti_jiguan_zhuangtai.dat", true);
        // A missing file gives back an empty dictionary.
        if (fs.CheckFile())
        {
            try
            {
                // Fields must be read in the exact order and widths of the file layout. The values
                // read and thrown away keep the stream aligned, and removing one shifts every
                // field after it.
                Int16 num = fs.GetShort();
                for (int i = 0; i < num; i++)
                {
                    MechanismStage data = new MechanismStage();
                    data.id = fs.GetInt();
                    fs.GetString();
                    data.type = (EMechanismType)fs.GetByte();

                    data.requireID = fs.GetInt();
                    data.playerAnimID = fs.GetInt();//交互时玩家动作
                    data.playerAnim = GetResource(data.playerAnimID, ref resourceData);
                    data.stateVisual = fs.GetInt();//进入状态时的effect
                    data.switchState = fs.GetByte();
                    data.animationID = fs.GetInt();//进入状态模型动作
                    data.animation = GetResource(data.animationID, ref resourceData);
                    data.triggerTime = fs.GetFloat();
                    data.lifeTime = fs.GetFloat();
                    // A stage has a limited lifetime only when lifeTime is positive, so 0 or a
                    // negative value means it never expires.
                    data.lifeLimted = data.lifeTime > 0;
                    fs.GetByte();
                    data.autoDestroy = fs.GetByte();
                    data.triggerAreaType = (ETriggerAreaType)fs.GetByte();
                    data.triggerAreaCenter.x = fs.GetFloat();
                    data.triggerAreaCenter.y = fs.GetFloat();
                    data.triggerAreaCenter.z = fs.GetFloat();
                    data.triggerRadius = fs.GetFloat();
                    data.triggerBoxSize.x = fs.GetFloat();
                    data.triggerBoxSize.y = fs.GetFloat();
                    data.triggerBoxSize.z = fs.GetFloat();
                    data.rotate = (fs.GetShort() == 1);
                    data.fixedPointHit = (fs.GetShort() == 1);
                    data.hitPoint.x = fs.GetFloat();
                    data.hitPoint.y = fs.GetFloat();
                    data.hitPoint.z = fs.GetFloat();
                    // The field is a two-part text value. GetMechanismLife returns its second
                    // number, or -1.
                    data.life = GetMechanismLife(fs.GetString());
                    data.attackValue = fs.GetInt();
                    data.attackAccuracy = fs.GetInt();
                    data.attackCrack = fs.GetInt();
                    fs.GetInt();
                    data.baseCritical = fs.GetInt();
                    data.baseDefenseRequire = fs.GetInt();
                    fs.GetInt();
                    fs.GetInt();
                    data.actRate = fs.GetFloat();
                    data.alertTime = fs.GetFloat();
                    data.alertEffect = fs.GetInt();
                    data.actRemain = fs.GetFloat();
                    data.actTimes = fs.GetShort();
                    // Spreads the remaining action time over actTimes + 1 intervals. For example,
                    // actRemain 6 and actTimes 2 give a hurtRate of 2. With no positive count,
                    // hurtRate keeps its default.
                    if (data.actTimes > 0)
                    {
                        data.hurtRate = data.actRemain / (data.actTimes + 1);
                    }
                    data.group = fs.GetShort();
                    fs.GetFloat();
                    data.functionID = fs.GetInt();
                    data.errorFunctionID = fs.GetInt();
                    data.nextStageID = fs.GetInt();

                    // When ids repeat, the first row wins, and -1 rows are dropped. An exception
                    // while reading stops the table, and the rows read before it are kept.
                    if (data.id != -1 && !stages.ContainsKey(data.id))
                    {
                        stages.Add(data.id, data);
                    }
                }
            }
            catch (Exception)
            {
            }
        }
        // The file is closed whether reading ended normally or stopped on an exception.
        fs.Close();
        return stages;
    }
    /// <summary>
    /// Parses a text of two numbers joined by an ASCII comma or, if that gives no split, a
    /// full-width comma, and returns the second number. For example "3,150" returns 150. An empty
    /// string, more or fewer than two parts, or a part that is not a number all give -1.
    /// </summary>
    private short GetMechanismLife(string str)
    {
        if (str.Length == 0) { return -1; }
        string[] tp = str.Split(new char[]{ ',' });
        if (tp.Length == 1)
        {
            tp = str.Split(new char[] { '，' });
        }
        if (tp.Length == 2)
        {
            try
            {
                // The first part is parsed only to check that it is a number, and its value is
                // discarded.
                short.Parse(tp[0]);
                short life = short.Parse(tp[1]);
                return life;
            }
            catch (FormatException)
            {
                return -1;
            }
        }
        return -1;
    }
    /// <summary>
    /// Maps a resource id to its name. The skill manager's table is used when it is loaded and not
    /// empty. Otherwise the method falls back to ti_sucai.dat, read once into the caller's cache
    /// through ref. An id of -1 or an unknown id gives an empty string.
    /// </summary>
    static public string GetResource(int resID, ref Dictionary<int, string> resourceData)
    {
        if (resID == -1) { return string.Empty; }
        if (Control.skillManager.AllResources != null && Control.skillManager.AllResources.Count > 0) 
        {
            if (Control.skillManager.AllResources.ContainsKey(resID))
            {
                return Control.skillManager.AllResources[resID];
            }
            else
            {
                return string.Empty;
            }
        }
        else
        {
            // The cache is built on the first fallback call. Later calls with the same dictionary
            // reuse it until the load entry point sets it to null.
            if (resourceData == null)
            {
                resourceData = new Dictionary<int, string>();
                FileIO fs = new FileIO("d", "ti_sucai.dat", true);
                if (fs.CheckFile())
                {
                    try
                    {
                        Int16 num = fs.GetShort();
                        for (int i = 0; i < num; i++)
                        {
                            int id = fs.GetInt();
                            // This column is read and discarded to keep the row aligned.
                            fs.GetInt();
                            string res = fs.GetString();
                            if (id != -1 && !resourceData.ContainsKey(id))
                            {
                                resourceData.Add(id, res);
                            }
                        }
                    }
                    catch (Exception)
                    {
                    }
                }
                fs.Close();
            }
            if (resourceData.ContainsKey(resID))
            {
                return resourceData[resID];
            }
            else
            {
                return string.Empty;
            }
        }
    }
    /// <summary>
    /// Maps a model id to its material type byte. The skill manager's model info is used when it is
    /// not null, and otherwise ti_moxing.dat is read once into modelMaterialData. Unknown ids give
    /// 0.
    /// </summary>
    private byte GetModelMaterial(int modelID)
    {
        if (Control.skillManager.AllModelInfo != null)
        {
            if (Control.skillManager.AllModelInfo.ContainsKey(modelID))
            {
                return (byte)Control.skillManager.AllModelInfo[modelID].iMatrType;
            }
            else
            {
                return 0;
            }
        }
        else
        {
            // Unlike GetResource, the fallback is chosen only when the shared table is null, not
            // when it is empty.
            if (modelMaterialData == null)
            {
                modelMaterialData = new Dictionary<int, byte>();
                FileIO fs = new FileIO("d", "ti_moxing.dat", true);
                if (fs.CheckFile())
                {
                    try
                    {
                        Int16 num = fs.GetShort();
                        for (int i = 0; i < num; i++)
                        {
                            int id = fs.GetInt();
                            fs.GetString();
                            fs.GetFloat();
                            fs.GetFloat();
                            fs.GetFloat();
                            byte material = fs.GetByte();
                            fs.GetByte();
                            fs.GetInt();
                            fs.GetFloat();
                            // Only the material column is kept. The other columns of the row are
                            // read and discarded to stay aligned.
                            if (id != -1 && !modelMaterialData.ContainsKey(id))
                            {
                                modelMaterialData.Add(id, material);
                            }
                        }
                    }
                    catch (Exception)
                    {
                    }
                }
                fs.Close();
            }
            if (modelMaterialData.ContainsKey(modelID))
            {
                return modelMaterialData[modelID];
            }
            else
            {
                return 0;
            }
        }
    }
    /// <summary>
    /// Returns the template ids that the placement table lists for the given scene. The list can
    /// hold duplicates when a template is placed more than once.
    /// </summary>
    private List<int> LoadSceneMechanism(int templetSceneID)
    {
        List<int> ids = new List<int>();
        FileIO fs = new FileIO("d", "ti_guanqia_jiguan.dat", true);
        if (fs.CheckFile())
        {
            try
            {
                Int16 num = fs.GetShort();
                for (int i = 0; i < num; i++)
                {
                    int sceneID = fs.GetInt();
                    fs.GetInt();//地图ID
                    int id = fs.GetInt();
                    fs.GetInt();//艺术I数
                    fs.GetFloat();
                    fs.GetFloat();
                    fs.GetFloat();
                    fs.GetFloat();
                    fs.GetFloat();
                    fs.GetFloat();
                    fs.GetFloat();
                    fs.GetString();//备注
                    fs.GetFloat();//浮动值
                    fs.GetByte();//是否可寻路
                    fs.GetInt();//可找到id
                    fs.GetInt();//未开启模型id
                    // Rows for other scenes are still read in full, because the file can only be
                    // read row by row.
                    if (sceneID == templetSceneID && id!=-1)
                    {
                        ids.Add(id);
                    }
                }
            }
            catch (Exception)
            {
            }
        }
        fs.Close();
        return ids;
    }
    /// <summary>
    /// Registers the templates in needLoadInfo and returns their distinct initial stage ids. It
    /// also removes each found id from the caller's list, so after the call the list holds only ids
    /// that the table does not contain.
    /// </summary>
    private List<int> LoadSceneMechanismInfo(List<int> needLoadInfo)
    {
        List<int> stageIDs = new List<int>();
        FileIO fs = new FileIO("d", "ti_jiguan.dat", true);
        if (fs.CheckFile())
        {
            try
            {
                Int16 num = fs.GetShort();
                for (int i = 0; i < num; i++)
                {
                    MechanismInfo data = new MechanismInfo();
                    data.id = fs.GetInt();
                    fs.GetString();
                    data.camp = fs.GetByte();
                    data.modelID = fs.GetInt();
                    // The resource and material lookups run for every row, needed or not, because
                    // they happen before the filter below.
                    data.model = GetResource(data.modelID, ref resourceData);
                    data.modelMaterial = GetModelMaterial(data.modelID);
                    data.initStageID = fs.GetInt();
                    data.riddleGroup = fs.GetInt();
                    data.riddleTipEffect = fs.GetInt();

                    // Each id found is removed from needLoadInfo, so a later duplicate row with
                    // the same id is ignored.
                    if (data.id != -1 && needLoadInfo.Contains(data.id))
                    {
                        if (data.id > -1 && !MechanismInfos.ContainsKey(data.id))
                        {
                            MechanismInfos.Add(data.id, data);
                            // Counters are created for the group even when it is -1. This lets
                            // LinkMechanismStageData and UseMechanism index these dictionaries for
                            // any loaded template without checking first.
                            if (!riddleRecord.ContainsKey(data.riddleGroup)) { riddleRecord.Add(data.riddleGroup, 0); }
                            if (!RiddlesIndices.ContainsKey(data.riddleGroup)) { RiddlesIndices.Add(data.riddleGroup, 0); }
                        }
                        // The stage is queued even when the template was already registered, so
                        // the stage chain still gets loaded.
                        if (data.initStageID > -1 && !stageIDs.Contains(data.initStageID)) { stageIDs.Add(data.initStageID); }
                        needLoadInfo.Remove(data.id);
                    }
                }
            }
            catch (Exception)
            {
            }
        }
        fs.Close();
        return stageIDs;
    }
    /// <summary>
    /// Loads the stage chain breadth-first from allStages. Each pass registers the stages of one
    /// step, queues their requirement and function ids into the caller's lists, and recurses on the
    /// next-stage ids.
    /// </summary>
    private void LoadSceneMechanismStage(List<int> needLoadStage, Dictionary<int, MechanismStage> allStages, ref List<int> needLoadRequire, ref List<int> needLoadFunction)
    {
        if (needLoadStage == null || needLoadStage.Count <= 0) { return; }
        List<int> nextStageIDs = new List<int>();
        foreach (int stageID in needLoadStage)
        {
            // Skipping stages that are already registered ends the recursion when a chain loops
            // back. For example, 10 to 11 to 10 registers 10, then 11, then finds 10 present and
            // stops. Ids missing from allStages are dropped without notice.
            if (stageID != -1 && allStages.ContainsKey(stageID) && !MechanismStages.ContainsKey(stageID))
            {
                MechanismStage stage = allStages[stageID];
                MechanismStages.Add(stageID, stage);
                if (stage.requireID != -1 && !needLoadRequire.Contains(stage.requireID)) { needLoadRequire.Add(stage.requireID); }
                // Both the normal function and the error function are queued here.
                if (stage.functionID != -1 && !needLoadFunction.Contains(stage.functionID)) { needLoadFunction.Add(stage.functionID); }
                if (stage.errorFunctionID != -1 && !needLoadFunction.Contains(stage.errorFunctionID)) { needLoadFunction.Add(stage.errorFunctionID); }
                // Duplicates may enter this list, but the registered check above filters them on
                // the next pass.
                if (stage.nextStageID != -1) { nextStageIDs.Add(stage.nextStageID); }
            }
        }
        if (nextStageIDs.Count > 0)
        {
            LoadSceneMechanismStage(nextStageIDs,  allStages, ref needLoadRequire, ref needLoadFunction);
        }
    }
    /// <summary>
    /// Registers the requested requirements, runs InitRequire on each before storing it, and
    /// removes each found id from needLoadRequire.
    /// </summary>
    private void LoadSceneMechanismRequire(List<int> needLoadRequire)
    {
        FileIO fs = new FileIO("d", "ti_jiguan_tiaojian.dat", true);
        if (fs.CheckFile())
        {
            try
            {
                Int16 num = fs.GetShort();
                for (int i = 0; i < num; i++)
                {
                    MechanismRequire data = new MechanismRequire();
                    data.id = fs.GetInt();
                    data.npcID = fs.GetInt();
                    data.triggerAreaType = (ETriggerAreaType)fs.GetByte();
                    data.triggerAreaCenter.x = fs.GetFloat();
                    data.triggerAreaCenter.y = fs.GetFloat();
                    data.triggerAreaCenter.z = fs.GetFloat();
                    data.triggerRadius = fs.GetFloat();
                    data.triggerBoxSize.x = fs.GetFloat();
                    data.triggerBoxSize.y = fs.GetFloat();
                    data.triggerBoxSize.z = fs.GetFloat();
                    data.needPropID[0] = fs.GetInt();
                    data.needPropCount[0] = fs.GetShort();
                    data.needPropID[1] = fs.GetInt();
                    data.needPropCount[1] = fs.GetShort();
                    data.needPropID[2] = fs.GetInt();
                    data.needPropCount[2] = fs.GetShort();
                    data.needMissionID = fs.GetInt();
                    data.finishedMissionID = fs.GetInt();
                    data.killMonsterID = fs.GetInt();
                    data.needDestroy[0] = fs.GetInt();
                    data.needDestroyCount[0] = fs.GetShort();
                    data.needDestroy[1] = fs.GetInt();
                    data.needDestroyCount[1] = fs.GetShort();
                    data.needDestroy[2] = fs.GetInt();
                    data.needDestroyCount[2] = fs.GetShort();

                    // Rows are read in full even when they are not wanted, so the stream stays
                    // aligned.
                    if (data.id != -1 && needLoadRequire.Contains(data.id) && !MechanismRequires.ContainsKey(data.id))
                    {
                        data.InitRequire();
                        MechanismRequires.Add(data.id, data);
                        needLoadRequire.Remove(data.id);
                    }
                }
            }
            catch (Exception)
            {
            }
        }
        fs.Close();
        // The finished-mission query runs after every requirement load and covers all
        // requirements, not only the new ones.
        CheckFinishMission(true,null);
    }
    /// <summary>
    /// Registers the requested functions (normal and error) from the function table and removes
    /// each found id from the caller's list.
    /// </summary>
    private void LoadSceneMechanismFunction(List<int> needLoadFunction)
    {
        FileIO fs = new FileIO("d", "ti_jiguan_xiaoguo.dat", true);
        if (fs.CheckFile())
        {
            try
            {
                Int16 num = fs.GetShort();
                for (int i = 0; i < num; i++)
                {
                    MechanismFunction data = new MechanismFunction();
                    data.id = fs.GetInt();
                    data.switchState = fs.GetByte();
                    fs.GetString();
                    data.skillID = fs.GetInt();
                    fs.GetString();
                    fs.GetString();
                    fs.GetFloat();
                    fs.GetInt();
                    fs.GetInt();
                    data.otherMachanismID = fs.GetInt();
                    data.animationID = fs.GetInt();
                    data.animation = GetResource(data.animationID, ref resourceData);
                    data.camera_animations = fs.GetString();

                    // The id was read before this check, and the row was read in full to stay
                    // aligned.
                    if (data.id != -1 && needLoadFunction.Contains(data.id) && !MechanismFunctions.ContainsKey(data.id))
                    {
                        MechanismFunctions.Add(data.id, data);
                        needLoadFunction.Remove(data.id);
                    }
                }
            }
            catch (Exception)
            {
            }
        }
        fs.Close();
    }
    /// <summary>
    /// Full static load for one scene, in dependency order: placements, then templates, then the
    /// stage chain, then requirements, then functions. The stage table is loaded only if the caller
    /// has none yet, and it is handed back by ref for reuse. The lookup caches are released at the
    /// end.
    /// </summary>
    public void LoadSceneMechanismFromDat(int templetSceneID,ref Dictionary<int,MechanismStage> allMechanismStages)
    {
        if (allMechanismStages == null) { allMechanismStages = LoadAllMechanismStage(); }
        List<int> needLoadInfos = LoadSceneMechanism(templetSceneID);
        // Template ids that are missing from ti_jiguan.dat stay in needLoadInfos. They are not
        // used after this call.
        List<int> initStagIDs = LoadSceneMechanismInfo(needLoadInfos);
        List<int> needLoadRequire = new List<int>();
        List<int> needLoadFunction = new List<int>();
        // Stages must load before requirements and functions, because the stages are what fill
        // both id lists.
        LoadSceneMechanismStage(initStagIDs, allMechanismStages, ref needLoadRequire, ref needLoadFunction);
        LoadSceneMechanismRequire(needLoadRequire);
        LoadSceneMechanismFunction(needLoadFunction);
        // The caches are only needed while tables are being read, and dropping them frees the
        // memory once the load is done.
        if (resourceData != null)
        {
            resourceData.Clear();
        }
        resourceData = null;
        if (modelMaterialData != null)
        {
            modelMaterialData.Clear();
        }
        modelMaterialData = null;
    }
    /// <summary>
    /// Does the same as LoadSceneMechanismFromDat but without the scene placement step. It loads
    /// only the given template ids, such as ones the server spawned that the scene table does not
    /// list.
    /// </summary>
    public void LoadMechanismInfoFromDat(List<int> needLoadInfos, ref Dictionary<int, MechanismStage> allMechanismStages)
    {
        if (allMechanismStages == null) { allMechanismStages = LoadAllMechanismStage(); }
        List<int> initStagIDs = LoadSceneMechanismInfo(needLoadInfos);
        List<int> needLoadRequire = new List<int>();
        List<int> needLoadFunction = new List<int>();
        LoadSceneMechanismStage(initStagIDs, allMechanismStages, ref needLoadRequire, ref needLoadFunction);
        LoadSceneMechanismRequire(needLoadRequire);
        LoadSceneMechanismFunction(needLoadFunction);
        if (resourceData != null)
        {
            resourceData.Clear();
        }
        resourceData = null;
        if (modelMaterialData != null)
        {
            modelMaterialData.Clear();
        }
        modelMaterialData = null;
    }
    #endregion
    #region 消息相关
    //加载场景内的机关
    static public float delayTime = 0;
    /// <summary>
    /// Holds the scene whose tables were last loaded. Repeat init messages in the same scene skip
    /// the full table load and load only templates that are still unknown.
    /// </summary>
    long currSceneID = -1;
    /// <summary>
    /// Handles the init message. The scene data is loaded first if the scene has changed, then each
    /// mechanism is parsed and registered. After that, the templates it needs are loaded, records
    /// are linked, trigger areas are created and the objects are spawned.
    /// </summary>
    public void HandleInitMessage(Message msg)
    {
        Dictionary<int, MechanismStage> allStages = null;
        // The scene-wide load runs before the message is parsed, so templates placed in the scene
        // are already in MechanismInfos and do not get queued again below.
        if (currSceneID != SceneManager.sceneID)
        {
            LoadSceneMechanismFromDat(SceneManager.sceneDataId, ref allStages);
            currSceneID = SceneManager.sceneID;
        }
        List<Mechanism> allMechanisms = new List<Mechanism>();
        List<int> needLoadInfos = new List<int>();
        // Cleared before the result check, so a failed message also leaves no pending mechanisms.
        currLoadMechanisms.Clear();
        short result = msg.GetShort();
        // A non-zero result returns before any mechanism is read, and isInited keeps its previous
        // value.
        if (result != 0) { return; }
        Int16 num = msg.GetShort();
        for (short i = 0; i < num; i++)
        {
            Mechanism mechanism = new Mechanism();
            mechanism.SetDataFromMessage(msg);
            // A mechanism id that is already registered is skipped. It is not re-linked and not
            // spawned again.
            if (!Mechanisms.ContainsKey(mechanism.id))
            {
                Mechanisms.Add(mechanism.id, mechanism);
                currLoadMechanisms.Add(mechanism);
                allMechanisms.Add(mechanism);
                // Only templates that are not registered yet and not already queued are requested,
                // so each unknown template is loaded once.
                if (!needLoadInfos.Contains(mechanism.mechanismID) && !MechanismInfos.ContainsKey(mechanism.mechanismID))
                {
                    needLoadInfos.Add(mechanism.mechanismID);
                }
            }
        }
        if (needLoadInfos.Count > 0)
        {
            LoadMechanismInfoFromDat(needLoadInfos, ref allStages);
        }
        // The order matters. Linking gives riddle indices, and LoadAllMechanisms needs them to
        // order riddle groups.
        LinkMechanismStageData();
        GenerateRequireTriggerArea();
        LoadAllMechanisms(allMechanisms);
        if (allStages != null) { allStages.Clear(); }
        allStages = null;
        // Set only after spawning has been handed off. Use and trigger requests sent earlier
        // return at once.
        isInited = true;
        delayTime = 0;
    }
    //使用机关
    public void UseMechanism(bool isReq, long id, Int16 type = 1, Message msg = null)
    {
        // With isReq true this sends a use request of the given type. The interrupt path sends
        // type 2, and InterruptCurrUsingMechanism relies on that. With isReq false it reads the
        // reply from msg and applies it to the local player or to a group member.
        if (!isInited) { return; }
        if (isReq)
        {
            // Only one mechanism can be in use at a time. A type 2 request is still let through so
            // that the current use can be interrupted.
            if (IsUsingMechanism && type != 2)
            {
                Control.guiManager.OpenGUI(new TipsInfoGUI(1, 2, "您当前正在操作中...", Color.red, false));
                return;
            }
            // A dead player and an unspawned mechanism both make the call return without a
            // request.
            if (!MechanismStates.ContainsKey(id) || PlayerManager.playerState.IsDead) { return; }
            MechanismState ms = MechanismStates[id];
            if (ms == null || ms.CurrentStage == null) { return; }
            // The current stage id goes with the request, so the reply refers to the stage the
            // client saw.
            msg = new Message((short)2304);
            msg.PutInt(-1);
            msg.PutInt(SceneManager.serverSceneID);
            msg.PutLong(SceneManager.sceneID);
            msg.PutLong(id);
            msg.PutInt(ms.CurrentStage.id);
            msg.PutShort(type);
            msg.Send();
            // The local interrupt happens right away and does not wait for the reply, and it
            // applies only to the mechanism actually in use.
            if (type == 2 && usingMechanismID == id)
            {
                ms.InterruptUsing();
                usingMechanismID = -1;
            }
        }
        else
        {
            // Every header field is read before any check, so the reward pairs at the end of the
            // message can still be read at the right place.
            Int16 result = msg.GetShort();
            int sceneID = msg.GetInt();
            long secenLongID = msg.GetLong();
            id = msg.GetLong();
            int stageID = msg.GetInt();
            type = msg.GetShort();
            int roleID = msg.GetInt();
            int num = msg.GetShort();
            // A reply for another server scene or for an unspawned mechanism is ignored.
            if (sceneID != SceneManager.serverSceneID) { return; }
            if (!MechanismStates.ContainsKey(id)) { return; }
            MechanismState ms = MechanismStates[id];
            if (!ms) { return; }
            // Error tips are shown only to the player who sent the request. A -4 result also fades
            // the mechanism out.
            bool other = roleID != (int)PlayerManager.player.id;
            if (!other)
            {
                switch (result)
                {
                    case -1:
                        Control.guiManager.OpenGUI(new TipsInfoGUI(1, 2, "服务器错误", Color.red, false));
                        break;
                    case -2:
                        Control.guiManager.OpenGUI(new TipsInfoGUI(1, 2, "服务器错误", Color.red, false));
                        break;
                    case -3:
                        Control.guiManager.OpenGUI(new TipsInfoGUI(1, 2, "背包已满,请清理后重试", Color.red, false));
                        break;
                    case -4:
                        Control.guiManager.OpenGUI(new TipsInfoGUI(1, 2, "机关已过期", Color.red, false));
                        ms.Fade(false, true);
                        break;
                }
            }
            // A mechanism with no current stage takes no further action, and its reward pairs are
            // not read.
            if (ms.CurrentStage == null) { return; }
            switch (type)
            {
                case 1:
                    MilitaryState otherState = null;
                    if (!other)
                    {
                        otherState = PlayerManager.playerState;
                        if (ms.CurrentStage.type == EMechanismType.EMECHANISM_TYPE_CLICK)
                        {
                            // Only click-type stages lock the player into the using state. Other
                            // types just play the animation.
                            usingMechanismID = id;
                            ms.StartUsing();
                        }
                    }
                    else
                    {
                        // For another player, the animation is shown only when that player is a
                        // member of the local group.
                        if (Control.groupManager.Members != null)
                        {
                            foreach (TargetData td in Control.groupManager.Members)
                            {
                                if (td != null && td.lRoleId == roleID)
                                {
                                    otherState = (MilitaryState)td.roleScript;
                                    break;
                                }
                            }
                        }
                    }
                    // The player animation loops for the stage's triggerTime.
                    if (otherState)
                    {
                        otherState.DisplayAction(ms.CurrentStage.playerAnim,
                            WrapMode.Loop, ms.CurrentStage.triggerTime, 0);
                    }
                    break;
                // For a timed click stage, the interrupt is sent to the actor manager for
                // whichever role sent it.
                case 2:
                    if (ms.CurrentStage.type == EMechanismType.EMECHANISM_TYPE_CLICK && ms.CurrentStage.triggerTime > 0)
                    {
                        InterruptSync isync = new InterruptSync();
                        isync.lRoleId = roleID;
                        Control.actorManager.SetInterruptSync(isync);
                    }
                    break;
                // Timed click use is stopped first, and then the stage is triggered.
                case 3:
                    if (ms.CurrentStage.type == EMechanismType.EMECHANISM_TYPE_CLICK && ms.CurrentStage.triggerTime > 0)
                    {
                        InterruptSync isync = new InterruptSync();
                        isync.lRoleId = roleID;
                        Control.actorManager.SetInterruptSync(isync);
                    }
                    // Riddle handling applies only when the template has a group and the mechanism
                    // was given an index. Any other mechanism always triggers as passed.
                    if (ms.Info.riddleGroup > -1 && ms.MechanismData.riddleIndex > -1)
                    {
                        if (RiddlesIndices.ContainsKey(ms.Info.riddleGroup))
                        {
                            // The trigger passes only when this mechanism is next in the group
                            // order. For example, with the group at index 1, the mechanism with
                            // riddleIndex 1 passes and the one with index 2 fails.
                            bool passed = RiddlesIndices[ms.Info.riddleGroup] == ms.MechanismData.riddleIndex;
                            ms.TriggerStage(!other, passed);

                            if (passed)
                            {
                                RiddlesIndices[ms.Info.riddleGroup]++;
                                DestroyUpdate(ms.MechanismData.mechanismID);
                            }
                            else
                            {
                                // In scenes of smallType 3, a wrong trigger undoes the progress.
                                // Every mechanism in the group before this one is reset, and the
                                // group starts again from index 0.
                                if (Control.sceneManager.smallType == 3)
                                {
                                    List<long> groupMechanismIDs = RiddlesMechanisms[ms.Info.riddleGroup];
                                    for (int j = 0; j < groupMechanismIDs.Count; j++)
                                    {
                                        if (groupMechanismIDs[j] == ms.MechanismData.id) { break; }
                                        MechanismStates[groupMechanismIDs[j]].ResetStage();
                                    }
                                    RiddlesIndices[ms.Info.riddleGroup] = 0;
                                }
                            }
                        }
                    }
                    else
                    {
                        ms.TriggerStage(!other, true);
                        DestroyUpdate(ms.MechanismData.mechanismID);
                    }
                    // The pairs are read even for another player, and they are applied and
                    // recorded only for the local player.
                    for (int i = 0; i < num; i++)
                    {
                        byte type1 = msg.GetByte();
                        int delt1 = msg.GetInt();
                        if (!other)
                        {
                            Control.playerManager.AddOrReducePlayerValue((PlayerManager.EnumPlayerValue)type1, delt1, 3);
                            Statistics.OnReward(delt1, "夺宝奇兵>" + PackageManager.strEnumReward[type1]);
                        }
                    }
                    // Another player finishing the mechanism the local player is using shows a tip
                    // and ends the local use.
                    if (other && usingMechanismID == id)
                    {
                        Control.guiManager.OpenGUI(new TipsInfoGUI(1, 2, "物品已被使用", Color.red, false));
                    }
                    if (usingMechanismID == id)
                    {
                        ms.InterruptUsing();
                        usingMechanismID = -1;
                    }
                    break;
                // The use state is cleared first, and then the mechanism fades out.
                case 4:
                    if (usingMechanismID == id)
                    {
                        usingMechanismID = -1;
                        ms.InterruptUsing();
                    }
                    ms.Fade(false, true);
                    break;
            }
        }
    }
    /// <summary>
    /// Does nothing when no mechanism is in use. Otherwise it sends a type 2 request, and the
    /// request path stops the use locally.
    /// </summary>
    public void InterruptCurrUsingMechanism()
    {
        if (usingMechanismID == -1) { return; }
        UseMechanism(true, usingMechanismID, 2, null);
    }
    //客户端触发机关功效(碰撞触发等)
    public void TriggerFunction(long id, int functionID, Vector3 pos, int attackID)
    {
        // The id must be a spawned mechanism with a current stage, because its stage id is read
        // directly for the message.
        if (!isInited) { return; }
        Message msg = new Message((short)2305);
        msg.PutInt(SceneManager.serverSceneID);
        msg.PutLong(SceneManager.sceneID);
        msg.PutLong(id);
        msg.PutInt(MechanismStates[id].CurrentStage.id);
        msg.PutInt(functionID);
        msg.PutInt(attackID);
        msg.PutFloat(pos.x);
        msg.PutFloat(pos.y);
        msg.PutFloat(pos.z);
        msg.Send();
        Control.guideSceneManager.GuideStepStart(GuideSceneManager.EnumStep.TriggerMechanism);
    }
    /// <summary>
    /// Type 0 shows the whole group order as a chain. Each mechanism is told which id comes after
    /// it, and then the first one starts the tip. Any other type shows the tip only on the
    /// mechanism the group expects next.
    /// </summary>
    static public void TipRiddles(int riddleGroup, int type, float flashTime = 1)
    {
        List<long> allRiddles = RiddlesMechanisms[riddleGroup];
        if (type == 0)
        {
            // The loop walks backwards from the second-to-last entry. For [a, b, c] it sets b to
            // c, then a to b, and then a shows its tip.
            for (int i = allRiddles.Count - 2; i >= 0; i--)
            {
                long mechanismID = allRiddles[i];
                if (MechanismStates.ContainsKey(mechanismID) && MechanismStates[mechanismID])
                {
                    MechanismStates[mechanismID].SetupRiddleNextTip(allRiddles[i + 1], flashTime);
                }
                else
                {
                    // If any mechanism in the chain is not registered or is destroyed, the method
                    // returns and no tip is shown.
                    return;
                }
            }
            MechanismStates[allRiddles[0]].ShowRiddleTip();
        }
        else
        {
            // The group's current index picks the position in the list. This works because the
            // list is kept in riddleIndex order.
            int nextRiddleIndex = RiddlesIndices[riddleGroup];
            if (MechanismStates.ContainsKey(allRiddles[nextRiddleIndex]) && MechanismStates[allRiddles[nextRiddleIndex]])
            {
                MechanismStates[allRiddles[nextRiddleIndex]].ShowRiddleTip();
            }
        }
    }
    #endregion
}
