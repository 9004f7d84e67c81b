/*
 * Runs the actor once to a point near another actor, then ends the round and idles.
 */
using UnityEngine;

//跟随状态
public class FollowStatus : BaseStatus
{
    private Vector3 goal;
    private Vector3 start;
    private bool isFinish;

    public FollowStatus(MilitaryState obj, long target)
        : base(obj)
    {
        type = EStatus.EFollow;
        GetGoal(target);
   }

    public override void Enter()
    {
        base.Enter();

        obj.ChangeState(ACTION_RUN, false);
    }

    public override void Execute()
    {
        if (!isFinish)
        {
            if (obj.MoveToGoal(start, goal, 0.0f, true))
            {
                isFinish = true;
                obj.SetCurrRoundStatus(true, -1); 
                obj.Idle(0.0f);
            }
        }
    }

    public override void Exit()
    {

    }

    private void GetGoal(long actor)
    {
        start = obj.GetPosition();

        // The goal is picked around the followed actor, within 3 units, at construction. It isn't
        // updated if that actor moves later.
        goal = Control.actorManager.GetAroundPos(obj.GetData().id, actor, 3.0f, start);
        isFinish = false;
    }
}
