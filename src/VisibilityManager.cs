/*
 * Caps how many other players are tracked as shown, using a static id list ordered by recent
 * activity and a state dictionary keyed by the same ids. AddOtherPlayer admits newcomers. Once
 * over the cap, an idle newcomer is hidden instead; otherwise the farthest idle tracked player, or
 * failing that the list's first entry, is hidden and dropped. SetShowMode sets the cap and hide
 * distance from config, and Reset reapplies it and clears tracking.
 */
using UnityEngine;
using System.Collections.Generic ;

public class VisibilityManager
{
	public VisibilityManager()
	{
		
	}
	
	/// <summary>
	/// -1 when other players are hidden in the scene, and 18 whenever PlayerManager.isInScene is
	/// false.
	/// </summary>
	public static float ROLE_HIDE_DISTANCE
	{
		get
		{
			return fHideDis;
		}
	}

	static VisibilityManager()
	{
		iShowNumber = 20 ;
		fHideDis = 20.0f;
		if (!PlayerManager.isInScene)
			fHideDis = 18.0f;
		otherPlayers = new List<long> ();
		otherPlayerStates = new Dictionary<long, OtherPlayerState> ();
	}

	public static void AddOtherPlayer(long id, OtherPlayerState state, bool isIdle)
	{
		if(state == null)
		{
			return ;
		}

		if (!otherPlayers. Contains (id))
		{
			// Eviction starts only above iShowNumber, so a cap of 20 lets the list hold up to 21
			// ids.
			if (otherPlayers.Count > iShowNumber)
			{
				//无任何打斗动作,同屏量太大,直接被隐藏
				if(isIdle)
				{
					state.MandatoryStealth = true;
					return ;
				}
				
				//移除同屏量超出范围的最远的角色
				if(!RemoveIdleAndFarthestPlayer())
				{
					// When no idle player can be dropped, index 0 goes; non-idle updates move ids
					// to the end, so this is the least recently active one.
					otherPlayerStates[otherPlayers[0]].MandatoryStealth = true;
					DelOtherPlayer(otherPlayers[0]);
				}
			}

			//修正强制隐藏
			if(state.MandatoryStealth)
			{
				// Clears a stealth flag left on this state by an earlier eviction.
				state.MandatoryStealth = false;
			}
			otherPlayers.Add(id) ;
			otherPlayerStates.Add(id,state) ;
		}
		else
		{
			if(!isIdle)
			{
				// Moves an active player to the end of the list, keeping index 0 as the least
				// recently active.
				otherPlayers.Remove(id) ;
				otherPlayers.Add(id) ;
			}
		}
	}
	
	/// <summary>
	/// An id without a state entry is pruned first and counts as a removal. Otherwise the idle
	/// player at the greatest distance is hidden and dropped; "&gt;=" lets later ties win. Returns
	/// false when no one is idle.
	/// </summary>
	private static bool RemoveIdleAndFarthestPlayer()
	{
		float fDist = 0.0f;
		long lId = -1;
		for (int i = 0; i < otherPlayers.Count; i++)
		{
			long id = otherPlayers[i];
			if (!otherPlayerStates. ContainsKey(id))
			{
				otherPlayers.Remove(id) ;
				return true;
			}
			else
			{
				if(otherPlayerStates[id].IsIdle() && otherPlayerStates[id].DistWithLocalPlayer >= fDist )
				{
					fDist = otherPlayerStates[id].DistWithLocalPlayer;
					lId = id;
				}
			}
		}
		
		if(lId != -1)
		{
			otherPlayerStates[lId].MandatoryStealth = true;
			DelOtherPlayer(lId);
			return true;
		}
		return false;
	}

	public static void DelOtherPlayer(long id)
	{
		// Both collections change only when the id is in the list.
		if (otherPlayers. Contains (id))
		{
			otherPlayers.Remove(id) ;
			otherPlayerStates.Remove(id) ;
		}
	}
	
	public static void Reset()
	{
		SetShowMode();
		if (!PlayerManager.isInScene)
			fHideDis = 18.0f;

		otherPlayers.Clear();
		otherPlayerStates.Clear();

		// Reset also turns off hiding players in safe zones.
		Config.IsHideOtherPlayerInSafeZone = false;
	}

	public static void SetShowMode()
	{
		// Hide-all mode uses distance -1 and a cap of 10; show-fewer mode uses 8 and 10; the
		// default is 20 and 20.
		if (Config.IsHideOtherPlayerInScene)
		{
			fHideDis = -1.0f;
			iShowNumber = 10 ;
		}
		else if (Config.IsShowLessRoleInScene)
		{
			fHideDis = 8.0f;
			iShowNumber = 10 ;
		}
		else
		{
			fHideDis = 20.0f;
			iShowNumber = 20 ;
		}

		if( !PlayerManager.isInScene)
			fHideDis = 18.0f;
	}

	private static List<long> otherPlayers;
	private static Dictionary<long, OtherPlayerState> otherPlayerStates;
	
	private static int iShowNumber = 20 ;
	private static float fHideDis = 20.0f;
	
	/// <summary>
	/// Number of other players currently tracked as shown.
	/// </summary>
	public static int CurrShowCount()
	{
		return otherPlayers.Count;
	}
}
