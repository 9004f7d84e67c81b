/// <summary>
/// Count type of PlayerManager.HandleRefreshTrialsTowerCount (1 trials, 2 tower, 3 limit tower).
/// </summary>
public enum VIPNumType
{
    LIMIT_TIMES = 3,
}
