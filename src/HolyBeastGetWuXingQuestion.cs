/*
 * 描述： 金声玉振一键获得五行的问题
 */
public class HolyBeastGetWuXingQuestion : IGUIEvent
{
    public HolyBeastGetWuXingQuestion()
    {
    }

    public void ProcessOK()
    {
        // Confirm clears every open GUI and opens the normal store list filtered to DaoJu, while
        // cancel closes only this dialog.
        Control.guiManager.CloseAllGUI();
        Control.guiManager.OpenGUI(new StoreBusinessGUI(BusinessManager.EnumStoreSellList.NormalList, BusinessManager.EnumStorePropsType.DaoJu));
    }

    public void ProcessCancel()
    {
        Control.guiManager.CloseGUI();
    }	
}
