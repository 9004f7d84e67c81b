/*
 * 描述： 一键吞噬武将的
 */

public class GeneralLoopSwallowQuestion : IGUIEvent
{
    //起始位置
    private int iStartWeiZhi;

    //结束位置
    private int iEndWeiZhi;

    public GeneralLoopSwallowQuestion()
    {
    }

    public void ProcessOK()
    {
        Control.guiManager.CloseGUI();
        // After closing the dialog, sends the one-key swallow over the start and end positions set
        // by SetData.
        Control.generalManager.SecondGeneralSwallowOneKey(true, iStartWeiZhi, iEndWeiZhi);
    }

    public void ProcessCancel()
    {
        Control.guiManager.CloseGUI();
    }

    /// <summary>
    /// Start and end are stored as given, with no ordering or range checks.
    /// </summary>
    public void SetData(int iStart,int iEnd)
    {
        iStartWeiZhi=iStart;
        iEndWeiZhi=iEnd;
    }
}
