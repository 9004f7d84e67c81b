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
        // The player cannot offer more gold than they hold.
        return PlayerManager.player.iGold;
    }

    public int CalculationMin()
    {
        return 0;
    }

    public void ProcessOK(int inputNum)
    {
        if (Control.guiManager.FindGUI(151) != null)
        {
            IGUI gui = ((PackageGUI)Control.guiManager.FindGUI(151)).GetRelationGUI;
            // Only when the package GUI's related GUI is the trade GUI, id 202.
            if (gui != null && gui.GetGUIData().id == 202)
            {
                ((PlayerBusinessGUI)gui).SetSelfGold(inputNum);
            }
        }
    }

    public void ProcessCancel()
    {

    }
}
