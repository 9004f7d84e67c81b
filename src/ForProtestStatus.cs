/*
 * Runs the actor to the first living actor of a camp found within a distance band around it, then
 * ends the round and idles. The constructor does the search and stores that actor's id and
 * position. The stored position isn't refreshed if the ally moves.
 */
using UnityEngine;

//警告周围的友军仇恨目标
public class ForProtestStatus : BaseStatus
{
    private Vector3 nextGoal;          //友军位置
    private Vector3 start;
    private long target;              //友军

    /// <summary>
    /// 警告范围内友军进入战斗状态
    /// </summary>
    /// <param name="obj">自己</param>
    /// <param name="mindis">最小警告范围</param>
    /// <param name="maxdis">最大警告范围</param>
    /// <param name="camp">友军阵营</param>
    public ForProtestStatus(MilitaryState obj, float mindis, float maxdis, int camp)
        : base(obj)
    {
        type = EStatus.EForProtest;
        start = obj.GetPosition();
        target = -1;
        FindFriend(mindis, maxdis, camp);
    }

    public override void Enter()
    {
        base.Enter();

        obj.ChangeState(ACTION_RUN, false);
    }

    /// <summary>
    /// When no friend was found, target stays -1 and the round ends at once with the actor
    /// returning to idle.
    /// </summary>
    public override void Execute()
    {
        // target doubles as the flag for having a destination, and it is reset to -1 on arrival.
        if (target != -1)
        {    
            if (obj.MoveToGoal(start, nextGoal, 0.0f, true))
            {
                obj.SetCurrRoundStatus(true, -1);
                target = -1;
                obj.Idle(0.0f);
            }
        }
        else
        {
            obj.SetCurrRoundStatus(true, -1);
            obj.Idle(0.0f);
        }
    }

    public override void Exit()
    {

    }

    //寻找范围内的友军
    private void FindFriend(float min, float max, int camp)
    {
        if (null == Control.actorManager.allActorScript)
            return;

        // Actors are taken in the table's own order, and the first one passing every check wins.
        // The bounds compare squared distances, so min 3 and max 8 accept squared distances from 9
        // to 64.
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

            if (dis < min * min || dis > max * max)
                continue;

            target = ml.GetData().id;
            nextGoal = pos;
            break;
        }
    }
}
