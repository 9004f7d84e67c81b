/// <summary>
/// The second argument of TipsInfoGUI (how long the tip stays, in seconds) as ChooseFubenGUI
/// names it; 2 as in the other tips.
/// </summary>
public enum GUIDepth
{
    DEPTH_2 = 2,
}
