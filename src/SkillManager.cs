/*
 * Keeps the game's skill tables in memory and drives the timed parts of skills on the client.
 * LoadResources reads the resource-name and model tables first, because the later loaders in
 * LoadSkillInfosFromDat turn resource ids into names through allResources. Start must also have
 * run, since it creates the skill dictionaries and every queue. Callers then queue visuals,
 * projectiles (Resultant), camera shakes, sounds, hits and delayed actor births. Each Update
 * counts down skill cooldowns and each queue's delay, shows items whose delay has run out and
 * drops interrupted ones. Hits end in DisplayHit, which tests mechanisms and actors against the
 * hit area and hands a FlutterResultSync to the result sync manager.
 */
using UnityEngine;
using System;
using System.IO;
using System.Text;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Unity calls Start before the first Update, which matters here: Update and every Add method use
/// lists that only Start creates.
/// </summary>
public class SkillManager : MonoBehaviour {
	#region /*-------------------------------存储对象------------------------------------*/

	/// <summary>
	/// Static and settable; LoadSkillPrefab joins it with "/" and a prefab name to form each skill
	/// prefab's download path.
	/// </summary>
	public static string SKILL_VISUAL_DIR = Resource.R_DIR + "/ef/sk";        // 技能动画文件需要读取的路径
	
	/// <summary>
	/// Doubles as a seen-set: LoadVisual and LoadModelVisuals add a name before its download
	/// starts, so the same prefab or model group is requested once until FreeSkillDatas clears the
	/// list.
	/// </summary>
	private List<string> skillPrefabNames;										// 技能动画名字

	/// <summary>
	/// Keyed by skill id. Entries are shared objects, so the cooldown changes made by Update and
	/// ResetSkillColdTime are what GetSkill callers see.
	/// </summary>
	private Dictionary<int, Skill> allSkills;									// 所有技能信息

	/// <summary>
	/// Each queue below has a to-remove partner. Items are collected there during a foreach and
	/// removed afterwards, because removing from a List while enumerating it throws.
	/// </summary>
	private List<Visual> visualEffects;											// 需要处理的视觉效果
	private List<Visual> visualToRemove;										// 需要移除的视觉效果

	private List<Resultant> resultantEffects;									// 需要处理的结果
	private List<Resultant> resultantToRemove;									// 需要移除的结果

	private List<Shack> shackEffects;											// 需要处理的震动
	private List<Shack> shackToRemove;											// 需要移除的震动

	private List<Sound> soundEffects;											// 需要处理的声音
	private List<Sound> soundToRemove;											// 需要移除的声音

	private List<Hit> hitEffects;												// 需要处理的攻击
	private List<Hit> hitToRemove;												// 需要移除的攻击

	/// <summary>
	/// Births wait here until their fDelay runs out, then go to the actor manager.
	/// </summary>
	private List<BornSync> actorBorn;											// 需要出生的角色
	private List<BornSync> actorBornToRemove;									// 需要移除的角色

	/// <summary>
	/// Grouped by the model name string resolved through GetResource, so an action whose model id
	/// is -1 or unknown is filed under the empty string.
	/// </summary>
	private Dictionary<string, List<Action>> allActions;						// 所有动作资料
	/// <summary>
	/// Templates keyed by visual id. The AddVisualEffect overloads and AddStrideEffect work on
	/// results of Visual.Clone, while DisplayResultant and GetVisualDuration read the stored
	/// entries directly.
	/// </summary>
	private Dictionary<int, Visual> allVisuals;									// 所有视觉效果
	private Dictionary<int, Effect> allEffects;									// 所有效果资料
	private Dictionary<int, Resultant> allResultants;							// 所有结果资料
	/// <summary>
	/// Created and filled by LoadAllResourcesFromDat, not by Start, so GetResource and the table
	/// loaders need LoadResources to have run.
	/// </summary>
	private Dictionary<int, string> allResources;								// 所有资源
	/// <summary>
	/// The key packs the existing buff id into the high 32 bits and adds the new buff id.
	/// GetBufConflict and LoadBufConflictFromDat each build it, and the two formulas must stay
	/// identical.
	/// </summary>
	private Dictionary<long, byte> allBufRelation;								// 所有BUF 相冲关系

	/// <summary>
	/// Also created only through LoadResources; SetMonsterModelInfo and AllModelInfo see null until
	/// then.
	/// </summary>
	private Dictionary<int, ModelInfo> allModelInfo;							// 所有模型属性

	public Dictionary<int, ModelInfo> AllModelInfo
	{ 
		get{ return allModelInfo;}
	}

    public Dictionary<int, string> AllResources{ get { return allResources; } }

	public static bool IsShowSkillDebug = false;
	#endregion

	#region /*-------------------------------加载数据------------------------------------*/

	/// <summary>
	/// Static, so it holds for every instance for the life of the process. LoadCommonPrefabs sets
	/// it before scanning, and FreeSkillDatas does not reset it.
	/// </summary>
	private static bool isHadLoadCommonPrefab = false;
    void Awake()
    {
        
    }

    /// <summary>
    /// Builds the skill tables and effect queues; allResources and allModelInfo are left to
    /// LoadResources.
    /// </summary>
    void Start()
    {
        allActions = new Dictionary<string, List<Action>>();
        allSkills = new Dictionary<int, Skill>();
        allVisuals = new Dictionary<int, Visual>();
        allEffects = new Dictionary<int, Effect>();
        allResultants = new Dictionary<int, Resultant>();

        visualEffects = new List<Visual>();
        visualToRemove = new List<Visual>();
        resultantEffects = new List<Resultant>();
        resultantToRemove = new List<Resultant>();
        shackEffects = new List<Shack>();
        shackToRemove = new List<Shack>();
        soundEffects = new List<Sound>();
        soundToRemove = new List<Sound>();
        hitEffects = new List<Hit>();
        hitToRemove = new List<Hit>();

        actorBorn = new List<BornSync>();
        actorBornToRemove = new List<BornSync>();

        skillPrefabNames = new List<string>();
        // skillsHadLoadedVisuals is declared further down; LoadSkillVisual needs it, so that call
        // also has to wait for Start.
        skillsHadLoadedVisuals = new List<int>();

        allBufRelation = new Dictionary<long, byte>();
    }

	/// <summary>
	/// Sets the monster model info.
	/// </summary>
	/// <param name="model">Model.</param>
	/// <param name="baseMonster">Base monster.</param>
	public void SetMonsterModelInfo(int model, ref BaseMonster baseMonster)
	{
		if(baseMonster == null)
			return;

		// allModelInfo is null until LoadResources runs, so this lookup needs it. An unknown model
		// leaves the monster's fields unchanged.
		if(allModelInfo.ContainsKey(model))
		{
			ModelInfo mInfo = allModelInfo[model];
			if(mInfo == null)
				return;
			baseMonster.fRadius = mInfo.fRadius;
			baseMonster.iMatrType = mInfo.iMatrType;
			baseMonster.iDieType = mInfo.iDieType;
			baseMonster.iDieVisual = mInfo.iDieVisual;
			baseMonster.fDieDist = mInfo.fDieDist;
			baseMonster.fMoveSpeed = mInfo.fMoveSpeed;
		}
	}

	/// <summary>
	/// Sets the control object.
	/// </summary>
	/// <param name="control">Control.</param>
	public void SetControlObject(Control control)
	{

	}

    /// <summary>
    /// Cooldowns count down first. A value can end slightly below zero: 0.01 left with a 0.016
    /// frame leaves -0.006, and the &gt; 0 check then stops further counting.
    /// </summary>
    void Update()
    {
        foreach (var item in allSkills.Values)
        {
            if (item.fCurColdTime > 0)
            {
                item.fCurColdTime -= Time.deltaTime;
            }
        }

        // The order of these calls matters. Visuals shown by UpdateVisualEffect add sounds and
        // shakes through DisplayVisual, and those lists are walked later in the same frame, so a
        // sound or shake with no delay starts without waiting an extra frame.
        UpdateMonsterBorn();
        UpdateVisualEffect();
        UpdateResultantEffect();
        UpdateShackEffect();
        UpdateSoundEffect();
        UpdateHitEffect();
    }

	/// <summary>
	/// Interrupts the skill.
	/// </summary>
	/// <param name="attack">attack sync object</param>
	public void InterruptSkill(AttackSync attack)
	{
		// Queued entries are matched on caster role id, attack number and skill id.
		if(attack == null || attack.skill == null)
			return;


		// A skill with a projectile has its pending Resultant flagged instead of a hit. Only the
		// first match in either list is flagged, and UpdateResultantEffect or UpdateHitEffect
		// drops it on its next pass.
		if(attack.skill.isHasRes)
		{
			foreach (var r in resultantEffects) 
			{
				if(r.hit.lCastRole == attack.lRoleId && r.hit.iAttackNumber == attack.iAttackNumber && r.hit.iSkillID == attack.iSkillId)
				{
					r.isInterrupt = true;
					break;
				}
			}
		}
		else
		{
			foreach (var r in hitEffects) 
			{
				if(r.lCastRole == attack.lRoleId && r.iAttackNumber == attack.iAttackNumber && r.iSkillID == attack.iSkillId)
				{
					r.isToRemove = true;
					break;
				}
			}
		}

		// Every matching delayed visual is flagged, not just the first. Visuals already on screen
		// are not touched, because they have left this queue.
		foreach (var i in visualEffects) 
		{
			if(i.lCastRole == attack.lRoleId && i.iAttackNumber == attack.iAttackNumber && i.iSkillId == attack.iSkillId)
			{
				i.isToRemove = true;
            }
		}
	}

	/// <summary>
	/// Add a monster to the queue.
	/// </summary>
	/// <param name="syncState">Synchronize state.</param>
	public void AddActorBornSync(BornSync syncState)
	{
		// Even a zero delay waits for the next Update, where it is counted down and handed over.
		actorBorn.Add(syncState);
	}

	/// <summary>
	/// Adds the resultant effect.
	/// </summary>
	/// <param name="res">Res.</param>
	public void AddResultantEffect(Resultant res)
	{
		// A delay of zero or less skips the queue and fires now; otherwise UpdateResultantEffect
		// counts fTriggerDelay down each frame.
		if(res.fTriggerDelay <= 0)
		{
			DisplayResultant(res);
		}else
		{
			resultantEffects.Add(res);
		}
	}

	/// <summary>
	/// Adds the sound effect.
	/// </summary>
	/// <param name="sound">Sound.</param>
	/// <param name="speak">Speak.</param>
	public void AddSoundEffect(Sound sound, GameObject speak)
	{
        // The bool test on speak uses Unity's object check, so a destroyed GameObject is rejected
        // in the same way as null.
        if (sound == null || sound.strName.Length == 0 || !speak)
        {
            return;
        }
        // The speaker ties the sound's life to that object: UpdateSoundEffect stops a playing
        // sound once its speaker is gone.
        sound.speaker = speak;
        soundEffects.Add(sound);		
	}

	/// <summary>
	/// Adds the shack effect.
	/// </summary>
	/// <param name="shack">Shack.</param>
	/// <param name="pos">Position</param>
	public void AddShackEffect(Shack shack, Vector3 pos)
	{
		// Nothing is queued while the player transform is unset.
		if(PlayerManager.playerPos == null)
			return;
		
		float dist = Vector3.Magnitude(pos - PlayerManager.playerPos.position);

		// Uses full 3D distance, height included. An offset of (3, 0, 4) gives 5 and queues; (6,
		// 0, 3) gives about 6.7 and is dropped.
		if(dist < 6.5f)
		{
			shackEffects.Add(shack);
		}
	}

	/// <summary>
	/// Adds the visual effect.
	/// </summary>
	/// <param name="id">Identifier.</param>
	/// <param name="parent">Parent.</param>
	/// <param name="blindType">Blind type.</param>
	/// <param name="delay">Delay.</param>
	/// <param name="duration">Duration.</param>
	public string AddVisualEffect(int id, GameObject parent, EBlindType blindType, float delay = 0, float duration = 0, AttackSync att = null)
	{
		// Unknown ids return an empty string and queue nothing, so callers can treat the empty
		// result as "not shown".
		if(allVisuals.ContainsKey(id))
		{
			Visual vis = Visual.Clone(allVisuals[id]);
			vis.fDelay = delay;
			vis.parent = parent;
			vis.iBlndType = blindType;
            // parent is dereferenced here, so a live parent is required whenever the id is known.
            MilitaryState parentScript = parent.GetComponent<MilitaryState>();
            vis.parentScript = parentScript;

			// A parent with MilitaryState sets the scale and can veto the effect. When
			// ShowSkillEffect is false the method returns an empty string before anything is
			// queued or shown.
			if(parentScript != null)
			{
				vis.fSize = parentScript.VisualScale;
				
				if(!parentScript.ShowSkillEffect)
					return string.Empty;
			}

			// Tagging the visual with the attack lets InterruptSkill find and cancel it, and lets
			// DisplayVisual hand it to the caster's MilitaryState.
			if(att != null)
			{
				vis.lCastRole = att.lRoleId;
				vis.iAttackNumber = att.iAttackNumber;
				vis.iSkillId = att.iSkillId;
			}

			// Zero keeps the template's duration; any other value, negative included, replaces it.
			if(duration != 0)
			{
				vis.fDuration = duration;
			}

			// Non-positive delays display at once; the rest wait in visualEffects.
			if (delay <= 0) 
			{
				DisplayVisual (vis);
			}
			else
			{
				visualEffects.Add (vis);
			}
			return vis.strModel;
		}else
		{
			return string.Empty;
		}
	}

	/// <summary>
	/// Adds the visual effect.
	/// </summary>
	/// <param name="id">Identifier.</param>
	/// <param name="pos">Position.</param>
	/// <param name="size">Size.</param>
	/// <param name="delay">Delay.</param>
	/// <param name="duration">Duration.</param>
	public string AddVisualEffect(int id, Vector3 pos, float size, float delay = 0, float duration = -1)
	{
		// World-position variant. It has no parent, takes an explicit size, and uses -1 instead of
		// 0 as the sentinel for keeping the template duration.
		if(allVisuals.ContainsKey(id))
		{
			Visual visual = Visual.Clone(allVisuals[id]);
			visual.fDelay = delay;
			visual.parent = null;
			visual.bornPos = pos;
			visual.fSize = size;
			
			if(duration != -1)
			{
				visual.fDuration = duration;
			}

			if (delay <= 0)
			{
				DisplayVisual (visual);
			}
			else
			{
				visualEffects.Add (visual);
			}
			return visual.strModel;
		}else
		{
			return string.Empty;
		}
	}

	/// <summary>
	/// Adds the visual effect.
	/// </summary>
	/// <param name="id">Identifier.</param>
	/// <param name="pos">Position.</param>
	/// <param name="delay">Delay.</param>
	/// <param name="duration">Duration.</param>
	public string AddVisualEffect(int id, Vector3 pos, float delay = 0, float duration = -1)
	{
		// Same as the sized overload, except that fSize stays whatever the clone carries.
		if(allVisuals.ContainsKey(id))
		{
			Visual visual = Visual.Clone(allVisuals[id]);
			visual.fDelay = delay;
			visual.parent = null;
			visual.bornPos = pos;
			
			if(duration != -1)
			{
				visual.fDuration = duration;
			}
			
			if (delay <= 0)
			{
				DisplayVisual (visual);
			}
			else
			{
				visualEffects.Add (visual);
			}
			return visual.strModel;
		}else
		{
			return string.Empty;
		}
	}

	/// <summary>
	/// 加入已经载入视觉特效
	/// </summary>
	/// <param name="vis">视觉特效</param>
	public void AddVisualEffect(Visual vis)
	{
		if(vis == null)
			return ;
		
		// Takes a visual the caller has already built and honours that visual's own fDelay.
		if (vis.fDelay <= 0)
		{
			DisplayVisual (vis);
		}
		else
		{
			visualEffects.Add (vis);
		}
	}

	/// <summary>
    /// 添加技能脚步对应特效
	/// </summary>
	/// <param name="id">模型ID</param>
	/// <param name="parent">父节点</param>
	/// <param name="size">大小</param>
	/// <returns></returns>
    public string AddStrideEffect(int id, GameObject parent, float size = 1)
	{
		// Always shown at once. Stride effects get no delay and no attack tag, so InterruptSkill
		// cannot cancel them.
		if(allVisuals.ContainsKey(id))
		{
			Visual vis = Visual.Clone(allVisuals[id]);
            vis.fSize = size;
            vis.parent = parent;

            DisplayVisual(vis);
			return vis.strModel;
		}else
		{
			return string.Empty;
		}
	}

    /// <summary>
    /// 获取视觉效果时长
    /// </summary>
    /// <param name="id"></param>
    /// <returns></returns>
    public float GetVisualDuration(int id)
    {
        // Reads the stored template, so duration overrides passed to AddVisualEffect are not
        // reflected. Unknown ids give 0.
        if (allVisuals.ContainsKey(id))
        {
            return allVisuals[id].fDuration;
        }
        else
        {
            return 0.0f;
        }
    }

	/// <summary>
	/// Adds the attack effect.
	/// </summary>
	/// <param name="hit">Hit.</param>
	public void AddHitEffect(Hit hit)
	{
		// Delayed hits wait in hitEffects, where IsExistHit, RemoveHit and DisableAttack can still
		// reach them.
		if(hit.fDelay <= 0)
		{
			DisplayHit(hit);
		}else
		{
			hitEffects.Add(hit);
		}
	}

	/// <summary>
	/// Disables the attack.
	/// </summary>
	/// <param name="skill">Skill.</param>
	/// <param name="attack">Attack.</param>
	public void DisableAttack(int role, int skill, int attack)
	{
		// Only the first matching queued hit is disabled, and likewise the hit carried by the
		// first matching pending projectile; DisplayHit then returns early for them. Hits already
		// displayed are unaffected.
		foreach (var h in hitEffects) 
		{
			if(h.lCastRole == role && h.iAttackNumber == attack && h.iSkillID == skill)
			{
				h.isAttackDisable = true;
				break;
			}
		}
		foreach (var r in resultantEffects) 
		{
			// Pending projectiles that carry no hit are passed over.
			if (r.hit == null)
			{
				continue;
			}
			if(r.hit.lCastRole == role && r.hit.iAttackNumber == attack && r.hit.iSkillID == skill)
			{
				r.hit.isAttackDisable = true;
				break;
			}
		}
	}

	/// <summary>
	/// Clears the common prefabs.
	/// </summary>
	public void ClearCommonPrefabs()
	{
		// Delegates to the downloader. isHadLoadCommonPrefab is not reset, so LoadCommonPrefabs
		// will not reload these prefabs afterwards.
		Control.downloader.DelCommonVisualObject();
	}
	
	/// <summary>
	/// Removes all skill datas.
	/// </summary>
	public void FreeSkillDatas()
	{
		// Empties the skill tables and pending queues so that LoadSkillInfosFromDat can refill
		// them. Resource names, model info and pending actor births are kept.
		allSkills.Clear();
		
		allActions.Clear();
		allVisuals.Clear();
		allResultants.Clear();
		allEffects.Clear();
		
		visualEffects.Clear();
		visualToRemove.Clear();
		resultantEffects.Clear();
		resultantToRemove.Clear();
		shackEffects.Clear();
		shackToRemove.Clear();
		soundEffects.Clear();
		soundToRemove.Clear();
		hitEffects.Clear();
		hitToRemove.Clear();
		
		// Clearing these seen-lists lets the next LoadSkillVisual or LoadVisual call request the
		// same prefabs again.
		skillsHadLoadedVisuals.Clear();
		skillPrefabNames.Clear();

		allBufRelation.Clear();
	}

	void OnApplicationQuit()
	{
		// These two can still be null if LoadResources never ran, hence the checks.
		if(allResources != null)
		{
			allResources.Clear();
		}
		
		if(allModelInfo != null)
		{
			allModelInfo.Clear();
		}
	}	

	/// <summary>
	/// Gets the resultant.
	/// </summary>
	/// <returns>The resultant.</returns>
	/// <param name="resultant">Resultant.</param>
	public Resultant GetResultant(int resultant)
	{
		// Returns the result of Resultant.Clone so the caller can set per-cast fields; unknown ids
		// give null.
		if(allResultants.ContainsKey(resultant))
		{
			return Resultant.Clone(allResultants[resultant]);
		}
		
		return null;
	}

	/// <summary>
	/// Gets the skill.
	/// </summary>
	/// <returns>The skill.</returns>
	/// <param name="_skillId">Skill identifier.</param>
    public Skill GetSkill(int _skillId)
	{
		// Returns the stored Skill object itself; unknown ids give null.
		if(allSkills.ContainsKey(_skillId))
		{
			return allSkills[_skillId];
		}
		
		return null;
	}
	
	/// <summary>
	/// Gets the skill range.
	/// </summary>
	/// <returns>The skill range.</returns>
	/// <param name="_skillId">Skill identifier.</param>
	public float GetSkillRange(int _skillId)
	{
		// -1 marks an unknown skill.
		if(allSkills.ContainsKey(_skillId))
		{
			return allSkills[_skillId].fAttackRange;
		}else
		{
			return -1;
		}
	}

    /// <summary>
    /// Gets all skills.
    /// </summary>
    /// <returns>All skills.</returns>
    public Dictionary<int, Skill> GetSkills()
    {
        // Returns the live dictionary, so any change a caller makes also changes this manager's
        // table.
        return allSkills;
    }

	/// <summary>
	/// Gets the buf conflict.
	/// </summary>
	/// <returns>7 no conflict; 6 replace; 5 upgrade; 4 share;  3 buf result delete other; 2 buf effect share; 1 all share; 0 all conflict</returns>
	public byte GetBufConflict(int hadBuf, int newBuf)
	{
		// For example, hadBuf 3 and newBuf 7 give 3 * 2^32 + 7 = 12884901895. Pairs that are not
		// in the table return 1.
		long key = ((long)hadBuf << 32) + newBuf;
		if(allBufRelation.ContainsKey(key))
		{
			return allBufRelation[key];
		}else
		{
			return 1;
		}
	}

	/// <summary>
	///  Gets the skill cold time.
	/// </summary>
	/// <returns>The skill cold time.</returns>
	/// <param name="skillId">Skill identifier.</param>
	public float GetSkillColdTime(int skillId)
	{
		// -1 marks an unknown skill; otherwise the result is the full cooldown, not the time left.
		if(!allSkills.ContainsKey(skillId))
			return -1;

		return allSkills[skillId].fColdTime;
	}

	/// <summary>
	/// Loads the skill infos from dat.
	/// </summary>
	/// <param name="finish">If set to <c>true</c> finish.</param>
    public void LoadSkillInfosFromDat(ref string finish)
	{
		// check keeps the starting text. Each loader writes an error message into finish on a read
		// error, and once finish differs the remaining loaders are skipped. A loader that finds no
		// file leaves finish alone, so a missing table does not stop the chain.
		string check = finish;
		if(check == finish) LoadAllResultantsFromDat(ref finish);
		if(check == finish) LoadAllEffectsFromDat(ref finish);
		if(check == finish) LoadAllSkillsFromDat(ref finish);
		if(check == finish) LoadAllActionsFromDat(ref finish);
		if(check == finish) LoadAllVisualsFromDat(ref finish);
		if(check == finish) LoadBufConflictFromDat(ref finish);
	}

	/// <summary>
	/// Loads all model inf from dat.
	/// </summary>
	/// <param name="finish">If set to <c>true</c> finish.</param>
	private void LoadModelInfFromDat(ref string finish)
	{
		// Rebuilt from scratch on each call: the table is created if needed, then cleared.
		if(allModelInfo == null)
			allModelInfo = new Dictionary<int, ModelInfo>();

		allModelInfo.Clear();

		// Every table loader opens its file this way and then reads fields strictly in file order.
		// Each Get call, including those whose value is discarded, must stay in sequence, or every
		// later field shifts.
		FileIO file = new FileIO("d", "ti_moxing.dat", true);

		if (file.CheckFile())
		{
			try
			{
				// The row count is read as a short.
				int length = file.GetShort();
				for (int i=0; i<length; i++)
				{
					ModelInfo model = new ModelInfo();

					model.iModel = file.GetInt();
					// A string and, two reads later, a float are read only to keep the position in
					// the row.
					file.GetString();
					model.fRadius = file.GetFloat();
					file.GetFloat();
					model.fMoveSpeed = file.GetFloat();
					model.iMatrType = file.GetByte();
					model.iDieType = file.GetByte();
					model.iDieVisual = file.GetInt();
					model.fDieDist = file.GetFloat();

					// Duplicate model ids keep the first row.
					if(allModelInfo.ContainsKey(model.iModel))
						continue;

					allModelInfo.Add(model.iModel, model);
				}
			}
			catch (Exception)
			{
				// A read error stops the loop; rows already added stay in the table. The other
				// loaders follow the same pattern.
				finish = "读取ti_moxing时出错";
			}
		}else
		{
			// A missing file is reported here as an error, which keeps LoadResources from marking
			// itself done.
			finish = "读取ti_moxing时出错,没有找到该文件!";
		}
	}

	/// <summary>
	/// Loads all actions from dat.
	/// </summary>
	/// <param name="finish">If set to <c>true</c> finish.</param>
	private void LoadAllActionsFromDat(ref string finish)
	{
		// Needs allResources: model and action names come from GetResource, which gives an empty
		// string for -1 or unknown ids.
		FileIO file = new FileIO("d", "ti_jineng_dongzuo.dat", true);
		if (file.CheckFile())
		{
			try
			{
				int length = file.GetShort();
				for (int i=0; i<length; i++)
				{
					Action action = new Action();
					action.iModel = file.GetInt();
					action.strModel = GetResource(action.iModel);
					action.iActionId = file.GetInt();
					action.strName = GetResource(action.iActionId);
					action.fLength = file.GetFloat();
					action.fInjuryTrigger = file.GetFloat();		
					action.fResultantTrigger = file.GetFloat();			
					action.fInterruptTrigger = file.GetFloat();
					action.firVis = file.GetInt();
					action.firVisDelay = file.GetFloat();
					action.secVis = file.GetInt();
					action.secVisDelay = file.GetFloat();
					action.thrVis = file.GetInt();
					action.thrVisDelay = file.GetFloat();

					// Each action owns its own Sound; DisplayAction plays a Sound.Clone of it.
					action.sound = new Sound();
					action.sound.strName = GetResource(file.GetInt());
					action.sound.fDelay = file.GetFloat();
					action.sound.fDuration = file.GetFloat();

					file.GetString();
					
					// Rows for one model accumulate in file order, and GetAction returns the first
					// row whose id or name matches.
					if(!allActions.ContainsKey(action.strModel))
					{
						allActions.Add(action.strModel, new List<Action>());
					}

					allActions[action.strModel].Add(action);
				}
			}
			catch (Exception)
			{
				finish = "加载ti_jineng_dongzuo表时出错";
			}
		}
		// On a missing file finish is left untouched, so LoadSkillInfosFromDat carries on to the
		// next table.
		file.Close();
	}

	/// <summary>
	/// Loads all effects from dat.
	/// </summary>
	/// <param name="finsish">If set to <c>true</c> finsish.</param>
	private void LoadAllEffectsFromDat(ref string finsish)
	{
		// Duplicate effect ids keep their first row. strIcon is resolved through GetResource.
		FileIO file = new FileIO("d", "ti_jineng_xiaoguo.dat", true);
		if (file.CheckFile())
		{
			try
			{
				int length = file.GetShort();
				for (int i=0; i<length; i++)
				{
					Effect effect = new Effect();
					effect.iEffectId = file.GetInt();
					effect.strName = file.GetString();
					effect.type = (EEffectType)file.GetByte();
					effect.smallType = file.GetByte();
					effect.firFormula = file.GetByte();
					effect.firProperty = (EMiliAttr)file.GetByte();
					effect.fFirCardinal = file.GetFloat();
					effect.fFirVariable = file.GetFloat();
					effect.secFormula = file.GetByte();
					effect.secProperty = (EMiliAttr)file.GetByte();
					effect.fSecCardinal = file.GetFloat();
					effect.fSecVariable = file.GetFloat();
					effect.mechanic = file.GetByte();		
					effect.bufferLevel = file.GetByte();	
					effect.maxTimes = file.GetByte();		
					effect.fInterval = file.GetFloat();		
					effect.strIcon = GetResource(file.GetInt());	
					effect.iLastingVisual = file.GetInt();
					effect.iStartVisual = file.GetInt();
					effect.iEndVisual = file.GetInt();
					effect.fInitVelocity = file.GetFloat();		
					effect.fAcceleration = file.GetFloat();		
					effect.fMaxDisplacement = file.GetFloat();
					effect.iContinuedAction = file.GetInt();	
					effect.iEndAction = file.GetInt();			

					// A second formula byte of 255 means there is no second effect; any other
					// value, 0 included, sets isHasSecAffect.
					effect.isHasSecAffect = effect.secFormula == 255? false : true;

					// Three ints and the trailing string are read only to stay aligned with the
					// row layout.
					file.GetInt();
					file.GetInt();
					file.GetInt();

					file.GetString();
					
					if(!allEffects.ContainsKey(effect.iEffectId))
					{
						allEffects.Add(effect.iEffectId, effect);
					}
				}
			}
			catch (Exception)
			{
				finsish = "加载ti_jineng_xiaoguo表时出错";
			}
		}
		file.Close();
	}

	/// <summary>
	/// Loads all resultants from dat.
	/// </summary>
	/// <param name="finsish">If set to <c>true</c> finsish.</param>
	private void LoadAllResultantsFromDat(ref string finsish)
	{
		FileIO file = new FileIO("d", "ti_jineng_touzhiwu.dat", true);
		if (file.CheckFile())
		{
			try
			{
				int length = file.GetShort();
				for (int i=0; i<length; i++)
				{
					Resultant res = new Resultant();
					res.iResultantId = file.GetInt();
					file.GetString();
					res.trajectory =(ETrajectory)file.GetByte();
					// Only the byte value 2 sets isPenetrate; 0, 1 or any other value leaves it
					// false.
					res.isPenetrate = file.GetByte() == 2;
					res.iMaxTime = file.GetByte();
					res.fInterval = file.GetFloat();
					res.fVelocity = file.GetFloat();
					res.fRadius = file.GetFloat();
					res.fAngle = file.GetFloat();
					res.fBorder = file.GetFloat();
					res.fAcceleration = file.GetFloat();
					res.fMaxDisplacement = file.GetFloat();
					res.iPeltVisual = file.GetInt();
					res.iAoeVisual = file.GetInt();
					res.iGuideAction = file.GetInt();
					res.iEndAction = file.GetInt();
				
					file.GetString();
					
					if(!allResultants.ContainsKey(res.iResultantId))
					{
						allResultants.Add(res.iResultantId, res);
					}
				}
			}
			catch (Exception)
			{
				finsish = "加载ti_jineng_touzhiwu表时出错";
			}
		}
		file.Close();
	}

	/// <summary>
	/// Loads all resources from dat.
	/// </summary>
	/// <param name="finsish">If set to <c>true</c> finsish.</param>
	private void LoadAllResourcesFromDat(ref string finsish)
	{
		// Rebuilt on each call. Each row holds an id, an int that is read and discarded, then the
		// name string.
		if(allResources == null)
			allResources = new Dictionary<int, string>();

		allResources.Clear();

		FileIO file = new FileIO("d", "ti_sucai.dat", true);
		if (file.CheckFile())
		{
			try
			{
				int length = file.GetShort();
				for (int i=0; i<length; i++)
				{
					int id = file.GetInt();
					file.GetInt();
					string resource = file.GetString();

					// Duplicate ids keep their first name.
					if(!allResources.ContainsKey(id))
					{
						allResources.Add(id, resource);
					}
				}
			}
			catch (Exception)
			{
				finsish = "加载ti_sucai表时出错";
			}
		}else
		{
			// A missing file counts as an error, which keeps LoadResources from marking itself
			// done.
			finsish = "加载ti_sucai表时出错,没有找文件";
		}

		file.Close();
	}


    /// <summary>
    /// Static, while allResources is per instance. It is set only when both loads report no error,
    /// so a failed load is retried on the next call.
    /// </summary>
    private static bool hadLoadResouces = false;		// 是否已经载入过了
	/// <summary>
	/// Loads the resources.
	/// </summary>
	public void LoadResources()
	{
        if (hadLoadResouces)
                return;

		string finish = string.Empty;
		// Both loads share finish. The model table is still read after a resource error, and
		// either error leaves finish non-empty.
		LoadAllResourcesFromDat(ref finish);
		
		if (finish.Length > 0)
		{
		}

		LoadModelInfFromDat(ref finish);
		
		if(finish.Length > 0)
		{
		}

		if(finish == string.Empty)
		{
            hadLoadResouces = true;	
		}

	}

    /// <summary>
    /// Loads all skills from dat.
    /// </summary>
    /// <param name="finsish">If set to <c>true</c> finsish.</param>
    private void LoadAllSkillsFromDat(ref string finsish)
    {
        // Reads the widest row of these tables; the read order below is the file's column order.
        FileIO file = new FileIO("d", "ti_jineng.dat", true);
        if (file.CheckFile())
        {
            try
            {
                int length = file.GetShort();
                for (int i = 0; i < length; i++)
                {
                    Skill skill = new Skill();
                    skill.isHasRes = false;
                    skill.iSkillId = file.GetInt();
                    skill.strName = file.GetString();
                    int resId = file.GetInt();
                    // Looks the icon up directly rather than through GetResource; an unknown id
                    // leaves strIcon at its default.
                    if (allResources.ContainsKey(resId))
                    {
                        skill.strIcon = allResources[resId];
                    }
                    skill.releaseType = Skill.GetRealeaseType(file.GetByte());
                    skill.iLevelNeed = file.GetByte();
                    // The byte flags decode differently: dodge is true on 1, while interrupt (a
                    // few reads on) is true on 0. If both columns hold 1, the skill is dodgeable
                    // but not interruptible.
                    skill.isCanBeDodge = file.GetByte() == 1;
                    skill.bigType = file.GetByte();
                    skill.targetType = file.GetByte();
                    skill.fAttackRange = file.GetFloat();
                    skill.fChargeTime = file.GetFloat();
                    skill.isCanBeInterr = file.GetByte() == 0;
                    // These columns are stored as floats and truncated to int: 12.9 becomes 12,
                    // and -0.5 becomes 0.
                    skill.iDepletionRadix = (int)file.GetFloat();
                    skill.iDepletionRatio = (int)file.GetFloat();
                    skill.fColdTime = file.GetFloat();
                    skill.iFirActionSkill = file.GetInt();
                    skill.iSecActionSkill = file.GetInt();
                    skill.iThrActionSkill = file.GetInt();
                    skill.iFirBatterSkill = file.GetInt();
                    skill.iSecBatterSkill = file.GetInt();
                    skill.iThrBatterSkill = file.GetInt();
                    skill.iForBatterSkill = file.GetInt();
                    skill.iFifBatterSkill = file.GetInt();
                    skill.triggerType = file.GetByte();
                    skill.fTriggerPro = file.GetFloat();
                    skill.iResultant = file.GetInt();

                    // -1 means no projectile. Any other id sets isHasRes, which InterruptSkill and
                    // LoadSkillVisual use to choose the projectile path.
                    if (skill.iResultant != -1)
                    {
                        skill.isHasRes = true;
                    }
                    skill.hitType = file.GetByte();
                    skill.fHitRadius = file.GetFloat();
                    skill.fHitAngle = file.GetFloat();
                    skill.iFirEffect = file.GetInt();
                    skill.fFirEffectPro = file.GetFloat();
                    skill.iSecEffect = file.GetInt();
                    skill.fSecEffectPro = file.GetFloat();
                    skill.iThrEffect = file.GetInt();
                    skill.fThrEffectPro = file.GetFloat();
                    skill.iChargeAction = file.GetInt();
                    skill.iCastAction = file.GetInt();
                    skill.iHitAction = file.GetInt();
                    skill.iChargeVisual = file.GetInt();
                    skill.iCastVisual = file.GetInt();
                    skill.iStrideVisual = file.GetInt();
                    skill.iStrideLevel = file.GetByte();
                    skill.isPlayMaterialSound = file.GetByte() == 1 ? true : false;
                    // A bigType of 3 or less marks a skill as cacheable.
                    skill.isCanToCache = skill.bigType <= 3 ? true : false;
                    file.GetString();
                    if (!allSkills.ContainsKey(skill.iSkillId))
                    {
                        allSkills.Add(skill.iSkillId, skill);
                    }
                }
            }
            catch (Exception)
            {
                finsish = "加载ti_jineng表时出错";
            }
        }
        file.Close();
    }

	/// <summary>
	/// Loads all visuals from dat.
	/// </summary>
	/// <param name="finsish">If set to <c>true</c> finsish.</param>
	private void LoadAllVisualsFromDat(ref string finsish)
	{
		// Each visual bundles its own Sound and Shack, read from the same row; DisplayVisual and
		// DisplayResultant clone these for each use.
		FileIO file = new FileIO("d", "ti_jineng_texiao.dat", true);
		if (file.CheckFile())
		{
			try
			{
				int length = file.GetShort();
				for (int i=0; i<length; i++)
				{
					Visual visual = new Visual();
					visual.iVisualId = file.GetInt();
					visual.strModel = GetResource(file.GetInt());
					visual.pos = file.GetByte();
					visual.fDuration = file.GetFloat();

					visual.sound = new Sound();
					visual.sound.strName = GetResource(file.GetInt());
					visual.sound.fDelay = file.GetFloat();
					visual.sound.fDuration = file.GetFloat();
					
					visual.shack = new Shack();
					visual.shack.fDelay = file.GetFloat();
					visual.shack.fAmplitude = file.GetFloat();
					// The shake count is stored as a float and truncated, so 3.7 becomes 3.
					visual.shack.iTimes = (int)file.GetFloat();
					visual.shack.fDuration = file.GetFloat();

					file.GetString();
					
					if(!allVisuals.ContainsKey(visual.iVisualId))
					{
						allVisuals.Add(visual.iVisualId, visual);
					}
				}
			}
			catch (Exception)
			{
				finsish = "加载ti_jineng_texiao表时出错";
			}
		}
		file.Close();
	}

	/// <summary>
	/// Loads the buf conflict from dat.
	/// </summary>
	/// <param name="finsish">If set to <c>true</c> finsish.</param>
	private void LoadBufConflictFromDat(ref string finsish)
	{
		// Each row holds an existing buff id, a new buff id and a relation byte.
		FileIO file = new FileIO("d", "ti_jineng_chongtu.dat", true);
		if (file.CheckFile())
		{
			try
			{
				int length = file.GetShort();
				for (int i=0; i<length; i++)
				{
					int hadBufId = file.GetInt();
					int newBufId = file.GetInt();
					byte conflict = file.GetByte();

					// Uses the same packing as GetBufConflict; a duplicated pair keeps its first
					// byte.
					long key = ((long)hadBufId << 32) + newBufId;

					if(!allBufRelation.ContainsKey(key))
					{
						allBufRelation.Add(key, conflict);
					}
				}
			}
			catch (Exception)
			{
				finsish = "加载ti_jineng_chongtu表时出错";
			}
		}
		file.Close();
	}

	/// <summary>
	/// Loads the skill visuals. 
	/// 循环调用以下方法
	/// </summary>
	public void LoadSkillVisuals(Message msg)
	{
		// Message layout: a short count followed by that many int skill ids, read in order.
		short length = msg.GetShort();
        for (int i = 0; i < length; i++)
        {
            int skillId = msg.GetInt();
            LoadSkillVisual(skillId);
        }
	}

	/// <summary>
	/// 将技能相关的视觉和音效文件缓存
	/// </summary>
    public void LoadSkillVisual(int skill)
    {
        // -1 is ignored, and unknown skills are skipped without being marked.
        if (-1 == skill) return;
        if (allSkills.ContainsKey(skill))
        {
            // The skill is marked before its parts load, so a second request never walks it again,
            // even while its downloads are still running.
            if (skillsHadLoadedVisuals.Contains(skill))
                return;

            skillsHadLoadedVisuals.Add(skill);

            if (allSkills[skill].isHasRes)
            {
                LoadResultantVisuals(allSkills[skill].iResultant);
            }

            // Requests the stride, cast and charge visuals, plus the visuals of up to three
            // effects; each callee filters out -1 entries.
            LoadVisual(allSkills[skill].iStrideVisual);
            LoadVisual(allSkills[skill].iCastVisual);
            LoadVisual(allSkills[skill].iChargeVisual);
            LoadEffectVisuals(allSkills[skill].iFirEffect);
            LoadEffectVisuals(allSkills[skill].iSecEffect);
            LoadEffectVisuals(allSkills[skill].iThrEffect);
        }
    }
	/// <summary>
	///  将效果相关的视觉和音效文件缓存
	/// </summary>
	/// <param name="effect">Effect.</param>
	private void LoadEffectVisuals(int effect)
	{
        // Starts downloads for the lasting, start and end visuals of one effect.
        if (-1 == effect) return;
        if (allEffects.ContainsKey(effect))
        {
            LoadVisual(allEffects[effect].iLastingVisual);
            LoadVisual(allEffects[effect].iStartVisual);
            LoadVisual(allEffects[effect].iEndVisual);
        }
	}

	/// <summary>
	/// Skill ids whose visuals have already been requested; created in Start and cleared by
	/// FreeSkillDatas.
	/// </summary>
	List<int> skillsHadLoadedVisuals;  // 已经被加载的视觉组
	/// <summary>
	/// Loads the model visuals.
	/// </summary>
	/// <param name="model">动作组</param>
	public void LoadModelVisuals(string model)
	{
        // Null, empty and "-1" model names are ignored.
        if (model == null || model == string.Empty || "-1" == model)
        {
            return;
        }
        if (!allActions.ContainsKey(model) || allActions[model] == null)
        {
            return;
        }
        // Model names share skillPrefabNames with prefab names, so a single entry marks either one
        // as handled.
        if (skillPrefabNames.Contains(model))
        {
            return;
        }
        skillPrefabNames.Add(model);

        // Requests the three visuals of every action filed under the model.
        foreach (var item in allActions[model])
        {
            LoadVisual(item.firVis);
            LoadVisual(item.secVis);
            LoadVisual(item.thrVis);
        }
	}

	/// <summary>
	///  将远程技能相关的视觉和音效文件缓存
	/// </summary>
	/// <param name="resultant">Resultant.</param>
	private void LoadResultantVisuals(int resultant)
	{
        // Requests the iAoeVisual and iPeltVisual prefabs of one projectile; -1 and unknown ids do
        // nothing.
        if (-1 == resultant) return;
        if (allResultants.ContainsKey(resultant))
        {
            LoadVisual(allResultants[resultant].iAoeVisual);
            LoadVisual(allResultants[resultant].iPeltVisual);
        }
	}

	/// <summary>
	/// Loads the visual.
	/// 只缓存不显示
	/// </summary>
	/// <param name="visual">Visual.</param>
	public void LoadVisual(int visual)
	{
        if (-1 == visual) return;
        // The template must exist and name a prefab. An empty name is what GetResource returned
        // for a -1 or unknown id.
        if (allVisuals.ContainsKey(visual)
            && null != allVisuals[visual]
            && "" != allVisuals[visual].strModel
            && "-1" != allVisuals[visual].strModel)
        {
            // if loaded allVisuals[visual].strModel skillPrefabNames will contains it...

            if (!skillPrefabNames.Contains(allVisuals[visual].strModel))
            {
                // The name is recorded before the coroutine starts, so a repeat call in the same
                // frame does not start a second download.
                skillPrefabNames.Add(allVisuals[visual].strModel);
                StartCoroutine(LoadSkillPrefab(allVisuals[visual].strModel));
            }
        }
	}

    /// <summary>
    /// Same as the id version, but for a prefab name given directly.
    /// </summary>
    public void LoadVisual(string visual)
    {
        if (visual != null && !string.Empty.Equals(visual) && !"-1".Equals(visual))
        {
            if (!skillPrefabNames.Contains(visual))
            {
                skillPrefabNames.Add(visual);
                StartCoroutine(LoadSkillPrefab(visual));
            }
        }
    }

	/// <summary>
	/// Gets the resource.
	/// </summary>
	/// <returns>The resource.</returns>
	/// <param name="id">Identifier.</param>
	public string GetResource(int id)
	{
        // -1 and unknown ids both give an empty string. allResources must exist, so LoadResources
        // has to come first.
        if (-1 == id) return string.Empty;
		if(allResources.ContainsKey(id))
		{ 
			return allResources[id];
		}else
		{
			return string.Empty;
		}
	}

	/// <summary>
	/// Displays the action effect.
	/// </summary>
	/// <param name="ac">Ac.</param>
	/// <param name="parent">Parent.</param>
	public void DisplayAction(Action ac, GameObject parent, AttackSync att = null)
	{
        // A negative sound delay in the action row disables its sound, and a null parent also
        // skips it.
        if (ac != null)
        {
            if (ac.sound.fDelay >= 0 && parent != null)
            {
                AddSoundEffect(Sound.Clone(ac.sound), parent);
            }
            // Queues up to three visuals, each with its own delay and the template's duration (0
            // means keep it), tagged with the attack so that InterruptSkill can cancel them.
            AddVisualEffect(ac.firVis, parent, EBlindType.EBlindNotFollow, ac.firVisDelay, 0, att);
            AddVisualEffect(ac.secVis, parent, EBlindType.EBlindNotFollow, ac.secVisDelay, 0, att);
            AddVisualEffect(ac.thrVis, parent, EBlindType.EBlindNotFollow, ac.thrVisDelay, 0, att);
        }
	}

	/// <summary>
	/// Gets the action.
	/// </summary>
	/// <returns>The action.</returns>
	/// <param name="id">Identifier.</param>
	public Action GetAction(int id, string model)
	{
		// Linear scan of the model's actions where the first id match wins; an empty or unknown
		// model gives null.
		if(model == null || model == string.Empty)
			return null;

		if(allActions.ContainsKey(model))
		{
			foreach (var item in allActions[model])
			{
				if(item.iActionId == id)
				{
					return item;
				}
			}
		}

		return null;
	}

	/// <summary>
	/// Gets the action.
	/// </summary>
	/// <returns>The action.</returns>
	/// <param name="name">Name.</param>
	public Action GetAction(string name, string model)
	{
		// Same scan, matched on strName.
		if(model == null || model == string.Empty)
			return null;

		if(allActions.ContainsKey(model))
		{
			foreach (var item in allActions[model])
			{
				if(item.strName == name)
				{
					return item;
				}
			}
		}
		
		return null;
	}

	/// <summary>
	/// Gets the length of the action.
	/// </summary>
	/// <returns>The action length.</returns>
	/// <param name="id">Identifier.</param>
	public float GetActionLength(int id, string model)
	{
		// 0 stands for an unknown model or action.
		if(model == null || model == string.Empty)
			return 0;

		if(allActions.ContainsKey(model))
		{
			foreach (var item in allActions[model])
			{
				if(item.iActionId == id)
				{
					return item.fLength;
				}
			}
		}
		
		return 0;
	}

	/// <summary>
	/// Gets the effect.
	/// </summary>
	/// <returns>The effect.</returns>
	/// <param name="id">Identifier.</param>
	public Effect GetEffect(int id)
	{
		// Returns the shared Effect itself, not a clone; unknown ids give null.
		if(allEffects.ContainsKey(id))
		{
			return allEffects[id];
		}
		
		return null;
	}

	/// <summary>
	/// Resets the skill cold time.
	/// </summary>
	/// <param name="skillId">Skill identifier.</param>
	public void ResetSkillColdTime(int skillId)
	{
		// Starts a full cooldown, which Update then counts down through fCurColdTime.
		if(allSkills.ContainsKey(skillId))
		{
			allSkills[skillId].fCurColdTime = allSkills[skillId].fColdTime;
		}
	}

	/// <summary>
	/// Determines whether this instance is exist hit the specified flutter.
	/// </summary>
	/// <returns><c>true</c> if this instance is exist hit the specified flutter; otherwise, <c>false</c>.</returns>
	/// <param name="flutter">Flutter.</param>
	public bool IsExistHit(FlutterResultSync flutter)
	{
		// Matches queued hits on caster and attack number only; when isNeedCheckCount is set, the
		// hit count must match too.
		foreach (var h in hitEffects)
		{
			if(h.lCastRole == flutter.lCastRole && h.iAttackNumber == flutter.iAttackNumber)
			{
				if(h.isNeedCheckCount && h.iCount != flutter.iHitCount)
				{
					continue;
				}
				if(h.isHasRes)
				{
					// For line and sprint projectiles, the synced result is applied now through
					// DoData.
					if(h.trajectoryType == ETrajectory.ELine || h.trajectoryType == ETrajectory.ESprint)
					{
						flutter.DoData();
					}
				}

				// Marks the hit so that DisplayHit later passes it to resultSyncManager.DoResult
				// instead of testing targets locally. Only the first match is marked, and true
				// tells the caller a match was found.
				h.isHasSyncResult = true;

				return true;
			}
		}
		
		return false;
	}
	
	/// <summary>
	/// Removes the hit.
	/// </summary>
	/// <param name="roleId">Role identifier.</param>
	/// <param name="attackId">Attack identifier.</param>
	/// <param name="count">Count.</param>
	public void RemoveHit(long roleId, int attackId, int count)
	{
		// Flags the first hit that matches caster, attack and count; UpdateHitEffect drops it
		// without display on its next pass.
		foreach (var h in hitEffects)
		{
			if(h.lCastRole == roleId && h.iAttackNumber == attackId && h.iCount == count)
			{
				h.isToRemove = true;
				return;
			}
		}
    }

    /// <summary>
    /// 加载休闲类模型组集合（因为相机或者角色有可能引用到这里的模型，
    /// 而且做模型下载的话得需要可以区别该资源是不是公用的模型资源，
    /// 又考虑这个模块（这里同时都是缓存模型使用）会在技能的过程的相同时期（技能做这个模块）就做了，
    /// 顾用下面的规则先缓存在 LoadCommonPrefabs 方法里吧）
    /// </summary>
    public void LoadCommonPrefabs()
    {
        // The flag is set before any work, so an empty folder or a scan error is not retried
        // later.
        if (isHadLoadCommonPrefab)
            return;

		isHadLoadCommonPrefab = true;

		List<string> prefabFiles = new List<string>();
		
		try
		{
			// The folder is scanned under Resource.S_DIR, but LoadCommonPrefab downloads from
			// Resource.R_DIR using the same relative name.
			string filePath = Resource.S_DIR + "ef/cm";
			//获取指定路径下面的所有资源文件  
			string[] files = Directory.GetFiles(filePath, "*", SearchOption.TopDirectoryOnly);
			if (files == null || files.Length <= 0)
				return;
            foreach (string fileName in files)
            {
                // Strips the folder and one separator: for filePath "X/ef/cm" and a file
                // "X/ef/cm/abc", rel is "abc".
                string rel = fileName.Substring(filePath.Length + 1);
                if (!prefabFiles.Contains(rel))
                    prefabFiles.Add(rel);
            }
		}
		catch (Exception)
		{
			return;
		}

        foreach (string filename in prefabFiles)
        {
            if (filename != string.Empty)
            {
                StartCoroutine(LoadCommonPrefab(filename));
            }
        }
        prefabFiles = null;
    }
	
	private IEnumerator LoadCommonPrefab(string prefabName)
	{
		// The true argument marks these as common prefabs, compared with false in LoadSkillPrefab;
		// ClearCommonPrefabs asks the downloader to delete them.
		string directory = Resource.R_DIR + "ef/cm/" + prefabName;
		yield return StartCoroutine(
            Control.downloader.NewDownloadVisualKit(prefabName, directory, true) );
	}

    private IEnumerator LoadSkillPrefab(string prefabName)
    {
        if (prefabName == string.Empty)
            yield return 0;
        // The download path is SKILL_VISUAL_DIR, a slash and the prefab name.
        string directory = SKILL_VISUAL_DIR + "/" + prefabName;

        yield return StartCoroutine(
            Control.downloader.NewDownloadVisualKit(prefabName, directory, false));
	}

	/// <summary>
	/// Changes the skill cold time.
	/// </summary>
	/// <param name="id">Identifier.</param>
	/// <param name="time">Time.</param>
    private void ChangeSkillColdTime(int id, float time)
	{
        // Unknown ids are ignored. This sets the running countdown, not the full cooldown.
        if (!allSkills.ContainsKey(id))
            return;

        allSkills[id].fCurColdTime = time;
    }

    /// <summary>
    ///经过一定的时间从出生队列里拿出单位进行创建
    /// </summary>
    private void UpdateMonsterBorn()
    {
        // Each birth counts down by the frame time. At zero or below it is handed to the actor
        // manager, isMonsterBorn is raised, and the birth is removed after the loop.
        if (actorBorn.Count > 0)
        {
            foreach (var item in actorBorn)
            {
                item.fDelay -= Time.deltaTime;
                if (item.fDelay <= 0)
                {
                    Control.actorManager.SetActorBornSyncState(item);
                    Control.actorManager.isMonsterBorn = true;
                    actorBornToRemove.Add(item);
                }
            }

            foreach (var item in actorBornToRemove)
            {
                actorBorn.Remove(item);
            }

            actorBornToRemove.Clear();
        }
    }
	
	/// <summary>
	/// Updates the visual effect.
	/// </summary>
	private void UpdateVisualEffect()
	{
		// Flagged visuals are dropped without being shown. The rest count down and are shown once
		// their delay reaches zero or below.
		if(visualEffects.Count > 0)
		{
			foreach (var item in visualEffects) 
			{
				if(item.isToRemove)
				{
					visualToRemove.Add(item);
				}else
				{
					item.fDelay -= Time.deltaTime;
					if(item.fDelay <= 0)
					{
						DisplayVisual(item);
						visualToRemove.Add(item);
					}
				}
			}
			foreach (var item in visualToRemove) 
			{
				visualEffects.Remove(item);
			}
			visualToRemove.Clear();
		}
	}

	/// <summary>
	/// Updates the resultant effect.
	/// </summary>
	private void UpdateResultantEffect()
	{	
		// Interrupted projectiles are dropped; the rest count fTriggerDelay down and fire through
		// DisplayResultant.
		if(resultantEffects.Count > 0)
		{
			foreach (var item in resultantEffects) 
			{
				if(item.isInterrupt)
				{
					resultantToRemove.Add(item);
				}else
				{
					item.fTriggerDelay -= Time.deltaTime;
					if(item.fTriggerDelay <= 0)
					{
						DisplayResultant(item);
						resultantToRemove.Add(item);
					}
				}
			}
			
			foreach (var item in resultantToRemove) 
			{
				resultantEffects.Remove(item);
			}
			resultantToRemove.Clear();
		}
	}

	/// <summary>
	/// Updates the shack effect.
	/// </summary>
	private void UpdateShackEffect()
	{
		// Shakes have no cancel flag: each one counts down and plays once.
		if(shackEffects.Count > 0)
		{
			foreach (var item in shackEffects) 
			{
				item.fDelay -= Time.deltaTime;
				if(item.fDelay <= 0)
				{
					DisplayShack(item);
					shackToRemove.Add(item);
				}
			}
			
			foreach (var item in shackToRemove) 
			{
				shackEffects.Remove(item);
			}
			shackToRemove.Clear();
		}
	}

	/// <summary>
	/// Updates the sound effect.
	/// </summary>
	private void UpdateSoundEffect()
	{
		// Sounds move through two stages, waiting and playing. A waiting sound plays only when its
		// speaker is within 15 units of the player (squared distance below 225). If the player is
		// farther away, the sound stays queued and is rechecked each frame while its delay keeps
		// falling.
		if(soundEffects.Count > 0)
		{
			foreach (var item in soundEffects) 
			{
				if(!item.isPlayed)
				{
					item.fDelay -= Time.deltaTime;
					if(item.fDelay <= 0)
					{
						if(item.speaker && item.speaker.transform)
						{
							float dist = Vector3.SqrMagnitude(item.speaker.transform.position - PlayerManager.playerPos.position);
							if(dist < 225)
							{
								// -fDelay is how far the countdown overshot zero, so a delay that
								// reached -0.3 passes 0.3. A negative source id means nothing
								// played, and the entry is dropped.
								item.soundSource = Control.audioManager.PlaySound(item.strName, -item.fDelay, item.fDuration);
								item.isPlayed = true;

								if(item.soundSource < 0)
								{
									soundToRemove.Add(item);
								}
							}
						}else
						{
							// A speaker destroyed before the sound starts drops the sound
							// unplayed.
							soundToRemove.Add(item);
						}
					}
				}else
				{
					// A playing sound stays queued until its speaker is destroyed; it is then
					// stopped and removed.
					if(item.speaker == null)
					{
						Control.audioManager.StopSound(item.soundSource);
						soundToRemove.Add(item);
					}
				}
			}
			foreach (var item in soundToRemove) 
			{
				soundEffects.Remove(item);
			}
			soundToRemove.Clear();
		}
	}

	/// <summary>
	/// Updates the attack effect.
	/// </summary>
	private void UpdateHitEffect()
	{
		// Removed hits are dropped. The others count down and leave the queue when the delay
		// expires, but hits with isHasRes leave without running DisplayHit.
		if(hitEffects.Count > 0)
		{
			foreach (var item in hitEffects) 
			{
				if(item.isToRemove)
				{
					hitToRemove.Add(item);
				}else
				{
					item.fDelay -= Time.deltaTime;
					if(item.fDelay <= 0)
					{
						if(!item.isHasRes)
						{
							DisplayHit(item);
						}
						hitToRemove.Add(item);
					}
				}
			}
			foreach (var item in hitToRemove) 
			{
				hitEffects.Remove(item);
			}
			hitToRemove.Clear();
		}
	}

	/// <summary>
	/// Displays the visual.
	/// </summary>
	/// <param name="visual">Visual.</param>
	private void DisplayVisual(Visual visual)
	{
		if(visual == null)
			return;

		// ResultantManager creates the object; a null result ends here with no sound or shake.
		GameObject vis = ResultantManager.CreateVisual(visual);
		
		if(vis == null)
			return;

        // The sound is attached to the new object, so it stops when that object is gone. The shake
        // is judged against the player from the object's spawn position.
        if (visual.sound != null)
        {
            AddSoundEffect(Sound.Clone(visual.sound), vis);
        }

        if (visual.shack != null)
        {
            AddShackEffect(Shack.Clone(visual.shack), vis.transform.position);
        }
        // Registers the object with the caster's MilitaryState. A visual without an attack tag is
        // looked up by whatever lCastRole its clone carries.
        MilitaryState script = (MilitaryState)Control.actorManager.FindActorScript(visual.lCastRole);

        if (script != null)
	    {
		    script.PutAttackVisual(vis);
	    }
    }
	
	/// <summary>
	/// Displays the resultant.
	/// </summary>
	/// <param name="res">Res.</param>
	private void DisplayResultant(Resultant res)
	{
		if(res != null)
		{
			// The owning state is told about the projectile before the projectile is created.
			if((res.state) != null)
			{
				res.state.DisplayResultantAffect(res);
			}
            // Sprint trajectories, and projectiles whose iPeltVisual is unknown, create no
            // projectile. The area visual is optional and is filled in only when known.
            if (res.trajectory != ETrajectory.ESprint && allVisuals.ContainsKey(res.iPeltVisual))
            {
                res.peltSound = Sound.Clone(allVisuals[res.iPeltVisual].sound);
                res.peltShack = Shack.Clone(allVisuals[res.iPeltVisual].shack);
                res.strPelt = allVisuals[res.iPeltVisual].strModel;
                res.fPeltDuration = allVisuals[res.iPeltVisual].fDuration;
                // The visual's position byte is cast to EPosition and used as the spawn point.
                res.bornPos = (EPosition)allVisuals[res.iPeltVisual].pos;
                if (allVisuals.ContainsKey(res.iAoeVisual))
                {
                    res.aoeSound = Sound.Clone(allVisuals[res.iAoeVisual].sound);
                    res.aoeShack = Shack.Clone(allVisuals[res.iAoeVisual].shack);
                    res.strProduct = allVisuals[res.iAoeVisual].strModel;
                    res.fAoeDuration = allVisuals[res.iAoeVisual].fDuration;
                }
                ResultantManager.CreateSkillResultant(res);
            }
        }
	}

	/// <summary>
	/// Displays the shack.
	/// </summary>
	/// <param name="shack">Shack.</param>
	private void DisplayShack(Shack shack)
	{
		if(shack != null)
		{
			// Passes duration, count and amplitude unchanged to the camera animation manager.
			Control.cameraAnimationManager.playShake(shack.fDuration, shack.iTimes, shack.fAmplitude);
		}
	}

	/// <summary>
	/// Displays the sound.
	/// </summary>
	/// <param name="sound">Sound.</param>
	private void DisplaySound(Sound sound)
	{
        if (sound != null)
        {
            // Plays at once, with the same negative-delay offset as UpdateSoundEffect but without
            // the distance or speaker checks.
            Control.audioManager.PlaySound(sound.strName, -sound.fDelay, sound.fDuration);
        }
	}

	/// <summary>
	/// Displays the attack.
	/// </summary>
	/// <param name="hit">Hit.</param>
	private void DisplayHit(Hit hit)
	{
		// Hits disabled by DisableAttack end here.
		if(hit == null || hit.isAttackDisable)
		{
			return;
		}

		// When IsExistHit has already matched a synced result, that result is applied and no local
		// test runs. The delete list is created for this call and then discarded.
		if(hit.isHasSyncResult)
		{
			List<long> actorToDelete = new List<long>();
            Control.resultSyncManager.DoResult(hit, ref actorToDelete);
            return;
        }

		// The flutter collects results across targets. It is passed by ref to each target's
		// DisplayHit, and the whole flutter goes to resultSyncManager.Put at the end, even when
		// nothing was hit.
		FlutterResultSync flutter = new FlutterResultSync();
		flutter.goal = hit.goal;
		flutter.lCastRole = hit.lCastRole;
		flutter.isNeedCheckCount = hit.isNeedCheckCount;
		flutter.iSkillId = hit.iSkillID;
		flutter.iAttackNumber = hit.iAttackNumber;
		flutter.skillType = hit.skillType;
		flutter.lHitTime = Time.time;
		flutter.iStrideVisual = hit.iHitVisual;
		flutter.iHitCount = hit.iCount;
		flutter.hitResult = new Dictionary<long, List<Result>>();
		flutter.rolesHadDodge = new List<long>();
				
		// targetType 6 leaves target selection to the caster's own script.
		if(hit.targetType == 6)
		{
            if (hit.script)
            {
                hit.script.DisplayHit(ref flutter, hit);
            }
		}
		else
		{
			#region 攻击机关
			// Mechanisms are tested only for targetType 1 hits whose caster shares the player's
			// camp. The tests use the player's position and facing, not hit.origin.
			if(hit.targetType == 1
			   && hit.script != null && hit.script.Camp == PlayerManager.playerState.Camp)
			{
				foreach (var item in MechanismManager.CollisionMechanisms)
				{
                    if (item.collider)
                    {
						//---采用圆形与长方体碰撞方法 针对怪物前冲攻击击中物体 
						Vector3 point = PlayerManager.playerState.transform.position;
                        // Height window relative to the player: with the player at y 0, a
                        // mechanism at 1.5 is tested, while one at 2.5 or -1.5 is skipped.
                        if (item.transform.position.y > point.y + 2.0f
                            || item.transform.position.y < point.y - 1.0f)
                        {
                            continue;
                        }
						// The ray start is the player's ground position raised to the collider's
						// centre height.
						Vector3 vHitStart = new Vector3(point.x, item.collider.bounds.center.y,  point.z); 
						RaycastHit rhInfo;
						Vector3 forward = PlayerManager.playerState.transform.forward;
                        // Three rays of length fRadius are cast: straight ahead and half the angle
                        // to each side. With fAngle 90 they go at -45, 0 and 45 degrees.
                        if (item.collider.Raycast(new Ray(vHitStart,forward), out rhInfo, hit.fRadius) 
							   || item.collider.Raycast(new Ray(vHitStart,Quaternion.Euler(0, -hit.fAngle * 0.5f, 0) * forward), out rhInfo, hit.fRadius) 
							   || item.collider.Raycast(new Ray(vHitStart,Quaternion.Euler(0, hit.fAngle * 0.5f, 0) * forward), out rhInfo, hit.fRadius))
							{
								item.OnHit(hit);
								Control.sceneManager.StartShake(0.2f, 0.03f);
							}
                        else
                        {
                            //---使用ClosestPointOnBounds方法, 勿乱动
                            Vector3 closePoint = item.collider.ClosestPointOnBounds(vHitStart);
                            
                            // Fallback test on the flattened closest point. It must lie within
                            // fRadius, and unless fAngle is -1, twice its angle from the goal
                            // direction must not exceed fAngle. With fAngle 60, 25 degrees passes
                            // (50) and 35 fails (70).
                            closePoint.y = 0;
                            vHitStart.y = 0;
                            float dd = Vector3.SqrMagnitude(closePoint - vHitStart);
                            if ( dd > hit.fRadius*hit.fRadius) {
                                continue;
                            }
                            if (hit.fAngle != -1
                                && (Vector3.Angle(closePoint - vHitStart, hit.goal - point) * 2) > hit.fAngle ) {
                                continue;
                            }
                            
                            item.OnHit(hit);
                            Control.sceneManager.StartShake(0.05f, 0.05f);
                        }
                    }
				}
			}
			#endregion
			
			#region 攻击单位
			// With no actor table there are no actor results and no Put, and the flutter is
			// discarded.
			if(Control.actorManager.allActorScript == null)
				return;

			// skillType 4 or 5 is passed to Mechanic.IsImmuneAttack as the isStatus flag.
			bool isStatus = hit.skillType == 4 
				|| hit.skillType == 5;

			foreach (IMonoBehaviour item in Control.actorManager.allActorScript.Values)
			{
				if(item is MilitaryState)
				{
					MilitaryState state = (MilitaryState)item;
					if(state == null || !MilitaryState.HadHpAttribute(state) || state.IsDead)
						continue;

					long attackedId = state.GetData ().id;

					#region 距离检测

					#region Algorithm for Intersect with combination of Rectangle and Circle
					// Measures distance to the target's edge: the offset is shortened by
					// FigureRadius along its own direction, then flattened. A target 5 units away
					// with FigureRadius 1 measures 4, which passes an fRadius of 4.5.
					Vector3 vDist = state.GetPosition() - hit.origin;

					vDist -= vDist.normalized * state.FigureRadius;
					vDist.y = 0;

					if(vDist.sqrMagnitude > hit.fRadius * hit.fRadius)
						continue;

					if(state.IsDead)
						continue;
					
					// Targets outside the hit's vertical band, as judged by IsHeightDodge, are
					// skipped.
					if(state.IsHeightDodge(hit.origin.y, hit.fOriginHeight))
						continue;
					
					//1代表是敌人
					int tType = -1;
					// tType stays -1 when the hit has neither a caster script nor a mechanism.
					if(hit.script)
					{
						tType = hit.script.TargetType(state.Camp);
					}else if(hit.mechanism)
					{
						tType = hit.mechanism.TargetType(state.Camp);
					}

					// Filters on the value TargetType returns. 0 is always skipped; targetType 1
					// keeps only -1; 2 keeps only 1 and excludes the caster; 3 keeps only 1; 4
					// keeps everyone but the caster; other values add no filter.
					if(tType == 0)
						continue;
					if(hit.targetType == 1 && tType != -1) // Enemy
						continue;
					if(hit.targetType == 2 && (tType != 1 || attackedId == hit.lCastRole)) //Self
						continue;
					if(hit.targetType == 3 && tType != 1) //Friend
						continue;
					if(hit.targetType == 4 && attackedId == hit.lCastRole) //Other
						continue;

					// A positive fAngle adds a sector test around hit.forward.
					if(hit.fAngle > 0 && !state.IsInHitRange(hit.origin, hit.forward, hit.fRadius, hit.fAngle))
						continue;
					#endregion

					#endregion
					// Non-tower targets need line of sight between hit.viewPoint and the head,
					// tested on layer mask 1. A blocker counts unless its root is the target or is
					// named "Collider". Casting both ways matters because Physics.Linecast does
					// not report a collider that contains the line's start point.
					if(!(state is TowerState))
					{
						RaycastHit rhInfo;
						if (Physics.Linecast(hit.viewPoint, state.HeadPos(), out rhInfo, 1))
						{
							if (rhInfo.collider.transform.root != state.transform
							&& rhInfo.collider.transform.root.name != "Collider")
							{
								continue;
							}
						}
						if (Physics.Linecast(state.HeadPos(), hit.viewPoint, out rhInfo, 1))
                        {
							if (rhInfo.collider.transform.root != state.transform
							&& rhInfo.collider.transform.root.name != "Collider")
							{
								continue;
							}
						}
					}

                    // Immune targets are skipped before any result is recorded.
                    if (Mechanic.IsImmuneAttack(state.CurrMechanic, isStatus) > 0)
                    {
                        continue;
                    }

                    // The target writes its result into the shared flutter, and every target that
                    // is hit shakes the scene.
                    state.DisplayHit(ref flutter, hit);

                    Control.sceneManager.StartShake(0.05f, 0.05f);
                } // end if
            } // endforeach
			#endregion
		}
		// One flutter per displayed hit is handed on, including empty ones.
		Control.resultSyncManager.Put(flutter);
		
	}

	#endregion

    #region/*-------------------------------协议处理------------------------------------*/

    /// <summary>
    ///接受服务器传来的技能冷却时间
    /// </summary>
    /// <param name="msg">Message.</param>
    public void HandleSetSkillsColdTime(Message msg)
    {
        // Message layout for subtype 0: a long, the cooldown float, the send time as a long, a
        // short count, then that many int skill ids. Other subtypes read nothing more.
        short subType = msg.GetShort();
        switch (subType)
        {
            case 0:		// 设置全部技能冷却 0
                long id = msg.GetLong();
                float time = msg.GetFloat();
                long sendTime = msg.GetLong();
                short length = msg.GetShort();
                for (int i = 0; i < length; i++)
                {
                    // Every listed skill gets the same cooldown less the time since the server
                    // sent it. Example: 5 sent with 0.4 elapsed sets 4.6. This starts the running
                    // countdown, fCurColdTime; the full cooldown, fColdTime, is kept.
                    ChangeSkillColdTime(msg.GetInt(), time - Utils.GetTimeDiff(sendTime));
                }
                break;
            default:
                break;
        }
    }
    #endregion
}
