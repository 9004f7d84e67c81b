/*
 * Leads into the instance picker. The constructor keeps a crossing's name, description,
 * sub-crossing id list, id and elite flag. OK passes these to the InitAttribute method of the
 * ChooseFubenGUI singleton, opens the window it returns, then calls CloseGUI; cancel only closes.
 */
using System.Collections.Generic;

public class OpenLastCrossingQuestion : IGUIEvent {
    private int iCrossing;
    private string strName;
    private string strDes;
    private System.Collections.Generic.List<int> subCrossing;
    private bool isEliteFuben;
    public OpenLastCrossingQuestion(string name,string des,List<int> sub,int crossing,bool isElite) {
        this.iCrossing = crossing;
        this.strName = name;
        this.strDes = des;
        this.subCrossing = sub;
        this.isEliteFuben = isElite;
    }
    public void ProcessOK() {
        Control.guiManager.OpenGUI(ChooseFubenGUI.Instance().InitAttribute(this.strName,this.strDes,this.subCrossing,this.iCrossing,this.isEliteFuben));
        Control.guiManager.CloseGUI();
    }

    public void ProcessCancel() {
        Control.guiManager.CloseGUI();
    }
}
