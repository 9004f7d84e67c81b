/*
 * Runs the actor straight away from a threat to a point range units from it, then ends the round
 * and idles.
 */
using UnityEngine;

//躲避状态
public class DodgeStatus : BaseStatus
{
    private Vector3 goal;
    private Vector3 start;
    private bool isFinish;

    public DodgeStatus(MilitaryState obj, Vector3 target, float range)
        : base(obj)
    {
		type = EStatus.EDodge;
        start = obj.GetPosition();
        GenerateGoal(target, range);
    }

    public override void Enter()
    {
        base.Enter();

        isFinish = false;
        obj.ChangeState(ACTION_RUN, false);
    }

    public override void Execute()
    {
        if (!isFinish)
        {
            if (obj.MoveToGoal(start, goal, 0.0f, true))
            {
                obj.SetCurrRoundStatus(true, -1);
                obj.Idle(0.0f);
                isFinish = true;
            }
        }
    }

    public override void Exit()
    {

    }

    void GenerateGoal(Vector3 target, float range)
    {
        // The goal lies on the line from the threat through the actor, range units from the
        // threat. For example, start (0,0,0), target (2,0,0) and range 5 give a goal of (-3,0,0).
        // An actor already farther away than range moves back toward the threat.
        float distance = Vector3.Distance(start, target);
        Vector3 dir = start - target;
        goal = start + dir.normalized * (range - distance);
    }
}
