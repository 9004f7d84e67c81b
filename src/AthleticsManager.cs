/// <summary>
/// Keeps the other players of an athletics event in two arrays of Config.CLAN_SIZE slots, split by
/// whether their iCamp matches the local player's. A join replaces an entry with the same id in
/// place, or fills the first empty slot and raises that count; with no free slot the player is not
/// added. ExitAthletics nulls the matching slot, searching the own team first, and lowers that
/// count. The arrays can hold null gaps, so the counts, not the lengths, give team sizes.
/// </summary>
public class AthleticsManager
{
	private Military[] myTeam;		     /* 同战营成员 */
	private Military[] otherTeam;         /* 敌营成员 */
	private int iMyTeamCount;             /* 同战营成员数量 */
	private int iOtherTeamCount;         /* 敌营成员数量 */

	public AthleticsManager()
	{
		myTeam = new Military[Config.CLAN_SIZE];
		otherTeam = new Military[Config.CLAN_SIZE];
		iMyTeamCount = iOtherTeamCount = 0;
	}
	
	private void MyTeamMemberJoinAthletics( Military player )
	{
		int index = -1;
		for( int i = 0; i < myTeam.Length; i++ )
		{
			if( myTeam[i] == null )
			{
				if( index == -1 )
					index = i;
				continue;
			}
			
			if( myTeam[i].id == player.id )
			{
				myTeam[i] = player;
				// Resetting index stops the empty-slot fill below, so replacing a known player
				// leaves the count unchanged.
				index = -1;
				break;
			}
		}
		
		if( index != -1 )
		{
			myTeam[index] = player;
			iMyTeamCount++;
		}
	}
	
    private void OtherTeamMemberJoinAthletics( Military player )
	{
		int index = -1;
		for( int i = 0; i < otherTeam.Length; i++ )
		{
			if( otherTeam[i] == null )
			{
				if( index == -1 )
					index = i;
				continue;
			}
			
			if( otherTeam[i].id == player.id )
			{
				otherTeam[i] = player;
				index = -1;
				break;
			}
		}
		
		if( index != -1 )
		{
			otherTeam[index] = player;
			iOtherTeamCount++;
		}
	}
	
	#region 接口事件以及与GUI显示交互的内容
    public void JoinAthletics( Military player )
	{
		if( player == null )
			return;
		if( player.id == PlayerManager.player.id )
			return;
		
		if( player.iCamp == PlayerManager.player.iCamp )
		{
			MyTeamMemberJoinAthletics( player );
		}
		else
		{
			OtherTeamMemberJoinAthletics( player );
		}
	}
	
    public void ExitAthletics( int role )
	{
		for( int i = 0; i < myTeam.Length; i++ )
		{
			if( myTeam[i] == null )
				continue;
			
			if( myTeam[i].id == role )
			{
				myTeam[i] = null;
				iMyTeamCount--;
				return;
			}
		}
		
		for( int i = 0; i < otherTeam.Length; i++ )
		{
			if( otherTeam[i] == null )
				continue;
			
			if( otherTeam[i].id == role )
			{
				otherTeam[i] = null;
				iOtherTeamCount--;
				break;
			}
		}
	}
	
	public Military[] MyTeam
	{
		get { return myTeam; }
	}
	public Military[] OtherTeam
	{
		get { return otherTeam; }
	}
	public int MyTeamCount
	{
		get { return iMyTeamCount; }
	}
	public int OtherTeamCount
	{
		get { return iOtherTeamCount; }
	}
	#endregion
	
	public void Clear()
	{
		myTeam = new Military[Config.CLAN_SIZE];
		otherTeam = new Military[Config.CLAN_SIZE];
		iMyTeamCount = 0;
		iOtherTeamCount = 0;
	}
}
