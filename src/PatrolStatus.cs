/*
 * Walks the actor along a list of patrol points, either looping or ending the round at each point.
 * It also ends the round early once an enemy is found or the actor enters battle. Each round end
 * passes the current point index, the same kind of index that startindex accepts.
 */
using UnityEngine;

//巡逻状态
public class PatrolStatus : BaseStatus
{
    private Vector3[] patrols;
    private int iCurrPatrol;
    private Vector3 nextGoal;
    private bool isFindEnemy;
    private float fEnterTime;
    private bool isHadPatrols;
    private Vector3 start;
    private bool isLoop;

    public PatrolStatus(MilitaryState obj, Vector3[] data,int loop = 1, int startindex = 0)
        : base(obj)
    {
        patrols = data;
        type = EStatus.EPatrol;

        isLoop = loop == 1 ? true : false;
        iCurrPatrol = startindex;

        start = obj.GetPosition();
    }

    public override void Enter()
    {
        base.Enter();

        fEnterTime = Time.realtimeSinceStartup;

        // A missing or empty list leaves the actor standing, and only the enemy checks run.
        if (patrols == null || patrols.Length < 1)
        {
            isHadPatrols = false;
            return;
        }

        nextGoal = patrols[iCurrPatrol];
        isHadPatrols = true;

        obj.ChangeState(ACTION_RUN, false);
    }

    public override void Execute()
    {		
        if (isHadPatrols)
        {
            if (obj.MoveToGoal(start ,nextGoal , 0.0f , true))
            {
                // The index wraps to 0 past the last point. With three points, reaching index 2
                // moves on to 0.
                iCurrPatrol++;

                if (iCurrPatrol >= patrols.Length)
                {
                    iCurrPatrol = 0;
                }

                if (isLoop)
                {
                    nextGoal = patrols[iCurrPatrol];
                    start = obj.GetPosition();
                }
                else
                {
                    // Without looping, the round ends at a point and passes the index of the next
                    // one.
                    obj.SetCurrRoundStatus(true ,iCurrPatrol);
                }
            }
        }

        if (!isFindEnemy)
        {
            // The enemy search runs at most every 0.33 s of real time, and the timer restarts
            // after every search.
            if (Time.realtimeSinceStartup - fEnterTime > 0.33f)
            {
                if (obj.FindNearestEnemy(-1.0f))
                {
                    isFindEnemy = true;

                    obj.SetCurrRoundStatus(true, iCurrPatrol); 
                }
                fEnterTime = Time.realtimeSinceStartup;
            }
        }

        if (obj.IsInBattle)
        {
            isFindEnemy = true;
            obj.SetCurrRoundStatus(true, iCurrPatrol);
        }
    }

    public override void Exit()
    {

    }    
}
