/// <summary>
/// Holds a combat unit's flat attribute set: level, HP and MP caps and regeneration, attack and
/// defense, hit, dodge and crit values with their matching Need fields, alert and chase radii, and
/// velocity. One constructor fills it from a BornSync record, and Copy duplicates every field from
/// one instance into another.
/// </summary>
public class BasicAttr {
	public int iLevel;
	public int iMaxHP;
	public int iMaxMP;
	public int iRecHP;
	public int iRecMP;
	public int iAttack;
	public int iDefense;
	public float fAttInter;
	public float fBasicVelocity;
	public int iPofang;
	public int iHit;
	public int iDodge;
	public int iCrit;
	public int iDefenseNeed;
	public int iDodgeNeed;
	public int iCritNeed;
	public float fAlert;
	public float fChaseRadius;
	public float fCurrVelocity;

	public BasicAttr() {
	}

	/// <summary>
	/// A null state leaves every field at zero; otherwise fCurrVelocity starts equal to the base
	/// velocity, so a new unit moves at its unmodified speed.
	/// </summary>
	public BasicAttr(BornSync state) {
		if (state == null) {
			return;
		}

		iLevel = state.level;
		iMaxHP = state.maxHealthPoint;
		iMaxMP = state.maxMagicPoint;
		fBasicVelocity = state.velocity;
		fCurrVelocity = fBasicVelocity;
		iRecHP = state.recoveryHP;
		iRecMP = state.recoveryMP;
		iAttack = state.attack;
		iDefense = state.defense;
		fAttInter = state.attInterval;
		iPofang = state.poFang;
		iHit = state.hit;
		iDodge = state.dodge;
		iCrit = state.crit;
		iDefenseNeed = state.defenseNeed;
		iCritNeed = state.critNeed;
		iDodgeNeed = state.dodgeNeed;
		fAlert = state.alert;
		fChaseRadius = state.chaseRadius;
	}

	/// <summary>
	/// attr is the destination and at the source; each value field is assigned across, so the two
	/// stay separate objects, and nothing happens if either is null.
	/// </summary>
	public static void Copy(BasicAttr attr, BasicAttr at) {
		if (attr == null || at == null) {
			return;
		}

		attr.iLevel = at.iLevel;
		attr.iMaxHP = at.iMaxHP;
		attr.iMaxMP = at.iMaxMP;
		attr.fBasicVelocity = at.fBasicVelocity;
		attr.fCurrVelocity = at.fCurrVelocity;
		attr.iRecHP = at.iRecHP;
		attr.iRecMP = at.iRecMP;
		attr.iAttack = at.iAttack;
		attr.iDefense = at.iDefense;
		attr.fAttInter = at.fAttInter;
		attr.iPofang = at.iPofang;
		attr.iHit = at.iHit;
		attr.iDodge = at.iDodge;
		attr.iCrit = at.iCrit;
		attr.iDefenseNeed = at.iDefenseNeed;
		attr.iCritNeed = at.iCritNeed;
		attr.iDodgeNeed = at.iDodgeNeed;
		attr.fAlert = at.fAlert;
		attr.fChaseRadius = at.fChaseRadius;
	}
}
