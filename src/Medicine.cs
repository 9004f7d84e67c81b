/// <summary>
/// 药品：自动吃药时药品的小类（与背包中血药、蓝药的第二类型一致）
/// </summary>
public class Medicine
{
    public enum TYPE
    {
        /// <summary>
        /// The values are explicit, so a package subtype cast to TYPE matches a member only when it
        /// is 4 or 5.
        /// </summary>
        MP = 4,     //蓝药
        HP = 5,     //血药
    }
}
