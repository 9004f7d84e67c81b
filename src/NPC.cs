/*
 * Holds one non-player character's data and decides what happens when the player gets close.
 * Refresh compares the stored sqr_dist with two limits: within the larger it recalculates the head
 * marker once per request, and within the smaller it stops the player's waypoint walk and
 * activates the NPC. CheckHeadStatus classifies the NPC's tasks against the task manager to pick
 * the marker and order taskInfos. SetFunction turns a '|'-separated index list into parallel name
 * and GUI id arrays. Active uses those arrays to open either a single GUI directly or the task
 * dialog.
 */
using System.Collections.Generic;
using UnityEngine;
public class NPC : BaseObject
{
    #region 常量定义
    /// <summary>
    /// Both limits are compared with sqr_dist in Refresh: the larger one gates the head-status
    /// check, the smaller one gates activation.
    /// </summary>
    public const float    SQR_TOUCH_DIST = 9.0f;
    public const float    SQR_CHECK_DIST = 900.0f;
    #endregion
    #region 字段定义
    public string name;
    public string strPhoto;
    public Texture2D texPhoto;
    public int headTaskStatus;
    private NPCState npcState;
    public NPCTaskStatus[] npcTaskStatus;
    public string eventName;
    public int serialNumber;
    public float sqr_dist;
    public List<int> taskInfos = new List<int>();
    public bool needCheckHeadStatus;
    public bool checkFindroad;

    public string talk;
    public string[] functionName;
    public int[] functionUIID;
    public int[] functionIndexs;
    public int functionNumber;
    public int indecator;

    public string boardcastTak;
    public bool isShowBoardcastTalk;
    public float showStartTime;

    public int iLevel = 60;
    public List<int> chuansong = new List<int>();

    public bool isSignIn;
    public bool isEnableSignIn = true;

    /// <summary>
    /// Head marker codes passed to SetHeadStatus; NONE is left at its default of 0.
    /// </summary>
    private int NONE;
    private int JINGSE_WENHAO = 1;
    private int JINGSE_TANHAO = 2;
    private int HUISE_WENHAO = 3;
    #endregion

    #region 静态字段

    /// <summary>
    /// Indexed together with UIID by SetFunction, which relies on both arrays having the same
    /// length, 18.
    /// </summary>
    public static string[] NAME = new string[]
    {
        string.Empty,
        "闲话",
        "传送",
        "商店",
        "试炼场",
        "1V1竞技",
        "绑定邮箱",
        "宝石合成",
        "宝石拆卸",
        "武将卡合成",
        "镶嵌",
        "3V3竞技",
        "仓库",
        "宠物副本",
        "改名公告板",
        "领取圣香",
        "进入圣坛",     
        "师徒"
    };

    public static int[] UIID = new int[]
    {
        0,//无
        0,//聊天对话
        302,//传送
        201,//商店
        124,//试炼场
        253,//1V1竞技
        59,//绑定邮箱
        0,//宝石合成
        0,//宝石拆卸
        0,//武将卡合成
        0,//镶嵌
        253,//3V3竞技
	    152,//仓库
        903,//宠物副本
        62,//改名公告板
        1701,//领取圣香
        1702,//进入圣坛
        1751
    };
    #endregion
    #region 函数
    public NPC(NPCState npcState)
	{
		this.npcState = npcState;
    }

	public void Refresh()
	{
        if (SceneManager.isReady)
		{
            // The flag is cleared before the check, so each request set through
            // needCheckHeadStatus is handled once.
            if (needCheckHeadStatus && sqr_dist <= SQR_CHECK_DIST)
            {
                needCheckHeadStatus = false;
                CheckHeadStatus();
            }

			// Activation also fires once per request: the selection and checkFindroad are cleared
			// before the player is stopped and synced.
			if (checkFindroad && sqr_dist <= SQR_TOUCH_DIST)
			{
				npcState.SetSelected(false);
				checkFindroad = false;
                PlayerManager.playerState.StopDoWaypoint();
                PlayerManager.playerState.SyncCurrPos();
                Active();
			}
		}
	}
    public void SetEvent(int[] id)
    {
        // Only the first id is kept, as its decimal text; an empty or null array throws.
        eventName = id[0].ToString();
    }

    public void SetNpcTaskStatus(NPCTaskStatus[] status)
    {
        npcTaskStatus = status;
    }

    /// <summary>
    /// 检查任务状态
    /// </summary>
    public void CheckHeadStatus()
    {
        // taskInfos ends up ordered as acceptable tasks, then the completed submittable task, then
        // accepted tasks in progress.
        taskInfos.Clear();
        int input_num = 0;//未完成的
        int output_num = 0;//可接取的
		if(npcTaskStatus == null)
		{
			return;
		}
        headTaskStatus = NONE;
        List<int> temp_outputs = new List<int>();
        List<int> temp_inputs = new List<int>();
        for (int i = 0; i < npcTaskStatus.Length; i++)
        {
			if(npcTaskStatus[i] == null)
			{
				continue;
			}
            // taskSubmiter 3 skips the entry, 1 keeps it out of the acceptable list, and 0 keeps
            // it out of both submit lists; other values such as 2 allow both.
            if (npcTaskStatus[i].taskSubmiter == 3) //完成后不可提交
            {
                continue;
            }
            Task task;
            if (Control.taskManager.tasks.TryGetValue(npcTaskStatus[i].taskID, out task))
            {
                if (task.state == Task.STATE_NONE || task.state == Task.STATE_CANT_ACCEPTE)  //未获得或不可接取
                {
                    if (npcTaskStatus[i].taskSubmiter != 1)  //不是可提交任务给他(并且可接收任务)
                    {
                        taskInfos.Add(npcTaskStatus[i].taskID);
                        output_num++;
                    }
                }
                else if (task.state == Task.STATE_COMPLETED)//已完成
                {
                    if (npcTaskStatus[i].taskSubmiter != 0)//可提交任务给他
                    {
                        temp_outputs.Add(npcTaskStatus[i].taskID);
                        headTaskStatus = JINGSE_WENHAO;
                        // The first completed, submittable task decides the marker and stops the
                        // scan, so later entries are not classified.
                        break;
                    }
                }
                else if (task.state == Task.STATE_ACCEPTED)//已接受
                {
                    if (npcTaskStatus[i].taskSubmiter != 0)//可提交任务给他
                    {
                        temp_inputs.Add(npcTaskStatus[i].taskID);
                        input_num++;
                    }
                }
            }
        }

        foreach (int task_kid in temp_outputs)
        {
            taskInfos.Add(task_kid);
        }
        foreach (int task_kid in temp_inputs)
        {
            taskInfos.Add(task_kid);
        }
        temp_outputs.Clear();
        temp_outputs = null;
        temp_inputs.Clear();
        temp_inputs = null;

        // With no completed task, acceptable tasks outrank accepted ones because their check runs
        // last; e.g. one accepted and two acceptable give JINGSE_TANHAO, only accepted gives
        // HUISE_WENHAO.
        if (headTaskStatus != JINGSE_WENHAO)
        {
            headTaskStatus = NONE;
            if (input_num > 0)
            {
                headTaskStatus = HUISE_WENHAO;
            }
            if (output_num > 0)
            {
                headTaskStatus = JINGSE_TANHAO;
            }
        }
        npcState.SetHeadStatus(headTaskStatus);
    }

    /// <summary>
    /// 设置功能
    /// </summary>
    /// <param name="list"></param>
    public void SetFunction(string list)
    {
        // Null or "1" means no functions; the arrays keep any earlier contents.
        if (list == null || list.Equals("1"))
        {
            functionNumber = 0;
            return;
        }

        string[] func = list.Split('|');
        if (func != null && func.Length > 0)
        {
            functionName = new string[func.Length];
            functionUIID = new int[func.Length];
            functionIndexs = new int[func.Length];
            functionNumber = func.Length;
            for (int index = 0; index < func.Length; index++)
            {
                // int.Parse throws on non-numeric entries. The absolute value, capped at the last
                // index, selects NAME and UIID, and a negative entry negates the GUI id; e.g.
                // "3|-2|40" gives ids 201, -302 and 1751.
                int temp = int.Parse(func[index]);
                int temp_value = temp;
                if (temp < 0)
                {
                    temp = -temp;
                }
                if (temp >= UIID.Length)
                {
                    temp = UIID.Length - 1;
                }
                functionName[index] = NPC.NAME[temp];
                functionUIID[index] = NPC.UIID[temp];
                functionIndexs[index] = temp;
                if (temp_value < 0)
                {
                    functionUIID[index] = -functionUIID[index];
                }
            }
        }

        // A single negative function turns sign-in off, and Active then opens that GUI directly.
        if (functionNumber == 1 && functionUIID[0] < 0)
        {
            isEnableSignIn = false;
        }
    }

    /// <summary>
    /// 激活NPC
    /// </summary>
    public void Active()
    {
        // Close all GUI
        Control.guiManager.CloseAllGUI();
        PlayerManager.playerState.Idle(0f);
        npcState.FaceToPlayer();

        Control.guideManager.ProcessGuide();

        // The target uses the player's own height, so LookAt turns the player only around the
        // vertical axis.
        Vector3 target = new Vector3(npcState.transform.position.x, PlayerManager.playerPos.position.y, npcState.transform.position.z);
		PlayerManager.playerPos.LookAt(target);

        // The NPC is registered as current before any GUI opens.
        Control.npcManager.SetCurrentNPC(this);

        // A lone negative GUI id opens the GUI with the positive id instead of the task dialog.
        if (functionUIID != null && functionUIID.Length <2 && functionUIID[0] < 0)
        {
            Control.guiManager.OpenGUI(-functionUIID[0]);
            return;
        }
        // Open new GUI
        Control.guiManager.OpenGUI(new NPCTaskGUI(this));
    }
	#endregion
}

/// <summary>
/// One task entry in an NPC's list; CheckHeadStatus interprets taskSubmiter.
/// </summary>
public class NPCTaskStatus
{
    public int taskSubmiter;
    public int taskID;
}
