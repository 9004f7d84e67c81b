/*
 * 描述： 金声玉振吞噬的提示
 */
public class HolyBeastSwallowQuestion : IGUIEvent
{
    /// <summary>
    /// 移动类型
    /// </summary>
    private AlphardSystemManager.EnumDragType enumDragType;

    /// <summary>
    /// 移动
    /// </summary>
    private Props move;

    /// <summary>
    /// 目标
    /// </summary>
    private Props target;

    public HolyBeastSwallowQuestion()
    {
    }

    public void ProcessOK()
    {
        Control.guiManager.CloseGUI();

        // The drag type picks the request. UP2UP swallows using both items' positions (iWeiZhi).
        // UP2E and PA2E feed the target's slot (iPosition) with the moving item's id, passing 0
        // and 1 respectively. Any other type only closes the dialog.
        if (enumDragType == AlphardSystemManager.EnumDragType.UP2UP)
        {
            Control.alphardSystemManager.SwallowSpiritOneByOne(true, AlphardSystemManager.iSelectHolyBeastType, move.iWeiZhi, target.iWeiZhi);
        }
        else if (enumDragType == AlphardSystemManager.EnumDragType.UP2E)
        {
            Control.alphardSystemManager.FeedSpirit(true, AlphardSystemManager.iSelectHolyBeastType, target.iPosition, 0, move.id);
        }
        else if (enumDragType == AlphardSystemManager.EnumDragType.PA2E)
        {
            Control.alphardSystemManager.FeedSpirit(true, AlphardSystemManager.iSelectHolyBeastType, target.iPosition, 1, move.id);
        }
    }

    public void ProcessCancel()
    {
        Control.guiManager.CloseGUI();
    }

    /// <summary>
    /// Must be called before confirm, since every handled branch of ProcessOK dereferences move and
    /// target and would throw on null.
    /// </summary>
    public void SetSwallowData(AlphardSystemManager.EnumDragType enumDragType, Props move, Props target)
    {
        this.enumDragType = enumDragType;
        this.move = move;
        this.target = target;
    }
}
