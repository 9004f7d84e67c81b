/*
 * 描述： 退出战队的确认对话框
 */
using UnityEngine;

public class ExitClanQuestion : IGUIEvent
{
    public ExitClanQuestion()
    {
    }

    public void ProcessOK()
    {
        // A leader cannot leave directly. With more than one member, a tip asks for leadership to
        // be transferred first; with one member, a second question opens whose confirm dissolves
        // the clan. Non-leaders send the exit request right away.
        if(Control.clanManager.IsLocalPlayerLeader())
        {
            if(ClanManager.iCount>1)
            {
                Control.guiManager.OpenGUI(new TipsInfoGUI(1,2,"请先转移战队队长!",false));
            }
            else
            {
                QuestionGUI gui = new QuestionGUI(
                    "战队成员为空,将自动解散,确认离开?",
                    new DissolveClanQuestion());
                Control.guiManager.OpenGUI(gui);
            }
        }
        else
        {
            Control.playerManager.HandleExitClan(true);
        }


        // Runs after every branch above.
        Control.guiManager.CloseGUI();
    }

    public void ProcessCancel()
    {
        Control.guiManager.CloseGUI();
    }
}
