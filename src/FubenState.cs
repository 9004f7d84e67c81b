/// <summary>
/// State of a fuben floor (0 open, 1 passed, 2 cannot enter yet).
/// </summary>
public enum FubenState
{
    FUBEN_PASSED = 1,
    FUBEN_CANT_ENTER = 2,
}
