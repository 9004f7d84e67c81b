/*
 * 描述： 购买试炼次数的问题Event类
 */
using UnityEngine;

public class BuyFubenTimeQuestion : IGUIEvent
{
    /// <summary>
    /// The explicit numeric values are kept as given. Only ETrials and ELimitTower have a case in
    /// ProcessOK.
    /// </summary>
    public enum FubenType
    {
        /// <summary>
        /// 试炼副本
        /// </summary>
        ETrials = 18,
        /// <summary>
        /// 爬塔
        /// </summary>
        ETower = 17,
        /// <summary>
        /// 冲阵模式
        /// </summary>
        ELimitTower = 21,
    }

    private FubenType iSceneType;
    public BuyFubenTimeQuestion(FubenType type)
    {
        iSceneType=type;
    }

    public void ProcessOK()
    {
        // Each handled branch checks the price held by its own chooser GUI and returns early, with
        // the dialog still open, on a shortfall. Otherwise it requests the count purchase with its
        // own code: 1 for trials and 3 for ELimitTower.
        switch (iSceneType)
        {
            case FubenType.ETrials:
                // Mode 1 lets ingots plus iYinPiao pay. For example, 10 ingots and 15 iYinPiao
                // against a price of 20 pass here but would fail the ingots-only check below.
                if(ChooseTrialsGUI.iMoneyForBuyTime==1)
                {
                    if(PlayerManager.player.iIngot+PlayerManager.player.iYinPiao<ChooseTrialsGUI.iIngotForBuy)
                    {
                        Control.playerManager.HandleIngotNotEnough();
                        return;
                    }
                }
                else if(PlayerManager.player.iIngot<ChooseTrialsGUI.iIngotForBuy)
                {
                    Control.playerManager.HandleIngotNotEnough();
                    return;
                }

                Control.playerManager.HandleBuyTrialsTowerCount(true, 1);
                break;
            case FubenType.ELimitTower:
            // Same rule as the trials branch, but the mode and price are read from
            // ChooseLimitTowerGUI.
            if(ChooseLimitTowerGUI.iMoneyForBuyTime==1)
                {
                    if(PlayerManager.player.iIngot+PlayerManager.player.iYinPiao<ChooseLimitTowerGUI.iIngotForBuy)
                    {
                        Control.playerManager.HandleIngotNotEnough();
                        return;
                    }
                }
                else if(PlayerManager.player.iIngot<ChooseLimitTowerGUI.iIngotForBuy)
                {
                    Control.playerManager.HandleIngotNotEnough();
                    return;
                }

                Control.playerManager.HandleBuyTrialsTowerCount(true, 3);
                break;
        }
       
        // ETower has no case, so for that type confirming only closes the dialog.
        Control.guiManager.CloseGUI();
    }

    public void ProcessCancel()
    {
        Control.guiManager.CloseGUI();
    }
}
