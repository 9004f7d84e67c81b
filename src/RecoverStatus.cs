/*
 * Global status that regenerates HP and MP every Config.TIMING_RECOVERY_TIME seconds. Each tick it
 * calls FrameCountAction. Then, for a living actor while PlayerManager.isInScene is false, it adds
 * the per-second rates times the interval. HP is skipped in scenes whose bigType is 12.
 */
using UnityEngine;

//恢复状态
public class RecoverStatus : BaseStatus
{
    private int iRecoveryHP;                                       //HP自动恢复值
    private int iRecoveryMP;                                       //MP自动恢复值
    private int iRecoveryCount;                                    //恢复TIPS的频率
    private float fRecoveryTime;                                   //恢复计时

    public RecoverStatus(MilitaryState obj, int hp, int mp)
        : base(obj)
    {
        type = EStatus.EGlobal;
        iRecoveryHP = hp;
        iRecoveryMP = mp;
    }

    /// <summary>
    /// Enter doesn't call base.Enter, so the actor's round status is left alone.
    /// </summary>
    public override void Enter()
    {
        fRecoveryTime = Config.TIMING_RECOVERY_TIME;
    }

    public override void Execute()
    {
        fRecoveryTime -= Time.deltaTime;
        if (fRecoveryTime <= 0.0f)
        {
            obj.FrameCountAction();

            if (!obj.IsDead && !PlayerManager.isInScene)
            {
                if (Control.sceneManager.bigType != 12)
                {
                    if ((iRecoveryHP > 0) && obj.CampareHp(1.0f))
                    {
                        // The amount is the rate times the interval, truncated, so rate 5 and a
                        // 1.5 s interval add 7. Each resource is added only when its rate is
                        // positive and CampareHp or CampareMp(1.0f) allows it.
                        obj.ModifyProperty(EMiliAttr.ECurHP, (int)((float)iRecoveryHP * Config.TIMING_RECOVERY_TIME), true, -1.0f);
                        iRecoveryCount++;
                    }
                }

                if (iRecoveryMP > 0 && obj.CampareMp(1.0f))
                {
                    obj.ModifyProperty(EMiliAttr.ECurMP, (int)((float)iRecoveryMP * Config.TIMING_RECOVERY_TIME), true, -1.0f);
                    iRecoveryCount++;
                }

                // iRecoveryCount counts recovery ticks and wraps to 0 after passing 10.
                if (iRecoveryCount > 10)
                    iRecoveryCount = 0;

            }

            fRecoveryTime = Config.TIMING_RECOVERY_TIME;
        }
    }

    public override void Exit()
    {

    }

    /// <summary>
    /// New rates take effect at the next tick.
    /// </summary>
    public void ModifyRecovery(int hp, int mp)
    {
        iRecoveryHP = hp;
        iRecoveryMP = mp;
    }
}
