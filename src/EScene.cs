/// <summary>
/// Scene types (SceneManager.bigType).
/// </summary>
public enum EScene
{
    EScene_City = 1,
    EScene_GuildPVP = 13,
}
