/// <summary>
/// NPC shop currency types (BizAttr.iMoneyType, PackageManager.iEnumMoney / strEnumMoney index).
/// </summary>
public enum E_MoneyType
{
    YinZhi = 1,
    YuanBao = 2,
    YinPiao = 3,
    TiLi = 4,
    GongXian = 5,
    ShengWang = 6,
}
