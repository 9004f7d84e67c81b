public class Pb
{
    /// <summary>
    /// Scene types (SceneManager.bigType).
    /// </summary>
    public enum SceneType
    {
        Dungeon = 2,
        Field = 14,
        HomeLand = 16,
        NewGuide = 19,
        Home = 20,
        MyriadTower = 21,
    }
}
