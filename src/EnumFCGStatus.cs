/// <summary>
/// FightCountDownGUI event codes.
/// </summary>
public enum EnumFCGStatus
{
    FCG_CLOSEBTN = 0,
    FCG_ACCEPTBTN,
    FCG_REJECTBTN,
}
