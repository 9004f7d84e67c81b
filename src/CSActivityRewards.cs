/*
 * Holds an activity's reward text and a list of rank-range reward entries, and exposes count,
 * indexing, add and clear over that list.
 */
using System.Collections.Generic;

public class CSActivityRewards {
	public class RewardData {
		public Props[] props;
		/// <summary>
		/// Both rank bounds start at -1 until they are filled.
		/// </summary>
		public short min_rank = -1;
		public short max_rank = -1;
		public string honor = string.Empty;
	}

	public string reward_desc = string.Empty;
	public List<RewardData> rank_rewards = new List<RewardData>();

	public CSActivityRewards() {
	}

	public void Add(RewardData rewarddata) {
		rank_rewards.Add(rewarddata);
	}

	public void Clear() {
		rank_rewards.Clear();
	}

	public int Count {
		get { return rank_rewards.Count; }
	}

	public RewardData this[int index] {
		get {
			return rank_rewards[index];
		}

		set {
			rank_rewards[index] = value;
		}
	}
}
