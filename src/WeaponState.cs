/*
 * Per-player state of one weapon: lock or forge status, equip flag, star and intensify progress,
 * deadline, and current and next-level attributes, linked to the weapon's static WeaponData.
 */
using UnityEngine;

public class WeaponState
{
    public enum State : short
    { 
        Locked = -2,
        UnLocked = -1,
        Expire = 0,
        Forged = 1  
    }

    public WeaponData weapon_data;
    public int weapon_id = -1;
    /// <summary>
    /// A new instance starts as Locked with weapon_id -1.
    /// </summary>
    public State state = State.Locked;
    public bool is_equiped = false;

    public int curr_star_exp = 0;
    public int next_star_exp = 0;
    public short curr_stars = 0;

    public short curr_intensify = 0;
    public short next_intensify_level_req = 0;

    public int curr_deadline = 0;
    public int get_data_time = 0;

    public WeaponAttribute curr_attribute;
    public WeaponAttribute next_star_att;
    public WeaponAttribute next_intensify_att;
}
