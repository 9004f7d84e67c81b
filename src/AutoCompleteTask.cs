/*
 * 描述： 花费元宝自动完成任务问题Event类
 */
public class AutoCompleteTask : IGUIEvent
{
    private int iTaskId;

    public AutoCompleteTask(int taskId)
    {
        iTaskId = taskId;
    }

    /// <summary>
    /// Submit way 1 completes the task for ingots; the reply takes them from the player.
    /// </summary>
    public void ProcessOK()
    {
        Control.guiManager.CloseGUI();
        Control.taskManager.SubmitTask(true, iTaskId, 1, null);
    }

    public void ProcessCancel()
    {
        Control.guiManager.CloseGUI();
    }
}
