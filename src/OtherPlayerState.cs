/*
 * Drives another player's character as seen by this client. InitData builds the player's data from
 * a BornSync spawn message and registers the player with the team, arena and minimap managers.
 * Update and FrameCountAction then hide, re-show, re-sync or destroy it based on its distance to
 * the local player and on how long ago it last reacted. Two flags, mandatory stealth and safe-zone
 * hiding, suppress its GUI, and the Hide/Emerge overrides apply the same visibility to any mount.
 * OnGUI draws an HP bar only for a short window after the player is selected, and OnDestroy frees
 * the icons loaded for it.
 */
using UnityEngine;

/// <summary>
/// 其他玩家状态属性控制
/// </summary>
public class OtherPlayerState : MilitaryState
{
    /// <summary>
    /// Set while the player is out of range in a scene that syncs other players. FrameCountAction
    /// clears it once the player is back in range and sends one position request.
    /// </summary>
    private bool isNeedReqScenePos = false; // 是否需要请求玩家的新位置
	/// <summary>
	/// Read by FrameCountAction: while the player is in range and this is true, it is registered
	/// with VisibilityManager on each pass.
	/// </summary>
	public bool isBodyVisibleToCamera =  false;//身体是否可见
	private bool isMandatoryStealth = false;	// 强制隐身
	private bool isSafeZoneHide = false;				// 在安全区隐藏角色
    /// <summary>
    /// Seconds left to show the HP bar after selection, with -1 meaning idle. HandlerSelected sets
    /// it to 0.5, Update counts it down and OnGUI draws only while it is above zero.
    /// </summary>
    private float fSelectedTime;
    /// <summary>
    /// Budget before an out-of-range player is destroyed. Each far pass beyond the delete distance
    /// takes Config.TIMING_RECOVERY_TIME off it, and any in-range pass resets it to 5; with a step
    /// of 1, the fifth consecutive far pass destroys the player.
    /// </summary>
    public float fDeleteTime;

    // Use this for initialization
    void Awake()
    {
        InitComponent();
        gameObject.layer = Config.LAYER_OTHERPLAYER;
        // Starts the reaction clock from spawn, so the vanish check in Update has a base time.
        lastReactionTime = Time.time;           
        fSelectedTime = -1;
        fDeleteTime = 5;
    }

    // Use this for initialization
    void Start()
    {
        // Only in PlayerManager.isInScene mode does the first skinned mesh get a VisibilityTrigger
        // bound to this player's id.
        if (PlayerManager.isInScene)
        {
            SkinnedMeshRenderer smr = gameObject.GetComponentInChildren<SkinnedMeshRenderer>();
            if (smr != null)
            {
                VisibilityTrigger trigger = smr.gameObject.AddComponent<VisibilityTrigger>();
                trigger.Init(militaryData.id, this);
            }
        }
    }

    // Update is called once per frame
    void Update()
    {
        // When Action() fails, the vanish check and the HP-bar timer are both skipped for this
        // frame.
        if (!Action()) return;
        if (isDestroySelf) return;

        //角色消失逻辑
        if (PlayerManager.isInScene && Time.time - lastReactionTime > Config.ROLE_DELAY_TIME)
        {
            // In scene mode, once more than Config.ROLE_DELAY_TIME seconds pass without a
            // reaction, the player is flagged for destroy-sync; this repeats every frame while the
            // condition holds.
            Control.actorManager.SetDestroySyncState(militaryData.id);
        }
        // 血条显示时间
        if (fSelectedTime != -1)
        {
            fSelectedTime -= Time.deltaTime;
            ModifyHpRect();
            // If the player is dead when time runs out, the timer is not reset to -1 and keeps
            // falling below zero, so the halo stays on while OnGUI stops drawing the bar.
            if (fSelectedTime <= 0 && !IsDead)
            {
                fSelectedTime = -1;
                if (selectHalo != null)
                {
                    selectHalo.SetActive(false);
                }
            }
        }
    }

    void LateUpdate()
    {
        LateAction();
    }

    void OnGUI()
    {
        if (isDestroySelf) return;

        // 在安全区内
        if (isMandatoryStealth || isSafeZoneHide) return;

        // Players who are collecting get no overlay. Hallucination copies show the boss HP bar
        // through fightGUI instead of the timed bar.
        if (Draw())
        {
            if (militaryData.state == (int)Constant.EObjState.Collecting)
            {
                return;
            }

            if (!militaryData.isHallucination)
            {
                // 图像显示
                if (fSelectedTime > 0)
                {
                    DrawHpRect();
                }
            }
            else
            {
                 Control.fightGUI.DrawBossHP(militaryData.iCurHP, militaryData.iMaxHP);
            }
        }
    }

    /// <summary>
    /// 申请基本参数
    /// </summary>
    public override void InitData(BornSync state)
    {
        basicAttr = new BasicAttr(state);
        // Built before the loads below, because the title, VIP, guild and team steps all read
        // militaryData.
        militaryData = new OtherPlayer(state);  // 初始化人物属性

        LoadTitleTex();
        LoadVipTex();
        SetVipShowRect();
        ModifyGuidName(this.militaryData.strGuildName, this.militaryData.strGuildTex);

        // Team members get a 60x60 portrait and are handed to the group manager.
        if (Control.groupManager.IsInTeam((int)militaryData.id))
        {
            militaryData.texPhoto = Resource.GetIcon(militaryData.strIcon, 60, 60);
            Control.groupManager.InitMemberData(militaryData, gameObject, this);
        }

        // Invisibility is applied before base.InitData runs.
        if (state.isInvisible)
        {
            DisplayInvisible(true);
        }
        base.InitData(state);	// 初始参数设定

        if (PlayerManager.isInScene == false)
        {
            // 擂台数据
            if (Control.sceneManager.SceneLimit(SceneManager.EnumSceneLimitType.Athletics))
            {
                if (!militaryData.texPhoto)
                {
                    militaryData.texPhoto = Resource.GetIcon(militaryData.strIcon, 60, 60);
                }
                Control.athleticsManager.JoinAthletics(militaryData);

                // Arena players join the arena and are matched to the current PvP phase: readying
                // resets them, fighting starts them.
                if (PvpPromptGUI.iStatus == EPvpState.Readying)
                {
                    PvpReset(true, true);
                }
                else if (PvpPromptGUI.iStatus == EPvpState.Fighting)
                {
                    PvpBegin();
                }
            }

            if (PlayerManager.player.iTeamId == militaryData.iTeamId)
            {
                // 组队数据
                Control.groupManager.AddMemberData(militaryData, gameObject, this);
            }

            // 黑月岛hud图标
            if (!state.isInvisible)
            {
                // A BaseTargetType of -1 for the born camp puts the player on the minimap as evil;
                // any other result, or no local player state, puts it on as god. Invisible players
                // are left off the minimap.
                if (PlayerManager.playerState != null && PlayerManager.playerState.BaseTargetType(militaryData.iBornCamp) == -1)
                {
                    Control.sceneManager.miniMap.AddEvil(this);
                }
                else
                {
                    Control.sceneManager.miniMap.AddGod(this);
                }
            }
        }

        // 寻找目标光效
        MeshRenderer haloRenderer = selectHalo.GetComponent<MeshRenderer>();
        if (haloRenderer)
        {
            haloRenderer.material.mainTexture = Resource.selectedHalo[1];
        }
        // Snaps the shadow position to the terrain under the spawn point.
        ChangeCurrentPos(GetAbsTerrainPos(trans.position), true);// 我的影子位置

        // A player that spawns with HP at or below zero goes straight into DieStatus.
        if(militaryData.iCurHP <= 0)
        {
            stateMachine.ChangeState(new DieStatus(this, EDieType.Normal, -1, -1));
        }
        Control.actorManager.RemoveReqRole(militaryData.id);
    }

    /// <summary>;
    /// 设置名字颜色
    /// </summary>
    public override void SetNameColor()
    {
        // 密林追逐战特殊色
        myNameColor = new Color(161 / (float)255, 1, 0);
        if (PlayerManager.isInScene == false && PlayerManager.playerState != null)
        {
            if (PlayerManager.playerState.BaseTargetType(militaryData.iBornCamp) == -1)
            {
                myNameColor = Color.red;
            }
        }

        if (militaryData.isHallucination)
        {
            myNameColor = CommonText.textColors[7];
        }
    }

    // 重置是否显示主角名称
    public override void ResetIsShowName()
    {
        base.ResetIsShowName();
        // Hallucination copies always show their name, whatever the base rule decided.
        if (militaryData.isHallucination)
        {
            isShowName = true;
        }
    }

    /// <summary>
    /// 跟玩家主角之间的距离
    /// </summary>
    public override void FrameCountAction()
    {
        base.FrameCountAction();
        if (fDistWithLocalPlayer >= VisibilityManager.ROLE_HIDE_DISTANCE)
        {
            if (Control.sceneManager.SceneLimit(SceneManager.EnumSceneLimitType.SyncOtherPlayer))
            {
                isNeedReqScenePos = true;
            }

            // Deletion only counts down in scene mode (beyond ROLE_DES_DISTANCE_SCENE) or in
            // world-boss scenes (beyond ROLE_DES_DISTANCE_WILD). In other scenes a far player is
            // hidden but never removed by this countdown.
            if (PlayerManager.isInScene)
            {
                if (fDistWithLocalPlayer > Config.ROLE_DES_DISTANCE_SCENE)
                {
                    fDeleteTime -= Config.TIMING_RECOVERY_TIME;
                    if (fDeleteTime <= 0)
                    {
                        DestroySelf(false);
                        // The return skips Hide and the touch-target check for a player that was
                        // just destroyed.
                        return;
                    }
                }
            }
            else if(Control.sceneManager.bigType == (int)SceneInfo.ESceneType.WorldBossScene)
            {
                if(fDistWithLocalPlayer > Config.ROLE_DES_DISTANCE_WILD)
                {
                    fDeleteTime -= Config.TIMING_RECOVERY_TIME;
                    if (fDeleteTime <= 0)
                    {
                        DestroySelf(false);
                        return;
                    }
                }
            }            
            Hide(true);

            // If the local touch target is this player, it is cleared, so a hidden player cannot
            // stay selected.
            if (SceneManager.touchObject.gameObject != null && SceneManager.touchObject.script.GetData().id == militaryData.id)
            {
                Control.sceneManager.SetTouchObject(-1, null, null);
            }
        }
        else
        {
            fDeleteTime = 5;
            // The player re-emerges only when no hiding reason (destroyed, invisible, stealth or
            // safe zone) applies.
            if (!isDestroySelf && !isInvisible && !isMandatoryStealth && !isSafeZoneHide)
            {
                Emerge(true);
            }

			if(isBodyVisibleToCamera)
			{
				VisibilityManager.AddOtherPlayer(militaryData.id, this, militaryData.state == (int)Constant.EObjState.Idle);
			}

            if (isNeedReqScenePos)
            {
                isNeedReqScenePos = false;
                // Outside scene mode a dungeon move sync is requested; inside it a scene move sync
                // is requested.
                if (!PlayerManager.isInScene)
                {
                    Control.actorManager.HandleRoleFubenMoveSync(true, militaryData.id);
                }
                else
                {
                    Control.actorManager.HandleRoleSceneMoveSync(true, (int)militaryData.id, 1);
                }
            }
        }
    }

    /// <summary>
    /// 治愈移动处理来进行移动处理 -- 
    /// 山海经是无限循环地图，其他玩家不范围在主角设定区域，同步移动，危险。
    /// </summary>
    /// <param name="tar"></param>
    protected override void DisplayMove(MoveSync moveSync)
    {
        // 防止人物掉落
        if (PlayerManager.isInScene)
        {
             // In scene mode the player moves straight to the server's end position at its current
             // height, with the end position's y used as the world z. The base movement handling
             // is skipped.
             CheckIsCharacterMove();
            // 循环地图中不进行各种检测 ，直接信任服务器
            stateMachine.Move(this, new Vector3(moveSync.endPos.x, trans.position.y, moveSync.endPos.y));
            return;
        }

        base.DisplayMove(moveSync);
        
    }

    public bool MandatoryStealth
    {
        get
        {
            return isMandatoryStealth;
        }
        set
        {
            // Turning this on with autoTransparent clears the touch target and hides the player
            // without a fade. Turning it off does not emerge the player here; that waits for the
            // next in-range FrameCountAction pass.
            isMandatoryStealth = value;
            if (isMandatoryStealth && autoTransparent)
            {
                if (SceneManager.touchObject.gameObject != null && SceneManager.touchObject.script.GetData().id == militaryData.id)
                {
                    Control.sceneManager.SetTouchObject(-1, null, null);
                }
                Hide(false);
            }
        }
    }

    public bool HideInSafeZone
    {
        get
        {
            return isSafeZoneHide;
        }
        set
        {
            isSafeZoneHide = value;
            if (isSafeZoneHide && autoTransparent)
            {
                if (SceneManager.touchObject.gameObject != null && SceneManager.touchObject.script.GetData().id == militaryData.id)
                {
                    Control.sceneManager.SetTouchObject(-1, null, null);
                }
                // Unlike mandatory stealth, this passes false as the third argument, which is also
                // what the mount receives.
                Hide(false, 0, false);
            }
        }
    }

    /// <summary>
    /// 判断玩家是否在休闲状态
    /// </summary>
    /// <returns></returns>
    public bool IsIdle()
    {
        return militaryData.state == (int)Constant.EObjState.Idle;
    }

    protected override void HandlerSelected()
    {
        if (Control.sceneManager.SceneLimit(SceneManager.EnumSceneLimitType.ShowPlayerHp))
        {
            // A 0.5-second HP-bar window, opened only in scenes that allow showing player HP.
            fSelectedTime = 0.5f;
        }
    }

    public override void SetCurrMount(GameObject mount, MountState state, BornSync born)
    {
        // With a null mount or state, nothing happens at all, including the base call.
        if (mount == null || state == null)
        {
            return;
        }

        base.SetCurrMount(mount, state, born);
        // A newly set mount takes the rider's hidden state: stealth or invisibility pass true as
        // the third argument, safe-zone hiding passes false.
        if (isMandatoryStealth || isInvisible)
        {
            mountState.Hide(false, 0, true);
        }
        else if (isSafeZoneHide)
        {
            mountState.Hide(false, 0, false);
        }
    }

    public override void Hide(bool isFade, float value = 0, bool hideBlodShadow = true)
    {
        base.Hide(isFade, value, hideBlodShadow);
        // Any mount is faded along with the rider.
        if (mountState)
        {
            mountState.Hide(isFade, value, hideBlodShadow);
        }
    }

    public override void Emerge(bool isFade, float value = 1)
    {
        base.Emerge(isFade, value);

        if (mountState)
        {
            mountState.Emerge(isFade, value);
        }
    }

    void OnDestroy()
    {
        // Frees each icon whose texture was loaded: titles, VIP, portrait and guild.
        for (int i = 0; i < militaryData.allTitles.Length; ++i)
        {
            if (militaryData.allTitles[i].tex)
            {
                Resource.FreeIcon(militaryData.allTitles[i].strIcon);
            }
        }

        if (militaryData.vipTex)
        {
            Resource.FreeIcon(militaryData.strVip);
        }

        if (militaryData.texPhoto != null) Resource.FreeIcon(militaryData.strIcon);
        if (militaryData.guildTex != null) Resource.FreeIcon(militaryData.strGuildTex);
    }
}
