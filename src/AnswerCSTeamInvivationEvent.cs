/// <summary>
/// Answers a team invitation question dialog: OK joins the stored team through CSBattleManager, and
/// either button closes the question GUI.
/// </summary>
public class AnswerCSTeamInvivationEvent : IGUIEvent {
    public int team_id = -1;
    public AnswerCSTeamInvivationEvent(int team_id) {
        this.team_id = team_id;
    }
    public void ProcessOK() {
        CSBattleManager.JoinTeam(true, team_id, null);
        Control.guiManager.CloseGUI(GUIDef.GUI_QuestionGUI);
    }
    public void ProcessCancel() {
        Control.guiManager.CloseGUI(GUIDef.GUI_QuestionGUI);
    }
}
