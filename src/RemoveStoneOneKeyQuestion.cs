public class RemoveStoneOneKeyQuestion : IGUIEvent {
    public RemoveStoneOneKeyQuestion() {
    }
    /// <summary>
    /// One-key removal runs only if the container and window 163 are both open. The dialog closes
    /// either way.
    /// </summary>
    public void ProcessOK() {
        FullScreenGUI fsgui = (FullScreenGUI)Control.guiManager.FindGUI(15);
        if (fsgui!=null) {
            EquipRemoveStonesGUI removeGUI = (EquipRemoveStonesGUI)fsgui.GetGUIByID(163);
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
