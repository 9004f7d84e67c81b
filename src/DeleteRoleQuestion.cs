/// <summary>
/// 删除角色需要用户确认，
/// </summary>
public class DeleteRoleQuestion : IGUIInputEvent
{
    private int deleteRoleID;
    public DeleteRoleQuestion(int roleId)
    {
        deleteRoleID=roleId;
    }

    public void ProcessInput(string str)
    {
        // Deletion is requested only when the input equals "YES" exactly, with matching case. Any
        // other text does nothing, and this method closes no GUI.
        if(str=="YES")
        {
            Control.playerManager.DeleteRole(true,this.deleteRoleID);
        }
    }
}
