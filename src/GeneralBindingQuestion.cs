/*
 * 描述： 武将绑定问题Event类
 */
public class GeneralBindingQuestion : IGUIEvent
{
    private int iChangeHole;
    private int iGenearlWeiZhi;

    public GeneralBindingQuestion()
    {
    }

    public void ProcessOK()
    {
        Control.guiManager.CloseGUI();
        // The hole and position come from SetChangeData, which must be called before confirm. The
        // dialog closes before the change request goes out.
        Control.generalManager.ChangeGeneralCard(true, iChangeHole, iGenearlWeiZhi);
    }

    public void ProcessCancel()
    {
        Control.guiManager.CloseGUI();
    }

    /// <summary>
    /// Stores the target hole and the general's position, without checks.
    /// </summary>
    public void SetChangeData(int iHole, int iWeiZhi)
    {
        iChangeHole = iHole;
        iGenearlWeiZhi = iWeiZhi;
    }

    
}
