using UnityEngine;

#region 门派迁移数据类
    /// <summary>
    /// 门派迁移数据
    /// </summary>
    public class MigrateData
    {
        /// <summary>
        /// 序号
        /// </summary>
        public int no;

        /// <summary>
        /// 名字
        /// </summary>
        public string name;

        /// <summary>
        /// 价格
        /// </summary>
        public int price;

        /// <summary>
        /// 场景ID
        /// </summary>
        public int sceneID;

        /// <summary>
        /// X坐标
        /// </summary>
        public float x;

        /// <summary>
        /// Y坐标
        /// </summary>
        public float y;

        /// <summary>
        /// Z坐标
        /// </summary>
        public float z;

        /// <summary>
        /// 等级限制
        /// </summary>
        public int levelLimit;

        /// <summary>
        /// 场景限制
        /// </summary>
        public int sceneLimit;
}
#endregion
