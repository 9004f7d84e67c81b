/*
 * Tracks timed buffers per role id and drives their effects each frame through Update: periodic
 * ticks, start, lasting and end visuals, and expiry. AddBuffer is the entry point, checking
 * conflict, replacement and per-category caps against the role's current list before registering.
 * Every removal path (Update, HandleHurt, RecoverBuffer, ClearBuffers and replacement during
 * AddBuffer) releases visuals and icons through RemoveBufferAffect or the same calls made inline.
 * Most of those paths then rebuild the role's mechanic mask with ResetRoleMechanic from whatever
 * gain and debuff buffers remain. Visual and property work goes through the shared
 * Control.skillManager, ResultantManager and Resource.
 */
using UnityEngine;
using System.Collections.Generic;

public class BufferManager
{
    /// <summary>
    /// A role's list is created on its first AddBuffer and the key is dropped only by ClearBuffers
    /// or RemoveAllBuffers, so a role can keep an empty list after its buffers expire.
    /// </summary>
    private Dictionary<long, List<Buffer>> allBuffers;     // <玩家id，玩家得到的buffer

    public BufferManager(Control control)
    {
        // The control argument is not stored; skill and visual calls go through the static
        // Control.skillManager.
        allBuffers = new Dictionary<long, List<Buffer>>();
    }

    public void Update()
    {
        foreach(List<Buffer> buffs in allBuffers.Values)
        {
            // Expired buffers are collected here and removed after the inner loop, since removing
            // from buffs while enumerating it would throw.
            List<Buffer> removeBuffers = new List<Buffer>();
            foreach(Buffer buf in buffs)
            {
                buf.fSurplusTime -= Time.deltaTime;
                if(buf.effectType == EEffectType.EHurtBuff || buf.effectType == EEffectType.ECureBuff)
                {                    
                    // With fInterval 1 and iMaxTime 3, each tick sets fAffectTime to 1 × (3 −
                    // iCurTime): after the first tick it is 2, after the second 1, after the third
                    // 0, and the iMaxTime > iCurTime test stops further ticks.
                    if (buf.iMaxTime > buf.iCurTime && buf.fSurplusTime <= buf.fAffectTime)
                    {
                        if (buf.script != null)
                        {
                            buf.script.DisplayBufEffect(buf, false);
                        }
                        ++buf.iCurTime;
                        buf.fAffectTime = buf.fInterval * (buf.iMaxTime - buf.iCurTime);
                    }
                }
                
                // AddBuffer sets fStartLastingVisual to the moment the start visual ends, so the
                // lasting visual follows on; it is then set to -1 so this branch does not run
                // again before the buffer expires at 0.
                if(buf.fSurplusTime <= buf.fStartLastingVisual)
                {
                    if (buf.script != null)
                    {
                        // The lasting visual is given the remaining time as its duration, so it
                        // ends when the buffer does.
                        buf.strLastingVisual = Control.skillManager.AddVisualEffect(buf.iLastingVisual, buf.script.gameObject, EBlindType.EBlindFollowPos, 0, buf.fSurplusTime, null);
                    }
                    else
                    {
                        // With no script there is no object to show the visual on, so the buffer
                        // is dropped early.
                        removeBuffers.Add(buf);
                    }
                    buf.fStartLastingVisual = -1;
                }

                if(buf.fSurplusTime <= 0)
                {
                    if (buf.script != null)
                    {
                        buf.strEndVisual = Control.skillManager.AddVisualEffect(buf.iEndVisual, buf.script.gameObject, EBlindType.EBlindFollowPos, 0, 0, null);
                    }
                    removeBuffers.Add(buf);
                }
            }
            if(removeBuffers.Count > 0)
            {
                // A list belongs to one role, so the first removed buffer's script is used when
                // rebuilding that role's mechanic mask.
                MilitaryState state = removeBuffers[0].script;
                foreach (Buffer buf in removeBuffers)
                {
                    RemoveBufferAffect(buf);
                    buffs.Remove(buf);
                }

                // 重新设置玩家的机制信息
                ResetRoleMechanic(state, buffs);

                removeBuffers.Clear();
            }
        }
	}

    // 根据玩家id获取buffer列表
    public List<Buffer> GetBuffers(long roleID)
    {
        if (allBuffers.ContainsKey(roleID))
        {
            return allBuffers[roleID];
        }        
        else
        {
            // Returns null rather than an empty list for a role that has never received a buffer,
            // so callers must check.
            return null;
        }
    }

    // 该玩家的buffer被清除
    public void ClearBuffers(long roleId)
    {
        // Visuals and icons are released for each buffer, but ResetRoleMechanic is not called, so
        // the role's mechanic mask is left as it was.
        if (allBuffers.ContainsKey(roleId))
        {
            foreach(Buffer buf in allBuffers[roleId])
            {
                RemoveBufferAffect(buf, false);
            }
            allBuffers[roleId].Clear();
            allBuffers.Remove(roleId);
        }
    }

    public void RemoveAllBuffers()
    {
        // Drops every list without RemoveBufferAffect, so visuals and icons are not released by
        // this call.
        allBuffers.Clear();
    }

    // 角色被攻击，查看是否可以清除角色buffer
    public void HandleHurt(long roleId)
    {
        if (!allBuffers.ContainsKey(roleId))
        {
            return;
        }
        bool bRemoved = false;
        MilitaryState state = null;
        List<Buffer> removeBuffers = new List<Buffer>();
        // Matching buffers are only collected here; removal from the role's list happens after the
        // loop because a list cannot change while it is enumerated.
        foreach (Buffer buf in allBuffers[roleId])
        {
            if (buf.lRoleId == roleId && buf.isRemoveWhenHurt)
            {
                RemoveBufferAffect(buf);
                bRemoved = true;
                // If several buffers match, state ends up as the last one's script; all share the
                // same role.
                state = buf.script;
                removeBuffers.Add(buf);
            }           
        }

        if (removeBuffers.Count > 0)
        {
            foreach (Buffer buf in removeBuffers)
            {
                allBuffers[roleId].Remove(buf);
            }
        }
        removeBuffers.Clear();
        removeBuffers = null;
        
        if(bRemoved)
        {
            
            // Rebuilding the mask from the remaining buffers clears the mechanic bits of the ones
            // removed by the hit.
            ResetRoleMechanic(state, allBuffers[roleId]);
        }
    }
    // 玩家buffer恢复
    public void RecoverBuffer(long roleId, int id)
    {
        if (!allBuffers.ContainsKey(roleId))
        {
            return;
        }
        bool bNeedToResetMechanic = false;
        MilitaryState cacheState = null;

        // Only the first buffer matching id is removed; the break after Remove is required because
        // continuing a foreach over a modified list throws.
        foreach (Buffer buf in allBuffers[roleId])
        {
            if (buf.lRoleId == roleId && buf.iBufId == id)
            {
                //addon show buff icon
                if (buf.script != null)
                {
                    buf.script.DisplayBufEffect(buf, true);
                    if (buf.effectType == EEffectType.EGainBuff || buf.effectType == EEffectType.EDeBuff)
                    {
                        // Only gain and debuff buffers contribute to the mechanic mask, so only
                        // their removal needs it rebuilt.
                        bNeedToResetMechanic = true;
                        cacheState = buf.script;
                    }
                }
                // 去掉buff的视效  
                if (buf.script != null)
                {
                    ResultantManager.RemoveVisual(buf.strStartVisual, buf.script.gameObject);
                    ResultantManager.RemoveVisual(buf.strLastingVisual, buf.script.gameObject);
                    ResultantManager.RemoveVisual(buf.strEndVisual, buf.script.gameObject);
                }
                Resource.FreeIcon(buf.strIcon);
                allBuffers[roleId].Remove(buf);
                break;
            }
        }

        if(bNeedToResetMechanic)
        {
            ResetRoleMechanic(cacheState, allBuffers[roleId]);
        }
    }
    // buffer真实值修正
    public void CorrectBuffer(long roleId, int id, float firValue, float secValue)
    {
        if (!allBuffers.ContainsKey(roleId))
        {
            return;
        }
        foreach (Buffer buf in allBuffers[roleId])
        {
            if (buf.lRoleId == roleId && buf.iBufId == id)
            {
                // Each case applies only the difference between the new value and the stored one
                // and then stores the new value, so repeated corrections do not stack.
                switch (buf.effectType)
                {
                    case EEffectType.ECureBuff:                        
                        // Cure ticks have already been applied iCurTime times, so the per-tick
                        // difference is scaled by that count: fFirProValue 10, firValue 12 and
                        // iCurTime 3 add 6.
                        buf.fFirAffectValue += buf.iCurTime * (firValue - buf.fFirProValue);
                        buf.script.ModifyProperty(buf.firProperty, buf.iCurTime * (firValue - buf.fFirProValue), true, 1.1f);                        
                        buf.fFirProValue = firValue;
                        if (buf.isAffSecPro)
                        {
                            buf.fSecAffectValue += buf.iCurTime * (secValue - buf.fSecProValue);
                            buf.script.ModifyProperty(buf.secProperty, buf.iCurTime * (secValue - buf.fSecProValue), true, 1.1f);                            
                            buf.fSecProValue = secValue;
                        }
                        break;
                    case EEffectType.EHurtBuff:
                        // Hurt values are stored negative while firValue arrives positive: stored
                        // −10, new 12 and iCurTime 3 give 3 × (10 − 12) = −6, then −12 is stored.
                        buf.fFirAffectValue += buf.iCurTime * (Mathf.Abs(buf.fFirProValue) - firValue);
                        buf.script.ModifyProperty(buf.firProperty, buf.iCurTime * (Mathf.Abs(buf.fFirProValue) - firValue), true, 1.1f);                        
                        buf.fFirProValue = -firValue;
                        if (buf.isAffSecPro)
                        {
                            buf.fSecAffectValue += buf.iCurTime * (Mathf.Abs(buf.fSecProValue) - secValue);
                            buf.script.ModifyProperty(buf.secProperty, buf.iCurTime * (Mathf.Abs(buf.fSecProValue) - secValue), true, 1.1f);                            
                            buf.fSecProValue = -secValue;
                        } 
                        break;
                    case EEffectType.EDeBuff:
                        // Debuffs are applied once, so the difference is not multiplied by a tick
                        // count; the sign follows the same rule as hurt, except speed reduction,
                        // which is stored positive.
                        float firDelta = buf.firProperty == EMiliAttr.EVelReduction ? firValue - buf.fFirProValue : Mathf.Abs(buf.fFirProValue) - firValue;
                        buf.fFirAffectValue += firDelta;
                        buf.script.ModifyProperty(buf.firProperty, firDelta, true, 1.1f);                        
                        buf.fFirProValue = buf.firProperty == EMiliAttr.EVelReduction ? firValue : -firValue;
                        if (buf.isAffSecPro)
                        {
                            float secDelta = buf.secProperty == EMiliAttr.EVelReduction ? secValue - buf.fSecProValue : Mathf.Abs(buf.fSecProValue) - secValue;
                            buf.fSecAffectValue += secDelta;
                            buf.script.ModifyProperty(buf.secProperty, secDelta, true, 1.1f);                            
                            buf.fSecProValue = buf.secProperty == EMiliAttr.EVelReduction ? secValue : -secValue;
                        }
                        break;
                    case EEffectType.EGainBuff:
                        // A gain buffer is applied once, so the plain difference is used: stored 5
                        // and new 8 add 3.
                        buf.fFirAffectValue += firValue - buf.fFirProValue;
                        buf.script.ModifyProperty(buf.firProperty, firValue - buf.fFirProValue, true, 1.1f);                        
                        buf.fFirProValue = firValue;
                        if (buf.isAffSecPro)
                        {
                            buf.fSecAffectValue += secValue - buf.fSecProValue;
                            buf.script.ModifyProperty(buf.secProperty, secValue - buf.fSecProValue, true, 1.1f);                            
                            buf.fSecProValue = secValue;
                        }
                        break;
                }
                break;
            }
        }
    }

    /// <summary>
    ///  boolean isMidway: false表示该buffer全程match
    /// </summary>
    public bool AddBuffer(Buffer buffer, bool isMidway = false)
    {
        // A buffer with no script has no target for effects, so it is rejected before anything is
        // changed.
        if (buffer == null || buffer.script == null)
        { 
            return false;
        }

        if(!buffer.script.CanBufferAffect(buffer.iLevel))
        {
            return false;
        }

        bool bAllowed = false;
        if (allBuffers.ContainsKey(buffer.lRoleId))
        {
            List<Buffer> buffers = allBuffers[buffer.lRoleId];
            // A conflict result of 3 with any existing buffer rejects the new one before the
            // replacement check can remove anything.
            if(IsExistConflictBuf(buffer.iBufId, buffers))
            {
                return false;
            }
            // Replacement removes the matching old buffers as a side effect and then admits the
            // new buffer without the per-category cap.
            if(IsExistReplaceBuf(buffer.iBufId, buffers))
            {
                bAllowed = true;
            }
            else
            {
                bAllowed = IsBufCanBeAdd(buffer.effectType, buffers);
            }
        }
        else
        {
            allBuffers.Add(buffer.lRoleId, new List<Buffer>());
            bAllowed = true;
        }

        if(!bAllowed)
        {
            return false;
        }
       
        allBuffers[buffer.lRoleId].Add(buffer);
        
        // 开始视效
        buffer.strStartVisual = Control.skillManager.AddVisualEffect(buffer.iStartVisual, buffer.script.gameObject, EBlindType.EBlindFollowPos, 0, buffer.fStartLastingVisual, null);
        // With fSurplusTime 10 and a start visual lasting 2, the lasting visual begins when 8
        // seconds remain.
        buffer.fStartLastingVisual = buffer.fSurplusTime - Control.skillManager.GetVisualDuration(buffer.iStartVisual);

        // A midway buffer is only registered and shown: the velocity remap, effect display,
        // mechanic bits and hurt-interrupt flag below are skipped for it.
        if (!isMidway)
        {
            if (buffer.effectType == EEffectType.EDeBuff || buffer.effectType == EEffectType.EGainBuff)
            {
                // A velocity effect is remapped to a separate addition or reduction attribute with
                // its magnitude stored positive, which is why CorrectBuffer treats EVelReduction
                // apart from the other debuff attributes.
                if (buffer.firProperty == EMiliAttr.EVelocity)
                {
                    buffer.fFirProValue = Mathf.Abs(buffer.fFirProValue);
                    if (buffer.effectType == EEffectType.EGainBuff)
                    {
                        buffer.firProperty = EMiliAttr.EVelAddition;
                    }
                    else
                    {
                        buffer.firProperty = EMiliAttr.EVelReduction;
                    }
                }
                if (buffer.isAffSecPro && buffer.secProperty == EMiliAttr.EVelocity)
                {
                    buffer.fSecProValue = Mathf.Abs(buffer.fSecProValue);
                    if (buffer.effectType == EEffectType.EGainBuff)
                    {
                        buffer.secProperty = EMiliAttr.EVelAddition;
                    }
                    else
                    {
                        buffer.secProperty = EMiliAttr.EVelReduction;
                    }
                }
                
                buffer.script.DisplayBufEffect(buffer, false);
                // Sets this buffer's bits; ResetRoleMechanic later rebuilds the mask from all
                // remaining buffers when some are removed.
                buffer.script.SetMechanic(true, buffer.iMechanic);
                
                // 攻击被打断状态
                if (buffer.isRemoveWhenHurt)
                {
                    buffer.script.SetHurtHurtInterruptBuffer(true);
                }
            }
        }
        return true;
    }

    public bool IsRoleExistBuffer(long role, int buffer)
    {
        // Unlike the other lookups here, this one compares the id field rather than iBufId.
        if(allBuffers.ContainsKey(role) && allBuffers[role] != null)
        {
            foreach(Buffer buf in allBuffers[role])
            {
                if(buf.id == buffer)
                {
                    return true;
                }
            }
        }
        return false;
    }

    private void RemoveBufferAffect(Buffer buffer, bool recoverData = true)
    {
        if(buffer == null)
        {
            return;
        }

        if (buffer.script != null)
        {
            // Only gain and debuff buffers have their effect display updated on removal.
            if (buffer.effectType == EEffectType.EDeBuff || buffer.effectType == EEffectType.EGainBuff)
            {
                buffer.script.DisplayBufEffect(buffer, true);
            }

            // The hurt-interrupt flag is cleared for every removed buffer, whichever buffer set
            // it.
            buffer.script.SetHurtHurtInterruptBuffer(false);

            ResultantManager.RemoveVisual(buffer.strStartVisual, buffer.script.gameObject);
            ResultantManager.RemoveVisual(buffer.strLastingVisual, buffer.script.gameObject);
            ResultantManager.RemoveVisual(buffer.strEndVisual, buffer.script.gameObject);
        }
        // The icon is freed even when the script is gone, since it does not depend on the game
        // object.
        Resource.FreeIcon(buffer.strIcon);
    }

    private bool IsBufExist(long role, int bufId)
    {
        if(allBuffers.ContainsKey(role))
        {
            foreach(Buffer buf in allBuffers[role])
            {
                if(buf.lRoleId == role && buf.iBufId == bufId)
                {
                    return true;
                }
            }
        }

        return false;
    }

    private bool IsExistConflictBuf(int buf, List<Buffer> buffers)
    {
        if(buffers == null)
        {
            return false;
        }

        foreach(Buffer buff in buffers)
        {
            // GetBufConflict is called with the existing buffer's id first and the new id second;
            // one result of 3 is enough to block.
            if(Control.skillManager.GetBufConflict(buff.iBufId, buf) == 3)
            {
                return true;
            }
        }

        return false;
    }

    // 是否存在可替换buff
    private bool IsExistReplaceBuf(int buf, List<Buffer> buffers)
    {
        if(buffers == null)
        {
            return false;
        }
        bool ret = false;
        List<Buffer> removeBuffers = new List<Buffer>();
        foreach(Buffer buff in buffers)
        {
            // Every buffer returning 2 is removed, so one new buffer may replace several old ones.
            if(Control.skillManager.GetBufConflict(buff.iBufId, buf) == 2)
            {
                RemoveBufferAffect(buff);
                removeBuffers.Add(buff);
                ret = true;
            }
        }

        if(removeBuffers.Count > 0)
        {
            MilitaryState state = removeBuffers[0].script;
            foreach(Buffer buff in removeBuffers)
            {
                buffers.Remove(buff);
            }
            // 重新设置玩家的机制信息
            ResetRoleMechanic(state, buffers);
            removeBuffers.Clear(); 
        }       
        return ret;
    }

    private bool IsBufCanBeAdd(EEffectType bufType, List<Buffer> buffers)
    {
        if(buffers == null)
        {
            return true;
        }
        int num = 0;
        // Cure and gain buffers share one cap, and debuff and hurt buffers share the other; each
        // allows at most 6 per role, so a seventh of the same kind is refused.
        if(bufType == EEffectType.ECureBuff || bufType == EEffectType.EGainBuff)
        {
            foreach(Buffer buf in buffers)
            {
                if(buf.effectType == EEffectType.ECureBuff || buf.effectType == EEffectType.EGainBuff)
                {
                    ++num;
                }
            }
        }
        else
        {
            foreach(Buffer buf in buffers)
            {
                if(buf.effectType == EEffectType.EDeBuff || buf.effectType == EEffectType.EHurtBuff)
                {
                    ++num;
                }
            }
        }
        if(num >= 6)
        {
            return false;
        }
        return true;
    }

    // 重置角色的机制属性
    private void ResetRoleMechanic(MilitaryState state, List<Buffer> buffers)
    {
        // A dead or missing role keeps its mask as it is.
        if(state == null || state.IsDead)
        {
            return ;
        }
        if(buffers == null || buffers.Count <= 0)
        {
            state.SetMechanic(false, 0);
        }
        else
        {
            int mechanics = 0;
            foreach(Buffer buf in buffers)
            {
                if(buf.effectType == EEffectType.EGainBuff || buf.effectType == EEffectType.EDeBuff)
                {
                    // Masks are combined with OR: buffers with iMechanic 1 and 4 give 5.
                    mechanics |= buf.iMechanic;
                }
            }            
            // The first buffer's script receives the rebuilt mask, which assumes every buffer in
            // the list shares one role.
            buffers[0].script.SetMechanic(false, mechanics);
        }
    }
}
