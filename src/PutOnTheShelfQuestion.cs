/// <summary>
/// SetData must supply the guid, price, buyer name and buyer id before OK; without it the fields
/// keep their defaults of 0 and null. OK closes the dialog and sends the values to PutOnTheShelf.
/// </summary>
public class PutOnTheShelfQuestion : IGUIEvent {
    private long lGuid;
    private int iPrice;
    private string strBuyer;
    private int iBuyer;

    public PutOnTheShelfQuestion() {
    }

    public void ProcessOK() {
        Control.guiManager.CloseGUI();
        Control.businessManager.PutOnTheShelf(true, this.lGuid, this.iPrice, this.strBuyer, this.iBuyer, null);
    }

    public void ProcessCancel() {
        Control.guiManager.CloseGUI();
    }

    public void SetData(long guid, int price, string strBuyer, int iBuyer) {
        this.lGuid = guid;
        this.iPrice = price;
        this.strBuyer = strBuyer;
        this.iBuyer = iBuyer;
    }
}
