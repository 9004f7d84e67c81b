/// <summary>
/// OK closes the dialog first, then compares gold with data.price. When gold is enough, and exactly
/// equal counts as enough, it sends the migrate request; otherwise it opens a red
/// insufficient-balance tip. Cancel only closes the dialog.
/// </summary>
public class MigrateQuestion : IGUIEvent {
    private MigrateData data;
    public MigrateQuestion(MigrateData data) {
        this.data = data;
    }
    public void ProcessOK() {
        Control.guiManager.CloseGUI();

        bool bCanMigrate = false;

        if (PlayerManager.player.iGold - data.price >= 0)
        {
            bCanMigrate = true;
        }

        if (bCanMigrate)
        {
            Control.sceneManager.HandlerMigrate(true, data, null);
        }
        else
        {
            Control.guiManager.OpenGUI(new TipsInfoGUI(1, 1, "余额不足", UnityEngine.Color.red, false));
        }
    }

    public void ProcessCancel() {
        Control.guiManager.CloseGUI();
    }
}
