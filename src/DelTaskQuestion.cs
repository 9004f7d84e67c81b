/// <summary>
/// Confirms abandoning a task: on OK the id given at construction is sent through CancelTask, and
/// either button closes the dialog.
/// </summary>
public class DelTaskQuestion : IGUIEvent
{
    private int id;
    public DelTaskQuestion(int id)
    {
        this.id = id;
    }

    public void ProcessOK()
    {
        Control.taskManager.CancelTask(true, id);
        Control.guiManager.CloseGUI();
    }

    public void ProcessCancel()
    {
        Control.guiManager.CloseGUI();
    }
}
