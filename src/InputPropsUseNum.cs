/// <summary>
/// 道具批量使用的时候需要的输入框
/// </summary>
public class InputPropsUseNum : INumPadEvent
{
    private long lPropsGuid;

	public InputPropsUseNum()
    {

    }

    public void SetPropsGuid(long guid)
    {
        lPropsGuid=guid;
    }

    public int CalculationMax()
    {
        // The maximum is the current stack count of the package manager's selected props.
        return Control.packageManager.SelectProps.iCurStack;
    }

    public int CalculationMin()
    {
        return 1;
    }

    public void ProcessOK(int inputNum)
    {
        // For counts above 1, the count, the guid and the in-progress flag are stored in
        // PackageManager's static fields. In every case one item is used right away; for example,
        // entering 5 sets iAutoUseNum to 5 and uses 1 now.
        if (inputNum > 1)
        {
            PackageManager.iAutoUseNum = inputNum;
            PackageManager.isAutoUsePropsIng = true;
            PackageManager.lAutoUseGuid = lPropsGuid;
        }

        Control.packageManager.UseProps(true,lPropsGuid,1);
    }

    public void ProcessCancel()
    {

    }
}
