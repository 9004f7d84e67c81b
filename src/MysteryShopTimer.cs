/*
 * Calls the mystery shop manager's Refresh(true, 1, null) when the timer fires.
 */
using UnityEngine;

public class MysteryShopTimer : EventTimer
{
	public MysteryShopTimer (int endTime, bool isRemove) 
		: base (endTime, isRemove)
	{
	}
	
	public override void OnTimeUp ()
	{
		Control.mysteryShopManager.Refresh(true, 1, null);
	}
}
