/// <summary>
/// OK leaves the team, then closes the GUI; Cancel just closes it.
/// </summary>
public class LeaveCSBattleTeamEvent : IGUIEvent {
	public LeaveCSBattleTeamEvent() {
	}

	public void ProcessOK() {
		CSBattleManager.LeaveTeam();

		Control.guiManager.CloseGUI();
	}

	public void ProcessCancel() {
		Control.guiManager.CloseGUI();
	}
}
