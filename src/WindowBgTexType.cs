/// <summary>
/// Indexes into Resource.uibgTexture for window backgrounds.
/// </summary>
public enum WindowBgTexType
{
    co0_1 = 0,
}
