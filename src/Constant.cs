/// <summary>
/// Values the game reads through Constant; the window ids it once named here are the GUIDef ids.
/// </summary>
public class Constant
{
    /// <summary>
    /// States of another player (militaryData.state). Idle is the idle state 0 that IdleStatus
    /// sets; Collecting lies outside the other state numbers.
    /// </summary>
    public enum EObjState
    {
        Idle = 0,
        Collecting = 100,
    }

    /// <summary>
    /// Which package PackageManager looks in: 1 is the bag (PackageManager.iEnumPackage[1]).
    /// </summary>
    public enum EPackType
    {
        PACK_ISBAG = 1,
    }

    /// <summary>
    /// The byte sent with the pet catch request: 1 when the catch is paid for with ingots.
    /// </summary>
    public enum ECaptureNeedType
    {
        NoNeedEpay = 0,
        NeedEpay = 1,
    }
}
