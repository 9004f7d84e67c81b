/// <summary>
/// Base on/off state that starts off. Subclasses may override to react to changes.
/// </summary>
public class MechanismSwitch : UnityEngine.MonoBehaviour
{
    protected bool isON = false;

    public virtual void ON()
    {
        isON = true;
    }

    public virtual void OFF()
    {
        isON = false;
    }

    public virtual bool IsON()
    {
        return isON;
    }
}
