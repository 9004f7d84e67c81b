/*
 * Static data for a weapon and for each of its forging materials, each with a lazily loaded 60×60
 * icon. The icon is fetched on the first access to Icon (or on LoadIcon, for materials) and cached
 * behind a loaded flag. Free releases the icon by path and clears the flag, and WeaponData.Free
 * also frees every material in forge_materials.
 */
using System.Collections.Generic;
using UnityEngine;

public class WeaponMaterial
{
    public long guid;                 //兵器的数据库中的Guid
    public int prop_id;               //技能锻造材料id
    public string prop_name;          //技能锻造材料名称
    public string prop_icon;          //技能锻造材料的图标路径
    public byte prop_quality;         //技能锻造材料的品质
    public short need_num;            //技能锻造材料的消耗数量
    private Texture2D icon;            //图标
    private bool loaded_icon;          //图标是否已被加载

    /// <summary>
    /// Starts at -1, which is distinct from any real count of zero or more.
    /// </summary>
    public int curr_num = -1;         //符合载入材料的数量

    public void LoadIcon()
    {
        if (!loaded_icon)
        {
            icon = Resource.GetIcon(prop_icon, 60, 60, false, false);
            // The flag is set even if GetIcon returns null, so a failed load is not retried until
            // Free clears the flag.
            loaded_icon = true;
        }
    }

    public Texture2D Icon
    {
        get
        {
            if (loaded_icon)
            {
                return icon;
            }
            else
            {
                icon = Resource.GetIcon(prop_icon, 60, 60, false, false);
                loaded_icon = true;
                return icon;
            }
        }
    }

    public void Free()
    {
        // Releases the icon only when this object loaded it, so calling Free twice, or before any
        // load, does nothing.
        if (loaded_icon)
        {
            Resource.FreeIcon(prop_icon);
            icon = null;
            loaded_icon = false;
        }
    }
}

public class WeaponData
{
    public int weapon_id;
    public string name;
    public string icon_file;
    public string model_file;
    public string desc;
    public byte quality;
    public string[] bind_bones;
    public float[] scales;
    public Vector3[] eulars;
    public Vector3[] offsets;
    /// <summary>
    /// The level caps default to 7 and the deadline to 0 unless they are overwritten.
    /// </summary>
    public short max_star_level = 7;
    public short max_intensify_level = 7;
    public int max_deadline = 0;

    public string unlock_tip;
    public int unlock_cost_num;
    public int forge_cost_num;
    public byte forge_cost_type;
    public List<WeaponMaterial> forge_materials = new List<WeaponMaterial>();

    public WeaponAttribute begin_attribute;
    private Texture2D icon;            //图标
    private bool loaded_icon;          //图标是否已被加载

    public Texture2D Icon
    {
        get
        {
            if (loaded_icon)
            {
                return icon;
            }
            else
            {
                icon = Resource.GetIcon(icon_file, 60, 60, false, false);
                loaded_icon = true;
                return icon;
            }
        }
    }

    public void Free()
    {
        for (int i = 0; i < forge_materials.Count; ++i )
        {
            forge_materials[i].Free();
        }
        if (loaded_icon)
        {
            Resource.FreeIcon(icon_file);
            icon = null;
            loaded_icon = false;
        }
    }
}
