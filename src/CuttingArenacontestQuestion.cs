/*
 * 描述： 竞技场开始之前先扣除费用的问题
 */
public class CuttingArenacontestQuestion : IGUIEvent
{
    private byte iArenacontest;

    public CuttingArenacontestQuestion(int arena)
    {
        iArenacontest = (byte)arena;
    }

    public void ProcessOK()
    {
        // Checks ingots plus iYinPiao against the queue-jump cost; a shortfall leaves the
        // dialog open.
        if (PlayerManager.player.iIngot + PlayerManager.player.iYinPiao < ArenacontestManager.iCuttingNeed)
        {
            Control.playerManager.HandleIngotNotEnough();
            return;
        }


        Control.arenacontestManager.HandleChallengeChampion(true, iArenacontest);
        Control.guiManager.CloseGUI();
    }

    public void ProcessCancel()
    {
        // While the guide is active, cancel leaves the dialog open.
        if (!Control.guideManager.GetState())
        {
            Control.guiManager.CloseGUI();
        }
    }
}
