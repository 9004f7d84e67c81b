/*
 * Runs the actor to a goal. On arrival it either starts a pending attack together with any attacks
 * queued meanwhile, or idles, and then turns the actor toward an optional face target. The attack
 * is cloned when set. ModifyGoal lets the state machine redirect a move in progress without
 * re-entering it.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 移动状态
/// </summary>
public class MoveStatus : BaseStatus
{
    private Vector3 goal;
    private Vector3 start;
    private bool isFinish;

    //移动完会触发攻击
    private AttackSync attack;
    private List<AttackSync> attackQueue;
    /// <summary>
    /// Actor id to face after arriving. An id that FindActor can't resolve leaves the facing
    /// unchanged.
    /// </summary>
    private long lFaceTarget;

    public MoveStatus(MilitaryState obj, Vector3 goal, AttackSync att = null ,long target = -1)
        : base(obj)
    {
        type = EStatus.EMove;
        this.goal = goal;

        attack = AttackSync.Clone(att);
        lFaceTarget = target;

        attackQueue = new List<AttackSync>();
    }

    public override void Enter()
    {
        base.Enter();

        start = obj.GetPosition();
        isFinish = false;

        obj.ChangeState(ACTION_RUN, false);
    }

    public override void Execute()
    {
        if (!isFinish)
        {
            if (obj.MoveToGoal(start, goal, 0.0f, true))
            {
                isFinish = true;

                obj.FinishMoveToNextGoal();
                obj.SetCurrRoundStatus(true, -1);

                if (attack != null)
                {
                    obj.Attack( attack, attackQueue);
                }
                else
                {
                    obj.Idle(0.0f);
                }

                // Facing is applied after the follow-up Attack or Idle call.
                GameObject goTarget = Control.actorManager.FindActor(lFaceTarget);

                if(goTarget != null)
                {
                    obj.FaceTarget(new Vector2( goTarget.transform.position.x ,goTarget.transform.position.z ));
                }
            }
        }
    }

    public override void Exit()
    {
    }

    /// <summary>
    /// Stricter than the attack status's version. Once anything is pending, either a queued attack
    /// or the move's own attack, any ultimate (bigType above 3) is rejected, and nothing is added
    /// behind a pending ultimate. With nothing pending, any attack is accepted. At most two queue
    /// entries are held.
    /// </summary>
    public bool AddAttackQueue(AttackSync att)
    {
        if (attackQueue.Count > 0)
        {
            if (att.skill.bigType > 3) // 大招
                return false;

            if (attackQueue[attackQueue.Count - 1].skill.bigType > 3)  // 最后一个是大招
                return false;
        }
        else
        {
            if (attack != null)
            {
                if (att.skill.bigType > 3)
                    return false;

                if (attack.skill.bigType > 3)
                    return false;
            }
        }

        if (attackQueue.Count < 2)
        {
            attackQueue.Add(att);
            return true;
        }

        return false;
    }

    public void HandleTargetDie(long target)
    {
        foreach (AttackSync att in attackQueue)
        {
            if (null == att)
                continue;

            if (att.lTarget == target)
                att.needModifyTarget = true;
        }
    }

    public bool IsMoveToAttack()
    {
        return !(attack == null);
    }

    /// <summary>
    /// Restarts the move from the current position and replaces the pending attack with
    /// AttackSync.Clone(att). Attacks already queued are kept.
    /// </summary>
    public void ModifyGoal(Vector3 pos, AttackSync att = null, long target = -1)
    {
        start = obj.GetPosition();
        attack = AttackSync.Clone(att);
        lFaceTarget = target;
        goal = pos;
    }
}
