using UnityEngine;

public class CameraLookTimer : EventTimer
{
	private float lastDis;
	private bool moved;

	public CameraLookTimer (int endTime, bool isRemove, Transform lookAt, float dis)
		: base (endTime, isRemove)
	{
		// lastDis is saved only when lookAt is given. Otherwise OnTimeUp leaves the camera
		// untouched.
		if (lookAt != null) {
			moved = true;
			lastDis = Control.sceneManager.GetCameraDist();
			Control.sceneManager.SetCamera(lookAt, dis, lookAt.position, -1);
			Control.sceneManager.SetTargetFlag(true);
		}
	}

	public override void OnTimeUp ()
	{
		if (!moved) return;
		Control.sceneManager.SetCamera(PlayerManager.playerPos, lastDis, PlayerManager.playerPos.position, -1);
		Control.sceneManager.SetTargetFlag(false);
	}
}
