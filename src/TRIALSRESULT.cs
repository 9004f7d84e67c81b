/// <summary>
/// Result code of the trials/limit tower list reply.
/// </summary>
public enum TRIALSRESULT
{
    Success = 0,
}
