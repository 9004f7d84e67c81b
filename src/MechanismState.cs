/*
 * Drives one placed mechanism object through a chain of stages. SetupMechanism loads its data,
 * places it, adds a nav obstacle and picks its first visibility. Each Update first finishes any
 * pending stage change or fade, then UpdateStage starts the current stage once its requirement
 * holds and runs the per-type logic. TriggerStage ends a running stage, applies the correct or
 * error function (attack, camera animations, switch state, linked mechanism) and flags the next
 * stage or a reset, which Update carries out once the current animation has stopped. Fade gives
 * renderers transparent material copies, and UpdateFade steps their alpha and restores the shared
 * materials at the end.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class MechanismState : MonoBehaviour, IMonoBehaviour
{
	/// <summary>
	/// Shared by all instances, so Attack numbers hits from one running counter across every
	/// mechanism rather than per mechanism.
	/// </summary>
	static int attackNum = 0;
	
	public Mechanism 	mechanism = null;
	public MechanismInfo	mechanismInfo = null;
	
	/// <summary>
	/// Filled once in Awake from the Animation component; PlayAction searches it by substring to
	/// choose the clip to play.
	/// </summary>
	List<AnimationClip>	animationClips = new List<AnimationClip>();
	public MechanismStage 	currentStage = null;
	/// <summary>
	/// Set by OnPlayerEnter and cleared by OnPlayerLeave, RemoveTrigger and a correct TriggerStage;
	/// it gates click use, the click GUI and AOI damage hits.
	/// </summary>
	bool			isInTriggerArea = false;
	/// <summary>
	/// Deferred stage changes: TriggerStage sets one of these, and Update waits until no animation
	/// is playing before calling SetupStage on the next stage or ResetStage.
	/// </summary>
	bool			isEnteringNextStage = false;
	bool			isResetStage = false;
	/// <summary>
	/// Names returned by AddVisualEffect for the first, second and third visuals of the last action
	/// PlayAction found data for.
	/// </summary>
	string[]		lastPlayedVisual = new string[3]{string.Empty, string.Empty, string.Empty};

	/// <summary>
	/// UpdateStage replays the stage animation once the action's fLength has passed since this
	/// time.
	/// </summary>
	float			lastPlayAnimTime = 0f;
	
	/// <summary>
	/// Click hold progress: StartUsing sets these, OnGUI draws elapsed time over triggerTime, and
	/// UpdateStage clears them once triggerTime is exceeded.
	/// </summary>
	bool	isUsing = false;
	float	startUseTime = 0f;

	/// <summary>
	/// AOI damage timing: startAttackTime opens a window lasting actRemain seconds, nextHitTime
	/// spaces hits by hurtRate, and stopAttackTime marks the last frame inside a window, from which
	/// the alert and the next window are timed.
	/// </summary>
	float	startAttackTime = 0f;
	float	stopAttackTime = 0f;
	float	nextHitTime = 0f;
	bool	isAlerting = false;
	
	/// <summary>
	/// Name of the state visual added by StartStage; SetupStage destroys the child with this name
	/// before changing stage.
	/// </summary>
	string			stateVisualName = string.Empty;
	/// <summary>
	/// Target picked by the latest Alert; Attack uses it as the hit goal.
	/// </summary>
	Vector3			attackPosition = Vector3.zero;
	
	List<Renderer>	renderers = new List<Renderer>();
	/// <summary>
	/// Shared materials per renderer captured in Awake, so UpdateFade can put them back after the
	/// transparent copies are dropped.
	/// </summary>
	Dictionary<Renderer, Material[]>	sharedMaterials = new Dictionary<Renderer, Material[]>();
	/// <summary>
	/// Alpha during a fade; UpdateFade moves it by twice deltaTime per frame, so a full fade
	/// between 0 and 1 takes about half a second.
	/// </summary>
	float	transparency = 0.2f;
	/// <summary>
	/// True while renderers hold the material copies made by Fade; UpdateFade destroys those copies
	/// before restoring the shared materials.
	/// </summary>
	bool	isInstanceMaterial = false;
	/// <summary>
	/// The code also uses -1 for a finished fade-in and -2 for faded out and hidden; Update only
	/// runs UpdateFade for values above zero.
	/// </summary>
	int		fadeState = 0;//=0:no change 1:fade in 2:fade out
	/// <summary>
	/// Set by Fade(false, true); when that fade-out ends, UpdateFade calls Destory instead of
	/// hiding the renderers.
	/// </summary>
	bool	autoDestroy = false;
	
	/// <summary>
	/// UpdateCameraDis checks the camera distance at most about every 0.03 seconds, measured from
	/// this time.
	/// </summary>
	float	lastCheckDis = 0f;
	
	/// <summary>
	/// Screen point of the mechanism in GUI coordinates, with y flipped from the bottom-up origin
	/// of WorldToScreenPoint; OnGUI anchors the hand button and the progress bar here.
	/// </summary>
	Vector3	clickPosition = Vector3.zero;
	/// <summary>
	/// Riddle tip chain: SetupRiddleNextTip stores the next mechanism id and the delay,
	/// ShowRiddleTip stamps riddleTipTime, and UpdateRiddleTip passes the tip on; -1 means nothing
	/// is pending.
	/// </summary>
	long	riddleNext = -1;
	float	riddleTipTime = -1f;
	float	riddleFlashTime = 0f;
	/// <summary>
	/// Set by the first correct trigger; before that, a riddle-group mechanism skips its correct
	/// function for the player.
	/// </summary>
	bool	isCorrected = false;
	
	/// <summary>
	/// Tells StopStage and Destory to clear hatred held against this mechanism's id; set whenever a
	/// stage makes it attackable.
	/// </summary>
	bool	isNeedRemoveSkillHit = false;
	GameObject mechanismObstacleObject = null;
	NavMeshObstacle navObstacle = null;

	/// <summary>
	/// Clip names registered in Awake when there is no Animation; PlayAction also maps an action
	/// whose name contains one of these to that name.
	/// </summary>
	readonly string[]	defaultAnimations = new string[]{"init", "open", "close", "end"};

	public Mechanism MechanismData {get {return mechanism;}}
	public MechanismInfo	Info {get {return mechanismInfo;}}
	public MechanismStage CurrentStage {get {return currentStage;}}
	
	/// <summary>
	/// Starts a timed hold only for a click stage with the player in range; with a triggerTime of
	/// zero or less nothing is recorded.
	/// </summary>
	public void StartUsing()
	{
		if(currentStage == null)
			return;
		if(currentStage.type != EMechanismType.EMECHANISM_TYPE_CLICK)
			return;
		if(!isInTriggerArea)
			return;
		
		if(currentStage.triggerTime > 0)
		{
			startUseTime = Time.time;
			isUsing = true;
		}
	}
	
	public void InterruptUsing()
	{
		isUsing = false;
		startUseTime = 0;
	}

	/// <summary>
	/// Uses the object's Animation if it has one, otherwise adds one holding the four default clips
	/// from the manager. It then poses the object at frame 0 of the first clip and stops, so
	/// nothing plays until a stage asks for it.
	/// </summary>
	void Awake()
	{
		gameObject.layer = Config.LAYER_MECHANISM;
		if(!animation)
		{
			gameObject.AddComponent<Animation>();
			animation.AddClip(MechanismManager.initClip, defaultAnimations[0]);
			animation.AddClip(MechanismManager.openClip, defaultAnimations[1]);
			animation.AddClip(MechanismManager.closeClip, defaultAnimations[2]);
			animation.AddClip(MechanismManager.endClip, defaultAnimations[3]);		
		}
		animation.playAutomatically = false;
		foreach(AnimationState a in animation)
		{
			animationClips.Add(a.clip);
		}
		if(animationClips.Count>0)
		{
			gameObject.SampleAnimation(animationClips[0], 0);
			animation.enabled = true;
		}
		animation.Stop();

		// The object's own renderers are also found by GetComponentsInChildren, so the contains
		// check stops the same renderer being added twice. All renderers start hidden until a fade-in.
		Renderer[] rs = GetComponents<Renderer>();
		renderers.AddRange(rs);
		rs = GetComponentsInChildren<Renderer>();
		foreach(Renderer cr in rs)
		{
			if(!renderers.Contains(cr))
				renderers.Add(cr);
		}
		foreach(Renderer r in renderers)
		{
			if(!sharedMaterials.ContainsKey(r))
				sharedMaterials.Add(r, r.sharedMaterials);
			r.enabled = false;
		}
	}
	
	/// <summary>
	/// Pending stage switches and resets come first and end the frame, then an active fade, then
	/// the hit shake and the stage logic. Stage logic is skipped while a mission reset is pending
	/// or the object is faded out.
	/// </summary>
	void Update()
	{
		if(collider)
		{
			// Keeps the nav obstacle active only while the collider is enabled, so a disabled
			// mechanism no longer blocks navigation.
			SetNavActive(collider.enabled);
		}
		UpdateRiddleTip();

		if(isEnteringNextStage)
		{
			// Waits for the triggered animation to finish before changing stage; with no Animation
			// the change happens straight away.
			if(!animation || !animation.isPlaying)
			{
				SetupStage(currentStage.nextStage);
				isEnteringNextStage = false;
			}
			return;
		}
		if(isResetStage)
		{
			if(!animation || !animation.isPlaying)
			{
				ResetStage();
				isResetStage = false;
			}
			return;
		}
		if(fadeState > 0)
		{
			UpdateFade();
			return;
		}
		if(isShaking)
		{
			UpdateHit();
		}
		if(mechanism.needReset == 0 && fadeState != -2)
		{
			UpdateStage();
		}

		if(currentStage != null)
			UpdateCameraDis();
	}
	
	/// <summary>
	/// For shown mechanisms, fades out beyond 70 units from the main camera and fades in within
	/// that distance; Fade ignores a request for a fade that is running or done.
	/// </summary>
	void UpdateCameraDis()
	{
		if(mechanism.isShow == 1)
		{
			if(Time.time-lastCheckDis>0.03 && Camera.main)
			{
				if(Vector3.Distance(transform.position, Camera.main.transform.position) > 70)
				{
					if(fadeState != -2 || fadeState != 2)
						Fade(false);
				}
				else
				{
					if(fadeState != -1 || fadeState != 1)
						Fade(true);
				}
				lastCheckDis = Time.time;
			}
		}
	}
	
	/// <summary>
	/// Button size and offset are scaled to the screen by Utils.scaleX; nowFrame indexes the
	/// animated hand texture.
	/// </summary>
	float	BTN_WIDTH = 80*Utils.scaleX;
	float	BTN_X = 40*Utils.scaleX;
	int		nowFrame = 0;
	float	fpsTime = 0f;
	/// <summary>
	/// Advances the hand frame at Config.fps, wrapping after Config.frameCount frames. Then, for a
	/// click stage with the player in range and the mechanism on screen, it draws either the hold
	/// progress bar or the hand button.
	/// </summary>
	void OnGUI()
	{
		fpsTime += Time.deltaTime;
		if (fpsTime >= 1.0f / Config.fps)
		{
			if (nowFrame >= Config.frameCount - 1)
			{
				nowFrame = 0;
			}
			else
			{
				nowFrame++;
			}
			fpsTime = 0;
		}


		if(currentStage == null)
			return;
		if(currentStage.type != EMechanismType.EMECHANISM_TYPE_CLICK)
			return;
		if(!isInTriggerArea)
			return;
		
		if(clickPosition.x>0 && clickPosition.x<Screen.width
			&& clickPosition.y>0 && clickPosition.y<Screen.height)
		{
			if(isUsing)
			{
				// Example: triggerTime 2 and 0.5 seconds held give percent 0.25, so the bar is cut
				// to a quarter of its width and the label reads 25.0%.
				float percent = (Time.time-startUseTime)/currentStage.triggerTime;
				float SMALL_WIDTH = 110*Utils.scaleX;
				float SMALL_HEIGHT = 11*Utils.scaleX;
				float X = 55*Utils.scaleX;
				float Y = 55*Utils.scaleX;
				GUI.DrawTexture(new Rect(clickPosition.x-X, clickPosition.y-Y, SMALL_WIDTH, SMALL_HEIGHT), MechanismManager.processBarBG);
				// The group clips the full-width bar texture to percent of its width, so the fill
				// grows without stretching.
				GUI.BeginGroup(new Rect(clickPosition.x-X, clickPosition.y-Y, percent*SMALL_WIDTH, SMALL_HEIGHT));
				GUI.DrawTexture(new Rect(0f, 0f, SMALL_WIDTH, SMALL_HEIGHT), MechanismManager.processBar);
				GUI.EndGroup();
				GUI.Label(new Rect(clickPosition.x-X, clickPosition.y-Y, SMALL_WIDTH, SMALL_HEIGHT), (""+(percent*100f).ToString("F1")+"%"), CommonText.HpTextStyle);
			}
			else
			{
				if(GUI.Button(new Rect(clickPosition.x-BTN_X ,clickPosition.y-BTN_WIDTH, BTN_WIDTH ,BTN_WIDTH), Resource.handTexture[nowFrame], MechanismManager.clickButtonStyle))
				{
					// Clicking asks the manager to use this mechanism, turns the player toward it
					// and marks the touch as taken by the GUI.
					Control.mechanismManager.UseMechanism(true, mechanism.id);
					PlayerManager.playerState.FaceToNPC(transform);
					SceneManager.isTouchGUIButton = true;
				}
			}
		}
		
	}
	
	/// <summary>
	/// If the action has data for this model, its three visuals and its sound are played, and the
	/// clip key may be remapped to a default name. Then the first clip whose name contains the key
	/// is played. Example: an action named Door_Open maps to the key open.
	/// </summary>
	void PlayAction(string action, bool loop)
	{
		if(!animation || action.Length<1)
			return;
		Action act = Control.skillManager.GetAction(action, mechanismInfo.model);
		string key = action.ToLower();
		if(act != null)
		{
			foreach(string s in defaultAnimations)
			{
				if(act.strName.ToLower().Contains(s))
				{
					key = s;
					break;
				}
			}
			
			lastPlayedVisual[0] = Control.skillManager.AddVisualEffect(act.firVis, gameObject, EBlindType.EBlindFollowPos);
			lastPlayedVisual[1] = Control.skillManager.AddVisualEffect(act.secVis, gameObject, EBlindType.EBlindFollowPos);
			lastPlayedVisual[2] = Control.skillManager.AddVisualEffect(act.thrVis, gameObject, EBlindType.EBlindFollowPos);
			Control.skillManager.AddSoundEffect(act.sound, gameObject);
		}
		
		foreach(AnimationClip c in animationClips)
		{
			if(c && c.name.ToLower().Contains(key))
			{
				animation.wrapMode = loop?WrapMode.Loop:WrapMode.Once;
				animation.clip = c;
				animation.Play();
				break;
			}
		}
		// Recorded even when no clip matched, so UpdateStage still waits the action length before
		// trying again.
		lastPlayAnimTime = Time.time;
	}
	
	/// <summary>
	/// With rewind, the object is posed at frame 0 of the current clip before stopping, so a reset
	/// shows the start pose and not where the animation stopped.
	/// </summary>
	void StopAction(bool rewind = false)
	{
		if(animation)
		{
			if(rewind && animation.clip)
			{
				gameObject.SampleAnimation(animation.clip, 0);
				animation.enabled = true;
			}
			animation.Stop();
		}
	}

	/// <summary>
	/// Must run before the first Update, which reads mechanism. It builds a MechanismInfo for this
	/// instance, enters the initial stage, applies position, rotation and uniform scale, and sets
	/// the first visibility.
	/// </summary>
	public void SetupMechanism(Mechanism m)
	{
		mechanism = m;
		mechanismInfo = new MechanismInfo(MechanismManager.MechanismInfos[mechanism.mechanismID]);
		SetupStage(MechanismManager.MechanismStages[mechanismInfo.initStageID]);
		
		transform.position = mechanism.position;
		transform.rotation = Quaternion.Euler(mechanism.direction);
		transform.localScale = new Vector3(mechanism.scale, mechanism.scale, mechanism.scale);

		// Solid colliders taller than half a unit get a NavMeshObstacle child at the bottom centre
		// of the bounds, with radius half the larger horizontal extent. Example: bounds of 2 by 3
		// by 4 give height 3 and radius 2.
		if(collider && !collider.isTrigger)
		{
			if(collider.bounds.size.y>0.5f)
			{
				mechanismObstacleObject = new GameObject("MechanismObstacle Object");
				mechanismObstacleObject.transform.parent = transform;
				mechanismObstacleObject.transform.position = new Vector3(collider.bounds.center.x, collider.bounds.center.y-collider.bounds.size.y*0.5f, collider.bounds.center.z);
				mechanismObstacleObject.transform.localRotation = Quaternion.identity;
				navObstacle = mechanismObstacleObject.AddComponent<NavMeshObstacle>();
				navObstacle.height = collider.bounds.size.y;
				navObstacle.radius = Mathf.Max(collider.bounds.size.x, collider.bounds.size.z) * 0.5f;
			}
		}

		// Hidden mechanisms keep the renderers Awake turned off, switch their MechanismSwitch on
		// and disable the collider until UpdateStage fades them in.
		if(mechanism.isShow==1)
		{
			Fade(true);
		}
		else
		{
			MechanismSwitch ms = gameObject.GetComponent<MechanismSwitch>();
			if(ms != null)
			{
				ms.ON();
			}
			if(collider)
			{
				collider.enabled = false;
			}
		}

		// Rest position that UpdateHit shakes around.
		ogrinPosition = transform.position;
		// Staggers start times: each mechanism set up gets a delay 0.5 seconds longer than the one
		// before, and UpdateStage uses it only for AOI damage stages.
		fDelayStart = MechanismManager.delayTime;
		MechanismManager.delayTime += 0.5f;
	}

	float	fDelayStart = 0f;
	/// <summary>
	/// Stops the current stage, rewinds the animation to its first frame and re-enters the initial
	/// stage, which starts again once UpdateStage finds its requirement met.
	/// </summary>
	public void ResetStage()
	{	
		if(currentStage != null)
			StopStage();
		StopAction(true);
		SetupStage(MechanismManager.MechanismStages[mechanismInfo.initStageID]);
	}
	
	/// <summary>
	/// Destroys the previous state visual, then works on a new MechanismStage built from the given
	/// one and loops its animation; the stage is not running until StartStage. A null stage ends
	/// the chain, fading out and destroying the object if the old stage had autoDestroy.
	/// </summary>
	void SetupStage(MechanismStage mechanismStage)
	{
		if(stateVisualName.Length>0)
		{
			Transform child = transform.FindChild(stateVisualName);
			if(child && child.gameObject)
				Destroy(child.gameObject);
		}
		if(mechanismStage != null)
		{
			currentStage = new MechanismStage(mechanismStage);
			PlayAction(currentStage.animation, true);
		}
		else
		{
			if(currentStage.autoDestroy != 0)
			{
				Fade(false, true);
			}
			currentStage = null;
		}
	}
	
	/// <summary>
	/// Takes a flat direction toward the hitter for the shake, plays the material hit sound if one
	/// is registered, starts the shake, and uses the mechanism when the local player cast the hit.
	/// </summary>
	public void OnHit(Hit hit)
	{
		if(hit == null)
			return;
		if(!hit.script)
			return;
		
		hitDir = hit.script.transform.position-transform.position;
		hitDir.y=0;
		hitDir.Normalize();
		if(hit.isPlayMaterialSound && AudioManager.materialSound.ContainsKey(mechanismInfo.modelMaterial))
		{
			AudioManager.MaterialSound ms = AudioManager.materialSound[mechanismInfo.modelMaterial];
			
			Sound sound = new Sound();
			sound.fDelay = 0f;
			sound.fDuration = ms.soundDuration;
			sound.strName = ms.soundName;
			Control.skillManager.AddSoundEffect(sound, gameObject);
		}
		startHitTime = Time.time;
		isShaking = true;
		
		if (hit.lCastRole == PlayerManager.player.id)
		{
			Control.mechanismManager.UseMechanism(true, mechanism.id);
		}
	}
	
	float			startHitTime = 0;
	bool			isShaking = false;
	/// <summary>
	/// Shake amplitude in units; shakeCircle is its duration in seconds.
	/// </summary>
	float			shakeLength = 0.15f;
	static float	shakeCircle = 0.1f;
	Vector3			hitDir = Vector3.forward;
	Vector3			ogrinPosition = Vector3.zero;
	
	/// <summary>
	/// Pushes the object back along hitDir by sin(t·π)·shakeLength over one shakeCircle, then
	/// stops. Example: 0.05 seconds in, t is 0.5 and the offset is the full 0.15 units away from
	/// the hitter.
	/// </summary>
	public void UpdateHit()
	{
		float now = (Time.time - startHitTime)/shakeCircle;
		if(now>1f)
		{
			isShaking = false;
		}
		else
		{
			float degree = now % 1f;
			transform.position = ogrinPosition+ hitDir*(-Mathf.Sin(degree*Mathf.PI)*shakeLength);
		}
	}
	
	/// <summary>
	/// Re-enables the collider, rebuilds the trigger area, registers attackable types in the
	/// manager's collision list, sets the AOI damage timers, the switch and the state visual, and
	/// marks the stage running.
	/// </summary>
	void StartStage()
	{
		if(collider)
			collider.enabled = true;
		RemoveTrigger();
		isUsing = false;
		if(currentStage == null)
			return;
		// Cleared first, so only AOI damage stages with a life other than -1 and destroy stages
		// become attackable.
		isCanBeAttack = isNeedRemoveSkillHit = false;

		switch(currentStage.type)
		{
		case EMechanismType.EMECHANISM_TYPE_CLICK:
			GenerateTrigger(currentStage);
			break;
		case EMechanismType.EMECHANISM_TYPE_AOI:
			GenerateTrigger(currentStage);
			break;
		case EMechanismType.EMECHANISM_TYPE_AOIDAMAGE:
			if(currentStage.life != -1)
			{
				MechanismManager.CollisionMechanisms.Add(this);
				isCanBeAttack = isNeedRemoveSkillHit = true;
			}
			GenerateTrigger(currentStage);
			break;
		case EMechanismType.EMECHANISM_TYPE_DESTROY:
			MechanismManager.CollisionMechanisms.Add(this);
			isCanBeAttack = isNeedRemoveSkillHit = true;
			break;
		case EMechanismType.EMECHANISM_TYPE_MOVEDAMAGE:
			break;
		}

		PlayAction(currentStage.animation, true);
		// The first attack window opens actRate seconds after the start, and its first hit comes
		// hurtRate after that.
		startAttackTime = Time.time + currentStage.actRate;
		nextHitTime = startAttackTime + currentStage.hurtRate;
		stopAttackTime = Time.time;
		isAlerting = false;

		MechanismSwitch ms = gameObject.GetComponent<MechanismSwitch>();
		if((UnityEngine.Object)ms != (UnityEngine.Object)null)
		{
			if(currentStage.switchState == 0)
				ms.OFF();
			else
				ms.ON();
		}

		if(currentStage.stateVisual != -1)
		{
			stateVisualName = Control.skillManager.AddVisualEffect(currentStage.stateVisual, gameObject, EBlindType.EBlindFollowPos, 0, -1);
		}
			
		currentStage.isRunning = true;
	}
	
	/// <summary>
	/// Undoes what StartStage registered and stops the animation without rewinding. It leaves
	/// currentStage set, so a stage stopped for a failed requirement starts again from UpdateStage.
	/// </summary>
	void StopStage()
	{
		// remove from SkillHit List when mechanism destory
		if(MechanismManager.CollisionMechanisms.Contains(this))
		{
			MechanismManager.CollisionMechanisms.Remove(this);
		}
		if(isNeedRemoveSkillHit)
		{
			Control.actorManager.ClearHatre((long)MechanismData.id);
			isNeedRemoveSkillHit = false;
		}
		isCanBeAttack = false;

		StopAction(false);

		RemoveTrigger();
		currentStage.isRunning = false;
	}
	
	/// <summary>
	/// Does the same cleanup as StopStage, then removes this mechanism from the manager's table and
	/// destroys the object at once, so nothing on this component may be used after it returns.
	/// </summary>
	public void Destory()
	{
		if(MechanismManager.CollisionMechanisms.Contains(this))
		{
			MechanismManager.CollisionMechanisms.Remove(this);
		}
		if(isNeedRemoveSkillHit)
		{
			Control.actorManager.ClearHatre((long)MechanismData.id);
			isNeedRemoveSkillHit = false;
		}
		isCanBeAttack = false;

		MechanismManager.MechanismStates.Remove(mechanism.id);
		GameObject.DestroyImmediate(gameObject);
	}
	
	public void SetNavActive(bool active)
	{
		if (mechanismObstacleObject)
		{
			mechanismObstacleObject.SetActive(active);			
		}
	}
	
	/// <summary>
	/// Does nothing unless a stage is running. For player triggers it applies the function's attack
	/// (not in AOI damage stages, which attack on their own timer), camera animations split on '|'
	/// and a report to the manager. For any trigger it sets the switch, triggers a linked mechanism
	/// and plays the function animation if no attack ran. Correct triggers queue the next stage;
	/// errors queue a reset.
	/// </summary>
	public void TriggerStage(bool isPlayerTrigger, bool correct=true)
	{
		if(currentStage == null || !currentStage.isRunning)
			return;
		
		Hit hit = null;
		StopStage();
		
		MechanismFunction mf = correct?currentStage.function:currentStage.errorFunction;
		
		if(mf != null)
		{
			if(isPlayerTrigger)
			{
				// isCorrected is only set further down, so a riddle mechanism skips this for the
				// first correct player trigger and applies it on later ones.
				if (mechanismInfo.riddleGroup > -1 && correct && !isCorrected)
				{
					// Do Nothing..
				}
				else
				{
					if(mf.skillID != -1 && currentStage.type != EMechanismType.EMECHANISM_TYPE_AOIDAMAGE) {
						hit = Attack(mf.skillID);
					}
					
					if (mf.camera_animations.Length > 0)
					{
						string[] ss = mf.camera_animations.Split('|');
						if (ss != null && ss.Length > 0)
						{
							for (int i = 0; i < ss.Length; ++i)
							{
								Control.cameraAnimationManager.PlayAnimation(ss[i]);
							}
						}
					}
					// With no attack, the target is the fixed hit point or the player position,
					// and the attack number is -1.
					Control.mechanismManager.TriggerFunction(mechanism.id,mf.id, 
						hit==null?TargetPosition():hit.goal, 
						hit==null?-1:hit.iAttackNumber);
				}
			}
			
			MechanismSwitch ms = gameObject.GetComponent<MechanismSwitch>();
			if((UnityEngine.Object)ms != (UnityEngine.Object)null)
			{
				if(mf.switchState == 0)
					ms.OFF();
				else
					ms.ON();
			}
			
			if(mf.otherMachanismID != -1L && MechanismManager.MechanismStates.ContainsKey(mf.otherMachanismID))
			{
				// The linked mechanism is always triggered as correct, since the correct flag is
				// not passed on.
				MechanismManager.MechanismStates[mf.otherMachanismID].TriggerStage(isPlayerTrigger);
			}
			
			if(hit == null)
			{
				PlayAction(mf.animation, false);
			}
		}
		
		if(correct)
		{
			isInTriggerArea = false;
			isCorrected = true;
			isEnteringNextStage = true; 
		}
		else
		{
			isResetStage = true;
		}
	}

	/// <summary>
	/// Running stages are checked for a lost requirement, a life limit and their type's behaviour.
	/// Stopped stages wait for their requirement, fade in if hidden, and start; AOI damage stages
	/// start only after their staggered delay.
	/// </summary>
	void UpdateStage()
	{
		if(currentStage == null)
			return;	
		if(currentStage.isRunning)
		{
			if(currentStage.require != null && !currentStage.require.OK)
			{
				StopStage();
				return;
			}
			// check life limit first
			if(currentStage.lifeLimted)
			{
				// lifeTime counts down only while running; at zero the object fades out and is
				// destroyed, and clearing lifeLimted stops this firing again during the fade.
				currentStage.lifeTime -= Time.deltaTime;
				if(currentStage.lifeTime <= 0)
				{
					Fade(false, true);
					currentStage.lifeLimted = false;
				}
			}
			
			bool play = true;
			switch(currentStage.type)
			{
			case EMechanismType.EMECHANISM_TYPE_CLICK:
				if(isUsing && Time.time-startUseTime > currentStage.triggerTime)
				{
					startUseTime = 0;
					isUsing = false;
				}

				if(isInTriggerArea && Camera.main)
				{
					clickPosition = Camera.main.WorldToScreenPoint(transform.position);
					clickPosition.y = Screen.height - clickPosition.y;
				}

				break;
			case EMechanismType.EMECHANISM_TYPE_AOI:
				// nothing
				break;
			case EMechanismType.EMECHANISM_TYPE_AOIDAMAGE:
				play = false;
				// Example: actRate 3, hurtRate 1, actRemain 2.5, alertTime 1.5. A window opens 3 s
				// after the start and hits land 1 and 2 s into it. The window closes after 2.5 s;
				// the alert shows 2.5 s after the last frame in the window, the next window opens
				// 0.5 s later, and its first hit comes alertTime after the alert.
				if(Time.time>startAttackTime && Time.time-startAttackTime<currentStage.actRemain)
				{
					if(Time.time >= nextHitTime)
					{
						// In range, the function attacks with its skill or plays its animation and
						// is reported; out of range, only the stage animation plays. Either way
						// the next hit is hurtRate later and the alert is re-armed.
						if(isInTriggerArea)
						{
							if(currentStage.function != null && !PlayerManager.playerState.IsDead) {
								Hit hit = null;
								if(currentStage.function.skillID != -1) {

                                    
									hit = Attack(currentStage.function.skillID);
								}
								else {
									PlayAction(currentStage.function.animation, false);
								}
							
								Control.mechanismManager.TriggerFunction(mechanism.id,currentStage.function.id, 
									hit==null?TargetPosition():hit.goal, 
									hit==null?-1:hit.iAttackNumber);
							}
						}
						else
						{
							PlayAction(currentStage.animation, false);
						}
						nextHitTime = Time.time+currentStage.hurtRate;
						isAlerting = false;
					}
					stopAttackTime = Time.time;
				}
				else if(Time.time-stopAttackTime >= currentStage.actRate+currentStage.hurtRate-currentStage.alertTime && !isAlerting)
				{
						if(currentStage.function != null) {
							// Fixed-point stages show the alert even with nobody in range; others
							// only when the player is inside.
							if(currentStage.fixedPointHit)
							{
								Alert(currentStage.function.skillID);
							}
							else if(isInTriggerArea)
							{
								Alert(currentStage.function.skillID);
							}
						}
					isAlerting = true;
				}
				else if(Time.time-stopAttackTime >= currentStage.actRate)
				{
					startAttackTime = Time.time;
					nextHitTime = startAttackTime + currentStage.hurtRate;
				}
				break;
			case EMechanismType.EMECHANISM_TYPE_DESTROY:
				break;
			case EMechanismType.EMECHANISM_TYPE_MOVEDAMAGE:
				break;
			}
			// The stage animation is replayed once its action length has passed since the last
			// play; AOI damage stages skip this because their hits drive the animation.
			if(play)
			{	
				Action action = Control.skillManager.GetAction(currentStage.animation, mechanismInfo.model);
				if(action != null)
				{
					if(Time.time-lastPlayAnimTime > action.fLength)
					{
						PlayAction(currentStage.animation, false);
					}
				}
			}
			
			if(currentStage.require != null && !currentStage.require.OK)
			{
				if(collider && collider.enabled)
					collider.enabled = false;
			}
		}
		else
		{
			if(currentStage.require == null || currentStage.require.OK)
			{
				if(mechanism.isShow == 0)
				{
					Fade(true);
					mechanism.isShow = 1;
				}

                // Other stage types start at once. AOI damage stages count down the delay given in
                // SetupMechanism, and since it only goes down, a later restart finds it spent and
                // starts at once.
                if (CurrentStage.type != EMechanismType.EMECHANISM_TYPE_AOIDAMAGE)
                {
                    fDelayStart = 0;
                }
                else
                {
                    fDelayStart -= Time.deltaTime;
                }
                if (fDelayStart <= 0)
                {
				    StartStage();
                }
			}
		}
	}
	
	bool	isCanBeAttack = false;
	public bool IsCanBeAttack{get{return isCanBeAttack;}}
	
	/// <summary>
	/// Stages with zero radius and zero box size get no trigger. Otherwise the TriggerArea child is
	/// reused or created, aligned to this object with unit local scale, and MechanismTrigger builds
	/// the shape from the stage.
	/// </summary>
	void GenerateTrigger(MechanismStage ms)
	{
		if(ms.triggerRadius == 0f && ms.triggerBoxSize.magnitude == 0f)
			return;
		
		GameObject go = null;
		Transform child = transform.FindChild("TriggerArea");
		MechanismTrigger mt = null;
		if(child)
		{
			go = child.gameObject;
			mt = go.GetComponent<MechanismTrigger>();
		}
		else
		{
			go = new GameObject("TriggerArea");
			mt = go.AddComponent<MechanismTrigger>();
		}
		go.transform.position = transform.position;
		go.transform.rotation = transform.rotation;
		go.transform.parent = this.transform;
		go.transform.localScale = Vector3.one;
		
		mt.GenerateTriggerArea(this, ms);
	}
	
	void RemoveTrigger()
	{
		Transform t = transform.FindChild("TriggerArea");
		if(t)
		{
			Destroy(t.gameObject);

		}
		isInTriggerArea  = false;

	}

	/// <summary>
	/// State 1 for the reset mission clears the hold and resets the stages; any other state sets
	/// needReset, which stops Update from running stage logic.
	/// </summary>
	public void CheckMissionReset(int state, int mission)
	{
		if(mission == mechanism.resetMission)
		{
			if(state == 1)
			{
				mechanism.needReset = 0;
				ResetStage();
			}
			else
			{
				mechanism.needReset = 1;
			}
		}
	}
	
	/// <summary>
	/// AOI stages are used as soon as the player enters; every type records that the player is in
	/// range.
	/// </summary>
	public void OnPlayerEnter(GameObject go)
	{
		switch(currentStage.type)
		{
		case EMechanismType.EMECHANISM_TYPE_CLICK:
			break;
		case EMechanismType.EMECHANISM_TYPE_AOI:
			Control.mechanismManager.UseMechanism(true, mechanism.id);
			break;
		case EMechanismType.EMECHANISM_TYPE_AOIDAMAGE:
			break;
		case EMechanismType.EMECHANISM_TYPE_DESTROY:
			break;
		case EMechanismType.EMECHANISM_TYPE_MOVEDAMAGE:
			break;
		}
		isInTriggerArea = true;
	}
	
	public void OnPlayerLeave(GameObject go)
	{
		isInTriggerArea = false;
	}

	/// <summary>
	/// Camps of 10 and above give 0, the mechanism's own camp gives 1, anything else -1. Example:
	/// camp 3 against a camp 3 mechanism gives 1.
	/// </summary>
	public int TargetType(int camp)
	{
		if(camp>=10)
		{
			// can attack ogre
			return 0;
		}
		else if(mechanismInfo.camp == camp)
		{
			//freind
			return 1;
		}
		return -1;
	}
	
	/// <summary>
	/// Fixed-point stages aim at hitPoint in this object's local space; others aim at the player,
	/// or at the world origin if there is no player state.
	/// </summary>
	Vector3 TargetPosition()
	{
		if(currentStage.fixedPointHit)
		{
			return transform.TransformPoint(currentStage.hitPoint);
		}
		else
		{
			if(PlayerManager.playerState)
				return PlayerManager.playerState.transform.position;
			else
				return Vector3.zero;
		}
	}
	
	/// <summary>
	/// Stores the target, turns a rotating non-fixed stage to face it on the horizontal plane, and
	/// shows the alert effect sized to the skill's area, twice the resultant radius or the skill
	/// hit radius. Example: a hit radius of 1.5 gives size 3.
	/// </summary>
	public void Alert(int skillID)
	{
		attackPosition = TargetPosition();
		if(currentStage.rotate)
		{
			if(!currentStage.fixedPointHit)
			{
				Vector3 vector = new Vector3(attackPosition.x, 0f, attackPosition.z) -
					new Vector3(transform.position.x, 0f, transform.position.z);
				Quaternion	r = Quaternion.LookRotation(vector.normalized);
				transform.rotation = r;
			}
		}

		if(currentStage.alertEffect != -1 && skillID!= -1)
		{
			Skill skill = Control.skillManager.GetSkill(skillID);
			if(skill == null)
				return;

			float radius = 1f;
			if(!skill.isHasRes)
			{
				radius = skill.fHitRadius * 2;
			}
			else
			{
				Resultant r = Control.skillManager.GetResultant(skill.iResultant);
				if(r == null)
					return;
				radius = r.fRadius*2;
			}
			
			Control.skillManager.AddVisualEffect(currentStage.alertEffect, attackPosition, radius, 0);
		}		
	}
	
	/// <summary>
	/// Returns null for an unknown skill. Otherwise it alerts first unless an alert is already
	/// showing, so attackPosition is fresh, then builds a Hit with this mechanism as caster and the
	/// stage's stats.
	/// </summary>
	public Hit Attack(int skillID, bool playAction = true)
	{
		Skill skill = Control.skillManager.GetSkill(skillID);
		if(skill == null)
			return null;

		if(!isAlerting)
		{
			Alert(skillID);
		}

		Hit hit = new Hit(skill);
		hit.mechanism = this;
		hit.isHasSyncResult = false;
		hit.lCastRole = mechanism.id;
		hit.iAttackNumber = attackNum++;
		// Random seed spread over the whole uint range.
		hit.iSeed = (uint)(UnityEngine.Random.value*uint.MaxValue);
		hit.script = null;
		hit.viewPoint = transform.position + Vector3.up*2;
		hit.origin = this.transform.position;
		hit.fActTime = 0;
		
		hit.iCastHit = currentStage.attackAccuracy; 
		hit.iCastPofang = currentStage.attackCrack;
		hit.fCastAttInter = currentStage.actRate;
		hit.iCastCrit = currentStage.baseCritical;
		hit.iCastDefenseNeed = currentStage.baseDefenseRequire;
		
		Effect firEffect = Control.skillManager.GetEffect(skill.iFirEffect);
		Action	act = Control.skillManager.GetAction(skill.iCastAction, mechanismInfo.model);
		if(playAction && act != null)
		{
			PlayAction(act.strName, false);
			hit.fActTime = act.fLength;
		}
		if(firEffect != null)
		{
			hit.firEffect = Effect.Clone(firEffect);
			hit.firEffect.fProbability = skill.fFirEffectPro;
			// Effect values scale with the stage attackValue. Example: cardinal 10, variable 2 and
			// attackValue 5 give 20.
			hit.firEffect.fFirValue = firEffect.fFirCardinal + firEffect.fFirVariable*currentStage.attackValue;
			hit.firEffect.fSecValue = firEffect.fSecCardinal + firEffect.fSecVariable*currentStage.attackValue;
			
			// Second and third effects are only added when the skill has a first effect.
			Effect secEffect = Control.skillManager.GetEffect(skill.iSecEffect);
			if(secEffect != null)
			{
				hit.secEffect = Effect.Clone(secEffect);
				hit.secEffect.fProbability = skill.fSecEffectPro;
				hit.secEffect.fFirValue =  secEffect.fFirCardinal + secEffect.fFirVariable * currentStage.attackValue;
				hit.secEffect.fSecValue =  secEffect.fSecCardinal + secEffect.fSecVariable * currentStage.attackValue;
			}
			
			Effect thrEffect = Control.skillManager.GetEffect(skill.iThrEffect);
			if(thrEffect != null)
			{
				hit.thrEffect = Effect.Clone(thrEffect);
				hit.thrEffect.fProbability = skill.fThrEffectPro;
				hit.thrEffect.fFirValue = thrEffect.fFirCardinal + thrEffect.fFirVariable*currentStage.attackValue;
				hit.thrEffect.fSecValue = thrEffect.fSecCardinal + thrEffect.fSecVariable*currentStage.attackValue;
			}
		}
		
		hit.goal = attackPosition;

		// A skill with a resultant gives the resultant effect a clone of the hit, timed by the
		// action, and the hit itself gets a 10 second delay; other skills queue the hit directly
		// with the action's injury delay.
		if(skill.isHasRes)
		{
			Resultant res = Control.skillManager.GetResultant(skill.iResultant);
			if(res != null)
			{
				hit.trajectoryType = res.trajectory;
				// Line and sprint trajectories skip the count check; all others need it.
				if(res.trajectory != ETrajectory.ELine
					&& res.trajectory != ETrajectory.ESprint)
				{
					hit.isNeedCheckCount = true;
				}
				else
				{
					hit.isNeedCheckCount = false;
				}
				hit.fRadius = res.fRadius;
				hit.fBorder = res.fBorder;
				hit.fAngle = res.fAngle;
				
				if(act!=null)
				{
					res.fTriggerDelay = act.fResultantTrigger;
				}
				
				res.parent = gameObject;
				res.state = null;
				res.hit = Hit.Clone(hit);
				res.goal = hit.goal;
				Control.skillManager.AddResultantEffect(res);
			}
			
			hit.isHasRes = true;
			hit.fDelay = 10f;
		}
		else
		{
			hit.isHasRes = false;
			if(act!=null)
			{
				hit.fDelay = act.fInjuryTrigger;
			}
			Control.skillManager.AddHitEffect(hit);
		}
		hit.ShowDebugView();
		return hit;
	}

	/// <summary>
	/// Sets each material's alpha through _Color or _TintColor. At the end it restores the shared
	/// materials, destroying the copies first. A fade-in ends at -1 with renderers shown; a
	/// fade-out destroys the mechanism if asked, otherwise hides the renderers and ends at -2.
	/// </summary>
	void UpdateFade()
	{
		switch(fadeState)
		{
		case 1:
			if(transparency<1f)
			{
				foreach(Renderer r in renderers)
				{
					for(int i = 0 ; i < r.materials.Length ; i++)
					{
						if(r.materials[i].HasProperty("_Color"))
						{
							r.materials[i].color = new Color(r.materials[i].color.r, r.materials[i].color.g, r.materials[i].color.b, transparency);
						}
						else if(r.materials[i].HasProperty("_TintColor"))
						{
							Color c = r.materials[i].GetColor("_TintColor");
							r.materials[i].SetColor("_TintColor", new Color(c.r, c.g, c.b, transparency));
						}
					}
				}
			}
			else
			{
				foreach(Renderer r in renderers)
				{
					if(isInstanceMaterial)
					{
						for(int i = 0 ; i < r.sharedMaterials.Length ; i++)
						{
							DestroyImmediate(r.sharedMaterials[i]);
						}
					}
					r.sharedMaterials = sharedMaterials[r];
				}
				isInstanceMaterial = false;
				fadeState = -1;
			}
			transparency += Time.deltaTime*2;
			break;
		case 2:
			if(transparency>0f)
			{
				foreach(Renderer r in renderers)
				{
					for(int i = 0 ; i < r.materials.Length ; i++)
					{
						if(r.materials[i].HasProperty("_Color"))
						{
							r.materials[i].color = new Color(r.materials[i].color.r, r.materials[i].color.g, r.materials[i].color.b, transparency);
						}
						else if(r.materials[i].HasProperty("_TintColor"))
						{
							Color c = r.materials[i].GetColor("_TintColor");
							r.materials[i].SetColor("_TintColor", new Color(c.r, c.g, c.b, transparency));
						}
					}
				}
			}
			else
			{
				foreach(Renderer r in renderers)
				{
					if(isInstanceMaterial)
					{
						for(int i = 0 ; i < r.sharedMaterials.Length ; i++)
						{
							DestroyImmediate(r.sharedMaterials[i]);
						}
					}
					r.sharedMaterials = sharedMaterials[r];
				}
				if(autoDestroy)
				{
					Destory();
					return;
				}
				foreach(Renderer r in renderers)
				{
					r.enabled = false;
				}
				isInstanceMaterial = false;
				fadeState = -2;
			}
			transparency -= Time.deltaTime*2;
			break;
		}
	}

	/// <summary>
	/// Starts from the first renderer's current colour alpha, or 1 without one, so a reversed fade
	/// carries on smoothly. It refuses a repeat of a running or finished fade and a fade-in during
	/// a destroying fade-out; a fade-out of an object already faded out destroys it at once if
	/// asked.
	/// </summary>
	public void Fade(bool isIn, bool destroy = false)
	{
		float alpha = 1f;
		if(renderers.Count>0 && renderers[0].material && renderers[0].material.HasProperty("_Color"))
		{
			if(renderers[0].material.HasProperty("_Color"))
			{
				alpha = renderers[0].material.color.a;
			}
			else if(renderers[0].material.HasProperty("_TintColor"))
			{
				alpha = renderers[0].material.GetColor("_TintColor").a;
			}
		}
		
		if(isIn)
		{
			if(fadeState == -1 || fadeState == 1 || (fadeState == 2 && autoDestroy))
				return;
			transparency = alpha;
			fadeState = 1;
		}
		else
		{
			autoDestroy = destroy;
			if(fadeState == -2 || fadeState == 2)
			{
				if(autoDestroy)
					Destory();
				return;
			}
			transparency = alpha;
			fadeState = 2;
		}
		
		foreach(Renderer r in renderers)
		{
			if(r)
			{
				r.enabled = true;
				for(int i = 0 ; i < r.materials.Length ; i++)
				{
					// Reading materials gives this renderer its own copies, which
					// isInstanceMaterial tracks for cleanup; copying the shared properties keeps
					// textures and colours before the shader is swapped.
					r.materials[i].CopyPropertiesFromMaterial(r.sharedMaterials[i]);
					if(r.materials[i].shader.name.ToLower().Contains("additive"))
					{
						r.materials[i].shader = Shader.Find("Particles/Additive");
					}
					else if(r.materials[i].shader.name.ToLower().Contains("alpha blended"))
					{
						r.materials[i].shader = Shader.Find("Particles/Alpha Blended");
					}
					else
					{
						r.materials[i].shader = Shader.Find("Transparent/Diffuse");
					}
				}
			}
		}
		isInstanceMaterial = true;
	}
	
	/// <summary>
	/// Records which mechanism shows its tip next and how long after this one's tip; nothing
	/// happens until ShowRiddleTip stamps the time.
	/// </summary>
	public void SetupRiddleNextTip(long id, float time)
	{
		riddleNext = id;
		riddleFlashTime = time;
	}
	
	/// <summary>
	/// Once riddleFlashTime has passed since this tip showed, it shows the next mechanism's tip if
	/// that mechanism still exists and clears the link.
	/// </summary>
	void UpdateRiddleTip()
	{
		if(riddleNext == -1 || riddleTipTime<0f)
			return;
		
		if(Time.time - riddleTipTime > riddleFlashTime)
		{	
			if(MechanismManager.MechanismStates.ContainsKey(riddleNext) && MechanismManager.MechanismStates[riddleNext])
				MechanismManager.MechanismStates[riddleNext].ShowRiddleTip();
			riddleNext = -1;
			riddleTipTime = -1;
		}
	}
	
	public void ShowRiddleTip()
	{
		Control.skillManager.AddVisualEffect(mechanismInfo.riddleTipEffect, gameObject, EBlindType.EBlindFollowPos);
		riddleTipTime = Time.time;
	}
	
	#region Interface Implements
	public void MessageControl(SyncState ss)
	{
	
	}

	/// <summary>
	/// Reports the mechanism type id, not the instance id.
	/// </summary>
	public BaseObject GetData()
	{
		return new BaseObject(){id = mechanism.mechanismID};
	}
	
	public void SetSelected(bool select)
	{
		// nothing
	}

	public void HandlerEvent(int event_type, IMonoBehaviour sender)
	{
	
	}
	#endregion
}
