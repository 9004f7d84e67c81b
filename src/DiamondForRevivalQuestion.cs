/*
 * 描述： 使用元宝复生的问题Event类
 */
public class DiamondForRevivalQuestion : IGUIEvent
{
    private int iDiamond;

    public DiamondForRevivalQuestion(int diamond)
    {
        iDiamond=diamond;
    }

    public void ProcessOK()
    {
        // Only ingots count here, compared with the cost given at construction. Revival is
        // requested with code 3 for the current scene only when the ingots suffice, and the dialog
        // closes either way.
        if(PlayerManager.player.iIngot<iDiamond)
        {
            Control.playerManager.HandleIngotNotEnough();
        }
        else
        {
            Control.playerManager.HandleRevival(true,SceneManager.sceneID,3);
        }

        Control.guiManager.CloseGUI();
    }

    public void ProcessCancel()
    {
        Control.guiManager.CloseGUI();
    }

}
