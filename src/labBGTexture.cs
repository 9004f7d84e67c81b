/// <summary>
/// Indexes into Resource.uibgTexture for the OtherPlayerEquipGUI backgrounds.
/// </summary>
public enum labBGTexture
{
    infoborder = 0,
    mainborder = 5,
}
