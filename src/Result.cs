/// <summary>
/// 技能作用结果
/// </summary>
public class Result
{
    /// <summary>
    /// Id of the role this result applies to; buffs are also found by this id when rolled back.
    /// </summary>
    public long lHitRole;        //作用目标Id
    public int iEffectId;        //作用效果Id
    public bool isCrit;          //是否暴击
    public float fFirValue;      //主要效果作用值
    public float fSecValue;      //次要效果作用值
    /// <summary>
    /// Blocked hits are applied with -1 instead of 1.1 as the last ModifyProperty argument.
    /// </summary>
    public bool isStride;        //是否被抵挡

    /// <summary>
    /// Predicted values, which CorrectResult compares against the server's fFirValue and fSecValue.
    /// </summary>
    public float fFirComputeValue;      //主要效果计算值
    public float fSecComputeValue;      //次要效果计算值
    /// <summary>
    /// Mortal results skip the equality shortcut and are always corrected.
    /// </summary>
    public bool isMortal;               //是否致命打击
}
