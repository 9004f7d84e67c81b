/// <summary>
/// Keys of the row template rects in the AthleticsResultsGUI layout, numbered on from the keys the
/// window reads by number (up to 180).
/// </summary>
public enum ERect
{
    tp_03 = 181,
    tp_04 = 182,
}
