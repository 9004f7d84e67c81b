/// <summary>
/// Mount state sent with message 5706 (1 in battle, read back as isBattle).
/// </summary>
public enum EMountState
{
    EBattle = 1,
}
