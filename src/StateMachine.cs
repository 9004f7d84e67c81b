/*
 * Holds an actor's current, previous and global statuses. ChangeState exits the current status,
 * records it as previous and enters the new one. UpdateCurrState and UpdateGlobalState each run
 * one Execute step. Move and AffectAttack check the current status type so they can reuse or feed
 * that status instead of switching.
 */
using UnityEngine;

public class StateMachine
{
    //当前状态
    private BaseStatus currentState;
    /// <summary>
    /// 上一个状态
    /// </summary>
    private BaseStatus previousState;

    //全局状态
    private BaseStatus globalState;


    public StateMachine()
    {
    }

    public void SetCurrentState(BaseStatus s)
    {
        currentState = s;
    }

    public void SetGlobalState(BaseStatus s)
    {
        globalState = s;
    }

    public void SetPreviousState(BaseStatus s)
    {
        previousState = s;
    }

    public void ModifyHpAndMpRecover(int hp, int mp)
    {
        if (globalState != null)
        {
            // The global status is expected to be the RecoverStatus whose HP and MP rates are
            // changed here.
            RecoverStatus rs = (RecoverStatus)globalState;
            if (rs != null)
            {
                rs.ModifyRecovery(hp, mp);
            }
        }
    }

    //当前状态遍历
    public void UpdateCurrState()
    {
        if (currentState != null)
        {
            currentState.Execute();
        }
    }

    //全局状态遍历
    public void UpdateGlobalState()
    {
        if (globalState != null)
        {
            globalState.Execute();
        }
    }

    public void ChangeState(BaseStatus pNewState)
    {
        // The new status must not be null, since Enter is called on it. Previous is recorded even
        // when current was null.
        previousState = currentState;

        if (currentState != null)
            currentState.Exit();

        currentState = pNewState;

        currentState.Enter();
    }

    public void RevertToPreviousState()
    {
        // Re-enters the same previous instance, so any fields its Enter doesn't reset keep their
        // old values. The status being left becomes the new previous.
        ChangeState(previousState);
    }

    public bool isInState(EStatus st)
    {
        if (currentState == null)
            return false;

        return currentState.type == st;
    }

    public BaseStatus CurrentState
    { 
        get { return currentState; }
    }

    public BaseStatus GlobalState
    { 
        get { return globalState; }
    }

    public BaseStatus PreviousState
    { 
        get { return previousState; } 
    }


    public void Move(MilitaryState obj, Vector3 goal, AttackSync att = null, long target = -1)
    {
        MoveStatus move = null;
        // A current status is required here. A move in progress is redirected without Exit or
        // Enter, so its animation and queue carry over.
        if (currentState.type == EStatus.EMove)
        {
            move = (MoveStatus)currentState;
            move.ModifyGoal(goal, att, target);
        }
        else
        {
            move = new MoveStatus(obj, goal, att, target);
            ChangeState(move);
        }
    }

    //影响当前动作
    public int AffectAttack(AttackSync att, bool isNeedToMoveToAttack, bool isinterval)
    {
        //攻击状态
        if (currentState.type == EStatus.EAttack)
        {
            // AffectAttack returns 0 when att was queued on the current status, and 1 when that
            // status refused it. It returns -1 when the current status takes no attacks. In the
            // attack status, queuing is tried only when isinterval is set; otherwise the result is
            // 1.
            if (isinterval)
            {
                AttackStatus attack = (AttackStatus)currentState;

                if (attack.AddAttackQueue(att))
                    return 0;
            }

            return 1;
        }

        //移动到攻击点
        if (currentState.type == EStatus.EMove)
        {
            MoveStatus move = (MoveStatus)currentState;
            // A move without a pending attack, or a call with isNeedToMoveToAttack false, falls
            // through to -1.
            if (move.IsMoveToAttack() && isNeedToMoveToAttack)
            {
                if (isinterval)
                {
                    if (move.AddAttackQueue(att))
                        return 0;
                }
                return 1;
            }
        }
        else if (currentState.type == EStatus.ESkillMove)
        {
            SkillMoveStatus skillmove = (SkillMoveStatus)currentState;
            // A skill move always tries to queue, whatever the flags.
            if (skillmove.AddAttackQueue(att))
            {
                return 0;
            }
            else
            {
                return 1;
            }
        }

        return -1;
    }
}
