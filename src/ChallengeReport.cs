/*
 * Stores one challenge result between a challenger and a defender, and turns it into a colored
 * report line from the local player's point of view. Every setter marks the report dirty, and
 * Content builds the text lazily on first read.
 */
using UnityEngine;

// 战报
public class ChallengeReport {
	#region field
	private bool isDirty = false;

	private long challengerID = -1;
	private string challengerName = string.Empty;
	private long defenderID = -1;
	private string defenderName = string.Empty;
	private byte challengeResult = 0;
	private int rankChange = 0;

	private string content = string.Empty;
	#endregion

	#region constructor
	public ChallengeReport() {
	}
	#endregion

	#region property
	public long ChallengerID {
		get { return challengerID; }
		set { challengerID = value; isDirty = true; }
	}
	public string ChallengerName {
		get { return challengerName; }
		set { challengerName = value; isDirty = true; }
	}
	public long DefenderID {
		get { return defenderID; }
		set { defenderID = value; isDirty = true; }
	}
	public string DefenderName {
		get { return defenderName; }
		set { defenderName = value; isDirty = true; }
	}
	public byte ChallengeResult {
		get { return challengeResult; }
		set { challengeResult = value; isDirty = true; }
	}
	public int RankChange {
		get { return rankChange; }
		set { rankChange = value; isDirty = true; }
	}
	public string Content {
		get { return GenerateContent(); }
	}
	#endregion

	#region private function
	private string GenerateContent() {
		// Once text exists it is kept even if later setters mark the report dirty, so set all
		// fields before Content is first read. If nothing was set, the empty string is returned.
		if (content.Length > 0 || !isDirty) {
			return content;
		}

		// The local player is the challenger when the ids match, and the wording is chosen from
		// that side. ChallengeResult 1 counts as the challenger winning; any other value counts as
		// losing.
		if (challengerID == PlayerManager.player.id) {
			content = string.Empty;
			if (challengeResult == 1) {
				// rankChange is shown as the new rank, not as a difference, so a value of 12 reads
				// as rising to rank 12.
				content += string.Format("<color=#9FA5C7FF>战报:您挑战</color><color=#FFFFFFFF>{0}</color><color=#9FA5C7FF>,您</color><color=#FFFFFFFF>战胜了!</color><color=#9FA5C7FF>排名上升至</color><color=#FFFFFFFF>{1}</color>", defenderName, rankChange.ToString());
			}
			else {
				content += string.Format("<color=#9FA5C7FF>战报:您挑战</color><color=#FFFFFFFF>{0}</color><color=#9FA5C7FF>,您</color><color=red>战败了!</color><color=#9FA5C7FF>排名不变!</color>", defenderName);
			}
		}
		else {
			content = string.Empty;
			if (challengeResult == 1) {
				content += string.Format("<color=#9FA5C7FF>战报:</color><color=#FFFFFFFF>{0}</color><color=#9FA5C7FF>向您挑战,您</color><color=red>战败了!</color><color=#9FA5C7FF>排名下降至</color><color=#FFFFFFFF>{1}</color>", challengerName, rankChange.ToString());
			}
			else {
				content += string.Format("<color=#9FA5C7FF>战报:</color><color=#FFFFFFFF>{0}</color><color=#9FA5C7FF>向您挑战,您</color><color=#FFFFFFFF>战胜了!</color><color=#9FA5C7FF>排名不变!</color>", challengerName);
			}
		}

		return content;
	}
	#endregion
}
