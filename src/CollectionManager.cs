/*
 * Tracks the scene's collection points and the collect actions on them. InitSceneCollectionData
 * reads the point list from a server reply into the static sceneCollections array and queues an
 * actor spawn for each enabled point. When a spawned object arrives, AddScriptAndSetData attaches
 * a CollectionState, links it to its point by guid, and records the object in collectionObj.
 * Start, stop and complete each have a request path that sends a message and a reply path that
 * reads the server result and updates the point's CollectionState. The reply paths find points by
 * their xuhao number and then look up scripts and objects by guid. STATE_COLLECTING is the shared
 * flag for whether a collect is in progress.
 */
using System.Collections.Generic;
using System;
using UnityEngine;

public class CollectionManager
{
    private Control control;
    /// <summary>
    /// Null when no points were sent, when loading failed, or after FreeResources.
    /// </summary>
    public static Collection[] sceneCollections;
    public static Collection selectCollecetion;
    /// <summary>
    /// Spawned collection objects keyed by guid; CompleteCollection destroys entries through it.
    /// </summary>
    public static Dictionary<long, GameObject> collectionObj = new Dictionary<long, GameObject>();
    public static bool STATE_COLLECTING = false;

    public CollectionManager()
    {
    }

    public CollectionManager(Control control)
    {
        this.control = control;
    }

    public void InitSceneCollectionData(Message reMsg)
    {
        // A null reply is ignored and leaves the previous data untouched.
        if (reMsg != null)
        {
            string strMsg = null;
            // Cleared before reading, so a failure or an unknown result code leaves the scene with
            // no points.
            sceneCollections = null;
            // Result code: 0 means success and a point list follows, -1 and -2 show an error
            // dialog, and any other code is ignored.
            switch (reMsg.GetShort())
            {
                case 0:
                    {
                        int num = reMsg.GetShort();
                        // With a count of 0 the array stays null; the loop below does not run, and
                        // the spawn pass is skipped.
                        if (num > 0)
                        {
                            sceneCollections = new Collection[num];
                        }
                        for (int i = 0; i < num; i++)
                        {
                            sceneCollections[i] = new Collection();
                            // The fields must be read in exactly this order, because each Get call
                            // advances through the message.
                            sceneCollections[i].id = reMsg.GetInt();
                            sceneCollections[i].xuhao = reMsg.GetInt();
                            sceneCollections[i].guid = reMsg.GetLong();
                            sceneCollections[i].str_name = reMsg.GetString();
                            sceneCollections[i].picture = reMsg.GetString();
                            sceneCollections[i].model = reMsg.GetString();
                            sceneCollections[i].str_des = reMsg.GetString();
                            sceneCollections[i].caiji_time = reMsg.GetFloat();
                            sceneCollections[i].caiji_switch = reMsg.GetByte();
                            sceneCollections[i].pos_x = reMsg.GetFloat();
                            sceneCollections[i].pos_y = reMsg.GetFloat();
                            sceneCollections[i].pos_z = reMsg.GetFloat();
                        }
                        collectionObj.Clear();
                        if (sceneCollections != null)
                        {
                            for (int j = 0; j < sceneCollections.Length; j++)
                            {
                                // Only points whose caiji_switch is 0 are spawned; the others stay
                                // in the array but get no object.
                                if (sceneCollections[j].caiji_switch == 0)
                                {
                                    BornSync bornSync = new BornSync();
                                    // Type 7 marks the spawn as a collection point, and the
                                    // point's guid becomes the actor id that AddScriptAndSetData
                                    // later receives as ss.id.
                                    bornSync.bigType = 7;
                                    bornSync.id = sceneCollections[j].guid;
                                    bornSync.position.x = sceneCollections[j].pos_x;
                                    bornSync.position.y = sceneCollections[j].pos_y;
                                    bornSync.position.z = sceneCollections[j].pos_z;
                                    bornSync.prefabName = sceneCollections[j].model;
                                    bornSync.name = sceneCollections[j].str_name;
                                    Control.actorManager.SetActorBornSyncState(bornSync);
                                }
                            }
                        }
                        break;
                    }
                case -1:
                    strMsg = "初始化场景采集数据失败!";
                    break;

                case -2:
                    strMsg = "服务器出错！";
                    break;
            }
            if (strMsg != null)
            {
                ShowInfoGUI gui = new ShowInfoGUI(false, strMsg, string.Empty, null);
                Control.guiManager.OpenGUI(gui);
                gui = null;
            }
            strMsg = null;
        }
    }

    /// <summary>
    /// Called for each spawned collection object; it needs sceneCollections to be loaded, and both
    /// dictionaries need the guid to be new, because Dictionary.Add throws on a duplicate key.
    /// </summary>
    public void AddScriptAndSetData(GameObject go, BornSync ss)
    {
        go.name = ss.name;
        CollectionState item = go.AddComponent<CollectionState>();
        Control.actorManager.allActorScript.Add(ss.id, item);
        // The loop does not stop at the first hit, so every point with this guid initializes the
        // script.
        for (int i = 0; i < sceneCollections.Length; i++)
        {
            if (sceneCollections[i].guid == ss.id)
            {
                item.InitData(sceneCollections[i]);
            }
        }
        Control.sceneManager.miniMap.AddCollectionState(item);
        collectionObj.Add(ss.id, go);
    }

    public void FreeResources()
    {
        selectCollecetion = null;
        collectionObj.Clear();
        sceneCollections = null;
    }

    public void StartCollection(bool isReq, int iScene, int iCollection, Message reMsg)
    {
        if (isReq)
        {
            // The request carries the scene and the point's xuhao; EnableSendingStatus is given a
            // separate code alongside the send.
            Message message = new Message(0x8b7);
            message.PutInt(iScene);
            message.PutInt(iCollection);
            message.Send();
            MessageHandler.EnableSendingStatus(0x2fc7);
        }
        else if (reMsg != null)
        {
            string strMsg = null;
            // The reply holds a result, an int that is read and skipped, and the xuhao of the
            // target point.
            short result = reMsg.GetShort();
            reMsg.GetInt();
            int iTarget = reMsg.GetInt();
            switch (result)
            {
                case 0:
                    {
                        if (sceneCollections == null)
                        {
                            return;
                        }
                        // The player is set idle before the point's collect animation starts.
                        PlayerManager.playerState.Idle(0f);
                        float geshu = 0f;
                        for (int j = 0; j < sceneCollections.Length; j++)
                        {
                            // Matches by xuhao, then fetches the script by the point's guid; the
                            // dictionary indexer throws if that guid was never registered.
                            if (iTarget == sceneCollections[j].xuhao)
                            {
                                geshu = sceneCollections[j].caiji_time;
                                ((CollectionState) Control.actorManager.allActorScript[sceneCollections[j].guid]).StartCollection(true, geshu);
                                break;
                            }
                        }
                        // Set on success even if no point matched the returned xuhao.
                        STATE_COLLECTING = true;
                        break;
                    }
                case -1:
                    strMsg = "请求采集操作失败！";
                    break;

                case -2:
                    strMsg = "服务器出错！";
                    break;

                case -7:
                    strMsg = "该采集点不存在！";
                    break;
            }
            if (strMsg != null)
            {
                ShowInfoGUI gui = new ShowInfoGUI(false, strMsg, null, null);
                Control.guiManager.OpenGUI(gui);
                gui = null;
            }
        }
    }

    /// <summary>
    /// Stops the currently selected point, if any, in the current scene.
    /// </summary>
    public void StopCollection()
    {
        if (selectCollecetion != null)
        {
            this.StopCollection(true, (int) SceneManager.sceneID, selectCollecetion.xuhao, null);
        }
    }

    public void StopCollection(bool isReq, int iScene, int iTarget, Message reMsg)
    {
        if (isReq)
        {
            Message message = new Message(0x8b8);
            message.PutInt(iScene);
            message.PutInt(iTarget);
            message.Send();
            // On the request path the flag is cleared right away, without waiting for the reply.
            STATE_COLLECTING = false;
        }
        else if (reMsg != null)
        {
            string strMsg = null;
            short result = reMsg.GetShort();
            // Both ints in the reply are skipped, so on the reply path iTarget is the caller's
            // argument, not a value read from the message.
            reMsg.GetInt();
            reMsg.GetInt();
            switch (result)
            {
                case 0:
                    {
                        STATE_COLLECTING = false;
                        NormalPromptMsg newNormalPromptMsg = new NormalPromptMsg("采集中断！", 0f);
                        PlayerManager.playerState.AddPromptMsg(newNormalPromptMsg);
                        break;
                    }
                case -1:
                    {
                        // This failure uses a tips window instead of the info dialog below,
                        // because strMsg stays null for it.
                        TipsInfoGUI igui = new TipsInfoGUI(1, 1, "未能停止采集！", false);
                        Control.guiManager.OpenGUI(igui);
                        break;
                    }
                case -2:
                    strMsg = "服务器出错！";
                    break;
            }
            if (strMsg != null)
            {
                ShowInfoGUI gui = new ShowInfoGUI(false, strMsg, string.Empty, null);
                Control.guiManager.OpenGUI(gui);
                gui = null;
            }
        }
        // This runs on both the request and the reply paths, even on failure, so the point's
        // collect visuals are always reset; it is skipped if sceneCollections is null.
        for (int i = 0; sceneCollections != null && i < sceneCollections.Length; i++)
        {
            if (iTarget == sceneCollections[i].xuhao)
            {
                ((CollectionState) Control.actorManager.allActorScript[sceneCollections[i].guid]).StartCollection(false, 0f);
                break;
            }
        }
    }

    public void CompleteCollection(Message reMsg)
    {
        if (reMsg != null)
        {
            string strMsg = null;
            // Result code, followed by the xuhao of the point that was collected.
            short num = reMsg.GetShort();
            int num2 = reMsg.GetInt();
            switch (num)
            {
                case 0:
                    {
                        // On success, a list of item records follows, each read as id, picture,
                        // count byte and name.
                        int num3 = reMsg.GetShort();
                        Wupin[] wupinArray = null;
                        if (num3 > 0)
                        {
                            wupinArray = new Wupin[num3];
                        }
                        for (int j = 0; j < num3; j++)
                        {
                            wupinArray[j] = new Wupin();
                            wupinArray[j].id = reMsg.GetInt();
                            wupinArray[j].picture = reMsg.GetString();
                            wupinArray[j].shuliang = reMsg.GetByte();
                            wupinArray[j].name = reMsg.GetString();
                        }
                        break;
                    }
                case -1:
                    strMsg = "完成采集处理失败！";
                    break;

                case -2:
                    strMsg = "服务器出错！";
                    break;

                case -3:
                    strMsg = "包裹空间不足，采集失败！";
                    break;
            }
            if (strMsg != null)
            {
                ShowInfoGUI gui = new ShowInfoGUI(false, strMsg, string.Empty, null);
                Control.guiManager.OpenGUI(gui);
                gui = null;
            }
            // Only a successful completion disables the point and destroys its object.
            for (int i = 0; sceneCollections != null && i < sceneCollections.Length; i++)
            {
                if ((num == 0) && (sceneCollections[i] != null) && (num2 == sceneCollections[i].xuhao))
                {
                    IMonoBehaviour behaviour;
                    if (Control.actorManager.allActorScript.TryGetValue(sceneCollections[i].guid, out behaviour))
                    {
                        ((CollectionState) behaviour).isCanBeCollected = false;
                        ((CollectionState) behaviour).SetParticle(false);
                        UnityEngine.Object.Destroy((UnityEngine.Object) collectionObj[sceneCollections[i].guid]);
                    }
                }
            }
            // A second pass calls StartCollection(false) on the same script to end the collect
            // state, after the object is marked for destruction on success.
            for (int i = 0; sceneCollections != null && i < sceneCollections.Length; i++)
            {
                IMonoBehaviour behaviour2;
                if ((sceneCollections[i] != null) && (num2 == sceneCollections[i].xuhao) && Control.actorManager.allActorScript.TryGetValue(sceneCollections[i].guid, out behaviour2))
                {
                    ((CollectionState) behaviour2).StartCollection(false, 0f);
                    break;
                }
            }
            // Every reply clears the flag, whether it succeeded or failed.
            STATE_COLLECTING = false;
        }
    }

    public Control Control
    {
        get
        {
            return this.control;
        }
        set
        {
            this.control = value;
        }
    }
}

/// <summary>
/// One item record read from a completion reply; shuliang holds the single count byte from the
/// message.
/// </summary>
internal class Wupin
{
    public int id;
    public string picture;
    public byte shuliang;
    public string name;
}
