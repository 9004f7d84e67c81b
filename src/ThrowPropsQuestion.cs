/// <summary>
/// Reads the operating package and the selected item's slot when OK is pressed, not at
/// construction, then requests discarding that item and closes the dialog.
/// </summary>
public class ThrowPropsQuestion : IGUIEvent {
    private int iPackage;
    private int iWeiZhi;
    public ThrowPropsQuestion() {
    }
    public void ProcessOK() {
        this.iPackage = Control.packageManager.OperatingPackage;
        this.iWeiZhi = Control.packageManager.SelectProps.iWeiZhi;
        Control.packageManager.ThrowProps(true, iPackage, iWeiZhi, null);
        Control.guiManager.CloseGUI();
    }

    public void ProcessCancel() {
        Control.guiManager.CloseGUI();
    }
}
