/*
 * RankInfo is one row of a ranking and RankBoard is the header of one board. Each has a Default
 * property that builds a placeholder whose texts are "--", and each read of Default builds a new
 * value.
 */
using System;
using UnityEngine;

public struct RankInfo
{
    public int RoleID;
    public string RoleName;
    public int Value;
    public string UnitName;
    public int attach;
    public string strTime;
    /// <summary>
    /// Because RankInfo is a struct, each caller gets its own copy. attach is -1 in the
    /// placeholder, and strTime is left null.
    /// </summary>
    public static RankInfo Default
    {
        get
        {
            RankInfo ri = new RankInfo();
            ri.RoleID = 0;
            ri.RoleName = "--";
            ri.Value = 0;
            ri.UnitName = "--";
            ri.attach = -1;
            return ri;
        }
    }
}

public class RankBoard
{
    // bigType of the limit-tower boards in RankManager (0 normal, 1 seven-star, 2 limit tower).
    public const int LimitTower = 2;

    public byte Type;
    public string Title;
    public string Desc;
    public string ValueDesc;
    public bool IsGettingData;

    /// <summary>
    /// Default builds a new RankBoard object on every read, so changing one copy never affects
    /// another.
    /// </summary>
    public static RankBoard Default
    {
        get
        {
            RankBoard rb = new RankBoard();
            rb.Type = 0;
            rb.Title = "--";
            rb.Desc = "--";
            rb.ValueDesc = "--";
            rb.IsGettingData = false;
            return rb;
        }
    }
}
