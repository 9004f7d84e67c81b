/*
 * 描述： 招募武将确认Event类
 */
public class GeneralRecruitQuestion : IGUIEvent
{
    //武将ID
    private int iGeneralID;

    public GeneralRecruitQuestion()
    {
    }

    public void ProcessOK()
    {
        // Closes, then recruits the general whose id SetData stored, so SetData must come first.
        Control.guiManager.CloseGUI();
        Control.generalManager.RecruitGeneral(true, iGeneralID);
    }

    public void ProcessCancel()
    {
        Control.guiManager.CloseGUI();
    }

    public void SetData(int iGeneral)
    {
        iGeneralID = iGeneral;
    }
}
