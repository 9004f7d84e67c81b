/*
 * Military subtype for other players, built either empty or from a BornSync passed to the base
 * constructor.
 */
using UnityEngine;
/// <summary>
/// 其他玩家类
/// </summary>
public class OtherPlayer : Military
{
	#region 函数
	public OtherPlayer()
	{
	}
	public OtherPlayer(BornSync born) : base(born)
	{
	}
	#endregion
}
