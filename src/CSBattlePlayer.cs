/*
 * Carries one battle player's id, name, level, captain flag and icon file; the icon is loaded on
 * first access to Icon and released by Free.
 */
using UnityEngine;

// 玩家信息
public class CSBattlePlayer {
	public int id = -1;
	public string name = string.Empty;
	public short level = 0;
	public string icon_file = string.Empty;
	public bool is_captain = false;

	private Texture2D icon;
	private bool is_loaded_icon;

	public CSBattlePlayer() {
		id = -1;
		name = string.Empty;
		level = 0;
		icon_file = string.Empty;
		icon = null;
		is_captain = false;
	}

	public CSBattlePlayer(int id, string name, short level, string icon_file, bool is_captain) {
		this.id = id;
		this.name = name;
		this.level = level;
		this.icon_file = icon_file;
		this.is_captain = is_captain;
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

			// is_loaded_icon stays true even if GetIcon returned null, so a failed load is not
			// retried until Free resets the flag.
			if (!is_loaded_icon) {
				icon = Resource.GetIcon(icon_file, 1, 1);
				is_loaded_icon = true;
			}

			return icon;
		}
	}
}
