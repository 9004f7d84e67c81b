/*
 * Tracks a per-scene staged challenge: static position data loaded once from a file, plus
 * per-scene stage lists and progress received from the server. Queries such as IsSevenStarUnderway
 * and CheckStartState request the scene data when it is missing and set isNeedToCheckStart. When
 * the HandleInitSevenStar reply arrives, it caches the scene and, if that flag is set, sends the
 * start check. A successful HandleCheckStart reply marks the scene underway, spawns wall and
 * portal events, starts a countdown timer and moves the player to the first stage entry.
 * ModifyCrossingState and ModifySurplusTime then update cached progress, and EndSevenStar closes
 * the scene's portals.
 */
using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine;

public class SevenStarManager : object
{
    /// <summary>
    /// Static, so shared by every instance; filled once by LoadSevenStarPos and read by
    /// IsEnterPosLegal.
    /// </summary>
    private static Dictionary<int, SevenStarPos> allSevenStarPos;
    /// <summary>
    /// Static cache keyed by scene id. It is created by the first successful HandleInitSevenStar
    /// reply and emptied by FreeData, and most queries treat a missing key as a reason to request
    /// data.
    /// </summary>
    private static Dictionary<int, SceneSevenStar> allSevenStar;

    /// <summary>
    /// Set when scene data is requested on the way to a start check. The HandleInitSevenStar reply
    /// then sends the check, and a successful HandleCheckStart clears the flag.
    /// </summary>
    private static bool isNeedToCheckStart = false;
    //是否加载了结界的配置文件
    private static bool hadSevenStarPos = false;
    //进入次数
    private int iSurplusTime = 0;

    public SevenStarManager()
    {
    }

    #region Event
    /// <summary>
    /// Empties the scene cache only. The position table stays loaded, and every scene must be
    /// requested from the server again.
    /// </summary>
    public void FreeData()
    {
        if (allSevenStar != null)
        {
            allSevenStar.Clear();
        }
    }

    /**练级塔
     * 加载开启结界活动的信息
     */
    public void LoadSevenStarPos()
    {
        // The flag is set before reading, so later calls return at once. A read exception resets
        // it so the next call rebuilds the table. If the file check fails, the flag stays set and
        // the table stays empty.
        if (hadSevenStarPos)
        {
            return;
        }
        hadSevenStarPos = true;
        allSevenStarPos = new Dictionary<int, SevenStarPos>();
        FileIO file = new FileIO("d", "ti_guanqia_shilianta.dat", true);
        if (file.CheckFile())
        {
            try
            {
                // Each record is an int scene id, the enter position as three floats, then minX,
                // maxX, minZ and maxZ. On a duplicate scene id the first record is kept.
                int sceneCount = file.GetShort();
                for (int i = 0; i < sceneCount; i++)
                {
                    int iSceneId = file.GetInt();
                    SevenStarPos dSingle = new SevenStarPos();
                    dSingle.enterPos.x = file.GetFloat();
                    dSingle.enterPos.y = file.GetFloat();
                    dSingle.enterPos.z = file.GetFloat();
                    dSingle.fMinX = file.GetFloat();
                    dSingle.fMaxX = file.GetFloat();
                    dSingle.fMinZ = file.GetFloat();
                    dSingle.fMaxZ = file.GetFloat();
                    if (!allSevenStarPos.ContainsKey(iSceneId))
                    {
                        allSevenStarPos.Add(iSceneId, dSingle);
                    }
                }
            }
            catch (Exception)
            {
                hadSevenStarPos = false;
            }
        }
        file.Close();
    }
    /// <summary>
    /// Returns false and rewrites currPos to the scene's enterPos when the position lies inside
    /// that scene's X/Z rectangle while the activity there is not underway; Y is ignored.
    /// LoadSevenStarPos must have run first, since only it creates allSevenStarPos. Passing false
    /// keeps this check from sending a request.
    /// </summary>
    public bool IsEnterPosLegal(ref Vector3 currPos)
    {
        int iCurrScene = SceneManager.serverSceneID;
        if (allSevenStarPos.ContainsKey(iCurrScene) && !IsSevenStarUnderway(iCurrScene, false))
        {
            SevenStarPos dSingle = allSevenStarPos[iCurrScene];
            if (dSingle != null && currPos.x >= dSingle.fMinX && currPos.x <= dSingle.fMaxX && currPos.z >= dSingle.fMinZ && currPos.z <= dSingle.fMaxZ)
            {
                currPos = dSingle.enterPos;
                return false;
            }
        }
        return true;
    }
    /***结界是否已经开启
     */
    public bool IsSevenStarUnderway(int currScene, bool needToGetData = true)
    {
        // A cached scene answers from isUnderway, and a null entry counts as false. An uncached
        // scene returns false and, when needToGetData is true, requests data and arms the later
        // start check.
        if (allSevenStar != null && allSevenStar.ContainsKey(currScene))
        {
            SceneSevenStar dSingle = allSevenStar[currScene];
            if (dSingle != null)
                return dSingle.isUnderway;
        }
        else
        {
            if (needToGetData)
            {
                HandleInitSevenStar(true, null);
                isNeedToCheckStart = true;
            }
        }
        return false;
    }
    /// <summary>
    /// Returns -1 when no data for the scene is cached.
    /// </summary>
    public int GetSurplusTime(int currScene)
    {
        if (allSevenStar != null && allSevenStar.ContainsKey(currScene))
        {
            SceneSevenStar dSingle = allSevenStar[currScene];
            if (dSingle != null)
                return dSingle.iSurTime;
        }
        return -1;
    }
    /// <summary>
    /// hadPos is only ever set to true, on a matching stage, so callers must initialise it to
    /// false. Without a match, the player's current position is returned.
    /// </summary>
    public Vector3 GetEnterPos(int currScene, int crossing, ref bool hadPos)
    {
        if (allSevenStar != null && allSevenStar.ContainsKey(currScene))
        {
            SceneSevenStar dSingle = allSevenStar[currScene];
            if (dSingle != null)
            {
                foreach (SevenStar ss in dSingle.sevenStars)
                {
                    if (ss == null)
                    {
                        continue;
                    }
                    else if (ss.iCrossingId == crossing)
                    {
                        hadPos = true;
                        return ss.enterPos;
                    }
                }
            }
        }
        return PlayerManager.playerPos.position;
    }
    /// <summary>
    /// Decrements once for every cached scene whose list holds the crossing, because the break only
    /// leaves that scene's stage loop. The open panel is refreshed even when nothing changed.
    /// </summary>
    public void ModifySurplusTime(int crossing)
    {
        if (allSevenStar != null && allSevenStar.Count > 0)
        {
            foreach (SceneSevenStar dSingle in allSevenStar.Values)
            {
                for (int i = 0; i < dSingle.sevenStars.Count; i++)
                {
                    if (dSingle.sevenStars[i].iCrossingId == crossing)
                    {
                        dSingle.iSurTime--;
                        iSurplusTime--;
                        break;
                    }
                }
            }
        }
        SevenStarGUI gui = (SevenStarGUI)Control.guiManager.FindGUI(GUIDef.GUI_SEVENSTARGUI);
        if (gui != null)
        {
            gui.ModifyEnterTime();
        }
    }
    /// <summary>
    /// Marks the crossing's stage as state 1. If it is at or beyond the scene's furthest stage, the
    /// furthest marker moves to the following stage with state 0. Example with three stages and
    /// iMaxIndex 0: finishing stage 0 sets iMaxIndex 1 and stage 1's state to 0; finishing stage 0
    /// again finds 1 &gt; 0 and returns.
    /// </summary>
    public void ModifyCrossingState(int crossing)
    {
        if (allSevenStar != null && allSevenStar.Count > 0)
        {
            foreach (SceneSevenStar dSingle in allSevenStar.Values)
            {
                for (int i = 0; i < dSingle.sevenStars.Count; i++)
                {
                    if (dSingle.sevenStars[i].iCrossingId == crossing)
                    {
                        if (dSingle.sevenStars[i].iState != 1)
                        {
                            dSingle.sevenStars[i].iState = 1;
                        }
                        if (dSingle.iMaxIndex > i)
                        {
                            // This return leaves the whole method, so scenes later in the
                            // enumeration are not examined.
                            return;
                        }
                        dSingle.iMaxCrossing = dSingle.sevenStars[i].iCrossingId;
                        dSingle.iMaxIndex = i;
                        dSingle.iMaxState = 1;
                        // On the last stage there is no successor, so the marker stays on it with
                        // iMaxState 1.
                        if (dSingle.sevenStars.Count > i + 1 && dSingle.sevenStars[i + 1] != null)
                        {
                            dSingle.iMaxCrossing = dSingle.sevenStars[i + 1].iCrossingId;
                            dSingle.iMaxIndex = i + 1;
                            dSingle.iMaxState = 0;
                            dSingle.sevenStars[i + 1].iState = 0;
                        }
                    }
                }
            }
        }
    }
    /// <summary>
    /// Returns true only while the scene is underway and the stage's state is 1.
    /// </summary>
    public bool IsSevenStarCompleted(int currScene, int crossing)
    {
        if (allSevenStar != null && allSevenStar.ContainsKey(currScene))
        {
            SceneSevenStar dSingle = allSevenStar[currScene];
            if (dSingle != null && dSingle.isUnderway)
            {
                foreach (SevenStar ss in dSingle.sevenStars)
                {
                    if (ss == null)
                    {
                        continue;
                    }
                    else if (ss.iCrossingId == crossing)
                    {
                        return ss.iState == 1;
                    }
                }
            }
        }
        return false;
    }
    /// <summary>
    /// Acts once per run: isUnderway is cleared, then every non-null stage's portal event is set to
    /// state 0 and an end tip is shown.
    /// </summary>
    public void EndSevenStar(int currScene)
    {
        if (allSevenStar != null && allSevenStar.ContainsKey(currScene))
        {
            SceneSevenStar dSingle = allSevenStar[currScene];
            if (dSingle != null && dSingle.isUnderway)
            {
                dSingle.isUnderway = false;
                foreach (SevenStar ss in dSingle.sevenStars)
                {
                    if (ss == null)
                    {
                        continue;
                    }
                    Control.sceneManager.ChangeSceneEventState(ss.iWarpEvent, 0);
                }
                Control.guiManager.OpenGUI(new TipsInfoGUI(1, 2, "七星台活动结束了!", false));
            }
        }
    }
    /***检测是否应该开启了
     * 0:条件未满足；1:已经开启
     */
    public int CheckStartState(int currScene)
    {
        if (allSevenStar != null && allSevenStar.ContainsKey(currScene))
        {
            SceneSevenStar dSingle = allSevenStar[currScene];
            if (dSingle != null)
            {
                if (dSingle.isUnderway)
                {
                    if (PlayerManager.playerPos != null && dSingle.sevenStars != null && dSingle.sevenStars.Count > 0 && dSingle.sevenStars[0] != null)
                    {
                        PlayerManager.playerPos.position = dSingle.sevenStars[0].enterPos;
                    }
                    return 1;
                }
                else
                {
                    HandleCheckStart(true, null);
                    return 0;
                }
            }
        }
        HandleInitSevenStar(true, null);
        isNeedToCheckStart = true;
        return 0;
    }
    //开启事件：墙和传送门
    public void BornSevenStarEvents(int currScene, int firstWallEvent)
    {
        // When the scene is unknown or not underway, only firstWallEvent is spawned; otherwise the
        // cached progress decides which events appear.
        if (allSevenStar == null || !allSevenStar.ContainsKey(currScene) || allSevenStar[currScene] == null || !allSevenStar[currScene].isUnderway)
        {
            Control.sceneManager.BornSevenStarEvent(firstWallEvent);
            return;
        }
        BornSevenStarEvents(allSevenStar[currScene]);
    }
    /// <summary>
    /// Walks the stages up to iMaxIndex and spawns the portal of each stage whose state is not 2.
    /// It then spawns one wall: the furthest stage's own wall if iMaxState is 2, else the wall of
    /// the stage after it. Example: states [1,0,2] with iMaxIndex 1 and iMaxState 0 spawn portals 0
    /// and 1 and the wall of stage 2. Finally the first stage's wall event is set to state 1.
    /// </summary>
    private void BornSevenStarEvents(SceneSevenStar sceneStar)
    {
        if (sceneStar == null || !sceneStar.isUnderway)
        {
            return;
        }
        if (sceneStar.sevenStars == null || sceneStar.sevenStars.Count < 1)
        {
            return;
        }
        for (int i = 0; i < sceneStar.sevenStars.Count; i++)
        {
            if (sceneStar.sevenStars[i] == null)
            {
                continue;
            }
            if (i > sceneStar.iMaxIndex)
            {
                break;
            }
            if (sceneStar.sevenStars[i].iState != 2)
            {
                Control.sceneManager.BornSevenStarEvent(sceneStar.sevenStars[i].iWarpEvent);
            }
            if (i == sceneStar.iMaxIndex)
            {
                if (sceneStar.iMaxState == 2)
                {
                    Control.sceneManager.BornSevenStarEvent(sceneStar.sevenStars[i].iWallEvent);
                }
                else if ((i + 1 < sceneStar.sevenStars.Count) && sceneStar.sevenStars[i + 1] != null)
                {
                    Control.sceneManager.BornSevenStarEvent(sceneStar.sevenStars[i + 1].iWallEvent);
                }
                break;
            }
        }
        SevenStar ss = sceneStar.sevenStars[0];
        if (ss == null)
        {
            return;
        }
        Control.sceneManager.ChangeSceneEventState(ss.iWallEvent, 1);
    }
    #endregion

    //初始化，获取当前场景的七星台信息
    public void HandleInitSevenStar(bool isReq, Message reMsg = null)
    {
        // The request is skipped when the current server scene is already cached, so each scene is
        // fetched once until FreeData.
        if (isReq)
        {
            if (allSevenStar != null && allSevenStar.ContainsKey(SceneManager.serverSceneID))
            {
                return;
            }
            Message newMsg = new Message(2035);
            newMsg.Send();
            newMsg = null;
        }
        else
        {
            // Only status 0 is handled; other replies are ignored without a tip.
            int short_msg = reMsg.GetShort();
            switch (short_msg)
            {
                case 0:
                    {
                        SceneSevenStar dSingle = new SceneSevenStar();
                        dSingle.iSceneId = reMsg.GetInt();
                        dSingle.iSurTime = reMsg.GetShort();
                        iSurplusTime = dSingle.iSurTime;
                        short stars = reMsg.GetShort();
                        for (int i = 0; i < stars; i++)
                        {
                            SevenStar ss = new SevenStar();
                            ss.strName = reMsg.GetString();
                            ss.iCrossingId = reMsg.GetInt();
                            ss.iLevel = reMsg.GetByte();
                            // Every stage starts at state 2, and the loop below lowers the ones up
                            // to the furthest stage reached.
                            ss.iState = 2;
                            /**通过关卡ID和场景ID在场景事件表和任务或模拟表里找到传送门和墙等级
                             *
                             */
                            Control.sceneManager.LinkWallAndPortal(ref ss);
                            dSingle.sevenStars.Add(ss);
                        }
                        dSingle.iMaxCrossing = reMsg.GetInt();//最高已达到关卡
                        dSingle.iMaxState = reMsg.GetByte();//最高关卡已达到关卡状态：0。没完成，1.完成
                        // Stages before the furthest one are set to 1 and the furthest takes
                        // iMaxState. For example, ids [101,102,103] with iMaxCrossing 102 and
                        // state 0 give states [1,0,2] and iMaxIndex 1. With -1, every stage stays
                        // 2 and iMaxIndex stays 0; an id not in the list sets every stage to 1.
                        if (dSingle.iMaxCrossing != -1 && dSingle.sevenStars.Count > 0)
                        {
                            for (int i = 0; i < dSingle.sevenStars.Count; i++)
                            {
                                if (dSingle.iMaxCrossing == dSingle.sevenStars[i].iCrossingId)
                                {
                                    dSingle.sevenStars[i].iState = dSingle.iMaxState;
                                    dSingle.iMaxIndex = i;
                                    break;
                                }
                                dSingle.sevenStars[i].iState = 1;
                            }
                        }
                        if (allSevenStar == null)
                        {
                            allSevenStar = new Dictionary<int, SceneSevenStar>(3);
                        }
                        // A newer reply replaces the cached scene object, including any underway
                        // state it held.
                        if (allSevenStar.ContainsKey(dSingle.iSceneId))
                        {
                            allSevenStar[dSingle.iSceneId] = dSingle;
                        }
                        else
                        {
                            allSevenStar.Add(dSingle.iSceneId, dSingle); ;
                        }

                        // Chains the start check when this data was requested on its behalf.
                        if (isNeedToCheckStart)
                        {
                            HandleCheckStart(true, null);
                        }

                        SevenStarGUI gui = (SevenStarGUI)Control.guiManager.FindGUI(GUIDef.GUI_SEVENSTARGUI);
                        if (gui != null)
                        {
                            gui.ModifyEnterTime();
                        }
                    }
                    break;
            }
        }
    }

    /***检测当前场景七星台活动是否开始
    * 0.还未开始
    * 1.已经开始
    */
    public void HandleCheckStart(bool isReq, Message reMsg)
    {
        // The request names no scene; the reply is applied to SceneManager.serverSceneID as it
        // stands when the reply arrives.
        if (isReq)
        {
            Message newMsg = new Message(2036);
            newMsg.Send();
            newMsg = null;
        }
        else
        {
            int short_msg = reMsg.GetShort();
            switch (short_msg)
            {
                case 0:
                    int iCurrScene = SceneManager.serverSceneID;
                    // Success only takes effect when the current scene's data is cached, and the
                    // remaining time is read from the message only inside this branch.
                    if (allSevenStar != null && allSevenStar.ContainsKey(iCurrScene))
                    {
                        SceneSevenStar dSingle = allSevenStar[iCurrScene];
                        if (dSingle != null)
                        {
                            if (isNeedToCheckStart)
                            {
                                isNeedToCheckStart = false;
                            }
                            Control.guiManager.CloseGUI(GUIDef.GUI_SEVENSTARGUI);
                            dSingle.fSurTimes = reMsg.GetInt();
                            dSingle.isUnderway = true;
                            // fStartTime uses Time.time, seconds since the game started, and the
                            // countdown timer gets fSurTimes rounded up to whole seconds.
                            dSingle.fStartTime = Time.time;
                            BornSevenStarEvents(dSingle);
                            Control.eventTimerManager.Add(new SevenStarTimeEvent(Mathf.CeilToInt(dSingle.fSurTimes), true, iCurrScene));
                            //传送到7星台
                            if (PlayerManager.playerPos != null && dSingle.sevenStars != null && dSingle.sevenStars.Count > 0 && dSingle.sevenStars[0] != null)
                            {
                                PlayerManager.playerPos.position = dSingle.sevenStars[0].enterPos;
                            }
                        }
                    }
                    break;
                // isNeedToCheckStart stays set here, so the next scene data reply sends the check
                // again.
                case -1://还未开始
                    Control.guiManager.OpenGUI(new TipsInfoGUI(1, 2, "活动还未开始", false));
                    break;
            }
        }
    }
    //剩余进入次数
    public int SurplusEnterTime
    {
        // Returns the count from the latest scene reply minus any ModifySurplusTime decrements.
        get
        {
            return iSurplusTime;
        }
    }
}

//场景七星台信息
public class SceneSevenStar
{
    public int iSceneId;//场景Id
    public int iLevel;//场景等级
    public int iSurTime;//剩余进入次数
    public int iMaxCrossing;//已攻破的最大关卡ID
    public int iMaxState;//已攻破的最大关卡的状态
    /// <summary>
    /// Index in sevenStars of the furthest stage reached; set from iMaxCrossing on load and
    /// advanced by ModifyCrossingState.
    /// </summary>
    public int iMaxIndex;
    public float fSurTimes;//场景七星台结界，剩余时间
    public float fStartTime;//开始时间
    public bool isUnderway;//是否已经开始
    public List<SevenStar> sevenStars;
    public SceneSevenStar()
    {
        sevenStars = new List<SevenStar>();
    }
}

//七星台位置
public class SevenStarPos
{
    /// <summary>
    /// Position that IsEnterPosLegal moves a player to when they stand inside the rectangle below.
    /// </summary>
    public Vector3 enterPos;
    /// <summary>
    /// The four bounds form an inclusive rectangle on the X/Z plane and are read from the file in
    /// this order.
    /// </summary>
    public float fMinX;
    public float fMaxX;
    public float fMinZ;
    public float fMaxZ;
}

//七星台挑战关卡信息
public class SevenStar
{
    public int iCrossingId;//关卡ID
    public string strName;//关卡名称
    public int iLevel;//需要达到的等级
    public int iWallEvent;//墙事件ID
    public int iWarpEvent;//传送门事件ID
    public int iState;//状态：0。未开启，1.已完结，2.正在攻破
    public Vector3 enterPos;//场景传送门位置
}
