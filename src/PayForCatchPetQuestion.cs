/// <summary>
/// Ingots and YinPiao together must cover PetManager.iCatchMoney. If they fall short, the
/// not-enough handler runs and CloseGUI is not called; otherwise the stored pet pays and the dialog
/// closes.
/// </summary>
public class PayForCatchPetQuestion : IGUIEvent {
    private PetForCatch petForCatch;
    public PayForCatchPetQuestion(PetForCatch pet) {
        this.petForCatch = pet;
    }
    public void ProcessOK() {
        if (PlayerManager.player.iIngot + PlayerManager.player.iYinPiao < PetManager.iCatchMoney) {
            Control.playerManager.HandleIngotNotEnough();
            return;
        }

        this.petForCatch.PayForCatchPet();
        Control.guiManager.CloseGUI();
    }

    public void ProcessCancel() {
        Control.guiManager.CloseGUI();
    }
}
