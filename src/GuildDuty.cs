/*
 * Defines a guild duty record, and a menu item that assigns a chosen duty to the member stored in
 * the static target fields.
 */
using UnityEngine;

public class GuildDuty
{
    public byte duty_id;
    public string duty_name = "";
    public int alive_day = -1;
}

public class GuildDutyMenuItem : IMenuItem
{
    public static long targetID = -1;
    public static string targetName = "";

    /// <summary>
    /// Only duty ids present in GuildDutyDictionary are sent, and the id is cast to a byte first.
    /// </summary>
    public void Call(int type)
    {
        if (GuildManager.GuildDutyDictionary.ContainsKey((byte)type))
        {
            GuildManager.SetMemberDuty(true, (int)targetID, (byte)type, null);
        }
    }
}
