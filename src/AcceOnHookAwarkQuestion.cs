/*
 * 描述： 花费银元宝立刻完成扫荡问题Event类
 */
public class AcceOnHookAwarkQuestion : IGUIEvent
{
    //加速花费
    private int iCost;

    public AcceOnHookAwarkQuestion(int cost)
    {
        iCost = cost;
    }

    public void ProcessOK()
    {
        Control.guiManager.CloseGUI();
        // Confirming closes the dialog, then sends HandleOnHookAward with true, type 1 and no
        // callback.
        Control.playerManager.HandleOnHookAward(true, 1, null);
    }

    public void ProcessCancel()
    {
        Control.guiManager.CloseGUI();
    }
}
