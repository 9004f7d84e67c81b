/*
 * 独徒继承的确认框   参考： DissolveClanQuestion类
 */
using UnityEngine;

public class InheritQuestion : IGUIEvent
{
    /// <summary>
    /// 徒弟的ID
    /// </summary>
    public int iRole;
    public InheritQuestion(int role)
    {
        iRole = role;
    }

    public void ProcessOK()
    {
        // Sends the inheritance request for the prentice role id given at construction, then
        // closes. The public field can be changed before OK is pressed.
        PlayerManager.mentorshipManager.HandleInherit(true,iRole);
        Control.guiManager.CloseGUI();
    }

    public void ProcessCancel()
    {
        Control.guiManager.CloseGUI();
    }
}
