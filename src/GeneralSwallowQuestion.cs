/*
 * 描述： 武将吞噬确认框
 */
public class GeneralSwallowQuestion : IGUIEvent
{
    /// <summary>
    /// 移动武将GUID
    /// </summary>
    private long lmoveGuid;

    /// <summary>
    /// 被吞噬的目标
    /// </summary>
    private long ltargetGuid;

    /// <summary>
    /// 吞噬的类型 0:洗练 1:升级
    /// </summary>
    private int imoveType;

    public GeneralSwallowQuestion()
    {
    }

    public void ProcessOK()
    {
        Control.guiManager.CloseGUI();
        // Passes the moving and target guids and the type from SetSwallowData unchanged; by the
        // field comment, type 0 refines and type 1 levels up.
        Control.generalManager.SecondGnenralSwallow(true, lmoveGuid, ltargetGuid, imoveType);
    }

    public void ProcessCancel()
    {
        Control.guiManager.CloseGUI();
    }

    /// <summary>
    /// Must be called before confirm, or the request goes out with the fields' default values.
    /// </summary>
    public void SetSwallowData(long moveGuid, long targetGuid, int iType)
    {
        lmoveGuid = moveGuid;
        ltargetGuid = targetGuid;
        imoveType = iType;
    }
}
