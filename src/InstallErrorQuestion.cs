/*
 * Dialog handler where OK and Cancel alike close the GUI and then quit the game.
 */
using UnityEngine;

public class InstallErrorQuestion : IGUIEvent
{
	public void ProcessOK()
	{
		Do();
	}

	public void ProcessCancel()
	{
		Do();
	}
	
	private void Do()
	{
		Control.guiManager.CloseGUI();
		Control.QuitGame(false);
	}
}
