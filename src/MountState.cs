/*
 * Runs a mount actor. Awake builds the character controller, animation, state machine, HP rect,
 * blob shadow and head anchor. InitData fills the data, applies the skin and attached visuals, and
 * links the mount to the rider identified by lBrushCast. When that rider is the local player, the
 * mount is registered as the mount manager's current mount. InitData adds a disabled NavMeshAgent:
 * DoWaypoint enables it to walk to a point, and StopDoWaypoint disables it again. Update ticks the
 * state machine only after InitData has set hadFinishLoaded.
 */
using System;
using System.Timers;
using System.Collections.Generic;
using UnityEngine;
using Vector3 = UnityEngine.Vector3;

public class MountState : MilitaryState
{
	public NavMeshAgent nma;
	private string strBlindVisual;
	public bool isLocalPlayer;
	/// <summary>
	/// Becomes true once CheckPos has run; it is read through HadCheckPos.
	/// </summary>
	private bool hadCheckPos = false;

	/// <summary>
	/// Attached visual objects keyed by attach position. Keys stay after their object is destroyed,
	/// so a later visual at the same position reuses the slot.
	/// </summary>
	private Dictionary<EPosition, GameObject> blindVisual = null;

	void Awake()
	{
		this.trans = this.transform;
		this.character = this.gameObject.GetComponent<CharacterController>();
		if(this.character == null)
		{
			this.character = this.gameObject.AddComponent<CharacterController>();
		}
		this.character.slopeLimit = 90f;	// 设置为90，以提高跳跃过程中的位置同步精度
		this.animationControl = this.gameObject.GetComponent<AnimationControl>();
		this.animationControl.InitAnimationData();
		this.promptToShow = new PromptMsg[5];
		
		this.fRunTime = Time.realtimeSinceStartup;
		this.cdTimeDict = new Dictionary<int, float>();
		this.counterDict = new Dictionary<int, int>();
		this.hatred = new Dictionary<long, int>();
		this.stateMachine = new StateMachine();
		this.coldSkill = new Dictionary<int, float>();
		this.allTargets = new List<long>();
		this.isDestroySelf = false;

		this.InitHpRect();
		
		this.shadow = (GameObject)Instantiate(Resource.GetPrefab("BlobShadow"));
		if(this.shadow != null)
		{
			this.shadow.name = "BlobShadow";
			this.shadow.transform.parent = this.trans;
			this.shadow.transform.localPosition = new Vector3(0, 0.056f, 0);
			this.shadow.transform.localScale *= 2;
			this.shadow.SetActive(true);
		}
		
		headCube = new GameObject();
		headCube.name = "HeadCube";
		headCube.transform.parent = trans;
		// The head anchor is placed at the top of the character controller.
		headCube.transform.localPosition = new Vector3(0, character.height, 0);
		//主角
		this.gameObject.layer = Config.LAYER_PLAYER;
		
		this.blindVisual = new Dictionary<EPosition, GameObject>();
		this.stateMachine = new StateMachine();
	}
	
	
	public override void InitData(BornSync _state)
	{
		this.militaryData = new Military(_state);
		this.basicAttr = new BasicAttr(_state);

		// The mount starts at full HP. The global recovery state uses the recovery rates from the
		// same data.
		this.militaryData.iCurHP = this.militaryData.iMaxHP;
		this.stateMachine.SetGlobalState(new RecoverStatus(this, this.militaryData.iRecoveryHP, this.militaryData.iRecoveryMP));

		this.playerTrans = PlayerManager.playerGameObject.transform;
		
		this.skinMeshs = this.GetComponentsInChildren<SkinnedMeshRenderer>();
		// The skin is swapped only when a texture name is given.
		if(_state.strSkinTex != null && _state.strSkinTex != string.Empty)
		{
			this.ChangeSkinTexture((int)this.militaryData.id, _state.strSkinTex);
		}
		
		this.ResetIsShowName();
		
		// lBrushCast identifies the rider. When it is the local player, this mount becomes the
		// current one.
		if(_state.lBrushCast == PlayerManager.player.id)
		{
			PlayerManager.mountManager.currMountState = this;
			this.isLocalPlayer = true;
		}
		
		this.ModifyBlindVisual((int)_state.id, _state.mountVisual);

		this.autoTransparent = this.GetComponent<RoleTransparent>();
		if(this.autoTransparent == null)
		{
			this.autoTransparent = this.gameObject.AddComponent<RoleTransparent>();
		}
		this.autoTransparent.Init(this.militaryData.strModel, false);
		
		// The agent starts disabled, with high angular speed and acceleration, so turns and starts
		// are almost immediate once DoWaypoint enables it.
		this.nma = this.gameObject.AddComponent<NavMeshAgent>();
		if(this.nma != null)
		{
			this.nma.angularSpeed = 3600f;
			this.nma.acceleration = 100f;
			this.nma.enabled = false;
		}

		// If the rider script is found, it is told about this mount. CheckPos then runs before the
		// mount counts as loaded.
		MilitaryState ms = (MilitaryState)Control.actorManager.FindActorScript(_state.lBrushCast);
		if(ms != null) ms.SetCurrMount(this.gameObject, this, _state);

		this.CheckPos();
		
		this.hadFinishLoaded = true;
	}
	
	
	// 检查游戏对象的站立位置
	private void CheckPos()
	{
		// Casts start at half the controller height and go one radius forward, back, right and
		// left on layer mask 1. On a hit, the mount moves the opposite way by the hit distance.
		// start is not recomputed, so all four casts use the original point. Example: with radius
		// 0.5 and a wall 0.3 ahead, the mount steps 0.3 backwards.
		Vector3 start = this.trans.position + Vector3.up * this.character.height * 0.5f;
		Vector3 end = start + this.trans.forward * this.character.radius;
		RaycastHit hit;
		Vector3 dist;
		
		if(Physics.Linecast(start, end, out hit, 1))
		{
			dist = hit.point - start;
			this.trans.position -= this.trans.forward * dist.magnitude;
		}

		end = start - this.trans.forward * this.character.radius;
		if (Physics.Linecast(start, end, out hit, 1))
		{
			dist = hit.point - start;
			this.trans.position += this.trans.forward * dist.magnitude;
		}

		end = start + this.trans.right * this.character.radius;
		if (Physics.Linecast(start, end, out hit, 1))
		{
			dist = hit.point - start;
			this.trans.position -= this.trans.right * dist.magnitude;
		}

		end = start - this.trans.right * this.character.radius;
		if (Physics.Linecast(start, end, out hit, 1))
		{
			dist = hit.point - start;
			this.trans.position += this.trans.right * dist.magnitude;
		}
		
		this.hadCheckPos = true;
	}
	
	public bool HadCheckPos
	{
		get{return hadCheckPos;}
	}
	
	public void ChangeSkinTexture(int guid, string res)
	{
		// Returns without change when guid is not this mount's id.
		if(this.militaryData.id != guid) return;
		
		// The texture is fetched through Resource.GetIcon at 60 by 60 and applied to every skinned
		// mesh material.
		Texture2D skin = Resource.GetIcon(res, 60, 60);
		if(this.skinMeshs != null)
		{
			foreach(SkinnedMeshRenderer smr in this.skinMeshs)
			{
				smr.material.mainTexture = skin;
			}
		}
	}
	
	public void ChangeMoveSpeed(float speed)
	{
		// Both current and basic velocity are overwritten, and the move speed is recomputed from
		// the current one. ModifySpeed reuses that value with new addition and reduction factors.
		this.basicAttr.fCurrVelocity = speed;
		this.basicAttr.fBasicVelocity = speed;
		this.militaryData.fMoveSpeed = ComputeMoveSpeed(this.basicAttr.fCurrVelocity);
	}
	
	public void ModifySpeed(float veladditon, float velreduction)
	{
		this.militaryData.fVelAddition = veladditon;
		this.militaryData.fVelReduction = velreduction;
		this.militaryData.fMoveSpeed = ComputeMoveSpeed(this.basicAttr.fCurrVelocity);
	}
	
	public override void StopDoWaypoint()
	{
		if(this.nma != null)
		{
			if(this.nma.enabled) this.nma.Stop();
			this.nma.enabled = false;
		}
	}
	
	/// <summary>
	/// Returns true only when the agent accepts the destination. Agent speed is copied from
	/// fMoveSpeed at call time, so later speed changes do not reach a path already running.
	/// </summary>
	public bool DoWaypoint(Vector3 pos, GameObject target = null, float range = -1.0f)
	{
		if(this.nma != null)
		{
			this.nma.enabled = true;
			this.nma.speed = this.militaryData.fMoveSpeed;
			if(this.nma.SetDestination(pos))
			{
				return true;
			}
		}
		
		return false;
	}
	
	public override void ChangeState(int _state, bool isinbattle = false)
	{
		// States 2 and 9 play the move animation at the current speed. Every other state plays
		// idle.
		if(_state == 2 || _state == 9)
		{
			this.animationControl.DisplayMove(this.militaryData.fMoveSpeed, this.militaryData.state);
		}
		else
		{
			this.animationControl.DisplayIdle(isinbattle, this.militaryData.state);
		}
	}
	
	public void ModifyBlindVisual(int guid, MountBlindVisual[] newVisual)
	{
		// A null list, or visuals for another id, are ignored. ComputeLink yields the attach
		// positions to keep, as bytes.
		if(this.militaryData.id != guid || newVisual == null) return;
		List<byte> isExist = MountVisualize.ComputeLink(newVisual);
		
		// clear dead mounts
		foreach(EPosition pos in this.blindVisual.Keys)
		{
			// Objects at positions missing from the new set are destroyed, but their keys remain
			// in the dictionary.
			if(!isExist.Contains((byte)pos))
			{
				Destroy(this.blindVisual[pos]);
			}
		}
		
		foreach(MountBlindVisual bv in newVisual)
		{
			if(bv == null) continue;
			
			
			// An existing object with the same model name is kept; any other object is destroyed
			// and replaced. New positions first get a null slot.
			if(this.blindVisual.ContainsKey((EPosition)bv.blindPos))
			{
				GameObject obj = this.blindVisual[(EPosition)bv.blindPos];
				if(obj != null && obj.name == bv.strModel) continue;
				Destroy(obj);
			}
			else
			{
				this.blindVisual.Add((EPosition)bv.blindPos, null);
			}
			
			Visual v = new Visual();
			v.strModel = bv.strModel;
			v.iBlndType = EBlindType.EBlindFollowPos;
			v.parent = this.gameObject;
			v.pos = bv.blindPos;
			// Attached visuals are created with a duration of -1.
			v.fDuration = -1f;
			
			this.blindVisual[(EPosition)v.pos] = ResultantManager.CreateVisual(v);
		}
		
		// Transparency handling is reset after the set of visuals changes.
		this.ResetAutoTransparent();
	}
	
	
	void Start()
	{
		this.trans = this.transform;
	}
	
	
	void Update()
	{
		// The state machine is not ticked until InitData finishes.
		if(this.hadFinishLoaded) this.stateMachine.UpdateCurrState();
	}
	
	void LateUpdate()
	{
		LateAction();
	}
}
