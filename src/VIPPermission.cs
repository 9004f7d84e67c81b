/// <summary>
/// iMoneyType starts at 1; every other field stays zero or false until assigned.
/// </summary>
public class VIPPermission
{
    public int iEnum;					//枚举值      
    public bool isAllow;				//今天是否允许
    public int iTotalCount;             //今天总的次数
    public int iLeftCount;              //今天剩余次数
    public int iVipLevel;               //所需的vip等级
    public int iPlayerLevel;            //所需玩家等级
    public int iCostMoney;              //所需花费的钱数
    public int iMoneyType = 1;              //花钱的类型
}
