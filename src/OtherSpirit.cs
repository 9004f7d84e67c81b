/*
 * Plain data holder for one spirit entry, made of short, int and string fields with no behavior.
 */
using UnityEngine;
public class OtherSpirit
{
    public short id;
    public short state;
    public string name;
    public string picture;
    public short pinzhi;
    public short level;
    public short qianghua_pinzhi; //灵支强化品质
    public int property_type;//属性
    public int property_value;//属性值
    public int currentLevel;
}
