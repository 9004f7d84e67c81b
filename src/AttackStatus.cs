/*
 * Runs one attack and its queued follow-ups as timed phases. Attack starts a skill in the charge
 * phase when its charge time is zero or more, and otherwise goes straight to the cast phase.
 * Execute moves from charge to cast when the phase time runs out. After a cast it starts the next
 * queued attack, or ends the round and idles. Other code adds attacks through AddAttackQueue,
 * cancels the current one through IsCanInterruptCurrAttack, and flags queued attacks whose target
 * died. Phase timing uses real time since startup, not the frame delta.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

/// <summary>
/// 攻击状态
/// </summary>
public class AttackStatus : BaseStatus
{
    private enum EAttackState
    {
        ECharge = 0, //吟唱
        ECast = 1, //施放
        EGuide = 2,  //引导
    }

    private AttackSync attack;                              //即将攻击
    private Skill skill;                                    //技能
    private List<AttackSync> attackQueue;                   //攻击队列
    /// <summary>
    /// Length of the current phase in seconds, measured from fStartTime. -1 means the attack
    /// sequence has ended.
    /// </summary>
    private float fCurStateDuration;                        //当前状态持续时间
    private EAttackState attackState;                       //当前攻击状态
    private bool isLocalPlayer;                                    //是不是本地玩家
    /// <summary>
    /// Effect objects registered for the current attack. They are destroyed when the attack is
    /// interrupted.
    /// </summary>
    private List<GameObject> attackVisual;

    private float fStartTime;

    public AttackStatus(MilitaryState obj, AttackSync att, List<AttackSync> attQueue = null)
        : base(obj)
    {
		attackVisual = new List<GameObject>();

        type = EStatus.EAttack;
        fCurStateDuration = 0.0f;

		fStartTime = Time.realtimeSinceStartup;
        attackQueue = new List<AttackSync>();
        isLocalPlayer = obj.GetData().id == PlayerManager.player.id;

        attack = att;

        // The caller's queue is copied as clones and then cleared, so the caller's list is left
        // empty and this state works on its own copies.
        if (attQueue != null)
        {
            foreach (var a in attQueue)
            {
                attackQueue.Add(AttackSync.Clone(a));
            }

            attQueue.Clear();
            attQueue = null;
        }

    }

    public override void Enter()
    {
        base.Enter();

        // 策划控制攻击停止移动
        if (obj is PlayerState)
        {
            PlayerState player_state = (PlayerState)obj;
            // Players apply the attack time and stop following their waypoint path before the
            // first attack starts.
            player_state.ModifyAttackTime(attack.fAttackTime);
            player_state.StopDoWaypoint();
        }

        Attack(attack);
    }

    public override void Execute()
    {
        if (fCurStateDuration == -1)
            return;

        // A phase ends once the real time since its start passes its duration. For example, a 0.5
        // s charge started at 10.0 moves to cast on the first frame after 10.5.
        if (Time.realtimeSinceStartup - fStartTime > fCurStateDuration)
        {
            switch (attackState)
            {
                case EAttackState.ECharge:
                    {
                        // Cast returns the cast phase length, which is timed from this moment.
                        fCurStateDuration = obj.Cast(attack);
                        attackState = EAttackState.ECast;
                        fStartTime = Time.realtimeSinceStartup;
                    }
                    break;
                case EAttackState.ECast:
                case EAttackState.EGuide:
                    {
                        // Queued attacks run in the order they were added. Attack replaces the
                        // current attack and restarts the timing.
                        if (attackQueue.Count > 0)
                        {
                            Attack(attackQueue[0]);
                            attackQueue.RemoveAt(0);
                        }
                        else
                        {
                            // Clearing attack lets AddAttackQueue accept an ultimate on an empty
                            // queue. -1 stops any further phase handling in this state.
                            attack = null;
                            obj.SetCurrRoundStatus(true, -1);
                            fCurStateDuration = -1;

                            obj.Idle(0);
                        }
                    }
                    break;
            }
        }	
    }

    public override void Exit()
    {
        attackVisual.Clear();
    }

    //处理连击
    protected void AddBatterSkill(Vector2 goalPos ,int skillId, int attackId, uint seed)
    {
        // Follow-up ids that don't resolve to a skill are skipped. Each follow-up copies the skill
        // and reuses the parent attack's goal, attack number and seed. It is marked synced and as
        // a follow-up, so Attack neither starts a cooldown for it nor requests a new seed.
        Skill skill = Control.skillManager.GetSkill(skillId);

        if (skill != null)
        {
            AttackSync atk = new AttackSync();
            atk.skill = Skill.Clone(skill);
            atk.goalPos = goalPos;

            atk.iSkillId = skillId;
            atk.iAttackNumber = attackId;
            atk.iSeed = seed;
            atk.iSkillIndex = Control.playerManager.GetQuickSkillIndex(atk.skill.strIcon);

            atk.isSync = true;
            atk.isBatterSkill = true;

            attackQueue.Add(atk);
        }
    }

    /// <summary>
    /// For the local player, attacks flagged by HandleTargetDie are retargeted first. If
    /// retargeting fails, the attack is dropped and the state keeps its previous attack and timing.
    /// </summary>
    private void Attack(AttackSync att)
    {
        if (att == null)
            return;

        if(isLocalPlayer)
        {
            if (att.needModifyTarget)
            {
                if (!PlayerManager.playerState.ModifyAttackTarget(ref att, ref attackQueue))
                    return;
            }
        }

        obj.ChangeState(ACTION_ATTACK, false);

        attack = att;

        // Follow-ups share the parent's cooldown, so only the parent starts one.
        if(!att.isBatterSkill)
            obj.ColdSkill(att.iSkillId ,att.iEquipPos ,att.skill.fColdTime);

        // Only the local player's own new attacks get a fresh random seed, scaled across the uint
        // range, and an attack number from HandleAttack. Synced attacks and follow-ups keep the
        // values they already have.
        if(isLocalPlayer && !att.isSync && !att.isBatterSkill)
        {
            att.iSeed = (uint)(UnityEngine.Random.value * 4294967295.0f);
            att.iAttackNumber = Control.playerManager.HandleAttack(true ,att.iSkillId ,att.iSeed ,att.goalPos ,null);
        }

        // A combo skill appends up to five follow-ups behind anything already queued. This path
        // does not go through AddAttackQueue's two-entry limit.
        if (att.skill.releaseType == EReleaseType.EBatter) //连击处理
        {
            AddBatterSkill(att.goalPos , att.skill.iFirBatterSkill, att.iAttackNumber, att.iSeed );
            AddBatterSkill(att.goalPos , att.skill.iSecBatterSkill, att.iAttackNumber, att.iSeed);
            AddBatterSkill(att.goalPos , att.skill.iThrBatterSkill, att.iAttackNumber, att.iSeed);
            AddBatterSkill(att.goalPos , att.skill.iForBatterSkill, att.iAttackNumber, att.iSeed);
            AddBatterSkill(att.goalPos , att.skill.iFifBatterSkill, att.iAttackNumber, att.iSeed);
        }

        // A charge time of exactly 0 still goes through a charge phase. Only negative values start
        // casting at once.
        if (att.skill.fChargeTime >= 0.0f)
        {
            fCurStateDuration = obj.Charge(att);
            attackState = EAttackState.ECharge;
            fStartTime = Time.realtimeSinceStartup;			
        }
        else
        {
            fCurStateDuration = obj.Cast(att);
            attackState = EAttackState.ECast;
            fStartTime = Time.realtimeSinceStartup;			
        }

		// 策划控制攻击停止移动
        if (fCurStateDuration < att.fAttackTime)
			fCurStateDuration = att.fAttackTime;
    }

    //增加攻击队列，多为后续攻击推迟候用
    public bool AddAttackQueue(AttackSync att)
    {
        // Entries whose skill bigType is above 3 count as ultimates. A null attack is rejected. An
        // ultimate clears a non-empty queue and takes its place, unless the last entry is already
        // an ultimate. A normal attack is rejected behind a queued ultimate. With an empty queue,
        // nothing is accepted while the current attack is an ultimate. Otherwise the attack is
        // added only if fewer than two are queued, so with two queued a normal attack returns
        // false.
        if (att != null)
        {
            if (attackQueue.Count > 0)
            {
                if (att.skill.bigType > 3) // 大招
                {
                    if (attackQueue[attackQueue.Count - 1].skill.bigType > 3)  // 最后一个是大招
                        return false;

                    attackQueue.Clear();

                    attackQueue.Add(att);
                    return true;
                }
                else
                {
                    if (attackQueue[attackQueue.Count - 1].skill.bigType > 3) // 最后一个是大招
                        return false;
                }
            }
            else
            {
                if (null != attack)
                {
                    if (attack.skill.bigType > 3)
                        return false;
                }
            }
        }
        else
        {
			return false;
        }

        //最多只能三个
        if (attackQueue.Count < 2)
        {
            attackQueue.Add(att);
            return true;
        }

        return false;
    }

    //是否能打断当前进行的攻击
    public bool IsCanInterruptCurrAttack(string model)
    {
        // Only a window at the start of the current phase can be interrupted. The charge or cast
        // action for this model supplies fInterruptTrigger, and once more seconds than that have
        // passed since the phase began, the attack runs on. Inside the window, the skill manager
        // interrupts the skill and its effect objects are destroyed, while the attack field and
        // the queue stay as they are. Follow-ups and unresolved actions are never interrupted.
        if (null != attack && attack.skill != null)
        {
            if(attack.isBatterSkill) //连击技能不担心
                return false;

            int stateid = attack.skill.iCastAction;

            if (attackState == EAttackState.ECharge)
            {
                stateid = attack.skill.iChargeAction;
            }

            Action act = Control.skillManager.GetAction(stateid, model);
            if (act != null)
            {
                if ((Time.realtimeSinceStartup - fStartTime) > act.fInterruptTrigger)
                    return false;

                Control.skillManager.InterruptSkill(attack);
                DelAttackVisual();
                return true;
            }
        }

        return false;
    }

    //获得当前攻击
    public AttackSync GetCurrAttack()
    {
        return attack;
    }

	public void PutAttackVisual(GameObject gb)
    {
		attackVisual.Add(gb);
    }

    /// <summary>
    /// Destroys only objects that still exist. The list itself is emptied in Exit.
    /// </summary>
    private void DelAttackVisual()
    {

		if(attackVisual.Count > 0)
		{
			foreach(GameObject visual in attackVisual)
			{
                if (visual)
                {
                    GameObject.Destroy(visual);
                }
            }
        }



    }

    //目标死亡处理
    public void HandleTargetDie(long target)
    {
        // Only queued attacks are flagged. Attack retargets them for the local player when they
        // start.
        foreach (AttackSync att in attackQueue)
        {
            if (null == att)
                continue;

            if (att.lTarget == target)
                att.needModifyTarget = true;
        }
    }

    //清空队列
    public void ClearAttackQueue()
    {
        if (attackQueue != null)
            attackQueue.Clear();
    }

    /// <summary>
    /// Returns the live list, so changes made by callers affect what runs next.
    /// </summary>
    public List<AttackSync> GetAttackQueue()
    {
        return attackQueue;
    }
}
