/*
 * EventTimer is the base for delayed events with whole-second deadlines, and EventTimerManager
 * runs them. About once per real-time second, Update measures each event's elapsed seconds and
 * calls OnTimeUp once endTime is reached. The event is then dropped if isTimeUpRemove is set, or
 * restarted if not. Add and Del calls made during that scan are queued and applied after it.
 */
using UnityEngine;
using System.Collections.Generic;

public abstract class EventTimer
{

	public float startTime;
	public int   endTime;
	public int   currentTime;
	public bool  isTimeUpRemove;  //超时是否删除
	public bool  isDonnotDel;  //使用批量删除事件方法时，该事件是否能被删除

	public EventTimer (int endTime, bool isRemove)
	{
		this.endTime = endTime;
		this.isTimeUpRemove = isRemove;
	}

	public abstract void OnTimeUp ();
	
	public int GetSurplusTime ()
	{
		return this.endTime - this.currentTime;
	}
}

public class EventTimerManager : MonoBehaviour
{

	List<EventTimer> allEvents;
	List<EventTimer> needDelEvents;
	List<EventTimer> tempEvents;

	float startTime = 0;
	
	void Awake ()
	{
		allEvents = new List<EventTimer> ();
		needDelEvents = new List<EventTimer> ();
		tempEvents = new List<EventTimer> ();
	}
	
	bool isWorking = false;

	/// <summary>
	/// Starts true but Start sets it false, so nothing ticks until EnableTimer(true) is called.
	/// </summary>
	bool isAction = true;
	
	void Start ()
	{
		startTime = Time.realtimeSinceStartup;
		isAction = false;
	}
	
	void Update ()
	{
		if (isAction) {
			int tm = (int)(Time.realtimeSinceStartup - startTime);
			if (tm >= 1) {
				startTime = Time.realtimeSinceStartup;

				foreach (EventTimer e in allEvents) {
					isWorking = true;
					
					// Whole seconds since the event was added or last fired; for example, 2.9 s
					// truncates to 2.
					int tt = (int)(Time.realtimeSinceStartup - e.startTime);
					e.currentTime = tt;
					
					if (tt >= e.endTime) {
						// Resetting startTime makes a kept event fire again endTime seconds later.
						e.startTime = Time.realtimeSinceStartup;
						e.OnTimeUp ();
                        if(e.isTimeUpRemove)
						    needDelEvents.Add (e);
					}
				}
				
				isWorking = false;

				// Removals queued by Del during the loop are applied only here, after this tick's loop.
				foreach (EventTimer e in needDelEvents) {
					allEvents.Remove (e);
				}

				needDelEvents.Clear ();

				foreach (EventTimer e in tempEvents) {
					e.startTime = Time.realtimeSinceStartup;
					allEvents.Add (e);
				}

				tempEvents.Clear ();
			}
		}
	}

	public void Add (EventTimer e)
	{
		// A List cannot be changed inside its foreach, so an event added during the scan waits in
		// tempEvents and gets its startTime when it is moved in.
		if (isWorking) {
			tempEvents.Add (e);
		} else {
			e.startTime = Time.realtimeSinceStartup;
			allEvents.Add (e);
		}
	}

	public void Del (EventTimer e)
	{
		if (isWorking) {
			needDelEvents.Add (e);
		} else {
			allEvents.Remove (e);
		}
	}

	public int GetCount ()
	{
		return allEvents.Count;
	}

	public void EnableTimer (bool enable)
	{
		isAction = enable;
	}

	/// <summary>
	/// Removes every event except those with isDonnotDel set.
	/// </summary>
	public void Clear ()
	{
		foreach (EventTimer e in allEvents) {
			if(!e.isDonnotDel)
				needDelEvents.Add (e);
		}

		foreach (EventTimer e in needDelEvents) {
			allEvents.Remove (e);
		}
		needDelEvents.Clear ();
	}

	public void Close ()
	{
		allEvents.Clear ();
		allEvents = null;

		needDelEvents.Clear ();
		needDelEvents = null;
	}
}
