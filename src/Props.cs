/*
 * A data holder for one item, with no methods of its own, that other code fills and reads. It
 * combines template data (type levels, name, pictures, description), per-instance state (stack,
 * strengthening, stones, skills, timers, experience) and trade-listing data in the nested
 * BusinessAttr. iPropsId, iWeiZhi, iSet and iLimitTime start at -1 instead of the int default of
 * 0. isNeedUpdate, isCanBeUse and isCanBeDrag start true.
 */
using UnityEngine;

/// <summary>
/// 表示一件物品，包括它的素材属性,和所拥有的独立属性。
/// </summary>
public class Props : BaseObject
{
    public int iBigType;            //大类型
    public int iSecondType;         //小类型
    public int iThirdype;           //第三类型
    public EnumFromWhere iFromWhere;
    public string strName;          //物品名称
    public Texture2D texPicture;    //物品图片
    public Texture2D texBigPicture; //物品大图片
    public string strModel;         //物品模型
    public string strDes;           //物品描述
    public int iPropsLevel;         //物品等级
    public int iLevel;
    public int iBinDing;            //是否绑定
    public int iGold;               //铜钱
    public int iIngot;              //元宝
    /// <summary>
    /// Nothing in this class keeps iCurStack at or below iMaxStack.
    /// </summary>
    public int iCurStack;           //当前堆叠数量
    public int iMaxStack;           //最大堆叠数量
    public int iQuality;            //物品品质
    public int iPosition;
    /// <summary>
    /// None of the arrays are allocated here, so they stay null until filled, and nothing ties
    /// their lengths to each other.
    /// </summary>
    public int[] aFitGeneralIDs;
    public string[] aFitGeneralNames;
    public int[] aGeneralTypes;
    public int iMaxStrengthen;      //最大强化等级
    public int iCurStrengthen;      //当前强化等级
    public int iAttrQuality;
    public int iHp;
    public int iHpAdd;
    public int iMp;
    public int iMpAdd;
    public int iAttack;
    public int iDefense;
    public int iPoFang;
    public int iHit;
    public int iDodge;
    public int iCrit;
    public float fAttackInterval;
    public float fMoveSpeed;
    public string strSetName;
    public int iSetCount;
    public string[] strSetNames;
    public string[] strSetAttr;
    /// <summary>
    /// aStones and aSkills also start as null and must be checked before they are indexed.
    /// </summary>
    public Stones[] aStones;
    public PlayerSkills[] aSkills;
    public int iCurExp;
    public int iUpdateExp;
    public string strScript;
    public int iSellTotalGold;
    public int iEquipScore;
    public PropsLimitTimeEvent limitTimeEvent;
    public bool isEnableUpLevel;
    public float fSpiritXiangSheng;
    public float fSpiritXiangke;
    /// <summary>
    /// New items start flagged as needing an update.
    /// </summary>
    public bool isNeedUpdate = true;
    public int iPropsId = -1;       //物品模板ID
    public int iWeiZhi = -1;
    public string strPictureName = string.Empty;
    public int iSet = -1;
    public bool isCanBeUse = true;
    public bool isCanBeDrag = true;
    public int iLimitTime = -1;
    /// <summary>
    /// BizAttr is created with every Props, so it is never null on a new item unless it is
    /// reassigned.
    /// </summary>
    public BusinessAttr BizAttr = new BusinessAttr();

    /// <summary>
    /// One stone socketed in the item. Its iLevel holds a stack count, as its own note says, not a
    /// level.
    /// </summary>
    public class Stones
    {
        public long id;     //打孔魂石ID
        public int iPropsId = -1;   //物品模板ID
        public int iQuality;    //物品品质
        public int iPropsLevel; //物品等级
        public int iLevel;  //物品叠加数量
        public string strIcon;	//物品的小图标
        public Texture2D texIcon;	//物品图标贴图
        public string strName;  //物品名称
        public string strDes;   //物品描述 
    }

    /// <summary>
    /// Trading data for an item listed for sale or auction. Fields marked as temporary storage are
    /// for display only, and iLeftTime is counted in seconds.
    /// </summary>
    public class BusinessAttr
    {
        public int iBianHao = -1;       //商品发布唯一编号,-1非交易所没有改值
        public int iSellArea;           //商品交易类型（当前0、其他1）
        public int iSellState;          //是否上架
        public int iSellType;           //商品排序分组类型0购物1精品2折扣3特色4礼包
        public int iArrangeType;        //商品排序类型0系统上架1奸商买入2综合热销
        public int iPerNum;             //玩家交易可以购买最大数量
        public int iNeedVipLevel;       //购买需要Vip等级
        public int iMinPlayerLevel;     //玩家最低等级限制
        public int iMaxPlayerLevel;     //玩家最高等级限制
        public int iNeedOfficerLevel;   //购买需要官衔等级
        public int iMoneyType;          //购买使用货币类型
        public int iOldPrice;           //原价
        public int iBuyPrice;           //购买总价
        public int iTicketID;           //购买使用的molds物品ID,扩展出商品做为购买道具
        public int iTicketPrice;        //购买使用的扩展礼券单价
        public string strTicketName;    //购买使用的扩展礼券名称,临时存储
        public Texture2D texTicketIcon;  //购买使用的扩展礼券图片,临时存储
        public string strTicketIcon = string.Empty;    //购买使用的扩展礼券图片URL,临时存储
        public int iLimitNum;           //限售名额
        public int iLeftNum;            //剩余名额
        public int iLeftTime;           //剩余时间-秒
        /// <summary>
        /// Listings start as buyable, and other code clears this flag.
        /// </summary>
        public bool isCanBuy = true;    //可购买
        public bool isLimitBuy;         //是否限时购买
        public bool isRecommend;        //推荐商品
        public bool isLimitQuantity;    //限量抢购
        public string strSeller;        //卖家昵称
        public string strBuyer;         //最近竞拍玩家昵称
        public int iBuyer;              //最近竞拍玩家ID
        public AuctionLeftTimeEvent auctionLeftTimeEvent;   //拍卖时间
    }
}
