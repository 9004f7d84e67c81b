/*
 * 描述： 战力低于推荐值时开始副本问题Event类
 */
public class BeginFubenQuestion : IGUIEvent
{
    private int iEventType;
    private string strName;
    private int iCroID;
    private string strIcon;

    public BeginFubenQuestion(int eventType, string name, int croID, string icon)
    {
        iEventType = eventType;
        strName = name;
        iCroID = croID;
        strIcon = icon;
    }

    /// <summary>
    /// 继续副本: quick start enters at once, the team button opens the team window.
    /// </summary>
    public void ProcessOK()
    {
        Control.guiManager.CloseGUI();
        if (iEventType == GUIEventType.BUTTON_CHOOSE_FUBEN_QUICK_START)
        {
            Control.sceneManager.HandleLoginFuben(true, iCroID, null);
        }
        else
        {
            Control.guiManager.OpenGUI(TeamGUI.Instance().InitAttribute(strName, iCroID, strIcon));
        }
    }

    /// <summary>
    /// 提升战力
    /// </summary>
    public void ProcessCancel()
    {
        Control.guiManager.CloseGUI();
        Control.guiManager.OpenGUI(new RaiseZhanLiGUI());
    }
}
