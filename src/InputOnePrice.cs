/*
 * 描述： 设置一口价的输入框
 */
public class InputOnePrice : INumPadEvent
{
	public InputOnePrice()
    {

    }

    public int CalculationMax()
    {
        // Bounds the price to 10 through 1,000,000.
        return 1000000;
    }

    public int CalculationMin()
    {
        return 10;
    }

    public void ProcessOK(int inputNum)
    {
        // If the auction GUI is not open, the entered price is dropped.
        AuctionMainGUI gui = (AuctionMainGUI)Control.guiManager.FindGUI(GUIDef.GUI_AuctionMainGUI);
        if (gui != null)
        {
            gui.SetPrice(inputNum);
        }
    }

    public void ProcessCancel()
    {

    }
}
