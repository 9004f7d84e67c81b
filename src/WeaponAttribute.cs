/*
 * Holds a weapon's combat stats and maps the numeric attribute codes 1 to 14 onto them.
 * SetAttribute overwrites a stat, AddAttribute accumulates into it and GetAttributeStr formats it,
 * all by the same codes, so the three switches and the AttributesName table must stay in step.
 * Reset zeroes the stats, and operator + sums two sets field by field into a new object. The
 * setters ignore codes outside 1 to 14, and GetAttributeStr reads them back as "0".
 */
using System.Collections.Generic;

public class WeaponAttribute
{
    /// <summary>
    /// Display labels per code. The full-width spaces pad the two-character names to the width of
    /// the four-character ones so they line up in a column.
    /// </summary>
    public static Dictionary<byte, string> AttributesName = new Dictionary<byte, string>()
    {
        {1,"生　　命" },//生命
        {2,"法　　力" },//法力
        {3,"生命上限" },//生命上限
        {4,"法力上限" },//法力上限
        {5,"生命恢复" },//生命恢复
        {6,"法力恢复" },//法力恢复
        {7,"攻　　击" },//攻击力
        {8,"防　　御" },//防御力
        {9,"攻击频率" },//攻击频率
        {10,"移动速度" },//移动速度
        {11,"破　　防" },//破防
        {12,"命　　中" },//命中
        {13,"闪　　避" },//闪避
        {14,"暴　　击" }//暴击
    };
    public int Hp;
    public int HpAdd;
    public int Mp;
    public int MpAdd;
    public int Attack;
    public int Defense;
    public int PoFang;
    public int Hit;
    public int Dodge;
    public int Crit;
    public float AttackInterval;
    public float MoveSpeed;
    /// <summary>
    /// force is not touched by Reset, the setters or operator +, so a sum always has force 0.
    /// </summary>
    public int force;

    public void Reset()
    {
        // Zeroes every stat except force, so the same object can go through another round of
        // AddAttribute calls.
        this.Hp = 0;
        this.HpAdd = 0;
        this.Mp = 0;
        this.MpAdd = 0;
        this.Attack = 0;
        this.Defense = 0;
        this.PoFang = 0;
        this.Hit = 0;
        this.Dodge = 0;
        this.Crit = 0;
        this.AttackInterval = 0.0f;
        this.MoveSpeed = 0.0f;
    }

    public void SetAttribute(byte type, float value)
    {
        switch (type)
        {
            case 1:
                // Values arrive as float, and integer stats are truncated toward zero: 12.9 gives
                // 12 and -1.5 gives -1.
                this.Hp = (int)value;
                break;
            case 2:
                this.Mp = (int)value;
                break;
            // Codes 3 and 4 write the same Hp and Mp fields as codes 1 and 2, so whichever is set
            // last wins.
            case 3:
                this.Hp = (int)value;
                break;
            case 4:
                this.Mp = (int)value;
                break;
            case 5:
                this.HpAdd = (int)value;
                break;
            case 6:
                this.MpAdd = (int)value;
                break;
            case 7:
                this.Attack = (int)value;
                break;
            case 8:
                this.Defense = (int)value;
                break;
            case 9:
                // Codes 9 and 10 keep the full float value.
                this.AttackInterval = value;
                break;
            case 10:
                this.MoveSpeed = value;
                break;
            case 11:
                this.PoFang = (int)value;
                break;
            case 12:
                this.Hit = (int)value;
                break;
            case 13:
                this.Dodge = (int)value;
                break;
            case 14:
                this.Crit = (int)value;
                break;
        }
    }

    public void AddAttribute(byte type, float value)
    {
        switch (type)
        {
            case 1:
                // Truncation happens on each call, so adding 0.6 twice leaves Hp unchanged, while
                // the float stats at codes 9 and 10 would grow by 1.2.
                this.Hp += (int)value;
                break;
            case 2:
                this.Mp += (int)value;
                break;
            case 3:
                this.Hp += (int)value;
                break;
            case 4:
                this.Mp += (int)value;
                break;
            case 5:
                this.HpAdd += (int)value;
                break;
            case 6:
                this.MpAdd += (int)value;
                break;
            case 7:
                this.Attack += (int)value;
                break;
            case 8:
                this.Defense += (int)value;
                break;
            case 9:
                this.AttackInterval += value;
                break;
            case 10:
                this.MoveSpeed += value;
                break;
            case 11:
                this.PoFang += (int)value;
                break;
            case 12:
                this.Hit += (int)value;
                break;
            case 13:
                this.Dodge += (int)value;
                break;
            case 14:
                this.Crit += (int)value;
                break;
        }
    }

    public string GetAttributeStr(byte type)
    {
        switch (type)
        {
            case 1:
                return this.Hp.ToString();
            case 2:
                return this.Mp.ToString();
            case 3:
                return this.Hp.ToString();
            case 4:
                return this.Mp.ToString();
            case 5:
                return this.HpAdd.ToString();
            case 6:
                return this.MpAdd.ToString();
            case 7:
                return this.Attack.ToString();
            case 8:
                return this.Defense.ToString();
            case 9:
                // Formatted with at least one integer digit and exactly two decimals in the
                // current culture: 1.5 gives "1.50" and 0.257 gives "0.26".
                return this.AttackInterval.ToString("#0.00");
            case 10:
                return this.MoveSpeed.ToString("#0.00");
            case 11:
                return this.PoFang.ToString();
            case 12:
                return this.Hit.ToString();
            case 13:
                return this.Dodge.ToString();
            case 14:
                return this.Crit.ToString();
        }
        return "0";
    }

    public static WeaponAttribute operator +(WeaponAttribute attribute0, WeaponAttribute attribute1)
    {
        // A null operand throws NullReferenceException on the first field access. Neither operand
        // is changed.
        return new WeaponAttribute()
        { 
            Hp = attribute0.Hp + attribute1.Hp,
            HpAdd = attribute0.HpAdd + attribute1.HpAdd,
            Mp = attribute0.Mp + attribute1.Mp,
            MpAdd = attribute0.MpAdd + attribute1.MpAdd,
            Attack = attribute0.Attack + attribute1.Attack,
            Defense = attribute0.Defense + attribute1.Defense,
            PoFang = attribute0.PoFang + attribute1.PoFang,
            Hit = attribute0.Hit + attribute1.Hit,
            Dodge = attribute0.Dodge + attribute1.Dodge,
            Crit = attribute0.Crit + attribute1.Crit,
            AttackInterval = attribute0.AttackInterval + attribute1.AttackInterval,
            MoveSpeed = attribute0.MoveSpeed + attribute1.MoveSpeed
        };
    }
}
