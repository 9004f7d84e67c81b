/*
 * 描述： 坐骑培养输入训练的次数
 */
using UnityEngine;

public class InputMountTrainTimeNum : INumPadEvent
{
    private bool isNormal;
    private int iMax;
    public InputMountTrainTimeNum(bool normal, int max)
    {
        isNormal = normal;
        iMax = max;
    }

    /// <summary>
    /// Caps the given maximum at 99. For example, 150 gives 99 and 40 gives 40.
    /// </summary>
    public int CalculationMax()
    {
        if (iMax > 99)
        {
            return 99;
        }
        return iMax;
    }

    public int CalculationMin()
    {
        return 1;
    }

    public void ProcessOK(int inputNum)
    {
        // The count goes to the open MountGUI, and isNormal tells it which count to set. If
        // MountGUI is not found, the input is dropped.
        MountGUI gui = (MountGUI)Control.guiManager.FindGUI(GUIDef.GUI_MountGUI);
        if (gui != null)
        {
            gui.SetInputNum(isNormal, inputNum);
        }
    }

    public void ProcessCancel()
    {

    }

}
