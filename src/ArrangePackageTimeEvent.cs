/*
 * Ends the package arrange cooldown. When the timer fires, the limit-time flag is cleared on the
 * package panel inside GUI 15 and on GUI 167, each only if that GUI is open.
 */
using UnityEngine;


public class ArrangePackageTimeEvent : EventTimer
{

	public ArrangePackageTimeEvent (int endTime, bool isRemove)
		: base (endTime, isRemove)
	{
	}
	
	public override void OnTimeUp ()
	{
		FullScreenGUI fullScreenGUI = (FullScreenGUI)Control.guiManager.FindGUI (15);
		if (fullScreenGUI != null && fullScreenGUI.GetPackageGUI () != null) {
			fullScreenGUI.GetPackageGUI ().SetIsInLimitTime (false);
		}
		GeneralSkillGUI generalSkillGUI = (GeneralSkillGUI)Control.guiManager.FindGUI (167);
		if (generalSkillGUI != null) {
			generalSkillGUI.SetIsInLimitTime (false);
		}
	}
}
