/// <summary>
/// OK creates an invitation room, then closes the GUI; Cancel just closes it.
/// </summary>
public class CreateBattleInvitationEvent : IGUIEvent {
	public CreateBattleInvitationEvent() {
	}

	public void ProcessOK() {
		CSBattleManager.CreateInvivationRoom();

		Control.guiManager.CloseGUI();
	}

	public void ProcessCancel() {
		Control.guiManager.CloseGUI();
	}
}
