/*
 * 描述： 镶嵌水晶问题Event类
 */
public class InlayCrystalQuestion : IGUIEvent
{
    /// <summary>
    /// 装备guid
    /// </summary>
    public long lGuid;

    /// <summary>
    /// 孔位置
    /// </summary>
    public byte iIndex;

    /// <summary>
    /// 是否镶嵌
    /// </summary>
    public bool isInlay;

    public InlayCrystalQuestion(bool inlay, long guid, byte index)
    {
        isInlay = inlay;
        lGuid = guid;
        iIndex = index;
    }

    public void ProcessOK()
    {
        // Inlaying sends the equipment guid and the hole index, while removal sends only the
        // index, so lGuid plays no part when isInlay is false.
        if (isInlay)
        {
            PlayerManager.wingManager.HandleInlayCrystal(true, lGuid, iIndex);
        }
        else
        {
            PlayerManager.wingManager.HandleUnwieldCrystal(true, iIndex);
        }

        // Closes after either request.
        Control.guiManager.CloseGUI();
    }

    public void ProcessCancel()
    {
        Control.guiManager.CloseGUI();
    }
}
