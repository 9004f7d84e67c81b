/*
 * Dialog handler whose OK and Cancel both close it and move the game to login, loading UI sounds
 * and starting login music.
 */
using UnityEngine;

public class UpdateConnectServerQuestion : IGUIEvent
{
    public UpdateConnectServerQuestion()
    {
    }

    public void ProcessOK()
    {
        Control.guiManager.CloseGUI();
        Do();
    }

    public void ProcessCancel()
    {
        Control.guiManager.CloseGUI();
        Do();
    }

    void Do()
    {
        Control.gameStatus = Control.STATUS_LOGIN;
        Control.audioManager.LoadUISounds(CommonSound.UISounds);
        Control.audioManager.PlayMusic(EMUSIC_TYPE.EMUSIC_LOGIN);

        // With this flag on, one channel goes to the logo state and others open the device login
        // activity; otherwise all GUIs close and the login screen opens.
        if (Config.enableUCLogin)
        {
            if (Config.CHANNEL_PAY == Config.CHANNEL_QQ)
            {
                Control.gameStatus = Control.STATUS_LOGO;
            }
            else
            {
                DeviceInterface.ShowLoginActivity(Config.cpID, Config.gameID, Config.serverID, Config.isDebug, string.Empty);
            }
        }
        else
        {
            Control.guiManager.CloseAllGUI();
            Control.guiManager.OpenGUI(new UserLoginGUI());
        }

    }
}
