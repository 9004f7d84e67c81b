/// <summary>
/// One ranking row. CheckServerName fills server_name from server_id through the server list, with
/// a fixed unknown-server label when the id is not found.
/// </summary>
public class CSBattleRankPlayer {
	public int id = -1;
	public int server_id = -1;
	public string server_name = string.Empty;
	public string name = string.Empty;
	public int score = 0;
	public int attach = 0;
	public string str_score = null;

	public CSBattleRankPlayer() {
	}

	public void CheckServerName() {
		ServerInfo si = MessageHandler.serverList.GetServerByID(server_id);
		server_name = (si != null) ? si.name : "未知服务器";
	}
}
