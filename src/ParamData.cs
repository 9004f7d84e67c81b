/// <summary>
/// Scene event states (ChangeState of portals, walls, stores) and actor camps.
/// </summary>
public static class ParamData
{
    public const byte EVENT_OFF = 0;
    public const byte EVENT_RUNNING = 1;

    public const int MilitaryCamp_Monster = (int)BaseObject.CAMP.OPPOSITE;
    public const int MilitaryCamp_Right = (int)BaseObject.CAMP.PLAYER;
}
