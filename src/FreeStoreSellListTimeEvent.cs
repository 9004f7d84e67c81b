/*
 * When the timer fires, walks each slot of the StoreSellList array. For every non-null list it
 * frees the icon of each entry, clears the list and nulls that slot. The array itself is kept.
 */
using UnityEngine;

public class FreeStoreSellListTimeEvent : EventTimer
{
    public FreeStoreSellListTimeEvent(int endTime, bool isRemove)
		: base (endTime, isRemove)
	{
	}
	
	public override void OnTimeUp ()
	{
        if (BusinessManager.StoreSellList != null)
        {
            for (int i = 0; i < BusinessManager.StoreSellList.Length; i++)
            {
                if (BusinessManager.StoreSellList[i] != null)
                {
                    for (int j = 0; j < BusinessManager.StoreSellList[i].Count; j++)
                    {
                        Resource.FreeIcon(BusinessManager.StoreSellList[i][j].strPictureName);
                    }

                    BusinessManager.StoreSellList[i].Clear();
                    BusinessManager.StoreSellList[i] = null;
                }
            }
        }
	}
}
