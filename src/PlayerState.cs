/*
 * Drives the locally controlled player: each frame Update turns the move joystick into a ground
 * target relative to the camera and hands it to the state machine. SendMessage reports position
 * and target to the player manager in two ways: outside PlayerManager.isInScene every call sends,
 * and inside it only after a 5-unit move. DoWaypoint routes pathfinding through the mount or
 * through a NavMeshAgent that Start adds disabled, and isDoingWaypoint, the agent and
 * targetLocation are kept in step by StopDoWaypoint and SyncWaypoint. Skill presses go through
 * ActionSkill combo chains to AutomaticSelectTarget, which picks a mechanism or actor and decides
 * whether to walk into range first. OnGUI draws queued skill icons and a timed fixed-point bar,
 * and IntoSpectatorMode moves the camera and every actor's local-player target onto a spawned copy
 * of the model.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Unity adds a CharacterController when this component is attached, if none is present.
/// </summary>
[RequireComponent(typeof(CharacterController))]
public class PlayerState : MilitaryState
{
    private GameObject cameraObject;	//摄像头
    private Transform cameraPivot;	//摄像头指向

    /// <summary>
    /// Added in Start and kept disabled except while DoWaypoint drives a path on foot; it stays
    /// null until Start has run.
    /// </summary>
    public NavMeshAgent nma = null;
    
    //移动的信息
    private Vector3 movement = Vector3.zero;
    private Vector3 velocity = Vector3.zero;
    /// <summary>
    /// Current move goal that SendMessage reports. It is set by the joystick, SetMove, waypoint
    /// steering and attack approach, and reset to trans.position whenever movement stops.
    /// </summary>
    private Vector3 targetLocation = Vector3.zero;
    public Vector3 navMeshTarget = Vector3.zero;
    private Vector3 goalPos = Vector3.zero;
    private float targetPosx = 0.0f;		//记录摇杆最后停的位置
    private float targetPosy = 0.0f;
    /// <summary>
    /// Time of the last joystick-driven sync. Update uses it to send at most every 0.2 s after a
    /// direction change and every 0.5 s while the direction holds.
    /// </summary>
    private float storeTime = 0.0f;
    /// <summary>
    /// Joystick position at the last throttled sync; a change of more than 0.1 on either axis
    /// counts as a new direction.
    /// </summary>
    private float stroeJoystickX = 0.0f;
    private float stroeJoystickY = 0.0f;
    private float X = 0.0f;		//记录摇杆位置，发同步信息时发送过去
    private float Y = 0.0f;

    public static GameObject playerSound = null;
    public static GameObject backgroundSound = null;


    /// <summary>
    /// 0 while the joystick steers, 1 once a release has been handled, so the stop message and Idle
    /// fire once per release.
    /// </summary>
    int doOnece = 1;

    int currentPathListIndex = 0;
    public bool isDoingWaypoint = false;

    /// <summary>
    /// Arguments of the last accepted DoWaypoint call. SetCurrMount replays them after mounting,
    /// and StopDoWaypoint leaves them in place so that replay works.
    /// </summary>
    Vector3 wayPos = Vector3.zero;
    GameObject wayTarget = null;
    float wayRange = -1;

    /// <summary>
    /// Keyed by the base skill id of each equipped slot and rebuilt only by InitActionSkills.
    /// </summary>
    Dictionary<int, ActionSkill> actionSkills = null;     //攻击链
    /// <summary>
    /// Id of the chain pressed last; pressing a different chain resets this one.
    /// </summary>
    int lastSelectedSkill = 0;    //应该执行的攻击技能
    float lastAttackTime = 0f;              //上次攻击时间
    /// <summary>
    /// Window after lastAttackTime in which another press continues the combo. It grows by an
    /// attack's length when the state machine queues it, and ModifyAttackTime resets it to attack
    /// time plus 0.2 s.
    /// </summary>
    float BATTER_ATTACK_TIME = 0.2f;      //攻击间隔


    //定点拾取专用
    public bool isShowFixedPropBar = false;		//显示定点经验条
    public float maxTime = 5;		//定点经验条进度条最大值
    /// <summary>
    /// endTime is recomputed on each GUI pass as the seconds since startTime, so it holds elapsed
    /// time.
    /// </summary>
    public float startTime = 0;		//开始计时时间
    public float endTime = 0;		//结束计时时间
    public bool isShowFixedPropBtn = false;		//显示 开始 按钮
    public Texture2D texBtn;		//开始按钮
    public GUIStyle texBtnStyle;		//开始按钮样式
    public Texture2D texBarBG;		//进度条背景
    public Texture2D texBar;		//进度条

    /// <summary>
    /// Copy of the player model, created on the first spectator entry and then reused, hidden on
    /// exit.
    /// </summary>
    private GameObject AvatarBody = null;
    private bool isSpectatorMode = false;

    Renderer[] renderers;
    /// <summary>
    /// Parallel to renderers: sourceMat[i] is the shared material renderers[i] had when SetMaterial
    /// ran, which SwitchMaterial restores.
    /// </summary>
    Material[] sourceMat;
    Material xray;

    /// <summary>
    /// Position at the last distance-gated sync; SendMessage compares squared distance against 25,
    /// that is 5 units.
    /// </summary>
    Vector3 lastSyncPos;

    /// <summary>
    /// Hit-combo counter shown by fightGUI. LateUpdate sets it to -1 after 2 s without a hit
    /// (realtime clock in lastHitTime), which HandleBattle treats as a fresh start.
    /// </summary>
    int iBattleCount = 0;
    float lastHitTime = 0;

    /// <summary>
    /// True only in the guild PvP scene type. It makes the throttled sync path also request the
    /// surrounding entities every 5 units moved.
    /// </summary>
    bool needToGetEntityAround = false;

    /// <summary>
    /// enemyInAlert is created here, before Start and before any TriggerAlert or ChangeState call
    /// reads its Count.
    /// </summary>
    void Awake()
    {
        InitComponent();
        this.gameObject.layer = Config.LAYER_PLAYER;
        BATTER_ATTACK_TIME = 0.2f;

        enemyInAlert = new List<long>();
    }

    /// <summary>
    /// Collects the renderers (skinMeshs when set, else every child SkinnedMeshRenderer) and
    /// snapshots their shared materials into sourceMat. It then copies the main texture of the
    /// matching material onto the xray material. SwitchMaterial depends on both arrays, so this
    /// must run first; InitData calls it.
    /// </summary>
    public void SetMaterial()
    {
        if (xray == null)
        {
            xray = (Material)Resources.Load("Materials/xray", typeof(Material));
        }
        if (skinMeshs == null)
        {
            renderers = gameObject.GetComponentsInChildren<SkinnedMeshRenderer>();
        }
        else
        {
            renderers = skinMeshs;
        }

        // ccc becomes the model name's suffix after the last '_': for strModel "hero_03" it is
        // "03". Without an underscore it stays "xray".
        string ccc = "xray";
        if (militaryData != null)
        {
            int idx = militaryData.strModel.LastIndexOf('_');
            if (idx >= 0)
            {
                ccc = militaryData.strModel.Substring(idx + 1, militaryData.strModel.Length - idx - 1);
            }
        }

        if (renderers != null && renderers.Length > 0)
        {
            sourceMat = new Material[renderers.Length];

            int vindex = -1;
            // A material named "xray" or containing the suffix marks the texture source; when
            // several match, the last index wins.
            for (int i = 0; i < renderers.Length; i++)
            {
                sourceMat[i] = renderers[i].sharedMaterial;
                if (sourceMat[i] != null)
                {
                    string mname = sourceMat[i].name;
                    if (mname.Equals("xray") || mname.Contains(ccc))
                    {
                        vindex = i;
                    }
                }
            }

            // With no match the xray material keeps whatever texture it already had.
            if (vindex != -1)
            {
                // xray is one shared material, so this texture shows on every renderer switched to
                // it.
                xray.SetTexture("_MainTex", sourceMat[vindex].GetTexture("_MainTex"));
            }
        }
    }

    /// <summary>
    /// length > 0: 使用xray材质，否则恢复原材质
    /// </summary>
    public void SwitchMaterial(int length)
    {
        if (length > 0)
        {
            //根据角色隐身符设置确定是否需要透明化
            if (isInvisible)
            {
                return;
            }
            for (int i = 0; i < renderers.Length; i++)
            {
                if (renderers[i] != null)
                {
                    renderers[i].sharedMaterial = xray;
                }
            }
        }
        else
        {
            for (int i = 0; i < renderers.Length; i++)
            {
                if (renderers[i] != null)
                {
                    renderers[i].sharedMaterial = sourceMat[i];
                }
            }
        }
    }

    void Start()
    {
        // The position is saved before the agent is added and written back after, so adding and
        // configuring the agent leaves the spawn position as it was.
        Vector3 posTemp = trans.position;
        nma = gameObject.AddComponent<NavMeshAgent>();
        if (nma != null)
        {
            // Very high turn rate and acceleration let the agent face and reach speed almost at
            // once; the agent stays off until DoWaypoint enables it.
            nma.angularSpeed = 3600;
            nma.acceleration = 100;
            nma.enabled = false;
        }
        trans.position = posTemp;

        if (Control.sceneManager.mainCameraScript != null)
        {
            // The camera follows this transform and the minimap tracks the player position from
            // here on.
            Control.sceneManager.mainCameraScript.SetTarget(trans);
        }
        Control.sceneManager.miniMap.SetPlayer(PlayerManager.playerPos);
    }

    /// <summary>
    /// 初始化角色数据
    /// </summary>
    /// <param name="state">BornSync</param>
    public override void InitData(BornSync state)
    {
        // Player data is assigned before base.InitData so the base initialisation reads this
        // player's attributes and record.
        basicAttr = PlayerManager.basicAttr;
        militaryData = PlayerManager.player;
        base.InitData(state);
        //重置位置、角度、摄像头方向
        SetMaterial();
        ModifyGuidName(militaryData.strGuildName, militaryData.strGuildTex);
        bornPos = Control.sceneManager.bornPos;

        //如果没进入过场景 要初始化
        if (!PlayerManager.isInScene)
        {
            //封装玩家技能 
            InitActionSkills();
            //设置选中光圈贴图
            MeshRenderer mr = selectHalo.GetComponent<MeshRenderer>();
            if (mr)
            {
                mr.material.mainTexture = (Texture)Resource.selectedHalo[0];
            }
        }
        //boss转场景进入副本位置由boss.right给出 || 通过飞行石飞至边界, 需客户端自己计算位置
        if (!PlayerManager.isInScene || !Control.sceneManager.isNeedEnterFubenPos)
        {
            trans.position = GetAbsTerrainPos(trans.position);
        }
        // Resets the distance gate so the first 5-unit check measures from the spawn point.
        lastSyncPos = trans.position;

        SetVipShowRect();
        needToGetEntityAround = Control.sceneManager.bigType == (short)EScene.EScene_GuildPVP;
    }

    //首再进入动作技能
    public void InitActionSkills()
    {
        // skillEquip holds indices into initiativeSkillData, with -1 for an empty slot. A skill
        // equipped twice gets one chain, and each chain starts fresh.
        actionSkills = new Dictionary<int, ActionSkill>();
        for (int i = 0; i < PlayerManager.skillEquip.Length; i++)
        {
            if (PlayerManager.skillEquip[i] == -1)
            {
                continue;
            }
            int skillId = PlayerManager.initiativeSkillData[PlayerManager.skillEquip[i]].iSkillId;
            if (!actionSkills.ContainsKey(skillId))
            {
                ActionSkill curSkill = new ActionSkill(skillId);
                actionSkills.Add(skillId, curSkill);
            }
        }
    }


    /// <summary>
    /// 显示角色当前技能
    /// </summary>
    private void OnGUI()
    {
        // Icons run left to right from x = 678 + 40·index, with every coordinate scaled by
        // Utils.scaleX. The current attack takes index 0 and queued attacks follow, so one current
        // plus two queued sit at 678, 718 and 758 before scaling. The cast to AttackStatus relies
        // on the isInState check.
        Draw();

        int index = 0;
        if (stateMachine.isInState(EStatus.EAttack) && !Control.fightGUI.HideAllUI)
        {
            AttackStatus attackStatus = (AttackStatus)stateMachine.CurrentState;
            if (attackStatus != null)
            {
                AttackSync curAttack = attackStatus.GetCurrAttack();
                if (curAttack != null)
                {
                    GUI.DrawTexture(new Rect((678 + index * 40) * Utils.scaleX, 226 * Utils.scaleX, 38 * Utils.scaleX, 38 * Utils.scaleX), PlayerManager.initiativeSkillData[curAttack.iSkillIndex].icon);
                    index++;
                }
                List<AttackSync> attackQueue = attackStatus.GetAttackQueue();
                if (attackQueue.Count > 0)
                {
                    for (int i = 0; i < attackQueue.Count; i++)
                    {
                        GUI.DrawTexture(new Rect((678 + index * 40) * Utils.scaleX, 226 * Utils.scaleX, 38 * Utils.scaleX, 38 * Utils.scaleX), PlayerManager.initiativeSkillData[attackQueue[i].iSkillIndex].icon);
                        index++;
                    }
                }
            }
        }

        //定点相关
        ShowFixedPropBtn();
        ShowFixedPropProgressBar();
    }

    //显示定点相关
    private void ShowFixedPropProgressBar()
    {
        // Runs on every OnGUI pass, which can be several per frame. Once elapsed time reaches
        // maxTime, CompleteFixedProp(true, null) is called on each pass for as long as the flag
        // stays set.
        if (isShowFixedPropBar)
        {
            endTime = Time.fixedTime - startTime;
            if (endTime >= maxTime)
            {
                Control.taskManager.CompleteFixedProp(true, null);
            }
            GUI.DrawTexture(new Rect(myNameRect.x - 25f, myNameRect.y - 15, 100, 10), texBarBG);
            //遮罩 start
            GUI.BeginGroup(new Rect(myNameRect.x - 24f, myNameRect.y - 14, endTime / maxTime * 98, 8));
            GUI.DrawTexture(new Rect(0, 0, 98, 8), texBar);
            GUI.EndGroup();
            //text
            GUI.Label(new Rect(myNameRect.x - 25f, myNameRect.y - 15, 98, 10), "" + (endTime / maxTime * 100).ToString("F1") + "%", CommonText.HpTextStyle);
        }
    }

    //显示定点相关
    private void ShowFixedPropBtn()
    {
        if (isShowFixedPropBtn)
        {
            // The button is centred horizontally on the name rect, with its bottom on the rect's
            // bottom edge.
            if (GUI.Button(new Rect(myNameRect.x + (myNameRect.width / 2) - texBtn.width / 2, myNameRect.y + myNameRect.height - texBtn.height, texBtn.width, texBtn.height), texBtn))
            {
                Control.taskManager.StartFixedProp();
            }
        }
    }

    // 每帧更新角色
    void Update()
    {
        // Nothing moves when Action() refuses, input is off or the player is spectating; task
        // tracking at the end is skipped too.
        if (!Action())
        {
            return;
        }

        if (!Control.inputManager.GetState() || isSpectatorMode)
        {
            return;
        }

        // Dead zone of 0.01 on both axes counts as stick released.
        if (Mathf.Abs(InputManager.moveJoystick.position.x) < 0.01 && Mathf.Abs(InputManager.moveJoystick.position.y) < 0.01)
        {
            // A release is handled once and only while the state is MOVE; a running waypoint path
            // is left to continue.
            if (doOnece == 0 && militaryData.state == (int)STATE.MOVE)
            {
                doOnece = 1;
                stroeJoystickX = 0;
                stroeJoystickY = 0;
                if (!isDoingWaypoint)
                {
                    targetLocation = trans.position;
                    SendMessage();
                    Idle();
                }
            }

            // Released outside the joystick area with a pending ray hit while any GUI is open:
            // clears the ray flag and returns, skipping task tracking this frame.
            if (!InputManager.isInLimitArea && Control.sceneManager.isHasRay && Control.guiManager.IsHaveOpenGUI())
            {
                Control.sceneManager.isHasRay = false;//当前不在摇杆区域内,且射线已击中,且有界面打开
                return;
            }
        }
        else
        {
            //存在自动寻路 用户手动移动
            if (isDoingWaypoint)
            {
                // Manual stick input cancels auto-pathing; the state is set to idle first, then
                // the path is stopped and synced.
                militaryData.state = (int)EStatus.EIdle;
                StopDoWaypoint();

                //判断之前移动是否在追踪目标(NPC)
                Control.npcManager.CheckTargetNPC();
            }

            //不在定点状态 或者在旋风跳 允许移动
            if (isCanMechanicMove && IsCanMoveInCurrState())
            {
                X = InputManager.moveJoystick.position.x;
                Y = InputManager.moveJoystick.position.y;
                // The stick vector is turned by the camera transform, then flattened and
                // normalised, so pushing up moves away from the camera across the ground.
                movement = Control.sceneManager.mainCameraScript.transform.TransformDirection(new Vector3(InputManager.moveJoystick.position.x, 0, InputManager.moveJoystick.position.y));
                movement.y = 0.0f;
                movement.Normalize();

                doOnece = 0;

                // Casts from head height along the move direction for 5 units against layer mask
                // 1; the target stops at a hit, otherwise it lies 5 units ahead.
                Vector3 detectPos = trans.position + Vector3.up * character.height;
                RaycastHit hitInfo;
                if (Physics.Raycast(detectPos, movement, out hitInfo, 5, 1))
                {
                    targetLocation = hitInfo.point;
                }
                else
                {
                    targetLocation = trans.position + movement * 5f;
                }

                // Example: the stick goes from (1,0) to (0.8,0.6), a change of 0.6 on Y. If 0.2 s
                // or more has passed, the new direction is stored and, outside the scene flag,
                // sent. With the direction steady, a resend happens every 0.5 s through
                // SendMessage, which inside the scene only sends after a 5-unit move.
                if (Mathf.Abs(X - stroeJoystickX) > 0.1 || Mathf.Abs(Y - stroeJoystickY) > 0.1)
                {
                    if (Time.time - storeTime >= 0.2)
                    {
                        stroeJoystickX = X;
                        stroeJoystickY = Y;
                        if (!PlayerManager.isInScene)
                        {
                            SendMessage();
                        }
                        storeTime = Time.time;
                    }
                }
                else
                {
                    if (Time.time - storeTime >= 0.5)
                    {
                        storeTime = Time.time;
                        SendMessage();
                    }
                }
                JoyMove(targetLocation);
            }
        }

        if (militaryData.state == (int)STATE.MOVE && Control.taskManager != null)
        {
            // Exploration and fixed-prop tasks are checked on every frame the player is moving.
            Control.taskManager.TrackExploreOrFixedPropTask();
        }

    }

    void LateUpdate()
    {
        LateAction();

        // More than 2 s since the last hit ends the combo display; -1 makes the next HandleBattle
        // start again at 1.
        if (Time.realtimeSinceStartup - lastHitTime > 2 && iBattleCount > 0)
        {
            iBattleCount = -1;
            Control.fightGUI.ModifyBattleNumber(iBattleCount);
        }
    }

    //此方法用于摇杆和鼠标右键
    bool IsCanMoveInCurrState()
    {
        if (stateMachine.isInState(EStatus.EAttack))
        {
            AttackStatus attackStatus = (AttackStatus)stateMachine.CurrentState;
            attackStatus.ClearAttackQueue();
        }

        if (mountState != null && !mountState.HadCheckPos)
        {
            return false;
        }

        return (militaryData.state & (int)EStatus.ECanNotMove) == 0;
    }

    //此方法用于鼠标右键
    bool IsCanAttackInCurrState()
    {
        if (militaryData.state == (int)EStatus.EDie)
        {
            return false;
        }
        if (militaryData.state == (int)EStatus.EJump)
        {
            return false;
        }

        return true;
    }
    /// <summary>
    /// 处理点击是否继续执行
    /// </summary>
    private bool HandlerClickEntry(TouchObject obj)
    {
        bool result = false;
        //设置射线未击中状态,避免走之前的逻辑
        Control.sceneManager.isHasRay = false;
        if (obj != null && obj.hasTouch)
        {
            bool sameTarget = obj.script.GetData().id == obj.lastSelectObjectID;
            if (!sameTarget)
            {
                result = false;
                //awake之后用户选择另一个对象再次点击不继续执行,先设置为选择态
            }
            else if (obj.type == ActorManager.ACTOR_MONSTER || obj.type == ActorManager.ACTOR_OTHER_PLAYER)
            {
                result = true;
                //二次点击并且为怪物或者玩家,继续执行
            }
            else
            {
                result = false;//二次点击但不为怪物或者玩家,不继续执行
            }
            return result;
        }
        //否则继续执行,将目标点击
        else
        {
            result = true;
        }
        return result;
    }

    private void TouchMove()
    {
        Vector3 direction = targetLocation - trans.position;
        direction.y = 0f;//避免调试中，人物飞行
        // Within 0.1 units horizontally (squared 0.01) the player just idles. Otherwise a running
        // MoveStatus is retargeted in place rather than restarted.
        if (direction.sqrMagnitude <= 0.01f)
        {
            Idle(0f);
            return;
        }

        if (stateMachine.isInState(EStatus.EMove))
        {
            MoveStatus moveStatus = (MoveStatus)stateMachine.CurrentState;
            moveStatus.ModifyGoal(targetLocation, null);
        }
        else
        {
            stateMachine.Move(this, targetLocation);
        }
    }

    private void JoyMove(Vector3 targetPos)
    {
        // Hides the click-to-move marker, then either retargets the running MoveStatus or starts a
        // new move.
        Control.actorManager.moveTarget.SetActive(false);
        if (stateMachine.isInState(EStatus.EMove))
        {
            MoveStatus moveStatus = (MoveStatus)stateMachine.CurrentState;
            moveStatus.ModifyGoal(targetLocation, null);
        }
        else
        {
            stateMachine.Move(this, targetLocation);
        }
    }
    private void FaceJoystick()
    {
        // Uses the raw stick axes as a world direction and ignores the camera; a magnitude of 0.1
        // or less leaves facing unchanged.
        Vector3 vec3 = new Vector3(X, 0, Y);
        if (vec3.magnitude > 0.1)
        {
            trans.forward = vec3.normalized;
        }
    }

    public void SetSelect(bool ok)
    {

    }

    public void FaceToNPC(Transform tr)
    {
        // Packs the NPC's x and z into a Vector2, the form FaceTarget takes.
        Vector2 vec2 = new Vector3(tr.position.x, tr.position.z);
        FaceTarget(vec2);
    }

    public void CheckDowaypoint(long id, NPCState npcState)
    {
        // Only the NPC whose id matches the pending submitNPCID triggers pathing; the id is
        // cleared so it fires once.
        if (id != Control.npcManager.submitNPCID)
        {
            return;
        }
        if (Control.npcManager.submitNPCID > 0 && npcState != null)
        {
            Control.npcManager.submitNPCID = 0;
            Control.npcManager.targetNPC = npcState.npc;
            npcState.npc.checkFindroad = true;
            DoWaypoint(npcState.transform.position, null);
        }
    }

    public bool DoWaypoint(Vector3 pos, GameObject target = null,float range = -1)
    {
        // When mounted, the mount does the pathfinding and the player's agent is not touched.
        if (mountState != null)
        {
            if (mountState.DoWaypoint(pos, target, range))
            {
                isDoingWaypoint = true; 
                wayPos = pos;
                wayTarget = target;
                wayRange = range;
                SyncWaypoint();
                stateMachine.ChangeState(new WaypointStatus(this, pos, true, target, range));
                return true;
            }
            else
            {
                // A refused destination leaves the agent off again unless a path is running.
                if (!isDoingWaypoint)
                {
                    mountState.StopDoWaypoint();
                }
                return false;
            }
        }
        if (nma != null)
        {
            // The agent must be enabled before SetDestination; its speed follows the player's move
            // speed.
            nma.enabled = true;
            nma.speed = PlayerManager.player.fMoveSpeed;
            if (nma.SetDestination(pos))
            {
                isDoingWaypoint = true;
                wayPos = pos;
                wayTarget = target;
                wayRange = range;
                SyncWaypoint();
                stateMachine.ChangeState(new WaypointStatus(this, pos, true, target, range));
                return true;
            }
            // A refused destination leaves the agent off again unless a path is running.
            if (!isDoingWaypoint)
            {
                nma.enabled = false;
            }
        }
        return false;
    }

    public override void StopDoWaypoint()
    {
        // Does nothing unless a path is running. Setting the target to the current position and
        // sending it reports the stop; the agent is told to Stop only while enabled.
        if (isDoingWaypoint)
        {
            isDoingWaypoint = false;
            targetLocation = trans.position;
            SendMessage();
            if (mountState != null)
            {
                mountState.StopDoWaypoint();
            }
            if (nma != null)
            {
                if (nma.enabled)
                {
                    nma.Stop();
                }
                nma.enabled = false;
            }
        }
    }

    public void SyncWaypoint()
    {
        if (nma == null || !isDoingWaypoint)
        {
            return;
        }
        // steeringTarget is the agent's next corner. Inside 1 unit (squared distance below 1) the
        // final destination is reported instead. The send happens only outside the scene flag.
        targetLocation = nma.steeringTarget;
        float dis= Vector3.SqrMagnitude(targetLocation - trans.position);
        if (dis < 1f)
        {
            targetLocation = nma.destination;
        }
        if (!PlayerManager.isInScene)
        {
            SendMessage();
        }
    }

    public void ActiveWeaponEffect()
    {
    }

    /// <summary>
    /// Ids of monsters whose alert zone holds the player; while any are listed, ChangeState keeps
    /// the battle flag on.
    /// </summary>
    protected List<long> enemyInAlert;
    /// <summary>
    /// 触发警戒
    /// </summary>
    /// <param name="monsterId"></param>
    /// <param name="isBoss"></param>
    /// <param name="isIn"></param>
    public void TriggerAlert(long monsterId, bool isBoss, bool isIn)
    {
        // Entering adds an id once and plays boss music for a boss. The first alert while idle
        // re-enters idle in battle mode. Leaving removes the id, and the last removal returns to
        // peaceful idle only when not in battle.
        if (isIn)
        {
            if (!enemyInAlert.Contains(monsterId))
            {
                if (isBoss)
                {
                    Control.audioManager.PlayMusic(EMUSIC_TYPE.EMUSIC_BOSS);
                }

                if (enemyInAlert.Count == 0 && militaryData.state == (short)EStatus.EIdle)
                {
                    ChangeState((int)EStatus.EIdle, true);
                }
                enemyInAlert.Add(monsterId);
            }
        }
        else
        {
            if (enemyInAlert.Contains(monsterId))
            {
                enemyInAlert.Remove(monsterId);
                if (enemyInAlert.Count < 1 && militaryData.state == (short)EStatus.EIdle && !isInBattle)
                {
                    ChangeState((int)EStatus.EIdle, false);
                }
            }
        }
    }

    public float ExitBattleTime { get { return fFightingTime; } }
    public override void ExitBattle()
    {
        // After the base exit, the player drops to peaceful idle only when no monster is still
        // alerted.
        base.ExitBattle();
        if (enemyInAlert.Count < 1 && militaryData.state == (short)EStatus.EIdle)
        {
            ChangeState((int)EStatus.EIdle, false);
        }
    }

    public void SetMove(float x, float y, float z)
    {
        targetLocation.x = x;
        targetLocation.y = y;
        targetLocation.z = z;
        // The marker is shown only when the touch hit no object, but it is moved to the target
        // either way.
        if (!SceneManager.touchObject.hasTouch)
        {
            Control.actorManager.moveTarget.SetActive(true);
        }
        Control.actorManager.moveTarget.transform.position = targetLocation;
        stateMachine.Move(this, targetLocation);

        if (!PlayerManager.isInScene)
        {
            SendMessage();
        }
    }

    /// <summary>
    /// 完成寻路任务之后
    /// </summary>
    public void SyncCurrPos()
    {
        targetLocation = trans.position;
        SendMessage();
    }

    /// <summary>
    /// Outside isInScene every call sends a message with the scene id, role id, current x/z, target
    /// x/z and match time, and in guild PvP it also asks for nearby entities every 5 units moved.
    /// Inside isInScene it sends only after a 5-unit move, carrying the previous and current x/z: a
    /// move from (0,0) to (3,4) has squared distance 25 and sends.
    /// </summary>
    public void SendMessage()
    {
        if (!PlayerManager.isInScene)
        {
            //开始位置同步
            Message mess = new Message((short)2217);
            mess.PutLong(SceneManager.sceneID);
            mess.PutInt((int)militaryData.id);
            mess.PutFloat(trans.position.x);
            mess.PutFloat(trans.position.z);
            mess.PutFloat(targetLocation.x);
            mess.PutFloat(targetLocation.z);
            mess.PutLong(Utils.GetMatchTime());
            Control.playerManager.HandleMove(true, mess);

            if (needToGetEntityAround)
            {
                if ((trans.position - lastSyncPos).sqrMagnitude >= 25f)
                {
                    Control.actorManager.HandleGetEntityAround(true, null);
                    lastSyncPos = trans.position;
                }
            }
        }
        else
        {
            if ((trans.position - lastSyncPos).sqrMagnitude < 25f)
            {
                return;
            }

            Message msg = new Message((short)2103);
            msg.PutInt((int)militaryData.id);
            msg.PutFloat(lastSyncPos.x);
            msg.PutFloat(lastSyncPos.z);
            msg.PutFloat(trans.position.x);
            msg.PutFloat(trans.position.z);
            msg.PutLong(Utils.GetMatchTime());
            Control.playerManager.HandleMove(true, msg);
            lastSyncPos = trans.position;
        }
    }

    public override void ChangeState(int _state, bool isinbattle = false)
    {
        // Any alerted monster forces the battle flag on. Move or Die interrupts collection,
        // mechanisms, fixed props, homeland actions and pet catching; ECanNotMove interrupts only
        // the last two.
        isinbattle = isinbattle || enemyInAlert.Count > 0;

        //ChangeState只是把状态标示设置为Idle Move Battle等，而IdleStatus，MoveStatus才是真正改变动画的操作
        base.ChangeState(_state, isinbattle);

        if (_state == (int)EStatus.EMove || _state == (int)EStatus.EDie)
        {
            if (CollectionManager.STATE_COLLECTING)
            {
                Control.collectionManager.StopCollection();
            }
            if (MechanismManager.IsUsingMechanism)
            {
                Control.mechanismManager.InterruptCurrUsingMechanism();
            }
            if (TaskManager.STATE_FIXED_PROP)
            {
                Control.taskManager.StopFixedProp();
            }

            Control.homelandManager.InteruptStealOrFishing();
            PlayerManager.petManager.InterruptCatchPet();
        }
        else if (_state == (int)EStatus.ECanNotMove)
        {
            Control.homelandManager.InteruptStealOrFishing();
            PlayerManager.petManager.InterruptCatchPet();
        }
    }

    public override void SetCurrMount(GameObject mount, MountState state, BornSync born)
    {
        // Null arguments are ignored. A running path is stopped, the mount is applied, and the
        // path is replayed so the mount's pathfinding takes over.
        if (mount == null || state == null)
        {
            return;
        }
        if (isDoingWaypoint)
        {
            StopDoWaypoint();
            base.SetCurrMount(mount, state, born);
            DoWaypoint(wayPos, wayTarget,wayRange);
        }
        else
        {
            base.SetCurrMount(mount, state, born);
        }
    }

    public bool AutoAttack
    {
        get
        {
            return isAiEnable;
        }
        set
        {
            isAiEnable = value;
            // Enabling widens alert and chase radius to 1000, records where battle began, resets
            // the hate data and loads the behavior tree once. Disabling restores both radii from
            // basicAttr, stops any path and idles when free to move or hurt.
            if (isAiEnable)
            {
                militaryData.fAlert = 1000;
                militaryData.fChaseRadius = 1000;
                enterBattlePos = trans.position;
                ResetHarted();
                if (bt == null)
                {
                    bt = Control.behaviorTreeManager.GetBT("partner_huangyueying.ai");
                }
            }
            else
            {
                militaryData.fAlert = PlayerManager.basicAttr.fAlert;
                militaryData.fChaseRadius = PlayerManager.basicAttr.fChaseRadius;
                StopDoWaypoint();
                if ((militaryData.state & EStatus.ECanNotMove.GetHashCode()) == 0 || militaryData.state == (int)EStatus.EHurt)
                {
                    Idle();
                }
            }
        }
    }

    /// <summary>
    /// Equip slot of the skill SelectSkill picked; 0 is the basic attack slot.
    /// </summary>
    int iSelectedSkillEquipPos = 0;
    public int SelectedSkillEquipPos { get { return iSelectedSkillEquipPos; } }

    public override bool SelectSkill(int skill)
    {
        //自己已经选择了技能
        if (iSelectedSkill > 0) return true;

        // When the base pick fails, roughly 90% of the time slots from 1 up are scanned for the
        // first skill that is off cooldown and castable. Otherwise, or when none qualifies, it
        // falls back to initiativeSkillData[0] and slot 0, and false comes back only if even that
        // cannot be cast. Warnings are suppressed throughout.
        if (!base.SelectSkill(skill))
        {
            int iresult = -1;
            if (UnityEngine.Random.value > 0.1f)
            {
                int idx = -1;
                float cold = 0f;
                int skillId = -1;
                for (int i = 1; i < PlayerManager.skillEquip.Length; i++)
                {
                    idx = PlayerManager.skillEquip[i];
                    if (idx == -1)
                        continue;
                    skillId = PlayerManager.initiativeSkillData[idx].iSkillId;
                    cold = Control.skillManager.GetSkillColdTime(skillId);
                    iSelectedSkillEquipPos = i;
                    if (!IsSkillCold(skillId, cold) && IsSkillCanCast(Control.skillManager.GetSkill(skillId), false))
                    {
                        iresult = skillId;
                        break;
                    }
                }
            }
            //普通攻击
            if (iresult == -1)
            {
                iresult = PlayerManager.initiativeSkillData[0].iSkillId;
                iSelectedSkillEquipPos = 0;
            }
            if (!IsSkillCanCast(Control.skillManager.GetSkill(iresult), false))
            {
                return false;
            }
            iSelectedSkill = iresult;
            fSkillRange = Control.skillManager.GetSkillRange(iSelectedSkill);
        }
        return true;
    }

    public void DischargeSkill(int index)
    {
        // Skill-button entry point. A press more than BATTER_ATTACK_TIME after the last attack
        // resets every chain. Switching to another chain resets the previous one. For chain
        // [A,B,C], presses inside the window give A, B, C, then A again.
        if (index < 0 || index >= PlayerManager.initiativeSkillData.Length)
        {
            return;
        }

        SkillData data = PlayerManager.initiativeSkillData[index];
        int skillId = data.iSkillId;
        if ((Time.time - lastAttackTime) > BATTER_ATTACK_TIME)
        {
            ClearActionsData();
        }
        if (actionSkills.ContainsKey(skillId))
        {
            int correctSkill = actionSkills[skillId].GetCorrectSkill();
            if (skillId != lastSelectedSkill && actionSkills.ContainsKey(lastSelectedSkill))
            {
                actionSkills[lastSelectedSkill].Clear();
            }
            lastSelectedSkill = skillId;
            DischargeSkill(Control.skillManager.GetSkill(correctSkill), index);
        }
    }

    public void HandleBattle()
    {
        // Hits within 2 s of the previous one raise the count. Hits at 0, 1.5 and 3.0 s give 1, 2,
        // 3; then LateUpdate sets -1 after 5.0 s, and a hit at 6 s shows 1.
        if (iBattleCount <= 0)
        {
            iBattleCount = 1;
        }
        else
        {
            if (Time.realtimeSinceStartup - lastHitTime <= 2)
            {
                iBattleCount++;
            }
        }
        Control.fightGUI.ModifyBattleNumber(iBattleCount);
        lastHitTime = Time.realtimeSinceStartup;
    }

    void DischargeSkill(Skill skill, int index)
    {
        // Works on a cloned skill so the shared skill object is left alone. Attack time is the
        // action length plus any charge time. AffectAttack is told whether this press falls inside
        // the combo window. A result of 0 extends the window by this attack's time; a positive
        // result steps the chain back. A negative result falls through to moving or attacking.
        if (skill != null)
        {
            if (IsSkillCanCast(skill))
            {
                AttackSync syncData = new AttackSync();
                syncData.lRoleId = militaryData.id;
                syncData.iSkillId = skill.iSkillId;
                syncData.iSkillIndex = index;
                syncData.iEquipPos = PlayerManager.initiativeSkillData[index].iEquipPos;
                syncData.isSync = false;
                syncData.isBatterSkill = false;
                bool needToMove = false;
                syncData.skill = Skill.Clone(skill);
                syncData.fAttackTime = Control.skillManager.GetActionLength(syncData.skill.iCastAction, militaryData.strModel);
                if (syncData.skill.fChargeTime > 0)
                {
                    syncData.fAttackTime += syncData.skill.fChargeTime;
                }
                syncData.goalPos = AutomaticSelectTarget(skill.fAttackRange, skill.targetType, ref needToMove, ref syncData.lTarget);

                int result = stateMachine.AffectAttack(syncData, needToMove, Time.time - lastAttackTime <= BATTER_ATTACK_TIME);
                if (result >= 0)
                {
                    if (result == 0)
                    {
                        BATTER_ATTACK_TIME += syncData.fAttackTime;
                    }
                    else
                    {
                        actionSkills[lastSelectedSkill].RemoveBattleSkillAffect();
                    }
                    return;
                }


                if (needToMove)
                {
                    //濒死和地狱冰火状态下不可移动
                    if (!Mechanic.IsCanMove(militaryData.iMechanic))
                    {
                        return;
                    }
                    if (isDoingWaypoint)
                    {
                        StopDoWaypoint();
                    }
                    // goalPos stores x and z in a Vector2, so its .y is world z.
                    Vector3 targetDir = new Vector3(syncData.goalPos.x, trans.position.y, syncData.goalPos.y) - trans.position;
                    // The approach stops short of the target by the range minus a margin of
                    // min(20% of range, 1). For a target 10 away with range 3: 10 − 3 + 0.6 = 7.6,
                    // ending 2.4 from the target.
                    float length = targetDir.magnitude - skill.fAttackRange + Mathf.Min(syncData.skill.fAttackRange * 0.2f, 1);
                    targetLocation = trans.position + length * targetDir.normalized;
                    stateMachine.Move(this, targetLocation, syncData);
                    SendMessage();
                }
                else
                {
                    if (isDoingWaypoint)
                    {
                        StopDoWaypoint();
                        targetLocation = trans.position;
                        SendMessage();
                    }
                    stateMachine.ChangeState(new AttackStatus(this, syncData));
                }
            }
            else
            {
                // A failed cast steps the chain index back by one, not below 0.
                actionSkills[lastSelectedSkill].RemoveBattleSkillAffect();
            }
        }
    }

    public void ModifyAttackTime(float attTime)
    {
        // Opens a combo window of the given attack time plus 0.2 s from now.
        lastAttackTime = Time.time;
        BATTER_ATTACK_TIME = attTime + 0.2f;
    }

    public void  HandleAttackTargetDeath(long target)
    {
        if (stateMachine.CurrentState is AttackStatus)
        {
            AttackStatus attackStatus = (AttackStatus)stateMachine.CurrentState;
            if (attackStatus != null)
            {
                attackStatus.HandleTargetDie(target);
            }
        }
        else if (stateMachine.CurrentState is MoveStatus)
        {
            MoveStatus moveStatus = (MoveStatus)stateMachine.CurrentState;
            if (moveStatus != null)
            {
                moveStatus.HandleTargetDie(target);
            }
        }
    }

    //有新目标返回false
    public bool ModifyAttackTarget(ref AttackSync currAtt, ref List<AttackSync> attQueue)
    {
        // Re-picks the target for the current attack and copies it into every queued attack.
        // Returns true when already in range, false when it starts an approach or cannot move
        // (then idles). When approaching with more than one queued, the first queued entry is
        // dropped and the rest are moved into the new MoveStatus.
        if (currAtt == null || currAtt.skill == null)
        {
            return false;
        }
        bool needToMove = false;
        currAtt.goalPos = AutomaticSelectTarget(currAtt.skill.fAttackRange, currAtt.skill.targetType, ref needToMove, ref currAtt.lTarget);
        if (attQueue != null)
        {
            foreach (AttackSync syncData in attQueue)
            {
                if (syncData == null) continue;
                syncData.lTarget = currAtt.lTarget;
                syncData.goalPos = currAtt.goalPos;
                syncData.needModifyTarget = false;
            }
        }

        if (needToMove)
        {
            if (Mechanic.IsCanMove(militaryData.iMechanic))
            {
                if (isDoingWaypoint)
                {
                    StopDoWaypoint();
                }

                Vector3 targetDir = new Vector3(currAtt.goalPos.x, trans.position.y, currAtt.goalPos.y) - trans.position;
                float length = targetDir.magnitude - currAtt.skill.fAttackRange + Mathf.Min(currAtt.skill.fAttackRange * 0.2f, 1);
                targetLocation = trans.position + length * targetDir.normalized;
                stateMachine.Move(this, targetLocation, currAtt);
                if (attQueue != null && attQueue.Count > 1)
                {
                    attQueue.RemoveAt(0);
                    MoveStatus moveStatus = (MoveStatus)stateMachine.CurrentState;
                    if (moveStatus != null)
                    {
                        foreach (AttackSync syncData in attQueue)
                        {
                            moveStatus.AddAttackQueue(syncData);
                        }
                    }
                }
                SendMessage();
            }
            else
            {
                Idle();
            }
            return false;
        }
        else
        {
            return true;
        }
    }

    //技能释放的条件
    bool IsSkillCanCast(Skill skill, bool showWrong = true)
    {
        if (skill == null)
        {
            return false;
        }
        bool isCanCast = true;

        string warningInfo = string.Empty;

        // The checks run in order and the first failure supplies the warning. MP cost comes from
        // SkillMpDepletion, and showWrong false keeps AI selection silent.
        if (!IsCanAttackInCurrState())
        {
            warningInfo = string.Format("<color={0}>当前状态下不可攻击!</color>", Utils.ColorToHex(CommonText.textColors[9])); ;
            isCanCast = false;
        }
        else if (!Mechanic.IsCanAct(militaryData.iMechanic, skill.bigType))
        {
            warningInfo = string.Format("<color={0}>攻击限制中</color>", Utils.ColorToHex(CommonText.textColors[9]));
            isCanCast = false;
        }
        else if (Mechanic.IsForbiddenSkill(militaryData.iMechanic))
        {
            warningInfo = string.Format("<color={0}>禁魔状态中</color>", Utils.ColorToHex(CommonText.textColors[9]));
            isCanCast = false;
        }
        else if (militaryData.iCurMP < SkillMpDepletion(skill.iDepletionRadix, skill.iDepletionRatio))
        {
            warningInfo = string.Format("<color={0}>魔法值不足</color>{1}", Utils.ColorToHex(CommonText.textColors[9]), SkillMpDepletion(skill.iDepletionRadix, skill.iDepletionRatio));
            isCanCast = false;
        }
        else if (IsSkillCold(skill.iSkillId, skill.fColdTime))
        {
            warningInfo = string.Format("<color={0}>技能冷切中</color>", Utils.ColorToHex(CommonText.textColors[9]));
            isCanCast = false;
        }
        if (!isCanCast && showWrong)
        {
            Control.fightGUI.FlyGetRewardString(warningInfo, 1.5f);
        }
        return isCanCast;
    }

    public override void SetNameColor()
    {
        myNameColor = new Color(1, 1, 1);
    }


    public override void ResetIsShowName()
    {
        // Invisible always hides the name. Inside the scene the name shows unless the fixed-prop
        // button is up; outside it stays hidden.
        if (isInvisible)
        {
            isShowName = false;
            return;
        }
        if (PlayerManager.isInScene)
        {
            isShowName = true;
            //如果是定点物件
            if (isShowFixedPropBtn)
            {
                isShowName = false;
            }
        }
        else
        {
            isShowName = false;
        }
    }
    //组队跟随
    public override void FinishMoveToNextGoal()
    {
        //组队移动时清除点击的特效
        Control.actorManager.moveTarget.SetActive(false);
        // Inside the scene the sync is distance-gated, so short team steps send nothing.
        if (PlayerManager.isInScene)
        {
            SendMessage();
        }
    }

    public void FindMonster()
    {
        // Stops any running path before the actor manager searches for a monster.
        if (isCanMechanicMove && IsCanMoveInCurrState())
        {
            StopDoWaypoint();
            Control.actorManager.FindMonster();
        }
        else
        {
            Control.guiManager.OpenGUI(new TipsInfoGUI(1, 2, "当前状态无法移动", Color.red, false));
        }
    }

    public void DisplayRevival()
    {
        //不是死亡无法复活
        if (militaryData.state != (int)STATE.DIED)
        {
            return;
        }

        // 关闭视角
        IntoSpectatorMode(false);

        isCanMechanicMove = true;
        Control.fightGUI.ShiftPerspective = false;
        ResultantManager.DisplayReliveEffect(gameObject);
        ResetIsShowName();

        animationControl.StopAll();
        ActiveComponents(true);
        Idle();
    }


    /// <summary>
    /// 进入或退出上帝視角
    /// </summary>
    public void IntoSpectatorMode(bool isIn,bool hideSelf=false)
    {
        // Repeating the current mode is a no-op. Entering creates or reuses the avatar at the
        // player's position and points the camera at it at the current distance. It also sets
        // every MilitaryState's local player to the avatar and can hide this object, which stops
        // its Update. Leaving reverses each step.
        if (isSpectatorMode == isIn)
        {
            return;
        }
        isSpectatorMode = isIn;
        FightGUI.isAvatarBody = isIn;
        FightGUI.isInSpectatorMode = isIn;

        if (isIn)
        {
            if (AvatarBody == null)
            {
                AvatarBody = Control.downloader.CopyGameObject(militaryData.strModel);
                AvatarBody.name = militaryData.strName;
                AvatarBody.transform.position = trans.position;
                AvatarState state = AvatarBody.AddComponent<AvatarState>();
                state.InitData(militaryData.fMoveSpeed, militaryData.strModel, militaryData.strSkinTex);
            }
            else
            {
                AvatarBody.SetActive(true);
                AvatarBody.transform.position = trans.position;
                AvatarState state = AvatarBody.GetComponent<AvatarState>();
                if (state != null)
                {
                    state.Idle();
                }
            }

            float dist = Control.sceneManager.GetCameraDist();
            Control.sceneManager.SetCamera(AvatarBody.transform, dist, AvatarBody.transform.position ,-1f);
            // 隐藏攻击范围指示
            Control.sceneManager.SetTargetFlag(true);

            //这里需要将boss以及其他角色的目标设置为Avatar
            foreach(IMonoBehaviour mbehaviour in Control.actorManager.allActorScript.Values)
            {
                if (mbehaviour != null && mbehaviour is MilitaryState)
                {
                    ((MilitaryState)mbehaviour).SetLocalPlayer(AvatarBody.transform);
                }
            }
            if (hideSelf)
            {
                this.gameObject.SetActive(false);
            }
        }
        else
        {
            if (AvatarBody != null)
            {
                AvatarBody.SetActive(false);
            }

            float dist = Control.sceneManager.GetCameraDist();
            Control.sceneManager.SetCamera(trans, dist, trans.position ,-1f);
            Control.sceneManager.SetTargetFlag(false);

            foreach (IMonoBehaviour mbehaviour in Control.actorManager.allActorScript.Values)
            {
                if (mbehaviour != null && mbehaviour is MilitaryState)
                {
                    ((MilitaryState)mbehaviour).SetLocalPlayer(trans);
                }
            }

            if (!gameObject.activeSelf)
            {
                this.gameObject.SetActive(true);
            }
        }
    }

    public Transform GetLocalTrans()
    {
        if (isSpectatorMode && AvatarBody != null)
        {
            return AvatarBody.transform;
        }
        return trans;
    }

    public override void PvpReset(bool isFirst, bool recover = true)
    {
        // Spectator mode is left before the base reset so the reset applies to the real player.
        IntoSpectatorMode(false);
        base.PvpReset(isFirst, recover);
    }

    public override float DisplayDie(EDieType dieType, long lkiller,ref Vector3 goal)
    {
        // Clears the death warning and posts a chat line when the killer is found. A 5 s countdown
        // starts when death ejects from a scene that is not the city.
        Control.fightGUI.IsDeathWarning = false;
        GameObject killer = Control.actorManager.FindActor(lkiller);
        if (killer)
        {
            ChatSystemManager.HandleLoaclMessage(string.Format("你被{0}杀死了!", killer.name), null, ChatMessageChannel.EMSGTYPE_SYSTEM);
        }
        if (Control.sceneManager.isDeathToExit && Control.sceneManager.bigType != (short)EScene.EScene_City)
        {
            Control.fightGUI.fFubenCountDownTime = 5;
        }
        return base.DisplayDie(dieType, lkiller, ref goal);
    }


    protected void ClearActionsData()
    {
        foreach (ActionSkill curSkill in actionSkills.Values)
        {
            curSkill.Clear();
        }
    }

    /// <summary>
    /// Lower score wins and the search starts at 400; ties go to the later candidate. Scores use
    /// squared distances. With range 10, an actor 15 away in the cone scores 100 + 225 = 325 and
    /// can win, while one 25 away in the cone scores 200 + 625 = 825 and cannot. Mechanisms report
    /// -2 as the target. The self-position type skips the search and returns the point ahead.
    /// </summary>
    protected Vector2 AutomaticSelectTarget(float range, byte targetType, ref bool needToMove,ref long target)
    {
        if (range <= 0)
        {
            // A range of zero or less becomes 1, so the default goal lies one unit ahead of the
            // player, or of the mount when mounted.
            range = 1;
        }
        Vector3 selectedPos = trans.position + trans.forward * range;
        if (mountState != null)
        {
            Transform tf = mountState.transform;
            if (tf)
            {
                selectedPos = tf.position + tf.forward * range;
            }
        }

        Vector3 goal = new Vector3(selectedPos.x, selectedPos.y, selectedPos.z);

        float distance = 400;
        long selectedTarget = -1;

        bool isPositive = targetType == (byte)SkillType.ST_Friend;

        if (targetType != (byte)SkillType.ST_SelfPos)
        {
            foreach (MechanismState mecha in MechanismManager.CollisionMechanisms)
            {
                if (!mecha.collider)
                {
                    continue;
                }

                float dist = Vector3.SqrMagnitude(trans.position - mecha.transform.position);

                // Mechanisms beyond 3× range are skipped. Inside the front cone they score dist,
                // or 200 + dist past the range; outside the cone 500 never beats the 400 start.
                if (dist > range * 3 * range * 3)
                {
                    continue;
                }

                Vector3 closestPos = mecha.collider.ClosestPointOnBounds(base.transform.position);

                float dis = 500;
                float angle = AngleWithTarget(closestPos);

                if (angle < Config.CLOSE_ATTACK_CORRECTION_ANGLE)
                {
                    if (dist > range * range)
                    {
                        dis = 200 + dist;
                    }
                    else
                    {
                        dis = dist;
                    }
                }

                if (distance >= dis)
                {
                    distance = dis;
                    goal.x = closestPos.x;
                    goal.y = closestPos.y;
                    goal.z = closestPos.z;
                    selectedTarget = -2;
                }
            }

            foreach (IMonoBehaviour mb in Control.actorManager.allActorScript.Values)
            {
                if (mb is MilitaryState)
                {
                    MilitaryState state = (MilitaryState)mb;
                    if (state == null)
                    {
                        continue;
                    }
                    float dist = Vector3.SqrMagnitude(trans.position - state.gameObject.transform.position);
                    if (dist > range * 3 * range * 3)
                    {
                        continue;
                    }

                    if (state.GetData().id == militaryData.id)
                    {
                        continue;
                    }

                    if (state.IsDead)
                    {
                        continue;
                    }
					// Team members count as friendly (1). Others are judged by TargetType on their
					// camp, where 0 means neither friend nor foe, and a friendly skill accepts
					// only friends while other skills accept only non-friends.
					int iResult = -1;
					if(Control.groupManager.IsInTeam((int)state.GetData().id))
					{
						iResult = 1;
					}
					else
					{
                        iResult = TargetType(((Military)state.GetData()).iCamp);
					}
                    if (iResult == 0)
                    {
                        continue;
                    }

                    //增益类技能无法作用于增益否
                    if (isPositive != (iResult == 1))
                    {
                        continue;
                    }

                    float dis = 500;
                    Vector3 enemyPos = state.gameObject.transform.position;
                    float angle = AngleWithTarget(enemyPos);
                    // Within 2× range, an actor inside range and the cone scores dist, otherwise
                    // 100 + dist. Beyond 2× range only the cone counts, at 200 + dist. With range
                    // 2, an actor 1.5 away in the cone scores 2.25 and beats one 3 away outside it
                    // at 109.
                    if (dist <= 4 * range * range)
                    {
                        if (dist < range * range && angle < Config.CLOSE_ATTACK_CORRECTION_ANGLE)
                        {
                            dis = dist;
                        }
                        else
                        {
                            dis = 100 + dist;
                        }
                    }
                    else
                    {
                        if (angle < Config.CLOSE_ATTACK_CORRECTION_ANGLE)
                        {
                            dis = 200 + dist;
                        }
                    }
                    if (distance >= dis)
                    {
                        distance = dis;
                        goal.x = enemyPos.x;
                        goal.y = enemyPos.y;
                        goal.z = enemyPos.z;
                        selectedTarget = state.GetData().id;
                    }
                }
            }

            if (selectedTarget != -1)
            {
                // With a winner farther than range, needToMove is set and target stays unset;
                // otherwise target gets the id, or -2 for a mechanism.
                if (selectedTarget > -1 && Control.actorManager.FindActorScript(selectedTarget) != null)
                {
                    Control.actorManager.FindActorScript(selectedTarget).SetSelected(true);
                }
                float ran = range * range;
                if (Vector3.SqrMagnitude(trans.position - goal) >= ran)
                {
                    needToMove = true;
                    return new Vector2(goal.x, goal.z);
                }
                else
                {
                    target = selectedTarget;
                }

            }
        }
        return new Vector2(goal.x, goal.z);
    }

    /// <summary>
    /// Combo chain: the base skill followed by up to three follow-up ids, with -1 meaning none. If
    /// the skill is not found the list stays null and GetCorrectSkill returns -1.
    /// </summary>
    class ActionSkill
    {
        List<int> actionSkills = null;
        int iIndex = 0;

        public ActionSkill(int skillId)
        {
            Skill skill = Control.skillManager.GetSkill(skillId);
            if (skill == null)
            {
                return;
            }
            actionSkills = new List<int>();
            actionSkills.Add(skill.iSkillId);
            if (skill.iFirActionSkill!=-1)
            {
                actionSkills.Add(skill.iFirActionSkill);
            }
            if (skill.iSecActionSkill != -1)
            {
                actionSkills.Add(skill.iSecActionSkill);
            }
            if (skill.iThrActionSkill != -1)
            {
                actionSkills.Add(skill.iThrActionSkill);
            }
            // Starting at -1 makes the first GetCorrectSkill return the base skill; Clear restores
            // this.
            iIndex = -1;
        }

        public int GetCorrectSkill()
        {
            if (actionSkills == null || actionSkills.Count < 1)
            {
                return -1;
            }
            iIndex++;
            // The modulo wraps the chain: with three entries, calls return entries 0, 1, 2, 0.
            return actionSkills[iIndex % actionSkills.Count];
        }

        public void RemoveBattleSkillAffect()
        {
            iIndex--;
            if (iIndex<0)
            {
                iIndex = 0;
            }
        }

        public void Clear()
        {
            iIndex = -1;
        }
    }

}
