/*
 * Holds an invitation room's mode, players and server, and builds a colored announcement line from
 * them.
 */
using System.Collections.Generic;
using UnityEngine;

public class CSBattleInvitationRoom {
	public CSBattleMode team_mode = CSBattleMode.Personal;
	public int room_id = -1;
	public List<CSBattlePlayer> players = new List<CSBattlePlayer>();
	public int players_server_id = -1;
	public string invitation_content = string.Empty;

	public CSBattleInvitationRoom() {
	}

	/// <summary>
	/// Looks up the server by id in the server list, using a red unknown-server tag when it is
	/// missing, and turns each player name into its own colored tag. The sentence is cached in
	/// invitation_content and also returned.
	/// </summary>
	public string CalcInvitationContent() {
		string team_mode_string = (team_mode == CSBattleMode.Team) ? ViewBlock.ColorText("[组队战]", new Color(0.2f, 0.5f, 1.0f)) : ViewBlock.ColorText("[个人战]", Color.green);
		ServerInfo si = MessageHandler.serverList.GetServerByID(players_server_id);
		string server_string = (si != null) ? ViewBlock.ColorText("[" + si.name + "]", Color.yellow) : ViewBlock.ColorText("[未知服务器]", Color.red);

		string player_string = string.Empty;
		foreach (CSBattlePlayer p in players) {
			player_string += ViewBlock.ColorText("[" + p.name + "]", ChatSystemGUI.PlayerNameColor);
		}

		invitation_content = string.Format("{0}来自{1}的{2}向全服发起了邀战!", team_mode_string, server_string, player_string);
		return invitation_content;
	}
}
