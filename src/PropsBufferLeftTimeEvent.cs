/*
 * Ends a props buff when its timer fires. The first PropsBufferList entry whose type matches the
 * one set by SetBuffData has its left-time and use-time events deleted from the timer manager, and
 * is then removed from the list.
 */
using UnityEngine;

public class PropsBufferLeftTimeEvent : EventTimer
{
	private PackageManager.emumBufferBigType iType;
	
	public PropsBufferLeftTimeEvent (int endTime, bool isRemove)
		: base (endTime, isRemove)
	{
	}
	
	public override void OnTimeUp ()
	{
		if (Control.packageManager.PropsBufferList == null) {
			return;
		}
		
		for (int i = 0; i < Control.packageManager.PropsBufferList.Count; i++) {
			if (Control.packageManager.PropsBufferList [i].iBufferType == iType) {
				//如果是使用悟星卡buff，并且处于切换场景状态，则忽略减除时间
				if (Control.sceneManager.isLoadingScene () 
					&& iType == PackageManager.emumBufferBigType.XiuXingKa) {
					break;
				}
				//删除时间事件，防止Buff剩余时间到了而使用卡时间未到继续使用时多加了时间
				if (Control.packageManager.PropsBufferList[i].leftTimeEvent != null) {
					Control.eventTimerManager.Del (Control.packageManager.PropsBufferList [i].leftTimeEvent);
				}
				//删除使用卡时间事件
				if (Control.packageManager.PropsBufferList[i].useTimeEvent != null) {
					Control.eventTimerManager.Del (Control.packageManager.PropsBufferList [i].useTimeEvent);
				}
				// When this runs inside EventTimerManager's tick, Del only queues the two timers,
				// and they leave allEvents at the end of that tick.
				Control.packageManager.PropsBufferList.RemoveAt (i);
				break;
			}
		}
	}
	
	public void SetBuffData (PackageManager.emumBufferBigType itype)
	{
		iType = itype;
	}
}
