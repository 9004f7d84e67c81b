/*
 * 描述： 是否同意其他玩家交易请求问题Event类
 */
public class BuildBusinessQuestion : IGUIEvent
{
    public BuildBusinessQuestion()
    {
    }

    /// <summary>
    /// As in the other replies to a player's request, 0 accepts and 1 refuses.
    /// </summary>
    public void ProcessOK()
    {
        Control.guiManager.CloseGUI();
        Control.businessManager.AcceptOrRefuseBusiness(true, 0, null);
    }

    public void ProcessCancel()
    {
        Control.guiManager.CloseGUI();
        Control.businessManager.AcceptOrRefuseBusiness(true, 1, null);
    }
}
