/*
 * 描述： 扩展背包的Event类
 */
public class ExpandPackageQuestion : IGUIEvent
{
    public ExpandPackageQuestion()
    {
    }

    public void ProcessOK()
    {
        Control.guiManager.CloseGUI();
        // The package and line to expand are read from the package manager's CurExpandPackage and
        // CurExpandLine at confirm time, after the dialog has closed.
        Control.packageManager.ExpandPackage(true,Control.packageManager.CurExpandPackage,Control.packageManager.CurExpandLine);
    }

    public void ProcessCancel()
    {
        Control.guiManager.CloseGUI();
    }
}
