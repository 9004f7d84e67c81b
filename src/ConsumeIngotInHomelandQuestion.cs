/// <summary>
/// 金声玉振 在仙界消耗元宝时的确认
/// </summary>
public class ConsumeIngotInHomelandQuestion : IGUIEvent
{
    /// <summary>
    /// 消耗元宝的类型
    /// </summary>
    EIngotConsInHomeland consType;

    /// <summary>
    /// 操作需要的属性
    /// </summary>
    object[] attributes;

    public ConsumeIngotInHomelandQuestion(EIngotConsInHomeland type,object[] attri)
    {
        this.consType = type;
        // Copies the caller's array element by element into a new array, so later changes to the
        // caller's slots do not reach this object. A null array leaves attributes null, and every
        // case in ProcessOK then skips.
        if (attri != null)
        {
            this.attributes = new object[attri.Length];
            for (int i = 0; i < attri.Length; i++)
            {
                this.attributes[i] = attri[i];
            }
        }
    }

    public void ProcessOK()
    {
        // The dialog closes before the dispatch. Each case runs only when attributes holds enough
        // elements: 1 for EAddCropland, EBuyFacility and EUpFishpond; 2 for EUpCropland and
        // EUpFacility; 4 for EPlantCrop and EFishCulture. With fewer elements, or with any other
        // consType, confirming only closes.
        Control.guiManager.CloseGUI();
        switch (this.consType)
        {
            case EIngotConsInHomeland.EAddCropland:
                if (attributes != null && attributes.Length > 0)
                {
                    // These casts unbox, so each element must be boxed as exactly the byte, int or
                    // bool used here. For example, a boxed int read as byte throws
                    // InvalidCastException.
                    Control.homelandManager.HandleAddCropland(true,(byte)attributes[0]);
                }
                
                break;
            case EIngotConsInHomeland.EUpCropland:
                if (attributes != null && attributes.Length > 1)
                {
                    Control.homelandManager.HandleUpCropland(true, (byte)attributes[0],(byte)attributes[1]);
                }
                break;
            case EIngotConsInHomeland.EPlantCrop:
                if (attributes != null && attributes.Length > 3)
                {
                    // Elements 0 to 3 are read as byte, int, byte and bool, and null is passed in
                    // the fourth argument position.
                    Control.homelandManager.HandlePlantCrop(true, (byte)attributes[0],(int)attributes[1],(byte)attributes[2],null,(bool)attributes[3]);
                }
                break;
            case EIngotConsInHomeland.EBuyFacility:
                if (attributes != null && attributes.Length > 0)
                {
                    Control.homelandManager.HandleBuyFacility(true, (int)attributes[0]);
                }
                break;
            case EIngotConsInHomeland.EUpFacility:
                if (attributes != null && attributes.Length > 1)
                {
                    Control.homelandManager.HandleLevelUpFacility(true, (int)attributes[0],(int)attributes[1]);
                }
                break;
            case EIngotConsInHomeland.EUpFishpond:
                if (attributes != null && attributes.Length > 0)
                {
                    Control.homelandManager.HandleUpFishpond(true, (byte)attributes[0]);
                }
                break;
            case EIngotConsInHomeland.EFishCulture:
                if (attributes != null && attributes.Length > 3)
                {
                    Control.homelandManager.HandleFishCulture(true, (int)attributes[0], (byte)attributes[1], (byte)attributes[2], null, (bool)attributes[3]);
                }
                break;
        }
    }

    public void ProcessCancel()
    {
        Control.guiManager.CloseGUI();
    }
}
