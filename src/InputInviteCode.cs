/// <summary>
/// 邀请码输入框
/// </summary>
public class InputInviteCode:IGUIInputEvent {

    public InputInviteCode()
    { 
    }

    public void ProcessInput(string code)
    {
        // The typed code is forwarded as is, with no check for empty text.
        Control.dailyLoginManager.InputInviteCode(true, code);
    }
}
