/*
 * Dialog handler whose OK and Cancel both close the dialog and resume the update: iPhone installs
 * the client, other platforms request files.
 */
using UnityEngine;

public class UpdateClientQuestion : IGUIEvent
{
    public UpdateClientQuestion()
    {
    }

    public void ProcessOK()
    {
        Do();
    }

    public void ProcessCancel()
    {
        Do();
    }

    void Do()
    {
        Control.guiManager.CloseGUI();
        if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
            Control.updateManager.InstallClient();
        }
        else
        {
            Control.updateManager.SetStatus(UpdateManager.STATUS_REQ_FILE);
        }
    }
}
