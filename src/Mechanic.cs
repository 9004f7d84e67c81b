/// <summary>
/// Mechanic 用于记录角色状态，目前使用的是位掩码，根据不同的状态关闭技能
/// </summary>
public class Mechanic
{	
	/// <summary>
	/// Each state is a single bit, and a status value may combine several with bitwise OR; for
	/// example 0x05 is DINGSHEN together with CHENMO.
	/// </summary>
	public const int MECHANIC_NONE 				= 0x00;		// 正常
	public const int MECHANIC_DINGSHEN			= 0x01;		// 定身
	public const int MECHANIC_JIAOXIE			= 0x02;		// 缄邪	(最后两位关闭的技能不同,打破除规则
	public const int MECHANIC_CHENMO			= 0x04;		// 沉默	
	public const int MECHANIC_WUMIAN			= 0x08;		// 物免邪
	public const int MECHANIC_MOMIAN			= 0x10;		// 魔免邪
	public const int MECHANIC_HUNSHUI			= 0x20;		// 昏睡邪
	public const int MECHANIC_JINMO				= 0x40;		// 禁魔宪
	
	/// <summary>
	/// 建议直接调用这个代码，看是否能释放技能
	/// </summary>
	public static bool IsCanAct(int curMechanic, byte skillType){
		bool bRet = true;
		// Skill types 4 and 5 are blocked by HUNSHUI or CHENMO, and every other type by HUNSHUI or
		// JIAOXIE. For example status 0x04 blocks type 4 but still lets type 1 act.
		if( skillType == 4 || skillType == 5 ){
			bRet &= ( MECHANIC_HUNSHUI & curMechanic ) == 0
				 && ( MECHANIC_CHENMO & curMechanic ) == 0;
		}else{
			bRet &= ( MECHANIC_HUNSHUI & curMechanic ) == 0
		   		 && ( MECHANIC_JIAOXIE & curMechanic ) == 0 ;

			// Types 6 and 7 are also blocked by DINGSHEN, so status 0x01 stops type 6 but not type
			// 1.
			if( skillType == 6 
				|| skillType == 7 ){
				bRet &= ( MECHANIC_DINGSHEN & curMechanic ) == 0;
			}
		}
		
		return bRet;
	}
	
	/// <summary>
	/// 能否打断偷取技能
	/// </summary>
	public static bool IsInterruptSteal(int curMechanic)
	{	
		bool bRet = false;
		// The result is true as soon as any one of DINGSHEN, CHENMO or HUNSHUI is set.
		bRet |= ( MECHANIC_DINGSHEN & curMechanic ) != 0;
		bRet |= ( MECHANIC_CHENMO & curMechanic ) != 0;
		bRet |= ( MECHANIC_HUNSHUI & curMechanic ) != 0;
		return bRet;
	}
	
	/// <summary>
	/// 能否行走
	/// </summary>
	public static bool IsCanMove(int curMechanic)
	{	
		bool bRet = true;
		bRet &= ( MECHANIC_HUNSHUI & curMechanic ) == 0;
		bRet &= ( MECHANIC_DINGSHEN & curMechanic ) == 0;
		return bRet;
	}
	
	/// <summary>
	/// 物免
	/// </summary>
	public static bool IsPhysicalImmune(int curMechanic ){
		return ( MECHANIC_WUMIAN & curMechanic ) != 0;
	}
	
	/// <summary>
	/// 魔免
	/// </summary>
	public static bool IsMagicImmune(int curMechanic ){
		return ( MECHANIC_MOMIAN & curMechanic ) != 0;
	}
	
	/// <summary>
	/// 禁魔
	/// </summary>
	public static bool IsForbiddenSkill(int curMechanic )
	{
		return (MECHANIC_JINMO & curMechanic) != 0;
	}
	
	/// <summary>
	/// 无敌
	/// </summary>
	public static bool IsInvincible( int curMechanic )
	{
		// Both immunity bits are needed: 0x18 counts as invincible, while 0x08 alone is only
		// physical immunity.
		return ( MECHANIC_MOMIAN & curMechanic ) != 0 
			&& ( MECHANIC_WUMIAN & curMechanic ) != 0;
	}
	
	/// <summary>
	/// 免疫伤害: -1,没有免疫 1:物免 50:魔免 100:无敌状态
	/// </summary>
	public static int IsImmuneAttack( int curMechanic, bool isMagicAttack){
		// Invincibility is checked first, so 0x18 returns 100 for either attack kind. Otherwise
		// only the immunity that matches the attack kind counts; for example 0x10 against a
		// physical attack returns -1.
		if( IsInvincible( curMechanic ) ){
			return 100;
		}
		if( isMagicAttack ){
			if( IsMagicImmune( curMechanic) ){
				return 50;
			}
		}
		else{
			if( IsPhysicalImmune( curMechanic) ){
				return 1;
			}
		}
		return -1;
	}
	
}
