/*
 * Checks whether the current player holds at least a required amount of one resource, and stores a
 * yes/no flag plus a color code for display. ComputeIsEnough reads the single player in
 * PlayerManager.player, so that player must exist before the call. The call must also be repeated
 * whenever the player's values change, because enoughValue and iColor are not refreshed on their
 * own.
 */
using UnityEngine;

//与需求有关的信息
public class NeedValue{
	/// <summary>
	/// Which resource to compare. For a kind not handled in the switch, enoughValue keeps whatever
	/// it held before the call.
	/// </summary>
	public PlayerManager.EnumPlayerValue iType;
	public int iValue;
	public int iColor;
	public bool enoughValue;

	public void ComputeIsEnough()
	{
		// The comparison is inclusive: a need of 100 against 100 held counts as enough. Some kinds
		// read fields with other names: JingYan reads iCurExperience, JinYuanBao reads iIngot and
		// YinYuanBao reads iYinPiao.
		switch(iType)
		{
		case PlayerManager.EnumPlayerValue.Huangjin:
			enoughValue = (iValue <= PlayerManager.player.iGold);
			break;
		case PlayerManager.EnumPlayerValue.iNingJing:
			enoughValue = (iValue <= PlayerManager.player.iNingJing);
			break;

		case PlayerManager.EnumPlayerValue.iQianCheng:
			enoughValue = (iValue <= PlayerManager.player.iQianCheng);
			break;

		case PlayerManager.EnumPlayerValue.iShengLing:
			enoughValue = (iValue <= PlayerManager.player.iShengLing);
			break;

		case PlayerManager.EnumPlayerValue.iWuXingPoint:
			enoughValue = (iValue <= PlayerManager.player.iWuXingPoint);
			break;
		case PlayerManager.EnumPlayerValue.JiangHun:
			enoughValue = (iValue <= PlayerManager.player.iJiangHun);
			break;
		case PlayerManager.EnumPlayerValue.JiangLing:
			enoughValue = (iValue <= PlayerManager.player.iJiangLing);
			break;
		case PlayerManager.EnumPlayerValue.JingYan:
			enoughValue = (iValue <= PlayerManager.player.iCurExperience);
			break;
		case PlayerManager.EnumPlayerValue.JinYuanBao:
			enoughValue = (iValue <= PlayerManager.player.iIngot);
			break;

		case PlayerManager.EnumPlayerValue.LingLi:
			enoughValue = (iValue <= PlayerManager.player.iLingLi);
			break;
        
		case PlayerManager.EnumPlayerValue.ShengWang:
			enoughValue = (iValue <= PlayerManager.player.iShengWang);
			break;
		case PlayerManager.EnumPlayerValue.TiLi:
			enoughValue = (iValue <= PlayerManager.player.iTiLi);
			break;

		case PlayerManager.EnumPlayerValue.YinYuanBao:
			enoughValue = (iValue <= PlayerManager.player.iYinPiao);
			break;
		case PlayerManager.EnumPlayerValue.YueLi:
			enoughValue = (iValue <= PlayerManager.player.iYueLi);
			break;
		case PlayerManager.EnumPlayerValue.ZhuFu:
			enoughValue = (iValue <= PlayerManager.player.iZhuFu);
			break;
		}


		// The color code is 3 when the need is met and 9 when it is not.
		if(enoughValue)
		{
			iColor = 3;
		}
		else
		{
			iColor = 9;
		}
	}
}
