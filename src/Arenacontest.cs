/// <summary>
/// Plain record of one arena's champion, challenger, status and remaining time.
/// </summary>
public class Arenacontest
{
	public int iArenaId;
	public int iChampion;
	public string strChampion;
	public int iChallenger;
	public string strChallenger;
	public ArenacontestStatus status;
	public float fSurplusTime;
}
