/*
 * 描述： 设置挂机时间的输入数量控制
 */
using UnityEngine;

public class InputOnHookNum : INumPadEvent
{
    private int iMaxTime;
    private int iTili;
    public InputOnHookNum(int tili)
    {
        iTili = tili;
    }

    /// <summary>
    /// The maximum is current stamina divided by the cost per unit, using integer division: 95
    /// stamina at 10 per unit gives 9. A cost of 0 returns 99 instead of dividing by zero.
    /// </summary>
    public int CalculationMax()
    {
        if (iTili == 0)
        {
            return 99;
        }
        return PlayerManager.player.iTiLi / iTili;
    }

    public int CalculationMin()
    {
        return 1;
    }

    public void ProcessOK(int inputNum)
    {
        OnHookGUI.iOnHookTime = inputNum;
        // Stamina spent is the input times the cost per unit; for example, 3 units at 10 gives 30.
        OnHookGUI.iOnHookTiLi = inputNum * iTili;
    }

    public void ProcessCancel()
    {

    }
}
