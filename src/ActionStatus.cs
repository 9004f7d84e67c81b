/*
 * Plays a timed skill action. Enter switches the actor to the skill animation only when given a
 * positive duration. Execute counts that duration down each frame, then ends the round and returns
 * the actor to idle.
 */
using UnityEngine;

/// <summary>
/// 技能状态
/// </summary>
public class ActionStatus : BaseStatus
{
    private float fCurStateDuration;               //当前状态持续时间

    public ActionStatus(MilitaryState obj, float duration)
        : base(obj)
    {
        type = EStatus.EAction;

        fCurStateDuration = duration;
    }

    public override void Enter()
    {
        base.Enter();

        if (fCurStateDuration > 0.0f)
        {
            obj.ChangeState(ACTION_SKILL, false);
        }
    }

    public override void Execute()
    {
        // -1 marks an action that is finished or untimed, so Execute does nothing further. A
        // starting duration of 0 still finishes on the first frame.
        if (fCurStateDuration == -1.0f)
            return;

        fCurStateDuration -= Time.deltaTime;
        if (fCurStateDuration <= 0.0f)
        {
			obj.SetCurrRoundStatus(true, -1);
            fCurStateDuration = -1.0f;

            obj.Idle(0);
        }
    }

    public override void Exit()
    {
    }
}
