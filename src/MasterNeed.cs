/// <summary>
/// 出师条件
/// </summary>

public class MasterNeed
{
	/// <summary>
	/// 当前官职
	/// </summary>
	public int iOfficer;
	
	/// <summary>
	///  可有最大徒弟
	/// </summary>
	public int iMaxPrentice;
	
	/// <summary>
	///  可有最大传功次数
	/// </summary>
	public int iMaxInherit;
}
