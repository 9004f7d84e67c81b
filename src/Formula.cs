using UnityEngine;

/// <summary>
/// 煎药公式
/// </summary>
public class Formula
{
    /// <summary>
    /// 煎药公式ID
    /// </summary>
    public int iFormulaID;
    /// <summary>
    /// 是否能够制造
    /// </summary>
    public bool isCanMake;
    /// <summary>
    /// 玩家煎药所需等级
    /// </summary>
    public int iPlayerLevel;
    /// <summary>
    /// 材料
    /// </summary>
    public Material[] aMaterials;
    /// <summary>
    /// 产出物品名称
    /// </summary>
    public string strProductName;
    /// <summary>
    /// 产出物品图片路径
    /// </summary>
    public string strProductIcon;
    /// <summary>
    /// 产出物品图片Texture
    /// </summary>
    public Texture2D texProductIcon;
    /// <summary>
    /// 产出物品ID
    /// </summary>
    public int iProductId;
    /// <summary>
    /// 产出物品品质
    /// </summary>
    public int iProductQuality;
    /// <summary>
    /// 产出物品数量
    /// </summary>
    public int iProductNum;
    /// <summary>
    /// One ingredient line of a recipe. iNeedNum is compared by callers against iCurNum in the bag.
    /// </summary>
    public class Material
    {
        /// <summary>
        /// 材料ID
        /// </summary>
        public int iPropsId;
        /// <summary>
        /// 材料副本ID
        /// </summary>
        public int iFubenId;
        /// <summary>
        /// 材料名称
        /// </summary>
        public string strName;
        /// <summary>
        /// 材料品质
        /// </summary>
        public int iQuality;
        /// <summary>
        /// 材料品ICON
        /// </summary>
        public string strIcon;
        /// <summary>
        /// 材料图标Texture
        /// </summary>
        public Texture2D texIcon;
        /// <summary>
        /// 制作时需求数量
        /// </summary>
        public int iNeedNum;
        /// <summary>
        /// 包裹中的数量
        /// </summary>
        public int iCurNum;
    }

}
