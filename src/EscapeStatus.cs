/*
 * Runs the actor to an escape point computed at construction, then ends the round and idles. The
 * point depends only on the start position and the range.
 */
using UnityEngine;

//逃跑状态
public class EscapeStatus : BaseStatus
{
    private Vector3 goal;
    private Vector3 start;
    private bool isFinish;

    public EscapeStatus(MilitaryState obj, float range)
        : base(obj)
    {
        type = EStatus.EEscape;
        start = obj.GetPosition();
        GenerateGoal(range);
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
                isFinish = true;
                obj.Idle(0.0f);
            }    
        }
    }

    public override void Exit()
    {

    }

    void GenerateGoal(float range)
    {
        // The offset starts range units along world back. Five times it gains a 2-unit step at
        // right angles to itself in the horizontal plane. With range 4, the first step turns
        // (0,0,-4) into (2,0,-4).
        Vector3 dir = Vector3.back * range;
        int iLoops = 0;

        while (true)
        {
            Vector3 v3 = Vector3.Cross(dir, Vector3.up);
            v3.Normalize();

            dir += v3 * 2.0f;

            goal = start + dir;
            iLoops++;

            if (iLoops >= 5)
                break;
        }
    }
}
