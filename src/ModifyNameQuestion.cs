/// <summary>
/// Renames according to the type that SetData stores, so SetData must run before OK: 1 renames the
/// role, 2 the clan and 3 the guild. Any other value only closes the dialog, and both buttons close
/// it first.
/// </summary>
public class ModifyNameQuestion : IGUIEvent {
    private int iType;
    private string strName;
    public ModifyNameQuestion() {
    }
    public void ProcessOK() {
        Control.guiManager.CloseGUI();
        if (this.iType == 1) {
            Control.playerManager.ModifyRoleName(true, this.strName, null);
        } else if (this.iType == 2) {
            Control.playerManager.HandleModifyClanName(true, this.strName, null);
        }
        else if(this.iType == 3) {
            GuildManager.ModifyGuildName(true, this.strName, null);
        }
    }

    public void ProcessCancel() {
        Control.guiManager.CloseGUI();
    }

    public void SetData(int type, string name) {
        this.iType = type;
        this.strName = name;
    }
}
