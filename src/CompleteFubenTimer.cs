/*
 * When the timer fires and PlayerManager.isInScene is false, a completion panel opens: the limit
 * tower version for scene big type 21, the instance version for any other type.
 */
using UnityEngine;

public class CompleteFubenTimer : EventTimer
{
	public CompleteFubenTimer (int endTime, bool isRemove) 
		: base (endTime, isRemove)
	{
	}

	public override void OnTimeUp ()
	{	
		if (!PlayerManager.isInScene) {
			if(Control.sceneManager.bigType == 21)
                Control.guiManager.OpenGUI(CompleteLimitTowerGUI.Instance());
            else
			    Control.guiManager.OpenGUI(CompleteFubenGUI.Instance());
		}
	}
}
