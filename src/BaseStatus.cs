/// <summary>
/// Base for the actor statuses. It holds the owning MilitaryState and the EStatus tag, and on Enter
/// marks the actor's current round as not finished, except for the pursue status.
/// </summary>
public class BaseStatus
{
    //动作状态
    protected const int ACTION_IDLE = 0;
    protected const int ACTION_ATTACK = 1;
    protected const int ACTION_RUN = 2;
    protected const int ACTION_DIE = 3;
    protected const int ACTION_SKILL = 6;
    protected const int ACTION_SKILL_MOVE = 7;
    protected const int ACTION_STRIDE = 15;

    public EStatus type;

    protected MilitaryState obj;

    public BaseStatus(MilitaryState obj)
    {
        this.obj = obj;
    }

    public virtual void Enter()
    {
        if (type != EStatus.EPursue)
            obj.SetCurrRoundStatus(false, -1);
    }

    public virtual void Execute()
    {

    }

    public virtual void Exit()
    {
    }
}
