/*
 * When the timer fires, clears FeteManager's activity-info and shengtan-info flags.
 */
using UnityEngine;

public class FeteActiviteTimer : EventTimer
{
	public FeteActiviteTimer (int endTime, bool isRemove) 
		: base (endTime, isRemove)
	{
	}

	public override void OnTimeUp ()
	{	
		FeteManager.isGetActiviteInfo = false;
		FeteManager.isCheckShengtanInfo = false;
	}
}
