/*
 * Makes an actor run to nearby living allies one by one and give each its enemy as target. The
 * constructor collects up to maxnumber actors of the given camp whose distance lies between mindis
 * and maxdis. Enter runs toward the first one, or idles when none were found. Execute hands the
 * target to each ally reached and ends the round after the last.
 */
using UnityEngine;

/// <summary>
/// 招人帮忙状态
/// </summary>
public class ForHelpStatus : BaseStatus
{
    private MilitaryState[] friends;   //队友
    private Vector3 nextGoal;          //帮助地点
    private Vector3 start;
    private int iNumber;
    /// <summary>
    /// Index of the ally currently being visited. The round ends when it reaches iNumber.
    /// </summary>
    private int iCurrNumber;
    private long target;              //敌人

    public ForHelpStatus(MilitaryState obj ,long enemy ,int maxnumber ,float mindis ,float maxdis, int camp)
        : base(obj)
    {
        type = EStatus.EForhelp;
        start = obj.GetPosition();
        target = enemy;
        FindFriends(maxnumber, mindis, maxdis, camp);
    }

    public override void Enter()
    {
        base.Enter();

        if (iNumber > 0)
        {
            iCurrNumber = 0;
            nextGoal = friends[iCurrNumber].GetPosition();
            obj.ChangeState(ACTION_RUN, false);
        }
        else
        {
            obj.Idle(0.0f);
        }
    }

    public override void Execute()
    {
        if (iNumber > 0 && iCurrNumber < iNumber)
        {    
            if (obj.MoveToGoal(start, nextGoal, 0.0f, true))
            {
                // Arrival counts only within 3 units of the ally's current position (squared
                // distance under 9). Otherwise the goal is reset to where the ally now is and the
                // run goes on.
                float dis = Vector3.SqrMagnitude(obj.GetPosition() - friends[iCurrNumber].GetPosition());
                if (dis < 9.0f)
                {
                    friends[iCurrNumber].SetTarget(target);
                    iCurrNumber++;

                    if (iCurrNumber >= iNumber)
                    {
                        obj.SetCurrRoundStatus(true, -1);
                        obj.Idle(0.0f);
                        return;
                    }
                }

                nextGoal = friends[iCurrNumber].GetPosition();
            }
        }
    }

    public override void Exit()
    {

    }

    //寻找范围内队友
    private void FindFriends(int number, float min, float max ,int camp)
    {
		// With no actor table, friends stays null and iNumber stays 0, so Enter idles.
		if( null == Control.actorManager.allActorScript)
			return;
			
        friends = new MilitaryState[number];
        iNumber = 0;

        foreach (var actor in Control.actorManager.allActorScript.Values)
        {
            MilitaryState ml = (MilitaryState)actor;

            if (ml == null)
                continue;

            if (ml.IsDead)
                continue;

            if (ml.Camp != camp)
                continue;

            Vector3 pos = ml.GetPosition();
            float dis = Vector3.SqrMagnitude(start - pos);

            // Squared distances are compared with squared bounds. With min 2 and max 10, an actor
            // 1 unit away is skipped and one 5 units away is kept. The search stops once number
            // allies are found.
            if (dis < min * min || dis > max * max)
                continue;

            friends[iNumber] = ml;
            iNumber++;

            if (iNumber >= number)
                break;
        }
    }
}
