/// <summary>
/// 场景信息：场景大类（SceneManager.bigType）
/// </summary>
public class SceneInfo
{
    public enum ESceneType
    {
        WorldBossScene = 5,     //世界boss所在的野外场景
    }
}
