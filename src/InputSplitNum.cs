/// <summary>
/// Number-pad limits and action for splitting the selected stack: input runs from 1 to the stack
/// size minus one, and OK splits that amount from the item's slot.
/// </summary>
public class InputSplitNum : INumPadEvent {
    public InputSplitNum() {
    }
    public int CalculationMax() {
        return Control.packageManager.SelectProps.iCurStack - 1;
    }

    public int CalculationMin() {
        return 1;
    }

    public void ProcessOK(int inputNum) {
        Control.packageManager.SplitProps(true, Control.packageManager.OperatingPackage, Control.packageManager.SelectProps.iWeiZhi, inputNum, null);
    }

    public void ProcessCancel() {
    }
}
