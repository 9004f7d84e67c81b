/*
 * When the timer fires, clears isGetTili and the lt field of every libao in FeteManager.libaos.
 */
using UnityEngine;

public class FeteGrabTiliTimer : EventTimer
{
	public FeteGrabTiliTimer (int endTime, bool isRemove) 
		: base (endTime, isRemove)
	{
	}

	public override void OnTimeUp ()
	{	
		FeteManager.isGetTili = false;
		
		foreach(LiBao libaoInfo in FeteManager.libaos.Values)
		{
			libaoInfo.lt = null;
		}
	}
}
