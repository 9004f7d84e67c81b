/*
 * Monster adds nothing to Military beyond its two constructors; MonsterData is a plain holder for
 * a name, id, AI type, position and direction.
 */
using UnityEngine;

class Monster : Military
{
    public Monster()
    {
    }

    public Monster(BornSync state)
        : base(state)
    {
    }
}


/// <summary>
/// 寻径中间类
/// </summary>
public class MonsterData
{
    public string name;

    public int id;

    public int aiType;

    public Vector3 pos;

    public Vector3 dir;
}
