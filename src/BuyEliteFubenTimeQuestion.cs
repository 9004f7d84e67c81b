/*
 * 描述： 购买精英副本次数的问题Event类
 */
public class BuyEliteFubenTimeQuestion : IGUIEvent
{
    /// <summary>
    /// Scene identifier taken at construction and passed unchanged with the elite count purchase
    /// request.
    /// </summary>
    private int iScene;
    public BuyEliteFubenTimeQuestion(int scene)
    {
        this.iScene=scene;
    }

    public void ProcessOK()
    {
        // In mode 1 the price may be paid from ingots plus iYinPiao together; otherwise ingots
        // alone must cover it. For example, 30 ingots and 20 iYinPiao meet a price of 40 only in
        // mode 1.
        if(FubenMapGUI.iMoneyForBuyTime==1)
        {
            if(PlayerManager.player.iIngot+PlayerManager.player.iYinPiao<FubenMapGUI.iIngotForBuy)
            {
                // Returning here skips CloseGUI, so the dialog stays open after a shortfall.
                Control.playerManager.HandleIngotNotEnough();
               return;
            }
        }
        else if(PlayerManager.player.iIngot<FubenMapGUI.iIngotForBuy)
        {
            Control.playerManager.HandleIngotNotEnough();
            return;
        }

        Control.playerManager.HandleBuyEliteFubenCount(true,this.iScene);
        Control.guiManager.CloseGUI();
    }

    public void ProcessCancel()
    {
        Control.guiManager.CloseGUI();
    }
}
