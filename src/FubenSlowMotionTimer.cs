/*
 * Slows game time to quarter speed when constructed and restores normal speed when the timer
 * fires.
 */
using UnityEngine;

public class FubenSlowMotionTimer : EventTimer
{
	public FubenSlowMotionTimer (int endTime, bool isRemove)
		: base (endTime, isRemove)
	{
		Time.timeScale = (float)0.25;
		
	}
	
	public override void OnTimeUp ()
	{	
	Time.timeScale = (float)1.0;	
	}
}
