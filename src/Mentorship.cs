/// <summary>
/// 师徒关系
/// </summary>
public class Mentorship
{
	private int iRole;
	private int iLastLogin;
	private int iProfession;
	public string strName;
	public int iLevel;
	public int iMentorship;
	
	public string strProfession;
	
	public string strDes;
	public bool isOnline;
	
	public int iInheritValue;
	
	public bool isGraduate;
	
	public string strApprenticeTime;
	
	public int iGraduteCount;
	
	public bool isMaster;
	public bool canGradute;
	
	public bool isLocalPlayer;
    public string strLastLogin;
	
	public int Role
	{
		set
		{
			iRole = value;
			// isLocalPlayer is computed only when Role is assigned, by comparing the value with
			// PlayerManager.player.id at that moment.
			isLocalPlayer = iRole == PlayerManager.player.id;
		}
		get
		{
			return iRole;	
		}
	}
	
	public int LastLogin
	{
		set
		{
			iLastLogin = value;

            // Values of 0 or less give today, 1 gives yesterday and 2 the day before. From 3 on,
            // the text shows the value plus one, so 3 gives "4天前".
            if (iLastLogin <= 0)
            {
                strLastLogin = " 今天";
            }
            else if (iLastLogin == 1)
            {
                strLastLogin = "昨天";
            }
            else if (iLastLogin == 2)
            {
                strLastLogin = "前天";
            }
            else
            {
                strLastLogin = string.Format("{0}天前", iLastLogin + 1);
            }
		}
		
		get
		{
			return iLastLogin;	
		}
	}
	
	public int Profession
	{
		set
		{
			iProfession = value;
			// Out-of-range values are clamped to the first or last entry of
			// PackageManager.strEnumGeneral, so the stored value can differ from the assigned one;
			// for example -2 becomes 0.
			iProfession = UnityEngine.Mathf.Clamp(iProfession, 0, PackageManager.strEnumGeneral.Length - 1);
			strProfession = PackageManager.strEnumGeneral[iProfession];
		}
		
		get
		{
			return iProfession;
		}
	}
}
