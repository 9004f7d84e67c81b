/*
 * Fades the screen out when constructed. When the timer fires, it moves the player to the stored
 * position and fades back in, skipping either step if its object is missing.
 */
using UnityEngine;

public class JumpToPlaceTimer : EventTimer
{

	private Vector3 pos;

	public JumpToPlaceTimer (Vector3 toPos, int endTime, bool isRemove)
		: base (endTime, isRemove)
	{
		pos = toPos;
		Control.sceneManager.fadeInOut.FadeOut ();
	}
	
	public override void OnTimeUp ()
	{
		if (PlayerManager.playerPos != null) {
			PlayerManager.playerPos.position = pos;
		}

		if (Control.sceneManager.fadeInOut) {
			Control.sceneManager.fadeInOut.FadeIn ();
		}
	}
}
