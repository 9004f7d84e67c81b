/*
 * Moves the actor to a given knockback point without changing its animation, then marks the round
 * finished without starting any other state.
 */
using UnityEngine;

//击退状态
public class KnockStatus : BaseStatus
{
    private Vector3 goal;
    private Vector3 start;
    private bool isFinish;

    public KnockStatus(MilitaryState obj, Vector3 goal)
        : base(obj)
    {
        type = EStatus.EKnock;
        this.goal = goal;
    }

    public override void Enter()
    {
        base.Enter();
        // The start point is read on entry, not at construction.
        start = obj.GetPosition();
        isFinish = false;
    }

    public override void Execute()
    {
        if (!isFinish)
        {
            if (obj.MoveToGoal(start, goal, 0.0f, true))
            {
                isFinish = true;
                obj.SetCurrRoundStatus(true, -1); 
            }
        }
    }

    public override void Exit()
    {
    }
}
