/*
 * 描述： 退出游戏的确认对话框
 */

public class ExitGameQuestion : IGUIEvent
{
    public ExitGameQuestion()
    {
    }

    public void ProcessOK()
    {
        Control.guiManager.CloseGUI();

        // On the 360 login channel, the SDK exit runs only if enableUCLogin is set; otherwise
        // nothing happens beyond closing the dialog. Every other channel quits through
        // Control.QuitGame.
        if (Config.CHANNEL_LOGIN == Config.CHANNEL_360)
        {
            if (Config.enableUCLogin)
            {
                DeviceInterface.ExitSDK();
            }
        }
        else
        {
            Control.QuitGame(true);
        }
    }

    public void ProcessCancel()
    {
        Control.guiManager.CloseGUI();
    }
}
