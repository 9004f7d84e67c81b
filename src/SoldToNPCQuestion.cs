/// <summary>
/// OK sells the package manager's currently selected item to an NPC, passing its id and iFromWhere,
/// then closes the dialog.
/// </summary>
public class SoldToNPCQuestion : IGUIEvent {
    public SoldToNPCQuestion() {
    }

    public void ProcessOK() {
        Control.businessManager.SoldToNPC(true, Control.packageManager.SelectProps.id, Control.packageManager.SelectProps.iFromWhere, null);
        Control.guiManager.CloseGUI();
    }

    public void ProcessCancel() {
        Control.guiManager.CloseGUI();
    }
}
