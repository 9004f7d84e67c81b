/*
 * Calls RTT(true) on the message handler each time it fires; isDonnotDel keeps it through
 * EventTimerManager.Clear.
 */
using UnityEngine;

public class FixedSynTimeEvent : EventTimer
{

	public FixedSynTimeEvent (int endTime, bool isRemove)
		: base (endTime, isRemove)
	{
		this.isDonnotDel = true;
	}

	public override void OnTimeUp ()
	{
		if (Control.messageHandler != null) {
			Control.messageHandler.RTT(true);
		}
	}
}
