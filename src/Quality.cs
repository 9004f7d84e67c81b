/// <summary>
/// Props quality, which is also the CommonText colour index of that quality (2 white ... 7 gold);
/// red is the colour index 9.
/// </summary>
public enum Quality
{
    white = 2,
    popular = 7,
    red = 9,
}
