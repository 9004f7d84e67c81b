/*
 * 描述： 家园加速收获问题Event类（0 农田作物，1 鱼塘鱼苗）
 */
public class AccHarvestQuestion : IGUIEvent
{
    /// <summary>
    /// 0 routes ProcessOK to the crop harvest; any other value routes to the fish harvest.
    /// </summary>
    private int iKind;
    private int iIndex;
    private byte iLevel;
    private int iGuid;
    private bool isOnekey;

    public AccHarvestQuestion(int kind, int index, byte level, int guid, bool onekey = false)
    {
        iKind = kind;
        iIndex = index;
        iLevel = level;
        iGuid = guid;
        isOnekey = onekey;
    }

    /// <summary>
    /// Type 1 of the harvest request is the speed-up.
    /// </summary>
    public void ProcessOK()
    {
        Control.guiManager.CloseGUI();
        if (iKind == 0)
        {
            // iIndex is cast to byte, so only 0-255 pass through unchanged; no callback is given.
            Control.homelandManager.HandleHarvestCrop(true, (byte)iIndex, 1, iLevel, iGuid, null, isOnekey);
        }
        else
        {
            Control.homelandManager.HandleHarvestFish(true, (byte)iIndex, 1, iLevel, iGuid, null, isOnekey);
        }
    }

    public void ProcessCancel()
    {
        Control.guiManager.CloseGUI();
    }
}
