/*
 * Forwards weapon-set events to the WeaponForgeGUI given at construction so that GUI can show the
 * weapon. Returns that GUI's result, or false when no GUI was supplied.
 */
using UnityEngine;

public class PreviewWeaponEvent : IWeaponEvent
{
    public PreviewWeaponEvent(WeaponForgeGUI weapon_forge_gui)
    {
        this.weapon_forge_gui = weapon_forge_gui;
    }

    #region IWeaponEvent 成员
    public bool OnSetWeapon(GameObject weapon, BornSync born)
    {
        if (weapon_forge_gui == null)
        {
            return false;
        }
        else
        {
            return weapon_forge_gui.SetShowWeapon(weapon, born);
        }
    }
    #endregion

    #region
    private WeaponForgeGUI weapon_forge_gui;
    #endregion
}
