/// <summary>
/// OK looks for the remove-stones panel inside the full-screen container. If both exist, it removes
/// all stones in one step with false passed. If either is missing, nothing is removed, but the
/// dialog still closes.
/// </summary>
public class RemoveStoneOneKeyQuestion : IGUIEvent {
    public RemoveStoneOneKeyQuestion() {
    }
    public void ProcessOK() {
        FullScreenGUI fsgui = (FullScreenGUI)Control.guiManager.FindGUI(GUIDef.GUI_FullScreenGUI);
        if (fsgui!=null) {
            EquipRemoveStonesGUI removeGUI = (EquipRemoveStonesGUI)fsgui.GetGUIByID(GUIDef.GUI_EquipRemoveStonesGUI);
            if (removeGUI!=null) {
                removeGUI.RemoveStonesOneKey(false);
            }
        }
        Control.guiManager.CloseGUI();
    }

    public void ProcessCancel() {
        Control.guiManager.CloseGUI();
    }
}
