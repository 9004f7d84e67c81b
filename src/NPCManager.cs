/*
 * Holds the client's registry of NPC states keyed by id, together with the NPC being talked to and
 * the one being walked toward. Lookups go through allNS, either by key or by scanning the values
 * for an NPC id and serial number. TrackNPC either asks the server for a scene change while
 * remembering the NPC in submitNPCID, or walks the player to an NPC in the current scene and marks
 * it as targetNPC. Broadcast lines are loaded once from a data file into npcTalks and attached to
 * an NPC when a talk message names it.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class NPCManager
{
    /// <summary>
    /// Keyed by long, while most lookups take an int id that widens implicitly; AddNPC throws on a
    /// duplicate key, as Dictionary.Add does.
    /// </summary>
    public Dictionary<long, NPCState> allNS;
    public NPC currentNPC; //在其中交谈的NPC
    public int submitNPCID = 0; //提交任务的NPCID

    public NPCManager()
    {
        allNS = new Dictionary<long, NPCState>();
        npcTalks = new Dictionary<int, string>();
    }

    /// <summary>
    /// Set by TrackNPC while walking; CheckTargetNPC clears both this field and that NPC's
    /// checkFindroad flag.
    /// </summary>
    public NPC targetNPC = null; //目标触发aEvent的NPC

    public void Clear()
    {
        // Drops both NPC references and every state; submitNPCID and the loaded talk lines are
        // kept.
        targetNPC = null;
        currentNPC = null;
        DelAllNPC();
    }

    //查找相应ID的NPC状态
    public string GetNPCName(int id)
    {
        if (allNS.ContainsKey(id))
        {
            return allNS[id].name;
        }

        return null;
    }

    public NPCState GetNPC(int id)
    {
        if (allNS.ContainsKey(id))
        {
            return allNS[id];
        }

        return null;
    }

    public int GetAthleticsNPCID()
    {
        // Returns the id of the first NPC whose functionUIID starts with 253, or 0 if there is
        // none. With several matches, which one is returned depends on dictionary enumeration
        // order.
        int iNPCID = 0;
        foreach (NPCState nsTmp in allNS.Values)
        {
            if (nsTmp.npc.functionUIID != null && nsTmp.npc.functionUIID[0] == 253)
            {
                iNPCID = (int)nsTmp.npc.id;
                break;
            }
        }

        return iNPCID;
    }

    public NPCState GetNPC(int id, int no)
    {
        // Two passes: collect every state whose NPC id equals id, then return the first of them
        // with serial number no, or null. It scans the values rather than using the key, so it
        // finds entries whatever key they were added under.
        List<NPCState> tempList = new List<NPCState>();
        foreach (NPCState tempnS in allNS.Values)
        {
            if (tempnS != null && tempnS.npc.id == id)
            {
                tempList.Add(tempnS);
            }
        }

        foreach (NPCState item in tempList)
        {
            if (item != null && item.npc.serialNumber == no)
            {
                return item;
            }
        }

        tempList = null;

        return null;
    }

    public int GetCurrentNPCID()
    {
        // -1 stands for no current NPC.
        int id = -1;
        if (currentNPC != null)
        {
            id = (int)currentNPC.id;
        }
        return id;
    }

    public void AddNPC(long id, NPCState state)
    {
        allNS.Add(id, state);
    }

    public void DelNPC(int id)
    {
        if (allNS.ContainsKey(id))
        {
            allNS.Remove(id);
        }
    }

    public void DelAllNPC()
    {
        allNS.Clear();
    }

    //刷新任务状态图标（换线等情况             
    public void UpdateTaskHeadStatus()
    {
        foreach (NPCState ns in allNS.Values)
        {
            if (ns != null && ns.npc != null)
            {
                ns.npc.needCheckHeadStatus = true;
            }
        }
    }

    //设置当前NPC（用于站立和转身变换动作）
    public void SetCurrentNPC(NPC npc)
    {
        currentNPC = npc;
    }

    //寻径去找NPC
    public void TrackNPC(int id)
    {
        // Clears any previous target's checkFindroad flag first, so at most one NPC is marked by
        // this manager at a time.
        CheckTargetNPC();

        // The scene comes from the id itself, not from allNS, so an NPC that isn't loaded can
        // still be tracked across scenes.
        int iSceneId = GetSceneIDFromNPC(id);
        if (SceneManager.serverSceneID != iSceneId)//先要切换场景
        {
            SetSubmitTaskNPC(id);
            Message msgS = new Message((short)2002);
            msgS.PutInt(iSceneId);
            msgS.PutFloat(-1);//指定位置坐标
            msgS.PutFloat(-1);
            msgS.PutFloat(-1); //必须全部同为-1，后台才不检查坐标合法性而采用默认位置
            msgS.Send();
        }
        else//为相应场景，直接寻径
        {
            if (Control.npcManager.allNS.ContainsKey(id))
            {
                NPCState nsTemp = Control.npcManager.allNS[id];
                if (nsTemp != null)
                {
                    // Within 3 units (squared distance 9) the NPC is activated at once. For
                    // example, a distance of 2.5 gives 6.25 and triggers Active, while a distance
                    // of 4 gives 16 and starts pathfinding instead.
                    if ((nsTemp.tf.position - PlayerManager.playerPos.position).sqrMagnitude <= 3 * 3)
                    {
                        nsTemp.npc.Active();
                    }
                    else
                    {
                        targetNPC = nsTemp.npc;
                        nsTemp.npc.checkFindroad = true;
                        PlayerManager.playerState.DoWaypoint(nsTemp.transform.position);
                    }
                }
            }
        }
    }

    #region NPC对话

    //NPC喊话，需要加载相关资源
    Dictionary<int, string> npcTalks;
    /// <summary>
    /// Static, while npcTalks belongs to the instance, so the load runs at most once per process no
    /// matter which instance calls it.
    /// </summary>
    static bool isHadNpcTalks = false;

    public void LoadNPCTalksFromDat()
    {
        if (isHadNpcTalks)
        {
            return;
        }
        // The flag is set before reading, so repeated calls return early. A read exception resets
        // it so a later call tries again, and entries read before the failure stay in the
        // dictionary. A missing file leaves the flag set and the dictionary empty.
        isHadNpcTalks = true;

        FileIO f = new FileIO("d", "ti_npc_xianhua.dat", true);
        if (f.CheckFile())
        {
            try
            {
                int iCount = f.GetShort();
                for (int i = 0; i < iCount; i++)
                {
                    int id = f.GetInt();
                    string text = f.GetString();

                    // For duplicate ids the first text is kept.
                    if (!npcTalks.ContainsKey(id))
                    {
                        npcTalks.Add(id, text);
                    }
                }
            }
            catch (Exception)
            {
                isHadNpcTalks = false;
            }
        }
        f.Close();
    }

    public string GetNPCTalk(int talkId)
    {
        if (npcTalks.ContainsKey(talkId))
        {
            return npcTalks[talkId];
        }

        return null;
    }
    #endregion

    public void AcceptNPCTalk(Message msg)
    {
        int npcId = msg.GetInt();
        int talkId = msg.GetInt();
        // talkText is null if the talk id wasn't loaded, and it is still assigned to the NPC.
        string talkText = GetNPCTalk(talkId);
        if (allNS.ContainsKey(npcId))
        {
            NPCState ns = allNS[npcId];
            if (ns != null)
            {
                NPC npc = ns.npc;
                npc.boardcastTak = talkText;
                // The task flag is hidden while the talk shows, and the start time uses
                // Time.realtimeSinceStartup, so it is independent of Time.timeScale.
                ns.taskFlag.SetActive(false);
                npc.isShowBoardcastTalk = true;
                npc.showStartTime = Time.realtimeSinceStartup;
            }

        }
    }

    //检查寻径的目标NPC的标志
    public void CheckTargetNPC()
    {
        if (targetNPC != null)
        {
            targetNPC.checkFindroad = false;
            targetNPC = null;
        }
    }

    //根据表中npcid来区分场景
    public static int GetSceneIDFromNPC(int npcid)
    {
        // Sums six values from Utils.GetDecimal at positions 3 to 8, weighted by 1, 10, 100, 1000,
        // 10000 and 100000 in that order; TrackNPC compares the result with
        // SceneManager.serverSceneID.
        int iResult = 0;
        int iOne = Utils.GetDecimal(npcid, 3);
        int iTen = Utils.GetDecimal(npcid, 4) * 10;
        int iHun = Utils.GetDecimal(npcid, 5) * 100;
        int iThou = Utils.GetDecimal(npcid, 6) * 1000;
        int iTenThou = Utils.GetDecimal(npcid, 7) * 10000;
        int iHunThou = Utils.GetDecimal(npcid, 8) * 100000;
        iResult += iOne;
        iResult += iTen;
        iResult += iHun;
        iResult += iThou;
        iResult += iTenThou;
        iResult += iHunThou;
        return iResult;
    }

    //传送去的NPC，即下面场景的真正的NPC
    public void SetSubmitTaskNPC(int id)
    {
        submitNPCID = id;
    }
}
