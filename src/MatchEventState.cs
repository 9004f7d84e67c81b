/// <summary>
/// MatchEvent.state_flag values; the index into MatchEvent.state_string.
/// </summary>
public enum MatchEventState : byte
{
    Betting = 1,
    Finalized = 3,
    REWARD = 3,
}
