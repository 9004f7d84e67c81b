/// <summary>
/// Handles the prompt's two buttons: OK closes the GUI and runs the update with the isClient flag
/// given at construction, and Cancel closes the GUI and quits the game.
/// </summary>
public class UseWifiDownloadQuestion : IGUIEvent
{
	private bool isClient;
	public UseWifiDownloadQuestion(bool isclient)
	{
		this.isClient = isclient;
	}
    public void ProcessOK()
    {
        Control.guiManager.CloseGUI();
        Control.updateManager.DoUpdate(isClient);
    }

    public void ProcessCancel()
    {
		Control.guiManager.CloseGUI();
        Control.QuitGame(false);
		
    }
}
