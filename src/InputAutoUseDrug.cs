/// <summary>
/// 输入自动使用药
/// </summary>
public class InputAutoUseDrug : INumPadEvent
{
	public InputAutoUseDrug()
    {

    }

    /// <summary>
    /// Selects which threshold ProcessOK writes: 1 sets player HP, 2 player MP and 3 pet HP. It is
    /// 0 until SetType is called, and with 0 or any other value OK changes nothing.
    /// </summary>
    int iInputType = 0;
    public void SetType(int type)
    {
        iInputType = type;
    }

    /// <summary>
    /// The pad is limited to 0 through 99 for all three thresholds.
    /// </summary>
    public int CalculationMax()
    {
        return 99;
    }

    public int CalculationMin()
    {
        return 0;
    }

    public void ProcessOK(int inputNum)
    {
        if (iInputType == 1)
    	{
        	Config.AUTOFIGHT_PLAYER_HP = inputNum;
        }
        else if (iInputType == 2)
        {
        	Config.AUTOFIGHT_PLAYER_MP = inputNum;
        }
        else if (iInputType == 3)
        {
        	Config.AUTOFIGHT_PET_HP = inputNum;	
        }
    }

    public void ProcessCancel()
    {

    }
}
