/// <summary>
/// Declares further message codes as public short constants for scenes, fuben creation, tasks,
/// events, player migration and payment orders. Pairs whose names match after the prefix differ by
/// 10000, as with INIT_TASK 1400 and 11400.
/// </summary>
public class MessageInfo3
{
	public const short C2S_LOAD_SCENE = 2000;
	public const short C2S_ENTER_SCENE = 2005;
	/// <summary>
	/// CREATE_FUBEN 800 and EXIT_FUBEN 801 pair with the SYN codes 30800 and 30801, an offset of
	/// 30000 rather than 10000.
	/// </summary>
	public const short C2S_CREATE_FUBEN = 800;
	public const short C2S_EXIT_FUBEN = 801;
	public const short C2S_BACK_SCENE = 2003;
	public const short S2C_LOAD_SCENE = 12000;
	public const short S2C_ENTER_SCENE = 12005;
	public const short S2C_CREATE_FUBEN_SYN = 30800;
	public const short S2C_EXIT_FUBEN_SYN = 30801;
	public const short S2C_LOGIN_SCREEN_SYN = 30804;
	public const short S2C_LOGOUT_SCREEN_SYN = 30806;
	public const short C2S_INIT_TASK = 1400;
	public const short C2S_REGISTER_TASK = 1401;
	public const short C2S_SUBMIT_TASK = 1402;
	public const short C2S_CANCEL_TASK = 1403;
	public const short C2S_UPDATE_SUBTASK = 1404;
	public const short C2S_TANSUO_ZONE = 1405;
	public const short C2S_COMPLETE_FIXED_PROP = 1406;
	public const short S2C_INIT_TASK = 11400;
	public const short S2C_REGISTER_TASK = 11401;
	public const short S2C_SUBMIT_TASK = 11402;
	public const short S2C_CANCEL_TASK = 11403;
	public const short S2C_UPDATE_SUBTASK = 11404;
	public const short S2C_TANSUO_ZONE = 11405;
	public const short S2C_COMPLETE_FIXED_PROP = 11406;
	public const short C2S_EVENT_BORN_MONSTER = 2215;
	public const short C2S_EVENT_BORN_ACTOR = 2230;
	public const short C2S_EVENT_DEL_ACTOR = 2231;
	/// <summary>
	/// 12215 is also the value of MessageInfo2.S2C_COMPLETE_FUBEN_SYN, so the number alone does not
	/// tell the two names apart.
	/// </summary>
	public const short S2C_EVENT_BORN_MONSTER = 12215;
	/// <summary>
	/// 22216 is 20000 above 2216 and matches no request in this class.
	/// </summary>
	public const short S2C_NOTIFY_EVENT_BORN_MONSTER = 22216;
	public const short S2C_EVENT_BORN_ACTOR_SYN = 12230;
	public const short S2C_EVENT_DEL_ACTOR_SYN = 12231;

	public const short S2C_NPC_TALK = 12109;

	public const short C2S_MIGRATE_PLAYER = 2111;
	public const short C2S_TRANSMIT_SCENE = 2002;
	public const short S2C_MIGRATE_PLAYER = 12111;
	public const short C2S_PAY_ORDER = 4106;
	public const short C2S_ANZHUOYI_PAY_ORDER = 4108;
	public const short C2S_CHECK_RECEIPT = 4109;
	public const short C2S_PAY_ORDER_EX = 4110;
	public const short S2C_PAY_ORDER = 14106;
	/// <summary>
	/// PAY_RESULT 11020 lies outside the 14100s used by the pay order codes and has no request at
	/// 1020.
	/// </summary>
	public const short S2C_PAY_RESULT = 11020;
}
