/*
 * When the timer fires, asks PlayerManager to handle the on-hook award, but only while the on-hook
 * GUI is open and on hook.
 */
using UnityEngine;

public class GetOnHookAwardTimer : EventTimer
{

	public GetOnHookAwardTimer (int endTime, bool isRemove)
		: base (endTime, isRemove)
	{
	}
	
	public override void OnTimeUp ()
	{
		OnHookGUI onHookGUI = (OnHookGUI)Control.guiManager.FindGUI(GUIDef.GUI_OnHookGUI);
		if (onHookGUI != null && onHookGUI.IsOnHook) {
			Control.playerManager.HandleOnHookAward(true,0,null);
		}
	}
}
