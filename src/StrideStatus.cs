/*
 * Plays the stand-up effect for the time that DisplayStrideEffect returns, then idles the actor
 * and ends the round.
 */
using UnityEngine;

/// <summary>
/// 起身状态
/// </summary>
public class StrideStatus : BaseStatus
{
    private float fDuration;
	private Vector3 goal;
    private Vector3 start;
    private bool isFinishMove;
    
	public StrideStatus(MilitaryState obj)
        : base(obj)
    {
        type = EStatus.EStride;
		fDuration = -1;
	}

    public override void Enter()
    {
        base.Enter();
		fDuration = obj.DisplayStrideEffect();
        if (fDuration > 0)
        {
		    obj.ChangeState(ACTION_STRIDE, false);
        }
	}

    public override void Execute()
    {
		// -1 stops the countdown. A returned 0 still finishes on the next frame, while a returned
		// -1 never finishes here.
		if (fDuration != -1)
		{
			fDuration -= Time.deltaTime;
			if (fDuration <= 0)
			{	
				fDuration = -1;
                obj.Idle(0.0f);
                obj.SetCurrRoundStatus(true, -1);
            }
		}
    }

    public override void Exit()
    {
    }
}
