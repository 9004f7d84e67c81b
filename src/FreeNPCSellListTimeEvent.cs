/*
 * When the timer fires, frees the icon of every entry in BusinessManager's NPC sell list and
 * get-back list. It then clears each list and sets it to null, so later code finds it absent
 * rather than empty. A list that is already null is skipped.
 */
using UnityEngine;

public class FreeNPCSellListTimeEvent : EventTimer
{
    public FreeNPCSellListTimeEvent(int endTime, bool isRemove)
		: base (endTime, isRemove)
	{
	}
	
	public override void OnTimeUp ()
	{
        if (BusinessManager.NPCSellList != null)
        {
            for (int i = 0; i < BusinessManager.NPCSellList.Count; i++)
            {
                Resource.FreeIcon(BusinessManager.NPCSellList[i].strPictureName);
            }
            BusinessManager.NPCSellList.Clear();
            BusinessManager.NPCSellList = null;
        }

        if (BusinessManager.NPCGetBackList != null)
        {
            for (int i = 0; i < BusinessManager.NPCGetBackList.Count; i++)
            {
                Resource.FreeIcon(BusinessManager.NPCGetBackList[i].strPictureName);
            }

            BusinessManager.NPCGetBackList.Clear();
            BusinessManager.NPCGetBackList = null;
        }
	}
}
