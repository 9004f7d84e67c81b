/// <summary>
/// MilitaryState action states kept in militaryData.state; the same codes as BaseStatus.ACTION_*.
/// </summary>
public enum STATE
{
    IDLE = 0,
    FIGHT = 1,
    MOVE = 2,
    DIED = 3,
    PERFORM = 6,
    BE_PULLED = 7,
    STRIDE = 15,
}
