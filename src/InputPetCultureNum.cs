/*
 * 描述： 输入培养值的框
 */
using UnityEngine;

public class InputPetCultureNum : INumPadEvent
{
    private int iMaxValue;
    private int iMinValue;

    /// <summary>
    /// The bounds come from the caller, in max-then-min order.
    /// </summary>
    public InputPetCultureNum(int max, int min)
    {
        iMaxValue = max;
        iMinValue = min;
    }

    public int CalculationMax()
    {
        return iMaxValue;
    }

    public int CalculationMin()
    {
        return iMinValue;
    }

    public void ProcessOK(int inputNum)
    {
        // Writes CultureValue only when PetGUI is found; otherwise the input is dropped.
        PetGUI gui = (PetGUI)Control.guiManager.FindGUI(GUIDef.GUI_PetGUI);
        if (gui != null)
        {
            gui.CultureValue = inputNum;
        }
    }

    public void ProcessCancel()
    {

    }
}
