/// <summary>
/// Event codes of BindingAccountGUI.
/// </summary>
public enum ClickEventEnum
{
    CLOSE = 0,
    BINDINGCODE = 1,
    BINDING = 2,
    UNBINDINGCODE = 3,
    UNBINDING = 4,
}
