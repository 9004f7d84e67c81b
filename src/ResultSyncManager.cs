/*
 * Reconciles hit results predicted on the client with the results the server sends. Put records a
 * hit already applied on the client. ProcessSync matches a server result against those records and
 * corrects the data. When nothing matches, it either holds the result until the local hit appears
 * or applies it at once and keeps it, and DoResult lets a later local hit consume either kind.
 * Process, called repeatedly, rolls back client results the server has not confirmed within 3
 * seconds.
 */
using System.Collections.Generic;
using UnityEngine;

public class ResultSyncManager
{
    /// <summary>
    /// Client-applied results waiting for server confirmation, each stamped with Time.time when it
    /// was put.
    /// </summary>
    private List<FlutterResultSync> hitResultInClient;
    /// <summary>
    /// Scratch list, so Process can remove expired entries after its loop rather than during it.
    /// </summary>
    private List<FlutterResultSync> hitResultToRemove;

    /// <summary>
    /// Server results that arrived while the skill manager still had a matching hit pending; they
    /// are applied when DoResult sees that hit.
    /// </summary>
    private List<FlutterResultSync> hitResultBeforeClient;
    /// <summary>
    /// Server results already applied with no client record; DoResult consumes them so the local
    /// hit is not applied twice.
    /// </summary>
    private List<FlutterResultSync> hitResultServer;

    public ResultSyncManager()
    {
        hitResultInClient = new List<FlutterResultSync>();
        hitResultToRemove = new List<FlutterResultSync>();

        hitResultBeforeClient = new List<FlutterResultSync>();
        hitResultServer = new List<FlutterResultSync>();
    }
	
    public void Put(FlutterResultSync rs)
    {
        // The pending hit is removed from the skill manager, and the player manager handles hits
        // cast by the local player at once.
        Control.skillManager.RemoveHit(rs.lCastRole, rs.iAttackNumber, rs.iHitCount);
        if (rs.lCastRole == PlayerManager.player.id)
        {
            Control.playerManager.HandleHit(true, rs, null);
        }
        rs.time = Time.time;
        hitResultInClient.Add(rs);
    }
    public void Process()
    {
        float time = Time.time;
        foreach (FlutterResultSync hit in hitResultInClient)
        {
            // A result put at time 10.0 is rolled back on the first Process call at or after 13.0.
            if (time - hit.time >= 3f)
            {
                hit.RecoverData();
                hitResultToRemove.Add(hit);
            }
        }
        Del();
    }
    private void Del()
    {
        foreach (FlutterResultSync rs in hitResultToRemove)
        {
            hitResultInClient.Remove(rs);
        }
        hitResultToRemove.Clear();
    }
    /// <summary>
    /// Only the first match is rolled back, and returning right after Remove stops the foreach from
    /// continuing over the changed list.
    /// </summary>
    public void ProcessDisableAttack(long role, int skillId, int attack)
    {
        foreach (FlutterResultSync rs in hitResultInClient)
        {
            if (rs.lCastRole == role && rs.iAttackNumber == attack && rs.iSkillId == skillId)
            {
                rs.RecoverData();
                hitResultInClient.Remove(rs);
                return;
            }
        }
    }
    
    public void ProcessSync(FlutterResultSync flutter)
    {
        foreach (FlutterResultSync rs in hitResultInClient)
        {
            if (rs.lCastRole == flutter.lCastRole && rs.iAttackNumber == flutter.iAttackNumber)
            {
                // A record that needs a count check and has a different iHitCount is skipped, so a
                // later record for the same attack can match.
                if (rs.isNeedCheckCount && rs.iHitCount != flutter.iHitCount)
                {
                    continue;
                }
                rs.CorrectData(flutter);
                hitResultInClient.Remove(rs);
                return;
            }
        }
        // No client record matched, so the result is either held for the pending hit or applied
        // now and remembered.
        if (Control.skillManager.IsExistHit(flutter))
        {
            hitResultBeforeClient.Add(flutter);
        }
        else
        {
            flutter.DoData();
            hitResultServer.Add(flutter);
        }
    }
    /// <summary>
    /// Returns true when a server result already covers this hit. A held result is applied here,
    /// once, if it has not already been applied. A held result with another hit count is skipped
    /// without consuming it.
    /// </summary>
    public bool DoResult(Hit hit, ref List<long> roleList)
    {
        foreach (FlutterResultSync rs in hitResultServer)
        {
            if (rs.lCastRole == hit.lCastRole && rs.iAttackNumber == hit.iAttackNumber)
            {
                if (!hit.isNeedCheckCount || rs.iHitCount == hit.iCount)
                {
                    hitResultServer.Remove(rs);
                    return true;
                }
            }
        }
        foreach (FlutterResultSync rs in hitResultBeforeClient)
        {
            if (rs.lCastRole == hit.lCastRole && rs.iAttackNumber == hit.iAttackNumber)
            {
                if (hit.isNeedCheckCount && rs.iHitCount != hit.iCount)
                {
                    continue;
                }
                // The local hit's goal is copied onto the held result before it is applied.
                rs.goal = hit.goal;
                if (!rs.isHadDoData)
                {
                    if (roleList == null)
                    {
                        rs.DoData();
                    }
                    else
                    {
                        rs.DoData(ref roleList);
                    }
                    
                }
                hitResultBeforeClient.Remove(rs);
                return true;
            }
        }
        return false;
    }
    public void Clear()
    {
        hitResultInClient.Clear();
        hitResultToRemove.Clear();

        hitResultBeforeClient.Clear();
        hitResultServer.Clear();
    }
}
