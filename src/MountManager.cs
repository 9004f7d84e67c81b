/*
 * Holds the mount data the server sends and passes it on to MountGUI, the actor manager and the
 * MountState objects in the scene. The init reply fills riding, the train and action tables and
 * the mount list. Later replies change parts of that state, and FreeData clears all of it. Icons
 * and 3D previews are loaded only while MountGUI can be found; after the actor manager builds a
 * preview model, it comes back through SetModelShow. Remaining mount times count down each frame
 * through UpdateMountSurTime, and across a disconnect through RecordMountSurTime followed by
 * ComputeMountSurTime.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Client-side store of the player's riding skill (level, stars, experience, stats, training
/// coefficients and speed), the owned mounts with their time limits and appearances, and the
/// mount the player rides. It also builds and parses the mount server messages. Each Handle
/// method either sends a request (isReq true) or reads the reply in the order the server writes
/// it; a reply's type is its request's type plus 10000.
/// </summary>
public class MountManager
{
    private Riding riding;                          //骑术信息
    /// <summary>
    /// The init reply replaces this list with a new one instead of clearing it, so a list taken
    /// earlier through AllMount still holds the old mounts.
    /// </summary>
    private List<Mount> allMount;                   //所拥有的坐骑
    /// <summary>
    /// Only the init reply fills this table, so RidingTrain returns null until then and
    /// TrainingRiding shows no question.
    /// </summary>
    private List<Riding.Train> allTrain;            //骑术训练方式（普通，加强，恶魔果实）
    private List<Riding.Action> allAction;          //骑乘操作（战斗训练，提升速度）所需道具

    /// <summary>
    /// HandleSummon clears this when the local player gets off, and HandleIncreaseSpeed sends the
    /// new speed to it at once.
    /// </summary>
    public MountState currMountState;               //本地玩家当前骑乘的坐骑

    /// <summary>
    /// Static like WingManager.hadGetInfo: FreeData resets it and a successful init reply sets it.
    /// </summary>
    public static bool hadGetInfo = false;          //是否已获取坐骑信息

    public MountManager()
    {
        // The lists start empty, not null, so every loop over them runs safely before any data
        // arrives.
        allMount = new List<Mount>();
        allTrain = new List<Riding.Train>();
        allAction = new List<Riding.Action>();
    }

    public Riding Riding
    {
        get { return riding; }
    }

    public List<Mount> AllMount
    {
        get { return allMount; }
    }

    /// <summary>
    /// 释放坐骑数据
    /// </summary>
    public void FreeData()
    {
        // While hadGetInfo is false, HandleUseCard does not add new mounts to the list; the next
        // successful init reply sets it again.
        hadGetInfo = false;
        riding = null;
        // Clearing does not release icons or preview models. FreeIcons and FreeModels walk
        // allMount, so they must run before this to release anything.
        allMount.Clear();
        allTrain.Clear();
        allAction.Clear();
        currMountState = null;
    }

    /// <summary>
    /// 记录当前时间（只作为断线情况下记录坐骑信息用）
    /// </summary>
    public void RecordMountSurTime()
    {
        foreach (Mount mount in allMount)
        {
            // All mounts get the same stamp, so ComputeMountSurTime later subtracts the time that
            // passed since this moment.
            mount.recordTime = Utils.GetMatchTime();
        }
    }

    /// <summary>
    /// 计算坐骑限定时间
    /// </summary>
    public void ComputeMountSurTime()
    {
        foreach (Mount mount in allMount)
        {
            // -1 marks a mount with no time limit.
            if (mount.fSurTime != -1)
            {
                // Dividing by 1000 turns the elapsed match time into the seconds fSurTime holds.
                // For example, 120 s left and 30000 elapsed leaves 90 s.
                mount.fSurTime -= (Utils.GetMatchTime() - mount.recordTime) / 1000;
                if (mount.fSurTime <= 0)
                {
                    mount.fSurTime = 0;
                }
                // Re-stamping means a second call subtracts only the time since this call, not the
                // whole gap again.
                mount.recordTime = Utils.GetMatchTime();
            }
        }
    }

    /// <summary>
    /// 更新坐骑限定时间
    /// </summary>
    public void UpdateMountSurTime()
    {
        foreach (Mount mount in allMount)
        {
            // Unlimited mounts (-1) and mounts already at 0 are skipped. A frame never takes the
            // value below 0, so 0 remains the expired value.
            if (mount.fSurTime != -1 && mount.fSurTime > 0)
            {
                mount.fSurTime -= Time.deltaTime;
                if (mount.fSurTime <= 0)
                {
                    mount.fSurTime = 0;
                }
            }
        }
    }

    /// <summary>
    /// 加载坐骑icon
    /// </summary>
    public void LoadIcons()
    {
        foreach (Mount mount in allMount)
        {
            // A mount with no icon name keeps tex unset, and FreeIcons then skips it because tex
            // is null.
            if (mount.strIcon != null && mount.strIcon != string.Empty)
            {
                mount.tex = Resource.GetIcon(mount.strIcon, 60, 60);
            }
        }
    }

    /// <summary>
    /// 释放坐骑icon
    /// </summary>
    public void FreeIcons()
    {
        foreach (Mount mount in allMount)
        {
            if (mount.tex != null)
            {
                // The icon is freed by the same name it was loaded with.
                Resource.FreeIcon(mount.strIcon);
                mount.tex = null;
            }
        }
    }

    /// <summary>
    /// 加载3d模型. Each model is made in the appearance in use; smallType 1851 hands it back to
    /// SetModelShow.
    /// </summary>
    public void LoadModels()
    {
        foreach (Mount mount in allMount)
        {
            if (mount == null)
            {
                continue;
            }
            BornSync state = new BornSync();
            state.bigType = ActorManager.ACTOR_VIEW_MODEL;
            state.smallType = 1851;
            state.id = mount.iRealId;
            state.name = mount.strName;
            state.modelName = mount.strModel;
            state.size = mount.fScale;
            state.skinColor = mount.skinColor;
            // Skin and attachments are copied only when iCurrVisualize points to a non-null
            // appearance. Otherwise strSkinTex and mountVisual keep the values a new BornSync
            // starts with.
            if (mount.visualize != null && mount.iCurrVisualize >= 0 && mount.iCurrVisualize < mount.visualize.Length && mount.visualize[mount.iCurrVisualize] != null)
            {
                state.strSkinTex = mount.visualize[mount.iCurrVisualize].strTex;
                state.mountVisual = MountVisualize.CloneBlindVisual(mount.visualize[mount.iCurrVisualize].blindVisuals);
            }
            // The preview starts on the appearance in use.
            mount.iSelectedVisualize = mount.iCurrVisualize;
            mount.iLastSelectedVisualize = mount.iCurrVisualize;
            // The attachment map is emptied so that SetModelShow can fill it for the model this
            // request produces.
            mount.extraVisual.Clear();
            Control.actorManager.SetActorBornSyncState(state);
        }
    }

    /// <summary>
    /// 销毁3d模型
    /// </summary>
    public void FreeModels()
    {
        foreach (Mount mount in allMount)
        {
            if (mount.modelShow != null)
            {
                GameObject.Destroy(mount.modelShow);
                mount.modelShow = null;
            }
            // Attachments are tracked separately in extraVisual, so they are destroyed here along
            // with the model.
            foreach (GameObject obj in mount.extraVisual.Values)
            {
                if (obj != null)
                {
                    GameObject.Destroy(obj);
                }
            }
            mount.extraVisual.Clear();
        }
    }

    /// <summary>
    /// 得到选中的坐骑: by guid, or with a guid of 0 or less the mount in battle (else the first).
    /// </summary>
    public int GetCurrSelectedIndex(int guid)
    {
        int index = -1;
        if (allMount.Count > 0)
        {
            // When nothing matches, the result is the first mount, so a non-empty list never
            // returns -1. For example, guid 0 with no mount in battle returns 0; -1 comes only
            // from an empty list.
            index = 0;
            for (int i = 0; i < allMount.Count; i++)
            {
                if (allMount[i] == null)
                {
                    continue;
                }
                if ((guid <= 0 && allMount[i].isBattle) || (guid > 0 && allMount[i].iRealId == guid))
                {
                    index = i;
                    break;
                }
            }
        }
        return index;
    }

    /// <summary>
    /// 得到当前选择的坐骑
    /// </summary>
    public Mount GetMount(int index)
    {
        if (index < 0 || index >= allMount.Count)
        {
            return null;
        }
        return allMount[index];
    }

    /// <summary>
    /// 加载当前的显示模型
    /// </summary>
    public void SetModelShow(BornSync state, GameObject model)
    {
        for (int i = 0; i < allMount.Count; i++)
        {
            Mount mount = allMount[i];
            // The match uses state.id, which LoadModels set to the mount's iRealId.
            if (mount != null && mount.iRealId == state.id)
            {
                mount.modelShow = model;
                // The attachments of the appearance are kept so a later switch can replace them.
                if (mount.visualize != null && mount.iCurrVisualize >= 0 && mount.iCurrVisualize < mount.visualize.Length && mount.visualize[mount.iCurrVisualize] != null && mount.visualize[mount.iCurrVisualize].blindVisuals != null)
                {
                    foreach (MountBlindVisual bv in mount.visualize[mount.iCurrVisualize].blindVisuals)
                    {
                        if (bv == null)
                        {
                            continue;
                        }
                        Visual v = new Visual();
                        v.strModel = bv.strModel;
                        // Each attachment follows the model's position with fDuration -1. It is
                        // stored under its position cast to EPosition, so two attachments on the
                        // same position keep only the last one created.
                        v.iBlndType = EBlindType.EBlindFollowPos;
                        v.parent = model;
                        v.pos = bv.blindPos;
                        v.fDuration = -1;
                        mount.extraVisual[(EPosition)bv.blindPos] = ResultantManager.CreateVisual(v);
                    }
                }

                // The window is given the list index that received the model, and the preview
                // updates only if MountGUI is open.
                MountGUI mountGUI = Control.guiManager.FindGUI(GUIDef.GUI_MountGUI) as MountGUI;
                if (mountGUI != null)
                {
                    mountGUI.SetModel(i, model);
                }
                // Only the first mount with this id is handled.
                break;
            }
        }
    }

    /// <summary>
    /// Riding counts as full when no training coefficient is below its cap, or before the riding
    /// data has arrived.
    /// </summary>
    public bool IsRideCoefficientFull()
    {
        return riding == null || !riding.canTrain;
    }

    /// <summary>
    /// The training of the given kind, with the held count of its item refreshed from the package.
    /// </summary>
    public Riding.Train RidingTrain(ERidingTrain type)
    {
        foreach (Riding.Train train in allTrain)
        {
            if (train.type == type)
            {
                // For a training paid without an item (iProps 0 or less), iHadCount keeps whatever
                // value it already had.
                if (train.iProps > 0)
                {
                    // The held count is read from the package on every lookup, so items used
                    // elsewhere are counted before the cost check.
                    train.iHadCount = Control.packageManager.GetPropsNumByID(train.iProps, 1);
                }
                return train;
            }
        }
        return null;
    }

    private Riding.Action GetAction(ERidingAction type)
    {
        foreach (Riding.Action action in allAction)
        {
            if (action.type == type)
            {
                if (action.iProps > 0)
                {
                    // This refresh works the same way as in RidingTrain, so RidingAction checks
                    // against the current package count.
                    action.iHadCount = Control.packageManager.GetPropsNumByID(action.iProps, 1);
                }
                return action;
            }
        }
        return null;
    }

    /// <summary>
    /// Battle training and speed-up both cost an item. Without enough of it the player is offered
    /// the shop; otherwise the cost is confirmed first. Battle training asks only until the player
    /// has once confirmed it in this window (hadShowTrainNeed).
    /// </summary>
    public void RidingAction(ERidingAction type, bool hadShowTrainNeed, MountGUI gui)
    {
        Riding.Action action = GetAction(type);
        if (action == null)
        {
            return;
        }
        // When items are short, for example 2 held and 3 needed, the shop question opens and no
        // request is sent. The true argument tells the question that this is the shop offer.
        if (action.iHadCount < action.iNeedCount)
        {
            string str = string.Format("您的<color=red>{0}</color>不足！\n\n是否前往商城购买？", action.strName);
            if (type == ERidingAction.ECulture)
            {
                Control.guiManager.OpenGUI(new QuestionGUI(str, new RidingCultureQuestion(gui, true)));
            }
            else
            {
                Control.guiManager.OpenGUI(new QuestionGUI(str, new RidingIncreaseSpeedQuestion(true)));
            }
            return;
        }

        if (type == ERidingAction.ECulture)
        {
            if (hadShowTrainNeed)
            {
                // The cost was already confirmed in this window, so the request is sent at once
                // without asking again.
                HandleMountTraining(true, null);
            }
            else
            {
                string str = string.Format("战斗训练将消耗<color=yellow>{0}X{1}</color>，是否继续？", action.strName, action.iNeedCount);
                // Nothing is sent here; the request depends on how RidingCultureQuestion handles
                // the player's answer.
                Control.guiManager.OpenGUI(new QuestionGUI(str, new RidingCultureQuestion(gui, false)));
            }
        }
        else
        {
            string str = string.Format("提升速度将消耗<color=yellow>{0}X{1}</color>，是否继续？", action.strName, action.iNeedCount);
            // Speed-up always asks to confirm its cost, even after earlier confirmations.
            Control.guiManager.OpenGUI(new QuestionGUI(str, new RidingIncreaseSpeedQuestion(false)));
        }
    }

    /// <summary>
    /// Confirms the cost of training the riding skill times times, then RidingTrainingQuestion
    /// sends it.
    /// </summary>
    public void TrainingRiding(ERidingTrain type, int times)
    {
        Riding.Train train = RidingTrain(type);
        // An unknown training kind or a count of zero or less returns without opening a question.
        if (train == null || times <= 0)
        {
            return;
        }
        string str;
        if (type == ERidingTrain.EStrengthen)
        {
            // The silver price scales with times; for example, iYinPiao 100 and times 5 shows 500.
            // The text says gold ingots cover any shortfall.
            str = string.Format("花费{0}银元宝进行{1}次加强训练？\n\n<color=red>银元宝不足的部分，将用金元宝代替</color>", train.iYinPiao * times, times);
        }
        else
        {
            // Item trainings show the total item count; for example, iNeedCount 2 and times 10
            // reads 20. Only ENormal gets its own label, and every other item kind reads as plain
            // training.
            str = string.Format("消耗<color=yellow>{0}X{1}</color>进行{2}次{3}？", train.strName, train.iNeedCount * times, times, type == ERidingTrain.ENormal ? "普通训练" : "训练");
        }
        Control.guiManager.OpenGUI(new QuestionGUI(str, new RidingTrainingQuestion(type, times)));
    }

    /// <summary>
    /// 计算骑术的战斗力
    /// </summary>
    private void CalculateFighting()
    {
        Props props = new Props();
        props.iHp = riding.iFinalHP;
        props.iMp = riding.iFinalMP;
        props.iAttack = riding.iFinalAttack;
        props.iDefense = riding.iFinalDefense;
        props.iCrit = riding.iFinalCrit;
        props.iDodge = riding.iFinalDodge;
        props.iPoFang = riding.iFinalPoFang;
        props.iHit = riding.iFinalHit;
        props.iHpAdd = riding.iFinalRecoveryHP;
        props.iMpAdd = riding.iFinalRecoveryMP;
        // The riding stats are copied into a temporary Props so the equipment score formula can
        // produce the riding fighting power.
        riding.iFighting = Control.equipmentManager.CalCulateEquipScore(props);
    }

    /// <summary>
    /// Stat block: HP, MP, attack, defense, hit, dodge, crit, pofang, HP regen, MP regen, as the
    /// wing messages send it.
    /// </summary>
    private void ReadRidingAttr(Message reMsg)
    {
        // The read order must match the server's write order exactly, or values land on the wrong
        // stat. The final CalculateFighting call means every stat update also refreshes iFighting.
        riding.iFinalHP = reMsg.GetInt();
        riding.iFinalMP = reMsg.GetInt();
        riding.iFinalAttack = reMsg.GetInt();
        riding.iFinalDefense = reMsg.GetInt();
        riding.iFinalHit = reMsg.GetInt();
        riding.iFinalDodge = reMsg.GetInt();
        riding.iFinalCrit = reMsg.GetInt();
        riding.iFinalPoFang = reMsg.GetInt();
        riding.iFinalRecoveryHP = reMsg.GetInt();
        riding.iFinalRecoveryMP = reMsg.GetInt();
        CalculateFighting();
    }

    /// <summary>
    /// Current training coefficients, in the order of the stat block.
    /// </summary>
    private void ReadRidingCoefficient(Message reMsg)
    {
        riding.fCurrHPCoefficient = reMsg.GetFloat();
        riding.fCurrMPCoefficient = reMsg.GetFloat();
        riding.fCurrAttackCoefficient = reMsg.GetFloat();
        riding.fCurrDefenseCoefficient = reMsg.GetFloat();
        riding.fCurrHitCoefficient = reMsg.GetFloat();
        riding.fCurrDodgeCoefficient = reMsg.GetFloat();
        riding.fCurrCritCoefficient = reMsg.GetFloat();
        riding.fCurrPoFangCoefficient = reMsg.GetFloat();
        riding.fCurrHPRecoveryCoefficient = reMsg.GetFloat();
        riding.fCurrMPRecoveryCoefficient = reMsg.GetFloat();
    }

    /// <summary>
    /// Caps of the training coefficients, in the order of the stat block.
    /// </summary>
    private void ReadRidingMaxCoefficient(Message reMsg)
    {
        riding.fMaxHPCoefficient = reMsg.GetFloat();
        riding.fMaxMPCoefficient = reMsg.GetFloat();
        riding.fMaxAttackCoefficient = reMsg.GetFloat();
        riding.fMaxDefenseCoefficient = reMsg.GetFloat();
        riding.fMaxHitCoefficient = reMsg.GetFloat();
        riding.fMaxDodgeCoefficient = reMsg.GetFloat();
        riding.fMaxCritCoefficient = reMsg.GetFloat();
        riding.fMaxPoFangCoefficient = reMsg.GetFloat();
        riding.fMaxHPRecoCoefficient = reMsg.GetFloat();
        riding.fMaxMPRecoCoefficient = reMsg.GetFloat();
    }

    /// <summary>
    /// Level (packed level and star, see Riding.Level), experience and speed.
    /// </summary>
    private void ReadRidingLevel(Message reMsg)
    {
        riding.Level = reMsg.GetShort();
        riding.iCurExpe = reMsg.GetInt();
        riding.iUpdateExpe = reMsg.GetInt();
    }

    private Mount ReadMount(Message reMsg)
    {
        Mount mount = new Mount();
        // This is the field order of one mount record. The init reply and HandleUseCard both read
        // mounts through this method.
        mount.iRealId = reMsg.GetInt();
        mount.iTemplateId = reMsg.GetInt();
        mount.strName = reMsg.GetString();
        mount.strIcon = reMsg.GetString();
        mount.strModel = reMsg.GetString();
        mount.fMinSpeed = reMsg.GetFloat();
        mount.fMaxSpeed = reMsg.GetFloat();
        mount.fFightCoefficient = reMsg.GetFloat();
        // Any byte other than 1 reads as resting.
        mount.isBattle = reMsg.GetByte() == 1 ? true : false;
        // Remaining time in seconds; -1 means unlimited. recordTime is stamped now so
        // ComputeMountSurTime can age it.
        mount.fSurTime = reMsg.GetInt();
        mount.recordTime = Utils.GetMatchTime();
        mount.fScale = reMsg.GetFloat();

        // The appearance count is a single byte, so there can be at most 255 appearances. Each one
        // is a skin texture name followed by its attachment list.
        int visualCount = reMsg.GetByte();
        mount.visualize = new MountVisualize[visualCount];
        for (int i = 0; i < visualCount; i++)
        {
            mount.visualize[i] = new MountVisualize();
            mount.visualize[i].strTex = reMsg.GetString();
            mount.visualize[i].blindVisuals = ReadBlindVisuals(reMsg);
        }
        // The in-use index is read without a range check; LoadModels and SetModelShow check it
        // against the array length before using it.
        mount.iCurrVisualize = reMsg.GetByte();
        mount.iSelectedVisualize = mount.iCurrVisualize;
        mount.iLastSelectedVisualize = mount.iCurrVisualize;
        return mount;
    }

    private MountBlindVisual[] ReadBlindVisuals(Message reMsg)
    {
        int blindCount = reMsg.GetByte();
        MountBlindVisual[] visuals = new MountBlindVisual[blindCount];
        for (int j = 0; j < blindCount; j++)
        {
            visuals[j] = new MountBlindVisual();
            // blindPos is the byte that SetModelShow casts to EPosition to key the attachment map.
            visuals[j].blindPos = reMsg.GetByte();
            visuals[j].strModel = reMsg.GetString();
        }
        return visuals;
    }

    private Mount FindMount(int guid)
    {
        foreach (Mount mount in allMount)
        {
            if (mount != null && mount.iRealId == guid)
            {
                return mount;
            }
        }
        return null;
    }

    private void ShowTips(string str)
    {
        // Empty text means no tip. Successful init and card replies during normal play set no
        // text, so they show nothing.
        if (str != string.Empty)
        {
            Control.guiManager.OpenGUI(new TipsInfoGUI(1, 2, str));
        }
    }

    /// <summary>
    /// 处理初始化坐骑信息
    /// </summary>
    public void HandleInitMountInfo(bool isReq, Message reMsg = null)
    {
        //请求
        if (isReq)
        {
            Message req = new Message((short)5700);
            req.Send();
            req = null;
        }
        else
        {
            if (reMsg == null)
            {
                return;
            }

            // Every reply starts with a result code, and only 0 carries a body. A code not listed
            // leaves the text empty, so no tip appears.
            int ret = reMsg.GetShort();
            string str = string.Empty;
            switch (ret)
            {
                case 0:
                    riding = new Riding();
                    // The body order is: level block, current speed, max speed, stats, max
                    // coefficients, then current coefficients. Max coefficients come before
                    // current ones here.
                    ReadRidingLevel(reMsg);
                    riding.fCurrSpeed = reMsg.GetFloat();
                    riding.fMaxSpeed = reMsg.GetFloat();
                    ReadRidingAttr(reMsg);
                    ReadRidingMaxCoefficient(reMsg);
                    ReadRidingCoefficient(reMsg);
                    riding.ResetStrCoefficient();

                    // Both tables are cleared first, so a repeated init reply does not duplicate
                    // entries.
                    allTrain.Clear();
                    // Counts are shorts. Each training is a type byte, name, icon, item id, item
                    // count, silver price and ingot price.
                    int trainCount = reMsg.GetShort();
                    for (int i = 0; i < trainCount; i++)
                    {
                        Riding.Train train = new Riding.Train();
                        train.type = (ERidingTrain)reMsg.GetByte();
                        train.strName = reMsg.GetString();
                        train.strIcon = reMsg.GetString();
                        train.iProps = reMsg.GetInt();
                        train.iNeedCount = reMsg.GetInt();
                        train.iYinPiao = reMsg.GetInt();
                        train.iIngot = reMsg.GetInt();
                        allTrain.Add(train);
                    }

                    allAction.Clear();
                    int actionCount = reMsg.GetShort();
                    for (int i = 0; i < actionCount; i++)
                    {
                        Riding.Action action = new Riding.Action();
                        // An action entry has a time field but no icon or prices.
                        action.type = (ERidingAction)reMsg.GetByte();
                        action.strName = reMsg.GetString();
                        action.iProps = reMsg.GetInt();
                        action.iNeedCount = reMsg.GetInt();
                        action.iTime = reMsg.GetInt();
                        allAction.Add(action);
                    }

                    // A fresh list replaces the old one; icons and models of the previous list are
                    // released first.
                    FreeIcons();
                    FreeModels();
                    allMount = new List<Mount>();
                    int mountCount = reMsg.GetShort();
                    for (int i = 0; i < mountCount; i++)
                    {
                        allMount.Add(ReadMount(reMsg));
                    }

                    // This is set only after the whole list is read, so HandleUseCard adds only to
                    // a complete list.
                    hadGetInfo = true;

                    // Textures and models are loaded only when MountGUI is open. Otherwise the new
                    // list holds neither until LoadIcons and LoadModels are called.
                    MountGUI mountGUI = Control.guiManager.FindGUI(GUIDef.GUI_MountGUI) as MountGUI;
                    if (mountGUI != null)
                    {
                        LoadIcons();
                        LoadModels();
                        mountGUI.InitMountInfo();
                    }
                    break;

                case -1:
                    str = "失败";
                    break;

                case -2:
                    str = "服务器错误";
                    break;
            }
            ShowTips(str);
        }
    }

    /// <summary>
    /// 坐骑战斗训练（提升训练系数）
    /// </summary>
    public void HandleMountTraining(bool isReq, Message reMsg)
    {
        if (isReq)
        {
            Message req = new Message((short)5701);
            req.Send();
            req = null;
            // EnableSendingStatus is given the reply type, which is 5701 plus 10000.
            MessageHandler.EnableSendingStatus(15701);
        }
        else
        {
            // A reply that arrives before the init reply is dropped, because the reads below write
            // into riding.
            if (reMsg == null || riding == null)
            {
                return;
            }

            int ret = reMsg.GetShort();
            string str = string.Empty;
            switch (ret)
            {
                case 0:
                    // On success the body is coefficients first, then stats, the reverse of the
                    // order in the init reply.
                    ReadRidingCoefficient(reMsg);
                    ReadRidingAttr(reMsg);
                    riding.ResetStrCoefficient();
                    str = "训练成功";
                    break;

                case -1:
                    str = "失败";
                    break;

                case -2:
                    str = "服务器错误";
                    break;

                case -3:
                    str = "所需道具不足";
                    break;

                case -4:
                    str = "训练系数已达上限";
                    break;
            }
            ShowTips(str);
        }
    }

    /// <summary>
    /// 坐骑提升速度
    /// </summary>
    public void HandleIncreaseSpeed(bool isReq, Message reMsg)
    {
        if (isReq)
        {
            Message req = new Message((short)5702);
            req.Send();
            req = null;
            MessageHandler.EnableSendingStatus(15702);
        }
        else
        {
            if (reMsg == null || riding == null)
            {
                return;
            }

            int ret = reMsg.GetShort();
            string str = string.Empty;
            switch (ret)
            {
                case 0:
                    riding.fCurrSpeed = reMsg.GetFloat();
                    riding.fMaxSpeed = reMsg.GetFloat();
                    // The mount being ridden moves at the new speed at once.
                    if (currMountState != null)
                    {
                        currMountState.ChangeMoveSpeed(riding.fCurrSpeed);
                    }
                    str = "提速成功";
                    break;

                case -1:
                    str = "失败";
                    break;

                case -2:
                    str = "服务器错误";
                    break;

                case -3:
                    str = "所需道具不足";
                    break;

                case -4:
                    str = "速度已达上限";
                    break;
            }
            ShowTips(str);
        }
    }

    /// <summary>
    /// 设置坐骑状态（出征或休息）
    /// </summary>
    public void HandleSetState(bool isReq, int guid, int state, Message reMsg = null)
    {
        if (isReq)
        {
            Message req = new Message((short)5706);
            req.PutInt(guid);
            // state is sent as one byte. The local flag is then set from the reply's byte, not
            // from this argument.
            req.PutByte((byte)state);
            req.Send();
            req = null;
        }
        else
        {
            if (reMsg == null)
            {
                return;
            }

            int ret = reMsg.GetShort();
            string str = string.Empty;
            switch (ret)
            {
                case 0:
                    // The guid from the reply overwrites the argument, so the list follows what
                    // the server reports.
                    guid = reMsg.GetInt();
                    bool isBattle = reMsg.GetByte() == 1 ? true : false;
                    // Sending one out rests all the others, so at most one mount is in battle.
                    foreach (Mount mount in allMount)
                    {
                        // Example: with mounts A and B and B in battle, sending A out sets A true
                        // and B false, while resting A changes only A.
                        if (mount.iRealId == guid)
                        {
                            mount.isBattle = isBattle;
                        }
                        else if (isBattle)
                        {
                            mount.isBattle = false;
                        }
                    }
                    str = isBattle ? "出征成功" : "休息成功";
                    break;

                case -1:
                    str = "失败";
                    break;

                case -2:
                    str = "服务器错误";
                    break;

                case -3:
                    str = "该坐骑已经过期,无法出征";
                    break;

                case -4:
                    str = "请先下坐骑";
                    break;
            }
            ShowTips(str);
        }
    }

    /// <summary>
    /// 同步骑术属性
    /// </summary>
    public void HandleRidingAttrSync(Message reMsg)
    {
        if (reMsg == null || riding == null)
        {
            return;
        }
        // Only stats are synced here; ReadRidingAttr also refreshes iFighting.
        ReadRidingAttr(reMsg);
    }

    /// <summary>
    /// 骑术训练（普通、加强、恶魔果实），提升骑术等级
    /// </summary>
    public void HandleTrainingRiding(bool isReq, byte type, short time, Message reMsg)
    {
        if (isReq)
        {
            Message req = new Message((short)5703);
            req.PutByte(type);
            req.PutShort(time);
            req.Send();
            req = null;
            MessageHandler.EnableSendingStatus(15703);
        }
        else
        {
            if (reMsg == null || riding == null)
            {
                return;
            }

            int ret = reMsg.GetShort();
            string str = string.Empty;
            switch (ret)
            {
                case 0:
                    // The success body is the level block followed by stats; coefficients and
                    // speed are not sent again.
                    ReadRidingLevel(reMsg);
                    ReadRidingAttr(reMsg);
                    // The open window rebuilds its view, because level and experience have
                    // changed.
                    MountGUI mountGUI = Control.guiManager.FindGUI(GUIDef.GUI_MountGUI) as MountGUI;
                    if (mountGUI != null)
                    {
                        mountGUI.InitMountInfo();
                    }
                    str = "训练成功";
                    break;

                case -1:
                    str = "失败";
                    break;

                case -2:
                    str = "服务器错误";
                    break;

                case -3:
                    str = "所需道具不足";
                    break;

                case -4:
                    str = "银元宝不足";
                    break;

                case -5:
                    str = "骑术已达最高等级";
                    break;
            }
            ShowTips(str);
        }
    }

    /// <summary>
    /// 同步坐骑外观: every mount in the scene is told, and only the one with the guid changes.
    /// </summary>
    public void HandleAppearanceSync(Message reMsg)
    {
        if (reMsg == null)
        {
            return;
        }
        int guid = reMsg.GetInt();
        // An empty skin name keeps the current skin, while the attachments are always passed on.
        string strSkinTex = reMsg.GetString();
        MountBlindVisual[] visuals = ReadBlindVisuals(reMsg);

        // Mounts are not registered as actors (ActorManager.CreateMount); they carry the tag "Mount".
        foreach (GameObject obj in GameObject.FindGameObjectsWithTag("Mount"))
        {
            MountState mountState = obj.GetComponent<MountState>();
            if (mountState == null)
            {
                continue;
            }
            if (strSkinTex != string.Empty)
            {
                mountState.ChangeSkinTexture(guid, strSkinTex);
            }
            mountState.ModifyBlindVisual(guid, visuals);
        }
    }

    /// <summary>
    /// 处理使用坐骑卡片（获得新坐骑）
    /// </summary>
    public void HandleUseCard(Message reMsg)
    {
        if (reMsg == null)
        {
            return;
        }

        int ret = reMsg.GetShort();
        string str = string.Empty;
        switch (ret)
        {
            case 0:
                // The mount is read before the hadGetInfo check, so its name is available for the
                // tip even when it is not added to the list.
                Mount mount = ReadMount(reMsg);
                // Without the mount list the window asks for all of it when it opens.
                if (hadGetInfo)
                {
                    allMount.Add(mount);
                }

                // Outside the guide the mount window opens on the new mount; during the guide
                // only a tip names it.
                if (!Control.guideManager.GetState())
                {
                    Control.guiManager.CloseAllGUI();
                    // All windows close first, and the mount window then opens with the new
                    // mount's id selected.
                    Control.guiManager.OpenGUI(MountGUI.Instance().SelecteMount(mount.iRealId, true));
                }
                else
                {
                    str = string.Format("获得新坐骑{0}", mount.strName);
                }
                break;

            case -1:
                str = "失败";
                break;

            case -2:
                str = "服务器错误";
                break;

            case -3:
                str = "你已经拥有这种坐骑了";
                break;
        }
        ShowTips(str);
    }

    /// <summary>
    /// 坐骑幻化（改变使用中的外观）
    /// </summary>
    public void HandleMountIllusion(bool isReq, int guid, byte visualize, Message reMsg = null)
    {
        if (isReq)
        {
            Message req = new Message((short)5708);
            req.PutInt(guid);
            req.PutByte(visualize);
            req.Send();
            req = null;
        }
        else
        {
            if (reMsg == null)
            {
                return;
            }

            int ret = reMsg.GetShort();
            string str = string.Empty;
            switch (ret)
            {
                case 0:
                    guid = reMsg.GetInt();
                    visualize = reMsg.GetByte();
                    // An unknown guid still shows the success tip.
                    Mount mount = FindMount(guid);
                    if (mount != null)
                    {
                        mount.iCurrVisualize = visualize;
                    }
                    str = "幻化成功";
                    break;

                case -1:
                    str = "失败";
                    break;

                case -2:
                    str = "服务器错误";
                    break;

                case -3:
                    str = "骑术阶数不足,无法幻化";
                    break;
            }
            ShowTips(str);
        }
    }

    /// <summary>
    /// 处理申请舍弃坐骑
    /// </summary>
    public void HandleDiscardMount(bool isReq, int guid, Message reMsg = null)
    {
        if (isReq)
        {
            Message req = new Message((short)5711);
            req.PutInt(guid);
            req.Send();
            req = null;
        }
        else
        {
            if (reMsg == null)
            {
                return;
            }

            int ret = reMsg.GetShort();
            switch (ret)
            {
                case 0:
                    guid = reMsg.GetInt();
                    Mount mount = FindMount(guid);
                    if (mount != null)
                    {
                        // The model and icon are released here because FreeModels and FreeIcons
                        // walk only allMount, which will no longer hold this mount.
                        if (mount.modelShow != null)
                        {
                            Object.Destroy(mount.modelShow);
                        }
                        if (mount.tex != null)
                        {
                            Resource.FreeIcon(mount.strIcon);
                        }
                        allMount.Remove(mount);
                    }

                    MountGUI mountGUI = Control.guiManager.FindGUI(GUIDef.GUI_MountGUI) as MountGUI;
                    if (mountGUI != null)
                    {
                        // The window refreshes even when the guid matched no mount.
                        mountGUI.InitMountInfo(true);
                    }
                    break;

                // Only failures show a tip in this handler; success shows none.
                case -1:
                    ShowTips("失败");
                    break;

                case -2:
                    ShowTips("服务器不可用");
                    break;

                case -3:
                    ShowTips("请先让该坐骑休息");
                    break;

                case -4:
                    ShowTips("该坐骑无法舍弃");
                    break;
            }
        }
    }

    /// <summary>
    /// 请求骑乘（type 1）或下坐骑（type 0）; the reply comes for any rider in view.
    /// </summary>
    public void HandleSummon(bool isReq, byte type, Message reMsg = null)
    {
        if (isReq)
        {
            Message req = new Message((short)2310);
            req.PutByte(type);
            req.Send();
            req = null;

            // During the guide, no sending status is set for the reply.
            if (!Control.guideManager.GetState())
            {
                MessageHandler.EnableSendingStatus(12310);
            }
        }
        else
        {
            if (reMsg == null)
            {
                return;
            }

            int ret = reMsg.GetShort();
            string str = string.Empty;
            switch (ret)
            {
                case 0:
                    // The type byte from the reply overwrites the argument, so whether this is
                    // getting off is decided by the server's value.
                    type = reMsg.GetByte();
                    BornSync state = new BornSync();
                    // The rider record order is: rider id (lBrushCast), mount id, name, model,
                    // speed, size, skin, attachments, bone, position, then direction.
                    state.bigType = ActorManager.ACTOR_MOUNT;
                    state.lBrushCast = reMsg.GetInt();
                    state.id = reMsg.GetInt();
                    state.name = reMsg.GetString();
                    state.modelName = reMsg.GetString();
                    state.velocity = reMsg.GetFloat();
                    state.size = reMsg.GetFloat();
                    state.strSkinTex = reMsg.GetString();
                    state.mountVisual = ReadBlindVisuals(reMsg);
                    state.strBlindBone = reMsg.GetString();
                    // position and dir place the rider on the mount's bone (MilitaryState.SetCurrMount).
                    state.position = new Vector3(reMsg.GetFloat(), reMsg.GetFloat(), reMsg.GetFloat());
                    state.dir = new Vector3(reMsg.GetFloat(), reMsg.GetFloat(), reMsg.GetFloat());
                    //下坐骑
                    if (type == 0)
                    {
                        Control.actorManager.TakeMountBack(state.lBrushCast, state.id);
                        // currMountState is cleared only when the rider is the local player; when
                        // other riders get off, it is left unchanged.
                        if (state.lBrushCast == PlayerManager.player.id)
                        {
                            currMountState = null;
                        }
                    }
                    //骑乘
                    else
                    {
                        // Mounting goes through the actor manager like other spawns; this handler
                        // does not set currMountState.
                        Control.actorManager.SetActorBornSyncState(state);
                    }
                    break;

                case -1:
                    str = "失败";
                    break;

                case -2:
                    str = "服务器错误";
                    break;

                case -3:
                    str = "没有出征的坐骑";
                    break;

                case -4:
                    str = "当前场景不能骑乘坐骑";
                    break;

                case -5:
                    str = "该坐骑已经过期,无法骑乘";
                    break;
            }
            ShowTips(str);
        }
    }
}
