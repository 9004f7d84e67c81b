/// <summary>
/// Skill effect formula ids (Effect.firFormula/secFormula from ti_jineng_xiaoguo.dat). The SELF ones
/// from SELF_MAXHP on read the caster's base attributes; those from TARGET_ATT_MAX on read the target.
/// </summary>
public enum EFormula
{
    SELF_LEVEL = 0,
    SELF_CURATTACK,
    SELF_MAXHP,
    SELF_MAXMP,
    SELF_RECHP,
    SELF_RECMP,
    SELF_ATTACK,
    SELF_DEFENSE,
    SELF_ATTINTERVAL,
    SELF_VELOCITY,
    SELF_POFANG,
    SELF_HIT,
    SELF_DODGE,
    SELF_CRIT,
    TARGET_ATT_MAX,
    TARGET_LEVEL = TARGET_ATT_MAX,
    TARGET_CURHP,
    TARGET_CURMP,
    TARGET_MAXHP,
    TARGET_MAXMP,
    TARGET_RECHP,
    TARGET_RECMP,
    TARGET_ATTACK,
    TARGET_DEFENSE,
    TARGET_ATTINTERVAL,
    TARGET_VELOCITY,
    TARGET_POFANG,
    TARGET_HIT,
    TARGET_DODGE,
    TARGET_CRIT,
    TARGET_VELADDITION,
    TARGET_VELREDUCTION,
}
