/// <summary>
/// Resource paths for interface sound effects and music, kept as constants, plus an array that
/// gathers the effect paths in one place.
/// </summary>
public static class CommonSound {
	public const string UI_BUTTON = "ui/sg_yx_dianji";

	public const string UI_ENTER = "ui/sg_yx_jinru";

	public const string UI_SUCCESSED0 = "ui/sg_yx_chenggong";

	public const string UI_FAILED0 = "ui/sg_yx_shibai";

	public const string UI_MESSAGE = "ui/sg_yx_xinxi";

	public const string UI_LEVELUP = "ui/sg_yx_shengji";

	public const string UI_SHAIZI = "ui/sg_yx_shaizi";

	public const string UI_CLEARANCE = "ui/sg_yy_tongguan";

	public const string UI_LOGIN_MUSIC = "ui/sg_yy_denglujiemian";

	public const string UI_ROLE_MUSIC = "ui/sg_yy_denglujiemian";

	/// <summary>
	/// Holds the values of the first seven constants in the same order. The clearance, login and
	/// role music paths are left out, and the last two of those share one path.
	/// </summary>
	public static string[] UISounds = new string[]
	{
		"ui/sg_yx_dianji",
		"ui/sg_yx_jinru",
		"ui/sg_yx_chenggong",
		"ui/sg_yx_shibai",
		"ui/sg_yx_xinxi",
		"ui/sg_yx_shengji",
		"ui/sg_yx_shaizi"
	};
}
