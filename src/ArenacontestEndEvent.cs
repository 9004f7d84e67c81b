/*
 * Ends the arena contest on the client when the timer fires. It frees the manager's data, resets
 * the PvP prompt and the battle log, and clears the contest flags. It then shows an end tip.
 */
using UnityEngine;

public class ArenacontestEndEvent : EventTimer
{
    public ArenacontestEndEvent(int endTime, bool isRemove)
		: base (endTime, isRemove)
	{
    }

    public override void OnTimeUp()
    {
        Control.arenacontestManager.FreeData();
        PvpPromptGUI.iStatus = EPvpState.None;
        ArenacontestGUI.ClearBattleLog();
        ArenacontestManager.hadCreateEndEvent = false;
        ArenacontestManager.isOnGoing = false;

        Control.guiManager.OpenGUI(new TipsInfoGUI(1, 2, "擂台活动结束了!", false));

        // Only in scene big type 12, and only when no countdown is running, a 60-second countdown
        // is started.
        if (Control.sceneManager.bigType == 12 && Control.fightGUI.fFubenCountDownTime <= 0)
            Control.fightGUI.fFubenCountDownTime = 60;
        ArenacontestManager.isNeedToOpenGUI = false;
    }
}
