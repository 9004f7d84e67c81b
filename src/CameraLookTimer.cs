using UnityEngine;

public class CameraLookTimer : EventTimer
{
	private float lastDis;

	public CameraLookTimer (int endTime, bool isRemove, Transform lookAt, float dis)
		: base (endTime, isRemove)
	{
		// lastDis is saved only when lookAt is given. Otherwise OnTimeUp restores the camera to
		// the player at distance 0.
		if (lookAt != null) {
			lastDis = Control.sceneManager.GetCameraDist();
			Control.sceneManager.SetCamera(lookAt, dis, lookAt.position, -1);
			Control.sceneManager.SetTargetFlag(true);
		}
	}

	public override void OnTimeUp ()
	{
		Control.sceneManager.SetCamera(PlayerManager.playerPos, lastDis, PlayerManager.playerPos.position, -1);
		Control.sceneManager.SetTargetFlag(false);
	}
}
