/*
 * Holds one challenge defender's id, name, level, rank and type, plus an icon that is fetched each
 * time PlayerIconFile is assigned.
 */
using UnityEngine;

public class ChallengeDefender {
	#region field
	private byte playerType = 0;

	private long playerID = -1;
	private string playerName = string.Empty;
	private int playerLevel = -1;
	private int playerRank = -1;
	private Texture playerIcon = null;
	private string playerIconFile = string.Empty;
	#endregion
	
	#region constructor
	public ChallengeDefender() {
	}
	#endregion
	
	#region property
	public long PlayerID {
		get { return playerID; }
		set { playerID = value; }
	}
	public string PlayerName {
		get { return playerName; }
		set { playerName = value; }
	}
	public int PlayerLevel {
		get { return playerLevel; }
		set { playerLevel = value; }
	}
	public int PlayerRank {
		get { return playerRank; }
		set { playerRank = value; }
	}
	public byte PlayerType {
		get { return playerType; }
		set { playerType = value; }
	}
	public Texture PlayerIcon {
		get { return playerIcon; }
	}
	public string PlayerIconFile {
		get { return playerIconFile; }
		set {
			// Before the file changes, the icon held for the old file is released, and the
			// reference is then replaced by the new load. FreeIcon releases by the current file
			// name, so it must run before playerIconFile changes.
			if (playerIcon) {
				FreeIcon();
			}
			
			playerIconFile = value;
			playerIcon = Resource.GetIcon(playerIconFile, 1, 1);
		}
	}
	#endregion
	
	#region function
	public void FreeIcon() {
		Resource.FreeIcon(playerIconFile);
	}
	#endregion
}
