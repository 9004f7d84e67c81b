/*
 * Keeps the client's task list, keyed by task id, in step with the server. Each network method
 * either sends a request (isReq true) or parses the matching reply, then updates the dictionary,
 * NPC head markers, the task list window and the main-screen task twinkle. UpdateTaskState
 * recomputes a task's state from sub-task progress and bag contents, and it may remove a task or
 * call TaskAutoSelect. TaskAutoSelect writes one task id into autoSelectedIndicator and starts the
 * new-player guide when that pick changes. Using an item at a fixed spot takes three calls sharing
 * tempTask and tempOrder: TrackExploreOrFixedPropTask, then StartFixedProp, then
 * CompleteFixedProp.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Text;

public class TaskManager
{
	/// <summary>
	/// Means no task is selected. TaskAutoSelect returns it when no main or branch task qualifies,
	/// and a TryGetValue with it finds nothing unless some task has id -1.
	/// </summary>
	public const int DEFAULT_SELECTED_FLAG = -1;
	/// <summary>
	/// Stays true until the first successful InitTask reply has been fully processed. While it is
	/// true, UpdateTaskState shows no floating progress or completion text. Clear sets it back to
	/// true.
	/// </summary>
	private bool isFirstInit = true;					//是否是第一次初始化
    /// <summary>
    /// Holds a task id, not a list position. It is written only through TaskAutoSelect and
    /// AutoSelectMainTask, and read by IsBtnEnableClick and CheckGuideTask2.
    /// </summary>
    public int autoSelectedIndicator = DEFAULT_SELECTED_FLAG;   //标识当前可自动选择的任务,默认为-1
    /// <summary>
    /// Read only by IsBtnEnableClick and reset to true by Clear. This class never sets it to false.
    /// </summary>
    public bool tempFlag = true;
	/// <summary>
	/// The reply handlers index this directly with tasks[taskId], so the server must name a task
	/// that is present here.
	/// </summary>
	public Dictionary<int, Task> tasks;					//数据结构用于存储任务
	/// <summary>
	/// Counts tasks in STATE_COMPLETED per category: 0 is main and every other type, 1 daily, 2
	/// action, 3 achievement. UpdateTwinklerState zeroes and rebuilds these counts from the
	/// dictionary.
	/// </summary>
	public int[] finishTaskCount = new int[]{0, 0, 0, 0};	//已完成主线，每日，活动，成就任务
    /// <summary>
    /// Read from the InitTask reply. When a SubmitTask reply has commitWay 1, this amount is
    /// deducted locally.
    /// </summary>
    public short task_xuqiuyuanbao;						//任务提交需要的元宝

	/// <summary>
	/// tempTask and tempOrder (a zero-based sub-task index) are set by TrackExploreOrFixedPropTask
	/// and read by StartFixedProp and CompleteFixedProp, so they must be filled before those two
	/// are called.
	/// </summary>
	private Task tempTask;
	private int	tempOrder;

    /// <summary>
    /// Ids of main or branch tasks that have at least one sub-task in a given scene; rebuilt by
    /// UpdateFubenTaskTrackList.
    /// </summary>
    public List<int> fuBenTaskTrackList;				//副本追踪的任务

    /// <summary>
    /// Static, so it is shared by every instance. It is true while the timed item-use bar runs.
    /// StartFixedProp sets it; CompleteFixedProp, StopFixedProp, leaving the radius and Clear reset
    /// it.
    /// </summary>
    public static bool STATE_FIXED_PROP = false;
	
	
	public TaskManager()
	{
		tasks = new Dictionary<int, Task>();
		
		fuBenTaskTrackList = new List<int>();
	}
	
	/// <summary>
	/// 刷新追踪任务列表
	/// </summary>
    public void UpdateFubenTaskTrackList(int sceneId)
    {
		// Clearing first means the list holds only tasks for the scene passed in.
		fuBenTaskTrackList.Clear();
		foreach (Task task in tasks.Values)
		{
			if (task.type == Task.TYPE_MAIN || task.type == Task.TYPE_BRANCH)
			{			
				// The break after the first matching sub-task adds each task id at most once, even
				// when several of its sub-tasks share the scene.
				for (int i = task.subTasks.Length - 1; i >= 0; i--)
				{
					if (task.subTasks[i].scene_id == sceneId)
					{
						fuBenTaskTrackList.Add(task.id);
						break;
					}
				}
			}
		}
	}
    /// <summary>
    /// With isReq true this sends message 1400 with an empty body. Otherwise msg is the reply,
    /// which is read as a sequential stream, so the fields below must be read in exactly this
    /// order.
    /// </summary>
    public void InitTask(bool isReq, Message msg)
    {
		if (isReq)
		{
			Message send_msg = new Message(1400);
			
			send_msg.Send();			
			send_msg = null;
		}
		else
		{
			// 0 is success; -1 and -2 show red tips; any other result is ignored.
			short result = msg.GetShort();
			if (result == 0)
			{
				task_xuqiuyuanbao = msg.GetShort();
				// Number of task records. Each record holds fixed fields, then four short-prefixed
				// lists (accept items, obtained items, reward items, numeric prizes), then a
				// short-prefixed sub-task list.
				short length = msg.GetShort();
				for (int i = 0; i < length; i++)
				{
					Task task = new Task();
					task.id = msg.GetInt();
					task.name = msg.GetString();
					task.des = msg.GetString();
					task.middle_talk = msg.GetString();
					task.jiao_talk = msg.GetString();
					task.jie_duibai = msg.GetString();
					task.weiwancheng_duibai = msg.GetString();
					task.jiao_duibai = msg.GetString();
					task.jie_npc = msg.GetInt();
					task.jie_dongzuo = msg.GetString();
					task.jiao_npc = msg.GetInt();
					task.jiao_dongzuo = msg.GetString();
					task.type = msg.GetByte();
					task.xinshou_yindao = msg.GetInt();
					task.juese_dengji = msg.GetShort();
					task.juese_zuigao_dengji = msg.GetShort();
					task.state = msg.GetByte();
					short propsNum = msg.GetShort();
					// Items needed to accept. For a task in STATE_NONE, UpdateTaskState removes it
					// when the bag holds fewer of any one of these items.
					task.jie_xuqiu_wupin = new TaskProps[propsNum];
					for (int j = 0; j < propsNum; j++)
					{
						TaskProps props = new TaskProps();
						props.id = msg.GetInt();
						props.count = msg.GetByte();
						props.icon = msg.GetString();
						task.jie_xuqiu_wupin[j] = props;
					}
					short propsNum2 = msg.GetShort();
					task.huode_wupin = new TaskProps[propsNum2];
					for (int j = 0; j < propsNum2; j++)
					{
						TaskProps props = new TaskProps();
						props.id = msg.GetInt();
						props.count = msg.GetByte();
						props.icon = msg.GetString();
						task.huode_wupin[j] = props;
					}
					short propsNum3 = msg.GetShort();
					// Unlike the other item lists, each reward entry carries an extra quality
					// byte. Its icon is loaded at 60x60, and its name comes from the package
					// manager, falling back to "??" when the prop id is unknown.
					task.jiangli_wupin = new TaskProps[propsNum3];
					for (int j = 0; j < propsNum3; j++)
					{
						TaskProps props = new TaskProps();
						props.id = msg.GetInt();
						props.count = msg.GetByte();
						props.icon = msg.GetString();
						props.pinzhi = msg.GetByte();
						props.propsTexture = Resource.GetIcon(props.icon, 60, 60, false, false);
						Props propFromManager = Control.packageManager.FoundPropsByPropsID(props.id, true);
						if (propFromManager != null)
						{
							props.name = propFromManager.strName;
						}
						else
						{
							props.name = "??";
						}
						task.jiangli_wupin[j] = props;
					}
					short propsNum4 = msg.GetShort();
					// Each prize type byte is cast to PlayerManager.EnumPlayerValue and used as an
					// index into PackageManager.strEnumReward, in SubmitTask and GetRewardStr.
					task.jiangli_shuzhi = new TaskPrize[propsNum4];
					for (int j = 0; j < propsNum4; j++)
					{
						TaskPrize prize = new TaskPrize();
						prize.type = msg.GetByte();
						prize.count = msg.GetInt();
						task.jiangli_shuzhi[j] = prize;
					}
					short moreTasksNum = msg.GetShort();
					// scene_id feeds the scene tracking list. point_radius is the "x|z|radius"
					// string parsed by TrackExploreOrFixedPropTask, and shijian becomes the bar
					// duration in StartFixedProp.
					task.subTasks = new SubTask[moreTasksNum];
					for (int m = 0; m < moreTasksNum; m++)
					{
						SubTask moreTask = new SubTask();
						moreTask.content = msg.GetString();
						moreTask.type = msg.GetShort();
						moreTask.object_id = msg.GetInt();
						moreTask.shouji_id = msg.GetString();
						moreTask.max_count = msg.GetShort();
						moreTask.current_count = msg.GetShort();
						moreTask.scene_id = msg.GetInt();
						moreTask.point_radius = msg.GetString();
						moreTask.wupin = msg.GetInt();
						moreTask.dongzuo = msg.GetString();
						moreTask.shijian = msg.GetInt();
						task.subTasks[m] = moreTask;
					}
					//防止重复
					tasks.Remove(task.id);
					// Add alone would throw ArgumentException on an id already present; removing
					// first lets a repeated init reply overwrite the entry.
					tasks.Add(task.id, task);
				}
				//计算任务状态
				UpdateTasksStates(1);
				//更新NPC头顶任务标识
				Control.npcManager.UpdateTaskHeadStatus();
				//选出一个可以自动进行的任务
				TaskAutoSelect();
                //刷新任务列表GUI
                UpdateTaskListGUI();
                // Cleared only after the state pass, the NPC update and the auto-select above, so
                // that the first load runs with the floating text still suppressed.
                if (isFirstInit)
                {
                    isFirstInit = false;
                }
				
			}
			//请求失败
			else if (result == -1)
			{
                Control.guiManager.OpenGUI(new TipsInfoGUI(1, 1, "任务初始化请求失败！", Color.red));
			}
			//服务器错误
			else if (result == -2)
			{
                Control.guiManager.OpenGUI(new TipsInfoGUI(1, 1, "任务初始化服务器错误！", Color.red));
			}
		}
	}
    /// <summary>
    /// 刷新任务列表GUI
    /// </summary>
    private void UpdateTaskListGUI()
    {
        // FindGUI gives null when the window isn't open, and then nothing is refreshed.
        TaskListGUI taskListGUI = (TaskListGUI)Control.guiManager.FindGUI(GUIDef.GUI_TaskListGUI);
        if (taskListGUI != null)
        {
            taskListGUI.UpdateTaskData();
        }
    }
	#region 角色等级升级相关
	/// <summary>
	/// 角色升级更新支线任务，如果满足条件则删除任务
	/// </summary>
	/// <param name="currentLevel">当前角色等级</param>
	public void LevelUpUpdateBranchTask(int currentLevel)
	{
		// Ids are collected first because removing from a Dictionary while enumerating its Values
		// throws InvalidOperationException.
		List<int> toDel = new List<int>();
		foreach(Task task in tasks.Values)
		{
			// Only untaken branch tasks are dropped, and only when the level strictly exceeds the
			// cap. Example: with a cap of 30, level 31 removes the task and level 30 keeps it.
			if (task.type == Task.TYPE_BRANCH && task.state == Task.STATE_NONE && currentLevel > task.juese_zuigao_dengji)
			{
				toDel.Add(task.id);
			}
		}
		foreach(int id in toDel)
		{
			tasks.Remove(id);
		}
		// AutoSelectMainTask resets the indicator to -1 first, so the guide check in
		// TaskAutoSelect runs even if the same task is picked again.
		if (toDel.Count > 0)
		{
			//更新NPC头顶任务标识
			Control.npcManager.UpdateTaskHeadStatus();
			//刷新任务列表GUI
            UpdateTaskListGUI();
			//选出一个可以自动进行的任务
			AutoSelectMainTask();
		}
		
	}
	#endregion

	#region 注册相关
    /// <summary>
    /// The request sends message 1401 with the task id and marks sending status 11401. The reply
    /// carries the task id and a result code.
    /// </summary>
    public void RegisterTask(bool isReq, int id, Message msg = null)
    {
		//请求
		if (isReq)
		{
			Message send_msg = new Message(1401);
			
			send_msg.PutInt(id);
			send_msg.Send();			
			send_msg = null;
			//设置发包状态
			MessageHandler.EnableSendingStatus(11401);
		}
		else
		{
			int taskId = msg.GetInt();
			short result = msg.GetShort();
			string promptString = string.Empty;
			
			//从任务列表中找出该任务
			switch (result)
			{
			case 0:
				// The success path indexes the task directly. After it is set to ACCEPTED,
				// UpdateTaskState recomputes it, which can mark it completed at once if its
				// sub-tasks are already met, for example collection items already in the bag.
				Task task = tasks[taskId];
				task.state = Task.STATE_ACCEPTED;
				UpdateTaskState(task);
				//更新NPC头顶任务标识
				Control.npcManager.UpdateTaskHeadStatus();

				//飘字
				if (task.type == Task.TYPE_ACTION) //活动任务
				{
					TaskListGUI listGUI = (TaskListGUI)Control.guiManager.FindGUI(GUIDef.GUI_TaskListGUI);
					if (listGUI != null)
					{
						listGUI.FlyGetRewardString(string.Format("<color=#a0ff00>接受了[</color>{0}<color=#a0ff00>]任务</color>", task.name));
					}
				}
				else //其他
				{
					Control.fightGUI.FlyGetRewardString(string.Format("<color=#a0ff00>接受了[</color>{0}<color=#a0ff00>]任务</color>", task.name), 3.5f);
				}

				//刷新主界面闪耀任务
				UpdateTwinklerState();
			
				Statistics.OnMission(1,task.name,"接受成功");
				break;
			//请求失败
			case -1:
				promptString = "接受任务失败！";
				break;
			//任务已完成
			case -2:
				promptString = "任务已完成！";
				break;
			//任务已接受
			case -3:
				promptString = "任务已接受！";
				break;
			//角色等级不满足,支线由于等级导致无法接受，这时候也应删除支线
			case -4:
				promptString = "角色等级不满足！";
				Task branchTask;
				// TryGetValue here tolerates an id that isn't in the dictionary, unlike the
				// success path.
				tasks.TryGetValue(taskId, out branchTask);
				if (branchTask != null && branchTask.type == Task.TYPE_BRANCH)
				{
					tasks.Remove(taskId);
				}
				break;
			//前置任务未完成
			case -5:
				promptString = "前置任务未完成！";
				break;
			//时间已过期
			case -6:
				promptString = "时间已过期！";
				break;
			//背包物品数量不足
			case -7:
				promptString = "背包物品数量不足！";
				break;
			//背包空闲格子不足
			case -8:
				promptString = "背包空闲格子不足！";
				break;
			//任务已放弃
			case -9:
				promptString = "任务已放弃！";
				break;
			}
			// Any non-zero result shows a red tip, including codes not listed above, which leave
			// the text empty.
			if (result != 0)
			{
                Control.guiManager.OpenGUI(new TipsInfoGUI(1, 1, promptString, Color.red));
				Statistics.OnMission(3,taskId.ToString(),promptString);
			}
			//选出一个可以自动进行的任务
			TaskAutoSelect();
		}
	}
	#endregion
	#region 提交相关
    /// <summary>
    /// The request sends message 1402 with the id and the yuanbao byte and marks status 11402. The
    /// reply adds commitWay; value 1 makes the client deduct task_xuqiuyuanbao itself below.
    /// </summary>
    public void SubmitTask(bool isReq, int id, byte yuanbao, Message msg = null)
    {
		//请求
		if (isReq)
		{
			Message send_msg = new Message(1402);
			
			send_msg.PutInt(id);
			send_msg.PutByte(yuanbao);
			send_msg.Send();			
			send_msg = null;
			//设置发包状态
			MessageHandler.EnableSendingStatus(11402);
		}
		else
		{
			int taskId = msg.GetInt();
			short result = msg.GetShort();
			byte commitWay = msg.GetByte();
			string promptString = string.Empty;
			switch (result)
			{
			case 0:
				Task currentTask = tasks[taskId];

                // Daily-task experience is added without a Statistics record. Other prizes are
                // logged by task category, and tasks that aren't daily, action or achievement pass
                // 3 instead of 0 as the last argument.
                for (int i = 0; i < currentTask.jiangli_shuzhi.Length; i++)
                {
                    byte type = currentTask.jiangli_shuzhi[i].type;
                    if (type == (byte)PlayerManager.EnumPlayerValue.JingYan && currentTask.type == Task.TYPE_EVERY_DAY)
                    {
                        Control.playerManager.AddOrReducePlayerValue(PlayerManager.EnumPlayerValue.JingYan, currentTask.jiangli_shuzhi[i].count, 0);
                    }
                    else
                    {
                        if (currentTask.type == Task.TYPE_EVERY_DAY)
                        {
                            Control.playerManager.AddOrReducePlayerValue((PlayerManager.EnumPlayerValue)type, currentTask.jiangli_shuzhi[i].count, 0);
                            Statistics.OnReward(currentTask.jiangli_shuzhi[i].count, "任务-每日>" + PackageManager.strEnumReward[type]);
                        }
                        else if (currentTask.type == Task.TYPE_ACTION)
                        {
                            Control.playerManager.AddOrReducePlayerValue((PlayerManager.EnumPlayerValue)type, currentTask.jiangli_shuzhi[i].count, 0);
                            Statistics.OnReward(currentTask.jiangli_shuzhi[i].count, "任务-活动>" + PackageManager.strEnumReward[type]);
                        }
                        else if (currentTask.type == Task.TYPE_ACHIEVEMENT)
                        {
                            Control.playerManager.AddOrReducePlayerValue((PlayerManager.EnumPlayerValue)type, currentTask.jiangli_shuzhi[i].count, 0);
                            Statistics.OnReward(currentTask.jiangli_shuzhi[i].count, "任务-成就>" + PackageManager.strEnumReward[type]);
                        }
                        else
                        {
                            Control.playerManager.AddOrReducePlayerValue((PlayerManager.EnumPlayerValue)type, currentTask.jiangli_shuzhi[i].count, 3);
                            Statistics.OnReward(currentTask.jiangli_shuzhi[i].count, "任务-剧情>" + PackageManager.strEnumReward[type]);
                        }
                    }
                }

                if (currentTask.type == Task.TYPE_EVERY_DAY || currentTask.type == Task.TYPE_ACTION || currentTask.type == Task.TYPE_ACHIEVEMENT)
                {
                    TaskListGUI taskListGUI = (TaskListGUI)Control.guiManager.FindGUI(GUIDef.GUI_TaskListGUI);
                    if (taskListGUI != null)
                    {
                        taskListGUI.FlyGetRewardString(GetRewardStr(currentTask));
                    }
                }
				
				// promptString carries the task name to the success Statistics call at the end.
				promptString = currentTask.name;

				//按任务类型减少已完成任务数
				if (currentTask.type == Task.TYPE_EVERY_DAY)
                {
					// UpdateTwinklerState, called further down after the removal, zeroes and
					// recounts these from the dictionary anyway.
					finishTaskCount[1]--;
				}
				else if (currentTask.type == Task.TYPE_ACTION)
                {
					finishTaskCount[2]--;
				}
				else if (currentTask.type == Task.TYPE_ACHIEVEMENT)
                {
					finishTaskCount[3]--;
				}
				//剩余的都是主线(剧情)
				else
                {
					finishTaskCount[0]--;
				}

                //将任务从任务列表中删除
                tasks.Remove(taskId);
				//自动扣除元宝
				if (commitWay == 1)
                {
					//先扣除银元宝再扣除金元宝
					if (PlayerManager.player.iYinPiao >= task_xuqiuyuanbao)
					{
                        Control.playerManager.AddOrReducePlayerValue(PlayerManager.EnumPlayerValue.YinYuanBao, -task_xuqiuyuanbao, 1);
						Statistics.UseCoins("每日任务-自动完成",1,PackageManager.strEnumReward[4],task_xuqiuyuanbao);
					}
					else
					{
						//金元宝
                        Control.playerManager.AddOrReducePlayerValue(PlayerManager.EnumPlayerValue.JinYuanBao, -(task_xuqiuyuanbao - PlayerManager.player.iYinPiao), 1);
						Statistics.UseCoins("每日任务-自动完成",1,PackageManager.strEnumReward[5],task_xuqiuyuanbao-PlayerManager.player.iYinPiao);
						//银元宝
                        Statistics.UseCoins("每日任务-自动完成",1,PackageManager.strEnumReward[4],PlayerManager.player.iYinPiao);
                        Control.playerManager.ModifyPlayerValue(PlayerManager.EnumPlayerValue.YinYuanBao, 0);
					}
				}
				//更新NPC头顶任务标识
				Control.npcManager.UpdateTaskHeadStatus();
				//更新主界面按钮闪耀效果
				UpdateTwinklerState();
				//选出一个可以自动进行的任务
				TaskAutoSelect();
				//刷新任务列表GUI
				UpdateTaskListGUI();
				break;
			//请求失败
			case -1:
				promptString = "提交任务失败！";
				break;
			//背包物品数量不足
			case -7:
				promptString = "背包物品数量不足！";
				break;
			//背包空闲格子不足
			case -8:
				promptString = "背包空闲格子不足！";
				break;
			//任务已放弃
			case -9:
				promptString = "任务已放弃！";
				break;
			//元宝不足
			case -10:
				promptString = "元宝不足!";
				break;
			}
			if (result != 0)
			{
                Control.guiManager.OpenGUI(new TipsInfoGUI(1, 1, promptString, Color.red));
				Statistics.OnMission(3,taskId.ToString(),promptString);
			}
			else
			{
				Statistics.OnMission(2,promptString,"提交任务成功");
			}
			
		}
	}

    /// <summary>
    /// 获取奖励字符描述字符
    /// </summary>
    /// <param name="task">任务</param>
    /// <returns>描述字符串</returns>
    private string GetRewardStr(Task task)
    {
        // Builds one "获得：name xcount" line per prize, joined by newlines with no trailing newline.
        // Two prizes give two lines; an empty prize list gives an empty string.
        string rewardStr = string.Empty;
        for (int i = 0; i < task.jiangli_shuzhi.Length; i++)
        {
            rewardStr += "获得：" + PackageManager.strEnumReward[task.jiangli_shuzhi[i].type] + " x" + task.jiangli_shuzhi[i].count;
            if (i + 1 < task.jiangli_shuzhi.Length)
            {
                rewardStr += "\n";
            }
        }
        return rewardStr;
    }

	#endregion
	#region 放弃相关
    /// <summary>
    /// The request sends message 1403 and marks status 11403. In the reply, discardType 1 keeps the
    /// task and resets it to untaken, and discardType 2 removes it.
    /// </summary>
    public void CancelTask(bool isReq, int id, Message msg = null)
    {
		if (isReq)
		{
			Message send_msg = new Message(1403);
			
			send_msg.PutInt(id);
			send_msg.Send();			
			send_msg = null;
			MessageHandler.EnableSendingStatus(11403);
		}
		else
		{
			int taskId = msg.GetInt();
			short result = msg.GetShort();
			if (result == 0)
			{
				// discardType is present only in a success reply, so it is read only here.
				byte discardType = msg.GetByte();
				// The tip is built before any change, while the task is still in the dictionary.
				Control.guiManager.OpenGUI(new TipsInfoGUI(1, 1, string.Format("放弃[{0}]任务成功！", tasks[taskId].name), Color.green));
				if (discardType == 1)
				{
					// Progress is zeroed, then UpdateTaskState takes the STATE_NONE path, which
					// checks accept items and may remove the task.
					tasks[taskId].state = Task.STATE_NONE;
					for (int i = tasks[taskId].subTasks.Length - 1; i >= 0; i--)
                    {
						tasks[taskId].subTasks[i].current_count = 0;
					}
					UpdateTaskState(tasks[taskId]);
					//重新设置头顶任务状态
					Control.npcManager.UpdateTaskHeadStatus();
				}
				else if (discardType == 2)
				{
					//如果任务已完成(剩余的数量不需要减1,因为提交时已经删除))
					if (tasks[taskId].state == Task.STATE_COMPLETED)
                    {
						//刷新主界面按钮闪耀
						UpdateTwinklerState();
						//重置完成任务数目
						if (tasks[taskId].type == Task.TYPE_EVERY_DAY)
                        {
							finishTaskCount[1]--;
						}
						else if (tasks[taskId].type == Task.TYPE_ACTION)
                        {
							finishTaskCount[2]--;
						}
						else if (tasks[taskId].type == Task.TYPE_ACHIEVEMENT)
                        {
							finishTaskCount[3]--;
						}
						else
                        {
							finishTaskCount[0]--;
						}
					}
					tasks.Remove(taskId);
					//刷新任务列表GUI
					UpdateTaskListGUI();
				}
				//选择可自动进行的任务(如果放弃的任务不是该任务，则会重新选择)
				AutoSelectMainTask();
			}
			else if (result == -1)
			{
                Control.guiManager.OpenGUI(new TipsInfoGUI(1, 1, "放弃任务失败！", Color.red));
			}
			else if (result == -2)
			{
                Control.guiManager.OpenGUI(new TipsInfoGUI(1, 1, "放弃任务服务器错误！", Color.red));
			}
		}
	}
    /// <summary>
    /// 选自动进行的主线任务
    /// </summary>
    private void AutoSelectMainTask()
    {
        // With the previous pick reset to -1, TaskAutoSelect treats any valid pick as a change.
        autoSelectedIndicator = DEFAULT_SELECTED_FLAG;
        TaskAutoSelect();
    }
	#endregion
	#region 子任务相关
	/// <summary>
	/// Server push with no request side. Each entry is a task id, a one-based sub-task order and a
	/// count delta.
	/// </summary>
	public void UpdateSubTask(Message msg)
	{
		short result = msg.GetShort();
		if (result == 0)
		{
			short num = msg.GetShort();
			for (int i = 0; i < num; i++)
			{
				int taskID = msg.GetInt();
				int subTaskOrder = msg.GetInt();
				int currentCount = msg.GetInt();
				Task task;
				//任务是否存在
				if (tasks.TryGetValue(taskID, out task))
				{
					// The order is one-based, hence the minus 1. The delta is added rather than
					// assigned. Example: a count of 2 with delta 3 becomes 5, while a delta of 0
					// shows no text.
					short tempCount = task.subTasks[subTaskOrder - 1].current_count;
					task.subTasks[subTaskOrder - 1].current_count += (short)currentCount;
					//刷新飘字
					if (tempCount != task.subTasks[subTaskOrder - 1].current_count)
					{
						//飘字
						Control.fightGUI.FlyGetRewardString(GetTaskPrompt(task), 3.5f);
					}
					//更新任务状态
					UpdateTaskState(task);
					//刷新主界面任务闪耀
					UpdateTwinklerState();
				}
			}
		}
		else if (result == -1)
		{
            Control.guiManager.OpenGUI(new TipsInfoGUI(1, 1, "更新子任务失败！", Color.red));
		}
		else if (result == -2)
		{
            Control.guiManager.OpenGUI(new TipsInfoGUI(1, 1, "更新子任务服务器错误！", Color.red));
		}
	}

	/// <summary>
	/// 获取任务提示
	/// </summary>
	/// <param name="task">任务</param>
	/// <returns>提示字符串</returns>
    private string GetTaskPrompt(Task task)
    {
		// Builds the task name line, then one "content (current/max)" line per sub-task.
		string promptString = string.Empty;
		promptString += "<color=#32afff>" + task.name + "</color>";
		for (int i = 0; i < task.subTasks.Length; i++)
        {
			promptString += "\n<color=#a0ff00>" + task.subTasks[i].content + " ("
							+ task.subTasks[i].current_count + "/" + task.subTasks[i].max_count + ")</color>";
		}
		return promptString;
	}
	
	#endregion
	
	#region 探索相关
	/// <summary>
	/// 探索区域任务
	/// </summary>
	public void TansuoZone(bool isReq, int id, int index, Message msg)
    {
		if (isReq)
		{
			Message send_msg = new Message(1405);
			
			send_msg.PutInt(id);
			send_msg.PutInt(index);
			send_msg.Send();			
			send_msg = null;			
		}
		else
		{
			int taskId = msg.GetInt();
			short result = msg.GetShort();
			
			if (result == 0)
			{
				// Requires the task to still be in the dictionary.
				Control.guiManager.OpenGUI(new TipsInfoGUI(1, 1, string.Format("完成[{0}]任务！", tasks[taskId].name), Color.green));
			}
			else if (result == -1)
			{
                Control.guiManager.OpenGUI(new TipsInfoGUI(1, 1, "探索任务到达区域失败！", Color.red));
			}
			else if (result == -2)
			{
                Control.guiManager.OpenGUI(new TipsInfoGUI(1, 1, "探索任务到达区域服务器错误！", Color.red));
			}
		}
	}
	#endregion
	
	#region 使用物品
	/// <summary>
	/// 使用物品任务
	/// </summary>
	public void CompleteFixedProp(bool isReq, Message msg)
    {
		if (isReq)
		{
			Message send_msg = new Message(1406);
			
			send_msg.PutInt(tempTask.id);
			send_msg.PutInt(tempOrder + 1);
			
			send_msg.Send();			
			send_msg = null;
			if (PlayerManager.playerState != null)
            {
				PlayerManager.playerState.isShowFixedPropBar = false;
				PlayerManager.playerState.texBarBG = null;
				PlayerManager.playerState.texBar = null;
				PlayerManager.playerState.startTime = 0;
				PlayerManager.playerState.maxTime = 0;
				PlayerManager.playerState.ResetIsShowName();
				STATE_FIXED_PROP = false;
			}
		}
		else
		{
			int taskId = msg.GetInt();
			short result = msg.GetShort();
			
			if (result == 0)
			{
				Control.guiManager.OpenGUI(new TipsInfoGUI(1, 1, string.Format("完成[{0}]任务！", tasks[taskId].name), Color.green));
			}
			else if (result == -1)
			{
                Control.guiManager.OpenGUI(new TipsInfoGUI(1, 1, "固定使用道具任务失败！", Color.red));
			}
			else if (result == -2)
			{
                Control.guiManager.OpenGUI(new TipsInfoGUI(1, 1, "固定使用道具任务服务器错误！", Color.red));
			}
			else if (result == -7)
			{
				Control.guiManager.OpenGUI(new TipsInfoGUI(1, 1, "物品数量不足！", Color.red));
			}
		}
	}
	#endregion
	
	#region 任务状态同步
    /// <summary>
    /// 更新所有任务状态
    /// </summary>
    public void UpdateTasksStates(int flag)
    {
		// Loops over a copy, because UpdateTaskState can remove untaken tasks that lack their
		// accept items.
		foreach (Task task in new List<Task>(tasks.Values))
		{
			UpdateTaskState(task);
		}
		//刷新主界面按钮闪耀状态
		UpdateTwinklerState();
	}
	
	/// <summary>
	/// 刷新主界面按钮闪耀状态
	/// </summary>
	public void UpdateTwinklerState()
	{
		//先重置
		Control.fightGUI.ResetMultiTwinkler(FightGUI.Func.renwu);
		//重新计算
		for (int i = 0; i < finishTaskCount.Length; i++)
		{
			finishTaskCount[i] = 0;
		}
		//有已完成任务则闪耀
		foreach (Task task in tasks.Values)
        {
			if (task.state == Task.STATE_COMPLETED)
            {
				Control.fightGUI.HandleMultiTwinkler(FightGUI.Func.renwu, true, 1);
				break;
			}
		}
		//然后计算已完成任务数
		foreach (Task task in tasks.Values)
		{
			if (task.state == Task.STATE_COMPLETED)
			{
				//每日
				if (task.type == Task.TYPE_EVERY_DAY)
				{
					finishTaskCount[1]++;
				}
				//活动
				else if (task.type == Task.TYPE_ACTION)
				{
					finishTaskCount[2]++;
				}
				//成就
				else if (task.type == Task.TYPE_ACHIEVEMENT)
				{
					finishTaskCount[3]++;
				}
				//剩余主线(剧情)
				else
				{
					finishTaskCount[0]++;
				}
			}
		}
	}
	
	/// <summary>
	/// 跟新成就任务
	/// </summary>
	public void UpdateAchievementTask()
	{
		// Loops over a copy for the same removal reason as UpdateTasksStates.
		foreach (Task task in new List<Task>(tasks.Values))
		{
			if (task.type == Task.TYPE_ACHIEVEMENT)
			{
				UpdateTaskState(task);
			}
		}
		//刷新主界面按钮闪耀状态
		UpdateTwinklerState();
	}

    /// <summary>
    /// 更改任务状态
    /// </summary>
    /// <param name="task">任务</param>
    public void UpdateTaskState(Task task)
    {
		//如果是不可接...
		if (task.state == Task.STATE_CANT_ACCEPTE)
		{
			task.stateString = "<color=#ff0000>(不可接)</color>";
			return;
		}
		//如果是可接...
		if (task.state == Task.STATE_NONE)
		{
			//先判断人物身上的任务道具数是否足够
			foreach (TaskProps prop in task.jie_xuqiu_wupin)
			{
				// Example: the task needs 3 of an item and the bag holds 2, so the task is removed
				// from the dictionary. Callers that are enumerating the dictionary must therefore
				// loop over a copy.
				if (prop.count > Control.packageManager.GetPropsNumByID(prop.id, 1))
				{
					tasks.Remove(task.id);
					return;
				}
			}
			task.stateString = "<color=#ffffff>(可接)</color>";
			return;
		}
		
		// sflag counts sub-tasks whose count changed in IsSubTaskFinished; finishFlag counts
		// sub-tasks that aren't finished.
		byte sflag = 0;
		//1. 判断每个子任务状态
		byte finishFlag = 0;
		//判断所有子任务是否都是通关或者全关卡任务,必须每个都满足
		int flyFlag = 1;
		foreach (SubTask subTask in task.subTasks)
		{
			if (Task.TYPE2_SCENE_PASS <= subTask.type && subTask.type <= Task.TYPE2_ALL_LEVEL)
            {
				//如果是通关任务，则进度强制为1
				if (subTask.type == Task.TYPE2_SCENE_PASS)
                {
					// Progress is the star level clamped to max_count. Example: with max 3, a star
					// level of 5 gives 3 and a star level of 2 gives 2.
					subTask.max_count = 1;
				}
				short star = (short)FubenMapGUI.GetStarLevel(subTask.type, subTask.scene_id);
				subTask.current_count = star > subTask.max_count ? subTask.max_count : star;
				flyFlag *= 1;
			}
			else
            {
				flyFlag *= 0;
			}
			if (!IsSubTaskFinished(subTask, ref sflag))
			{
				finishFlag += 1;
			}
		}
		
		//2. 判断任务状态
		//如果finishFlag大于0，，则为已接受，且任务状态满足,则任务为未完成
		if (finishFlag > 0)
		{
			// A task that was completed drops back to accepted here, for example when items it
			// needs have left the bag.
			task.state = Task.STATE_ACCEPTED;
			task.stateString = "<color=#ff5454>(未完成)</color>";
			//飘字，用sflag(子任务进度增长或下降标识)来判断需不需要飘字
			if (!isFirstInit && sflag > 0)
			{
				Control.fightGUI.FlyGetRewardString(GetTaskPrompt(task), 3.5f);
			}
			//更新NPC头顶状态
			Control.npcManager.UpdateTaskHeadStatus();
			return;
		}

        // Kept so the completion text shows only on a change into completed, not on every
        // recompute.
        byte oldState = task.state;
		//如果子任务都已完成,则任务为已完成
		task.state = Task.STATE_COMPLETED;
		task.stateString = "<color=#a0ff00>(已完成)</color>";
        //飘字，每日任务的话不用飘
        if (task.type != Task.TYPE_EVERY_DAY && !isFirstInit && oldState != Task.STATE_COMPLETED)
        {
            Control.fightGUI.FlyGetRewardString(string.Format("<color=#a0ff00>完成任务[</color><color=#32afff>{0}</color><color=#a0ff00>]</color>", task.name), 3.5f);
        }
        // Only when some sub-task is outside the scene range do the NPC markers update and
        // auto-select run here. A task with no sub-tasks reaches this point as completed.
        if (flyFlag == 0)
        {
            //更新NPC头顶状态
            Control.npcManager.UpdateTaskHeadStatus();
			//自动选择任务
			TaskAutoSelect();
        }
	}

    /// <summary>
    /// 子任务是否完成
    /// </summary>
    /// <param name="st">子任务</param>
    /// <param name="flag">降序或升序标识</param>
    /// <returns>是否完成子任务</returns>
    public bool IsSubTaskFinished(SubTask st, ref byte flag)
    {
		// Types 1, 4 and 5 re-read the bag count, clamp it to max_count and increment flag when it
		// changed. Type 12 compares against OfficerManager.iOFCLevel. All other types compare the
		// stored count with max_count.
		bool result = false;
		switch (st.type)
		{
		//收集任务需要使用道具
		case 1:
			// Type 1 with object_id 0 counts as finished at once and its count is left untouched.
			if (st.object_id == 0)
			{
				//不需要收集物品则任务直接可以完成
				result = true;
				break;
			}
			short oldCount = st.current_count;
			short currentCount = (short)Control.packageManager.GetPropsNumByID(st.object_id, 1);
			// Example: with max 5, a bag count of 7 stores 5 and finishes; a bag count of 3 stores
			// 3 and is unfinished.
			if (currentCount > st.max_count)
			{
				st.current_count = st.max_count;
			}
			else
			{
				st.current_count = currentCount;
			}
			if (st.max_count <= st.current_count)
			{
				result = true;
			}
			if (oldCount != st.current_count)
			{
				flag++;
			}
			break;
		//打怪任务与对话任务以及某些任务只需判断是否大于或等于进度
		case 2:
		case 3:
		case 6:
		case 8:
		case 9:
		case 10:
		case 11:
			if (st.max_count <= st.current_count)
			{
				result = true;
			}
			break;
		//达到军衔
		case 12:
			// For this type object_id is the required level, and current_count is not updated.
			if (st.object_id <= OfficerManager.iOFCLevel)
			{
				result = true;
			}
			break;
		//收集其他任务使用的道具是独立的
		case 4:
		case 5:
			short oldCount2 = st.current_count;
			short currentCount2 = (short)Control.packageManager.GetPropsNumByID(st.object_id, 1);
			if (currentCount2 > st.max_count)
			{
				st.current_count = st.max_count;
			}
			else
			{
				st.current_count = currentCount2;
			}
			if (st.max_count <= st.current_count)
			{
				result = true;
			}
			if (oldCount2 != st.current_count)
			{
				flag++;
			}
			break;
		//其余的类型用默认处理
		default:
			if (st.max_count <= st.current_count)
			{
				result = true;
			}
			break;
		}
		
		return result;
	}
	#endregion
	#region 探索定点使用道具相关
	/// <summary>
	/// 探索相关
	/// </summary>
	public void TrackExploreOrFixedPropTask()
    {
		// Looks only at unfinished sub-tasks in the current server scene. The distance uses the
		// player's x and z against the first two point_radius values.
		foreach (Task task in tasks.Values)
        {
			for (int i = 0; i < task.subTasks.Length; i++)
            {
				if (task.subTasks[i].scene_id == SceneManager.serverSceneID && task.subTasks[i].max_count > task.subTasks[i].current_count)
                {
					//探索区域
					if (task.subTasks[i].type == Task.TYPE2_EXPLORE)
					{
						// point_radius must hold at least three '|'-separated values that
						// float.Parse accepts.
						string[] point_radius = task.subTasks[i].point_radius.Split('|');
						float distance = Vector2.Distance(new Vector2(PlayerManager.playerPos.position.x, PlayerManager.playerPos.position.z),
						                                  new Vector2(float.Parse(point_radius[0]), float.Parse(point_radius[1])));
						// The check is a strict "less than". TansuoZone's request is sent on every
						// call while the player is inside and the sub-task is unfinished.
						if (distance < float.Parse(point_radius[2]))
						{
							// The order sent is one-based, as CompleteFixedProp sends it and
							// UpdateSubTask reads it.
							TansuoZone(true, task.id, i + 1, null);
						}
					}
					//定点使用道具
					if (task.subTasks[i].type == Task.TYPE2_FIXED_PROP)
					{
						// The spot is handled only while the bag holds the required item.
						if (Control.packageManager.FoundPropsByPropsID(task.subTasks[i].wupin, true) != null)
						{
							string[] point_radius = task.subTasks[i].point_radius.Split('|');
							float distanceFixedProp = Vector2.Distance(new Vector2(PlayerManager.playerPos.position.x, PlayerManager.playerPos.position.z),
							                                           new Vector2(float.Parse(point_radius[0]), float.Parse(point_radius[1])));
							if (distanceFixedProp < float.Parse(point_radius[2]))
							{
								//负责人物状态的脚本
								if (PlayerManager.playerState != null && !PlayerManager.playerState.isShowFixedPropBtn && !PlayerManager.playerState.isShowFixedPropBar)
                                {
									if (Control.packageManager.FoundPropsByPropsID(task.subTasks[i].wupin, true) == null)
                                    {
										// This return ends the whole scan, not just this sub-task.
										return;
									}
									string textureID = Control.packageManager.FoundPropsByPropsID(task.subTasks[i].wupin, true).strPictureName;
									PlayerManager.playerState.texBtn = Resource.GetIcon(textureID, 60, 60, false, false);
									tempTask = task;
									tempOrder = i;
									PlayerManager.playerState.isShowFixedPropBtn = true;
									PlayerManager.playerState.ResetIsShowName();
								}
							}
							else
							{
								// Leaving the radius hides the button and cancels a running bar.
								// Both paths set tempTask back to null and tempOrder back to -1.
								if (PlayerManager.playerState != null && PlayerManager.playerState.isShowFixedPropBtn)
                                {
									PlayerManager.playerState.isShowFixedPropBtn = false;
									PlayerManager.playerState.ResetIsShowName();
									PlayerManager.playerState.texBtn = null;
									tempTask = null;
									tempOrder = -1;
								}
								
								if (PlayerManager.playerState != null && PlayerManager.playerState.isShowFixedPropBar)
                                {
									PlayerManager.playerState.isShowFixedPropBar = false;
									PlayerManager.playerState.ResetIsShowName();
									PlayerManager.playerState.startTime = 0;
									PlayerManager.playerState.endTime = 0;
									PlayerManager.playerState.maxTime = 0;
									PlayerManager.playerState.texBarBG = null;
									PlayerManager.playerState.texBar = null;
									STATE_FIXED_PROP = false;
									tempTask = null;
									tempOrder = -1;
								}
							}
						}
					}
				}
			}
		}
	}
	
	/// <summary>
	/// 开始定点使用道具
	/// </summary>
	public void StartFixedProp()
	{
		// Requires tempTask and tempOrder to be set. The sub-task's shijian becomes maxTime,
		// Time.time becomes startTime, and the bar textures are loaded from Resources.
		if (PlayerManager.playerState != null)
        {
			STATE_FIXED_PROP = true;
			PlayerManager.playerState.isShowFixedPropBtn = false;
			PlayerManager.playerState.texBtn = null;
			PlayerManager.playerState.maxTime = tempTask.subTasks[tempOrder].shijian;
			PlayerManager.playerState.startTime = Time.time;
			PlayerManager.playerState.texBarBG = Resources.Load("UI3/sys1_xuetiao_beijing", typeof(Texture2D)) as Texture2D;
			PlayerManager.playerState.texBar = Resources.Load("UI3/sys1_xuetiao_guaiwu", typeof(Texture2D)) as Texture2D;
			PlayerManager.playerState.isShowFixedPropBar = true;
		}
	}
	
	/// <summary>
	/// 强制暂停定点使用道具
	/// </summary>
	public void StopFixedProp()
    {
		// Acts only while STATE_FIXED_PROP is set. Unlike leaving the radius, it keeps tempTask
		// and tempOrder.
		if (STATE_FIXED_PROP)
        {
			STATE_FIXED_PROP = false;
			PlayerManager.playerState.isShowFixedPropBar = false;
			PlayerManager.playerState.ResetIsShowName();
			PlayerManager.playerState.startTime = 0;
			PlayerManager.playerState.endTime = 0;
			PlayerManager.playerState.maxTime = 0;
			PlayerManager.playerState.texBarBG = null;
			PlayerManager.playerState.texBar = null;
		}
	}
	#endregion
	#region 寻路追踪相关
    /// <summary>
    /// 追踪选择任务
    /// </summary>
    public void ProcessTrack(int task_id)
    {
        // Untaken and cannot-accept tasks track the accepting NPC; completed tasks and any other
        // state track the turn-in NPC. Accepted tasks handle their first unfinished sub-task.
        Task task;
        if (tasks.TryGetValue(task_id, out task))//任务存在
        {
            if (task.state == Task.STATE_NONE)
            {
                Control.npcManager.TrackNPC(task.jie_npc);
            }
            else if (task.state == Task.STATE_ACCEPTED)
            {
                //将子任务按顺序处理
                //每个状态下，追踪一次有效子任务，按需求完成情况调用相关功能模块
				byte flag = 0;
				// flag is discarded here, but IsSubTaskFinished still updates the stored counts of
				// collection sub-tasks as it checks them.
				for (int i = 0; i < task.subTasks.Length; i++)
                {
                    if (!IsSubTaskFinished(task.subTasks[i], ref flag))
                    {
                        //如果是对话任务，特殊处理
                        if (task.subTasks[i].type == Task.TYPE2_TALK)
                        {
                            Control.npcManager.TrackNPC(task.jiao_npc);
                        }
                        else
                        {
                            ProcessTrackStateAccepted(task.subTasks[i]);
                        }
                        break;
                    }
                }
            }
            else if (task.state == Task.STATE_COMPLETED)
            {
                Control.npcManager.TrackNPC(task.jiao_npc);
            }
            else if (task.state == Task.STATE_CANT_ACCEPTE)
            {
                Control.npcManager.TrackNPC(task.jie_npc);
            }
            else
            {
                Control.npcManager.TrackNPC(task.jiao_npc);
            }
            //能追踪则关闭其他gui
            Control.guiManager.CloseGUI();
        }
        else //任务不存在则直接打开副本界面
        {
            Control.guiManager.OpenGUI(FubenMapGUI.Instance());
        }
    }

    /// <summary>
    /// 处理所有任务追踪的实现(追踪已接受的任务)
    /// </summary>
    /// <param name="task">任务</param>
    public void ProcessTrackStateAccepted(SubTask task)
    {
		// Maps a sub-task type to the UI it opens. Types 117, 119 and 120 do nothing. The default
		// case uses scene_id to pick a wild entrance or the crossing window.
		switch (task.type)
		{
		//升级精灵
		case 10:
			//开启精灵扫荡界面
			Control.guiManager.OpenGUI(PetFubenGUI.Instance());
			break;
		//招募侠客
		case 100:
		case 101:
			Control.fightGUI.SwitchModule(4);//招募界面
			break;
		//升级侠客
		case 102:
			Control.fightGUI.SwitchModule(3);
			break;
		case 103:
			Control.fightGUI.SwitchModule(3);
			break;
		//提升侠客技能
		case 104:
			Control.fightGUI.SwitchModule(13);
			break;
		case 105:
			Control.fightGUI.SwitchModule(13);
			break;
		case 106:
			Control.fightGUI.SwitchModule(12);
			break;
		case 107:
			Control.fightGUI.SwitchModule(12);
			break;
		//合成任务（只针对武器）
		case 108:
			Control.fightGUI.SwitchModule(27);
			break;
		case 109:
			Control.fightGUI.SwitchModule(6);
			break;
		case 110:
			Control.fightGUI.SwitchModule(25);
			break;
		case 111:
			Control.fightGUI.SwitchModule(31);
			break;
		case 112:
			Control.fightGUI.SwitchModule(28);
			break;
		case 113:
			Control.fightGUI.SwitchModule(30);
			break;
		case 114:
			Control.fightGUI.SwitchModule(4);
			break;
		case 115:
			Control.fightGUI.SwitchModule(4);
			break;
		case 116:
			Control.fightGUI.SwitchModule(11);
			break;
		//完成每日任务
		case 117:
			break;
		//完成限时签到
		case 118:
			Control.guiManager.OpenGUI(new SignInGUI());
			break;
		//单挑江湖
		case 119:
			break;
		//完成日常仗剑江湖
		case 120:
			break;
		//江湖试炼(门派试炼)
		case 121:
			//开启门派试炼界面
			Control.guiManager.OpenGUI(ChooseTrialsGUI.Instance());
			break;
		//能力镶嵌
		case 122:
			Control.alphardSystemManager.OpenAlphardSystemGUI();
			break;
		//能力升级
		case 123:
			Control.alphardSystemManager.OpenAlphardSystemGUI();
			break;
		//能力开孔
		case 124:
			// The static selection is set before opening so the window starts on that detail.
			AlphardSystemManager.iShowSelectGrid = (int)AlphardSystemGUI.ALPHARD_DETAIL.LEVLE_UP_DETAIL;
			Control.alphardSystemManager.OpenAlphardSystemGUI();
			break;
		//精锻
		case 125:
			Control.fightGUI.SwitchModule(35);
			break;
        case 126:
            Control.fightGUI.SwitchModule(58);
            break;
		//默认则追踪野外入口，或者开启战斗场景
		default:
            //玄天墟迷宫
            if (task.scene_id == (int)SceneManager.SpecialScene.emXUANTIANXUFUBEN8001 ||
                task.scene_id == (int)SceneManager.SpecialScene.emXUANTIANXUFUBEN8002 || 
                task.scene_id == (int)SceneManager.SpecialScene.emXUANTIANXUFUBEN8003)
            {
                WorldmapGUI.TrackWildEntrance(WorldmapGUI.WILDS.longhushan);
            }else if(task.scene_id == (int)SceneManager.SpecialScene.emYANSHOUGUIDAO8001 ||
                task.scene_id == (int)SceneManager.SpecialScene.emYANSHOUGUIDAO8002||
                task.scene_id == (int)SceneManager.SpecialScene.emYANSHOUGUIDAO8003)
            {
                WorldmapGUI.TrackWildEntrance(WorldmapGUI.WILDS.anyuzoulang);
            //全尸斩不做处理
            }else if (task.scene_id == (int)SceneManager.SpecialScene.emQUANSHIZHAN8001 ||
                task.scene_id == (int)SceneManager.SpecialScene.emQUANSHIZHAN8002 ||
                task.scene_id == (int)SceneManager.SpecialScene.emQUANSHIZHAN8003)
            {
            //通用任务
            }else
            {
                // For other scenes the crossing window opens; a collect-other sub-task also gets a
                // notice when guideManager.GetState() is false.
                FubenMapGUI.OpenCrossingGUI(task.scene_id);                

                //扫荡提示
                if
                (task.type == Task.TYPE2_COLLECT_OTHER && !Control.guideManager.GetState())
                {
                    string messageData = "<color=yellow>温馨提示</color>\n\n\n" + "您当前追踪的是<color=green>采集任务</color>" + "，无法扫荡完成哦！";
                    Control.guiManager.OpenGUI(new ShowInfoGUI(true, messageData, ""));
                }
            }

			break;
		}
	}
	#endregion

    /// <summary>
    /// 清除任务管理器数据，一般用于派职，注销角色等情况下
    /// </summary>
    public void Clear()
    {
        STATE_FIXED_PROP = false;
        tempTask = null;
        isFirstInit = true;
        // finishTaskCount is zeroed in place, so the array reference stays the same for other
        // readers.
        autoSelectedIndicator = DEFAULT_SELECTED_FLAG;
        tempFlag = true;
        for (int i = 0; i < finishTaskCount.Length; i++)
        {
            finishTaskCount[i] = 0;
        }
        tasks.Clear();
        fuBenTaskTrackList.Clear();
    }

    #region 自动触发相关
    /// <summary>
    /// 任务自动触发
    /// 所有主线任务状态：未接受，已接受，已完成，不可接
    /// 优先主线，然后支线任务，在随机选择任务时，优先顺序，已完成，已接受，未接受，不可接
    /// </summary>
    public void TaskAutoSelect()
    {
        // Main tasks are taken except those that cannot be accepted; branch tasks are taken in any
        // state. Branch tasks are considered only when no main task qualifies.
        int currentPointerIndicator = autoSelectedIndicator;
        int result = DEFAULT_SELECTED_FLAG;
        List<int> mainTasks = new List<int>();
        List<int> branchTasks = new List<int>();
        foreach (int id in tasks.Keys)
        {
            if (tasks[id].type == Task.TYPE_MAIN && tasks[id].state != Task.STATE_CANT_ACCEPTE)
            {
                mainTasks.Add(id);
            }
            else if (tasks[id].type == Task.TYPE_BRANCH)
            {
                branchTasks.Add(id);
            }
        }
        if (mainTasks.Count > 0)
        {
            result = SecondLayerSelector(mainTasks);
        }
        else if (branchTasks.Count > 0)
        {
            result = SecondLayerSelector(branchTasks);
        }
        mainTasks.Clear();mainTasks = null;
        branchTasks.Clear(); branchTasks = null;
        autoSelectedIndicator = result;
        // Called on every run, whether or not the pick changed.
        Control.fightGUI.ChooseTaskTexture();

        Task autoTask;
        // The guide runs only for a new pick that still exists. Outside a scene, isNeedCheckGuide2
        // is flagged; with windows open, isNeedCheckGuide is flagged; otherwise the guide starts
        // now. A non-guide pick resets the guide.
        if (autoSelectedIndicator != currentPointerIndicator && tasks.TryGetValue(autoSelectedIndicator, out autoTask))
        {
            if (IsNewPlayerGuideTask(autoTask))
            {
                if (!PlayerManager.isInScene)
                {
                    Control.guiManager.isNeedCheckGuide2 = true;
                }
                else if (Control.guiManager.GetGUICount() != 0)
                {
                    Control.guiManager.isNeedCheckGuide = true;
                }
                else
                {
                    CheckGuideTask(autoTask);
                }
            }
            else
            {
                Control.guideManager.ResetGuide();
            }
        }
    }

    /// <summary>
    /// Uses the first sub-task's type, so the task needs at least one sub-task. A cannot-accept
    /// task starts nothing.
    /// </summary>
    private void CheckGuideTask(Task task)
    {
        if (task.state == Task.STATE_NONE)
        {
            Control.guideManager.StartGuide(task.id.ToString(), Task.STATE_NONE, task.subTasks[0].type);
        }
        else if (task.state == Task.STATE_ACCEPTED)
        {
            Control.guideManager.StartGuide(task.id.ToString(), Task.STATE_ACCEPTED, task.subTasks[0].type);
        }
        else if (task.state == Task.STATE_COMPLETED)
        {
            Control.guideManager.StartGuide(task.id.ToString(), Task.STATE_COMPLETED, task.subTasks[0].type);
        }
    }

    /// <summary>
    /// Runs the deferred guide check for the current pick, if that task still exists.
    /// </summary>
    public void CheckGuideTask2()
    {
        Task autoTask;
        if (tasks.TryGetValue(autoSelectedIndicator, out autoTask))
        {
            CheckGuideTask(autoTask);
        }
    }

    /// <summary>
    /// Sorts ids by state and picks at random within the first non-empty group: completed, then
    /// accepted, then untaken, then the rest. Example: two completed ids each get an even chance
    /// and accepted ids are ignored. An empty list returns -1.
    /// </summary>
    private int SecondLayerSelector(List<int> list)
    {
        int result = DEFAULT_SELECTED_FLAG;
        //实例化随机数
        System.Random ran = new System.Random();
        List<int> tempCompleted = new List<int>();
        List<int> tempAccepted = new List<int>();
        List<int> tempNone = new List<int>();
        List<int> tempCantAccept = new List<int>();
        foreach (int id in list)
        {
            if (tasks[id].state == Task.STATE_COMPLETED)
            {
                tempCompleted.Add(id);
            }
            else if (tasks[id].state == Task.STATE_ACCEPTED)
            {
                tempAccepted.Add(id);
            }
            else if (tasks[id].state == Task.STATE_NONE)
            {
                tempNone.Add(id);
            }
            else
            {
                tempCantAccept.Add(id);
            }
        }
        if (tempCompleted.Count > 0)
        {
            result = tempCompleted[ran.Next(0, tempCompleted.Count)];
        }
        else if (tempAccepted.Count > 0)
        {
            result = tempAccepted[ran.Next(0, tempAccepted.Count)];
        }
        else if (tempNone.Count > 0)
        {
            result = tempNone[ran.Next(0, tempNone.Count)];
        }
        else if (tempCantAccept.Count > 0)
        {
            result = tempCantAccept[ran.Next(0, tempCantAccept.Count)];
        }
        tempCompleted.Clear(); tempCompleted = null;
        tempAccepted.Clear(); tempAccepted = null;
        tempNone.Clear(); tempNone = null;
        tempCantAccept.Clear(); tempCantAccept = null;
        ran = null;
        return result;
    }

    /// <summary>
    /// A task counts as a guide task when xinshou_yindao is positive.
    /// </summary>
    private bool IsNewPlayerGuideTask(Task task)
    {
        if (task.xinshou_yindao > 0)
        {
            return true;
        }
        return false;
    }

    public bool IsBtnEnableClick()
    {
        // Returns false only when tempFlag is true and the selected task exists and is a guide
        // task.
        bool clickFlag = true;
        Task autoTask;
        if (tempFlag && autoSelectedIndicator != TaskManager.DEFAULT_SELECTED_FLAG && tasks.TryGetValue(autoSelectedIndicator, out autoTask) && IsNewPlayerGuideTask(autoTask))
        {
            clickFlag = false;
        }
        return clickFlag;
    }


    #endregion
}
