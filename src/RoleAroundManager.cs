/*
 * Keeps three cached, distance-sorted lists of actors near the local player: roles and NPCs
 * together, NPCs only, and other players, each rebuilt from actorManager.allActorScript. A list is
 * rebuilt when it is empty, when the player is more than 10 units (squared distance over 100) from
 * where it was last built, or when 8 seconds have passed since then. GetNextTarget also steps
 * through rolesAround with iIndex to cycle through targets, nearest first.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class RoleAroundManager
{
    /// <summary>
    /// Position in rolesAround of the last target returned; reset to 0 whenever that list is
    /// rebuilt.
    /// </summary>
    private int iIndex;
    /// <summary>
    /// Player position and Time.time at each list's last rebuild, compared on every call to decide
    /// whether to refresh.
    /// </summary>
    private Vector3 recordRolesPos;
    private Vector3 recordNpcsPos;
    private Vector3 recordOtherPlayersPos;
    private float fRoleStartTime;
    private float fNpcStartTime;
    private float fOtherPlayerStartTime;
    private List<TargetData> rolesAround;
    private List<TargetData> npcsAround;
    private List<TargetData> otherPlayersAround;

    public TargetData GetNextTarget()
    {
        bool isGetNewList = false;
        if (rolesAround == null || rolesAround.Count <= 0)
        {
            isGetNewList = true;
        }
        // Comparing squared distance with 100 avoids a square root; 100 corresponds to 10 units.
        float dis = (PlayerManager.playerPos.position - recordRolesPos).sqrMagnitude;
        if (dis > 100)
        {
            isGetNewList = true;
        }
        else if (Time.time - fRoleStartTime >= 8)
        {
            isGetNewList = true;
        }
        if (isGetNewList)
        {
            InitRolesAroundData();
        }
        if (rolesAround == null || rolesAround.Count <= 0)
        {
            return null;
        }
        // After a rebuild, the nearest entry at index 0 is returned first; otherwise the index
        // advances and wraps, so with 3 entries it goes 0, 1, 2, 0.
        if (isGetNewList == false)
        {
            iIndex++;
            if (iIndex >= rolesAround.Count)
            {
                iIndex = 0;
            }
        }
        isGetNewList = false;
        // If the chosen entry is the currently touched object and another entry exists, one more
        // step is taken so repeated calls move to a different target; a one-entry list returns its
        // entry anyway.
        if (SceneManager.touchObject != null && SceneManager.touchObject.script != null && SceneManager.touchObject.script.GetData().id == rolesAround[iIndex].lRoleId)
        {
            if (rolesAround.Count > 1)
            {
                iIndex++;
                if (iIndex >= rolesAround.Count)
                {
                    iIndex = 0;
                }
            }
        }
        return rolesAround[iIndex];
    }

    public List<TargetData> GetNpcsAround()
    {

        bool isGetNewList = false;
        if (npcsAround == null || npcsAround.Count <= 0)
        {
            isGetNewList = true;
        }
        // Without a player position no rebuild happens, even for an empty list, so the cached
        // list, possibly null, is returned.
        if(PlayerManager.playerPos == null)
        {
            isGetNewList = false;
        }
        else
        {
            float dis = (PlayerManager.playerPos.position - recordNpcsPos).sqrMagnitude;
            if (dis > 100)
            {
                isGetNewList = true;
            }
            else if (Time.time - fNpcStartTime >= 8)
            {
                isGetNewList = true;
            }
        }
        if (isGetNewList)
        {
            InitNpcsAroundData();
        }
        return npcsAround;
    }

    public List<TargetData> GetOtherPlayersAround(bool isMustUpdate = false)
    {
        bool isGetNewList = false;
        // isMustUpdate forces a rebuild regardless of age, distance or player position.
        if(isMustUpdate)
        {
            isGetNewList = true;
        }
        else
        {
            if (otherPlayersAround == null || otherPlayersAround.Count <= 0)
            {
                isGetNewList = true;
            }
            if (PlayerManager.playerPos == null)
            {
                isGetNewList = false;
            }
            else
            {
                float dis = (PlayerManager.playerPos.position - recordOtherPlayersPos).sqrMagnitude;
                if (dis > 100)
                {
                    isGetNewList = true;
                }
                else if (Time.time - fOtherPlayerStartTime >= 8)
                {
                    isGetNewList = true;
                }
            }
        }
        if (isGetNewList)
        {
            InitOtherPlayersAroundData();
        }
        return otherPlayersAround;
    }

    private void InitRolesAroundData()
    {
        rolesAround = new List<TargetData>();
        foreach (KeyValuePair<long, IMonoBehaviour> actor in Control.actorManager.allActorScript)
        {
            long index = actor.Value.GetData().id;
            // The local player is never listed.
            if (index == PlayerManager.player.id)
            {
                continue;
            }
            if (actor.Value is MilitaryState)
            {
                MilitaryState script = actor.Value as MilitaryState;
                // Military actors use DistWithLocalPlayer and NPCs use the square root of
                // sqr_dist; both are compared with the same radius. Actor scripts of any other
                // type are skipped.
                if (script.DistWithLocalPlayer > Config.ROLE_LIST_RADIUS)
                {
                    continue;
                }
                GameObject role = Control.actorManager.FindActor(index);
                TargetData target = new TargetData(index);
                target.InitData(script.GetData() as Military, role, script);
                rolesAround.Add(target);
            }
            else if (actor.Value is NPCState)
            {
                NPCState script = actor.Value as NPCState;
                if ((float)System.Math.Sqrt(script.npc.sqr_dist) > Config.ROLE_LIST_RADIUS)
                {
                    continue;
                }
                GameObject role = Control.actorManager.FindActor(index);
                TargetData target = new TargetData(index);
                target.InitData(script.GetData() as NPC, role, script);
                rolesAround.Add(target);
            }
        }
        // Sort uses TargetData.CompareTo, so the nearest actor comes first.
        rolesAround.Sort();
        iIndex = 0; // important
        fRoleStartTime = Time.time;
        // Reads PlayerManager.playerPos, so it must be non-null whenever a rebuild runs.
        recordRolesPos = PlayerManager.playerPos.position;
    }

    private void InitNpcsAroundData()
    {
        npcsAround = new List<TargetData>();
        foreach (KeyValuePair<long, IMonoBehaviour> actor in Control.actorManager.allActorScript)
        {
            long index = actor.Value.GetData().id;
            if (index == PlayerManager.player.id)
            {
                continue;
            }
            if (actor.Value is NPCState)
            {
                NPCState script = actor.Value as NPCState;
                if ((float)System.Math.Sqrt(script.npc.sqr_dist) > Config.ROLE_LIST_RADIUS)
                {
                    continue;
                }
                GameObject role = Control.actorManager.FindActor(index);
                TargetData target = new TargetData(index);
                target.InitData(script.GetData() as NPC, role, script);
                npcsAround.Add(target);
            }
        }
        npcsAround.Sort();
        fNpcStartTime = Time.time;
        recordNpcsPos = PlayerManager.playerPos.position;
    }

    private void InitOtherPlayersAroundData()
    {
        otherPlayersAround = new List<TargetData>();
        foreach (KeyValuePair<long, IMonoBehaviour> actor in Control.actorManager.allActorScript)
        {
            long index = actor.Value.GetData().id;
            if (index == PlayerManager.player.id)
            {
                continue;
            }
            if (actor.Value is MilitaryState)
            {
                MilitaryState script = actor.Value as MilitaryState;
                // Only Military actors whose iBigType is 3 count as other players.
                if((script.GetData() as Military).iBigType != 3)
                {
                    continue;
                }
                if (script.DistWithLocalPlayer > Config.ROLE_LIST_RADIUS)
                {
                    continue;
                }
                GameObject role = Control.actorManager.FindActor(index);
                TargetData target = new TargetData(index);
                target.InitData(script.GetData() as Military, role, script);
                otherPlayersAround.Add(target);
            }
        }
        otherPlayersAround.Sort();
        fOtherPlayerStartTime = Time.time;
        recordOtherPlayersPos = PlayerManager.playerPos.position;
    }
}
