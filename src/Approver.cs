/*
 * Holds one approver record read from a message, with an icon texture that is loaded on first
 * access and released through Free. LoadFromMsg reads the fields in a fixed order. Reset calls
 * Free before it clears icon_file, because Free needs the old file name to release the icon.
 */
using UnityEngine;

public class Approver
{
    public int id = -1;
    public string name = "";
    public short level = 0;
    public short vip_level = 0;
    public string icon_file = null;
    public short force_rank = -1;
    public string approve_time = "";

    // icon 不释放
    bool is_loaded_icon = false;
    Texture2D icon = null;
    public Texture2D Icon
    {
        get
        {
            if (icon_file == null || icon_file.Length <= 0)
            {
                return null;
            }
            // The icon loads at most once. Only Free clears is_loaded_icon, so a null texture
            // returned by GetIcon is cached as well.
            if (!is_loaded_icon)
            {
                icon = Resource.GetIcon(icon_file, 1, 1, false, false);
                is_loaded_icon = true;
            }
            return icon;
        }
    }

    public void Reset()
    {
        Free();
        this.id = -1;
        this.name = "";
        this.level = 0;
        this.vip_level = 0;
        this.icon_file = null;
        this.force_rank = -1;
        this.approve_time = "";
    }

    public void LoadFromMsg(Message msg)
    {
        this.id = msg.GetInt();
        this.name = msg.GetString();
        this.level = msg.GetShort();
        this.vip_level = msg.GetShort();
        this.icon_file = msg.GetString();
        this.force_rank = msg.GetShort();
        this.approve_time = msg.GetString();
    }

    // 主动去 file 化释放
    public void Free()
    {
        if (is_loaded_icon)
        {
            Resource.FreeIcon(icon_file);
        }
        icon = null;
        is_loaded_icon = false;
    }
}
