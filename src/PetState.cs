/*
 * A combat pet that follows its master. InitData resolves the master: a pet summoned by the local
 * player replaces the previous one and publishes itself through PetManager's static fields;
 * otherwise the master actor is looked up, and if it is absent the pair is recorded in
 * actorManager.allDaemon and the master stays unset until SetMaster supplies one. Once linked, the
 * pet takes the master's camp and registers through SetDaemon. In scene mode FrameCountAction
 * moves it near the master whenever the master has drifted more than 3 units from the last
 * recorded spot. DestroySelf unlinks it and clears the statics for the local player's pet.
 */
using UnityEngine;


public class PetState : MilitaryState {
    // 宠物属性
    private Transform master;								// 宠物所属的主人
    private MilitaryState masterScript;				// 所属人脚本
    /// <summary>
    /// The master's position when the last stand spot was picked. It starts at the origin, so the
    /// first check measures against zero.
    /// </summary>
    private Vector3 lastMasterPos;				// 最后一次检测时的所属人位置
    private long lMasterId = 0;				// 主人ID

    private bool isNeedReqScenePos = false; // 是否需要请求宠物的新位置
    // Use this for initialization
	private void Awake() {
        InitComponent();
        gameObject.layer = Config.LAYER_DAEMON;	// 设置层
        lastPos = trans.position;
    }

    // Update is called once per frame
	private void Update() {
		if(!Action()) return;

        if (!PlayerManager.isInScene)
        {
            ModifyHpRect();
        }
    }

	void LateUpdate() {
        // 主角还没有进入场景，没有实例化，不创建宠物
        if (master == null) {
            return;
        }
        LateAction();
    }

    void OnGUI() {
        if (isDestroySelf || IsDead) {
            return;
        }

        if (Draw()) {
            if (!PlayerManager.isInScene) {
                DrawHpRect();
            }
        }
    }

	/// <summary>
	/// 申请基本参数
	/// </summary>
	/// <param name="tarData"></param>
	public override void InitData(BornSync state)
	{
		basicAttr = new BasicAttr(state);
		militaryData = new CombatPet(state);
		if (state.lBrushCast == PlayerManager.player.id)		// 是自已召唤的宠物
		{
		   // An existing pet of the local player is destroyed before this one takes over.
		   if (PlayerManager.playerState.IsExistDaemon)	// 先清除以前的宠的数据
		   {
		      PlayerManager.playerState.DestroyDaemon();
		   }

				militaryData.texPhoto=Resource.GetIcon(militaryData.strIcon,60,60);
				PetManager.currBasicAttr=this.basicAttr;
                PetManager.currRealAttr=(CombatPet)this.militaryData;
                PetManager.currPetGb=this.gameObject;
                PetManager.currPetTrans=this.trans;
                PetManager.currPetState=this;
                PlayerManager.petManager.SetCurrPetExp();

		    master = PlayerManager.playerPos; //記下召喚者
		    trans.rotation = master.rotation;

		    masterScript = PlayerManager.playerState; //记下召唤者脚本
            PetManager.isSummoned = true;
            Control.fightGUI.SetPetAiType(state.petAi);
        }
		else
		{
			GameObject findMaster = Control.actorManager.FindActor(state.lBrushCast); // 找出召唤者
			if (findMaster == null)		// 召唤者还没有出现
			{
				// If the master already has an entry, the earlier pet id is kept.
				if (!Control.actorManager.allDaemon.ContainsKey(state.lBrushCast))
				{
					Control.actorManager.allDaemon.Add(state.lBrushCast, state.id);
				}
			}
			else
			{
				master = findMaster.transform; //記下召喚者
				trans.rotation = master.rotation;

				masterScript = (MilitaryState)Control.actorManager.FindActorScript(state.lBrushCast); //记下召唤者脚本
				if (masterScript != null && masterScript.IsExistDaemon)	// 先清除以前的宠的数据
				{
					masterScript.DestroyDaemon();
				}	
			}
		}
		
		if (masterScript != null)
		{
		   Camp = masterScript.Camp;
			// SetDaemon fills strMyMaster and myMasterNameColor through ref.
			masterScript.SetDaemon(state.id, this, ref strMyMaster, ref myMasterNameColor);		// 设置给主人
		}

		lMasterId = state.lBrushCast;
        base.InitData(state);	// 副类初始化
        ChangeSkinColor(state.skinColor);
        ChangeCurrentPos(GetAbsTerrainPos(trans.position), true);// 我的影子位置
    }

    public override void FrameCountAction() {
        base.FrameCountAction();

        if (PlayerManager.isInScene) {
            // The pet follows only in scene mode, when its AI is not Stay and bit 0 of its state
            // is clear.
            if(master != null
                && ((CombatPet)this.militaryData).aiType!=EPetAiType.Stay
                && (militaryData.state & 1) == 0)
            {
                // 只检测和最后一次的距离
                float fDisWithMasterSqr = Vector3.SqrMagnitude(master.position - lastMasterPos);
                // 9 is 3 squared, so the pet moves once the master has drifted more than 3 units.
                if (fDisWithMasterSqr > 9f) {
                    Vector3 pos = Vector3.zero;
                    if (GetNextStandPos(ref pos)) {
                        // 移动
                        stateMachine.Move(this, pos);
                    }
                }
            }
        }

        if (fDistWithLocalPlayer >= VisibilityManager.ROLE_HIDE_DISTANCE) {
            if (Control.sceneManager.SceneLimit(SceneManager.EnumSceneLimitType.SyncOtherPlayer)) {
                isNeedReqScenePos = true; // 将不可见玩家的宠物标记,主角靠近了可以再次请求
            }
            Hide(true);
        } else {
            if (isNeedReqScenePos) {
                isNeedReqScenePos = false;
                if (!PlayerManager.isInScene) {
                    Control.actorManager.HandleRoleFubenMoveSync(true, militaryData.id);
                }
                else {
                    Control.actorManager.HandleRoleSceneMoveSync(true, (int)(militaryData.id), 1);
                }
            }
            if (!isDestroySelf && !isInvisible) {
                Emerge(true);
            }
        }
    }

    // 设置是否显示技能光效（用于优化visual）
    public override void SetShowSkillEffect() {
        // Without a master, effects are shown; with one, the pet copies the master's setting.
        isShowSkillEffect = true;
        if (masterScript != null)
        {
            isShowSkillEffect = masterScript.ShowSkillEffect;
        }
    }

    public void SetAiType(EPetAiType type)
    {
        ((CombatPet)militaryData).aiType = type;
    }

    /// <summary>
    /// 设置名字颜色
    /// </summary>
    public override void SetNameColor() {
        // 宠物以颜色区分品质
        int iRole = Mathf.Clamp(((CombatPet)militaryData).iQuality, 1, 7);
        myNameColor = CommonText.textColors[iRole];
        
        // 密林追逐战特殊色
        if (PlayerManager.isInScene == false) {
            // Outside scene mode, a camp different from the local player's overrides the quality
            // colour with red.
            if (militaryData.iCamp != PlayerManager.player.iCamp) {
                myNameColor = Color.red;
            }
        }
    }

	// 重置是否显示主角名称
	public override void ResetIsShowName()
	{
		if(PlayerManager.isInScene)
		{
			base.ResetIsShowName();
		}
		else
		{
			isShowName = true;
		}
	}
    /// <summary>
    /// 得到角色的下一个位置
    /// </summary>
    private bool GetNextStandPos(ref Vector3 pos) {
        if (masterScript != null) {
            // Picks a random point 0.9 to 3 units from the master. With fAngle 90 and fR 2, the
            // offset is (-2, 0, 0).
            float fAngle = Random.value * 360; // 角色偏角
            float fR = Random.Range(0.3f, 1.0f) * 3f;
            Quaternion q = Quaternion.Euler(0, -fAngle, 0);
            pos = masterScript.GetPosition() + q * (Vector3.forward * fR);
            // lastMasterPos changes only here, i.e. only when a new spot is picked.
            lastMasterPos = masterScript.GetPosition(); // 宠物保存最后一次主人位置
            return true;
        }
        return false;
    }

    /// <summary>
    /// 设置主人脚本
    /// </summary>
    public void SetMaster(Transform tran, MilitaryState script) {
        // A null transform or script leaves the pet unchanged.
        if (tran == null || script == null) {
            return;
        }

        master = tran;
        trans.rotation = master.rotation;
        masterScript = script;
        masterScript.SetDaemon(militaryData.id, this, ref strMyMaster, ref myMasterNameColor);
        Camp = masterScript.Camp;
        SetShowSkillEffect();
    }

	/// <summary>
	/// 修改对应的宠物大小 -- 变异幻化
	/// </summary>
	/// <param name="realid"></param>
	/// <param name="size"></param>
	public void ModifyScale(int realid, float size) {
		if (militaryData.iTemplateId == realid) {
			// Scales by the ratio of new to stored size, e.g. 1.5 over 1 zooms by 1.5; the size is
			// then stored so the next call scales relative to it.
			ResultantManager.ZoomGameObject(trans, size / militaryData.fSize);
			militaryData.fSize = size;
		}
	}

	/// <summary>
	/// 销毁自身
	/// </summary>
	public override void DestroySelf(bool isCritDeath)
	{

        // 把主人身上的自已的ID清空。防止影子和光圈的计算
        if (masterScript != null) {
            // Passing -1 and null detaches this pet from its master.
            masterScript.SetDaemon(-1, null, ref strMyMaster, ref myMasterNameColor);
        }

        // Only the local player's pet clears the shared PetManager fields.
        if (lMasterId == PlayerManager.player.id) {
            PetManager.isSummoned = false;
			PetManager.currBasicAttr = null;
			PetManager.currRealAttr = null;
			PetManager.currPetGb = null;
			PetManager.currPetTrans = null;
			PetManager.currPetState = null;
        }

		base.DestroySelf(isCritDeath);

	}

    void OnDestroy()
    {
        // Frees the portrait icon if one was loaded.
        if (militaryData.texPhoto != null) Resource.FreeIcon(militaryData.strIcon);
    }
}
