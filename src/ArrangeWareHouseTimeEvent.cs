/*
 * Ends the warehouse arrange cooldown by clearing the limit-time flag on the warehouse panel,
 * reached through GUI 15, when both that GUI and the panel exist.
 */
using UnityEngine;

public class ArrangeWareHouseTimeEvent : EventTimer
{

	public ArrangeWareHouseTimeEvent (int endTime, bool isRemove)
		: base (endTime, isRemove)
	{
	}
	
	public override void OnTimeUp ()
	{
		FullScreenGUI fullScreenGUI = (FullScreenGUI)Control.guiManager.FindGUI (15);
		if (fullScreenGUI != null && fullScreenGUI.GetGUIByID(GUIDef.GUI_WareHouseGUI) != null) {
			((WareHouseGUI)fullScreenGUI.GetGUIByID(GUIDef.GUI_WareHouseGUI)).SetIsInLimitTime(false);
		}
	}
}
