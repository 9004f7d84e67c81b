/*
 * 描述： 商城购买数量的input
 */
public class InputBuyNumFromStore : INumPadEvent
{
    //判断用户是商城或者商点的标示 0：商领 1:商点
    private int iFromWhere;

    //最大购买量;
    private int iMaxInput;

	public InputBuyNumFromStore()
    {

    }

    /// <summary>
    /// The upper bound is whatever SetMaxInput stored; the minimum is fixed at 1.
    /// </summary>
    public int CalculationMax()
    {
        return iMaxInput;
    }

    public int CalculationMin()
    {
        return 1;
    }

    public void ProcessOK(int inputNum)
    {
        // Forwards the chosen amount together with the store-or-point flag from SetBuyWhere, with
        // false as the last argument.
        Control.businessManager.HandleBuyFromNPCAndStore(iFromWhere, inputNum, false);
    }

    public void ProcessCancel()
    {

    }

    public void SetBuyWhere(int iFrom)
    {
        iFromWhere=iFrom;
    }

    public void SetMaxInput(int iMax)
    {
        iMaxInput=iMax;
    }
}
