/*
 * 描述： 金声玉振召唤NPC之前先问Event
 */
public class CallNPCQuestion : IGUIEvent
{
    public CallNPCQuestion()
    {
    }

    public void ProcessOK()
    {
        Control.guiManager.CloseGUI();
        // The NPC id is read from the static RecommendManager.curCallNPC when OK is pressed, so it
        // must be set before the dialog is confirmed.
        Control.recommendManager.CallRecommendNPC(true, RecommendManager.curCallNPC.id);
    }

    public void ProcessCancel()
    {
        Control.guiManager.CloseGUI();
    }
}
