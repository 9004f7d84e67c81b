/*
 * Holds a battle result between a winning and a losing side, each with its server id and players,
 * and formats it into a colored announcement.
 */
using System.Collections.Generic;
using UnityEngine;

public class CSBattleReport {
	public CSBattleMode team_mode = CSBattleMode.Personal;
	public int winners_server_id = -1;
	public List<CSBattlePlayer> winners = new List<CSBattlePlayer>();
	public int losers_server_id = -1;
	public List<CSBattlePlayer> losers = new List<CSBattlePlayer>();
	public string report_content = string.Empty;

	public CSBattleReport() {
	}

	/// <summary>
	/// Both sides are formatted the same way: the server name is looked up by id, with a red
	/// unknown-server tag as fallback, and each player name becomes its own colored tag. The
	/// sentence is cached in report_content and also returned.
	/// </summary>
	public string CalcReportContent() {
		string team_mode_string = (team_mode == CSBattleMode.Team) ? ViewBlock.ColorText("[组队战]", Color.cyan) : ViewBlock.ColorText("[个人战]", Color.green);
		ServerInfo winners_si = MessageHandler.serverList.GetServerByID(winners_server_id);
		string winners_server_string = (winners_si != null) ? ViewBlock.ColorText("[" + winners_si.name + "]", Color.yellow) : ViewBlock.ColorText("[未知服务器]", Color.red);

		string winners_player_string = string.Empty;
		foreach (CSBattlePlayer p in winners) {
			winners_player_string += ViewBlock.ColorText("[" + p.name + "]", ChatSystemGUI.PlayerNameColor);
		}

		ServerInfo losers_si = MessageHandler.serverList.GetServerByID(losers_server_id);
		string losers_server_string = (losers_si != null) ? ViewBlock.ColorText("[" + losers_si.name + "]", Color.yellow) : ViewBlock.ColorText("[未知服务器]", Color.red);

		string losers_player_string = string.Empty;
		foreach (CSBattlePlayer p in losers) {
			losers_player_string += ViewBlock.ColorText("[" + p.name + "]", ChatSystemGUI.PlayerNameColor);
		}

		report_content = string.Format("{0}来自{1}的{2}击败了来自{3}的{4}!", team_mode_string, winners_server_string, winners_player_string, losers_server_string, losers_player_string);
		return report_content;
	}
}
