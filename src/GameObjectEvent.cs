/// <summary>
/// Integer event codes: two approach events and two timer-expiry events.
/// </summary>
public class GameObjectEvent
{
	public static int EVENT_MONSTER_APPROACH = 1;
	public static int EVENT_NPC_APPROACH = 2;

	public static int EVENT_DUFF_TIME_OVER = 200;
	public static int EVENT_DEDUFF_TIME_OVER = 201;
}
