/*
 * 描述： 购买爬塔次数的问题Event类
 */
public class BuyTowerTimeQuestion : IGUIEvent
{
    public BuyTowerTimeQuestion()
    {
    }

    public void ProcessOK()
    {
        // In mode 1, ingots plus iYinPiao must reach ChooseTowerGUI.iIngotForBuy; in any other
        // mode, ingots alone must reach it.
        if(ChooseTowerGUI.iMoneyForBuyTime==1)
        {
            if(PlayerManager.player.iIngot+PlayerManager.player.iYinPiao<ChooseTowerGUI.iIngotForBuy)
            {
                // Returning before CloseGUI leaves the dialog open when the player cannot pay.
                Control.playerManager.HandleIngotNotEnough();
                return;
            }
        }
        else if(PlayerManager.player.iIngot<ChooseTowerGUI.iIngotForBuy)
        {
            Control.playerManager.HandleIngotNotEnough();
            return;
        }

        // Code 2 here, against 1 and 3 in BuyFubenTimeQuestion, picks which count
        // HandleBuyTrialsTowerCount buys.
        Control.playerManager.HandleBuyTrialsTowerCount(true,2);
        Control.guiManager.CloseGUI();
    }

    public void ProcessCancel()
    {
        Control.guiManager.CloseGUI();
    }
}
