/*
 * Drives a tower actor built on MilitaryState. Awake adds its controller and animation components,
 * creates the inherited containers and a head marker. InitData then fills militaryData from a
 * BornSync, names the object by camp and registers it on the minimap. Status codes 11 to 14 arrive
 * through DisplayStatusSync and switch the animation, damage effects and own-camp chat warnings.
 * DisplayDie unregisters the tower and destroys it. InitData must run before OnGUI, which reads
 * militaryData.state.
 */
using UnityEngine;
using System.Collections.Generic;

public class TowerState : MilitaryState
{
	public const int STATE_NORMAL = 101; //正常状态
	public const int STATE_DAMAGE = 102; //破坏状态
	public const int STATE_SERIOUS_DAMAGE= 103;//严重破坏状态
	
	private int iState; //当前状态

	private int iHitVisual;		//被击中特效
	private int iDamageVisual;		//不同状态的特效
	private int iWarnVisual;//警告特效

	private float fDuration;	//状态特效延续时间
	
	private Transform warn;//血量低时的警告
	
	private float fCurStateDuration;
	
	// Use this for initialization

#region 初始化

    private void Awake()
    {
		trans = transform;
		
		character = gameObject.AddComponent<CharacterController>();
		character.slopeLimit = 60;
		
		animationControl = gameObject.AddComponent<AnimationControl>();
		
		promptToShow = new PromptMsg[5];
		
		fRunTime = Time.realtimeSinceStartup;
		
		cdTimeDict = new Dictionary<int, float>();//CD时间
	    counterDict = new Dictionary<int, int>();	//用来统计每个技能基准伤害被计算的次数
	    hatred = new Dictionary<long, int>();
	    
	    stateMachine = new StateMachine();
	    
	    coldSkill = new Dictionary<int, float>();//冷却特效的技能
	    
	    allTargets = new List<long>();
		
		isDestroySelf = false;
		
		InitHpRect();
		
		// Matches the controller height to the collider's world-space height, so the head marker
		// created below sits on top of the model. Without a collider, the controller keeps its own
		// height.
		if (collider != null)
		{
			character.height = collider.bounds.size.y;
		}
		
		headCube = new GameObject();
		headCube.name = "HeadCube";
		headCube.transform.parent = trans;
		
		// 顶部中心
		headCube.transform.localPosition = new Vector3(0, character.height, 0);
		
		gameObject.layer = Config.LAYER_TOWER;
    }
    
    public override void InitData(BornSync _state)
    {
		militaryData = new Military(_state);

		basicAttr = new BasicAttr();
		
		// The effect ids come from the spawn data: the hit effect is used for stride effects, and
		// the damage and warn effects for status changes.
		iHitVisual = _state.hitVisual;
		iDamageVisual = _state.damageVisual;
		iWarnVisual = _state.warnVisual;
		
		// The damage effect's length is reused as the timer for each damage status.
		fDuration = Control.skillManager.GetVisualDuration(iDamageVisual);
		
		// The value -1 marks that no status timer is running, and Update tests for exactly this
		// value.
		fCurStateDuration = -1.0f;
		
		iState = STATE_NORMAL;
		stateMachine.SetGlobalState(new RecoverStatus(this, militaryData.iRecoveryHP, militaryData.iRecoveryMP));

		playerTrans = PlayerManager.playerGameObject.transform;
		
		iState = STATE_NORMAL;
		
		if (militaryData.iCamp == PlayerManager.player.iCamp)
		{
            // 主基地名称
            gameObject.name = "我方主基地";
		}
		else
		{
            // 敌方防御塔
            gameObject.name = "敌方防御塔";
		}
		
		Control.sceneManager.miniMap.AddTower(this);
		//建筑动作
		PlayAction("zhengchang");
		
		SetNameColor();
		ResetIsShowName();
		hadFinishLoaded = true;
    }   
    #endregion

	void Start()//游戏开始时调用
	{
		trans = transform;
	}
	// Update is called once per frame
	void Update()
	{
		// Nothing else runs this frame whenever the inherited Action() returns false.
		if (!Action())
			return;
		
		ModifyHpRect();
		
		//状态特效显示还有多久结束
		if (fCurStateDuration != -1.0f)
		{
			fCurStateDuration -= Time.time;
			
			if (fCurStateDuration <= 0.0f)
			{
				switch (iState)
				{
					case STATE_NORMAL:
						break;
					case STATE_DAMAGE:
						break;
					case STATE_SERIOUS_DAMAGE:
						break;
				}
				
				fCurStateDuration = -1.0f;
			}
		}
	}
	
	void OnGUI()
	{
        if (IsHeadVisibleToCamera())
        {
            DrawPromptMsg();
            
			//已经死亡不再显示血条
			if (militaryData.state == 3)
				return;
			
            DrawHpRect();
        }
	}
	

	void LateUpdate()
	{
		LateAction();
	}
	/// <summary>
	/// 塔的状态
	/// </summary>
	/// <param name="status">
	/// A <see cref="MonsterStatusSync"/>
	/// </param>
	protected override void DisplayStatusSync(MonsterStatusSync status)
	{
		//如果是塔的状态必须是叠加的 所以还是加入时间来判断		
		switch (status.status)
		{
			case 11: //正常
				iState = STATE_NORMAL;
				PlayAction("zhengchang");
				break;
			case 12: //破坏
				iState = STATE_DAMAGE;
				PlayAction("pohuai");
				
				// Damage and serious damage both restart the status timer at the damage effect's
				// length and attach that effect following the tower. Status 13 also attaches the
				// warn effect.
				fCurStateDuration = fDuration;
				Control.skillManager.AddVisualEffect(iDamageVisual, gameObject, EBlindType.EBlindFollowPos, 0.0f, 0.0f);
				
				// Chat warnings are shown only to a player in the tower's camp.
				if (PlayerManager.player.iCamp == militaryData.iCamp)
				{
					ChatSystemManager.HandleLoaclMessage("能量水晶生命值低于50%，请守护好能量水晶！", ChatMessageChannel.EMSGTYPE_SYSTEM, false);
				}
				break;
			case 13: //严重破坏
				iState = STATE_SERIOUS_DAMAGE;
				PlayAction("yanzhongpohuai");
				
				fCurStateDuration = fDuration;
				Control.skillManager.AddVisualEffect(iDamageVisual, gameObject, EBlindType.EBlindFollowPos, 0.0f, 0.0f);
				Control.skillManager.AddVisualEffect(iWarnVisual, gameObject, EBlindType.EBlindFollowPos, 0.0f, 0.0f);
				
				if (PlayerManager.player.iCamp == militaryData.iCamp)
				{
					ChatSystemManager.HandleLoaclMessage("能量水晶生命值低于20%，请快速清理怪物！！！", ChatMessageChannel.EMSGTYPE_SYSTEM, false);
				}
				break;
			case 14: //正在被攻击
				if (PlayerManager.player.iCamp == militaryData.iCamp)
				{
					ChatSystemManager.HandleLoaclMessage("能量水晶正在被攻击，请求支援。！！！", ChatMessageChannel.EMSGTYPE_SYSTEM, false);
				}
				break;
			default:
				break;
		}
		
	}
	
	public override float  DisplayDie (EDieType dieType, long killer, ref Vector3 goal)
	{
		// Plays the vanish clip and spawns the death effect at the current position. It then
		// removes the id from both actor tables and destroys the object at once, returning -1.
		PlayAction("xiaoshi");
		Control.skillManager.AddVisualEffect(militaryData.iDeathVisual, trans.position, 0.0f, -1.0f);
		
		Control.actorManager.allActor.Remove(militaryData.id);
		Control.actorManager.allActorScript.Remove(militaryData.id);
		
		GameObject.Destroy(gameObject);
		
		return -1;
	}
	
	public override void DisplayStrideVisual (int visual)
	{
		// Works as a cooldown. A new effect starts only once fStrideEffectDuration has run down,
		// and it always plays the tower's own iHitVisual.
		if (fStrideEffectDuration <= 0.0f)
		{
			fStrideEffectDuration = Control.skillManager.GetVisualDuration(iHitVisual);
			Control.skillManager.AddStrideEffect(iHitVisual, gameObject, 1.0f);
		}
	}
	
	private void PlayAction(string action)
	{
		// Does nothing if there is no Animation component or no such clip. The clip plays once
		// without looping.
		if (animation == null || animation[action] == null)
		{
			return;
		}
	
		animation[action].wrapMode = WrapMode.Once;
		animation.Play(action);
	}
	
	public float GetHeight()
	{
		// This is the height taken from the collider in Awake when one exists.
		return character.height;
	}
}
