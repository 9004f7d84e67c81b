/*
 * 描述： 金声玉振一键获得经验的问题
 */
public class HolyBeastGetExpQuestion : IGUIEvent
{
	public HolyBeastGetExpQuestion()
    {
    }

    public void ProcessOK()
    {
        // Both buttons close all GUIs and then open another screen: OK opens the fuben map, and
        // cancel opens the homeland chooser for the local player.
        Control.guiManager.CloseAllGUI();
        Control.guiManager.OpenGUI(FubenMapGUI.Instance());
    }

    public void ProcessCancel()
    {
        Control.guiManager.CloseAllGUI();
        // The player id is cast to int for SetOwer.
        Control.guiManager.OpenGUI(ChooseHomelandGUI.Instance().SetOwer((int)PlayerManager.player.id));
    }	
}
