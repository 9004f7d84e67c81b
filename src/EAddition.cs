/// <summary>
/// Effect small type (Effect.smallType from ti_jineng_xiaoguo.dat); a negative state buff ends when its
/// holder is hurt.
/// </summary>
public enum EAddition
{
    ENegativeState = 2,
}
