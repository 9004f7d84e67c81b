/*
 * Describes one battle activity: its display texts, a state byte whose tip comes from a fixed
 * table, and an icon loaded on first access and released by Free.
 */
using UnityEngine;

using System.Collections.Generic;

public class CSBattleActivity {
	// state: 1 open for matching, 2 under way, 0 over, 3 not open yet (the "敬请期待" tip).
	public const byte STATE_ENDED = 0;
	public const byte STATE_AVAIABLE = 1;
	public const byte STATE_MATCHING = 2;
	public const byte STATE_CLOSED = 3;
	// type 0 is the free match that CSBattleConfigGUI sets up.
	public const byte PVP = 0;

	private static Dictionary<byte, string> state_tips = new Dictionary<byte, string>() { { 0, string.Empty }
		, { 1, string.Empty }, { 2, string.Empty }, { 3, "敬请期待" } };

	public byte type;
	public string name = string.Empty;
	public string icon_file = string.Empty;
	public string desc = string.Empty;
	public string rule = string.Empty;

	private Texture2D icon;
	private bool is_loaded_icon;
	public byte state;
	public int extend;

	public string state_tip {
		get {
			// A state missing from the table gives an empty tip instead of throwing.
			return state_tips.ContainsKey(state) ? state_tips[state] : string.Empty;
		}
	}

	public void Free() {
		if (is_loaded_icon) {
			Resource.FreeIcon(icon_file);
		}

		icon = null;
		is_loaded_icon = false;
	}

	public Texture2D Icon {
		get {
			// No file name means no icon and no load. Otherwise the load runs only once and is
			// flagged so that Free releases it.
			if (icon_file == null || icon_file.Length <= 0) {
				return null;
			}

			if (!is_loaded_icon) {
				icon = Resource.GetIcon(icon_file, 1, 1);
				is_loaded_icon = true;
			}

			return icon;
		}
	}
}
