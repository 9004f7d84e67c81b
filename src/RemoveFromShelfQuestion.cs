/// <summary>
/// SetData must store the guid before OK, or the default 0 is sent. OK closes the dialog and then
/// requests removal of that listing.
/// </summary>
public class RemoveFromShelfQuestion : IGUIEvent {
    private long lGuid;
    public RemoveFromShelfQuestion() {
    }
    public void ProcessOK() {
        Control.guiManager.CloseGUI();
        Control.businessManager.RemovedFromTheShelf(true, lGuid, null);
    }

    public void ProcessCancel() {
        Control.guiManager.CloseGUI();
    }

    public void SetData(long guid) {
        this.lGuid = guid;
    }
}
