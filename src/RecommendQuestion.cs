/// <summary>
/// OK closes the dialog and, when the recommend NPC array exists, requests a recommendation using
/// its first entry's id.
/// </summary>
public class RecommendQuestion : IGUIEvent {
    public RecommendQuestion() {
    }
    public void ProcessOK() {
        Control.guiManager.CloseGUI();
        if (RecommendManager.recommendNPC != null) {
            Control.recommendManager.RequestRecommend(true, RecommendManager.recommendNPC[0].id, null);
        }
    }

    public void ProcessCancel() {
        Control.guiManager.CloseGUI();
    }
}
