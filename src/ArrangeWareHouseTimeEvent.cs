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
		// The warehouse is found as child 152 inside GUI 15 and cast to WareHouseGUI.
		if (fullScreenGUI != null && fullScreenGUI.GetGUIByID(152) != null) {
			((WareHouseGUI)fullScreenGUI.GetGUIByID(152)).SetIsInLimitTime(false);
		}
	}
}
