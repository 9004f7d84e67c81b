/// <summary>
/// Confirm is the seconds OnLineAwardManager's error tips stay, 2 as in the other tips.
/// </summary>
public enum MessageBoxType
{
    Confirm = 2,
}
