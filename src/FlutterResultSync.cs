/*
 * Carries the outcome of one skill cast, as a list of dodges plus per-target effect results, and
 * applies it to actors looked up through Control.actorManager. DoData applies the results,
 * RecoverData undoes them, and CorrectData reconciles this instance against another one passed in.
 * During reconciliation, results both sides agree on are kept, results that differ are adjusted,
 * results only this side has are undone, and results only the other side has are applied. DoResult
 * turns each Result into property changes, prompts, buffers or a move according to the effect
 * type, and RecoverResult and CorrectResult mirror it for undo and adjustment. CorrectData removes
 * reconciled entries from both instances' dictionaries and dodge lists as it goes.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 结果同步
/// </summary>
public class FlutterResultSync : IResultSync
{
    public long lCastRole = 0;                                //释放技能者角色ID
    public int iSkillId = 0;                          //技能ID
    public int iAttackNumber = 0;						//攻击段数
    /// <summary>
    /// Added to the target's id and to iHitCount to seed each buffer's WichmannHill generator, so
    /// the seed depends on the cast, the target and the hit count.
    /// </summary>
    public uint iSeed = 0;						            //初始化伪随机种子值
    public int iHitCount = 0;                           //攻击次数
    public byte skillType = 0;                          //技能类型
    public float lHitTime = 0;                          //技能释放时间
    /// <summary>
    /// Passed to DisplayStrideVisual whenever a hurt result has a nonzero first value.
    /// </summary>
    public int iStrideVisual = 0;                       //攻击条中的量
    public int iResultCount = 0;                        //结果数量
    public bool isNeedCheckCount = false;
    /// <summary>
    /// Keyed by target role id, and each list holds that target's results. CorrectData removes keys
    /// from it as they are reconciled, so after correction it holds only what must be undone.
    /// </summary>
    public Dictionary<long, List<Result>> hitResult = null;            //技能作用结果
    /// <summary>
    /// Each id here gets a white prompt with value -1 from DoData, and no property change.
    /// </summary>
    public List<long> rolesHadDodge = null;              //闪避的角色List
    /// <summary>
    /// Only the parameterless DoData sets this.
    /// </summary>
    public bool isHadDoData = false;                    //是否已经处理过数据

    /// <summary>
    /// Used by EMove results: the move direction runs from the caster's position toward this point.
    /// </summary>
    public Vector3 goal;

    public FlutterResultSync()
    {

    }

    /// <summary>
    /// Does the same work as the parameterless DoData, but also appends every dodging and hit role
    /// id to roleList, even when no actor is found, and it does not set isHadDoData. Dodgers are
    /// appended before targets, so an id present in both appears twice.
    /// </summary>
    public override void DoData(ref List<long> roleList)
    {
        //1.闪避的角色添加数据
        if (rolesHadDodge != null && rolesHadDodge.Count > 0)
        {
            foreach (long hit in rolesHadDodge)
            {
                roleList.Add(hit);
                MilitaryState ms = (MilitaryState)Control.actorManager.FindActorScript(hit);
                if (ms == null)
                {
                    continue;
                }
                ms.AddPromptMsg(new CombatPromptMsg(-1, false, ECombatColor.EWHITE));
            }
        }

        //2.处理目标数据
        if (hitResult != null && hitResult.Count > 0)
        {
            foreach (long hit in hitResult.Keys)
            {
                roleList.Add(hit);
                MilitaryState state = (MilitaryState)Control.actorManager.FindActorScript(hit);
                if (state == null)
                {
                    continue;
                }
                foreach (Result res in hitResult[hit])
                {
                    DoResult(state, res);
                }
            }
        }
    }

    /// <summary>
    /// Shows dodge prompts first, then applies each target's results in list order, and marks
    /// isHadDoData afterwards.
    /// </summary>
    public override void DoData()
    {
        //1.闪避的角色添加数据
        if (rolesHadDodge != null && rolesHadDodge.Count > 0)
        {
            foreach (long hit in rolesHadDodge)
            {
                MilitaryState ms = (MilitaryState)Control.actorManager.FindActorScript(hit);
                if (ms == null)
                {
                    continue;
                }
                ms.AddPromptMsg(new CombatPromptMsg(-1, false, ECombatColor.EWHITE));
            }
        }

        //2.处理目标数据
        if (hitResult != null && hitResult.Count > 0)
        {
            foreach (long hit in hitResult.Keys)
            {
                MilitaryState state = (MilitaryState)Control.actorManager.FindActorScript(hit);
                if (state == null)
                {
                    continue;
                }
                foreach (Result res in hitResult[hit])
                {
                    DoResult(state, res);
                }
            }
        }

        isHadDoData = true;
    }

    /// <summary>
    /// Undoes every result on actors that still exist. Dodges have nothing to undo, and targets
    /// whose actor is gone or whose list is null are skipped.
    /// </summary>
    public override void RecoverData()
    {
        if (hitResult == null || hitResult.Count < 1)
        {
            return;
        }
        foreach (long hit in hitResult.Keys)
        {
            MilitaryState state = (MilitaryState)Control.actorManager.FindActorScript(hit);
            if (state == null || hitResult[hit] == null)
            {
                continue;
            }
            foreach (Result res in hitResult[hit])
            {
                RecoverResult(state, res);
            }
        }
    }

    /// <summary>
    /// The five steps run in an order that matters. Shared dodges are dropped from both sides.
    /// Targets both sides hit are corrected in place. The other side's results for targets this
    /// side dodged are applied without prompts. Whatever remains here is undone. Finally the other
    /// instance's DoData applies what is left on its side.
    /// </summary>
    public override void CorrectData(IResultSync res)
    {
        // A null argument casts to null, and then every result this instance applied is rolled
        // back and nothing from the other side is applied.
        FlutterResultSync fSync = (FlutterResultSync)res;
        if (fSync == null)
        {
            RecoverData();
            return;
        }
        //1.筛选闪避数据
        if (fSync.rolesHadDodge != null && fSync.rolesHadDodge.Count > 0 && rolesHadDodge != null && rolesHadDodge.Count > 0)
        {
            // Shared dodge ids are collected first and removed afterwards, because removing from a
            // List while enumerating it throws.
            List<long> hitList = new List<long>();
            foreach (long hit in fSync.rolesHadDodge)
            {
                if (rolesHadDodge.Contains(hit))
                {
                    hitList.Add(hit);
                }
            }
            foreach (long remove in hitList)
            {
                fSync.rolesHadDodge.Remove(remove);
                rolesHadDodge.Remove(remove);
            }
        }

        //2.筛选角色伤害数据
        if (hitResult != null && hitResult.Count > 0)
        {
            List<long> hitList = new List<long>();
            foreach (long hit in this.hitResult.Keys)
            {
                // Targets with no actor stay in hitResult; RecoverData in step 4 skips them as
                // well.
                MilitaryState state = (MilitaryState)Control.actorManager.FindActorScript(hit);
                if (state == null)
                {
                    continue;
                }
                // This side hit the target but the other side dodged it. The dodge entry is
                // consumed here, so the final DoData shows no dodge prompt for it, and the local
                // result stays in hitResult to be undone in step 4.
                if (fSync.rolesHadDodge != null && fSync.rolesHadDodge.Contains(hit))
                {
                    fSync.rolesHadDodge.Remove(hit);
                    continue;
                }
                // The server side may have no results at all, e.g. when it holds only dodges.
                if (fSync.hitResult != null && fSync.hitResult.ContainsKey(hit))
                {
                    //修正结果
                    CorrectResults(state, hitResult[hit], fSync.hitResult[hit]);
                    // Matched targets are removed from both dictionaries after the loop, so
                    // neither the rollback nor the final DoData touches them again.
                    hitList.Add(hit);
                    continue;
                }
            }
            foreach (long remove in hitList)
            {
                hitResult.Remove(remove);
                fSync.hitResult.Remove(remove);
            }
        }

        //3.执行同步过来的角色伤害数据
        if (fSync.hitResult != null && fSync.hitResult.Count > 0)
        {
            List<long> hitList = new List<long>();
            foreach (long hit in fSync.hitResult.Keys)
            {
                MilitaryState state = (MilitaryState)Control.actorManager.FindActorScript(hit);
                if (state == null)
                {
                    continue;
                }
                // Only targets this side predicted as dodges are applied here, with prompts off.
                // Dodges shared by both sides were already removed in step 1, so these are dodges
                // the other side did not confirm. Other keys stay for fSync.DoData in step 5.
                if (rolesHadDodge != null && rolesHadDodge.Contains(hit))
                {
                    foreach (Result result in fSync.hitResult[hit])
                    {
                        DoResult(state, result, false);
                    }
                    hitList.Add(hit);
                }
            }
            foreach (long remove in hitList)
            {
                fSync.hitResult.Remove(remove);
            }
        }

        //4.回滚剩余的数据
        if (hitResult != null && hitResult.Count > 0)
        {
            // What is still here was not matched by the other side. For example, if this side
            // predicted hits on ids 5 and 6 but the other side reported only 5, the results for 6
            // are undone.
            RecoverData();
        }

        //5.执行差异数据，注意checkcount
        fSync.DoData();
    }

    /// <summary>
    /// Applies one result to a target according to the effect type. If the caster is the local
    /// player, HandleBattle is called first. isShowPrompt controls only the floating prompts;
    /// property changes, hatred and buffers are applied either way.
    /// </summary>
    public void DoResult(MilitaryState state, Result res, bool isShowPrompt = true)
    {
        if (state == null || res == null)
        {
            return;
        }
        Effect effect = Control.skillManager.GetEffect(res.iEffectId);
        if (effect == null)
        {
            return;
        }
        if ((lCastRole == PlayerManager.player.id) && (PlayerManager.playerState != null))
        {
            PlayerManager.playerState.HandleBattle();
        }
        switch (effect.type)
        {
            case EEffectType.EHurt:
                {
                    // Hurt effects change nothing when the first property is EAttInter or above,
                    // and the whole case ends here.
                    if (effect.firProperty >= EMiliAttr.EAttInter)
                    {
                        break;
                    }
                    // The value is truncated to int before the zero test, so a first value of 0.7
                    // counts as no change.
                    bool isFirAttDeal = (int)res.fFirValue != 0;
                    if (isFirAttDeal)
                    {
                        state.DisplayStrideVisual(iStrideVisual);
                        // Damage is applied as a negative change. The last argument is -1 for a
                        // result marked isStride and 1.1 otherwise.
                        state.ModifyProperty(effect.firProperty, -res.fFirValue, true, res.isStride ? -1 : 1.1f);
                        state.ModifyHatred(lCastRole, (int)res.fFirValue);
                    }
                    if (effect.isHasSecAffect && effect.secProperty < EMiliAttr.EAttInter && (int)res.fSecValue != 0)
                    {
                        state.ModifyProperty(effect.secProperty, -res.fSecValue, true, res.isStride ? -1 : 1.1f);

                        if (isShowPrompt)
                        {
                            // When both values hit the same property, one combined prompt is shown
                            // and break leaves the switch, which skips the separate first-value
                            // prompt below. For example, first 30 and second 12 on one property
                            // show a single 42.
                            if (isFirAttDeal && effect.firProperty == effect.secProperty)
                            {
                                state.AddPromptMsg(new CombatPromptMsg(Mathf.Abs((int)(res.fSecValue + res.fFirValue)), res.isCrit, CombatPromptMsg.GetColor(false, skillType, state.IsMonster, effect.secProperty)));
                                break;
                            }
                            else
                            {
                                state.AddPromptMsg(new CombatPromptMsg(Mathf.Abs((int)res.fSecValue), res.isCrit, CombatPromptMsg.GetColor(false, skillType, state.IsMonster, effect.secProperty)));
                            }
                        }
                        state.ModifyHatred(lCastRole, (int)res.fSecValue);
                    }

                    if (isShowPrompt && isFirAttDeal)
                    {
                        state.AddPromptMsg(new CombatPromptMsg(Mathf.Abs((int)res.fFirValue), res.isCrit, CombatPromptMsg.GetColor(false, skillType, state.IsMonster, effect.firProperty)));
                    }
                }
                break;
            case EEffectType.ECure:
                {
                    if (effect.firProperty >= EMiliAttr.EAttInter)
                    {
                        break;
                    }
                    // Cure counts only values above zero, where hurt counts any nonzero value, and
                    // it adds the values instead of subtracting them.
                    bool isFirDeal = (int)res.fFirValue > 0;
                    if (isFirDeal)
                    {
                        state.ModifyProperty(effect.firProperty, res.fFirValue, true, 1.1f);
                    }
                    if (effect.isHasSecAffect && effect.secProperty < EMiliAttr.EAttInter && (int)res.fSecValue > 0)
                    {
                        state.ModifyProperty(effect.secProperty, res.fSecValue, true, 1.1f);
                        if (isShowPrompt)
                        {
                            // This uses the same rule as the hurt case: one combined prompt when
                            // both values land on the same property.
                            if (isFirDeal && effect.firProperty == effect.secProperty)
                            {
                                state.AddPromptMsg(new CombatPromptMsg(Mathf.Abs((int)(res.fSecValue + res.fFirValue)), res.isCrit, CombatPromptMsg.GetColor(true, skillType, state.IsMonster, effect.secProperty)));
                                break;
                            }
                            else
                            {
                                state.AddPromptMsg(new CombatPromptMsg(Mathf.Abs((int)res.fSecValue), res.isCrit, CombatPromptMsg.GetColor(true, skillType, state.IsMonster, effect.secProperty)));
                            }
                        }
                    }
                    if (isShowPrompt && isFirDeal)
                    {
                        state.AddPromptMsg(new CombatPromptMsg(Mathf.Abs((int)res.fFirValue), res.isCrit, CombatPromptMsg.GetColor(true, skillType, state.IsMonster, effect.firProperty)));
                    }
                }
                break;
            case EEffectType.EHurtBuff:
                {
                    // Each of the four buffer cases builds a Buffer bound to the target. Hurt and
                    // debuff buffers store negated values, while cure and gain buffers store the
                    // values as given. The second value is copied only when the buffer reports
                    // isAffSecPro.
                    Buffer buffer = new Buffer(effect);
                    buffer.effectType = EEffectType.EHurtBuff;
                    buffer.fFirProValue = -res.fFirValue;
                    buffer.lRoleId = res.lHitRole;
                    buffer.script = state;
                    buffer.skillType = skillType;
                    // Worked example: with iSeed 100, target id 7 and iHitCount 2, the seed is
                    // 109.
                    buffer.hill = new WichmannHill(iSeed + (ulong)state.GetData().id + (ulong)iHitCount);
                    if (buffer.isAffSecPro)
                    {
                        buffer.fSecProValue = -res.fSecValue;
                    }

                    Control.bufferManager.AddBuffer(buffer, false);
                }
                break;
            case EEffectType.ECureBuff:
                {
                    Buffer buffer = new Buffer(effect);
                    buffer.effectType = EEffectType.ECureBuff;
                    buffer.fFirProValue = res.fFirValue;
                    buffer.lRoleId = res.lHitRole;
                    buffer.script = state;
                    buffer.skillType = skillType;
                    buffer.hill = new WichmannHill(iSeed + (ulong)state.GetData().id + (ulong)iHitCount);
                    if (buffer.isAffSecPro)
                    {
                        buffer.fSecProValue = res.fSecValue;
                    }

                    Control.bufferManager.AddBuffer(buffer, false);
                }
                break;
            case EEffectType.EDeBuff:
                {
                    Buffer buffer = new Buffer(effect);
                    buffer.effectType = EEffectType.EDeBuff;
                    buffer.fFirProValue = -res.fFirValue;
                    buffer.lRoleId = res.lHitRole;
                    buffer.script = state;
                    buffer.skillType = skillType;
                    buffer.hill = new WichmannHill(iSeed + (ulong)state.GetData().id + (ulong)iHitCount);
                    if (buffer.isAffSecPro)
                    {
                        buffer.fSecProValue = -res.fSecValue;
                    }

                    Control.bufferManager.AddBuffer(buffer, false);
                }
                break;
            case EEffectType.EGainBuff:
                {
                    Buffer buffer = new Buffer(effect);
                    buffer.effectType = EEffectType.EGainBuff;
                    buffer.fFirProValue = res.fFirValue;
                    buffer.lRoleId = res.lHitRole;
                    buffer.script = state;
                    buffer.skillType = skillType;
                    buffer.hill = new WichmannHill(iSeed + (ulong)state.GetData().id + (ulong)iHitCount);
                    if (buffer.isAffSecPro)
                    {
                        buffer.fSecProValue = res.fSecValue;
                    }

                    Control.bufferManager.AddBuffer(buffer, false);
                }
                break;
            case EEffectType.EMove:
                {
                    // The move lasts maxTimes × fInterval. An initial velocity of exactly -1 marks
                    // a flash, and the speed uses the velocity's absolute value.
                    SkillMoveSync move = new SkillMoveSync();
                    move.fAcceleration = effect.fAcceleration;
                    move.fDuration = effect.maxTimes * effect.fInterval;
                    move.fMaxDis = effect.fMaxDisplacement;
                    move.isFlash = effect.fInitVelocity == -1;
                    bool result = false;
                    // The direction is goal minus the caster's position with y zeroed, so the move
                    // stays horizontal. For example, goal (4,2,0) and caster (1,0,0) give the
                    // direction (1,0,0).
                    Vector3 back = goal - Control.actorManager.FindActorPos(lCastRole, out result);
                    back.y = 0;
                    move.speed = back.normalized * Mathf.Abs(effect.fInitVelocity);
                    move.iGuideAction = effect.iContinuedAction;
                    move.iEndAction = effect.iEndAction;
                    state.MessageControl(move);
                }
                break;
            case EEffectType.ESummon:
                {
                }
                break;

        }
    }

    /// <summary>
    /// Undoes one result. Hurt values are added back and cure values taken away, and absolute
    /// values are used so the stored sign does not matter. Buffers are removed through
    /// RecoverBuffer by role and effect id, and moves and summons have nothing to undo.
    /// </summary>
    private void RecoverResult(MilitaryState state, Result res)
    {
        if (state == null || res == null)
        {
            return;
        }
        Effect effect = Control.skillManager.GetEffect(res.iEffectId);
        if (effect == null)
        {
            return;
        }
        switch (effect.type)
        {
            case EEffectType.EHurt:
                {
                    state.ModifyProperty(effect.firProperty, Mathf.Abs(res.fFirValue), true, 1.1f);
                    if (effect.isHasSecAffect)
                    {
                        state.ModifyProperty(effect.secProperty, Mathf.Abs(res.fSecValue), true, 1.1f);
                    }
                }
                break;
            case EEffectType.ECure:
                {
                    state.ModifyProperty(effect.firProperty, -Mathf.Abs(res.fFirValue), true, 1.1f);
                    if (effect.isHasSecAffect)
                    {
                        state.ModifyProperty(effect.secProperty, -Mathf.Abs(res.fSecValue), true, 1.1f);
                    }
                }
                break;
            case EEffectType.EHurtBuff:
            case EEffectType.ECureBuff:
            case EEffectType.EDeBuff:
            case EEffectType.EGainBuff:
                {
                    Control.bufferManager.RecoverBuffer(res.lHitRole, res.iEffectId);
                }
                break;
            case EEffectType.EMove:
                {

                }
                break;
            case EEffectType.ESummon:
                {
                }
                break;
        }
    }

    /// <summary>
    /// Pairs one target's local results with the other side's results by iEffectId. Each local
    /// result is corrected against the first unpaired incoming result with the same id. Unpaired
    /// local results are then undone and unpaired incoming ones applied with prompts. If either
    /// list is empty, the other list is applied or undone in full. Both lists are modified.
    /// </summary>
    private void CorrectResults(MilitaryState state, List<Result> res, List<Result> toCorrect)
    {
        if (state == null)
        {
            return;
        }
        if (res == null || res.Count < 1)
        {
            foreach (Result result in toCorrect)
            {
                DoResult(state, result);
            }
            return;
        }
        if (toCorrect == null || toCorrect.Count < 1)
        {
            foreach (Result result in res)
            {
                RecoverResult(state, result);
            }
            return;
        }
        List<Result> hitList = new List<Result>();
        foreach (Result result in res)
        {
            foreach (Result hitResult in toCorrect)
            {
                if (hitResult.iEffectId == result.iEffectId)
                {
                    CorrectResult(state, result, hitResult);
                    hitList.Add(result);
                    // Removing from toCorrect inside its own foreach works here only because break
                    // exits that loop at once. Each incoming result can be paired only once.
                    toCorrect.Remove(hitResult);
                    break;
                }
            }
        }
        // Paired local results are removed only after the outer loop, which is still enumerating
        // res.
        foreach (Result result in hitList)
        {
            res.Remove(result);
        }
        if (res.Count > 0)
        {
            foreach (Result result in res)
            {
                RecoverResult(state, result);
            }
        }
        if (toCorrect.Count > 0)
        {
            foreach (Result result in toCorrect)
            {
                DoResult(state, result);
            }
        }
    }

    /// <summary>
    /// Adjusts an already applied result to match the incoming one. If the hit was not mortal and
    /// the computed values round to the same magnitude as the incoming values, nothing changes.
    /// </summary>
    private void CorrectResult(MilitaryState state, Result res, Result toCorrect)
    {
        if (state == null || res == null || toCorrect == null)
        {
            return;
        }
        Effect effect = Control.skillManager.GetEffect(res.iEffectId);
        if (effect == null)
        {
            return;
        }
        // This compares the locally computed value with the incoming applied value. For example,
        // computed 49.6 and incoming 50 both round to 50 and count as equal.
        if (!res.isMortal && IsEqual(res.fFirComputeValue, toCorrect.fFirValue, effect.firProperty))
        {
            if (effect.isHasSecAffect)
            {
                if (IsEqual(res.fSecComputeValue, toCorrect.fSecValue, effect.secProperty))
                {
                    return;
                }
            }
            else
            {
                return;
            }
        }
        switch (effect.type)
        {
            case EEffectType.EHurt:
                {
                    if (!res.isMortal)
                    {
                        // For a non-mortal hit, the local damage is given back and the incoming
                        // value subtracted. For example, local 40 and incoming 55 give a change of
                        // -15.
                        state.ModifyProperty(effect.firProperty, Mathf.Abs(res.fFirValue) - toCorrect.fFirValue, true, 1.1f);
                        if (effect.isHasSecAffect)
                        {
                            state.ModifyProperty(effect.secProperty, Mathf.Abs(res.fSecValue) - toCorrect.fSecValue, true, 1.1f);
                        }
                    }
                    else
                    {
                        // For a mortal hit, the local value is not given back. The full incoming
                        // value is subtracted, and its prompts are shown here with the same
                        // combine rule as DoResult.
                        state.ModifyProperty(effect.firProperty, -toCorrect.fFirValue, true, 1.1f);
                        bool isFirAttDeal = effect.firProperty < EMiliAttr.EAttInter && Mathf.Abs((int)toCorrect.fFirValue) > 0;
                        if (effect.isHasSecAffect)
                        {
                            state.ModifyProperty(effect.secProperty, -toCorrect.fSecValue, true, 1.1f);
                            if ((effect.secProperty) < EMiliAttr.EAttInter && Mathf.Abs((int)toCorrect.fSecValue) > 0)
                            {
                                if (isFirAttDeal && effect.firProperty == effect.secProperty)
                                {
                                    state.AddPromptMsg(new CombatPromptMsg(Mathf.Abs((int)toCorrect.fSecValue + (int)toCorrect.fFirValue), toCorrect.isCrit, CombatPromptMsg.GetColor(false, skillType, state.IsMonster, effect.secProperty)));
                                    break;
                                }
                                else
                                {
                                    state.AddPromptMsg(new CombatPromptMsg(Mathf.Abs((int)toCorrect.fSecValue), toCorrect.isCrit, CombatPromptMsg.GetColor(false, skillType, state.IsMonster, effect.secProperty)));
                                }
                            }
                        }
                        if (isFirAttDeal)
                        {
                            state.AddPromptMsg(new CombatPromptMsg(Mathf.Abs((int)toCorrect.fFirValue), toCorrect.isCrit, CombatPromptMsg.GetColor(false, skillType, state.IsMonster, effect.firProperty)));
                        }
                    }
                }
                break;
            case EEffectType.ECure:
                {
                    // Applies the difference incoming minus local. For example, local 30 and
                    // incoming 35 add 5.
                    state.ModifyProperty(effect.firProperty, toCorrect.fFirValue - res.fFirValue, true, 1.1f);
                    if (effect.isHasSecAffect)
                    {
                        state.ModifyProperty(effect.secProperty, toCorrect.fSecValue - res.fSecValue, true, 1.1f);
                    }
                }
                break;
            case EEffectType.EHurtBuff:
            case EEffectType.ECureBuff:
            case EEffectType.EDeBuff:
            case EEffectType.EGainBuff:
                {
                    // Buffers are corrected through the buffer manager by role and effect id,
                    // using both incoming values.
                    Control.bufferManager.CorrectBuffer(res.lHitRole, res.iEffectId, toCorrect.fFirValue, toCorrect.fSecValue);
                }
                break;
            case EEffectType.EMove:
                {

                }
                break;
            case EEffectType.ESummon:
                {
                }
                break;
        }
    }


    /// <summary>
    /// Returns true when the rounded magnitudes match, and never for the EAttInter property. Signs
    /// are ignored, so -20 and 20 are equal.
    /// </summary>
    private bool IsEqual(float firValue, float secValue, EMiliAttr type)
    {
        if (type != EMiliAttr.EAttInter && (Mathf.Abs(Mathf.Round(firValue)) == Mathf.Abs(Mathf.Round(secValue))))
        {
            return true;
        }
        return false;
    }
}
