using UnityEngine;

/// <summary>
/// 游戏角色类,武将和主角都要用到
/// </summary>
public class Role : BaseObject 
{
    public class FashionDress 
    {
        /// <summary>
        /// Matches the sCategory of a fashion table entry.
        /// </summary>
        public int iType;		        //武器 指环 鞋子 …… 对应时装编号表MOLD_FASHION_PROP sCategory字段
		public string strModel;	        //时装模型名称
        /// <summary>
        /// Used for parts that this fashion item does not replace.
        /// </summary>
        public string strDefaultModel;	//时装默认模型名称，配型只列出不同时装之间的不同模型，相同的部分军体默认模型
    }

    /// <summary>
    /// iRoleID identifies this general. iGeneralID is the table number.
    /// </summary>
    public int iRoleID;				//武将ID
    public int iGeneralID;				//在主角和武将表中的编号
    public int iGeneralType;				//武将类型（战斗型，辅助型，防御型）
    public string strNickName;				//和具体的武将ID对应的武将的昵称
    public string strGeneralName;			//武将的名称
    public int iRoleLevel;				//对应的角色等级
    public int iGeneralLevel;				//游戏中武将等级
    public Texture2D texPhoto;				//游戏头像(ROLE中的THUMBNAIL )
    public Texture2D texPhotoGray;             //灰色点击头像
    public string strModel;				//武将模型（RUNTIME_RESOURCE中的EQUIPMENTS )
    /// <summary>
    /// Empty rather than null when no local portrait is set.
    /// </summary>
    public string strPhoto = string.Empty;  //本地设置头像地址
    public string strDes;				//武将的描述,从Information表中
    public Vector3 pos;				//武将位置
    public Vector3 dir;				//武将方向
    public Vector3 scale;				//武将缩放
    public int iGoldenGeneral;				//是否是金将
    public int iStrengthenLevel;				//强化等级
    public FashionDress[] aFashionDress;			//时装数组
    public int weapon_id;//武器id 感叹号按钮需要用到
    public short weapon_intensify;//武器强化等级
}
