/// <summary>
/// AutoFightSetGUI event codes.
/// </summary>
public enum AutoFightSetEnum
{
    Close = 0,
    AutoAttackOpen,
    AutoAttackClose,
    ModifyHP,
    ModifyMP,
    IsSellPackageEquip,
}
