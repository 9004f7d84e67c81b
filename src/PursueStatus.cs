/*
 * Chases a target. Pursue computes a point within range around it, and Execute runs there and then
 * idles. The status starts finished, and Enter doesn't call base.Enter, which would skip the round
 * reset for this type anyway.
 */
using UnityEngine;

//追击状态
public class PursueStatus : BaseStatus
{
    private Vector3 goal;
    private Vector3 start;
    private bool isFinish;

    public PursueStatus(MilitaryState obj)
        : base(obj)
    {
        type = EStatus.EPursue;
        isFinish = true;
    }

    public override void Enter()
    {
        obj.ChangeState(ACTION_RUN, false);
    }

    public override void Execute()
    {
        if (!isFinish)
        {
            if (obj.MoveToGoal(start, goal, 0.0f, true))
            {
                isFinish = true;
                obj.Idle(0.0f);
            }
        }
    }

    public override void Exit()
    {

    }

    public bool IsPursueFinish()
    {
        return isFinish;
    }

    public void Pursue(long actor, GameObject targetObject, long target, float range)
    {
        start = obj.GetPosition();
        goal = Control.actorManager.GetAroundPos(actor, target, range, start);
        isFinish = false;

        // A player already at the point (under 0.1 units away horizontally) stops and idles.
        // Otherwise it follows a waypoint path that stops short by a fifth of the range, at least
        // 0.5: range 5 gives 4 and range 1 gives 0.5.
        if (obj is PlayerState)
        {
            PlayerState player_state = (PlayerState)obj;

            Vector3 diff = start - goal;
            diff.y = 0;
            if (diff.sqrMagnitude < 0.01f)
            {
                isFinish = true;
                player_state.Idle(0.0f);
            }
            else
            {
                player_state.DoWaypoint(goal, targetObject, range - Mathf.Max(range * 0.2f, 0.5f));
            }
        }
    }
}
