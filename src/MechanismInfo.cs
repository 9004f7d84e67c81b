/*
 * Data types for map mechanisms, each filled from a network message by a SetDataFromMessage that
 * reads fields in a fixed order matching the message layout. MechanismRequire tracks trigger
 * conditions in a bitmask where a cleared bit means an unmet condition, and OK is true only when
 * all 32 bits are set. SetDataFromMessage or InitRequire clears the bits of conditions not yet
 * satisfied. The update methods then set bits back, or clear them again, as NPC triggers,
 * inventory changes, mission, kill and destroy events arrive. MechanismStage, MechanismFunction
 * and MechanismInfo carry per-stage, per-function and per-model settings, and Mechanism is one
 * placed instance on the map.
 */
using System;
using UnityEngine;

/// <summary>
/// 机关部件, 指触发条件
/// </summary>
[Serializable]
public class MechanismRequire
{
	/// <summary>
	/// The props and destroy conditions each use three consecutive bits, one per slot, reached by
	/// shifting the slot-0 mask left by the slot index; for example slot 2 of props is 0x02
	/// &lt;&lt; 2 = 0x08.
	/// </summary>
	public const uint NPC_MASK			= 0x00000001;
	public const uint NEED_PROP0_MASK	= 0x00000002;
	public const uint NEED_PROP1_MASK	= 0x00000004;
	public const uint NEED_PROP2_MASK	= 0x00000008;
	public const uint NEED_MISSION_MASK	= 0x00000010;
	public const uint FINISH_MISSION_MASK = 0x00000020;
	public const uint KILL_MONSTER_MASK = 0x00000040;
	public const uint DESTROY0_MASK = 0x00000080;
	public const uint DESTROY1_MASK = 0x00000100;
	public const uint DESTROY2_MASK = 0x00000200;
	
	public int id = - 1; 
	public int npcID = -1;
	
	public ETriggerAreaType triggerAreaType;
	public Vector3 triggerAreaCenter = Vector3.zero;
	public float triggerRadius;
	public Vector3 triggerBoxSize = Vector3.zero;
	
	/// <summary>
	/// Three slots, where -1 marks an unused slot; an unused slot's bit is never cleared, so it
	/// never blocks OK.
	/// </summary>
	public int[] needPropID = { -1, -1, -1 };
	public short[] needPropCount = new short[3];
	
	public int needMissionID = - 1;
	public int finishedMissionID = -1;
	
	public int killMonsterID = - 1;
	public int[] needDestroy = { -1, -1, -1 };
	public short[] needDestroyCount = new short[3];

	/// <summary>
	/// Starts with every bit set, so a require that has not been initialised reports OK.
	/// </summary>
	private uint mask = 0xffffffff;
	
	/// <summary>
	/// 是否属性已经具备
	/// </summary>
	public bool OK
	{
		// Only the ten condition bits are ever cleared, so this is the same as checking that all
		// ten are set.
		get{ return mask == 0xffffffff; }
	}
	
	public void SetDataFromMessage( Message msg )
	{
		id = msg.GetInt();
		npcID = msg.GetInt();
		
		triggerAreaType = (ETriggerAreaType)msg.GetByte();
		triggerAreaCenter = new Vector3( msg.GetFloat(), msg.GetFloat(), msg.GetFloat() );
		triggerRadius = msg.GetFloat();
		triggerBoxSize = new Vector3( msg.GetFloat(), msg.GetFloat(), msg.GetFloat() );
		
		for( int i = 0; i < 3; i++ )
		{
			needPropID[i] = msg.GetInt();
			needPropCount[i] = msg.GetShort();
		}
		
		needMissionID = msg.GetInt();
		// These flags come from the message; when one is true, the matching mission condition
		// starts met instead of cleared.
		bool isNeedMissionFinished = msg.GetBoolean();
		
		finishedMissionID = msg.GetInt();
		bool isFinishedMissionFinished = msg.GetBoolean();
		
		killMonsterID = msg.GetInt();
		
		for( int i = 0; i < 3; i++ )
		{	
			needDestroy[i] = msg.GetInt();
			needDestroyCount[i] = msg.GetShort();
		}
		
		// The mask is rebuilt from all bits set, so any progress recorded before this call is
		// discarded.
		mask = 0xffffffff;
		// NPC
		if( npcID != -1 )
			mask &= ~NPC_MASK;
		// 物品
		for( int i = 0; i < 3; i++ )
		{
			uint bitMask = (uint)( NEED_PROP0_MASK << i );
			// A prop slot is unmet only when the package holds fewer than the needed count. For
			// example needing 3 of slot 1's prop while holding 2 clears bit 0x04.
			if( needPropID[i] != -1 
				&& needPropCount[i] > Control.packageManager.GetPropsNumByID( needPropID[i], 1 ) )
				mask &= ~bitMask;
		}
		// 接取任务
		if( needMissionID != -1 && isNeedMissionFinished == false )
			mask &= ~NEED_MISSION_MASK;
		// 完成任务
		if( finishedMissionID != -1 && isFinishedMissionFinished == false )
			mask &= ~FINISH_MISSION_MASK;
		// 击杀怪物
		if( killMonsterID != -1 )
			mask &= ~KILL_MONSTER_MASK;
		// 摧毁机关
		for( int i = 0; i < 3; i++ )
		{
			// Every used destroy slot starts unmet; MechanismDestroyUpdate counts it down and sets
			// its bit again.
			uint bitMask = (uint)( DESTROY0_MASK << i );
			if( needDestroy[i] != -1 )
				mask &= ~bitMask;
		}
	}
	
	/// <summary>
	/// Rebuilds the mask from fields that are already loaded, without reading a message. The
	/// need-mission condition comes from the local task manager: it is met only when the task
	/// exists and is in the accepted state. The finish-mission bit is left set here, and the
	/// destroy counts are not restored.
	/// </summary>
	public void InitRequire()
	{
		mask = 0xffffffff;
		// NPC
		if( npcID != -1 )
			mask &= ~NPC_MASK;
		// 物品
		for( int i = 0; i < 3; i++ )
		{
			uint bitMask = (uint)( NEED_PROP0_MASK << i );
			if( needPropID[i] != -1 
				&& needPropCount[i] > Control.packageManager.GetPropsNumByID( needPropID[i], 1 ) )
				mask &= ~bitMask;
		}
		// 接取任务
		if( needMissionID != -1 )
		{
			// The ContainsKey check runs first and short-circuits, so the indexer is reached only
			// for a task that exists.
			if( !Control.taskManager.tasks.ContainsKey( needMissionID ) 
				|| Control.taskManager.tasks[needMissionID].state != Task.STATE_ACCEPTED )
				mask &= ~NEED_MISSION_MASK;
		}
		// 击杀怪物
		if( killMonsterID != -1 )
			mask &= ~KILL_MONSTER_MASK;
		// 摧毁机关
		for( int i = 0; i < 3; i++ )
		{
			uint bitMask = (uint)( DESTROY0_MASK << i );
			if( needDestroy[i] != -1 )
				mask &= ~bitMask;
		}
	}
	
	public void OnTriggerSucced()
	{
		// Only the NPC bit is set; all other conditions keep their current state.
		mask |= NPC_MASK;
	}
	
	public void MechanismDestroyUpdate( int mechanismInfoID )
	{
		for( int i = 0; i < 3; i++ )
		{
			if( mechanismInfoID == needDestroy[i] )
			{
				// Every slot whose id matches is counted down, and its bit is set once the count
				// reaches 0 or below. A count of 2 therefore needs two events with that id.
				--needDestroyCount[i];
				if( needDestroyCount[i] <= 0 )
				{
					uint bitMask = (uint)( DESTROY0_MASK << i );
					mask |= bitMask;
				}
			}
		}
	}
	
	/// <summary>
	/// 玩家包裹变更
	/// </summary>
	public void MechanismPropsUpdate()
	{
		for( int i = 0; i < 3; i++ )
		{
			// Slots with no prop or a count of 0 or less are skipped. For the rest, the bit
			// follows the current inventory both ways, so dropping below the needed count after
			// meeting it clears the condition again.
			if( needPropID[i] > -1 && needPropCount[i] > 0 )
			{
				if( Control.packageManager.GetPropsNumByID( needPropID[i], 1 ) >= needPropCount[i] )
				{
					uint bitMask = (uint)( NEED_PROP0_MASK << i );
					mask |= bitMask;
				}
				else
				{
					uint bitMask = (uint)( NEED_PROP0_MASK << i );
					mask &= ~bitMask;
				}
			}
		}
	}
	
	/// <summary>
	/// 任务系统 包括 1:接取 2:一环任务提交 3:完成 (和势力系统无关)
	/// </summary>	
	public void MechanismMissionUpdate( int state, int missionID )
	{
		// State 1 marks the needed mission met and clears the finish condition. State 2 clears the
		// need-mission condition. State 3 clears need-mission and sets finish. Any other state
		// changes nothing. When both ids are the same mission, both branches of a case apply.
		switch( state )
		{
		case 1:			// 接取
			{
				// 需要接取
				if( missionID == needMissionID )
				{
					mask |= NEED_MISSION_MASK;
				}
				// 完成前取消
				if( missionID == finishedMissionID )
				{	
					mask &= ~FINISH_MISSION_MASK;
				}
			}
			break;
		case 2:			// 一环任务提交, 取消接取任务条件
			{
				if( missionID == needMissionID )
				{
					mask &= ~NEED_MISSION_MASK;
				}
			}
			break;
		case 3:			// 任务完成, 取消完成任务条件
			{
				if( missionID == needMissionID )
				{
					mask &= ~NEED_MISSION_MASK;
				}
				if( missionID == finishedMissionID )
				{
					mask |= FINISH_MISSION_MASK;
				}
			}
			break;
		}
	}
	
	/// <summary>
	/// 逻辑发送该任务是否完成
	/// </summary>	
	public void SetFinishMissionState( byte state, int missionID )
	{
		// State 0 clears the finish condition and any other value sets it. The -1 guard keeps an
		// event carrying id -1 from touching an unused condition.
		if( finishedMissionID != -1 && missionID == finishedMissionID )
		{
			if( state == 0 )
				mask &= ~FINISH_MISSION_MASK;
			else
				mask |= FINISH_MISSION_MASK;
		}
	}
	
	/// <summary>
	/// 通知于怪物死亡
	/// </summary>	
	public void KillMonsterUpdate( int monsterID )
	{
		// Once set, the kill bit stays set until the mask is rebuilt.
		if( monsterID == killMonsterID )
		{
			mask |= KILL_MONSTER_MASK;
		}
	}
}

/// <summary>
/// 机关的功能列表
/// </summary>
public class MechanismFunction
{	
	public int id = -1;
	public byte switchState;

	public long otherMachanismID = -1;
	public int skillID = -1;
	
	public int animationID = -1;
	public string animation = string.Empty;
	
	public string camera_animations = string.Empty;
	
	public MechanismFunction()
	{
	}
	
	/// <summary>
	/// Copies every field except animationID, which keeps its default of -1.
	/// </summary>
	public MechanismFunction( MechanismFunction source )
	{
		id = source.id;
		switchState = source.switchState;
		otherMachanismID = source.otherMachanismID;
		skillID = source.skillID;
		animation = source.animation;
		camera_animations = source.camera_animations;
	}
	
	/// <summary>
	/// Read order: int id, byte switch state, long id of the other mechanism, int skill id, then
	/// the two strings.
	/// </summary>
	public void SetDataFromMessage( Message msg )
	{
		id = msg.GetInt();
		switchState = msg.GetByte();
		otherMachanismID = msg.GetLong();
		skillID = msg.GetInt();
		animation = msg.GetString();
		camera_animations = msg.GetString();
	}
}

/// <summary>
/// 机关模型
/// </summary>
[Serializable]
public class MechanismStage
{	
	public int id = -1;
	public EMechanismType type = EMechanismType.EMECHANISM_TYPE_CLICK;

	public int requireID = -1;
	public MechanismRequire require;
	
	public byte switchState;
	public int stateVisual = -1;
	public string animation = string.Empty;
	public int animationID = -1;
    public string playerAnim = string.Empty;
    public int playerAnimID = -1;
	public float triggerTime;
	
	// 限时存在	
	public bool lifeLimted;
	/// <summary>
	/// The copy constructor derives lifeLimted from this value, and only a value above 0 counts as
	/// limited.
	/// </summary>
	public float lifeTime = -1;
	// 0:lifeTime 时间到消失 1:被攻击直到lifeTime时间到消失 2:lifeTime时间到消失,或者当血量 < 0 的时候消失
	public byte autoDestroy;
	
	public ETriggerAreaType triggerAreaType;
	public Vector3 triggerAreaCenter = Vector3.zero;
	public float triggerRadius;
	public Vector3 triggerBoxSize = Vector3.zero;
	
	// 刷怪
	public bool rotate;
	public bool fixedPointHit;
	public Vector3 hitPoint = Vector3.zero;
	
	// 攻击
	public short life = -1;
	public int attackValue;
	public int attackAccuracy;
	public int attackCrack;
	public int baseCritical;
	public int baseDefenseRequire;
	
	// 派生攻击,被打到以后会出发另外的机关阶段
	public float actRate;
	public float alertTime;
	public int alertEffect;
	public float actRemain;
	public int actTimes;
	public float hurtRate;
		
	// 触发后的功能列表
	public int group = -1;
	// 触发之后的功能
	public int functionID = -1;
	public MechanismFunction function;
	// 触发失败之后的功能
	public int errorFunctionID = -1;
	public MechanismFunction errorFunction;
	// 后续状态的切换
	public int nextStageID = -1;
	public MechanismStage nextStage;

	// 播放中
	public bool isRunning = false;
	
	public MechanismStage()
	{
	}
	
	/// <summary>
	/// require, function, errorFunction and nextStage are class references, so the copy shares
	/// those objects with the source instead of cloning them. animationID and playerAnimID are not
	/// copied and stay -1, and isRunning starts false.
	/// </summary>
	public MechanismStage( MechanismStage source )
	{
		id = source.id;
		type = source.type;
		requireID = source.requireID;
		require = source.require;
		switchState = source.switchState;
		stateVisual = source.stateVisual;
		animation = source.animation;
        playerAnim = source.playerAnim;
		triggerTime = source.triggerTime;
		lifeTime = source.lifeTime;
		lifeLimted = lifeTime > 0;
		autoDestroy = source.autoDestroy;
		triggerAreaType = source.triggerAreaType;
		triggerAreaCenter = source.triggerAreaCenter;
		triggerRadius = source.triggerRadius;
		triggerBoxSize = source.triggerBoxSize;
		rotate = source.rotate;
		fixedPointHit = source.fixedPointHit;
		hitPoint = source.hitPoint;
		life = source.life;
		attackValue = source.attackValue;
		attackAccuracy = source.attackAccuracy;
		attackCrack = source.attackCrack;
		baseCritical = source.baseCritical;
		baseDefenseRequire = source.baseDefenseRequire;
		actRate = source.actRate;
		alertTime = source.alertTime;
		alertEffect = source.alertEffect;
		actRemain = source.actRemain;
		actTimes = source.actTimes;
		// Splits actRemain into actTimes + 1 equal parts; for example 0.9 with actTimes 2 gives
		// 0.3. When actTimes is 0, hurtRate keeps its current value.
		if( actTimes > 0 )
			hurtRate = actRemain / ( actTimes + 1 );
		group = source.group;
		functionID = source.functionID;
		function = source.function;
		errorFunctionID = source.errorFunctionID;
		errorFunction = source.errorFunction;
		nextStageID = source.nextStageID;
		nextStage = source.nextStage;
	}

	/// <summary>
	/// Only the ids of the require, functions and next stage are read here; the matching object
	/// fields are left as they were. lifeTime is not read, so it keeps its value.
	/// </summary>
	public void SetDataFromMessage( Message msg )
	{
		id = msg.GetInt();
		type = (EMechanismType)msg.GetByte();
		
		requireID = msg.GetInt();
		
		switchState = msg.GetByte();
		stateVisual = msg.GetInt();
		animation = msg.GetString();
        playerAnim = msg.GetString();
		triggerTime = msg.GetFloat();
		
		autoDestroy = msg.GetByte();
		
		triggerAreaType = (ETriggerAreaType)msg.GetByte();
		triggerAreaCenter = new Vector3( msg.GetFloat(), msg.GetFloat(), msg.GetFloat() );
		triggerRadius = msg.GetFloat();
		triggerBoxSize = new Vector3( msg.GetFloat(), msg.GetFloat(), msg.GetFloat() );
		
		// Only a byte equal to 1 becomes true; every other value is false.
		rotate = msg.GetByte() == 1;
		fixedPointHit = msg.GetByte() == 1;
		hitPoint = new Vector3( msg.GetFloat(), msg.GetFloat(), msg.GetFloat() );
		
		life = msg.GetShort();
		attackValue = msg.GetInt();
		attackAccuracy = msg.GetInt();
		attackCrack = msg.GetInt();
		baseCritical = msg.GetInt();
		baseDefenseRequire = msg.GetInt();
		
		// 派生躲避
		actRate = msg.GetFloat();
		alertTime = msg.GetFloat();
		alertEffect = msg.GetInt();
		actRemain = msg.GetFloat();
		// Read from a single byte, so the value lies between 0 and 255.
		actTimes = msg.GetByte();
		if( actTimes > 0 )
			hurtRate = actRemain / ( actTimes + 1 );
		
		// 触发后的功能
		group = msg.GetInt();
		functionID = msg.GetInt();
		errorFunctionID = msg.GetInt();
		nextStageID = msg.GetInt();
	}
}

/// <summary>
/// 机关模型
/// </summary>
[Serializable]
public class MechanismInfo
{
	public int id = -1;
	public int modelID = -1;
	public string model = string.Empty;
	public byte modelMaterial;
	public int initStageID = -1;
	public byte camp = 1;	// 1:攻击方 2:守护方
	
	public int riddleGroup = -1;			// 谜题的组ID, 组内的机关只能显示一个, 0,1,2是谜题ID ,ID值为-1时候不能绽放谜题
	public int riddleTipEffect = -1;
	
	public MechanismInfo()
	{
	}
	
	/// <summary>
	/// modelID is not copied and keeps its default of -1.
	/// </summary>
	public MechanismInfo( MechanismInfo source )
	{
		id = source.id;
		model = source.model;
		modelMaterial = source.modelMaterial;
		initStageID = source.initStageID;
		camp = source.camp;
		riddleGroup = source.riddleGroup;
		riddleTipEffect = source.riddleTipEffect;
	}

	public void SetDataFromMessage( Message msg )
	{
		id = msg.GetInt();
		model = msg.GetString();
		modelMaterial = msg.GetByte();
		initStageID = msg.GetInt();
		
		camp = msg.GetByte();
		
		riddleGroup = msg.GetInt();
		riddleTipEffect = msg.GetInt();
	}
}

/// <summary>
/// 地图中放置的机关信息
/// </summary>
[Serializable]
public class Mechanism
{
	public byte needReset;
	
	public long id = -1;
	public int mechanismID = -1;
	public Vector3 position = Vector3.zero;
	public Vector3 direction = Vector3.zero;
	public float scale = 1f;
	public byte isShow = 1;
	public int resetMission = -1;
	public int resetTime = -1;
	
	public int riddleIndex = -1;	// 缺省值-1, 谜题的阶段0,1,2
	
	public Mechanism()
	{
	}
	
	/// <summary>
	/// needReset is read after isShow even though it is declared first; the reads follow the
	/// message order, not the declaration order.
	/// </summary>
	public void SetDataFromMessage( Message msg )
	{
		id = msg.GetLong();
		mechanismID = msg.GetInt();
		position = new Vector3( msg.GetFloat(), msg.GetFloat(), msg.GetFloat() );
		direction = new Vector3( msg.GetFloat(), msg.GetFloat(), msg.GetFloat() );
		scale = msg.GetFloat();
		isShow = msg.GetByte();
		needReset = msg.GetByte();
		resetMission = msg.GetInt();
		resetTime = msg.GetInt();
	}
}
