/// <summary>
/// OK leaves the invitation room, then closes the GUI; Cancel just closes it.
/// </summary>
public class LeaveBattleInvitationEvent : IGUIEvent {
	public LeaveBattleInvitationEvent() {
	}

	public void ProcessOK() {
		CSBattleManager.LeaveInvitationRoom();

		Control.guiManager.CloseGUI();
	}

	public void ProcessCancel() {
		Control.guiManager.CloseGUI();
	}
}
