/*
 * Drives a monster actor on top of MilitaryState. Awake sets the monster layer, Update counts down
 * a selection timer that keeps the HP bar shown, and OnGUI draws either that bar or the boss HP
 * through the fight GUI. FrameCountAction hides the monster beyond the hide distance, asks for its
 * position again once it is back in range, and reports alert status to the local player.
 * DisplayDie and DestroySelf share the isTriggerMechanismUpdate flag, so the kill is reported to
 * the mechanism manager and recorded only by whichever of them runs first.
 */
using UnityEngine;
using System;

public class MonsterState : MilitaryState
{
	/// <summary>
	/// Seconds the monster still counts as selected. HandlerSelected sets it to 0.5 and Update
	/// subtracts frame time, so it goes negative and stays there until the next selection.
	/// </summary>
	protected float fSelectedTime;
	/// <summary>
	/// Guards the kill report in DisplayDie and DestroySelf so it is sent at most once for this
	/// instance.
	/// </summary>
	protected bool isTriggerMechanismUpdate;
	/// <summary>
	/// Set when the monster is hidden by distance in a scene with the SyncOtherPlayer limit. It is
	/// consumed on the next in-range tick to request a fresh position.
	/// </summary>
	protected bool isNeedReqScenePos;
	
	void Awake()
	{
		this.InitComponent();
		this.gameObject.layer = Config.LAYER_MONSTER;
		this.isTriggerMechanismUpdate = false;
	}
	
	
	void Start()
	{
		this.lastPos = this.trans.position;
	}
	
	
	void Update()
	{
		// Nothing else runs on frames where Action returns false, so the selection timer pauses as
		// well.
		if(!Action()) return;
		
		this.fSelectedTime -= Time.deltaTime;
		if (this.fSelectedTime > 0)
		{
			this.ModifyHpRect();
		}
		
		// After the timer runs out, name visibility is recomputed and the halo hidden on every
		// frame. Dead monsters skip this step.
		if (this.fSelectedTime <= 0 && !this.IsDead)
		{
			this.ResetIsShowName();
			if (this.selectHalo != null)
			{
				this.selectHalo.SetActive(false);
			}
		}
	}
	
	
	void LateUpdate()
	{
		LateAction();
	}
	
	
	void OnGUI()
	{
		if (Draw())
		{
			// Nothing is drawn while the military state is 3.
			if (this.militaryData.state == 3)  return;
			
			if (!this.needToDrawBossBlood)
			{
				if (this.fSelectedTime > 0)
				{
					DrawHpRect();
				}
			}
			else
			{
				Control.fightGUI.DrawBossHP(this.militaryData.iCurHP, this.militaryData.iMaxHP);
			}
		}
	}
	
	
	public override void SetNameColor()
	{
		this.myNameColor = ActorManager.GetMonsterNameColor(this.militaryData);
	}
	
	
	public override void ResetIsShowName()
	{
		base.ResetIsShowName();
		if (this.isShowName)
		{
			// Monsters with iSmallType 1 never show their name, even when the base rule would show
			// it.
			this.isShowName = this.isShowName && (this.militaryData.iSmallType != 1);
		}
	}
	
	
	public override void InitData(BornSync state)
	{
		this.basicAttr = new BasicAttr(state);
		this.militaryData = new Monster(state);
		base.InitData(state);
		
		MeshRenderer mr = this.selectHalo.GetComponent<MeshRenderer>();
		if (mr) mr.material.mainTexture = Resource.selectedHalo[2];
		
		if (state.isInvisible)
		{
			DisplayInvisible(true);
		}
		// The spawn height is stored in fLastHeight before GetAbsTerrainPos snaps the position
		// onto the terrain.
		this.fLastHeight = this.trans.position.y;
		this.trans.position = this.GetAbsTerrainPos(this.trans.position);
	}
	
	
	public override void FrameCountAction()
	{
		base.FrameCountAction();
		// Beyond the hide distance the monster is hidden. If it is the current touch target, the
		// touch target is cleared.
		if (this.fDistWithLocalPlayer > VisibilityManager.ROLE_HIDE_DISTANCE)
		{
			if (Control.sceneManager.SceneLimit(SceneManager.EnumSceneLimitType.SyncOtherPlayer))
			{
				this.isNeedReqScenePos = true;
			}
			this.Hide(true, 0);
			
			if (SceneManager.touchObject.script != null && 
				SceneManager.touchObject.script.GetData().id == this.militaryData.id)
			{
				Control.sceneManager.SetTouchObject(-1, null, null);
			}
		}
		else
		{
			if (!this.isDestroySelf && !this.isInvisible)
			{
				this.Emerge(true);
			}
			
			// Only the first in-range tick after a distance hide sends a move-sync request. The
			// route depends on PlayerManager.isInScene.
			if (this.isNeedReqScenePos)
			{
				this.isNeedReqScenePos = false;
				if (!PlayerManager.isInScene)
					Control.actorManager.HandleRoleFubenMoveSync(true, this.militaryData.id, null);
				else
					Control.actorManager.HandleRoleSceneMoveSync(true, (int)this.militaryData.id, 1, null);
			}
		}
		
		// Unless the state is 3, alert is reported on every tick: true inside fAlert and false
		// outside. The second argument is whether iSmallType is 3 or higher.
		if (this.militaryData.state != 3)
		{
			if(this.fDistWithLocalPlayer <= this.militaryData.fAlert)	
			{	
				PlayerManager.playerState.TriggerAlert(this.militaryData.id, this.militaryData.iSmallType >=3 , true);
			}
			else
			{	
				PlayerManager.playerState.TriggerAlert(this.militaryData.id, this.militaryData.iSmallType >=3 , false);
			}
		}
	}
	
	
	protected override void HandlerSelected()
	{
		// Each selection event restarts the half-second window.
		this.fSelectedTime = 0.5f;
		if (!this.isShowName) this.isShowName = true;
	}
	
	
	public override float DisplayDie(EDieType dieType, long killer, ref Vector3 goal)
	{
		// For iSmallType 3 or higher, the scene music plays on death except in world boss scenes.
		if (this.militaryData.iSmallType >= 3 && Control.sceneManager.bigType != (int)SceneInfo.ESceneType.WorldBossScene)
		{
			Control.audioManager.PlayMusic(EMUSIC_TYPE.EMUSIC_SCENE);
		}
		
		if (!this.isTriggerMechanismUpdate)
		{
			Control.mechanismManager.KillMonsterUpdate(this.militaryData.iTemplateId);
			Control.actorManager.RecordDieMonster(this.militaryData.iSerialNumber);
			this.isTriggerMechanismUpdate = true;
		}
		
		PlayerManager.playerState.TriggerAlert(this.militaryData.id, this.militaryData.iSmallType >=3, false);
		
		Control.actorManager.ClearHatre(this.militaryData.id);
		return base.DisplayDie(dieType, killer, ref goal);
	}
	
	
	protected override void DisplayStatusSync(MonsterStatusSync status)
	{
		switch (status.status)
		{
		// Statuses 0 and 4 change to state 0 only when already in state 0, and status 0 also
		// passes the in-battle flag. Status 1 marks the actor for destroy sync. Every status still
		// adds its visual effect.
		case 0:
			if((this.militaryData.state == 0))
				this.ChangeState(0, true);
			break;
		
		case 1:
			Control.actorManager.SetDestroySyncState(this.militaryData.id);
			break;
		
		case 4:
			if((this.militaryData.state == 0))
				this.ChangeState(0);
			break;
		
		default:
			break;
		}
		
		Control.skillManager.AddVisualEffect(status.visual, this.gameObject, 
			EBlindType.EBlindNotFollow, 0, 0);
	}
	
	
	public override void DestroySelf(bool isCritDeath)
	{
		// This is the same once-only kill report as in DisplayDie.
		if (!this.isTriggerMechanismUpdate)
		{
			Control.mechanismManager.KillMonsterUpdate(this.militaryData.iTemplateId);
			Control.actorManager.RecordDieMonster(this.militaryData.iSerialNumber);
			this.isTriggerMechanismUpdate = true;
		}
		Control.actorManager.ClearHatre(this.militaryData.id);
		base.DestroySelf(isCritDeath);
	}
}
