/*
 * Plays a skill-driven movement for the time that DisplaySkillMove returns. The actor moves toward
 * the skill's goal while the remaining time is at or above the move's end time. When the time runs
 * out, the status ends the round and starts any attacks queued meanwhile, or idles.
 */
using UnityEngine;
using System.Collections.Generic;

public class SkillMoveStatus : BaseStatus
{
    private Vector3 start;
    private SkillMoveSync skillMove;
    private float fDuration;
    private bool isBlockingWhenSkillMove;
    private bool hadMoveToGoal;
    private List<AttackSync> attackQueue;

    public SkillMoveStatus(MilitaryState obj, SkillMoveSync skill)
        : base(obj)
    {
        type = EStatus.ESkillMove;
        skillMove = SkillMoveSync.Clone(skill);
        isBlockingWhenSkillMove = false;

        attackQueue = new List<AttackSync>();
    }

    public override void Enter()
    {
        base.Enter();
        start = obj.GetPosition();

        // DisplaySkillMove may adjust the cloned move data. A return of -1 means there is nothing
        // to play, and the status finishes at once.
        fDuration = obj.DisplaySkillMove(ref skillMove);
        if (fDuration != -1)
        {
            obj.ChangeState(ACTION_SKILL_MOVE, false);
        }
        else
        {
            Finish();
        }
    }

    public override void Execute()
    {
        if (fDuration != -1)
        {
            fDuration -= Time.deltaTime;
            if (fDuration < 0.0f)
            {
                Finish();
                return;
            }

            // fDuration counts down, so the movement happens early. With 1.0 s in total and
            // fEndTime 0.4, the actor moves during the first 0.6 s, or until SkillMoveToNextGoal
            // reports arrival.
            if (fDuration >= skillMove.fEndTime && !hadMoveToGoal)
            {
                if (obj.SkillMoveToNextGoal(skillMove, start, ref isBlockingWhenSkillMove))
                {
                    hadMoveToGoal = true;
                }
            }
        }
    }

    public override void Exit()
    {
    }

    void Finish()
    {
        // -1 makes later Execute calls do nothing.
        fDuration = -1;
        obj.SetCurrRoundStatus(true, -1);

        if (attackQueue != null && attackQueue.Count > 0)
        {
            obj.Attack(null, attackQueue);
        }
        else
        {
            obj.Idle(0.0f);
        }
    }

    /// <summary>
    /// Once anything is queued, ultimates (bigType above 3) are rejected and nothing is added
    /// behind a queued ultimate. An empty queue accepts any attack, and at most two entries are
    /// held.
    /// </summary>
    public bool AddAttackQueue(AttackSync att)
    {
        if (attackQueue.Count > 0)
        {
            if (att.skill.bigType > 3)
                return false;

            if (attackQueue[attackQueue.Count - 1].skill.bigType > 3)
                return false;
        }

        if (attackQueue.Count < 2)
        {
            attackQueue.Add(att);
            return true;
        }

        return false;
    }
}
