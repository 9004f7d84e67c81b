/*
 * 描述： 玩家交易的时候决定下来金币数量
 */
using UnityEngine;

public class InputPlayerBusiness : INumPadEvent
{
    public InputPlayerBusiness()
    {
    }

    public int CalculationMax()
    {
        // The bound is the player's gold read each time the pad asks for it, so the entry cannot
        // exceed the current gold.
        return PlayerManager.player.iGold;
    }

    public int CalculationMin()
    {
        return 0;
    }

    public void ProcessOK(int inputNum)
    {
        // The amount is applied only when PackageGUI is open and its related GUI is the player
        // business GUI; in any other case it is dropped.
        if (Control.guiManager.FindGUI(GUIDef.GUI_PackageGUI) != null)
        {
            IGUI gui = ((PackageGUI)Control.guiManager.FindGUI(GUIDef.GUI_PackageGUI)).GetRelationGUI;
            if (gui != null && gui.GetGUIData().id == GUIDef.GUI_PlayerBusinessGUI)
            {
                ((PlayerBusinessGUI)gui).SetSelfGold(inputNum);
            }
        }
    }

    public void ProcessCancel()
    {

    }
}
