using UnityEngine;

/// <summary>
/// Candidate NPC shown with a lit or greyed portrait, depending on isLight.
/// </summary>
public class RecommendNPC 
{
    public int id;
    public int iCountry;            //阵营
    public string strName;          //名字
    public int iLevel;              //等级
    public string strPictureName;   //头像
    public Texture2D texLightPicture;    //亮头像
    public Texture2D texGrayPicture;     //灰头像
    public string strTalk;          //说话
    public int iGoldCost;           //花费铜钱数
    public int iCallCost;           //召请花费
    /// <summary>
    /// False until set, so the grey portrait is the default.
    /// </summary>
    public bool isLight = false;          //是否在同事录中（剩余时间不为0）
}
