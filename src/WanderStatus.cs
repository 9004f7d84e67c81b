/// <summary>
/// Makes a MilitaryState wander. The constructor picks one to four random points around an origin,
/// and Enter starts toward the first. Execute then walks the points in order, starting each leg
/// from the current position. After the last point it sets the round status, idles, and does
/// nothing more.
/// </summary>
public class WanderStatus : BaseStatus {
	private UnityEngine.Vector3 goal;

	private UnityEngine.Vector3 start;

	private int iCurrIndex;

	private bool isFinish;

	private UnityEngine.Vector3[] wanders;

	public WanderStatus(MilitaryState obj, UnityEngine.Vector3 origion, float radius = 10) : base(obj)
	{
		base.type = EStatus.EWander;
		this.GenerateRandomPoints(origion, radius);
	}

	public override void Enter()
	{
		base.Enter();
		this.iCurrIndex = 0;
		this.start = this.obj.GetPosition();
		this.goal = this.wanders[this.iCurrIndex];
		this.isFinish = false;
		this.obj.ChangeState(2, false);
	}

	public override void Execute()
	{
		if (!this.isFinish && this.obj.MoveToGoal(this.start, this.goal, 0f, true))
		{
			this.iCurrIndex++;
			if (this.iCurrIndex >= this.wanders.Length)
			{
				this.isFinish = true;
				this.obj.SetCurrRoundStatus(true, -1);
				this.obj.Idle(0f);
			}
			else
			{
				this.start = this.obj.GetPosition();
				this.goal = this.wanders[this.iCurrIndex];
			}
		}
	}

	public override void Exit()
	{
	}

	private void GenerateRandomPoints(UnityEngine.Vector3 origion, float radius = 10)
	{
		// Range with integers excludes the maximum, so the count is 1 to 4.
		this.wanders = new UnityEngine.Vector3[UnityEngine.Random.Range(1, 5)];
		for (int i = 0; i < this.wanders.Length; i++)
		{
			float z = UnityEngine.Random.value * 360f;
			float num = UnityEngine.Random.value * radius;
			UnityEngine.Quaternion quaternion = UnityEngine.Quaternion.Euler(0f, z, 0f);
			// The angle in z turns forward within the ground plane. For example, an angle of 90
			// and a distance of 4 give origin plus (4, 0, 0).
			this.wanders[i] = origion + quaternion * (UnityEngine.Vector3.forward * num);
		}
	}
}
