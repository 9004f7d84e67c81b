/// <summary>
/// 选择服务器后进入角色流程
/// </summary>
public class UserLoginNewRole
{
    /// <summary>
    /// Values are the types SceneManager.HandleCreateRole takes: 1 loads the role scene.
    /// </summary>
    public enum EnumLoginNewRoleType
    {
        Type_Create = 1,    //加载选择/创建角色场景
    }
}
