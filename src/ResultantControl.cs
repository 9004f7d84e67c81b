/*
 * Drives a spawned skill object once SetResultantAtt hands it a Resultant. It places and orients
 * the object, then applies hits in one of two ways: trigger collisions for the line and sprint
 * shapes, or periodic area checks for the rain, radiation, dot, line-dot, shield, special-rain and
 * trap shapes. Update counts fAffectDuration down and calls ProduceHitAffect each time it crosses
 * the next interval boundary. LateUpdate handles sprint arrival and the trap's arced flight and
 * landing. Each area check builds a FlutterResultSync and lets Control.resultSyncManager.DoResult
 * handle it first; otherwise it tests every living MilitaryState itself and Puts the sync.
 */
using System.Collections.Generic;
using UnityEngine;

public class ResultantControl : MonoBehaviour
{
	private ETrajectory trajectory;
	private EPosition bornPos;
	private bool isPenetrate;
	/// <summary>
	/// Total lifetime in seconds; Update destroys the object once it reaches zero.
	/// </summary>
	private float fSumDuration;
	private float fPeltDuration;
	private float fProductDuration;
	/// <summary>
	/// Countdown from fInterval * iMaxTime that schedules the periodic hits in Update.
	/// </summary>
	private float fAffectDuration;
	private float fRadius;
	private float fAngle;
	/// <summary>
	/// Inner radius of the current ring for radiation; targets closer than this were covered by an
	/// earlier tick.
	/// </summary>
	private float fLastRadius;
	private float fInterval;
	private float fBorder;
	private float fAcceleration;
	private float fVelocity;
	/// <summary>
	/// iMaxTime is the number of hits allowed, and iCurTime counts those already produced;
	/// ProduceHitAffect and OnTriggerEnter advance iCurTime.
	/// </summary>
	private int iMaxTime;
	private int iCurTime;
	private Object collisionProduct;
	private GameObject parent;
	private Vector3 targetPoint;
	private Transform trans;
	private bool isStart;
	private Vector3 moveDirection;
	private bool isShowSkillEffect;
	private Vector3 lastPos;
	private Sound peltSound;
	private Shack peltShack;
	private Sound aoeSound;
	private Shack aoeShack;
	private Hit hit;
	/// <summary>
	/// forward and right form the horizontal basis for the line-dot and sector checks; InitPosition
	/// replaces them with the parent's axes when a parent exists.
	/// </summary>
	private Vector3 forward;
	private Vector3 right;
	private bool isPelting;
	/// <summary>
	/// Flight time of the trap arc; InitEffect replaces the default with the horizontal distance
	/// divided by fVelocity.
	/// </summary>
	private float fPeltTime = 1f;
	private float fStartTime;
	private Vector3 startPos;
	private WichmannHill wichHill;
	/// <summary>
	/// Ids already hit (mechanism ids and role ids share this list), passed by ref to DoResult so
	/// that path can add to it too.
	/// </summary>
	private List<long> hitRoles;

	private void Awake()
	{
		trans = transform;
		forward = trans.forward;
		right = trans.right;
		// Puts every resultant on its own layer before any collision can happen.
		gameObject.layer = Config.LAYER_RESULTANT;
		hitRoles = new List<long>();
	}

	private void Update()
	{
		if (!isStart)
			return;

		// Lifetime runs down every frame, even while a trap is still in flight.
		fSumDuration -= Time.deltaTime;
		if (trajectory == ETrajectory.ETrap || trajectory == ETrajectory.EDot || trajectory == ETrajectory.ELineDot)
		{
			// A trap makes no periodic hits until it lands; LateUpdate clears isPelting on
			// landing.
			if (trajectory == ETrajectory.ETrap && isPelting)
				return;

			fAffectDuration -= Time.deltaTime;

			// Fires when the countdown reaches the next interval boundary. For example, fInterval
			// 0.5 and iMaxTime 4 start it at 2.0, so hits come at thresholds 2.0, 1.5, 1.0 and
			// 0.5, one every half second, because ProduceHitAffect raises iCurTime each time.
			if (iMaxTime > iCurTime && fAffectDuration <= fInterval * (iMaxTime - iCurTime))
			{
				ProduceHitAffect(trans.position);
			}
		}
		else
		{
			fAffectDuration -= Time.deltaTime;

			if (iMaxTime > iCurTime && fAffectDuration <= fInterval * (iMaxTime - iCurTime))
			{
				switch (trajectory)
				{
				case ETrajectory.ERain:
					ProduceHitAffect(DisplayRain());
					break;
				case ETrajectory.ERadiation:
					// Grows the ring by fVelocity * fInterval plus an acceleration term each tick.
					// For example, fVelocity 10 and fInterval 0.5 add 5 per tick when the
					// acceleration is zero.
					fRadius += fVelocity * fInterval + 0.5f * Time.deltaTime * Time.deltaTime * fAcceleration;
					ProduceHitAffect(trans.position);
					// Set after the hit, so the next tick only tests the band between this radius
					// and the new one.
					fLastRadius = fRadius;
					break;
				case ETrajectory.ESpecialRain:
				case ETrajectory.EShield:
					ProduceHitAffect(trans.position);
					break;
				default:
					break;
				}
			}
		}

		if (fSumDuration <= 0)
		{
			DisplayDestroyEffect();
		}
	}

	private void LateUpdate()
	{
		if (trajectory == ETrajectory.ESprint)
		{
			// Arrival is measured on the horizontal plane only; within 0.1 units (squared 0.01) of
			// the target, the sprint ends.
			Vector3 disV = targetPoint - trans.position;
			disV.y = 0f;
			float dis = disV.sqrMagnitude;
			if (dis <= 0.01f)
			{
				DisplayDestroyEffect();
			}
		}
		else if (trajectory == ETrajectory.ETrap)
		{
			if (!isPelting)
				return;

			// process runs from 0 to 1 across fPeltTime seconds of flight.
			float process = (Time.time - fStartTime) / fPeltTime;
			if (process <= 1f)
			{
				// Parabola with zero height at both ends and a peak at process 0.5: (-1 + 2) * 2 =
				// 2 units above the straight line.
				float height = (-4f * process * process + 4f * process) * 2f;
				Vector3 v = startPos + (targetPoint - startPos) * process;
				v.y += height;

				trans.position = v;
				Vector3 dir = v - lastPos;
				// Faces along the step just taken; it is skipped when the object did not move this
				// frame.
				if (dir.normalized != Vector3.zero)
				{
					trans.rotation = Quaternion.LookRotation(dir.normalized);
				}

				lastPos = trans.position;
			}
			else
			{
				// Landing: one hit at the touchdown point. Because isPelting is set false
				// afterwards, this branch runs only once.
				ProduceHitAffect(trans.position);

				// Hides the projectile mesh; the object stays alive until fSumDuration runs out so
				// Update can make the remaining periodic hits.
				Renderer[] renderers = gameObject.GetComponentsInChildren<MeshRenderer>();
				foreach (Renderer renderer in renderers)
				{
					renderer.enabled = false;
				}

				isPelting = false;

				if (collisionProduct != null)
				{
					if (isShowSkillEffect)
					{
						GameObject gameObject = (GameObject)Object.Instantiate(collisionProduct);
						Vector3 v0 = trans.position;
						Utils.GetTerrainPos(ref v0);
						// Snapped to the terrain and lifted 0.15 units.
						gameObject.transform.position = v0 + Vector3.up * 0.15f;
						AutoDestroy autoDestroy = gameObject.GetComponent<AutoDestroy>() != null ? gameObject.GetComponent<AutoDestroy>() : gameObject.AddComponent<AutoDestroy>();
						autoDestroy.SetDuration(fProductDuration);
						Control.skillManager.AddShackEffect(Shack.Clone(aoeShack), trans.position);
						Control.skillManager.AddSoundEffect(Sound.Clone(aoeSound), this.gameObject);
					}
					else
					{
						// Without the skill effect, an empty object is placed the same way, and
						// the area shake and sound still play.
						GameObject gameObject = new GameObject();
						Vector3 v0 = trans.position;
						Utils.GetTerrainPos(ref v0);
						gameObject.transform.position = v0 + Vector3.up * 0.15f;
						AutoDestroy autoDestroy = gameObject.GetComponent<AutoDestroy>() != null ? gameObject.GetComponent<AutoDestroy>() : gameObject.AddComponent<AutoDestroy>();
						autoDestroy.SetDuration(fProductDuration);
						Control.skillManager.AddShackEffect(Shack.Clone(aoeShack), trans.position);
						Control.skillManager.AddSoundEffect(Sound.Clone(aoeSound), this.gameObject);
					}
				}
			}
		}
	}

	private void OnTriggerEnter(Collider other)
	{
		// Ignores hits before setup and hits on the caster's own object.
		if (!isStart || other.gameObject == parent)
			return;

		if (hit.isAttackDisable)
			return;

		if (trajectory == ETrajectory.ELine || trajectory == ETrajectory.ESprint)
		{
			MechanismState mechanismState = other.GetComponent<MechanismState>();
			// Mechanisms are only hit by enemy-targeting skills whose caster is in the local
			// player's camp, and each mechanism only once.
			if (hit.targetType == 1 && mechanismState != null && MechanismManager.CollisionMechanisms.Contains(mechanismState)
				&& hit.script && hit.script.Camp == PlayerManager.playerState.Camp)
			{
				if (hitRoles.Contains(mechanismState.MechanismData.id))
					return;

				hitRoles.Add(mechanismState.MechanismData.id);
				mechanismState.OnHit(hit);
				Control.sceneManager.StartShake(0.2f, 0.03f);
			}

			MilitaryState state = other.gameObject.GetComponentInChildren<MilitaryState>();
			if (state == null || !MilitaryState.HadHpAttribute(state))
				return;

			// DoResult is given the first chance to resolve the hit; the local checks below run
			// only when it returns false.
			if (!Control.resultSyncManager.DoResult(hit, ref hitRoles))
			{
				FlutterResultSync sync = new FlutterResultSync();
				sync.goal = hit.goal;
				sync.lCastRole = hit.lCastRole;
				sync.isNeedCheckCount = hit.isNeedCheckCount;
				sync.iSkillId = hit.iSkillID;
				sync.iAttackNumber = hit.iAttackNumber;
				sync.skillType = hit.skillType;
				sync.lHitTime = Time.time;
				sync.iHitCount = hit.iCount;
				sync.hitResult = new Dictionary<long, List<Result>>();
				sync.rolesHadDodge = new List<long>();

				bool immuneType = (hit.skillType == 4 || hit.skillType == 5);

				// 已经死亡目标不进行运算
				if (state.IsDead) return;

				// hit.script or hit.mechanism classify the target's camp: 0 skips it, -1 is
				// treated as enemy and 1 as own side, as the checks below use them. Without
				// either, targetType stays -1.
				long lRoleId = state.GetData().id;
				int targetType = -1;
				if (hit.script)
				{
					targetType = hit.script.TargetType(state.Camp);
				}
				else if (hit.mechanism)
				{
					targetType = hit.mechanism.TargetType(state.Camp);
				}

				if (targetType == 0)
					return;

				// 目标类型
				if (hit.targetType == 1)
				{
					// 敌方
					if (targetType != -1)
						return;
				}
				else if (hit.targetType == 2)
				{
					// 除自己以外的我方
					if (targetType != 1 || hit.lCastRole == lRoleId)
						return;
				}
				else if (hit.targetType == 3)
				{
					// 我方
					if (targetType != 1)
						return;
				}
				else if (hit.targetType == 4)
				{
					// Type 4 accepts anyone except the caster.
					if (hit.lCastRole == lRoleId)
						return;
				}

				// 视线遮挡方式
				if (Physics.Linecast(hit.viewPoint, state.HeadPos(), 1))
				{
					// Layer mask 1 is the Default layer only, so any Default-layer geometry
					// between the view point and the target's head blocks the hit.
					return;
				}

				// 判断目标是否有免疫控制的状态
				if (Mechanic.IsImmuneAttack(state.CurrMechanic, immuneType) > 0)
					return;

				// Dedup happens after all filters, so a target that was filtered out can still be
				// hit later by the same object.
				if (hitRoles.Contains(lRoleId))
					return;

				hitRoles.Add(lRoleId);
				state.DisplayHit(ref sync, hit);
				// 产生子弹碰撞效果
				if (trajectory == ETrajectory.ELine)
				{
					if (!isPenetrate)
					{
						// 子弹碰撞毁灭效果
						DisplayDestroyEffect();
					}
					else
					{
						// 穿过碰撞目标，判断是否达到最大时间，达到删除，没达到不删除
						// 修正当前碰撞次数
						++iCurTime;
						// iCurTime is raised only to test whether this collision uses up the last
						// allowed pass, then lowered again; the real increment happens below.
						if (iCurTime >= iMaxTime)
						{
							DisplayDestroyEffect();
						}
						else
						{
							DisplayCollideEffect();
						}

						// 归还
						--iCurTime;
					}
				}
				Control.sceneManager.StartShake(0.2f, 0.03f);
				Control.resultSyncManager.Put(sync);
			}

			// Reached when DoResult handled the hit or when the local path ran through; the early
			// returns above skip the counters and the queued effect.
			++iCurTime;
			++hit.iCount;

			Hit clone = Hit.Clone(hit);
			// 客户端报出来的只处理表现（打在物体上会产生破洞之类的效果），伤害处理由后端来算，所以这里不用再显示了
			clone.fDelay = 2f;
			clone.isHasRes = true;
			Control.skillManager.AddHitEffect(clone);
		}
	}

	/// <summary>
	/// Entry point that arms the object. It copies the settings, positions and sets up the shape,
	/// plays the launch feedback and queues the first hit effect. Nothing happens in Update or
	/// OnTriggerEnter until it runs.
	/// </summary>
	public void SetResultantAtt(Resultant resultant)
	{
		if (resultant == null) return;

		trajectory = resultant.trajectory;
		parent = resultant.parent;
		collisionProduct = resultant.product;
		isPenetrate = resultant.isPenetrate;
		fVelocity = resultant.fVelocity;
		fRadius = resultant.fRadius;
		fLastRadius = 0f;
		fAngle = resultant.fAngle;
		fBorder = resultant.fBorder;
		fInterval = resultant.fInterval;
		fAcceleration = resultant.fAcceleration;
		iMaxTime = resultant.iMaxTime;
		iCurTime = 0;
		targetPoint = resultant.goal;
		// Shake and sound settings are cloned so that changes made here do not reach the
		// Resultant's own objects.
		peltShack = Shack.Clone(resultant.peltShack);
		aoeShack = Shack.Clone(resultant.aoeShack);
		peltSound = Sound.Clone(resultant.peltSound);
		aoeSound = Sound.Clone(resultant.aoeSound);

		// For example, fInterval 0.2 and iMaxTime 5 give a 1.0 second active window and lifetime.
		fAffectDuration = fInterval * iMaxTime;
		fSumDuration = fAffectDuration;
		fPeltDuration = resultant.fPeltDuration;
		fProductDuration = resultant.fAoeDuration;
		isShowSkillEffect = resultant.isShowSkillEffect;

		if (trajectory == ETrajectory.ERain)
		{
			// Rain lives at least as long as one drop's pelt duration; with the example above and
			// fPeltDuration 1.5, the lifetime becomes 1.5.
			if (fSumDuration < fPeltDuration)
				fSumDuration = fPeltDuration;
		}
		bornPos = resultant.bornPos;
		hit = Hit.Clone(resultant.hit);
		isStart = true;

		// InitPosition must run before InitEffect, because InitEffect reads trans.position and the
		// parent's rotation. InitEffect must run before cellHit, because for a trap it computes
		// fPeltTime.
		InitPosition();
		InitEffect();

		// Rain plays these per drop in DisplayRain, so it skips them here, and so does sprint.
		if (trajectory != ETrajectory.ERain && trajectory != ETrajectory.ESprint)
		{
			Control.skillManager.AddShackEffect(Shack.Clone(peltShack), trans.position);
			Control.skillManager.AddSoundEffect(Sound.Clone(peltSound), gameObject);
		}

		Hit cellHit = Hit.Clone(hit);
		cellHit.fDelay = fInterval;
		if (trajectory == ETrajectory.ELine || trajectory == ETrajectory.ESprint)
		{
			// 碰撞类型技能，只产生一次攻击
			cellHit.fDelay = 10f;
		}
		else if (trajectory == ETrajectory.ETrap)
		{
			cellHit.fDelay = fPeltTime;
		}

		cellHit.isHasRes = true;
		Control.skillManager.AddHitEffect(cellHit);

		resultant = null;
	}

	private void InitPosition()
	{
		if (trajectory == ETrajectory.ESpecialRain)
		{
			// Special rain appears directly at the goal.
			trans.position = targetPoint;
		}
		else if (parent != null && trajectory != ETrajectory.ESprint)
		{
			// Other shapes except sprint start from the parent's attachment point chosen by
			// bornPos. The shield becomes a child of that point so it follows it.
			Transform cell = ResultantManager.GetParent(parent, bornPos);
			if (cell != null)
			{
				if (trajectory == ETrajectory.EShield)
				{
					trans.parent = cell;
					trans.localPosition = Vector3.zero;
				}
				else
				{
					trans.position = cell.position;
				}

				TowerState state = parent.GetComponent<TowerState>();
				if (state != null && bornPos != EPosition.EFeet)
				{
					// For towers, anything not born at the feet is raised by half the tower's
					// height.
					trans.position += Vector3.up * state.GetHeight() * 0.5f;
				}
			}

			forward = parent.transform.forward;
			trans.forward = forward;
			right = parent.transform.right;
		}
	}

	private void InitEffect()
	{
		switch (trajectory)
		{
		case ETrajectory.ELine:
			// The line projectile is a kinematic-style trigger mover: a gravity-free Rigidbody
			// with a thin box whose width is fBorder and whose height is twice the origin height.
			if (!rigidbody)
				gameObject.AddComponent<Rigidbody>();

			rigidbody.useGravity = false;

			BoxCollider boxCollider = gameObject.GetComponent<BoxCollider>();
			if (boxCollider == null)
			{
				boxCollider = gameObject.AddComponent<BoxCollider>();
			}

			boxCollider.size = new Vector3(fBorder, hit.fOriginHeight * 2, 0.01f);
			boxCollider.isTrigger = true;

			// The target is flattened to the current height so the projectile flies horizontally.
			targetPoint.y = trans.position.y;
			trans.LookAt(targetPoint);
			moveDirection = Vector3.Normalize(targetPoint - trans.position);
			rigidbody.velocity = moveDirection * fVelocity;
			break;
		case ETrajectory.ERain:
			trans.position = targetPoint;
			// The seeded generator gives the same sequence of drop positions for the same
			// hit.iSeed.
			wichHill = new WichmannHill((ulong)hit.iSeed);
			break;
		case ETrajectory.EDot:
		case ETrajectory.ELineDot:
			break;
		case ETrajectory.ETrap:
			lastPos = trans.position;
			startPos = trans.position;
			isPelting = true;
			fStartTime = Time.time;
			// For a trap, the lifetime covers the flight plus both durations. For example, 10
			// units at fVelocity 5 gives fPeltTime 2, so the lifetime is fPeltDuration +
			// fAoeDuration + 2. This expects a positive fVelocity.
			fSumDuration = fPeltDuration + fProductDuration;

			Vector3 dis = targetPoint - startPos;
			dis.y = 0;
			fPeltTime = dis.magnitude / fVelocity;
			fSumDuration += fPeltTime;
			break;
		case ETrajectory.ERadiation:
			{
				fStartTime = Time.time;
				// The configured radius is replaced by zero; the ring then grows tick by tick in
				// Update.
				fRadius = 0f;
				fLastRadius = fRadius;
				if (parent)
				{
					MilitaryState mil = parent.GetComponentInChildren<MilitaryState>();
					if (mil != null)
					{
						trans.rotation = mil.GetRotation();
					}
					else
					{
						trans.rotation = parent.transform.rotation;
					}
				}
			}
			break;
		case ETrajectory.EShield:
			if (parent)
			{
				MilitaryState mill = parent.GetComponentInChildren<MilitaryState>();
				if (mill != null)
				{
					trans.rotation = mill.GetRotation();
				}
				else
				{
					trans.rotation = parent.transform.rotation;
				}
			}
			break;
		case ETrajectory.ESpecialRain:
			if (parent)
			{
				MilitaryState mill = parent.GetComponentInChildren<MilitaryState>();
				if (mill != null)
				{
					trans.rotation = mill.GetRotation();
				}
				else
				{
					trans.rotation = parent.transform.rotation;
				}
			}
			break;
		default:
			break;
		}
	}

	/// <summary>
	/// Spawns one rain drop: it copies this object at a random point, which AutoDestroy removes
	/// after fPeltDuration, plays the drop shake and sound, and returns the point so
	/// ProduceHitAffect can use it as the hit origin with radius fBorder.
	/// </summary>
	private Vector3 DisplayRain()
	{
		Vector3 randomPos = GetRandomPos();
		GameObject gameObject = (GameObject)Object.Instantiate(this.gameObject, randomPos, Quaternion.identity);

		Control.skillManager.AddShackEffect(Shack.Clone(peltShack), trans.position);
		Control.skillManager.AddSoundEffect(Sound.Clone(peltSound), this.gameObject);

		AutoDestroy autoDestroy = gameObject.AddComponent<AutoDestroy>();
		autoDestroy.SetDuration(fPeltDuration);

		if (SkillManager.IsShowSkillDebug)
		{
			Hit hit = new Hit();
			hit.fRadius = fBorder;
			hit.goal = randomPos;
			hit.trajectoryType = ETrajectory.ESpecialRain;
			hit.isHasRes = true;

			hit.ShowDebugView();
		}

		return randomPos;
	}

	/// <summary>
	/// Resolves one area hit around origin and then advances iCurTime and hit.iCount. ELineDot
	/// tests a forward rectangle of length fRadius and width fBorder. Every other shape tests a
	/// band between fLastRadius and the radius, optionally limited by angle. An attack-disabled hit
	/// returns before the counters move.
	/// </summary>
	private void ProduceHitAffect(Vector3 origin)
	{
		if (hit.isAttackDisable)
			return;

		FlutterResultSync sync = new FlutterResultSync();
		sync.lCastRole = hit.lCastRole;
		sync.goal = hit.goal;
		sync.isNeedCheckCount = hit.isNeedCheckCount;
		sync.iSkillId = hit.iSkillID;
		sync.iAttackNumber = hit.iAttackNumber;
		sync.skillType = hit.skillType;
		sync.lHitTime = Time.time;
		sync.iHitCount = hit.iCount;
		sync.hitResult = new Dictionary<long, List<Result>>();
		sync.rolesHadDodge = new List<long>();

		float fRad = fRadius;
		// Each rain drop covers only a small circle of radius fBorder around its own random point.
		if (trajectory == ETrajectory.ERain)
			fRad = fBorder;

		if (trajectory == ETrajectory.ELineDot)
		{
			// 对机械进行伤害处理
			if (hit.targetType == 1 && hit.script && hit.script.Camp == PlayerManager.playerState.Camp)
			{
				foreach (MechanismState mechanismState in MechanismManager.CollisionMechanisms)
				{
					if (!mechanismState.collider)
						continue;

					// Mechanisms are only considered within a vertical window from 1 below to 2
					// above the origin.
					if (mechanismState.transform.position.y > origin.y + 2 || mechanismState.transform.position.y < origin.y - 1)
						continue;

					Vector3 v1 = origin;
					v1.y = mechanismState.collider.bounds.center.y;
					RaycastHit hitInfo;

					// 为了要省事，直接用了胶囊的宽度，第一条射线打在中线，第二条射线打在胶囊左边，第三条射线打在其右边
					float width = fBorder * 0.5f;
					// Local x offset of half the width, so the three rays run along the center
					// line and both side edges.
					Vector3 offset = base.transform.TransformDirection(new Vector3(width, 0f, 0f));
					if (mechanismState.collider.Raycast(new Ray(v1, forward), out hitInfo, fRad) ||
						mechanismState.collider.Raycast(new Ray(v1 - offset, forward), out hitInfo, fRad) ||
						mechanismState.collider.Raycast(new Ray(v1 + offset, forward), out hitInfo, fRad))
					{
						mechanismState.OnHit(hit);
						Control.sceneManager.StartShake(0.2f, 0.03f);
					}
					else
					{
						// 如果当前技能的方向是直线技能的方向，没有碰撞区，其技能的逻辑处理与线性技能的处理代码相同
						Vector3 closePos = mechanismState.collider.ClosestPointOnBounds(v1);
						closePos.y = 0f;
						v1.y = 0f;

						// 计算技能位移方向上的距离是否符合
						float dotF = Vector3.Dot(forward, closePos - v1);
						// Falls back to projecting the nearest bounds point: it must lie 0 to
						// fRadius ahead. For example, forward (0,0,1), offset (0.3,0,4), fRadius 5
						// and fBorder 1 give dotF 4 and sqrPath 16.09 - 16 = 0.09, which is within
						// 0.25, so it is a hit.
						if (dotF < 0 || dotF > fRadius)
						{
							continue;
						}

						// 计算到方向的距离是否符合
						float sqrPath = (closePos - v1).sqrMagnitude - dotF * dotF;
						if (sqrPath > width * width)
						{
							continue;
						}

						mechanismState.OnHit(hit);
						Control.sceneManager.StartShake(0.2f, 0.03f);
					}
				}
			}

			// 对人物进行伤害处理
			if (!Control.resultSyncManager.DoResult(hit, ref hitRoles))
			{
				bool immuneType = (hit.skillType == 4 || hit.skillType == 5);

				RaycastHit hitInfo;
				foreach (IMonoBehaviour mono in Control.actorManager.allActorScript.Values)
				{
					if (mono is MilitaryState)
					{
						MilitaryState state = (MilitaryState)mono;
						if (state == null || !MilitaryState.HadHpAttribute(state))
							continue;

						// 已经死亡目标不进行运算
						if (state.IsDead)
							continue;

						long lRoleId = state.GetData().id;

						Vector3 pos = state.GetPosition();
						Vector3 dis = pos - origin;
						dis.y = 0f;

						// 高度判断
						if (state.IsHeightDodge(origin.y, hit.fOriginHeight))
							continue;

						int targetType = -1;
						if (hit.script)
						{
							targetType = hit.script.TargetType(state.Camp);
						}
						else if (hit.mechanism)
						{
							targetType = hit.mechanism.TargetType(state.Camp);
						}


						if (targetType == 0)
							continue;

						// 目标类型
						if (hit.targetType == 1)
						{
							// 敌方
							if (targetType != -1)
								continue;
						}
						else if (hit.targetType == 2)
						{
							// 除自己以外的我方
							if (targetType != 1 || hit.lCastRole == lRoleId)
								continue;
						}
						else if (hit.targetType == 3)
						{
							// 我方
							if (targetType != 1)
								continue;
						}
						else if (hit.targetType == 4)
						{
							if (hit.lCastRole == lRoleId)
								continue;
						}

						// 计算技能位移方向上的距离是否符合
						float dotF = Vector3.Dot(forward, dis);
						if (dotF < 0)
						{
							continue;
						}

						// Reach is extended by the target's body radius both forward and sideways,
						// so a body touching the rectangle's edge counts.
						if (dotF > fRadius + state.FigureRadius)
						{
							continue;
						}

						// 计算到方向的距离是否符合
						float sqrDot = Vector3.Dot(right, dis);
						if (Mathf.Abs(sqrDot) > (fBorder * 0.5f + state.FigureRadius))
						{
							continue;
						}

						// 视线遮挡方式
						if (!(state is TowerState))
						{
							// 从技能位置发射射线判断人物是否阻挡
							if (Physics.Linecast(hit.viewPoint, state.HeadPos(), out hitInfo, 1)
								&& (hitInfo.collider.transform.root != state.transform && hitInfo.collider.transform.root.name != "Collider"))
							{
								continue;
							}

							// 从人物位置发射射线判断技能是否阻挡
							if (Physics.Linecast(state.HeadPos(), hit.viewPoint, out hitInfo, 1)
								&& (hitInfo.collider.transform.root != state.transform && hitInfo.collider.transform.root.name != "Collider"))
							{
								continue;
							}
						}

						// 判断目标是否有免疫控制的状态
						if (Mechanic.IsImmuneAttack(state.CurrMechanic, immuneType) > 0)
							continue;

						state.DisplayHit(ref sync, hit);
						Control.sceneManager.StartShake(0.2f, 0.03f);
					}
				}

				Control.resultSyncManager.Put(sync);
			}
		}
		else
		{
			// 对机械进行伤害处理
			if (hit.targetType == 1 && hit.script && hit.script.Camp == PlayerManager.playerState.Camp)
			{
				foreach (MechanismState mechanismState in MechanismManager.CollisionMechanisms)
				{
					if (!mechanismState.collider)
						continue;

					if (mechanismState.transform.position.y > origin.y + 2 || mechanismState.transform.position.y < origin.y - 1)
						continue;

					Vector3 v1 = origin;
					v1.y = mechanismState.collider.bounds.center.y;
					RaycastHit hitInfo;
					// 做三条射线判断，用于判断是否有阻挡，第一条射线为正前方，第二条射线为正前方向左，第三条射线为正前方向右，射线长度为技能的长度
					if (mechanismState.collider.Raycast(new Ray(v1, forward), out hitInfo, fRad) ||
						mechanismState.collider.Raycast(new Ray(v1, Quaternion.Euler(0, -hit.fAngle * 0.5f, 0) * forward), out hitInfo, fRad) ||
						mechanismState.collider.Raycast(new Ray(v1, Quaternion.Euler(0, hit.fAngle * 0.5f, 0) * forward), out hitInfo, fRad))
					{
						mechanismState.OnHit(hit);
						Control.sceneManager.StartShake(0.2f, 0.03f);
					}
					else
					{
						Vector3 pos = mechanismState.collider.ClosestPointOnBounds(v1);
						pos.y = 0;
						v1.y = 0;

						// 判断是否符合前后距离
						float dis = Vector3.SqrMagnitude(pos - v1);
						// Fallback for the band and the cone: the squared distance must lie
						// between the inner and outer radius, and twice the angle off forward must
						// not exceed fAngle. For example, fAngle 90 rejects a point 50 degrees
						// off, since 100 is greater than 90. An fAngle of -1 skips the angle test.
						if (dis < fLastRadius * fLastRadius || dis > fRad * fRad)
						{
							continue;
						}

						// 判断是否符合角度
						if (fAngle != -1f)
						{
							if (Vector3.Angle(pos - v1, forward) * 2f > fAngle)
							{
								continue;
							}
						}

						mechanismState.OnHit(hit);
						Control.sceneManager.StartShake(0.2f, 0.03f);
					}
				}
			}


			if (!Control.resultSyncManager.DoResult(hit, ref hitRoles))
			{
				bool immuneType = (hit.skillType == 4 || hit.skillType == 5);

				RaycastHit hitInfo;
				foreach (IMonoBehaviour mono in Control.actorManager.allActorScript.Values)
				{
					if (mono is MilitaryState)
					{
						MilitaryState state = (MilitaryState)mono;
						if (state == null || !MilitaryState.HadHpAttribute(state))
							continue;

						// 已经死亡目标不进行运算
						if (state.IsDead)
							continue;

						long lRoleId = state.GetData().id;

						Vector3 pos = state.GetPosition();
						Vector3 dis = pos - origin;
						// Distance is measured to the near edge of the body. For example, a target
						// 6 units away with FigureRadius 0.5 counts as 5.5, so it still passes
						// when fRad is 6.
						dis -= dis.normalized * state.FigureRadius;
						dis.y = 0f;

						// 计算技能距离是否符合
						if (dis.sqrMagnitude < fLastRadius * fLastRadius || dis.sqrMagnitude > fRad * fRad)
						{
							continue;
						}

						// 高度判断
						if (state.IsHeightDodge(origin.y, hit.fOriginHeight))
							continue;

						int targetType = -1;
						if (hit.script)
						{
							targetType = hit.script.TargetType(state.Camp);
						}
						else if (hit.mechanism)
						{
							targetType = hit.mechanism.TargetType(state.Camp);
						}

						if (targetType == 0)
							continue;

						// 目标类型
						if (hit.targetType == 1)
						{
							// 敌方
							if (targetType != -1)
								continue;
						}
						else if (hit.targetType == 2)
						{
							// 除自己以外的我方
							if (targetType != 1 || hit.lCastRole == lRoleId)
								continue;
						}
						else if (hit.targetType == 3)
						{
							// 我方
							if (targetType != 1)
								continue;
						}
						else if (hit.targetType == 4)
						{
							if (hit.lCastRole == lRoleId)
								continue;
						}

						// 计算角度是否符合
						if (fAngle > 0 && !state.IsInHitRange(origin, forward, fRad, fAngle))
						{
							continue;
						}

						// 视线遮挡方式
						if (!(state is TowerState))
						{
							// 从技能位置发射射线判断人物是否阻挡
							if (Physics.Linecast(hit.viewPoint, state.HeadPos(), out hitInfo, 1)
								&& (hitInfo.collider.transform.root != state.transform && hitInfo.collider.transform.root.name != "Collider"))
							{
								continue;
							}

							// 从人物位置发射射线判断技能是否阻挡
							if (Physics.Linecast(state.HeadPos(), hit.viewPoint, out hitInfo, 1)
								&& (hitInfo.collider.transform.root != state.transform && hitInfo.collider.transform.root.name != "Collider"))
							{
								continue;
							}
						}

						// 判断目标是否有免疫控制的状态
						if (Mechanic.IsImmuneAttack(state.CurrMechanic, immuneType) > 0)
							continue;

						// Radiation marks each role so later, wider rings do not hit it again; the
						// other shapes can hit the same role on every tick.
						if (trajectory == ETrajectory.ERadiation)
						{
							if (hitRoles.Contains(lRoleId))
								continue;

							hitRoles.Add(lRoleId);
						}

						state.DisplayHit(ref sync, hit);
						Control.sceneManager.StartShake(0.2f, 0.03f);
					}
				}

				Control.resultSyncManager.Put(sync);
			}
		}

		// iCurTime drives Update's schedule; the effect clone is queued one interval ahead.
		++iCurTime;
		++hit.iCount;

		Hit cellHit = Hit.Clone(hit);
		cellHit.fDelay = fInterval;
		cellHit.isHasRes = true;
		Control.skillManager.AddHitEffect(cellHit);
	}

	private void DisplayCollideEffect()
	{
		// Traps spawn their product on landing in LateUpdate, so they never spawn it here; a
		// missing product also skips it.
		if (!collisionProduct || trajectory == ETrajectory.ETrap)
			return;

		GameObject gameObject = (GameObject)Object.Instantiate(collisionProduct, trans.position, Quaternion.identity);
		AutoDestroy autoDestroy = gameObject.GetComponent<AutoDestroy>() != null ? gameObject.GetComponent<AutoDestroy>() : gameObject.AddComponent<AutoDestroy>();
		autoDestroy.SetDuration(fProductDuration);
	}

	/// <summary>
	/// Every ending goes through here: the collision product where allowed, then destruction of
	/// this object.
	/// </summary>
	private void DisplayDestroyEffect()
	{
		DisplayCollideEffect();
		Destroy(this.gameObject);
	}

	private Vector3 GetRandomPos()
	{
		// Scales the generator's values to a direction in degrees and a distance up to fRadius.
		// For example, 0.25 gives 90 degrees, and the rotation by -90 about Y points the offset
		// along -X. The point is then snapped to the terrain.
		float rad = (float)wichHill.Random() * 360;
		float len = (float)wichHill.Random() * fRadius;

		Quaternion quat = Quaternion.Euler(0, -rad, 0);

		Vector3 v = trans.position + quat * (Vector3.forward * len);
		Utils.GetTerrainPos(ref v);

		return v;
	}
}
