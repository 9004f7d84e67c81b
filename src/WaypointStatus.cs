/// <summary>
/// Moves a MilitaryState to a fixed goal and stops within 0.1 units horizontally. With a target, it
/// also checks every half second and stops if the target is destroyed, dead, or within the attack
/// range.
/// </summary>
public class WaypointStatus : BaseStatus {
	private UnityEngine.Vector3 goal;

	private UnityEngine.Vector3 movement;

	private float fInterval;

	private bool isPlayer;

	private UnityEngine.GameObject target;

	private float fAttackRange;

	private UnityEngine.Vector3 currPos;

	private MilitaryState targetMilitary;

	private bool hadTarget;

	public WaypointStatus(MilitaryState obj, UnityEngine.Vector3 goal, bool isLoadPlayer = false, UnityEngine.GameObject currTarget = null, float range = -1) : base(obj)
	{
		base.type = EStatus.EWaypoint;
		this.goal = goal;
		this.fInterval = 0.5f;
		this.isPlayer = isLoadPlayer;
		this.target = currTarget;
		this.fAttackRange = range;
		if (this.target != null)
		{
			this.targetMilitary = this.target.GetComponentInChildren<MilitaryState>();
			this.hadTarget = true;
		}
	}

	public override void Enter()
	{
		// base.Enter runs only when no target was given, and Exit sets the round status only in
		// that same case.
		if (!this.hadTarget)
		{
			base.Enter();
		}
		this.obj.ChangeState(2, false);
	}

	public override void Execute()
	{
		this.currPos = this.obj.GetPosition();
		this.movement = UnityEngine.Vector3.zero;
		this.movement = this.goal - this.currPos;
		this.movement.y = 0f;
		// A squared distance of 0.01 is a 0.1-unit radius. No return follows, so the timed checks
		// still run this frame.
		if (this.movement.sqrMagnitude <= 0.01f)
		{
			this.obj.StopDoWaypoint();
			this.obj.Idle(0f);
		}
		this.fInterval -= UnityEngine.Time.deltaTime;
		if (this.fInterval <= 0f)
		{
			this.fInterval = 0.5f;
			if (this.isPlayer)
			{
				((PlayerState)this.obj).SyncWaypoint();
			}
			if (this.hadTarget)
			{
				// Unity's equality treats a destroyed object as null, so this also catches a
				// removed target.
				if (this.target == null)
				{
					this.obj.StopDoWaypoint();
					this.obj.Idle(0f);
				}
				else if (this.targetMilitary != null && this.targetMilitary.IsDead)
				{
					this.obj.StopDoWaypoint();
					this.obj.Idle(0f);
				}
				else if (this.fAttackRange > 0f && (this.target.transform.position - this.currPos).sqrMagnitude <= this.fAttackRange * this.fAttackRange)
				{
					this.obj.StopDoWaypoint();
					this.obj.Idle(0f);
				}
			}
		}
	}

	public override void Exit()
	{
		if (!this.hadTarget)
		{
			this.obj.SetCurrRoundStatus(true, -1);
		}
	}
}
