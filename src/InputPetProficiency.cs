/*
 * 描述： 输入熟练度的框（宠物放生的时候）
 */
using UnityEngine;

public class InputPetProficiency : INumPadEvent
{
    /// <summary>
    /// Names the base stat that the entered proficiency applies to; it is passed through unchanged
    /// to PetGUI.SetPetProficiency.
    /// </summary>
    public enum InputType
    {
        EBaseHp,
        EBaseRecovery,
        EBaseAttack,
        EBaseDefense,
        EBaseHit,
        EBaseDodge,
        EBaseCrit,
        EBasePofang,
    }

    private int iMaxNum;

    private InputType iInputType;

    public InputPetProficiency(InputType type, int max)
    {
        iInputType = type;
        iMaxNum = max;
    }

    /// <summary>
    /// The range runs from 0 up to the maximum given at construction.
    /// </summary>
    public int CalculationMax()
    {
        return iMaxNum;
    }

    public int CalculationMin()
    {
        return 0;
    }

    public void ProcessOK(int inputNum)
    {
        // The value is applied only when PetGUI is open; otherwise it is dropped.
        PetGUI gui = (PetGUI)Control.guiManager.FindGUI(GUIDef.GUI_PetGUI);
        if (gui != null)
        {
            gui.SetPetProficiency(iInputType, inputNum);
        }
    }

    public void ProcessCancel()
    {

    }
}
