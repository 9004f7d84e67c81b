/*
 * Holds the actor in its idle animation, in battle stance or not, and reports the round finished
 * once the given time has passed.
 */
using UnityEngine;

//待机状态
public class IdleStatus : BaseStatus
{
    private float fEnterTime;
    private float fDuration;
    private bool isInBattle;

    /// <summary>
    /// 构造函数
    /// </summary>
    /// <param name="obj">当前生物</param>
    /// <param name="inbattle">战斗模式</param>
    /// <param name="time">持续时间</param>
    public IdleStatus(MilitaryState obj, bool inbattle, float time = 0)
        : base(obj)
    {
        type = EStatus.EIdle;
        fDuration = time;
        isInBattle = inbattle;
    }

    public override void Enter()
    {
        base.Enter();
        fEnterTime = Time.realtimeSinceStartup;

        obj.ChangeState(ACTION_IDLE, isInBattle);
    }

    public override void Execute()
    {
        // With the default time of 0, the round is reported finished on the first frame with any
        // elapsed time. The call then repeats every frame after that.
        if (Time.realtimeSinceStartup - fEnterTime > fDuration)
            obj.SetCurrRoundStatus(true, -1);
    }

    public override void Exit()
    {
    }
}
