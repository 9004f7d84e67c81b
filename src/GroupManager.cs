//------------------------------------------------------------------------------
// GroupManager.cs
// 组队管理器
//------------------------------------------------------------------------------
using UnityEngine;
using System;

/// <summary>
/// 关于组队的相关类（队伍类，成员的列表显示等）
/// </summary>
public class GroupManager
{

	#region static data
	/// <summary>
	/// 是否在一个队伍里
	/// </summary>
	public static bool isInATeam = false;

	/// <summary>
	/// 队伍人数
	/// </summary>
	public static int iCount = 0;

	/// <summary>
	/// 队伍标示ID
	/// </summary>
	public static int iTeamId = 0;
	/// <summary>
	/// 队长标示ID
	/// </summary>
	public static int iLeader = -1;
	/// <summary>
	/// 队长名
	/// </summary>
	public static string strLeader = null;
	/// <summary>
	/// 队长的等级，主要用于战斗怪物的出现概率
	/// </summary>
	public static int iLeaderLevel = 0;

	#endregion


	/// <summary>
	/// Holds Config.GROUP_SIZE slots. After InitGroup or ShiftLeader the leader sits in slot 0, and
	/// the others fill the following slots without gaps. DissolveGroup and Clear set it back to
	/// null.
	/// </summary>
	private TargetData[] members = null;

	public GroupManager(Control control)
	{
	}

	/// <summary>
	/// Reads the team id and leader id, then num entries of id, name, level byte and AI flag byte.
	/// The leader's entry fills slot 0 and the others fill slots from 1 onward in order, while
	/// iCount counts every entry. For example, leader 7 with entries 3, 7, 9 gives slots [7, 3, 9]
	/// and iCount 3.
	/// </summary>
	public void InitGroup(Message msg)
	{
		iCount = 0;
		members = new TargetData[Config.GROUP_SIZE];
		isInATeam = true;
		iTeamId = msg.GetInt();
		iLeader = msg.GetInt();
		short num = msg.GetShort();

		// Slot 0 is created before the loop, so the leader's details can be filled in wherever the
		// leader appears in the list.
		members[0] = new TargetData(iLeader);
		int j = 1;
		for (int i = 0; i < num; i++)
		{
			int id = msg.GetInt();
			string name = msg.GetString();
			int level = msg.GetByte();
			bool aiPlayer = (msg.GetByte() == 1);
			iCount++;
			if (id == iLeader)
			{
				members[0].strName = name;
				members[0].iLevel = level;
				members[0].isAiPlayer = aiPlayer;
				strLeader = name;
				iLeaderLevel = level;
			}
			else
			{
				members[j] = new TargetData(id);
				members[j].strName = name;
				members[j].iLevel = level;
				members[j].isAiPlayer = aiPlayer;
				j++;
			}
		}

	}

	public bool IsLeader(int role)
	{
		return role == iLeader;
	}

	public bool IsLeader(string name)
	{
		return name == strLeader;
	}

	public bool IsLocalPlayerLeader()
	{
		return IsLeader((int)PlayerManager.player.id);
	}

	public bool IsTeamFull()
	{
		// Needs members to be allocated, which InitGroup or AddMemberData does.
		return iCount >= members.Length;
	}

	public bool IsInTeam(int role)
	{
		// The local player is answered from the isInATeam flag, not by scanning the slots.
		if (role == PlayerManager.player.id)
			return isInATeam;

		if (members == null) return false;
		for (int i = 0; i < members.Length; i++)
		{
			if (members[i] == null) continue;
			if (members[i].lRoleId == role)
			{
				return true;
			}
		}

		return false;
	}

	public bool IsInTeam(string name)
	{
		if (name == PlayerManager.player.strName)
			return isInATeam;
		if (members == null) return false;
		for (int i = 0; i < members.Length; i++)
		{
			if (members[i] == null) continue;
			if (members[i].strName == name)
			{
				return true;
			}
		}

		return false;
	}

	public int JoinGroup(int role, string name, int level, bool ai = false)
	{
		// Appends at index iCount, which relies on slots 0 to iCount-1 being filled without gaps.
		// It returns the new count, or -1 when the role is already present or the team is full.
		if (IsInTeam(role)) return -1;

		if (iCount >= members.Length) return -1;

		members[iCount] = new TargetData(role);
		members[iCount].strName = name;
		members[iCount].iLevel = level;
		members[iCount].isAiPlayer = ai;
		iCount++;

		return iCount;
	}

	public void ExitGroup(int role)
	{
		if (!IsInTeam(role)) return;

		// When the local player leaves, the whole group is torn down.
		if (role == PlayerManager.player.id)
		{
			DissolveGroup(false);
		}
		else
		{
			for (int i = 0; i < members.Length; i++)
			{
				if (members[i] != null && members[i].lRoleId == role)
				{
					// Removing the last occupied slot just nulls it. Otherwise each later member
					// is cloned one slot down and the old last slot is nulled. For example, [A, B,
					// C] with A removed becomes [B, C, null] and iCount 2.
					if (i == (iCount - 1))
					{
						members[i] = null;
					}
					else
					{
						for (int j = i; j < (iCount - 1); j++)
						{
							members[j] = TargetData.Clone(members[j + 1]);
							if ((j + 1) == (iCount - 1))
							{
								members[j + 1] = null;
							}
						}
					}
					iCount--;
					break;
				}
			}

		}
	}

	//transfer group
	public void ShiftLeader(int role, string name)
	{
		if (!IsInTeam(role)) return;

		for (int i = 0; i < members.Length; i++)
		{
			if (members[i] != null && members[i].lRoleId == role)
			{
				iLeaderLevel = members[i].iLevel;
				// Swaps the new leader with slot 0 through a cloned temporary, so the leader is
				// always first.
				TargetData temp = TargetData.Clone(members[0]);
				members[0] = TargetData.Clone(members[i]);
				members[i] = TargetData.Clone(temp);
				break;
			}
		}

		iLeader = role;
		strLeader = name;
	}

	public void DissolveGroup(bool isInitiative)
	{
		// Resets all static team state and, if the team window is open, tells it the team has
		// ended.
		iTeamId = -1;
		iCount--;
		iCount = 0;
		iLeader = -1;
		isInATeam = false;
		members = null;
		strLeader = null;
		iLeaderLevel = 0;

		TeamGUI guiteam = (TeamGUI)Control.guiManager.FindGUI(GUIDef.GUI_TeamGUI);
		if (guiteam != null)
		{
			guiteam.ExitTeam();
		}
	}

	public void InitMemberData(Military player, GameObject role, IMonoBehaviour script)
	{
		// Scans only the first iCount slots and expects none of them to be null.
		if (members == null || iCount < 1) return;

		for (int i = 0; i < iCount; i++)
		{
			if (members[i].lRoleId == player.id)
			{
				members[i].InitData(player, role, script);
				break;
			}
		}

	}

	/// <summary>
	/// Allocates the slots if needed, then scans the first iCount of them. A matching id whose
	/// roleData is still null gets initialised. A new entry is placed only into the first null gap
	/// below iCount, and iCount does not change, so with iCount 0 nothing is added.
	/// </summary>
	public void AddMemberData(Military player, GameObject role, IMonoBehaviour script)
	{
		if (members == null)
		{
			members = new TargetData[Config.GROUP_SIZE];
		}
		int freePos = -1;
		bool needInitData = false;
		for (int i = 0; i < iCount; i++)
		{
			if (members[i] == null)
			{
				if (freePos == -1)
				{
					freePos = i;
				}
			}
			else if (members[i].lRoleId == player.id)
			{
				needInitData = true;
				if (members[i].roleData != null)
				{
					break;
				}
				members[i].InitData(player, role, script);
			}
		}
		if ((!needInitData) && (freePos != -1))
		{
			members[freePos] = new TargetData(player.id);
			members[freePos].InitData(player, role, script);
		}
	}

	public void Clear()
	{
		// Resets the same static state as DissolveGroup but does not notify the team window.
		strLeader = String.Empty;
		iCount = 0;
		iTeamId = -1;
		iLeader = -1;
		isInATeam = false;
		members = null;
		strLeader = null;
		iLeaderLevel = 0;
	}

	public TargetData[] Members
	{
		get { return members; }
	}

	/// <summary>
	/// pos counts the non-null members ahead of roleId that are not the local player, so the local
	/// player takes no chat position. For example, with [leader, local player, X] and roleId X, pos
	/// is 1.
	/// </summary>
	public Rect GetMemberRect(int roleId)
	{
		if (members == null || members.Length < 1) return new Rect();
		int pos = 0;
		for (int i = 0; i < members.Length; i++)
		{
			if (members[i] == null) continue;
			if (members[i].lRoleId == roleId) break;
			if (members[i].lRoleId != PlayerManager.player.id) pos++;
		}
		return Control.fightGUI.GetMemberChatRect(pos);
	}

	public int Count
	{
		get { return iCount; }
	}
}
