using UnityEngine;

using System.Collections.Generic;

public class CSBattleActivity {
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
