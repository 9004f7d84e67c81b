/*
 * Runs one character in the battle scene. InitComponent and InitData build the character from its
 * born message: head and damage anchors, halo, shadow, shader swap, extra visuals and an initial
 * idle. Live numbers sit in militaryData and the base numbers last received sit in basicAttr. Sync
 * messages enter through MessageControl and become status objects in a StateMachine. Each frame,
 * Action updates the current status, name layout, prompts and a throttled AI run, and LateAction
 * updates the recover state and the out-of-battle countdown. Combat runs from Cast, which builds a
 * Hit, to DisplayHit and HandleHitAffect on each target; these draw from a seeded WichmannHill
 * sequence and change stats through ModifyProperty.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 军人状态，战场中的人。
/// </summary>
public class MilitaryState : MonoBehaviour, IMonoBehaviour
{
    #region General Fields and Methods
    /// <summary>
    /// Minimum vertical gap between a newly placed non-combat prompt and the previous one.
    /// CalculateMsgInitPos passes the shortfall (this value minus the actual gap) to the other
    /// prompts.
    /// </summary>
    protected const float PROMPT_INTERVAL = 3f;
    /// <summary>
    /// Seconds without a new EnterBattle call before LateAction's countdown reaches zero and calls
    /// ExitBattle. Each EnterBattle, for example from taking damage or finding an enemy, resets the
    /// countdown to this full value.
    /// </summary>
    protected const float EXIT_BATTLE_TIME = 10f;
    /// <summary>
    /// SetCurrWing adds this to the head anchor's local height and TakeWingBack subtracts it, so
    /// overhead names and prompts clear the wing. Both sides must use the same amount, or the
    /// anchor drifts with each wing swap.
    /// </summary>
    protected const float WING_HEIGHT = 0.4f;
    // The player-side camp besides PLAYER: players and 仙族 share a side (see TargetType).
    public const int Camp_Other_Right = (int)BaseObject.CAMP.PLAYERXZ;
    /// <summary>
    /// Gates DrawName. Death clears it, and so does turning invisible for non-player roles.
    /// ResetIsShowName restores it from config on revival, on reappearing and on PvP reset.
    /// </summary>
    protected bool isShowName = true;
    /// <summary>
    /// Active animation driver. HandleTransfiguration switches it to the component on the new body,
    /// and HandleRemoveTransfiguration takes the root's own component again.
    /// </summary>
    protected AnimationControl animationControl;
    /// <summary>
    /// The root CharacterController moves the role with collisions. Its height and center also
    /// place the head and damage anchors, the cast height and the size of the sprint trigger
    /// capsule.
    /// </summary>
    protected CharacterController character;
    /// <summary>
    /// Live attribute and state data. Stat changes go through ModifyProperty or the sync readers.
    /// Most checks read militaryData.state rather than the state machine's current status.
    /// </summary>
    public Military militaryData;
    /// <summary>
    /// Base attributes from the last ModifyBasicAttr. Live values are shifted by the difference
    /// against it, RecoverPlayerData copies it back in full, and the SELF_* effect formulas read
    /// it.
    /// </summary>
    protected BasicAttr basicAttr;

    /// <summary>
    /// Slot index in promptToShow of the last non-combat prompt that was placed, or -1. It is
    /// cleared when that slot frees, so the next prompt is not spaced against an empty slot.
    /// </summary>
    protected int iLastPromptIndex = -1;
    /// <summary>
    /// Five prompt slots, allocated in InitComponent. AddPromptMsg takes the first empty slot and
    /// drops the message when all five are full. The loops in Action, DrawPromptMsg and
    /// IncreasePromptMsg are hard-coded to five.
    /// </summary>
    protected PromptMsg[] promptToShow;

    /// <summary>
    /// Empty child placed at the controller's height. It anchors the name and bar rects, HeadPos
    /// and the per-frame camera visibility test. Until CreateComponents runs it is null, and those
    /// users fall back or stay hidden.
    /// </summary>
    protected GameObject headCube;
    protected GameObject headText;
    /// <summary>
    /// Empty child placed at the controller's center height.
    /// </summary>
    protected GameObject damagePos;
    /// <summary>
    /// Selection ring. SetSelected toggles it for non-player roles. For the player's own role it is
    /// shown only while PlayerManager.isInScene is false.
    /// </summary>
    protected GameObject selectHalo;
    protected GameObject shadow;
    /// <summary>
    /// One tracked object per extra-visual slot, null when the slot is empty. ActiveComponents
    /// shows or hides them together, and GetExtraVisual reports their names.
    /// </summary>
    protected Dictionary<ExtraVisual, GameObject> extraVisual;

    /// <summary>
    /// Skinned renderers collected by CreateComponents. ChangeSkinColor, ModifySkinTexture and
    /// CloneCurrModel read them.
    /// </summary>
    protected SkinnedMeshRenderer[] skinMeshs;
    /// <summary>
    /// Fading helper. Hide and Emerge call it without a null check, so they depend on
    /// CreateComponents having run.
    /// </summary>
    protected RoleTransparent autoTransparent;

    /// <summary>
    /// Scratch vector that MoveToGoal rebuilds on each call.
    /// </summary>
    protected Vector3 moveDirection;
    /// <summary>
    /// When true, movement goes through the CharacterController with gravity and collisions. When
    /// false, the transform is moved directly. MoveToGoal clears it when the role is stuck far from
    /// its goal, and CheckIsCharacterMove sets it again after snapping to the terrain.
    /// </summary>
    protected bool isCharacterMove = true;
    /// <summary>
    /// Recomputed from the mechanic mask in SetMechanic.
    /// </summary>
    protected bool isCanMechanicMove = true;
    /// <summary>
    /// Transfiguration mode: -1 none, 1 temporary (original children hidden), -2 permanent
    /// (original children destroyed). HandleRemoveTransfiguration returns early for negative
    /// values, so only the temporary form can be undone.
    /// </summary>
    protected int iTransfiguration = -1;
    protected bool isShowSkillEffect = true;
    /// <summary>
    /// Time.time of the last non-null message handed to MessageControl. It is recorded even when
    /// the role is dead and the message is then ignored.
    /// </summary>
    protected float lastReactionTime;
    /// <summary>
    /// Set in scenes limited to names. DrawName then stops after the name and master name.
    /// </summary>
    protected bool isOnlyShowName;

    /// <summary>
    /// Count of consecutive slow-progress checks, shared by MoveToGoal and SkillMoveToNextGoal.
    /// Reaching two counts as stuck and resets it.
    /// </summary>
    protected int iStayCount;
    /// <summary>
    /// Countdown decremented every Action frame. DisplayStrideVisual starts a hit visual only when
    /// this is at or below zero, so a burst of hits shows one visual per visual duration.
    /// </summary>
    protected float fStrideEffectDuration;

    //名字相关
    protected Color myNameColor;
    /// <summary>
    /// Screen rect of the name text. ModifyNameRect recomputes it each visible frame and shifts it
    /// right by half the VIP icon width when an icon is shown.
    /// </summary>
    protected Rect myNameRect;
    /// <summary>
    /// Name rect grown by one scaled unit on every side and widened to include the VIP icon. The
    /// guild name, master name, title icons, hp bar and prompts are all placed relative to it.
    /// </summary>
    protected Rect myNameClickRect;
    /// <summary>
    /// The VIP icon's size comes from SetVipShowRect and its position from ModifyNameRect.
    /// </summary>
    protected Rect vipRect;

    protected Color myGuildNameColor;
    /// <summary>
    /// Guild icon rect, sized once by ModifyGuidName and placed left of the guild name.
    /// </summary>
    protected Rect myGuildTexRect;
    /// <summary>
    /// Width and height are the measured text size, or zero when there is no guild. The zero height
    /// lets the master name and titles drop down into that space.
    /// </summary>
    protected Rect myGuildNameRect;

    protected Rect myMasterNameRect;
    /// <summary>
    /// Master name drawn above the guild line. Null or empty hides it and moves the hp bar down to
    /// sit above the name.
    /// </summary>
    protected string strMyMaster;
    protected Color myMasterNameColor;

    protected Transform trans;
    /// <summary>
    /// Set by EnterBattle and cleared by ExitBattle. Idle passes it on, so the idle status uses the
    /// battle pose.
    /// </summary>
    protected bool isInBattle;

    /// <summary>
    /// Seconds left before ExitBattle fires; -1 means no countdown is running.
    /// </summary>
    protected float fFightingTime = -1;

    /// <summary>
    /// Distance to the local player, refreshed by FrameCountAction. IsHeadVisibleToCamera hides
    /// overhead drawing beyond 15 units, or beyond 25 for roles with a boss bar.
    /// </summary>
    protected float fDistWithLocalPlayer;

    /// <summary>
    /// Local player's transform, set in InitData and SetLocalPlayer. DisplayDie pushes
    /// critical-death bodies away from it.
    /// </summary>
    protected Transform playerTrans;

    protected GameObject faceTarget;
    /// <summary>
    /// Speech bubble, created on the first DrawText and reused after that.
    /// </summary>
    protected MsgBubble msgBubble;

    /// <summary>
    /// Set by DisplayInvisible. It hides overhead drawing and is passed on to the pet and the
    /// mount.
    /// </summary>
    protected bool isInvisible;

    /// <summary>
    /// Camera test result from the last Action frame.
    /// </summary>
    protected bool isHeadVisibleToCamera;

    /// <summary>
    /// Position at the last check where the role was still making progress. The stuck tests divide
    /// the distance moved since then by deltaTime.
    /// </summary>
    protected Vector3 lastPos;
    /// <summary>
    /// Y position at the end of the last CheckIsWrongfulHeight or ChangeCurrentPos. Teleports reset
    /// it so they are not taken for falls.
    /// </summary>
    protected float fLastHeight;

    /// <summary>
    /// Number of hits predicted to be lethal. On the second one, HandleHitAffect requests real
    /// attributes and resets the count.
    /// </summary>
    protected int iMortalCount;

    protected int iRecoverCount;

    /// <summary>
    /// Position from the born message; PvpReset moves the role back here.
    /// </summary>
    protected Vector3 bornPos;

    /// <summary>
    /// Pet id set by SetDaemon. IsExistDaemon reports whether this value is positive.
    /// </summary>
    protected long lDaemonId;

    /// <summary>
    /// Pet linked in SetDaemon. It follows this role's camp, invisibility and destruction.
    /// </summary>
    protected PetState petState;

    /// <summary>
    /// Set once DestroySelf starts. SetSelected ignores all calls after that.
    /// </summary>
    protected bool isDestroySelf;

    protected BehaviorTree bt;

    /// <summary>
    /// Realtime of the last AI run. InitComponent sets it at creation, so the first run waits a
    /// full LIMIT_TIME.
    /// </summary>
    protected float fRunTime;

    /// <summary>
    /// Realtime at which each behaviour node's cooldown started, keyed by node id; see
    /// IsNodeInCdTime.
    /// </summary>
    protected Dictionary<int, float> cdTimeDict;
    /// <summary>
    /// Counters keyed by index, used by Counter, InitCounter and ResetCounter. The value -1 marks a
    /// closed counter, which always fails.
    /// </summary>
    protected Dictionary<int, int> counterDict;

    /// <summary>
    /// Hatred per caster or target id. lMaxHatred tracks the key with the highest value and is -1
    /// when no key is chosen.
    /// </summary>
    protected Dictionary<long, int> hatred;
    protected long lMaxHatred = -1;

    /// <summary>
    /// Target-selection filters read by SelectTarget. SetTargetRadius, SetTargetCamp,
    /// SetTargetType, InCludeSelf and IncludeDead set them.
    /// </summary>
    protected float fTargetRadius = 10f;
    protected int iTargetCamp = (int)BaseObject.CAMP.OPPOSITE;
    protected int iTargetType = 2;
    protected bool isIncludeSelf = true;
    protected bool isIncludeDead = true;

    /// <summary>
    /// When positive, SelectTarget keeps only roles that hold this buffer id.
    /// </summary>
    protected int iTargetBuffer;

    /// <summary>
    /// Skill picked by SelectSkill and used by the parameterless Attack, which resets it to -1
    /// after launching.
    /// </summary>
    protected int iSelectedSkill;

    /// <summary>
    /// Realtime of each skill's last use, keyed by skill id. A value of -1 means learned but not
    /// used yet, which ExistAndNotColdSkill treats as ready.
    /// </summary>
    protected Dictionary<int, float> coldSkill;

    /// <summary>
    /// The AI runs again only after the previous round reports complete through SetCurrRoundStatus.
    /// </summary>
    protected bool isCompleteLastRound = true;

    /// <summary>
    /// Master id passed to FollowStatus; Follow measures the distance to masterObject.
    /// </summary>
    protected long lMaster = -1;
    protected bool isAiMode;

    /// <summary>
    /// Start time that CampareBattleTime measures from.
    /// </summary>
    protected float fEnterBattleTime;

    /// <summary>
    /// Anchor for FindNearestEnemy. Candidates farther than the search radius from this point are
    /// skipped, and a fixed-position player role walks back here when nothing is found.
    /// </summary>
    protected Vector3 enterBattlePos;

    /// <summary>
    /// Role ids gathered by the last SelectTarget. HpOver, HpLess, MpOver and MpLess sum over them.
    /// </summary>
    protected List<long> allTargets;

    /// <summary>
    /// Current target id; Pursue sets it to -1 when it drops the target.
    /// </summary>
    protected long lTarget = -1;

    protected GameObject masterObject;
    protected GameObject targetObject;

    /// <summary>
    /// Range of the selected skill. A value of zero or less makes IsInAttackRadius report true.
    /// </summary>
    protected float fSkillRange;

    /// <summary>
    /// Patrol index to resume from. SetCurrRoundStatus stores it only when positive.
    /// </summary>
    protected int iLastPatrolIndex;

    /// <summary>
    /// For a PlayerState, makes FindNearestEnemy walk back to enterBattlePos when no enemy is
    /// found.
    /// </summary>
    protected bool isFixedPos;

    /// <summary>
    /// When non-empty, target searches accept only actors or mechanisms whose names appear in this
    /// list.
    /// </summary>
    protected List<string> strFixedTarget = new List<string>();

    /// <summary>
    /// The AI runs in Action only while this is set.
    /// </summary>
    protected bool isAiEnable;

    protected StateMachine stateMachine;

    /// <summary>
    /// Attached weapon objects. SetWeapon keeps at most one per bone by replacing the weapon
    /// already parented to the same bone.
    /// </summary>
    public List<GameObject> weaponModels;
    /// <summary>
    /// Only the model name from the latest SetWeapon call is kept. That name is released both when
    /// a weapon is replaced and in OnDestroy.
    /// </summary>
    protected string weaponModelFile;

    /// <summary>
    /// Size comes from the first hp texture in InitHpRect, position from ModifyHpRect.
    /// </summary>
    protected Rect myHpRect;

    /// <summary>
    /// Bar fill fraction from 0 to 1, set by ModifyHpRect.
    /// </summary>
    protected float hp;
    /// <summary>
    /// Non-null while mounted. Position, facing, movement and skill-move calls are forwarded to it,
    /// so the mount moves and the rider follows as its child.
    /// </summary>
    protected MountState mountState;

    /// <summary>
    /// 当前是否受血量中断Buffer影响。
    /// </summary>
    protected bool hadHurtInterruptBuffer;

    /// <summary>
    /// 当前血量中断Buffer计数器。
    /// </summary>
    protected int iHurtInterruptBuffer;

    /// <summary>
    /// 标记数据是否完整加载。
    /// </summary>
    protected bool hadFinishLoaded;

    /// <summary>
    /// 当前是否需要绘制头顶Boss血量。
    /// </summary>
    protected bool needToDrawBossBlood;

    //翅膀相关
    protected GameObject wingModel;
    protected AnimationControl wingAniControl;
    /// <summary>
    /// Copied from the wing's born message. IsCurrFlyWing reports it only while a wing exists and
    /// there is no mount.
    /// </summary>
    protected bool canCurrWingFly;
    /// <summary>
    /// Wing id reported to the local player's wing manager when the wing is removed, then set to
    /// -1.
    /// </summary>
    protected int iWingGuid;

    /// <summary>
    /// Stride bands for players, read in parallel with the next two arrays. Band i covers hurt
    /// ratios from Lower[i] up to, but not including, Camps[i], and a roll at or below Random[i]
    /// causes a stride. A hit of 35 percent of max HP falls in band 2 (0.3 to 0.4), so a roll of
    /// 0.6 or less strides.
    /// </summary>
    private static float[] playerStridedCamps = new float[] { 1.1f, 0.5f, 0.4f, 0.3f, 0.2f, 0.1f };
    private static float[] playerStridedLower = new float[] { 0.5f, 0.4f, 0.3f, 0.2f, 0.1f, 0.01f };
    private static float[] playerStridedRandom = new float[] { 1.1f, 0.8f, 0.6f, 0.4f, 0.3f, 0.2f };
    /// <summary>
    /// Elite bands work the same way. A hit of 15 percent falls in band 2 (0.1 to 0.2) and strides
    /// on a roll of 0.4 or less. Hits under 0.01 of max HP never stride.
    /// </summary>
    private static float[] eliteMonsterStridedCamps = new float[] { 1.1f, 0.3f, 0.2f, 0.1f };
    private static float[] eliteMonsterStridedLower = new float[] { 0.3f, 0.2f, 0.1f, 0.01f };
    private static float[] eliteMonsterStridedRandom = new float[] { 1.1f, 0.7f, 0.4f, 0.1f };
    /// <summary>
    /// Boss bands. A hit of 50 percent strides on a roll of 0.5 or less, a hit of 7 percent needs
    /// 0.05 or less, and anything under 5 percent never strides.
    /// </summary>
    private static float[] bossMonsterStridedCamps = new float[] { 1.1f, 0.2f, 0.1f };
    private static float[] bossMonsterStridedLower = new float[] { 0.2f, 0.1f, 0.05f };
    private static float[] bossMonsterStridedRandom = new float[] { 0.5f, 0.1f, 0.05f };

    /// <summary>
    /// Caches the transform, controller and animation component and allocates every per-role
    /// collection. InitData and CreateComponents use the controller, the state machine and
    /// coldSkill, so this must run before them.
    /// </summary>
    protected void InitComponent()
    {
        this.trans = base.transform;
        this.character = base.GetComponent<CharacterController>();
        // A 90 degree limit lets the controller climb any slope.
        this.character.slopeLimit = 90;
        this.animationControl = base.GetComponentInChildren<AnimationControl>();
        this.promptToShow = new PromptMsg[5];
        this.iMortalCount = 0;
        this.fRunTime = Time.realtimeSinceStartup;
        this.cdTimeDict = new Dictionary<int, float>();
        this.counterDict = new Dictionary<int, int>();

        this.hatred = new Dictionary<long, int>();
        this.stateMachine = new StateMachine();
        this.coldSkill = new Dictionary<int, float>();
        this.allTargets = new List<long>();
        this.isDestroySelf = false;
        this.extraVisual = new Dictionary<ExtraVisual, GameObject>();
        // With no hp texture loaded, the rect stays zero-sized.
        this.InitHpRect();
    }

    /// <summary>
    /// Releases the last recorded weapon prefab once, and only when a weapon list was ever created.
    /// </summary>
    protected void OnDestroy()
    {
        if (this.weaponModels != null)
        {
            Control.downloader.DropPrefab(this.weaponModelFile);
        }
    }

    /// <summary>
    /// 初始化血条矩形。
    /// </summary>
    protected void InitHpRect()
    {
        // Width and height are texture pixels times the image scale. ModifyHpRect sets the
        // position later.
        this.myHpRect = new Rect();
        if (Resource.militaryHpTexture[0] != null)
        {
            this.myHpRect.width = Resource.militaryHpTexture[0].width * Utils.imageScaleX;
            this.myHpRect.height = Resource.militaryHpTexture[0].height * Utils.imageScaleY;
        }
    }

    /// <summary>
    /// Builds the per-body pieces: head and damage anchors, halo, blob shadow, shader swap,
    /// transparency helper, extra visuals and guild rects. It runs from InitData and again after
    /// every transfiguration change. Each run creates a fresh anchor, halo and shadow under trans.
    /// </summary>
    protected void CreateComponents()
    {
        /******************** Create HealthHat ********************/

        this.headCube = new GameObject();
        this.headCube.name = "HeadCube";
        this.headCube.transform.parent = this.trans;
        // The head anchor sits at the controller's height whatever the model is; a wing raises it
        // further by WING_HEIGHT.
        this.headCube.transform.localPosition = new Vector3(0, this.character.height, 0);

        this.damagePos = new GameObject();
        this.damagePos.name = "DamagePos";
        this.damagePos.transform.parent = this.trans;
        this.damagePos.transform.localPosition = new Vector3(0, this.character.center.y, 0);

        /******************** Create SelectHalo ********************/
        this.selectHalo = (GameObject)GameObject.Instantiate(Resource.GetPrefab("SelectHalo"));
        if (this.selectHalo != null)
        {
            this.selectHalo.name = "SelectHalo";
            this.selectHalo.transform.parent = this.trans;
            this.selectHalo.transform.localPosition = new Vector3(0, 0.178f, 0);
            float scale = 1;
            // The halo grows with the model's real scale. The local multiplier above is 1, so
            // fRealScale alone sets the size.
            this.selectHalo.transform.localScale *= this.militaryData.fRealScale * scale;
            // Hidden by default. The following check shows it for the player's own role while
            // PlayerManager.isInScene is false, the same rule ActiveComponents applies.
            this.selectHalo.SetActive(false);
            if (!PlayerManager.isInScene && this.militaryData.iBigType == (int)BaseObject.TYPE.PLAYER)
            {
                this.selectHalo.SetActive(true);
            }
        }


        /******************** Create BlobShadow ********************/
        this.shadow = (GameObject)GameObject.Instantiate(Resource.GetPrefab("BlobShadow"));
        if (this.shadow != null)
        {
            this.shadow.name = "BlobShadow";
            this.shadow.transform.parent = this.trans;
            this.shadow.transform.localPosition = new Vector3(0, 0.056f, 0);
            // The shadow also scales with fRealScale and is always shown at creation.
            this.shadow.transform.localScale *= this.militaryData.fRealScale;
            this.shadow.SetActive(true);
        }

        // Every material on the skinned meshes gets one of these two unlit shaders, chosen by
        // whether its current shader name contains "transparent" in any letter case. The swap is
        // skipped entirely when either shader cannot be found.
        Shader standardShader = Shader.Find("TalraLia/Unlit/Texture(color)");
        Shader transparentShader = Shader.Find("TalraLia/Unlit/Transparent(color)");

        // GetComponentsInChildren without includeInactive skips inactive objects. After a
        // temporary transfiguration, only renderers on active children are collected.
        this.skinMeshs = this.trans.GetComponentsInChildren<SkinnedMeshRenderer>();
        if (this.skinMeshs != null && standardShader != null && transparentShader != null)
        {
            foreach (SkinnedMeshRenderer mesh in skinMeshs)
            {
                foreach (Material mat in mesh.materials)
                {
                    // Materials with no shader take the opaque branch.
                    if (mat.shader && mat.shader.name.ToLower().Contains("transparent"))
                    {
                        mat.shader = transparentShader;
                    }
                    else
                    {
                        mat.shader = standardShader;
                    }
                }
            }
        }

        // An existing RoleTransparent is reused. InitExtraVisuals runs before a new one is added
        // below, so on a first build its ResetAutoTransparent calls have nothing to reset.
        this.autoTransparent = this.GetComponent<RoleTransparent>();

        if (this.militaryData.hadExtraVisual)
        {
            this.InitExtraVisuals();
        }

        if (this.autoTransparent == null)
        {
            this.autoTransparent = this.gameObject.AddComponent<RoleTransparent>();
        }

        // Initialised on every CreateComponents call, including the rebuilds after
        // transfiguration.
        this.autoTransparent.Init(this.militaryData.strModel, false);

        // Sizes the guild text and icon rects and loads the guild icon before any name layout
        // happens.
        this.ModifyGuidName(this.militaryData.strGuildName, this.militaryData.strGuildTex);
        this.myGuildNameColor = new Color(0.2470588f, 0.8745098f, 0.8745098f);
    }

    /// <summary>
    /// 使用协议初始化战场中的人的信息，必须实现。
    /// </summary>
    /// <param name="message"></param>
    public virtual void InitData(BornSync state)
    {
        // Builds a role from its born message. Name flags and colour come first, then animation
        // data, then CreateComponents, which collects skinMeshs, so the skin colour is applied
        // after it. Pet linking, skill registration, the global recover state and an initial idle
        // follow. hadFinishLoaded is set last, because Action and LateAction do nothing until it
        // is true. The final boss-bar flag covers monsters whose small type is BOSS or higher and
        // other players flagged as hallucinations, and it widens the overhead cull distance from
        // 15 to 25 units.
        this.ResetIsShowName();

        this.SetNameColor();

        // Requires the local player object to exist already; it is the distance reference for
        // overhead culling.
        this.playerTrans = PlayerManager.playerGameObject.transform;

        this.bornPos = state.position;

        this.animationControl.InitAnimationData(true);

        this.CreateComponents();

        this.ChangeSkinColor(state.skinColor);


        // Decides from config, per role type, whether this role's casts show their effects.
        this.SetShowSkillEffect();

        // A pet can arrive before its master. allDaemon maps the master id to the waiting pet,
        // which is linked here; the entry is then removed so the link happens only once.
        if (Control.actorManager.allDaemon.ContainsKey(this.militaryData.id))
        {
            PetState daemon = (PetState)Control.actorManager.FindActorScript(Control.actorManager.allDaemon[this.militaryData.id]);
            if (daemon != null)
            {
                daemon.SetMaster(this.trans, this);
            }

            Control.actorManager.allDaemon.Remove(this.militaryData.id);
        }

        this.bt = Control.behaviorTreeManager.GetBT(this.militaryData.strBt);


        // Each skill from the born message is registered as ready (-1); repeated ids are skipped.
        if (state.skills != null)
        {
            for (int i = 0; i < state.skills.Length; ++i)
            {
                if (!this.coldSkill.ContainsKey(state.skills[i]))
                {
                    this.coldSkill.Add(state.skills[i], -1);
                }
            }
        }

        // Resets fading after the extra visuals and shaders have been set up.
        this.ResetAutoTransparent();

        // The global state handles HP and MP recovery. ModifyGlobalRecover updates its rates when
        // recovery values change.
        this.stateMachine.SetGlobalState(new RecoverStatus(this, this.militaryData.iRecoveryHP,
            this.militaryData.iRecoveryMP));

        this.Idle(0f);

        this.hadFinishLoaded = true;

        // 判断是否需要绘制头顶Boss血量。
        this.needToDrawBossBlood = (this.militaryData.iBigType == (int)BaseObject.TYPE.MONSTER
            && this.militaryData.iSmallType >= (int)BaseObject.MONSTER.BOSS)
            
            || (this.militaryData.iBigType == (int)BaseObject.TYPE.OTHER_PLAYER
            && this.militaryData.isHallucination);
    }

    /// <summary>
    /// 变身处理
    /// </summary>
    /// <param name="tran">变身的对象</param>
    /// <param name="isForever">是否永久变身</param>
    public void HandleTransfiguration(Transform tran, bool isForever)
    {
        // Attaches tran as the role's new body. It is scaled to fSize first. Every current child
        // is then hidden (temporary) or destroyed (permanent) before tran is parented, so tran
        // itself is not caught by these loops. Any CharacterController on tran is removed so that
        // only the root's controller moves the role. tran's AnimationControl, added when missing,
        // becomes the active one. CreateComponents and Idle then rebuild the anchors and pose for
        // the new body. A null tran changes nothing.
        if (tran == null)
        {
            return;
        }

        ResultantManager.ZoomGameObject(tran, this.militaryData.fSize);

        //临时变身
        if (!isForever)
        {
            foreach (Transform child in this.trans)
            {
                child.gameObject.SetActive(false);
            }

            this.iTransfiguration = 1;
        }
        //永久变身
        else
        {
            foreach (Transform child in this.trans)
            {
                GameObject.Destroy(child.gameObject);
            }

            this.iTransfiguration = -2;
        }
        // Rotation is copied before parenting, then the local position is zeroed so the new body
        // sits on the root.
        tran.rotation = this.trans.rotation;
        tran.parent = this.trans;
        tran.localPosition = Vector3.zero;

        if (tran.GetComponent<CharacterController>() != null)
        {
            GameObject.Destroy(tran.GetComponent<CharacterController>());
        }
        if (tran.GetComponent<AnimationControl>() == null)
        {
            tran.gameObject.AddComponent<AnimationControl>();
        }
        this.animationControl = tran.GetComponent<AnimationControl>();
        this.animationControl.InitAnimationData(true);
        this.CreateComponents();
        this.Idle(0f);
    }

    /// <summary>
    /// 解除变身
    /// </summary>
    public void HandleRemoveTransfiguration()
    {
        // Only a temporary transfiguration (1) is undone; none (-1) and permanent (-2) return
        // here. Every child that is active now, including the transfigured body and any anchors
        // built for it, is collected first and destroyed in a second pass. Then all children,
        // including the hidden originals, are reactivated.
        if (iTransfiguration < 0)
        {
            return;
        }
        this.iTransfiguration = -1;

        System.Collections.ArrayList temp = new System.Collections.ArrayList();
        foreach (Transform child in this.trans)
        {
            if (child.gameObject.activeSelf)
            {
                temp.Add(child);
            }
        }
        foreach (Transform child in temp)
        {
            GameObject.Destroy(child.gameObject);
        }
        foreach (Transform child in this.trans)
        {
            child.gameObject.SetActive(true);
        }
        // Takes the root's own AnimationControl again, not one from a child.
        this.animationControl = base.GetComponent<AnimationControl>();
        this.animationControl.InitAnimationData(true);
        this.CreateComponents();
        // Returns to idle only when the stored state is IDLE, so other states keep their current
        // animation.
        if (militaryData.state == (int)STATE.IDLE) Idle(0f);
    }

    /// <summary>
    /// 使用给出的坐骑引用和状态引用来设置各自的父子关系。
    /// </summary>
    /// <param name="mount"></param>
    /// <param name="state"></param>
    public virtual void SetCurrMount(GameObject mount, MountState state, BornSync born)
    {
        // Mounts the role. Nothing happens for a null mount or state, or for a dead role. Any
        // current mount and wing are removed first, so the role carries at most one of them. The
        // mount is placed at the role's position, then the role is reparented onto the mount bone
        // named by born.strBlindBone, with born's local position and euler angles. If that bone is
        // missing, the method returns after mountState is set but before reparenting.
        if (mount == null || state == null || this.IsDead)
        {
            return;
        }

        this.TakeMountBack(-1);
        this.TakeWingBack();

        mount.transform.position = this.trans.position;
        mount.transform.rotation = this.trans.rotation;
        this.mountState = state;

        GameObject obj = Utils.GetChildrenGameObject(mount, born.strBlindBone);
        if (obj == null)
        {
            return;
        }

        this.trans.parent = obj.transform;

        //设置骑乘者相对坐骑的位置和朝向
        this.trans.localPosition = born.position;
        Quaternion tempQua = Quaternion.identity;

        tempQua.eulerAngles = new Vector3(born.dir.x, born.dir.y, born.dir.z);
        this.trans.localRotation = tempQua;

        //player转移动画
        this.animationControl.SetCurrMountAnimation(true);

        this.Idle(0f);

        // The mount takes the rider's current speed addition and reduction, and ModifyProperty
        // pushes later changes to it.
        this.mountState.ModifySpeed(this.militaryData.fVelAddition, this.militaryData.fVelReduction);

        //隐藏自身组件
        this.ActiveComponents(false);

        // Shadow, halo, extra visuals and wing were hidden just above; the mount now carries the
        // rider's invisibility.
        this.mountState.DisplayInvisible(this.isInvisible);
    }

    /// <summary>
    /// 将玩家从坐骑上放下来。
    /// </summary>
    /// <param name="guid"></param>
    public void TakeMountBack(long guid, bool die = false)
    {
        // Dismounts. A guid of -1 removes whatever mount is present; any other guid removes only a
        // mount with that id. The role is placed at the mount's position and rotation before it is
        // unparented and the mount object destroyed. With die set, components stay hidden and the
        // state is left alone, which DisplayDie relies on.
        if (this.mountState == null)
        {
            return;
        }

        if (guid != -1 && this.mountState.GetData().id != guid)
        {
            return;
        }

        if (this.mountState.trans != null)
        {
            this.trans.position = this.mountState.GetPosition();
            this.trans.rotation = this.mountState.trans.rotation;
        }

        this.trans.parent = null;
        GameObject.Destroy(this.mountState.gameObject);

        this.mountState = null;

        this.animationControl.SetCurrMountAnimation(false);

        if (!die)
        {
            // Shows the shadow, extra visuals and wing again.
            this.ActiveComponents(true);

            // A role in combat keeps its fight state; any other role returns to idle.
            if (this.militaryData.state != (int)STATE.FIGHT)
            {
                this.Idle(0f);
            }
        }
    }

    /// <summary>
    /// 设置翅膀
    /// </summary>
    public virtual void SetCurrWing(GameObject wing, BornSync born, AnimationControl ani)
    {
        // Attaches a wing on the role's own bone. A null wing does nothing, and any wing and mount
        // already present are removed first. If the bone is missing, the fly flag and id are
        // already stored but the wing stays unattached. The velocity from born goes through
        // ComputeMoveSpeed so active speed changes still apply. The head anchor rises by
        // WING_HEIGHT, and a dead role keeps the wing hidden.
        if (wing == null)
        {
            return;
        }
        this.TakeWingBack();
        this.TakeMountBack(-1);

        this.canCurrWingFly = born.isFly;
        this.iWingGuid = (int)born.id;

        GameObject obj = Utils.GetChildrenGameObject(this.gameObject, born.strBlindBone);
        if (obj == null)
        {
            return;
        }

        wing.transform.parent = obj.transform;

        //设置骑乘者相对翅膀的位置和朝向
        wing.transform.localPosition = born.wingPos;
        Quaternion tempQua = Quaternion.identity;
        tempQua.eulerAngles = new Vector3(born.wingDir.x, born.wingDir.y, born.wingDir.z);
        wing.transform.localRotation = tempQua;
        this.wingModel = wing;

        this.wingAniControl = ani;

        //设置当前翅膀状态
        if (born.isFly)
        {
            this.animationControl.SetCurrWingAnimation(true);
        }

        // With velocity 6, a speed addition of 200 and no reduction, the move speed is 6 × 1.2 =
        // 7.2.
        this.basicAttr.fCurrVelocity = born.velocity;
        this.militaryData.fMoveSpeed = this.ComputeMoveSpeed(this.basicAttr.fCurrVelocity);

        if (this.headCube != null)
        {
            Vector3 pos = this.headCube.transform.localPosition;
            pos.y += WING_HEIGHT;
            this.headCube.transform.localPosition = pos;
        }

        if (!this.IsDead)
        {
            if (this.militaryData.state != (int)STATE.FIGHT)
            {
                this.Idle(0f);
            }
        }
        else
        {
            this.wingModel.SetActive(false);
        }

        this.ResetAutoTransparent();
    }

    /// <summary>
    /// 移除翅膀
    /// </summary>
    public void TakeWingBack()
    {
        // Reverses SetCurrWing and acts only when a wing exists. Velocity returns to the base
        // velocity, the head anchor drops by WING_HEIGHT, and the role idles unless fighting. For
        // the local player, the wing manager is told the wing is no longer summoned.
        if (this.wingModel != null)
        {
            GameObject.Destroy(this.wingModel);

            this.wingModel = null;
            this.wingAniControl = null;

            this.animationControl.SetCurrWingAnimation(false);

            this.ResetAutoTransparent();

            this.basicAttr.fCurrVelocity = this.basicAttr.fBasicVelocity;
            this.militaryData.fMoveSpeed = this.ComputeMoveSpeed(this.basicAttr.fCurrVelocity);

            if (this.headCube != null)
            {
                Vector3 pos = this.headCube.transform.localPosition;
                pos.y -= WING_HEIGHT;
                this.headCube.transform.localPosition = pos;
            }

            if (this.militaryData.state != (int)STATE.FIGHT)
            {
                this.Idle(0f);
            }

            // The id must be read here, before it is cleared below.
            if (this.militaryData.id == PlayerManager.player.id)
            {
                PlayerManager.wingManager.SetCurrSummonWing(this.iWingGuid, false);
            }
            this.iWingGuid = -1;
        }
    }

    /// <summary>
    /// A mount overrides wing flight, so a mounted role never reports it.
    /// </summary>
    public bool IsCurrFlyWing()
    {
        if (this.mountState != null || this.wingModel == null)
        {
            return false;
        }
        return this.canCurrWingFly;
    }

    /// <summary>
    /// 设置武器
    /// </summary>
    public virtual bool SetWeapon(GameObject weapon, BornSync born)
    {
        // Attaches a weapon to the bone named by born.strBlindBone, keeping one weapon per bone.
        // An existing weapon on that bone is destroyed immediately and the recorded prefab
        // released. Returns false, leaving the weapon unparented, when the bone is missing. All
        // weapon children are hidden first, then children named "1" up to the weapon level are
        // shown up to the enhanced level; a negative enhanced level shows all of them. With level
        // 3 and enhanced level 1, child "1" shows and "2" and "3" stay hidden.
        if (this.weaponModels == null)
        {
            this.weaponModels = new List<GameObject>();
        }
        for (int i = 0; i < this.weaponModels.Count; ++i)
        {
            if (this.weaponModels[i].transform.parent.name == born.strBlindBone)
            {
                // DestroyImmediate removes the old weapon at once instead of at the end of the
                // frame.
                GameObject.DestroyImmediate(this.weaponModels[i]);
                Control.downloader.DropPrefab(this.weaponModelFile);
                this.weaponModels.RemoveAt(i);
                break;
            }
        }


        GameObject obj = Utils.GetChildrenGameObject(this.gameObject, born.strBlindBone);
        if (!obj)
        {
            return false;
        }
        for (int i = 0; i < weapon.transform.childCount; ++i)
        {
            weapon.transform.GetChild(i).gameObject.SetActive(false);
        }
        Transform parent = obj.transform;
        weapon.transform.parent = parent;
        weapon.transform.localScale = born.scale;
        weapon.transform.localRotation = Quaternion.Euler(born.dir);
        weapon.transform.localPosition = born.position;

        //武器显示
        if (born.enhancedLevel < 0)
        {
            // Writes the value back into the born message passed in.
            born.enhancedLevel = born.level;
        }
        for (short i = 1; i <= (short)born.level; ++i)
        {
            GameObject table = Utils.GetTopChildrenGameObject(weapon, i.ToString());
            if (table)
            {
                table.SetActive(i <= born.enhancedLevel);
            }
        }

        this.weaponModelFile = born.modelName;
        this.weaponModels.Add(weapon);

        this.ResetAutoTransparent();

        return true;
    }

    /// <summary>
    /// 获取是否在安全区域里的状态。
    /// </summary>
    /// <returns></returns>
    public bool IsInSafeZone()
    {
        return this.militaryData.isInSafeZone;
    }

    #endregion

    #region Actions

    /// <summary>
    /// 转换状态，如果从其他地方向MilitaryState.cs起状态修改了，必须向MilitaryState.cs传递一个标示。
    /// </summary>
    /// <param name="_state">要转换的状态</param>
    public virtual void ChangeState(int _state, bool isinbattle = false)
    {
        // Plays the animation for the new state, then stores it. The animation calls still see the
        // previous state in militaryData.state, because the new value is written afterwards. IDLE
        // plays the battle pose only when isinbattle is passed, and FIGHT enters battle first.
        // STRIDE while being pulled returns before storing, so the pulled state stays. States not
        // listed are stored without an animation, and a mount mirrors the change.
        if (_state == (int)STATE.DIED)
        {
            // Death hides the shadow, visuals, halo and wing, hides the name and zeroes HP and MP
            // directly.
            this.ActiveComponents(false);
            this.isShowName = false;
            this.militaryData.iCurHP = 0;
            this.militaryData.iCurMP = 0;
        }
        else if (_state == (int)STATE.MOVE || _state == (int)STATE.PERFORM)
        {
            if (this.wingAniControl != null)
            {
                this.wingAniControl.DisplayMove(this.militaryData.fMoveSpeed, this.militaryData.state);
            }

            this.animationControl.DisplayMove(this.militaryData.fMoveSpeed, this.militaryData.state);
        }
        else if (_state == (int)STATE.IDLE)
        {
            if (this.wingAniControl != null)
            {
                this.wingAniControl.DisplayIdle(false, militaryData.state);
            }

            this.animationControl.DisplayIdle(isinbattle, militaryData.state);
        }
        else if (_state == (int)STATE.FIGHT)
        {
            this.EnterBattle();
            // EnterBattle has just set isInBattle, so the battle idle pose plays.
            this.animationControl.DisplayIdle(isInBattle, militaryData.state);
        }
        // 拉取状态不播动作
        else if (_state == (int)STATE.STRIDE && this.militaryData.state == (int)STATE.BE_PULLED)
        {
            return;
        }

        this.militaryData.state = _state;

        if (this.mountState != null)
        {
            this.mountState.ChangeState(_state, isinbattle);
        }
    }

    /// <summary>
    /// Decides whether overhead names, prompts and bars are drawn. It fails when the head is off
    /// camera, the role is invisible, names are disabled in config, the role is dead or it is
    /// beyond ROLE_HIDE_DISTANCE. After that, boss-bar roles must be within 25 units and others
    /// within 15. A normal role 20 units away is hidden, while a boss at 20 is still drawn.
    /// </summary>
    protected bool IsHeadVisibleToCamera()
    {
        if (!this.isHeadVisibleToCamera || this.isInvisible)
        {
            return false;
        }

        if (Config.isDisableShowName)
        {
            return false;
        }


        if (this.militaryData.state == (int)STATE.DIED)
        {
            return false;
        }

        if (this.fDistWithLocalPlayer > VisibilityManager.ROLE_HIDE_DISTANCE)
        {
            return false;
        }

        if (this.needToDrawBossBlood)
        {
            if (this.fDistWithLocalPlayer > 25)
            {
                return false;
            }
        }
        else if (this.fDistWithLocalPlayer > 15)
        {
            return false;
        }

        return true;
    }

    /// <summary>
    /// Builds the three level-driven visuals (golden general, strengthen and spirit) unless the
    /// scene forbids extra visuals. Each gets 0 as the previous level, so it is built from scratch.
    /// Stored fashion entries are then applied through ModifyExtraVisual; entries whose enum value
    /// is above 10 are skipped.
    /// </summary>
    protected void InitExtraVisuals()
    {
        if (!Control.sceneManager.SceneLimit(SceneManager.EnumSceneLimitType.NotRoleExtraVisual))
        {
            // On a second run (after a transformation) the visual already tracked in a slot is
            // passed as oldGb, so it is replaced instead of left behind untracked.
            GameObject oldGb;
            //金将
            this.extraVisual.TryGetValue(ExtraVisual.EGoldenGeneral, out oldGb);
            this.extraVisual[ExtraVisual.EGoldenGeneral] = ResultantManager.ModifyActorExtraVisual(ExtraVisual.EGoldenGeneral,
                this.gameObject, 0, militaryData.iGoldenGeneral,
                militaryData.fSize, oldGb);

            //强化等级
            this.extraVisual.TryGetValue(ExtraVisual.EStrengthen, out oldGb);
            this.extraVisual[ExtraVisual.EStrengthen] = ResultantManager.ModifyActorExtraVisual(ExtraVisual.EStrengthen,
                this.gameObject, 0, militaryData.iEnhancedLevel,
                militaryData.fSize, oldGb);

            //心法
            this.extraVisual.TryGetValue(ExtraVisual.ESpirit, out oldGb);
            this.extraVisual[ExtraVisual.ESpirit] = ResultantManager.ModifyActorExtraVisual(ExtraVisual.ESpirit,
                this.gameObject, 0, militaryData.iSpirit,
                militaryData.fSize, oldGb);
        }

        //时装
        if (this.militaryData.strFashion != null && this.militaryData.strFashion.Count >= 1)
        {
            foreach(ExtraVisual ev in this.militaryData.strFashion.Keys)
            {
                if ((int)ev > 10)
                {
                    continue;
                }

                // isFirstLoad stops ModifyExtraVisual from writing into strFashion, the dictionary
                // this loop walks.
                this.ModifyExtraVisual(ev, 1, this.militaryData.strFashion[ev], true);
            }
        }
    }

    /// <summary>
    /// Overhead GUI drawing, so it must be called from a GUI pass. Prompts, the name (when
    /// isShowName is set) and the bubble are drawn only while IsHeadVisibleToCamera holds. The
    /// return value says whether anything was drawn.
    /// </summary>
    protected bool Draw()
    {
        if (this.IsHeadVisibleToCamera())
        {
            this.DrawPromptMsg();

            if (this.isShowName)
            {
                this.DrawName();
            }

            this.DrawBubble();

            return true;
        }
        else
        {
            return false;
        }
    }

    /// <summary>
    /// Per-frame update, which does nothing until InitData has finished. It updates the current
    /// status, the camera visibility flag, the stride-visual countdown, the bubble and every
    /// prompt, then runs the AI when it is due. Rects are recomputed only while the head is
    /// visible.
    /// </summary>
    protected bool Action()
    {
        if (!this.hadFinishLoaded)
        {
            return false;
        }

        this.stateMachine.UpdateCurrState();

        this.isHeadVisibleToCamera = (this.headCube != null)
         && Utils.IsVisibleFromCamera(this.headCube.transform.position, Control.sceneManager.mainCamera);

        if (this.isHeadVisibleToCamera)
        {
            this.ModifyNameRect();
        }

        this.fStrideEffectDuration -= Time.deltaTime;

        if (this.msgBubble != null)
        {
            this.msgBubble.Action();
        }

        // Each prompt's Action result decides what happens to it. A result of 2 frees its slot and
        // clears iLastPromptIndex if it pointed here. A result of 3 repositions it, and any other
        // result leaves it alone.
        for (int i = 0; i < 5; ++i)
        {
            if (this.promptToShow[i] == null)
            {
                continue;
            }

            int res = this.promptToShow[i].Action();

            if (res == 2)
            {
                this.promptToShow[i] = null;
                if (this.iLastPromptIndex == i)
                {
                    this.iLastPromptIndex = -1;
                }
            }
            else if (res == 3)
            {
                this.CalculateMsgInitPos(this.promptToShow[i], i);
            }
        }

        // Throttled by real time: runs at most once per LIMIT_TIME seconds, and only while the AI
        // is enabled and the last round has reported complete.
        if (this.isAiEnable && this.bt != null && this.isCompleteLastRound && Time.realtimeSinceStartup - this.fRunTime > BehaviorTreeManager.LIMIT_TIME)
        {
            this.fRunTime = Time.realtimeSinceStartup;
            this.bt.Run(this, this.militaryData.iBigType);
        }

        return true;
    }

    /// <summary>
    /// Lays out the overhead block upward from the name. The VIP icon goes left of the name, the
    /// guild line above the click rect, the master name above that, and the title icons stacked
    /// above everything. Roles other than players, other players and NPCs stop after the name.
    /// Example: a name 80 wide with a 20-wide VIP icon shifts right by 10, the icon ends where the
    /// name starts, and the click rect grows by 20 and starts at the icon.
    /// </summary>
    protected void ModifyNameRect()
    {
        myNameRect = Utils.GetStringRect(militaryData.strName, Control.sceneManager.mainCamera, this.headCube.transform.position, CommonText.NameTextStyle1);
        myNameClickRect = new Rect(myNameRect.x - 1 * Utils.scaleX, myNameRect.y - 1 * Utils.scaleY, myNameRect.width + 2 * Utils.scaleX, myNameRect.height + 2 * Utils.scaleY);

        if (this.militaryData.iBigType != (int)BaseObject.TYPE.PLAYER
            && this.militaryData.iBigType != (int)BaseObject.TYPE.OTHER_PLAYER
            && this.militaryData.iBigType != (int)BaseObject.TYPE.NPC)
        {
            return;
        }

        if (this.militaryData.vipTex)
        {
            this.myNameRect.x += this.vipRect.width * 0.5f;
            this.vipRect.y = this.myNameRect.y + (this.myNameRect.height - this.vipRect.height) * 0.5f;
            this.vipRect.x = this.myNameRect.x - this.vipRect.width;
            this.myNameClickRect.width += this.vipRect.width;
            this.myNameClickRect.x = this.vipRect.x;
        }

        if (this.militaryData.strGuildName != string.Empty)
        {
            // Centres the guild name on the click rect and places it directly above.
            this.myGuildNameRect.x = this.myNameClickRect.x + this.myNameClickRect.width * 0.5f - this.myGuildNameRect.width
                * 0.5f;
            this.myGuildNameRect.y = this.myNameClickRect.y - this.myGuildNameRect.height;

            // With a guild icon, the name shifts right by half the icon width and the icon sits to
            // its left, vertically centred on the text.
            if (this.militaryData.guildTex)
            {
                this.myGuildNameRect.x += this.myGuildTexRect.width * 0.5f;

                this.myGuildTexRect.y = this.myGuildNameRect.y + (this.myGuildNameRect.height - this.myGuildTexRect.height)
                    * 0.5f;
                this.myGuildTexRect.x = this.myGuildNameRect.x - this.myGuildTexRect.width;
            }
        }

        if (this.strMyMaster != null && this.strMyMaster != string.Empty)
        {
            this.myMasterNameRect = Utils.GetStringRect(this.strMyMaster, Control.sceneManager.mainCamera, this.headCube.transform.position, CommonText.NameTextStyle1);

            this.myMasterNameRect.x = this.myNameClickRect.x + this.myNameClickRect.width * 0.5f - this.myMasterNameRect.width * 0.5f;
            // Sits one guild-line height above the click rect. With no guild that height is 0 (see
            // ModifyGuidName), so the master name sits directly on the click rect.
            this.myMasterNameRect.y = this.myNameClickRect.y - this.myGuildNameRect.height - this.myMasterNameRect.height;
        }

        if (this.militaryData.allTitles != null && this.militaryData.allTitles.Length > 0)
        {
            float x = this.myNameClickRect.x + this.myNameClickRect.width * 0.5f;
            for (int i = 0; i < this.militaryData.allTitles.Length; ++i)
            {
                if (this.militaryData.allTitles[i].tex)
                {
                    this.militaryData.allTitles[i].rect.x = x - this.militaryData.allTitles[i].rect.width * 0.5f;

                    // Title i is drawn (i + 1) title heights above the name, plus a gap of 2
                    // scaled units and the guild and master line heights, so title 0 is the
                    // lowest.
                    this.militaryData.allTitles[i].rect.y = this.myNameRect.y
                        - this.militaryData.allTitles[i].rect.height * (i + 1) - 2 * Utils.scaleY
                        - this.myGuildNameRect.height - this.myMasterNameRect.height;
                }
            }
        }
    }

    /// <summary>
    /// Late update. Steps the global recover state, then counts the battle timer down. EnterBattle
    /// sets 10 seconds; ten seconds without a new hit or enemy found reaches zero and calls
    /// ExitBattle.
    /// </summary>
    protected bool LateAction()
    {
        if (!this.hadFinishLoaded)
        {
            return false;
        }

        this.stateMachine.UpdateGlobalState();

        if (this.fFightingTime > 0)
        {
            this.fFightingTime -= Time.deltaTime;
            if (this.fFightingTime <= 0)
            {
                this.ExitBattle();
            }
        }

        return true;
    }

	public void HandlerEvent(int event_type, IMonoBehaviour sender)
	{
	}

    /// <summary>
    /// Sizes the VIP rect from the icon that LoadVipTex loaded. Without an icon the rect keeps its
    /// previous size.
    /// </summary>
    public void SetVipShowRect()
    {
        if (this.militaryData.vipTex)
        {
            this.vipRect = new Rect(0, 0, this.militaryData.vipTex.width, this.militaryData.vipTex.height);
            this.vipRect.width *= Utils.imageScaleX;
            this.vipRect.height *= Utils.imageScaleY;
        }
    }

    /// <summary>
    /// Updates the guild text and icon. The text size is measured again only when the name changes
    /// or the rect was never sized. A null or empty name gives a zero rect, which ModifyNameRect
    /// uses to drop the lines above it. The icon rect is sized once. A changed icon name frees the
    /// old icon, if one was held, and loads the new one; an unchanged name reloads only when no
    /// texture is held.
    /// </summary>
    public void ModifyGuidName(string guild, string guildTex)
    {
        if (this.myGuildNameRect.width == 0 || this.militaryData.strGuildName != guild)
        {
            this.militaryData.strGuildName = guild;

            if (this.militaryData.strGuildName != null && this.militaryData.strGuildName != string.Empty)
            {
                Vector2 size = Utils.GetStringRect(this.militaryData.strGuildName, CommonText.NameTextStyle1);
                this.myGuildNameRect.width = size.x;
                this.myGuildNameRect.height = size.y;
            }
            else
            {
                this.myGuildNameRect.width = 0;
                this.myGuildNameRect.height = 0;
            }
        }

        if (this.myGuildTexRect.width == 0)
        {
            this.myGuildTexRect = new Rect();
            this.myGuildTexRect.width = 57 * Utils.imageScaleX;
            this.myGuildTexRect.height = 57 * Utils.imageScaleY;
        }

        if (this.militaryData.strGuildTex != guildTex)
        {
            // The icon is freed only when a texture was actually held, and strGuildTex is cleared
            // with it.
            if (this.militaryData.guildTex != null)
            {
                Resource.FreeIcon(this.militaryData.strGuildTex);
                this.militaryData.guildTex = null;
                this.militaryData.strGuildTex = string.Empty;
            }
            if (guildTex != null && guildTex.Length > 0)
            {
                this.militaryData.guildTex = Resource.GetIcon(guildTex, 60, 60, false, false);
                this.militaryData.strGuildTex = guildTex;
            }
        }
        else
        {
            if (this.militaryData.guildTex == null && guildTex != null && guildTex.Length > 0)
            {
                this.militaryData.guildTex = Resource.GetIcon(guildTex, 60, 60, false, false);
                this.militaryData.strGuildTex = guildTex;
            }
        }
    }

    /// <summary>
    /// 设置是否受血量中断Buffer影响。
    /// </summary>
    /// <param name="add"></param>
    public void SetHurtHurtInterruptBuffer(bool add)
    {
        // Reference count over active hurt-interrupt buffers. Each add raises it by one and each
        // removal lowers it by one; the flag is true while the count is positive. Two adds and one
        // removal leave the count at 1 and the flag set, so ModifyProperty keeps reporting damage
        // to the buffer manager.
        this.iHurtInterruptBuffer += add ? 1 : -1;

        if (this.iHurtInterruptBuffer > 0)
        {
            this.hadHurtInterruptBuffer = true;
        }
        else
        {
            this.hadHurtInterruptBuffer = false;
        }
    }

    /// <summary>
    /// Loads each title icon and sizes its rect to the texture times the image scale;
    /// ModifyNameRect positions it later. Titles whose icon is missing are skipped when drawing.
    /// </summary>
    protected void LoadTitleTex()
    {
        for (int i = 0; i < this.militaryData.allTitles.Length; ++i)
        {
            this.militaryData.allTitles[i].tex = Resource.GetIcon(this.militaryData.allTitles[i].strIcon, 60, 60, false, false);
            if (this.militaryData.allTitles[i].tex)
            {
                this.militaryData.allTitles[i].rect = new Rect(0, 0, this.militaryData.allTitles[i].tex.width, this.militaryData.allTitles[i].tex.height);
                this.militaryData.allTitles[i].rect.width *= Utils.imageScaleX;
                this.militaryData.allTitles[i].rect.height *= Utils.imageScaleY;
            }
        }
    }

    /// <summary>
    /// Only roles with a VIP level above 0 get an icon.
    /// </summary>
    protected void LoadVipTex()
    {
        if (this.militaryData.iVipLevel > 0)
        {
            this.militaryData.vipTex = Resource.GetIcon(this.militaryData.strVip, 60, 60, false, false);
        }
    }

    /// <summary>
    /// Draws the VIP icon, name and master name for every role. Name-only scenes and roles other
    /// than players, other players and NPCs stop there. The rest also draw the guild icon and name
    /// and, while PlayerManager.isInScene is true, the title icons.
    /// </summary>
    protected void DrawName()
    {
        if (this.militaryData.vipTex)
        {
            GUI.DrawTexture(vipRect, this.militaryData.vipTex);
        }

        Graphics.DrawName(this.militaryData.strName, this.myNameRect, this.myNameColor, CommonText.NameTextStyle1, CommonText.NameTextStyle2);

        if (this.strMyMaster != null && this.strMyMaster != string.Empty)
        {
            Graphics.DrawName(this.strMyMaster, this.myMasterNameRect, this.myMasterNameColor, CommonText.NameTextStyle1, CommonText.NameTextStyle2);
        }

        if (this.isOnlyShowName)
        {
            return;
        }

        if (this.militaryData.iBigType != (int)BaseObject.TYPE.PLAYER && this.militaryData.iBigType != (int)BaseObject.TYPE.OTHER_PLAYER
         && this.militaryData.iBigType != (int)BaseObject.TYPE.NPC)
        {
            return;
        }

        if (this.militaryData.strGuildName != null && this.militaryData.strGuildName != string.Empty)
        {
            if (this.militaryData.guildTex)
            {
                GUI.DrawTexture(this.myGuildTexRect, this.militaryData.guildTex);
            }

            Graphics.DrawName(this.militaryData.strGuildName, this.myGuildNameRect, this.myGuildNameColor, CommonText.NameTextStyle1, CommonText.NameTextStyle2);
        }

        if (PlayerManager.isInScene && this.militaryData.allTitles != null && this.militaryData.allTitles.Length > 0)
        {
            for (int i = 0; i < this.militaryData.allTitles.Length; ++i)
            {
                if (this.militaryData.allTitles[i].tex)
                {
                    GUI.DrawTexture(this.militaryData.allTitles[i].rect, this.militaryData.allTitles[i].tex);
                }
            }
        }
    }

    protected void DrawPromptMsg()
    {
        for (int i = 0; i < 5; ++i)
        {
            if (this.promptToShow[i] == null)
            {
                continue;
            }

            this.promptToShow[i].Draw();
        }
    }

    /// <summary>
    /// The bubble is laid out against the name rect.
    /// </summary>
    protected void DrawBubble()
    {
        if (this.msgBubble != null)
        {
            this.msgBubble.Draw(this.myNameRect);
        }
    }

    /// <summary>
    /// Draws the full background texture, then the fill texture clipped by a GUI group whose width
    /// is hp times the bar width. With hp 0.25 and a bar 100 wide, the group is 25 wide, so only
    /// the left quarter of the full-width fill shows.
    /// </summary>
    protected void DrawHpRect()
    {
        GUI.DrawTexture(this.myHpRect, Resource.militaryHpTexture[0]);

        GUI.BeginGroup(new Rect(this.myHpRect.x, this.myHpRect.y, hp * this.myHpRect.width, this.myHpRect.height), string.Empty);
        GUI.DrawTexture(new Rect(0, 0, this.myHpRect.width, this.myHpRect.height), Resource.militaryHpTexture[1]);
        GUI.EndGroup();
    }

    /// <summary>
    /// Tints every material on the collected skinned meshes. Does nothing until CreateComponents
    /// has collected them.
    /// </summary>
    protected void ChangeSkinColor(Color skinColor)
    {
        if (this.skinMeshs != null)
        {
            foreach (SkinnedMeshRenderer mesh in this.skinMeshs)
            {
                foreach (Material mat in mesh.materials)
                {
                    mat.color = skinColor;
                }
            }
        }
    }

    /// <summary>
    /// Type 0 with no texture falls back to the base skin. The previous texture name is passed so
    /// the swap knows what it replaces, and the new name is stored for the next call. Player roles
    /// then re-apply their material.
    /// </summary>
    protected void ModifySkinTexture(int type, string tex)
    {
        if (type == 0)
        {
            if (tex == null || tex == string.Empty)
            {
                tex = this.militaryData.strBaseSkinTex;
            }
        }

        ResultantManager.ModifyFashionVisual(ExtraVisual.EChothes, this.militaryData.strSkinTex, tex, this.gameObject, 1,
            null, this.skinMeshs);
        this.militaryData.strSkinTex = tex;

        if (this is PlayerState)
        {
            ((PlayerState)this).SetMaterial();
        }
    }

    /// <summary>
    /// Type 0 destroys the current shoes and returns null. Otherwise a resource other than empty or
    /// "-1" is loaded as a new visual on this object. If the current object already has that name
    /// it is kept; a different old object is destroyed first.
    /// </summary>
    protected GameObject ModifyShoesVisual(int type, string res, GameObject oldGb)
    {
        if (type == 0)
        {
            if (oldGb)
            {
                GameObject.Destroy(oldGb);
            }
        }

        else if (res != null && res != string.Empty && res != "-1")
        {
            if (oldGb != null)
            {
                if (oldGb.name == res)
                {
                    return oldGb;
                }

                GameObject.Destroy(oldGb);
            }

            Visual visual = new Visual();
            visual.parent = this.gameObject;
            visual.fSize = this.militaryData.fVisualScale;
            visual.fDuration = -1;
            visual.fDelay = 0;
            visual.pos = 5;
            visual.strModel = res;

            return ResultantManager.CreateVisual(visual);
        }

        return null;
    }

    protected GameObject ModifyGoldenGeneralCount(int count, GameObject oldGb)
    {
        // The visual is rebuilt only when the count changes. Otherwise the existing object is
        // returned, and ModifyExtraVisual keeps it as the slot's object.
        if (count != this.militaryData.iGoldenGeneral)
        {
            // The previous count is passed along so the visual is rebuilt from the old value to
            // the new one.
            int temp = this.militaryData.iGoldenGeneral;
            this.militaryData.iGoldenGeneral = count;

            return ResultantManager.ModifyActorExtraVisual(ExtraVisual.EGoldenGeneral, this.gameObject, temp, this.militaryData.iGoldenGeneral,
                this.militaryData.fSize, oldGb);
        }

        return oldGb;
    }

    /// <summary>
    /// Same rule as ModifyGoldenGeneralCount, applied to the enhanced level: rebuilt only on
    /// change, otherwise the old object is kept.
    /// </summary>
    protected GameObject ModifyStrengthenLevel(int level, GameObject oldGb)
    {
        if (level != this.militaryData.iEnhancedLevel)
        {
            int temp = this.militaryData.iEnhancedLevel;
            this.militaryData.iEnhancedLevel = level;

            return ResultantManager.ModifyActorExtraVisual(ExtraVisual.EStrengthen, this.gameObject, temp, this.militaryData.iEnhancedLevel,
                      this.militaryData.fSize, oldGb);
        }

        return oldGb;
    }

    /// <summary>
    /// Same rule, applied to the spirit level.
    /// </summary>
    protected GameObject ModifySpiritLevel(int level, GameObject oldGb)
    {
        if (level != this.militaryData.iSpirit)
        {
            int temp = this.militaryData.iSpirit;
            this.militaryData.iSpirit = level;

            return ResultantManager.ModifyActorExtraVisual(ExtraVisual.ESpirit, this.gameObject, temp, this.militaryData.iSpirit,
                      this.militaryData.fSize, oldGb);
        }

        return oldGb;
    }

    public BaseObject GetData()
    {
        return this.militaryData;
    }

    /// <summary>
    /// Reads militaryData.state, not the state machine.
    /// </summary>
    public bool IsDead
    {
        get
        {
            return this.militaryData.state == (int)STATE.DIED;
        }
    }
    /// <summary>
    /// 使用从队列里取出的、与命令相关的数据进行各自的逻辑处理，必须实现。
    /// </summary>
    /// <param name="message"></param>
    public void MessageControl(SyncState state)
    {
        // Dispatches one sync message to its handler. A dead role accepts only revival and
        // self-destruction. Attacks apply to non-player types that are not being pulled and whose
        // mechanic mask allows that skill type. Moves apply to everything except the player's own
        // role type and mechanisms. Monster status applies only to monsters and mechanisms.
        if (state == null)
        {
            return;
        }

        this.lastReactionTime = Time.time;

        if ((this.militaryData.state == (int)STATE.DIED) && (state.type != SyncState.SyncDataType.Revival) && (state.type != SyncState.SyncDataType.DestroySelf))
        {
            return;
        }

        switch (state.type)
        {
            case SyncState.SyncDataType.RoleData:
                {
                    RoleDataSync roleData = (RoleDataSync)state;
                    this.SyncData(roleData);
                }
                break;
            case SyncState.SyncDataType.Attack:
                {
                    if (this.militaryData.iBigType != (int)BaseObject.TYPE.PLAYER)
                    {
                        // 正在拉取，不处理攻击
                        if (this.militaryData.state == (int)STATE.BE_PULLED)
                        {
                            break;
                        }

                        AttackSync attack = (AttackSync)state;
                        if (attack.skill != null)
                        {
                            if (!Mechanic.IsCanAct(this.militaryData.iMechanic, attack.skill.bigType))
                            {
                                break;
                            }

                            // 视图同步处理过来的内容
                            AttackStatus moveStatus = new AttackStatus(this, attack, null);
                            this.stateMachine.ChangeState(moveStatus);
                        }
                    }
                }
                break;
            case SyncState.SyncDataType.Die:
                {
                    DeathSync death = (DeathSync)state;

                    // 视图同步处理过来的内容
                    this.stateMachine.ChangeState(new DieStatus(this, death.dieType, death.lKiller, this.militaryData.iCritDeathType));
                }
                break;
            case SyncState.SyncDataType.Interrupt:
                this.Idle(0f);
                break;
            case SyncState.SyncDataType.Move:
                {
                    if (this.militaryData.iBigType != (int)BaseObject.TYPE.PLAYER && this.militaryData.iBigType != (int)BaseObject.TYPE.MECHANISM)
                    {
                        MoveSync move = (MoveSync)state;
                        // When the message asks for the role's own position, the start becomes the
                        // current XZ position, so DisplayMove never snaps the role back.
                        if (move.isReqRolePos)
                        {
                            move.startPos = new Vector2(this.trans.position.x, this.trans.position.z);
                        }

                        this.DisplayMove(move);
                    }
                }
                break;
            case SyncState.SyncDataType.Revival:
                {
                    RevivalSync revial = (RevivalSync)state;
                    this.DisplayRevival(revial);
                }
                break;
            case SyncState.SyncDataType.DestroySelf:
                this.DestroySelf(false);
                break;
            case SyncState.SyncDataType.SkillMove:
                {
                    SkillMoveSync move = (SkillMoveSync)state;
                    SkillMoveStatus skillMoveStatus = new SkillMoveStatus(this, move);
                    this.stateMachine.ChangeState(skillMoveStatus);
                }
                break;
            case SyncState.SyncDataType.Chat:
                {
                    ChatSync chat = (ChatSync)state;

                    // Type 0 chats take their text from the NPC talk table by id. The text is
                    // shown in a bubble for 2 seconds and echoed to local chat, prefixed with the
                    // object name.
                    if (chat.chatType == 0)
                    {
                        chat.strMsg = Control.npcManager.GetNPCTalk(chat.iChatId);
                    }

                    this.DrawText(chat.strMsg, Color.white, 2);
                    ChatSystemManager.HandleLoaclMessage(string.Format("{0}：{1}", this.gameObject.name, chat.strMsg), ChatMessageChannel.EMSGTYPE_NATIVE);
                }
                break;
            case SyncState.SyncDataType.Provoke:
                {
                    ProvokeSync provoke = (ProvokeSync)state;

                    // The provoke action is looked up for this model; an unknown action plays
                    // nothing.
                    Action act = Control.skillManager.GetAction(provoke.iActionID, this.militaryData.strModel);
                    if (act != null)
                    {
                        Control.skillManager.DisplayAction(act, this.gameObject, null);
                        this.animationControl.DisplayOtherEffect(act.strName, WrapMode.Once);
                    }
                }
                break;
            case SyncState.SyncDataType.Invisible:
                {
                    InvisibleSync invisibleSync = (InvisibleSync)state;
                    this.DisplayInvisible(invisibleSync.isInvisible);
                }
                break;
            case SyncState.SyncDataType.MonsterStatus:
                {
                    if (this.militaryData.iBigType == (int)BaseObject.TYPE.MONSTER || this.militaryData.iBigType == (int)BaseObject.TYPE.MECHANISM)
                    {
                        MonsterStatusSync ms = (MonsterStatusSync)state;

                        this.DisplayStatusSync(ms);
                    }
                }
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Ignored after DestroySelf and for the player's own role type. The halo follows the flag
    /// unless the role is dead, and HandlerSelected runs only on selection.
    /// </summary>
    public void SetSelected(bool select)
    {
        if (this.isDestroySelf)
        {
            return;
        }

        if (this.militaryData.iBigType == (int)BaseObject.TYPE.PLAYER)
        {
            return;
        }

        if (this.selectHalo != null && this.militaryData.state != (int)STATE.DIED)
        {
            this.selectHalo.SetActive(select);
        }

        if (!select)
        {
            return;
        }

        this.HandlerSelected();
    }

    /// <summary>
    /// Puts the message in the first free slot of the five and silently drops it when all are
    /// taken. Delayed messages are positioned later, when Action gets 3 from them.
    /// </summary>
    public void AddPromptMsg(PromptMsg msg)
    {
        if (msg == null)
        {
            return;
        }

        for (int i = 0; i < 5; ++i)
        {
            if (this.promptToShow[i] == null)
            {
                this.promptToShow[i] = msg;

                if (this.promptToShow[i].state != PromptMsg.STATE_DELAY)
                {
                    this.CalculateMsgInitPos(this.promptToShow[i], i);
                }

                break;
            }
        }
    }

    /// <summary>
    /// Updates the mechanic bit mask; values outside 0 to 255 and dead roles are ignored. Adding
    /// ORs the bits in, and the other branch assigns value as the whole new mask. After any change:
    /// a role that can no longer move stops its waypoints and idles. An attack whose skill type is
    /// now blocked is interrupted if interruptible; otherwise its queued attacks are cleared. A
    /// mask that interrupts stealing stops stealing or fishing.
    /// </summary>
    public void SetMechanic(bool isAdd, int value)
    {

        if (value >= 256 || value < 0)
        {
            return;
        }

        if (this.IsDead)
        {
            return;
        }

        if (isAdd)
        {
            this.militaryData.iMechanic = this.militaryData.iMechanic | value;

            // Adding either of these two mechanic values forces an immediate idle.
            if ((value == Mechanic.MECHANIC_HUNSHUI) || (value == Mechanic.MECHANIC_DINGSHEN))
            {
                this.Idle(0f);
            }
        }
        else
        {
            this.militaryData.iMechanic = value;
        }

        this.isCanMechanicMove = Mechanic.IsCanMove(this.militaryData.iMechanic);
        if (!this.isCanMechanicMove && this.militaryData.state == (int)STATE.MOVE)
        {
            this.StopDoWaypoint();
            this.Idle(0f);
        }

        if (this.stateMachine.isInState(EStatus.EAttack))
        {
            AttackStatus attStatus = (AttackStatus)this.stateMachine.CurrentState;
            if (attStatus != null)
            {
                AttackSync attackSync = attStatus.GetCurrAttack();
                //检查当前技能是否是被打断的技能
                if (attackSync != null && !Mechanic.IsCanAct(this.militaryData.iMechanic, attackSync.skill.bigType))
                {
                    //如果当前技能能被打断
                    if (attStatus.IsCanInterruptCurrAttack(this.militaryData.strModel))
                    {
                        this.Idle(0);
                    }
                    //如果不能被打断，则清空队列
                    else
                    {
                        attStatus.ClearAttackQueue();
                    }
                }
            }
        }

        if (Mechanic.IsInterruptSteal(this.militaryData.iMechanic))
        {
            Control.homelandManager.InteruptStealOrFishing();
        }
    }

    /// <summary>
    /// 当前机制数据。
    /// </summary>
    public int CurrMechanic
    {
        get
        {
            return this.militaryData.iMechanic;
        }
    }

    public int CurrState
    {
        get
        {
            return this.militaryData.state;
        }
    }

    /// <summary>
    /// 获得对象头顶的位置。
    /// </summary>
    /// <returns></returns>
    public Vector3 HeadPos()
    {
        // Falls back to the root position before the head anchor exists.
        if (this.headCube == null)
        {
            return this.trans.position;
        }
        return this.headCube.transform.position;
    }

    /// <summary>
    /// 获得对象展示时的位置。
    /// </summary>
    /// <returns></returns>
    public Vector3 ToLookPos()
    {
        // A point the controller's height above the root.
        return this.trans.position + Vector3.up * this.character.height;
    }

    /// <summary>
    /// 获取当前与玩家的距离。
    /// </summary>
    public float DistWithLocalPlayer
    {
        get
        {
            return this.fDistWithLocalPlayer;
        }
    }

    /// <summary>
    /// 获取角色当前位置。
    /// </summary>
    /// <returns></returns>
    public Vector3 GetPosition()
    {
        // A mounted rider is parented under a bone, so the mount's position stands for the role.
        if (this.mountState != null)
        {
            return this.mountState.GetPosition();
        }

        return this.trans.position;
    }

    /// <summary>
    /// 复制角色的模型。
    /// </summary>
    /// <returns></returns>
    public GameObject CloneCurrModel(ref List<string> skins)
    {
        // Appends each renderer's material name to skins, creating the list when it is null, then
        // clones the whole object, this component included.
        if (skins == null)
        {
            skins = new List<string>();
        }

        foreach (SkinnedMeshRenderer ren in this.skinMeshs)
        {
            if (ren != null && ren.material != null)
            {
                skins.Add(ren.material.name);
            }
        }

        return GameObject.Instantiate(this.gameObject) as GameObject;
    }

    /// <summary>
    /// 获取当前的朝向。
    /// </summary>
    /// <returns></returns>
    public Quaternion GetRotation()
    {
        // Uses the mount's rotation while the mount still has a transform.
        if (this.mountState != null && this.mountState.trans != null)
        {
            return this.mountState.trans.rotation;
        }

        return this.trans.rotation;
    }

    public bool IsInvisible
    {
        get
        {
            return this.isInvisible;
        }
    }

    /// <summary>
    /// 处理头顶信息被点击的效果
    /// </summary>
    protected virtual void HandlerSelected()
    {
    }

    /// <summary>
    /// 刷新人物的数据。其中带近身防御的状态刷新处理比较单一，父类直接实现了。
    /// </summary>
    /// <param name="roleData"></param>
    protected void SyncData(RoleDataSync roleData)
    {
        // HP and MP are set absolutely, so a sync causes no stride, battle entry or hatred.
        ModifyProperty(EMiliAttr.ECurHP, roleData.iHp, false);
        ModifyProperty(EMiliAttr.ECurMP, roleData.iMp, false);
    }

    /// <summary>
    /// Refreshes the distance to the local player that overhead culling uses.
    /// </summary>
    public virtual void FrameCountAction()
    {
        if (this.playerTrans != null)
        {
            this.fDistWithLocalPlayer = Vector3.Distance(this.trans.position, this.playerTrans.position);
        }
    }

    /// <summary>
    /// 执行逻辑检查角色是否受创。
    /// </summary>
    /// <param name="target"></param>
    public void HandleCheckStrided(int value, float random)
    {
        // Only negative values count as damage, and their size is tested with IsStrided. A player
        // role stops its waypoints before the stride status starts.
        if (value < 0 && this.IsStrided(Mathf.Abs(value), random))
        {
            if (this is PlayerState)
            {
                ((PlayerState)this).StopDoWaypoint();
            }

            this.stateMachine.ChangeState(new StrideStatus(this));
        }
    }

    /// <summary>
    /// 修改人物属性。
    /// </summary>
    /// <param name="property"></param>
    /// <param name="value"></param>
    /// <param name="isAdd"></param>
    /// <returns>真实修改的值。</returns>
    public float ModifyProperty(EMiliAttr property, float value, bool isAdd, float random = 1.1f)
    {
        // Adds value to one attribute (isAdd) or sets it to value, clamps it, and returns the
        // change actually made; a dead role changes nothing and gets 0. With HP 100 of 120, adding
        // -30 gives 70 and returns -30, while adding +50 clamps at 120 and returns +20. The
        // default roll of 1.1 is above 1, so IsStrided never causes a stride for a caller that
        // passes no roll.
        if (this.militaryData.state != (int)STATE.DIED)
        {
            float realValue = 0f;
            switch (property)
            {
                case EMiliAttr.ECurHP:
                    if (isAdd)
                    {
                        realValue = this.militaryData.iCurHP;

                        this.militaryData.iCurHP += (int)Mathf.Round(value);

                        // Damage side effects: hurt-interrupt buffers are notified, a stride may
                        // start, and the role enters battle.
                        if (value < 0)
                        {
                            if (this.hadHurtInterruptBuffer)
                            {
                                Control.bufferManager.HandleHurt(this.militaryData.id);
                            }

                            if (this.IsStrided(Mathf.Abs(value), random))
                            {
                                if (this is PlayerState)
                                {
                                    ((PlayerState)this).StopDoWaypoint();
                                }

                                this.stateMachine.ChangeState(new StrideStatus(this));
                            }

                            this.EnterBattle();
                        }

                        // Damage to the player's own role type also stops collecting and any
                        // mechanism in use.
                        if (this.militaryData.iBigType == (int)BaseObject.TYPE.PLAYER && value < 0)
                        {
                            if (CollectionManager.STATE_COLLECTING)
                            {
                                Control.collectionManager.StopCollection();
                            }

                            if (MechanismManager.IsUsingMechanism)
                            {
                                Control.mechanismManager.InterruptCurrUsingMechanism();
                            }
                        }
                    }
                    else
                    {
                        this.militaryData.iCurHP = (int)Mathf.Round(value);
                    }

                    // HP always ends between 0 and max HP.
                    this.militaryData.iCurHP = Mathf.Clamp(this.militaryData.iCurHP, 0, this.militaryData.iMaxHP);

                    realValue = this.militaryData.iCurHP - realValue;

                    if (this.militaryData.id == PlayerManager.player.id)
                    {
                        // The local player's death warning turns on at 30 percent or less. With
                        // max HP 1000, HP 300 sets the warning and 301 clears it.
                        if (this.militaryData.iCurHP <= this.militaryData.iMaxHP * 0.3f)
                        {
                            Control.fightGUI.IsDeathWarning = true;
                        }
                        else
                        {
                            Control.fightGUI.IsDeathWarning = false;
                        }

                        // Auto-fight uses an HP potion when HP is under the configured percent of
                        // max and the potion buffer has stacks.
                        if (PlayerManager.playerState.AutoAttack && this.militaryData.iCurHP < this.militaryData.iMaxHP * (Config.AUTOFIGHT_PLAYER_HP / 100f) && PackageManager.HP_BUFF != null && PackageManager.HP_BUFF.iMaxStack > 0)
                        {
                            Control.packageManager.UseHpMpMedicine(true, (int)Medicine.TYPE.HP, PackageManager.HP_BUFF.iBufferLevel);
                        }
                    }

                    break;
                case EMiliAttr.ECurMP:
                    // MP gets the same clamp; the auto-potion rule for MP is checked after it.
                    realValue = this.militaryData.iCurMP;

                    if (isAdd)
                    {
                        this.militaryData.iCurMP += (int)Mathf.Round(value);
                    }
                    else
                    {
                        this.militaryData.iCurMP = (int)Mathf.Round(value);
                    }

                    this.militaryData.iCurMP = Mathf.Clamp(this.militaryData.iCurMP, 0, this.militaryData.iMaxMP);

                    realValue = this.militaryData.iCurMP - realValue;

                    //自动回复内力
                    if (this.militaryData.id == PlayerManager.player.id && PlayerManager.playerState.AutoAttack && this.militaryData.iCurMP < this.militaryData.iMaxMP * (Config.AUTOFIGHT_PLAYER_MP / 100f) && PackageManager.MP_BUFF != null && PackageManager.MP_BUFF.iMaxStack > 0)
                    {
                        Control.packageManager.UseHpMpMedicine(true, (int)Medicine.TYPE.MP, PackageManager.MP_BUFF.iBufferLevel);
                    }

                    break;
                case EMiliAttr.EMaxHP:
                    // Changing max HP keeps the HP fraction: 50 of 100 with max set to 200 becomes
                    // 100 of 200. The divisor is at least 1, so a max of 0 gives a fraction of 0
                    // instead of dividing by zero.
                    float oldHp = Mathf.Max(0, Mathf.Min(this.militaryData.iCurHP, this.militaryData.iMaxHP)) /
                        Mathf.Max(1, (float)this.militaryData.iMaxHP);

                    realValue = this.militaryData.iMaxHP;
                    if (isAdd)
                    {
                        this.militaryData.iMaxHP += (int)Mathf.Round(value);
                    }
                    else
                    {
                        this.militaryData.iMaxHP = (int)Mathf.Round(value);
                    }

                    this.militaryData.iMaxHP = Mathf.Max(this.militaryData.iMaxHP, 0);

                    realValue = this.militaryData.iMaxHP - realValue;

                    this.militaryData.iCurHP = Mathf.RoundToInt(oldHp * this.militaryData.iMaxHP);

                    this.militaryData.iCurHP = Mathf.Clamp(this.militaryData.iCurHP, 0, this.militaryData.iMaxHP);

                    break;
                case EMiliAttr.EMaxMP:
                    // MP keeps its fraction the same way.
                    float oldMp = Mathf.Max(0, Mathf.Min(this.militaryData.iCurMP, this.militaryData.iMaxMP)) /
                        Mathf.Max(1, (float)this.militaryData.iMaxMP);

                    realValue = this.militaryData.iMaxMP;
                    if (isAdd)
                    {
                        this.militaryData.iMaxMP += (int)Mathf.Round(value);
                    }
                    else
                    {
                        this.militaryData.iMaxMP = (int)Mathf.Round(value);
                    }

                    this.militaryData.iMaxMP = Mathf.Max(this.militaryData.iMaxMP, 0);

                    realValue = this.militaryData.iMaxMP - realValue;

                    this.militaryData.iCurMP = Mathf.RoundToInt(oldMp * this.militaryData.iMaxMP);
                    this.militaryData.iCurMP = Mathf.Clamp(this.militaryData.iCurMP, 0, this.militaryData.iMaxMP);

                    break;
                // The remaining stats are floored at 0 and, except attack interval and move speed,
                // rounded to whole numbers.
                case EMiliAttr.ERecHP:
                    realValue = this.militaryData.iRecoveryHP;
                    if (isAdd)
                    {
                        this.militaryData.iRecoveryHP += (int)Mathf.Round(value);
                    }
                    else
                    {
                        this.militaryData.iRecoveryHP = (int)Mathf.Round(value);
                    }

                    this.militaryData.iRecoveryHP = Mathf.Max(this.militaryData.iRecoveryHP, 0);

                    realValue = this.militaryData.iRecoveryHP - realValue;

                    break;
                case EMiliAttr.ERecMP:
                    realValue = this.militaryData.iRecoveryMP;
                    if (isAdd)
                    {
                        this.militaryData.iRecoveryMP += (int)Mathf.Round(value);
                    }
                    else
                    {
                        this.militaryData.iRecoveryMP = (int)Mathf.Round(value);
                    }

                    this.militaryData.iRecoveryMP = Mathf.Max(this.militaryData.iRecoveryMP, 0);

                    realValue = this.militaryData.iRecoveryMP - realValue;

                    break;

                case EMiliAttr.EAttack:
                    realValue = this.militaryData.iAttack;
                    if (isAdd)
                    {
                        this.militaryData.iAttack += (int)Mathf.Round(value);
                    }
                    else
                    {
                        this.militaryData.iAttack = (int)Mathf.Round(value);
                    }

                    this.militaryData.iAttack = Mathf.Max(this.militaryData.iAttack, 0);

                    realValue = this.militaryData.iAttack - realValue;

                    break;
                case EMiliAttr.EDefense:
                    realValue = this.militaryData.iDefense;
                    if (isAdd)
                    {
                        this.militaryData.iDefense += (int)Mathf.Round(value);
                    }
                    else
                    {
                        this.militaryData.iDefense = (int)Mathf.Round(value);
                    }

                    this.militaryData.iDefense = Mathf.Max(this.militaryData.iDefense, 0);

                    realValue = this.militaryData.iDefense - realValue;

                    break;

                case EMiliAttr.EAttInter:
                    realValue = this.militaryData.fAttackInterval;
                    if (isAdd)
                    {
                        this.militaryData.fAttackInterval += value;
                    }
                    else
                    {
                        this.militaryData.fAttackInterval = value;
                    }

                    this.militaryData.fAttackInterval = Mathf.Max(this.militaryData.fAttackInterval, 0);

                    realValue = this.militaryData.fAttackInterval - realValue;

                    break;
                // Writes move speed directly. A later speed addition or reduction change
                // recomputes it from basicAttr.fCurrVelocity, replacing the value set here.
                case EMiliAttr.EVelocity:
                    realValue = this.militaryData.fMoveSpeed;
                    if (isAdd)
                    {
                        this.militaryData.fMoveSpeed += value;
                    }
                    else
                    {
                        this.militaryData.fMoveSpeed = value;
                    }

                    this.militaryData.fMoveSpeed = Mathf.Max(this.militaryData.fMoveSpeed, 0);

                    realValue = this.militaryData.fMoveSpeed - realValue;

                    break;

                case EMiliAttr.EPofang:
                    realValue = this.militaryData.iPoFang;
                    if (isAdd)
                    {
                        this.militaryData.iPoFang += (int)Mathf.Round(value);
                    }
                    else
                    {
                        this.militaryData.iPoFang = (int)Mathf.Round(value);
                    }

                    this.militaryData.iPoFang = Mathf.Max(this.militaryData.iPoFang, 0);

                    realValue = this.militaryData.iPoFang - realValue;

                    break;
                case EMiliAttr.EHit:
                    realValue = this.militaryData.iHit;
                    if (isAdd)
                    {
                        this.militaryData.iHit += (int)Mathf.Round(value);
                    }
                    else
                    {
                        this.militaryData.iHit = (int)Mathf.Round(value);
                    }

                    this.militaryData.iHit = Mathf.Max(this.militaryData.iHit, 0);

                    realValue = this.militaryData.iHit - realValue;

                    break;
                case EMiliAttr.EDodge:
                    realValue = this.militaryData.iDodge;
                    if (isAdd)
                    {
                        this.militaryData.iDodge += (int)Mathf.Round(value);
                    }
                    else
                    {
                        this.militaryData.iDodge = (int)Mathf.Round(value);
                    }

                    this.militaryData.iDodge = Mathf.Max(this.militaryData.iDodge, 0);

                    realValue = this.militaryData.iDodge - realValue;

                    break;
                case EMiliAttr.ECrit:
                    realValue = this.militaryData.iCrit;
                    if (isAdd)
                    {
                        this.militaryData.iCrit += (int)Mathf.Round(value);
                    }
                    else
                    {
                        this.militaryData.iCrit = (int)Mathf.Round(value);
                    }

                    this.militaryData.iCrit = Mathf.Max(this.militaryData.iCrit, 0);

                    realValue = this.militaryData.iCrit - realValue;

                    break;
                // Speed addition and reduction are in thousandths and are rounded. Each change
                // recomputes move speed and updates the mount; velocity 5 with the addition set to
                // 200 gives a move speed of 6.
                case EMiliAttr.EVelAddition:
                    realValue = this.militaryData.fVelAddition;
                    if (isAdd)
                    {
                        this.militaryData.fVelAddition += Mathf.Round(value);
                    }
                    else
                    {
                        this.militaryData.fVelAddition = Mathf.Round(value);
                    }

                    this.militaryData.fVelAddition = Mathf.Max(this.militaryData.fVelAddition, 0);

                    realValue = this.militaryData.fVelAddition - realValue;

                    this.militaryData.fMoveSpeed = this.ComputeMoveSpeed(this.basicAttr.fCurrVelocity);

                    if (this.mountState != null)
                    {
                        this.mountState.ModifySpeed(this.militaryData.fVelAddition, this.militaryData.fVelReduction);
                    }

                    break;
                case EMiliAttr.EVelReduction:
                    realValue = this.militaryData.fVelReduction;
                    if (isAdd)
                    {
                        this.militaryData.fVelReduction += Mathf.Round(value);
                    }
                    else
                    {
                        this.militaryData.fVelReduction = Mathf.Round(value);
                    }

                    this.militaryData.fVelReduction = Mathf.Max(this.militaryData.fVelReduction, 0);

                    realValue = this.militaryData.fVelReduction - realValue;

                    this.militaryData.fMoveSpeed = this.ComputeMoveSpeed(this.basicAttr.fCurrVelocity);

                    if (this.mountState != null)
                    {
                        this.mountState.ModifySpeed(this.militaryData.fVelAddition, this.militaryData.fVelReduction);
                    }

                    break;
            }

            return realValue;
        }

        return 0;
    }

    /// <summary>
    /// 设置名字颜色
    /// </summary>
    public virtual void SetNameColor()
    {
    }

    /// <summary>
    /// Name display follows config, but name-only scenes force it on and set the name-only flag
    /// that DrawName honours.
    /// </summary>
    public virtual void ResetIsShowName()
    {
        this.isShowName = Config.GetIsShowNames();

        if (Control.sceneManager.SceneLimit(SceneManager.EnumSceneLimitType.OnlyShowName))
        {
            this.isShowName = true;
            this.isOnlyShowName = true;
        }
        else
        {
            this.isOnlyShowName = false;
        }
    }

    /// <summary>
    /// 检查是否是因两帧时间差过大造成的人物高度突然变化。
    /// </summary>
    protected void CheckIsWrongfulHeight()
    {
        // Snaps the role to the terrain when it dropped farther in one frame than 5 × deltaTime ×
        // gravity allows. With gravity 9.81 and deltaTime 0.02 the allowance is 0.981. A drop from
        // 10 to 8.5 (1.5) snaps; a drop to 9.2 does not.
        Vector3 currPos = this.trans.position;

        // 大于0说明由于时间差异导致的落差过大
        float height = Mathf.Abs(Physics.gravity.y * (5 * Time.deltaTime));
        height = this.fLastHeight - currPos.y - height;
        if (height >= 0)
        {
            this.trans.position = this.GetAbsTerrainPos(currPos);
        }

        this.fLastHeight = this.trans.position.y;
    }

    /// <summary>
    /// 根据规则计算技能需要消耗的内力值。
    /// </summary>
    /// <param name="radix"></param>
    /// <param name="ratio"></param>
    /// <returns></returns>
    protected int SkillMpDepletion(int radix, int ratio)
    {
        // Cost is radix plus level times ratio, never below 0. Radix 20 and ratio 3 at level 10
        // cost 50; a negative ratio large enough to pull the sum under 0 costs 0.
        int mpDepletion = radix + this.militaryData.iLevel * ratio;
        if (mpDepletion < 0)
        {
            mpDepletion = 0;
        }

        return mpDepletion;
    }

    /// <summary>
    /// 设置战斗时，自身技能是否显示技能释放特效。
    /// </summary>
    public virtual void SetShowSkillEffect()
    {
        // Roles that cannot block effects always show them. The player, other players and monsters
        // follow their own config flags, and other types always show.
        if (!this.militaryData.canBlockEffect)
        {
            this.isShowSkillEffect = true;
            return;
        }

        if (this.militaryData.iBigType == (int)BaseObject.TYPE.PLAYER)
        {
            this.isShowSkillEffect = Config.ShowSelfSkillEffect;
        }
        else if (this.militaryData.iBigType == (int)BaseObject.TYPE.OTHER_PLAYER)
        {
            this.isShowSkillEffect = Config.ShowOtherPlayerSkillEffect;
        }
        else if (this.militaryData.iBigType == (int)BaseObject.TYPE.MONSTER)
        {
            this.isShowSkillEffect = Config.ShowMonsterSkillEffect;
        }
        else
        {
            this.isShowSkillEffect = true;
        }
    }

    /// <summary>
    /// 蓄力。
    /// </summary>
    /// <param name="specUid"></param>
    /// <returns></returns>
    public float Charge(AttackSync attack)
    {
        // Faces the goal and loops the charge action and visual. Returns the skill's charge time,
        // or 0 for a null attack or a missing charge action; in those cases nothing is shown.
        if (attack != null)
        {
            this.FaceTarget(attack.goalPos);

            float chargeTime = attack.skill.fChargeTime;
            Action act = Control.skillManager.GetAction(attack.skill.iChargeAction, this.militaryData.strModel);
            if (act == null)
            {
                return 0;
            }

            Control.skillManager.DisplayAction(act, this.gameObject, attack);
            Control.skillManager.AddVisualEffect(attack.skill.iChargeVisual, this.gameObject, EBlindType.EBlindNotFollow, act.firVisDelay, 0, attack);

            this.animationControl.DisplayAttack(act.strName, false, WrapMode.Loop);

            return chargeTime;
        }

        return 0;
    }

    /// <summary>
    /// 施法。
    /// </summary>
    /// <param name="specUid"></param>
    /// <returns></returns>
    public float Cast(AttackSync attack)
    {
        // Launches one skill. MP is paid first unless isBatterSkill is set, and passive skills
        // stop there and return 0. The caster faces the goal (mechanisms excepted), plays the cast
        // action and builds a Hit. The Hit holds a snapshot of the caster's crit, hit, pofang,
        // defense need and attack interval, so later stat changes do not alter hits already in
        // flight. Skills with a resultant hand a clone of the hit to the resultant; other skills
        // queue the hit directly. Returns the cast animation time.
        if (attack != null && attack.skill != null)
        {
            float actTime = 0;

            if (!attack.isBatterSkill)
            {
                this.ModifyProperty(EMiliAttr.ECurMP,
                    -this.SkillMpDepletion(attack.skill.iDepletionRadix, attack.skill.iDepletionRatio), true);
            }

            if (attack.skill.releaseType == EReleaseType.EPassive)
            {
                return 0;
            }

            if (this.militaryData.iBigType != (int)BaseObject.TYPE.MECHANISM)
            {
                this.FaceTarget(attack.goalPos);
            }

            Action act = Control.skillManager.GetAction(attack.skill.iCastAction, this.militaryData.strModel);
            if (act != null)
            {
                Control.skillManager.DisplayAction(act, this.gameObject, attack);
                Control.skillManager.AddVisualEffect(attack.skill.iCastVisual, this.gameObject, EBlindType.EBlindNotFollow, act.firVisDelay, 0, attack);

                actTime = this.animationControl.DisplayAttack(act.strName, attack.skill.bigType > 1, WrapMode.Once);
            }

            Hit hit = new Hit(attack.skill);
            hit.isHasSyncResult = false;
            hit.lCastRole = this.militaryData.id;
            hit.iAttackNumber = attack.iAttackNumber;
            hit.iSeed = attack.iSeed;
            hit.script = this;
            if (act != null)
            {
                hit.fActTime = act.fLength;
            }
            hit.iCastCrit = this.militaryData.iCrit;
            hit.iCastHit = this.militaryData.iHit;
            hit.iCastPofang = this.militaryData.iPoFang;
            hit.iCastDefenseNeed = this.militaryData.iDefenseNeed;
            hit.fCastAttInter = this.militaryData.fAttackInterval;

            // goalPos holds ground X and Z in a Vector2's x and y; the hit goal takes the caster's
            // own height.
            hit.goal = new Vector3(attack.goalPos.x, this.trans.position.y, attack.goalPos.y);
            hit.fOriginHeight = this.character.height;

            // Mounted casters cast from the mount's position and facing, with the rider as the
            // view point.
            if (this.mountState != null)
            {
                Transform mountTrans = this.mountState.trans;
                if (mountTrans != null)
                {
                    hit.origin = mountTrans.position;
                    hit.forward = mountTrans.forward;
                }

                hit.viewPoint = this.trans.position;
            }
            else
            {
                hit.origin = this.trans.position;
                hit.viewPoint = this.HeadPos();
                hit.forward = this.trans.forward;
            }

            // The second and third effects are looked up only when the first exists. Each is
            // cloned and its values computed from the caster's data; the target later recomputes
            // the target-based formulas.
            Effect fir = Control.skillManager.GetEffect(attack.skill.iFirEffect);
            if (fir != null)
            {
                hit.isHasMischief = true;

                hit.firEffect = Effect.Clone(fir);
                hit.firEffect.fProbability = attack.skill.fFirEffectPro;
                hit.firEffect.fFirValue = this.ComputeEffectValue(fir.firFormula, fir.fFirCardinal, fir.fFirVariable);

                if (hit.firEffect.isHasSecAffect)
                {
                    hit.firEffect.fSecValue = this.ComputeEffectValue(fir.secFormula, fir.fSecCardinal, fir.fSecVariable);
                }

                Effect sec = Control.skillManager.GetEffect(attack.skill.iSecEffect);
                if (sec != null)
                {
                    hit.secEffect = Effect.Clone(sec);
                    hit.secEffect.fProbability = attack.skill.fSecEffectPro;
                    hit.secEffect.fFirValue = this.ComputeEffectValue(sec.firFormula, sec.fFirCardinal, sec.fFirVariable);

                    if (hit.secEffect.isHasSecAffect)
                    {
                        hit.secEffect.fSecValue = this.ComputeEffectValue(sec.secFormula, sec.fSecCardinal, sec.fSecVariable);
                    }
                }

                Effect thr = Control.skillManager.GetEffect(attack.skill.iThrEffect);
                if (thr != null)
                {
                    hit.thrEffect = Effect.Clone(thr);
                    hit.thrEffect.fProbability = attack.skill.fThrEffectPro;
                    hit.thrEffect.fFirValue = this.ComputeEffectValue(thr.firFormula, thr.fFirCardinal, thr.fFirVariable);

                    if (hit.thrEffect.isHasSecAffect)
                    {
                        hit.thrEffect.fSecValue = this.ComputeEffectValue(thr.secFormula, thr.fSecCardinal, thr.fSecVariable);
                    }
                }
            }

            // Resultant path: the hit itself is not queued. The resultant carries a clone of it, a
            // terrain-snapped goal and the action's trigger delay. Line and sprint trajectories
            // skip the count check, and all other trajectories use it.
            if (attack.skill.isHasRes)
            {
                Resultant res = Control.skillManager.GetResultant(attack.skill.iResultant);
                hit.isHasRes = true;
                hit.fDelay = 1;
                if (res != null)
                {
                    res.fVisualScale = this.militaryData.fVisualScale;
                    res.isShowSkillEffect = this.isShowSkillEffect;
                    hit.trajectoryType = res.trajectory;

                    if (res.trajectory != ETrajectory.ELine && res.trajectory != ETrajectory.ESprint)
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
                    if (act != null)
                    {
                        res.fTriggerDelay = act.fResultantTrigger;
                    }
                    res.parent = this.gameObject;
                    res.state = this;
                    res.hit = Hit.Clone(hit);
                    res.goal = this.GetAbsTerrainPos(hit.goal);
                    Control.skillManager.AddResultantEffect(res);
                }
            }
            else
            {
                // Direct hit: applied after the action's injury trigger delay.
                hit.isHasRes = false;
                if (act != null)
                {
                    hit.fDelay = act.fInjuryTrigger;
                }

                Control.skillManager.AddHitEffect(hit);
            }

            hit.ShowDebugView();

            return actTime;
        }

        return 0;
    }

    /// <summary>
    /// Hands the visual to the current attack status; ignored unless the role is attacking.
    /// </summary>
    public void PutAttackVisual(GameObject gb)
    {
        if (gb == null)
        {
            return;
        }

        if (this.stateMachine.isInState(EStatus.EAttack))
        {
            AttackStatus attStatus = (AttackStatus)this.stateMachine.CurrentState;
            if (attStatus != null)
            {
                attStatus.PutAttackVisual(gb);
            }
        }
    }

    /// <summary>
    /// 参照react播放动作。
    /// </summary>
    /// <param name="hitCount"></param>
    /// <param name="clipName"></param>
    /// <param name="mode"></param>
    /// <param name="duration"></param>
    public float DisplayAction(string clipName, WrapMode mode = WrapMode.Once, float duration = 0, int getTimeType = 0)
    {
        // Plays a clip by name. Looping clips also enter an ActionStatus that lasts the clip time,
        // or the given duration when it is not zero. getTimeType 1 to 3 returns the action's
        // injury, interrupt or resultant trigger time instead of the clip time, or 0 when the clip
        // has no action config. Type 0 returns the clip time.
        if (clipName == null || clipName == string.Empty)
        {
            return 0;
        }

        float time = this.animationControl.DisplayOtherEffect(clipName, mode);
        if (mode == WrapMode.Loop)
        {
            if (duration != 0)
            {
                time = duration;
            }

            this.stateMachine.ChangeState(new ActionStatus(this, time));
        }

        Action act = Control.skillManager.GetAction(clipName, this.militaryData.strModel);
        if (act != null)
        {
            Control.skillManager.DisplayAction(act, this.gameObject, null);

            switch (getTimeType)
            {
                default:
                case 0:
                    break;
                case 1:
                    return act.fInjuryTrigger;
                case 2:
                    return act.fInterruptTrigger;
                case 3:
                    return act.fResultantTrigger;
            }
        }

        if (getTimeType != 0)
        {
            return 0;
        }

        return time;
    }

    /// <summary>
    /// Same as the string version, except that nothing plays and 0 is returned when the action id
    /// is unknown.
    /// </summary>
    public float DisplayAction(int clip, WrapMode mode = WrapMode.Once, float duration = 0, int timeType = 0)
    {
        Action act = Control.skillManager.GetAction(clip, this.militaryData.strModel);
        if (act != null)
        {
            Control.skillManager.DisplayAction(act, this.gameObject, null);

            float time = this.animationControl.DisplayOtherEffect(act.strName, mode);

            // 如果动作不在固定播放时间动作组里，则动作无论是否循环都作为瞬间动作动作播放完成，延迟到profix文件中指定的时间，如果是循环播放，也可以达到
            // 固定循环播放的效果。例如驯兽师开龙、虎、蛇的时候、法师打开光盾的时候
            if (mode == WrapMode.Loop)
            {
                if (duration != 0)
                {
                    time = duration;
                }

                this.stateMachine.ChangeState(new ActionStatus(this, time));
            }

            switch (timeType)
            {
                default:
                case 0:
                    return time;
                case 1:
                    return act.fInjuryTrigger;
                case 2:
                    return act.fInterruptTrigger;
                case 3:
                    return act.fResultantTrigger;
            }
        }

        return 0;
    }

    /// <summary>
    /// Handles sprint resultants only: shows their visuals and dashes the caster along its forward
    /// direction. The duration is ticks × interval, shortened when velocity × that time exceeds the
    /// max displacement. For example, 10 ticks of 0.1 at velocity 20 would cover 20, which is
    /// clamped to 15, so the dash lasts 15 / 20 = 0.75 s. A velocity of -1 marks a flash.
    /// </summary>
    public void DisplayResultantAffect(Resultant res)
    {
        if (res != null && res.trajectory == ETrajectory.ESprint)
        {
            Control.skillManager.AddVisualEffect(res.iPeltVisual, this.gameObject, EBlindType.EBlindFollowPos, 0, 0, null);
            Control.skillManager.AddVisualEffect(res.iAoeVisual, this.gameObject, EBlindType.EBlindFollowPos, 0, 0, null);

            SkillMoveSync move = new SkillMoveSync();

            move = new SkillMoveSync();
            move.startPos = this.trans.position;
            Vector3 dir = this.trans.forward * Mathf.Abs(res.fVelocity);
            dir.y = 0;
            move.isFlash = (res.fVelocity == -1);
            move.speed = dir;
            move.fAcceleration = res.fAcceleration;
            move.fMaxDis = res.fMaxDisplacement;
            move.fDuration = res.iMaxTime * res.fInterval;

            float maxDis = res.iMaxTime * res.fInterval * res.fVelocity;
            maxDis = Mathf.Clamp(maxDis, 0, res.fMaxDisplacement);
            if (maxDis > 0)
            {
                move.fDuration = maxDis / res.fVelocity;
            }

            move.iGuideAction = res.iGuideAction;
            move.iEndAction = res.iEndAction;
            move.startTime = Utils.GetMatchTime();
            move.iSkillID = res.hit.iSkillID;
            move.iAttackNumber = res.hit.iAttackNumber;

            // A non-flash sprint that carries effects gets a trigger capsule child with a
            // ResultantControl set from this resultant. Its radius is 1.2 × the controller's
            // radius, or the resultant border if that is larger; its height is 1.2 × the
            // controller's height, and it stands upright.
            if (!move.isFlash && res.hit.isHasMischief)
            {
                GameObject collisionTeller = new GameObject();
                collisionTeller.name = this.trans.gameObject.name + "_" + "Sprint";
                collisionTeller.transform.parent = this.trans;
                collisionTeller.transform.localPosition = Vector3.zero;
                collisionTeller.layer = 0;

                Rigidbody rigidbody = collisionTeller.AddComponent<Rigidbody>();
                rigidbody.useGravity = false;


                CapsuleCollider collider = collisionTeller.AddComponent<CapsuleCollider>();
                collider.center = this.character.center;

                // 使碰撞箱的尺寸大于角色的尺寸
                // characterRadiusScale = 1.2f
                // characterHeightScale = 1.2f
                if (this.character.radius > res.fBorder)
                {
                    collider.radius = this.character.radius * 1.2f;
                }
                else
                {
                    collider.radius = res.fBorder;
                }

                collider.height = this.character.height * 1.2f;
                collider.direction = 1;
                collider.isTrigger = true;

                ResultantControl ctrl = collisionTeller.AddComponent<ResultantControl>();
                ctrl.SetResultantAtt(res);
            }

            this.stateMachine.ChangeState(new SkillMoveStatus(this, move));
        }
    }

    /// <summary>
    /// Applies one hit to this role and records the outcome in flutter. The random sequence is
    /// seeded with hit seed + role id + hit count, so each target gets its own repeatable draws.
    /// The dodge roll and the three effects take from it in that order. The result list replaces
    /// any earlier one for this role, and iResultCount accumulates across targets.
    /// </summary>
    public void DisplayHit(ref FlutterResultSync flutter, Hit hit)
    {
        List<Result> result = new List<Result>();

        WichmannHill hill = new WichmannHill(hit.iSeed + (ulong)this.militaryData.id + (ulong)hit.iCount);

        if (hit.isCanBeDodge)
        {
            // Dodge chance is the dodge left after the caster's hit, divided by dodge need plus
            // dodge, capped at 0.35. Dodge 300, caster hit 100 and dodge need 400 give 200 / 700 ≈
            // 0.29. A dodge shows a dodge prompt (-1), records the role once and registers the
            // caster in hatred with 0.
            float dodgeRatio = Mathf.Min((float)(Mathf.Max(this.militaryData.iDodge - hit.iCastHit, 0))
                / (float)(this.militaryData.iDodgeNeed + this.militaryData.iDodge), 0.35f);
            if (hill.Random() <= dodgeRatio)
            {
                this.AddPromptMsg(new CombatPromptMsg(-1, false, ECombatColor.EWHITE));
                if (!flutter.rolesHadDodge.Contains(this.militaryData.id))
                {
                    flutter.rolesHadDodge.Add(this.militaryData.id);
                }
                this.ModifyHatred(hit.lCastRole, 0);

                return;
            }
        }

        if (hit.firEffect != null)
        {
            // Each effect is applied from a fresh clone. The random sequence is passed by ref, so
            // the next effect continues it.
            Result fir = this.HandleHitAffect(hit, Effect.Clone(hit.firEffect), ref hill);
            if (fir != null)
            {
                result.Add(fir);
            }
        }

        if (hit.secEffect != null)
        {
            Result sec = this.HandleHitAffect(hit, Effect.Clone(hit.secEffect), ref hill);
            if (sec != null)
            {
                result.Add(sec);
            }
        }

        if (hit.thrEffect != null)
        {
            Result thr = this.HandleHitAffect(hit, Effect.Clone(hit.thrEffect), ref hill);
            if (thr != null)
            {
                result.Add(thr);
            }
        }

        if (result.Count > 0)
        {
            if (!flutter.hitResult.ContainsKey(this.militaryData.id))
            {
                flutter.hitResult.Add(this.militaryData.id, new List<Result>());
            }
            flutter.hitResult[this.militaryData.id] = result;
            flutter.iResultCount += result.Count;
        }
    }

    /// <summary>
    /// 显示受击特效。
    /// </summary>
    public virtual void DisplayStrideVisual(int visual)
    {
        // Starts a hit visual only when the previous one's duration has run out, then records the
        // new visual's duration.
        if (this.fStrideEffectDuration <= 0)
        {
            this.fStrideEffectDuration = Control.skillManager.GetVisualDuration(visual);
            Control.skillManager.AddStrideEffect(visual, this.gameObject, this.militaryData.fVisualScale);
        }
    }

    /// <summary>
    /// 根据效果类型进行各自的处理。
    /// </summary>
    /// <param name="lRoleId"></param>
    /// <param name="effectType"></param>
    /// <param name="ef"></param>
    protected Result HandleHitAffect(Hit hit, Effect ef, ref WichmannHill hill)
    {
        // Applies one effect from a hit and returns a Result, or null when nothing happened. The
        // effect fires when fProbability is 0 or less, or when roll × 100 is at most fProbability:
        // with 30, a roll of 0.25 applies and 0.4 does not. Move effects push the role away from
        // the hit origin, or forward for a self-cast, and summon effects only count as applied.
        // Other types need a formula unless they are plain buffs, and target-based formulas are
        // recomputed from this role's data.
        if (hit == null || ef == null)
        {
            return null;
        }

        // 检查效果发动概率
        if (ef.fProbability > 0 && hill.Random() * 100 > ef.fProbability)
        {
            return null;
        }

        // When the local player is the caster, its battle state is refreshed.
        if (hit.lCastRole == PlayerManager.player.id && PlayerManager.playerState != null)
        {
            PlayerManager.playerState.HandleBattle();
        }

        bool hasAffect = false;
        bool isCrit = false;
        bool isMortal = false;

        float firCompute = ef.fFirValue;
        float secCompute = ef.fSecValue;

        if (ef.type == EEffectType.EMove)
        {
            SkillMoveSync move = new SkillMoveSync();

            move = new SkillMoveSync();
            move.startPos = this.trans.position;
            move.fAcceleration = ef.fAcceleration;
            move.fDuration = ef.maxTimes * ef.fInterval;
            move.fMaxDis = ef.fMaxDisplacement;
            move.isFlash = ef.fInitVelocity == -1;
            Vector3 dir = this.trans.position - hit.origin;
            dir.y = 0;
            if (hit.lCastRole == this.militaryData.id)
            {
                dir = this.trans.forward;
            }
            // Knockback speed is the flat direction, normalised, times the size of the initial
            // velocity; -1 marks a flash.
            move.speed = dir.normalized * Mathf.Abs(ef.fInitVelocity);
            move.startTime = Utils.GetMatchTime();
            move.iGuideAction = ef.iContinuedAction;
            move.iEndAction = ef.iEndAction;
            move.iSkillID = hit.iSkillID;
            move.iAttackNumber = hit.iAttackNumber;

            this.stateMachine.ChangeState(new SkillMoveStatus(this, move));

            hasAffect = true;
        }
        else if (ef.type == EEffectType.ESummon)
        {
            hasAffect = true;
        }
        else
        {
            if (ef.firFormula == -1 && ef.type != EEffectType.EDeBuff && ef.type != EEffectType.EGainBuff)
            {
                return null;
            }

            if (ef.firFormula >= (int)EFormula.TARGET_ATT_MAX)
            {
                ef.fFirValue = this.ComputeEffectValue(ef.firFormula, ef.fFirCardinal, ef.fFirVariable);
                firCompute = ef.fFirValue;
            }
            if (ef.isHasSecAffect && ef.secFormula >= (int)EFormula.TARGET_ATT_MAX)
            {
                ef.fSecValue = this.ComputeEffectValue(ef.secFormula, ef.fSecCardinal, ef.fSecVariable);
                secCompute = ef.fSecValue;
            }

            switch (ef.type)
            {
                case EEffectType.EHurt:
                    // Damage applies only to HP or MP; any other property ends the case.
                    if ((byte)ef.firProperty > (byte)EMiliAttr.ECurMP)
                    {
                        break;
                    }

                    try
                    {
                        // Crit chance is caster crit divided by crit need plus caster crit, capped
                        // at 0.35. Crit 200 against crit need 600 gives 0.25.
                        float critRatio = Mathf.Min((float)(hit.iCastCrit)
                            / (float)(this.militaryData.iCritNeed + hit.iCastCrit), 0.35f);
                        isCrit = hill.Random() <= critRatio;

                        // Damage = value × (1 − min(max(defense − pofang, 0) / (defense + defense
                        // need), 0.8)) × (action time + attack interval), doubled on crit. Value
                        // 100, defense 500, pofang 100, defense need 500, action time 1 and
                        // interval 0.5 give 100 × 0.6 × 1.5 = 90, or 180 on a crit. Anything under
                        // 1 is raised to 1.
                        ef.fFirValue *= (1 - Mathf.Min((float)(Mathf.Max(this.militaryData.iDefense - hit.iCastPofang, 0))
                            / (float)(this.militaryData.iDefense + hit.iCastDefenseNeed), 0.8f))
                            * (hit.fActTime + hit.fCastAttInter) * (1 + (isCrit ? 1 : 0));
                        this.CheckHurtOrCure(ref ef.fFirValue);
                        // firCompute keeps the final damage. The next check marks the hit lethal
                        // when current HP is at or below that damage. A lethal hit changes no
                        // property, hatred or prompt here and counts toward iMortalCount instead.
                        firCompute = ef.fFirValue;

						//致死吗？
                        if (ef.firProperty == EMiliAttr.ECurHP && this.militaryData.iCurHP <= ef.fFirValue)
                        {
                            //致死
                            isMortal = true;
                        }

                        //检查第二个属性是否合法
                        if (ef.isHasSecAffect && (byte)ef.secProperty <= (byte)EMiliAttr.ECurMP)
                        {
                            ef.fSecValue *= (1 - Mathf.Min((float)(Mathf.Max(this.militaryData.iDefense - hit.iCastPofang, 0))
                            / (float)(this.militaryData.iDefense + hit.iCastDefenseNeed), 0.8f))
                            * (hit.fActTime + hit.fCastAttInter) * (1 + (isCrit ? 1 : 0));
                            this.CheckHurtOrCure(ref ef.fSecValue);
                            secCompute = ef.fSecValue;

							//致死吗？
                            if (ef.secProperty == EMiliAttr.ECurHP && this.militaryData.iCurHP <= ef.fSecValue)
                            {
                                //致死
                                isMortal=true;
                            }
                        }

                        // The hit visual and material sound also play for lethal hits.
                        this.DisplayStrideVisual(hit.iHitVisual);

                        if (hit.isPlayMaterialSound && AudioManager.materialSound.ContainsKey((byte)this.militaryData.iMaterialType))
                        {
                            AudioManager.MaterialSound sound = AudioManager.materialSound[(byte)this.militaryData.iMaterialType];

                            Sound snd = new Sound();
                            snd.fDelay = 0;
                            snd.fDuration = sound.soundDuration;
                            snd.strName = sound.soundName;

                            Control.skillManager.AddSoundEffect(snd, this.gameObject);
                        }

                        hasAffect = true;

                        //因为短时间内monsters处理顺序的不同影响玩家被攻击的随机数流和monster相同，只在fsm里使用随机数导致bufferr失效
                        //所以不能再缓存里保存随机数，必须每次进去计算
                        if (!isMortal)
                        {
                            // Each property change takes a fresh roll for the stride check. The
                            // applied change it returns replaces the stored value, and that value
                            // is what the Result reports.
                            ef.fFirValue = this.ModifyProperty(ef.firProperty, -ef.fFirValue, true, (float)hill.Random());
                            this.ModifyHatred(hit.lCastRole, (int)ef.fFirValue);

                            if (ef.isHasSecAffect && (byte)ef.secProperty <= (byte)EMiliAttr.ECurMP)
                            {
                                ef.fSecValue = this.ModifyProperty(ef.secProperty, -ef.fSecValue, true, (float)hill.Random());
                                this.ModifyHatred(hit.lCastRole, (int)ef.fSecValue);

                                // The same property on both parts gives one combined prompt;
                                // different properties give one prompt each.
                                if (ef.secProperty == ef.firProperty)
                                {
                                    this.AddPromptMsg(new CombatPromptMsg(Mathf.Abs((int)ef.fFirValue + (int)ef.fSecValue), isCrit, CombatPromptMsg.GetColor(false, hit.skillType, this.IsMonster, ef.firProperty)));
                                }
                                else
                                {
                                    this.AddPromptMsg(new CombatPromptMsg(Mathf.Abs((int)ef.fSecValue), isCrit, CombatPromptMsg.GetColor(false, hit.skillType, this.IsMonster, ef.secProperty)));
                                    this.AddPromptMsg(new CombatPromptMsg(Mathf.Abs((int)ef.fFirValue), isCrit, CombatPromptMsg.GetColor(false, hit.skillType, this.IsMonster, ef.firProperty)));
                                }
                            }
                            else
                            {
                                this.AddPromptMsg(new CombatPromptMsg(Mathf.Abs((int)ef.fFirValue), isCrit, CombatPromptMsg.GetColor(false, hit.skillType, this.IsMonster, ef.firProperty)));
                            }
                        }
                    }
                    catch (System.Exception)
                    {
                        break;
                    }
                    break;
                // Cures skip defense and crit. Values under 1 are raised to 1 and applied
                // directly.
                case EEffectType.ECure:
                    if ((byte)ef.firProperty > (byte)EMiliAttr.ECurMP)
                    {
                        break;
                    }

                    hasAffect = true;

                    this.CheckHurtOrCure(ref ef.fFirValue);
                    firCompute = ef.fFirValue;
                    ef.fFirValue = this.ModifyProperty(ef.firProperty, ef.fFirValue, true);

                    if (ef.isHasSecAffect && (byte)ef.secProperty <= (byte)EMiliAttr.ECurMP)
                    {
                        this.CheckHurtOrCure(ref ef.fSecValue);
                        secCompute = ef.fSecValue;
                        // The second cure part is applied to secProperty.
                        ef.fSecValue = this.ModifyProperty(ef.secProperty, ef.fSecValue, true);

                        if (ef.firProperty == ef.secProperty)
                        {
                            this.AddPromptMsg(new CombatPromptMsg(Mathf.Abs((int)ef.fSecValue + (int)ef.fFirValue), false, CombatPromptMsg.GetColor(true, hit.skillType, this.IsMonster, ef.secProperty)));
                        }
                        else
                        {
                            this.AddPromptMsg(new CombatPromptMsg(Mathf.Abs((int)ef.fSecValue), false, CombatPromptMsg.GetColor(true, hit.skillType, this.IsMonster, ef.secProperty)));
                            this.AddPromptMsg(new CombatPromptMsg(Mathf.Abs((int)ef.fFirValue), false, CombatPromptMsg.GetColor(true, hit.skillType, this.IsMonster, ef.firProperty)));
                        }
                    }
                    else
                    {
                        this.AddPromptMsg(new CombatPromptMsg(Mathf.Abs((int)ef.fFirValue), false, CombatPromptMsg.GetColor(true, hit.skillType, this.IsMonster, ef.firProperty)));
                    }

                    break;
                // Hurt buffers use the same reduction without crit, and firCompute is taken before
                // values under 1 are raised. The buffer stores negated values and gets its own
                // generator built from the same seed as this hit.
                case EEffectType.EHurtBuff:
                    if ((byte)ef.firProperty > (byte)EMiliAttr.ECurMP)
                    {
                        break;
                    }

                    try
                    {
                        ef.fFirValue *= (1 - Mathf.Min((float)(Mathf.Max(this.militaryData.iDefense - hit.iCastPofang, 0))
                            / (float)(this.militaryData.iDefense + hit.iCastDefenseNeed), 0.8f))
                            * (hit.fActTime + hit.fCastAttInter);
                        firCompute = ef.fFirValue;
                        this.CheckHurtOrCure(ref ef.fFirValue);

                        if (ef.isHasSecAffect)
                        {
                            ef.fSecValue *= (1 - Mathf.Min((float)(Mathf.Max(this.militaryData.iDefense - hit.iCastPofang, 0))
                            / (float)(this.militaryData.iDefense + hit.iCastDefenseNeed), 0.8f))
                            * (hit.fActTime + hit.fCastAttInter);
                            secCompute = ef.fSecValue;
                            this.CheckHurtOrCure(ref ef.fSecValue);
                        }

                        Buffer buffer = new Buffer(ef);
                        buffer.effectType = EEffectType.EHurtBuff;
                        buffer.fFirProValue = -ef.fFirValue;
                        buffer.lRoleId = this.militaryData.id;
                        buffer.script = this;
                        buffer.skillType = hit.skillType;

                        if (buffer.isAffSecPro)
                        {
                            buffer.fSecProValue = -ef.fSecValue;
                        }

                        // 收到buffer种子的影响
                        buffer.hill = new WichmannHill(hit.iSeed + (ulong)this.militaryData.id + (ulong)hit.iCount);
                        Control.bufferManager.AddBuffer(buffer);
                        hasAffect = true;
                    }
                    catch (System.Exception)
                    {
                        break;
                    }

                    break;
                // Cure buffers get no defense reduction; their values are raised to at least 1 and
                // stored positive.
                case EEffectType.ECureBuff:
                    if ((byte)ef.firProperty > (byte)EMiliAttr.ECurMP)
                    {
                        break;
                    }

                    this.CheckHurtOrCure(ref ef.fFirValue);

                    Buffer cureBuffer = new Buffer(ef);
                    cureBuffer.effectType = EEffectType.ECureBuff;
                    cureBuffer.fFirProValue = ef.fFirValue;
                    cureBuffer.lRoleId = this.militaryData.id;
                    cureBuffer.script = this;
                    cureBuffer.skillType = hit.skillType;

                    // 收到buffer种子的影响
                    cureBuffer.hill = new WichmannHill(hit.iSeed + (ulong)this.militaryData.id + (ulong)hit.iCount);

                    if (cureBuffer.isAffSecPro)
                    {
                        this.CheckHurtOrCure(ref ef.fSecValue);
                        cureBuffer.fSecProValue = ef.fSecValue;
                    }

                    Control.bufferManager.AddBuffer(cureBuffer);

                    hasAffect = true;
                    break;
                // A debuff is skipped only when it changes HP or MP and carries no mechanic. Its
                // values are stored negated.
                case EEffectType.EDeBuff:
                    if ((byte)ef.firProperty <= (byte)EMiliAttr.ECurMP && ef.mechanic <= 0)
                    {
                        break;
                    }

                    Buffer debuffer = new Buffer(ef);
                    debuffer.effectType = EEffectType.EDeBuff;
                    debuffer.fFirProValue = -ef.fFirValue;
                    debuffer.lRoleId = this.militaryData.id;
                    debuffer.skillType = hit.skillType;
                    debuffer.script = this;

                    // 收到增/减益、属性增/减buff种子的影响
                    debuffer.hill = new WichmannHill(hit.iSeed + (ulong)this.militaryData.id + (ulong)hit.iCount);

                    if (debuffer.isAffSecPro)
                    {
                        debuffer.fSecProValue = -ef.fSecValue;
                    }

                    Control.bufferManager.AddBuffer(debuffer);
                    hasAffect = true;
                    break;

                // Gain buffers pass through the same gate and keep positive values.
                case EEffectType.EGainBuff:
                    if ((byte)ef.firProperty <= (byte)EMiliAttr.ECurMP && ef.mechanic <= 0)
                    {
                        break;
                    }

                    Buffer gainBuffer = new Buffer(ef);
                    gainBuffer.effectType = EEffectType.EGainBuff;
                    gainBuffer.fFirProValue = ef.fFirValue;
                    gainBuffer.lRoleId = this.militaryData.id;
                    gainBuffer.skillType = hit.skillType;
                    gainBuffer.script = this;

                    gainBuffer.hill = new WichmannHill(hit.iSeed + (ulong)this.militaryData.id + (ulong)hit.iCount);

                    if (gainBuffer.isAffSecPro)
                    {
                        gainBuffer.fSecProValue = ef.fSecValue;
                    }

                    Control.bufferManager.AddBuffer(gainBuffer);
                    hasAffect = true;
                    break;
            }
        }

        // A second predicted-lethal hit requests this role's real attributes through the actor
        // manager and resets the count.
        if (isMortal)
        {
            this.iMortalCount++;
            if (this.iMortalCount >= 2)
            {
                // 向服务器请求当前人物的血量属性
                Control.actorManager.HandleRealAttrSync(true, SceneManager.sceneID, this.militaryData.id, null);
                this.iMortalCount = 0;
            }
        }

        // isStride reflects the state after this effect, so a stride started above is reported.
        if (hasAffect)
        {
            return new Result()
            {
                lHitRole = this.militaryData.id,
                isCrit = isCrit,
                iEffectId = ef.iEffectId,
                fFirValue = ef.fFirValue,
                fSecValue = ef.fSecValue,
                fFirComputeValue = firCompute,
                fSecComputeValue = secCompute,
                isMortal = isMortal,
                isStride = (this.militaryData.state == (int)STATE.STRIDE)
            };
        }

        return null;
    }

    /// <summary>
    /// Raises any amount under 1, including 0 and negative values, to exactly 1.
    /// </summary>
    protected void CheckHurtOrCure(ref float value)
    {
        if (value < 1)
        {
            value = 1;
        }
    }

    /// <summary>
    /// The result is base + change × stat. Formulas below SELF_MAXHP, or from TARGET_ATT_MAX up,
    /// read this role's live data; formulas in between read its base attributes. Base 50 with
    /// change 0.1 against attack 800 gives 130. The attack interval and velocity formulas always
    /// give 0, as do unknown formulas.
    /// </summary>
    protected float ComputeEffectValue(int formula, float bas, float change)
    {
        if (formula < (int)EFormula.SELF_MAXHP || formula >= (int)EFormula.TARGET_ATT_MAX)
        {
            switch (formula)
            {
                case (int)EFormula.SELF_LEVEL:
                    return bas + change * this.militaryData.iLevel;
                case (int)EFormula.SELF_CURATTACK:
                    return bas + change * this.militaryData.iAttack;
                case (int)EFormula.TARGET_LEVEL:
                    return bas + change * this.militaryData.iLevel;
                case (int)EFormula.TARGET_CURHP:
                    return bas + change * this.militaryData.iCurHP;
                case (int)EFormula.TARGET_CURMP:
                    return bas + change * this.militaryData.iCurMP;
                case (int)EFormula.TARGET_MAXHP:
                    return bas + change * this.militaryData.iMaxHP;
                case (int)EFormula.TARGET_MAXMP:
                    return bas + change * this.militaryData.iMaxMP;
                case (int)EFormula.TARGET_RECHP:
                    return bas + change * this.militaryData.iRecoveryHP;
                case (int)EFormula.TARGET_RECMP:
                    return bas + change * this.militaryData.iRecoveryMP;
                case (int)EFormula.TARGET_ATTACK:
                    return bas + change * this.militaryData.iAttack;
                case (int)EFormula.TARGET_DEFENSE:
                    return bas + change * this.militaryData.iDefense;
                case (int)EFormula.TARGET_ATTINTERVAL:
                    return 0;
                case (int)EFormula.TARGET_VELOCITY:
                    return 0;
                case (int)EFormula.TARGET_POFANG:
                    return bas + change * this.militaryData.iPoFang;
                case (int)EFormula.TARGET_HIT:
                    return bas + change * this.militaryData.iHit;
                case (int)EFormula.TARGET_DODGE:
                    return bas + change * this.militaryData.iDodge;
                case (int)EFormula.TARGET_CRIT:
                    return bas + change * this.militaryData.iCrit;
                case (int)EFormula.TARGET_VELADDITION:
                    return bas + change * this.militaryData.fVelAddition;
                case (int)EFormula.TARGET_VELREDUCTION:
                    return bas + change * this.militaryData.fVelReduction;
                default:
                    return 0;
            }
        }

        switch (formula)
        {
            case (int)EFormula.SELF_MAXHP:
                return bas + change * this.basicAttr.iMaxHP;
            case (int)EFormula.SELF_MAXMP:
                return bas + change * this.basicAttr.iMaxMP;
            case (int)EFormula.SELF_RECHP:
                return bas + change * this.basicAttr.iRecHP;
            case (int)EFormula.SELF_RECMP:
                return bas + change * this.basicAttr.iRecMP;
            case (int)EFormula.SELF_ATTACK:
                return bas + change * this.basicAttr.iAttack;
            case (int)EFormula.SELF_DEFENSE:
                return bas + change * this.basicAttr.iDefense;
            case (int)EFormula.SELF_ATTINTERVAL:
                return 0;
            case (int)EFormula.SELF_VELOCITY:
                return 0;
            case (int)EFormula.SELF_POFANG:
                return bas + change * this.basicAttr.iPofang;
            case (int)EFormula.SELF_HIT:
                return bas + change * this.basicAttr.iHit;
            case (int)EFormula.SELF_DODGE:
                return bas + change * this.basicAttr.iDodge;
            case (int)EFormula.SELF_CRIT:
                return bas + change * this.basicAttr.iCrit;
            default:
                return 0;
        }
    }

    /// <summary>
    /// 判断角色是否受创。
    /// </summary>
    /// <param name="hurt"></param>
    /// <param name="hitCount"></param>
    /// <param name="random"></param>
    /// <returns></returns>
    protected bool IsStrided(float hurt, float random)
    {
        // Decides whether damage interrupts the role. A roll above 1, damage under 1 or being
        // pulled never causes a stride. Players, elites and bosses use the band tables on damage /
        // max HP; common monsters always stride; other types never do. A role in the fight state
        // strides only when its current attack can be interrupted.
        if (hurt < 1 || random > 1)
        {
            return false;
        }

        if (this.militaryData.state == (int)STATE.BE_PULLED)
        {
            return false;
        }

        bool isStrided = false;
        float ratio = hurt / this.militaryData.iMaxHP;
        if (this.militaryData.iBigType == (int)BaseObject.TYPE.PLAYER)
        {
            for (int i = 0; i < playerStridedCamps.Length; ++i)
            {
                if (ratio >= playerStridedLower[i] && ratio < playerStridedCamps[i])
                {
                    if (random <= playerStridedRandom[i])
                    {
                        isStrided = true;
                    }

                    break;
                }
            }
        }
        else if (this.militaryData.iBigType == (int)BaseObject.TYPE.MONSTER)
        {
            if (this.militaryData.iSmallType == (int)BaseObject.MONSTER.COMMON)
            {
                isStrided = true;
            }
            else if (this.militaryData.iSmallType == (int)BaseObject.MONSTER.ELITE)
            {
                for (int i = 0; i < eliteMonsterStridedCamps.Length; ++i)
                {
                    if (ratio >= eliteMonsterStridedLower[i] && ratio < eliteMonsterStridedCamps[i])
                    {
                        if (random <= eliteMonsterStridedRandom[i])
                        {
                            isStrided = true;
                        }

                        break;
                    }
                }
            }
            else if (this.militaryData.iSmallType >= (int)BaseObject.MONSTER.BOSS)
            {
                for (int i = 0; i < bossMonsterStridedCamps.Length; ++i)
                {
                    if (ratio >= bossMonsterStridedLower[i] && ratio < bossMonsterStridedCamps[i])
                    {
                        if (random <= bossMonsterStridedRandom[i])
                        {
                            isStrided = true;
                        }

                        break;
                    }
                }
            }
        }

        if (isStrided)
        {
            if (this.militaryData.state == (int)STATE.FIGHT)
            {
                AttackStatus attStatus = (AttackStatus)this.stateMachine.CurrentState;
                if (attStatus != null)
                {
                    if (attStatus.IsCanInterruptCurrAttack(this.militaryData.strModel))
                    {
                        return true;
                    }
                    else
                    {
                        return false;
                    }
                }
            }

            return true;
        }
        return false;
    }

    /// <summary>
    /// Starts a skill move; dead roles get -1. The guide action sets the end time, falling back to
    /// the end action's length or 0. A flash teleports at once and returns -1; other moves return
    /// duration + end time.
    /// </summary>
    public float DisplaySkillMove(ref SkillMoveSync skillMove)
    {
        if (this.militaryData.state == (int)STATE.DIED)
        {
            return -1;
        }

        Action act1 = Control.skillManager.GetAction(skillMove.iGuideAction, this.militaryData.strModel);
        Action act2 = Control.skillManager.GetAction(skillMove.iEndAction, this.militaryData.strModel);
        if (act1 != null)
        {
            Control.skillManager.DisplayAction(act1, this.gameObject, null);
            skillMove.fEndTime = this.animationControl.DisplayGuideEffect(act1.strName, act2, skillMove.fDuration);
        }
        if (skillMove.fEndTime <= 0)
        {
            if (act2 != null)
            {
                skillMove.fEndTime = act2.fLength;
            }
            else
            {
                skillMove.fEndTime = 0;
            }
        }

        if (skillMove.isFlash)
        {
            bool isBlock = false;

            // The flash target is the full distance along the move direction. A ray cast at
            // mid-height on layer mask 1 that hits something, while that target is not on the
            // terrain, marks the flash blocked and pulls the target back to 1.2 radii from the hit
            // point.
            Vector3 pos = this.trans.position + skillMove.speed.normalized * skillMove.fMaxDis;

            RaycastHit hit;
            if (Physics.Raycast(this.trans.position + Vector3.up * this.character.height * 0.5f,
                skillMove.speed.normalized, out hit, skillMove.fMaxDis, 1) && !Utils.GetTerrainPos(ref pos))
            {
                Vector3 dir = this.trans.position - hit.point;
                dir.y = 0;
                if (dir.magnitude > this.character.radius)
                {
                    pos = hit.point + dir.normalized * this.character.radius * 1.2f;
                }

                isBlock = true;
            }

            this.ChangeCurrentPos(this.GetAbsTerrainPos(pos));
            // The local player reports where the flash landed and whether it was blocked.
            if (this.militaryData.id == PlayerManager.player.id)
            {
                Control.playerManager.HandleSkillMove(true, pos, isBlock);
            }

            return -1;
        }
        else
        {
            return skillMove.fDuration + skillMove.fEndTime;
        }
    }

    /// <summary>
    /// Mechanisms never move, and mounted roles move the mount instead. fLastHeight is reset so
    /// CheckIsWrongfulHeight does not take the jump for a fall. A moving role idles unless
    /// needToIdle is false.
    /// </summary>
    public void ChangeCurrentPos(Vector3 pos, bool needToIdle = true)
    {
        if (this.militaryData.iBigType == (int)BaseObject.TYPE.MECHANISM)
        {
            return;
        }

        if (this.mountState != null)
        {
            this.mountState.ChangeCurrentPos(pos, needToIdle);
            return;
        }

        this.trans.position = pos;
        this.fLastHeight = this.trans.position.y;
        if (needToIdle && this.militaryData.state == (int)STATE.MOVE)
        {
            this.Idle(0);
        }
    }

    /// <summary>
    /// Snaps to the terrain height; when no terrain is found, the local player's height is used
    /// instead.
    /// </summary>
    protected Vector3 GetAbsTerrainPos(Vector3 pos)
    {
        if (!Utils.GetTerrainPos(ref pos))
        {
            if (PlayerManager.playerPos != null)
            {
                pos.y = PlayerManager.playerPos.position.y;
            }
        }

        return pos;
    }

    /// <summary>
    /// Advances a skill move by one frame and returns true when it has ended: no move, horizontal
    /// travel at or beyond the max distance, or stuck (two checks below 1 unit/s). Speed changes by
    /// acceleration × deltaTime, so 10 with -20 and deltaTime 0.05 becomes 9. The vertical speed is
    /// zeroed at the start of each call, so the doubled gravity pulls down only for the current
    /// step.
    /// </summary>
    public bool SkillMoveToNextGoal(SkillMoveSync skillMove, Vector3 moveStart, ref bool isBlockingWhenSkillMove)
    {
        if (skillMove == null)
        {
            return true;
        }

        if (this.mountState != null)
        {
            return this.mountState.SkillMoveToNextGoal(skillMove, moveStart, ref isBlockingWhenSkillMove);
        }

        Vector3 curr = this.trans.position - moveStart;
        curr.y = 0;
        if (curr.magnitude >= skillMove.fMaxDis)
        {
            return true;
        }

        if (!isBlockingWhenSkillMove)
        {
            Vector3 diff = (this.trans.position - this.lastPos) / Time.deltaTime;
            diff.y = 0;
            // A horizontal speed under 1 unit/s for two checks in a row counts as blocked. The move then
            // stops and the local player reports its position.
            if (diff.magnitude < 1)
            {
                this.iStayCount++;
                if (this.iStayCount >= 2)
                {
                    this.iStayCount = 0;
                    isBlockingWhenSkillMove = true;
                    if (this.militaryData.id == PlayerManager.player.id)
                    {
                        Control.playerManager.HandleSkillMove(true, this.trans.position, true, null);
                    }
                    return true;
                }
            }
            else
            {
                this.lastPos = this.trans.position;
                this.iStayCount = 0;
            }
        }

        skillMove.speed.y = 0;
        float speed = skillMove.speed.magnitude + skillMove.fAcceleration * Time.deltaTime;
        skillMove.speed = skillMove.speed.normalized * speed;
        skillMove.speed += Physics.gravity * 2f;
        this.character.Move(skillMove.speed * Time.deltaTime);

        return false;
    }

    /// <summary>
    /// Players fade to 0.3 alpha and keep their name. Other roles hide fully, lose their name and
    /// are deselected if they were the touched object. Becoming visible again restores the name
    /// setting and fades to the skin alpha. Without a transparency helper only the flag changes,
    /// and the pet and mount always follow.
    /// </summary>
    protected void DisplayInvisible(bool invisible)
    {
        this.isInvisible = invisible;
        if (this.autoTransparent != null)
        {
            if (this.isInvisible)
            {
                if (this.militaryData.iBigType == (int)BaseObject.TYPE.PLAYER)
                {
                    this.Hide(false, 0.3f);
                    this.ActiveComponents(false);
                }
                else
                {
                    this.isShowName = false;
                    this.Hide(false, 0f);
                    if (SceneManager.touchObject.gameObject != null)
                    {
                        if (SceneManager.touchObject.script.GetData().id == this.militaryData.id)
                        {
                            Control.sceneManager.SetTouchObject(-1, null, null);
                        }
                    }

                    this.ActiveComponents(false);
                }
            }
            else
            {
                this.ResetIsShowName();
                this.Emerge(false, 1.0f);
                this.ActiveComponents(true);
            }
        }

        if (this.petState != null)
        {
            this.petState.DisplayInvisible(this.isInvisible);
        }

        if (this.mountState != null)
        {
            this.mountState.DisplayInvisible(this.isInvisible);
        }
    }

    /// <summary>
    /// Applies one buffer tick, or removes the buffer. A tick changes each property with the
    /// buffer's own roll and adds the real change to the buffer's running total. It also prompts
    /// for HP or MP amounts that are not zero: green for cures on HP, blue for cures on MP, red
    /// otherwise. Removal subtracts the totals with roll 1.1, which never causes a stride; an
    /// attack buffer of +50 applied twice is undone by -100.
    /// </summary>
    public void DisplayBufEffect(Buffer buf, bool isRecover)
    {
        if (buf == null || this.IsDead)
        {
            return;
        }

        if (!isRecover)
        {
            buf.fFirAffectValue += this.ModifyProperty(buf.firProperty, buf.fFirProValue, true, (float)buf.hill.Random());

            //判断第一个属性是否合法并且数值不为0
            if ((byte)buf.firProperty <= (byte)EMiliAttr.ECurMP && Mathf.Abs((int)buf.fFirProValue) != 0)
            {
                ECombatColor color = ECombatColor.EBLUE;

                if (buf.effectType == EEffectType.ECureBuff)
                {
                    if (buf.firProperty == EMiliAttr.ECurHP)
                    {
                        color = ECombatColor.EGREEN;
                    }
                }
                else
                {
                    color = ECombatColor.ERED;
                }

                CombatPromptMsg msg = new CombatPromptMsg(Mathf.Abs((int)buf.fFirProValue),
                    false, color);
                this.AddPromptMsg(msg);
            }

            if (buf.isAffSecPro)
            {
                buf.fSecAffectValue += this.ModifyProperty(buf.secProperty, buf.fSecProValue, true, (float)buf.hill.Random());

                //判断第二个属性是否合法并且数值不为0
                if ((byte)buf.secProperty <= (byte)EMiliAttr.ECurMP && Mathf.Abs((int)buf.fSecProValue) != 0)
                {
                    ECombatColor color = ECombatColor.EBLUE;

                    if (buf.effectType == EEffectType.ECureBuff)
                    {
                        if (buf.secProperty == EMiliAttr.ECurHP)
                        {
                            color = ECombatColor.EGREEN;
                        }
                    }
                    else
                    {
                        color = ECombatColor.ERED;
                    }

                    CombatPromptMsg msg = new CombatPromptMsg(Mathf.Abs((int)buf.fSecProValue),
                        false, color);
                    this.AddPromptMsg(msg);
                }
            }
        }
        else
        {
            this.ModifyProperty(buf.firProperty, -buf.fFirAffectValue, true, 1.1f);

            if (buf.isAffSecPro)
            {
                this.ModifyProperty(buf.secProperty, -buf.fSecAffectValue, true, 1.1f);
            }
        }
    }

    /// <summary>
    /// 是否能够被目标施法者的buffer控制住。
    /// </summary>
    /// <param name="level"></param>
    /// <returns></returns>
    public bool CanBufferAffect(int level)
    {
        // Dead roles resist everything. A role whose buffer level is above the caster's level
        // resists, so level 3 resists level 2 but not level 3.
        if (this.IsDead)
        {
            return false;
        }

        if (this.militaryData.iBufferLevel > level)
        {
            return false;
        }

        return true;
    }

    /// <summary>
    /// One bubble per role; a new text replaces the old one.
    /// </summary>
    public void DrawText(string content, Color color, float remainTime)
    {
        if (this.msgBubble == null)
        {
            this.msgBubble = new MsgBubble();
        }

        this.msgBubble.InitAttr(content, color, remainTime);
    }

    /// <summary>
    /// Reads a base attribute block in fixed order: a short level, six ints, two floats, seven ints
    /// and a trailing long that is skipped. Live values move by the difference between the new and
    /// old base, so active bonuses survive: base max HP going from 1000 to 1200 with live 1100
    /// gives 1300. The level and the three need values are overwritten. The new block then replaces
    /// the stored base, and the recovery rates are pushed to the state.
    /// </summary>
    public void ModifyBasicAttr(Message msg)
    {
        BasicAttr attr = new BasicAttr();
        attr.iLevel = msg.GetShort();
        attr.iMaxHP = msg.GetInt();
        attr.iMaxMP = msg.GetInt();
        attr.iRecHP = msg.GetInt();
        attr.iRecMP = msg.GetInt();
        attr.iAttack = msg.GetInt();
        attr.iDefense = msg.GetInt();
        attr.fAttInter = msg.GetFloat();
        attr.fBasicVelocity = msg.GetFloat();
        attr.fCurrVelocity = attr.fBasicVelocity;
        attr.iPofang = msg.GetInt();
        attr.iHit = msg.GetInt();
        attr.iDodge = msg.GetInt();
        attr.iCrit = msg.GetInt();
        attr.iDefenseNeed = msg.GetInt();
        attr.iDodgeNeed = msg.GetInt();
        attr.iCritNeed = msg.GetInt();
        msg.GetLong();

        this.militaryData.iLevel = attr.iLevel;
        this.militaryData.iMaxHP += attr.iMaxHP - this.basicAttr.iMaxHP;
        this.militaryData.iMaxMP += attr.iMaxMP - this.basicAttr.iMaxMP;
        this.militaryData.iRecoveryHP += attr.iRecHP - this.basicAttr.iRecHP;
        this.militaryData.iRecoveryMP += attr.iRecMP - this.basicAttr.iRecMP;
        this.militaryData.iAttack += attr.iAttack - this.basicAttr.iAttack;
        this.militaryData.iDefense += attr.iDefense - this.basicAttr.iDefense;
        this.militaryData.fAttackInterval += attr.fAttInter - this.basicAttr.fAttInter;
        this.militaryData.fMoveSpeed += attr.fCurrVelocity - this.basicAttr.fCurrVelocity;
        this.militaryData.iPoFang += attr.iPofang - this.basicAttr.iPofang;
        this.militaryData.iHit += attr.iHit - this.basicAttr.iHit;
        this.militaryData.iDodge += attr.iDodge - this.basicAttr.iDodge;
        this.militaryData.iCrit += attr.iCrit - this.basicAttr.iCrit;
        this.militaryData.iDefenseNeed = attr.iDefenseNeed;
        this.militaryData.iDodgeNeed = attr.iDodgeNeed;
        this.militaryData.iCritNeed = attr.iCritNeed;

        BasicAttr.Copy(this.basicAttr, attr);
        attr = null;

        this.ModifyGlobalRecover();
    }

    /// <summary>
    /// Overwrites the live attributes from the message in fixed order, followed by the position,
    /// the active buffers and the movement. Each buffer is rebuilt with signs matching the local
    /// ones, and its remaining time is reduced by the elapsed value. With 10 ticks of 1 and an
    /// elapsed value of 3, 7 remain and the tick index is 3.
    /// </summary>
    public void ModifyRealAttr(Message msg)
    {
        this.militaryData.iCurHP = msg.GetInt();
        this.militaryData.iCurMP = msg.GetInt();
        this.militaryData.iMaxHP = msg.GetInt();
        this.militaryData.iMaxMP = msg.GetInt();
        this.militaryData.iRecoveryHP = msg.GetInt();
        this.militaryData.iRecoveryMP = msg.GetInt();
        this.militaryData.iAttack = msg.GetInt();
        this.militaryData.iDefense = msg.GetInt();
        this.militaryData.fAttackInterval = msg.GetFloat();
        this.militaryData.fMoveSpeed = msg.GetFloat();
        this.militaryData.iPoFang = msg.GetInt();
        this.militaryData.iHit = msg.GetInt();
        this.militaryData.iDodge = msg.GetInt();
        this.militaryData.iCrit = msg.GetInt();
        this.militaryData.fVelAddition = msg.GetFloat();
        this.militaryData.fVelReduction = msg.GetFloat();

        // This position is used only when no move segments follow.
        Vector2 pos = new Vector2(msg.GetFloat(), msg.GetFloat());
        msg.GetLong();

        int belongBuffNum = msg.GetShort();
        for (int i = 0; i < belongBuffNum; ++i)
        {
            Effect ef = Control.skillManager.GetEffect(msg.GetInt());
            if (ef != null)
            {
                ef.fFirValue = msg.GetFloat();
                ef.fSecValue = msg.GetFloat();
                float firAffectValue = msg.GetFloat();
                float secAffectValue = msg.GetFloat();
                long castTime = msg.GetLong();

                if (ef.type == EEffectType.ECureBuff || ef.type == EEffectType.EDeBuff || ef.type == EEffectType.EGainBuff || ef.type == EEffectType.EHurtBuff)
                {
                    Buffer buffer = new Buffer(ef);
                    buffer.effectType = ef.type;
                    if (ef.type == EEffectType.EHurtBuff || ef.type == EEffectType.EDeBuff)
                    {
                        buffer.fFirProValue = -ef.fFirValue;
                        buffer.fSecProValue = -ef.fSecValue;

                        buffer.fFirAffectValue = -firAffectValue;
                        buffer.fSecAffectValue = -secAffectValue;
                    }
                    else
                    {
                        buffer.fFirProValue = ef.fFirValue;
                        buffer.fSecProValue = ef.fSecValue;
                        buffer.fFirAffectValue = firAffectValue;
                        buffer.fSecAffectValue = secAffectValue;
                    }

                    buffer.lRoleId = this.militaryData.id;
                    buffer.script = this;

                    buffer.fSurplusTime = buffer.iMaxTime * buffer.fInterval;
                    long timeDiff = Utils.GetTimeDiff(castTime);
                    buffer.fSurplusTime -= timeDiff;
                    buffer.iCurTime = (byte)(timeDiff / buffer.fInterval);
                    Control.bufferManager.AddBuffer(buffer, true);
                }
            }
        }

        int moveNum = msg.GetShort();
        if (moveNum <= 0)
        {
            Vector3 from = new Vector3(pos.x, this.trans.position.y, pos.y);
            this.ChangeCurrentPos(this.GetAbsTerrainPos(from));
        }
        else
        {
            MoveSync move = new MoveSync();
            // Every segment is read to keep the message in step, but only the last one survives
            // the loop; non-player roles replay it.
            for (int i = 0; i < moveNum; ++i)
            {
                move.startPos = new Vector2(msg.GetFloat(), msg.GetFloat());
                move.endPos = new Vector2(msg.GetFloat(), msg.GetFloat());
                move.moveSpeed = msg.GetFloat();
                msg.GetLong();
            }

            if (this.militaryData.iBigType != (int)BaseObject.TYPE.PLAYER)
            {
                this.DisplayMove(move);
            }
        }

        this.ModifyGlobalRecover();
    }

    /// <summary>
    /// Maps each slot to its object's name, or to null for an empty slot.
    /// </summary>
    public Dictionary<ExtraVisual, string> GetExtraVisual()
    {
        if (this.extraVisual == null)
        {
            return null;
        }

        Dictionary<ExtraVisual, string> res = new Dictionary<ExtraVisual,string>();

        foreach (ExtraVisual ev in this.extraVisual.Keys)
        {
            if (this.extraVisual[ev] != null)
            {
                res.Add(ev, this.extraVisual[ev].name);
            }
            else
            {
                res.Add(ev, null);
            }
        }

        return res;
    }

    /// <summary>
    /// Changes one slot. Scenes without extra visuals block every slot except clothes. For clothes
    /// and shoes, type 0 resets or removes and res names the resource; for the level slots, type is
    /// the new level. The result becomes the slot's object, and res is stored in strFashion unless
    /// this is the first load. The player's equipment view is refreshed, and a mounted role hides
    /// the visuals again.
    /// </summary>
    public void ModifyExtraVisual(ExtraVisual pos, int type, string res = null, bool isFirstLoad = false)
    {
        if (pos != ExtraVisual.EChothes)
        {
            if (Control.sceneManager.SceneLimit(SceneManager.EnumSceneLimitType.NotRoleExtraVisual))
            {
                return;
            }
        }

        GameObject gb = null;

        if (this.extraVisual.ContainsKey(pos))
        {
            gb = this.extraVisual[pos];
        }
        else
        {
            this.extraVisual.Add(pos, null);
        }

        switch (pos)
        {
            case ExtraVisual.EChothes:
                this.ModifySkinTexture(type, res);
                break;
            case ExtraVisual.EShoes:
                gb = this.ModifyShoesVisual(type, res, gb);
                break;
            case ExtraVisual.EGoldenGeneral:
                gb = this.ModifyGoldenGeneralCount(type, gb);
                break;
            case ExtraVisual.ESpirit:
                gb = this.ModifySpiritLevel(type, gb);
                break;
            case ExtraVisual.EStrengthen:
                gb = this.ModifyStrengthenLevel(type, gb);
                break;
        }

        this.extraVisual[pos] = gb;

        // 首次数据加载完成，不需要覆盖。
        if (!isFirstLoad)
        {
            if (this.militaryData.strFashion == null)
            {
                this.militaryData.strFashion = new Dictionary<ExtraVisual, string>();
            }

            if (!this.militaryData.strFashion.ContainsKey(pos))
            {
                this.militaryData.strFashion.Add(pos, null);
            }

            this.militaryData.strFashion[pos] = res;
        }

        this.ResetAutoTransparent();

        if (this.militaryData.iBigType == (int)BaseObject.TYPE.PLAYER)
        {
            FullScreenGUI gui = (FullScreenGUI)Control.guiManager.FindGUI(GUIDef.GUI_FullScreenGUI);
            if (gui != null)
            {
                PlayerEquipGUI peg = (PlayerEquipGUI)gui.GetGUIByID(GUIDef.GUI_PlayerEquipGUI);
                if (peg != null)
                {
                    peg.ModifyExtraVisual(pos, gb);
                }
            }
        }
        
        if (this.mountState != null)
        {
            this.ActiveComponents(false);
        }
    }

    /// <summary>
    /// Plays the death. Battle, buffers and hatred are cleared, and the role dismounts without
    /// restoring its components. A critical death with type 2 plays the death visual, unregisters
    /// and destroys the role at once and returns -1. Type 1 sets goal fDeathDis away from the local
    /// player. Escapes return 0 with no animation. Otherwise one of two death clips holds its last
    /// frame and its length is returned.
    /// </summary>
    public virtual float DisplayDie(EDieType dieType, long killer, ref Vector3 goal)
    {
        this.ExitBattle();

        Control.bufferManager.ClearBuffers(this.militaryData.id);
        Control.actorManager.ClearHatre(this.militaryData.id);

        if (this.mountState != null)
        {
            this.TakeMountBack(-1, true);
        }

        switch (dieType)
        {
            case EDieType.Critical:
                if (this.militaryData.iCritDeathType == 2)
                {
                    Control.skillManager.AddVisualEffect(this.militaryData.iDeathVisual, this.trans.position, 0, -1);
                    Control.actorManager.allActor.Remove(this.militaryData.id);
                    Control.actorManager.allActorScript.Remove(this.militaryData.id);
                    Control.downloader.DelMonster(this.militaryData.strModel);
                    UnityEngine.Object.Destroy(this.gameObject);
                    return -1;
                }
                else if (this.militaryData.iCritDeathType == 1)
                {
                    Vector3 dir = this.trans.position - this.playerTrans.position;
                    goal = this.trans.position + dir.normalized * this.militaryData.fDeathDis;
                }
                break;
            case EDieType.Escaped:
                return 0;
            default:
                break;
        }

        string strClip = dieType == EDieType.Critical ? "siwang2" : "siwang1";

        return this.DisplayAction(strClip, WrapMode.ClampForever);
    }

    /// <summary>
    /// Only dead roles revive. Base stats are restored with full HP and MP, the controller is
    /// re-enabled, and the role moves to the revival XZ on the terrain. Animations stop, components
    /// are shown and idle begins.
    /// </summary>
    protected void DisplayRevival(RevivalSync revial)
    {
        if (this.militaryData.state != (int)STATE.DIED)
        {
            return;
        }

        ResultantManager.DisplayReliveEffect(this.gameObject);

        this.ResetIsShowName();

        this.RecoverPlayerData();
        this.character.enabled = true;

        Vector3 pos = new Vector3(revial.pos.x, this.trans.position.y, revial.pos.y);
        this.ChangeCurrentPos(this.GetAbsTerrainPos(pos));
        this.animationControl.StopAll();
        this.ActiveComponents(true);
        this.Idle(0f);
    }

    /// <summary>
    /// Shows or hides the shadow, extra visuals and wing together. The halo is always hidden on
    /// false, but on true it comes back only for the player's own role outside the scene.
    /// </summary>
    protected void ActiveComponents(bool isActive)
    {
        if (this.shadow != null)
        {
            this.shadow.SetActive(isActive);
        }

        if (this.extraVisual != null && this.extraVisual.Count > 0)
        {
            foreach (GameObject gb in this.extraVisual.Values)
            {
                if (gb != null)
                {
                    gb.SetActive(isActive);
                }
            }
        }

        if (this.selectHalo != null)
        {
            if (!isActive)
            {
                this.selectHalo.SetActive(isActive);
            }
            else
            {
                if (this.selectHalo != null && !PlayerManager.isInScene && this.militaryData.iBigType == (int)BaseObject.TYPE.PLAYER)
                {
                    this.selectHalo.SetActive(isActive);
                }
            }
        }

        if (this.wingModel != null)
        {
            this.wingModel.SetActive(isActive);
        }
    }

    /// <summary>
    /// Addition and reduction are in thousandths: speed 5 with addition 200 and reduction 100 gives
    /// 5 × 1.2 / 1.1 ≈ 5.45.
    /// </summary>
    protected float ComputeMoveSpeed(float speed)
    {
        return speed * (1 + this.militaryData.fVelAddition / 1000) / (1 + this.militaryData.fVelReduction / 1000);
    }

    /// <summary>
    /// Follows a sync move. If the goal is more than 0.1 away, the role first snaps to the start
    /// when it is ACCEPT_DISTANCE or more off, then gets a catch-up speed. A speed above 0 and
    /// within ACCEPT_VELOCITY walks through the state machine. Otherwise the role jumps to the end
    /// when not in the scene or when more than 2 units away. A role already at the goal idles.
    /// Unless it walked, the role then faces the goal actor.
    /// </summary>
    protected virtual void DisplayMove(MoveSync moveSync)
    {
        this.CheckIsCharacterMove();

        moveSync.moveSpeed = ComputeMoveSpeed(moveSync.moveSpeed);

        Vector3 characterGoal = new Vector3(moveSync.endPos.x, this.trans.position.y, moveSync.endPos.y) - this.trans.position;

        //同步人物速度
        if (characterGoal.sqrMagnitude > 0.01f)
        {
            Vector2 charactorXZPos = new Vector2(this.trans.position.x, this.trans.position.z);

            if (Vector2.Distance(charactorXZPos, moveSync.startPos) >= Config.ACCEPT_DISTANCE)
            {
                Vector3 jumpTargetPos = new Vector3(moveSync.startPos.x, this.trans.position.y, moveSync.startPos.y);
                this.ChangeCurrentPos(this.GetAbsTerrainPos(jumpTargetPos));
                charactorXZPos = new Vector2(this.trans.position.x, this.trans.position.z);
            }

            // SpeedAdjustment returns -1 when no time remains, which fails the check below.
            float toSpeed = SpeedAdjustment(charactorXZPos, moveSync.startPos, moveSync.endPos, moveSync.moveSpeed, moveSync.startTime);
            if (toSpeed > 1e-06 && toSpeed <= Config.ACCEPT_VELOCITY)
            {
                this.militaryData.fMoveSpeed = toSpeed;
                this.stateMachine.Move(this, new Vector3(moveSync.endPos.x, this.trans.position.y, moveSync.endPos.y), null, moveSync.lGoalId);
                return;
            }
            else if ((PlayerManager.isInScene != true) || (characterGoal.magnitude > 2))
            {
                Vector3 jumpTargetPos = new Vector3(moveSync.endPos.x, this.trans.position.y, moveSync.endPos.y);
                this.ChangeCurrentPos(this.GetAbsTerrainPos(jumpTargetPos));
            }
        }
        else if (this.militaryData.state == (int)STATE.MOVE)
        {
            this.Idle(0f);
        }

        // 面向被瞄准的角色。
        GameObject goal = Control.actorManager.FindActor(moveSync.lGoalId);
        if (goal != null)
        {
            this.FaceTarget(new Vector2(goal.transform.position.x, goal.transform.position.z));
        }
    }

    /// <summary>
    /// 显示玩家被触碰到时候的触碰反应动作。
    /// </summary>
    public float DisplayStrideEffect()
    {
        // Mechanisms return -1. Mounted roles only report the hit clip's length; others play it
        // once.
        if (this.militaryData.iBigType == (int)BaseObject.TYPE.MECHANISM)
        {
            return -1;
        }

        if (this.mountState != null)
        {
            return this.animationControl.CalculateClipLength("shouji");
        }

        return this.DisplayAction("shouji", WrapMode.Once);
    }
    protected virtual void DisplayStatusSync(MonsterStatusSync status)
    {
    }

    public virtual void StopDoWaypoint()
    {
    }

    /// <summary>
    /// 模型移动逻辑
    /// </summary>
    /// <param name="start"></param>
    /// <param name="goal"></param>
    /// <param name="dis"></param>
    /// <param name="isFaceTarget"></param>
    /// <returns></returns>
    public bool MoveToGoal(Vector3 start, Vector3 goal, float dis = 0, bool isFaceTarget = true)
    {
        // Moves one frame toward goal and returns true on arrival. The arrival test subtracts dis
        // from the squared distance, so dis 4 counts as arrived within about 2 units. Moving past
        // the goal along the start-to-goal line also counts as arrival. Mounted roles forward the
        // call to the mount.
        if (this.mountState != null)
        {
            return this.mountState.MoveToGoal(start, goal, dis, isFaceTarget);
        }

        this.moveDirection = goal - this.trans.position;
        if (this.isCharacterMove)
        {
            this.moveDirection.y = 0;
        }

        //已经到达的先置否
        if (this.moveDirection.sqrMagnitude - dis <= 0.01f)
        {
            return true;
        }

        //如果人物走路超过了终点，则立即置否
        Vector3 first = goal - start;
        first.y = this.moveDirection.y;
        if (Vector3.Dot(this.moveDirection, goal - start) < 0)
        {
            return true;
        }

        // Stuck handling: two checks below 1 unit/s reset the count. Within 5 units of the goal
        // (after subtracting dis), the role counts as arrived. Farther away, other players and
        // NPCs switch to direct movement. Monsters switch only when the goal is on the terrain and
        // nothing blocks the line on layer mask 1, and otherwise give up. Mounts not ridden by the
        // local player also switch.
        if (this.isCharacterMove)
        {
            //判断人物是否对目标不可达，若是，降低和切输入导航器进行同步
            // 问题分析：客户端模型位置寻路弯路导致模型位置撞树后无限制lastPos长时间不动
            // 解决方式：设置iStayCount超过2认为已经走到此处
            Vector3 diff = (this.trans.position - this.lastPos) / Time.deltaTime;
            diff.y = 0;
            if (diff.magnitude < 1)
            {
                this.iStayCount++;
                if (this.iStayCount >= 2)
                {
                    this.iStayCount = 0;
                    //判断还没有到达目的地
                    if (this.moveDirection.magnitude - dis > 5)
                    {
                        //NPC/远程怪/宠物的移动不进行地形高度检测
                        if (this.militaryData.iBigType == (int)BaseObject.TYPE.OTHER_PLAYER 
                            || this.militaryData.iBigType == (int)BaseObject.TYPE.NPC)
                        {
                            GetAbsTerrainPos(goal);
                            this.isCharacterMove = false;
                        }
                        //怪视野阻挡检测，是的话也切非角色移动
                        else if (this.militaryData.iBigType == (int)BaseObject.TYPE.MONSTER)
                        {
                            Vector3 start1 = this.trans.position + Vector3.up * this.character.height;
                            Vector3 end = new Vector3(goal.x, start.y, goal.z);

                            if (Utils.GetTerrainPos(ref goal) && !Physics.Linecast(start1, end, 1))
                            {
                                this.isCharacterMove = false;
                            }
                            else
                            {
                                return true;
                            }
                        }
                        //非玩家自身的坐骑，非角色移动
                        else if (this.militaryData.iBigType == (int)BaseObject.TYPE.MOUNT)
                        {
                            MountState mount = (MountState)this;
                            if (mount != null && !mount.isLocalPlayer)
                            {
                                GetAbsTerrainPos(goal);
                                this.isCharacterMove = false;
                            }
                        }
                    }
                    else
                    {
                        return true;
                    }
                }
            }
            else
            {
                this.lastPos = this.trans.position;
                this.iStayCount = 0;
            }

            this.moveDirection = this.moveDirection.normalized;

            if (isFaceTarget)
            {
                this.trans.forward = this.moveDirection;
            }

            // Gravity is added after normalising, then the whole vector is scaled by speed ×
            // deltaTime, so the fall per step grows with speed. Speed 5 at deltaTime 0.02 gives
            // 0.1 across and about 0.98 down.
            this.moveDirection += Physics.gravity;
            this.moveDirection *= (this.militaryData.fMoveSpeed * Time.deltaTime);
            this.character.Move(this.moveDirection);
        }
        else
        {
            // Direct movement: no collisions or gravity, and facing uses only the horizontal part.
            this.moveDirection = this.moveDirection.normalized;
            this.trans.position += this.moveDirection * (this.militaryData.fMoveSpeed * Time.deltaTime);
            if (isFaceTarget)
            {
                this.trans.forward = new Vector3(this.moveDirection.x, 0, this.moveDirection.z);
            }
        }

        return false;
    }

    /// <summary>
    /// 修正移动逻辑。
    /// </summary>
    /// <param name="dis"></param>
    public virtual void FinishMoveToNextGoal()
    {
        // After a move segment the role returns to controller movement.
        this.CheckIsCharacterMove();
    }

    /// <summary>
    /// Returning from direct to controller movement first snaps the role to the terrain; NPCs snap
    /// on every call. Mounted roles forward the call to the mount.
    /// </summary>
    protected void CheckIsCharacterMove()
    {
        if (this.mountState != null)
        {
            this.mountState.CheckIsCharacterMove();
            return;
        }

        //恢复角色移动
        if (!this.isCharacterMove)
        {
            Vector3 pos = this.trans.position;
            this.ChangeCurrentPos(this.GetAbsTerrainPos(pos));
            this.isCharacterMove = true;
        }
        else if (this.militaryData.iBigType == (int)BaseObject.TYPE.NPC)
        {
            Vector3 pos = this.trans.position;
            this.ChangeCurrentPos(this.GetAbsTerrainPos(pos));
        }
    }

    /// <summary>
    /// 冲刺/推拉速度调整
    /// </summary>
    /// <param name="pos"></param>
    /// <param name="startPos"></param>
    /// <param name="endPos"></param>
    /// <param name="moveSpeed"></param>
    /// <param name="startTime"></param>
    /// <returns></returns>
    protected float SpeedAdjustment(Vector2 pos, Vector2 startPos, Vector2 endPos, float moveSpeed, long startTime)
    {
        // Catch-up speed that brings the role to the end in the segment's remaining time. The
        // elapsed value is divided by 100 to get time. A 10-unit segment at speed 5 with elapsed
        // 100 has used 1 s and 5 units, so 1 s remains; a role still 8 units away gets speed 8.
        // Segments of 0.5 or less keep the given speed, and no remaining time returns -1.
        float toGo = Vector2.Distance(pos, endPos);
        float toSpeed = moveSpeed;
        float toUsedTime;
        float dis = Vector2.Distance(startPos, endPos);

        if (dis <= 0.5f)
        {
            return toSpeed;
        }

        long diff = Utils.GetTimeDiff(startTime);
        if (diff > 0)
        {
            float passTime = diff / 100.0f;
            float passDis = passTime * moveSpeed;

            toUsedTime = (dis - passDis) / moveSpeed;
        }
        else
        {
            toUsedTime = dis / moveSpeed;
        }

        if (toUsedTime <= 0.000001f)
        {
            return -1;
        }
        toSpeed = toGo / toUsedTime;

        return toSpeed;
    }

    /// <summary>
    /// 目标面向。
    /// </summary>
    /// <param name="goalPos"></param>
    public void FaceTarget(Vector2 goalPos)
    {
        // Turns only around the vertical axis; mounted roles turn the mount.
        if (this.mountState != null)
        {
            this.mountState.FaceTarget(goalPos);
            return;
        }

        Vector3 goal = new Vector3(goalPos.x, this.trans.position.y, goalPos.y);
        this.trans.LookAt(goal);
    }

    /// <summary>
    /// 检查玩家是否朝向了目标
    /// </summary>
    /// <param name="target"></param>
    /// <returns></returns>
    protected bool IsPlayerFaceTarget(Transform target)
    {
        return this.IsPlayerFaceTarget(target.position);
    }

    /// <summary>
    /// Facing means the flat angle is under REQUEST_ATTACK_ANGLE.
    /// </summary>
    protected bool IsPlayerFaceTarget(Vector3 goalPos)
    {
        return this.AngleWithTarget(goalPos) < Config.REQUEST_ATTACK_ANGLE;
    }

    /// <summary>
    /// Angle in degrees, from 0 to 180, measured in the horizontal plane.
    /// </summary>
    protected float AngleWithTarget(Vector3 goalPos)
    {
        Vector3 dir = goalPos - this.trans.position;
        Vector3 forward = this.trans.forward;
        forward.y = 0;
        dir.y = 0;
        return Vector3.Angle(forward, dir.normalized);
    }

    /// <summary>
    /// Places the bar centred above the master name when one is shown, otherwise above the click
    /// rect, and sets the fill fraction clamped to 0..1. Skipped while the head is not drawn.
    /// </summary>
    protected void ModifyHpRect()
    {
        if (!this.IsHeadVisibleToCamera())
        {
            return;
        }

        if (this.strMyMaster != null && this.strMyMaster != string.Empty)
        {
            this.myHpRect.y = this.myMasterNameRect.y - myMasterNameRect.height;
            this.myHpRect.x = this.myMasterNameRect.x + (this.myMasterNameRect.width / 2 - this.myHpRect.width / 2);
        }
        else
        {
            this.myHpRect.y = this.myNameClickRect.y - myNameClickRect.height;
            this.myHpRect.x = this.myNameClickRect.x + (this.myNameClickRect.width / 2 - this.myHpRect.width / 2);
        }

        this.hp = (float)this.militaryData.iCurHP / (float)this.militaryData.iMaxHP;
        this.hp = Mathf.Clamp(this.hp, 0f, 1f);
    }

    /// <summary>
    /// 删除对象。
    /// </summary>
    public virtual void DestroySelf(bool isCritDeath)
    {
        // Marks the role dead, clears its buffers, unregisters it and destroys its pet and mount.
        // A critical death with type 3 shows the death visual and destroys the role at once.
        // Otherwise the role is deselected if it was touched and its colliders are disabled. It
        // then fades out and is destroyed by the transparency helper, or is destroyed at once when
        // there is no helper.
        if (this.militaryData.state != (int)STATE.DIED)
        {
            this.ChangeState((int)STATE.DIED, false);
        }

        this.isDestroySelf = true;
        Control.bufferManager.ClearBuffers(this.militaryData.id);
        Control.actorManager.allActor.Remove(this.militaryData.id);
        Control.actorManager.allActorScript.Remove(this.militaryData.id);

        if (this.petState != null)
        {
            this.petState.DestroySelf(false);
        }

        if (this.mountState != null)
        {
            this.mountState.DestroySelf(false);
        }

        if (isCritDeath && this.militaryData.iCritDeathType == 3)
        {
            Control.skillManager.AddVisualEffect(this.militaryData.iDeathVisual, this.trans.position, 0, -1);
            Control.downloader.DelMonster(this.militaryData.strModel);
            UnityEngine.Object.Destroy(this.gameObject);
            return;
        }
        else
        {
            if (SceneManager.touchObject.gameObject != null)
            {
                if ((SceneManager.touchObject.gameObject).name == (this.gameObject).name)
                {
                    Control.sceneManager.SetTouchObject(-1, null, null);
                }
            }
        }

        Collider[] colliders = this.GetComponentsInChildren<Collider>();
        foreach (Collider c in colliders)
        {
            c.enabled = false;
        }

        if (this.autoTransparent != null)
        {
            this.autoTransparent.DestroyAfterHide = true;
            this.Hide(true);
        }
        else
        {
            Control.downloader.DelMonster(this.militaryData.strModel);
            UnityEngine.Object.Destroy(this.gameObject);
        }
    }

    /// <summary>
    /// Scales relative to the current size: going from 1.0 to 1.5 multiplies by 1.5, then going
    /// from 1.5 to 1.2 multiplies by 0.8.
    /// </summary>
    public void SetFigureScale(float size)
    {
        float scale = size / this.militaryData.fSize;
        ResultantManager.ZoomGameObject(this.trans, scale);

        this.militaryData.fSize = size;
    }

    /// <summary>
    /// 角色Pvp重置。
    /// </summary>
    /// <param name="isFirst"></param>
    public virtual void PvpReset(bool isFirst, bool recover = true)
    {
        // The first reset changes nothing. Later ones move the role back to its born position.
        // With recover set, a dead role is revived or a living role's buffers are cleared, and
        // then base stats are restored with full HP and MP.
        if (!isFirst)
        {
            ChangeCurrentPos(this.GetAbsTerrainPos(this.bornPos));
            if (recover)
            {
                if (this.IsDead)
                {
                    this.ResetIsShowName();
                    this.character.enabled = true;
                    this.ActiveComponents(true);
                    this.Idle(0f);
                }
                else
                {
                    Control.bufferManager.ClearBuffers(this.militaryData.id);
                }

                this.RecoverPlayerData();
            }
        }
    }

    /// <summary>
    /// 角色pvp开始。
    /// </summary>
    public virtual void PvpBegin()
    {
        // Dead roles get a full reset with recovery.
        if (this.IsDead)
        {
            this.PvpReset(false);
        }
    }

    /// <summary>
    /// 设置玩家角色。
    /// </summary>
    /// <param name="tr"></param>
    public void SetLocalPlayer(Transform tr)
    {
        this.playerTrans = tr;
    }

    /// <summary>
    /// 0表示相反阵营，1表示目标与自身同阵营,-1表示错误。
    /// </summary>
    /// <param name="camp"></param>
    /// <returns></returns>
    public int TargetType(int camp)
    {
        // Classifies a camp against this role. Camps from PLAYER up give 0. This role's own camp,
        // a neutral camp, or PLAYERVG and PLAYERXZ when this role is neutral give 1. Anything else
        // gives -1, which IsEnemyNear and FindNearestEnemy treat as hostile.
        if (camp >= (int)BaseObject.CAMP.PLAYER)
        {
            return 0;
        }

        // 这里处理玩家和仙族是一个阵营的特殊情况
        if (camp == (int)BaseObject.CAMP.PLAYERVG || camp == (int)BaseObject.CAMP.PLAYERXZ)
        {
            if (this.militaryData.iCamp == (int)BaseObject.CAMP.NEUTRAL)
            {
                return 1;
            }
        }

        // 如果目标是自己的同阵营或中立就返回1
        if (this.militaryData.iCamp == camp || camp == (int)BaseObject.CAMP.NEUTRAL)
        {
            return 1;
        }

        return -1;
    }

    /// <summary>
    /// Like TargetType, but compares only with the born camp, so camp changes and the neutral rules
    /// do not apply.
    /// </summary>
    public int BaseTargetType(int camp)
    {
        if (camp >= (int)BaseObject.CAMP.PLAYER)
        {
            return 0;
        }

        if (this.militaryData.iBornCamp == camp)
        {
            return 1;
        }

        return -1;
    }

    public void ResetCamp()
    {
        this.Camp = this.militaryData.iBornCamp;
    }

    /// <summary>
    /// Setting the camp also sets the pet's camp and updates the name colour.
    /// </summary>
    public int Camp
    {
        get
        {
            return this.militaryData.iCamp;
        }
        set
        {
            this.militaryData.iCamp = value;

            if (this.petState != null)
            {
                this.petState.Camp = value;
            }

            this.SetNameColor();
        }
    }

    public float FigureRadius
    {
        get
        {
            return this.militaryData.fFigureRadius;
        }
    }

    public float VisualScale
    {
        get
        {
            return this.militaryData.fVisualScale;
        }
    }

    public bool ShowSkillEffect
    {
        get
        {
            return this.isShowSkillEffect;
        }
    }

    public bool HadMount
    {
        get
        {
            return this.mountState != null;
        }
    }

    public int GetCurrHp()
    {
        return this.militaryData.iCurHP;
    }

    public int GetCurrMp()
    {
        return this.militaryData.iCurMP;
    }

    public int GetMaxHp()
    {
        return this.militaryData.iMaxHP;
    }

    public int GetMaxMp()
    {
        return this.militaryData.iMaxMP;
    }

    /// <summary>
    /// NPC types count here, which affects prompt colours.
    /// </summary>
    public bool IsMonster
    {
        get
        {
            return this.militaryData.iBigType == (int)BaseObject.TYPE.MONSTER
                || this.militaryData.iBigType == (int)BaseObject.TYPE.NPCMONSTER
                || this.militaryData.iBigType == (int)BaseObject.TYPE.NPC;
        }
    }

    //以下是pet的函数
    public void SetDaemon(long id, PetState daemon, ref string name, ref Color nameColor)
    {
        // Links a pet and gives it a display name built from this role's name, along with this
        // role's name colour.
        this.lDaemonId = id;
        this.petState = daemon;

        name = string.Format("<{0}的宠物>", this.militaryData.strName);
        nameColor = myNameColor;
    }

    public bool IsExistDaemon
    {
        get
        {
            return this.lDaemonId > 0;
        }
    }

    /// <summary>
    /// Requests the pet's destruction through the actor manager; the stored id and reference stay
    /// in place.
    /// </summary>
    public void DestroyDaemon()
    {
        Control.actorManager.SetDestroySyncState(this.lDaemonId);
    }

    #endregion

    #region AI Actions and Methods

    /// <summary>
    /// Called after each change to attached models so that fading covers them.
    /// </summary>
    public void ResetAutoTransparent()
    {
        if (this.autoTransparent != null)
        {
            this.autoTransparent.Reset();
        }
    }

    /// <summary>
    /// Needs the transparency helper; DestroySelf and DisplayInvisible check for it before calling.
    /// </summary>
    public virtual void Hide(bool isFade, float value = 0, bool hideBlobShadow = true)
    {
        this.autoTransparent.Hide(isFade, value, hideBlobShadow);
    }

    /// <summary>
    /// A value of 1 means fully shown and is replaced by the role's skin alpha.
    /// </summary>
    public virtual void Emerge(bool isFade, float value = 1)
    {
        if (value == 1)
        {
            value = this.militaryData.fSkinAlpha;
        }

        this.autoTransparent.Emerge(isFade, value);
    }

    /// <summary>
    /// A target is out of reach vertically when the height gap is at least twice targetHeight.
    /// Players dodge directly. Other roles more than 1 unit off the terrain are first snapped down,
    /// without idling, and dodge only if the gap is still too large. With targetHeight 1, a gap of
    /// 3 is a dodge unless snapping brings it under 2.
    /// </summary>
    public bool IsHeightDodge(float targetY, float targetHeight)
    {
        if (this.militaryData.iBigType == (int)BaseObject.TYPE.MECHANISM)
        {
            return false;
        }

        if (Mathf.Abs(this.trans.position.y - targetY) >= targetHeight * 2)
        {
            if (this.militaryData.iBigType == (int)BaseObject.TYPE.PLAYER)
            {
                return true;
            }
            else
            {
                Vector3 attackerPos = this.trans.position;
                attackerPos = this.GetAbsTerrainPos(attackerPos);
                if (Mathf.Abs(attackerPos.y - this.trans.position.y) > 1f)
                {
                    this.ChangeCurrentPos(attackerPos, false);
                    if (Mathf.Abs(this.trans.position.y - targetY) < targetHeight * 2)
                    {
                        return false;
                    }
                }

                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// In range when the flat angle to the role is under half of angle; angle 90 accepts a role 40°
    /// off centre. This test has no distance limit. Otherwise, rays of length radius along the
    /// centre and both edges, at the collider's centre height, are cast against the role's
    /// controller.
    /// </summary>
    public bool IsInHitRange(Vector3 origin, Vector3 forward, float radius, float angle)
    {
        Vector3 dir = this.trans.position - origin;
        dir.y = 0;
        forward.y = 0;

        if (Vector3.Angle(dir, forward) * 2 < angle)
        {
            return true;
        }

        origin.y = this.character.collider.bounds.center.y;

		if (this.character != null)
		{
			RaycastHit hit;
	        if (this.character.Raycast(new Ray(origin, forward), out hit, radius) ||
                this.character.Raycast(new Ray(origin, Quaternion.Euler(0, angle * 0.5f, 0) * forward), out hit, radius) ||
                this.character.Raycast(new Ray(origin, Quaternion.Euler(0, -angle * 0.5f, 0) * forward), out hit, radius))
			{
	            return true;
	        }
		}

        return false;
    }

    /// <summary>
    /// Positions a prompt relative to the click rect and the bar height, and frees its slot if it
    /// has finished. Combat prompts are never spaced. A non-combat prompt closer than
    /// PROMPT_INTERVAL to the previous one moves all the others by the shortfall, so a gap of 1
    /// moves them by 2. It then becomes the last index.
    /// </summary>
    protected void CalculateMsgInitPos(PromptMsg msg, int i)
    {
        Rect drawRect = msg.CalculatePos(this.myNameClickRect, this.myHpRect.height);

        if (msg.state == PromptMsg.STATE_OVER)
        {
            this.promptToShow[i] = null;
            return;
        }

        if (msg.msgType == EMsgType.ECombat)
        {
            return;
        }

        if (this.iLastPromptIndex != -1 && this.promptToShow[this.iLastPromptIndex] != null)
        {
            float top = drawRect.y;
            float bottom = this.promptToShow[this.iLastPromptIndex].Bottom;
            float dif = top - bottom;

            if (dif < PROMPT_INTERVAL)
            {
                this.IncreasePromptMsg(PROMPT_INTERVAL - dif, i);
            }
        }

        this.iLastPromptIndex = i;
    }

    /// <summary>
    /// Passes the offset to every other non-combat prompt through PosY.
    /// </summary>
    protected void IncreasePromptMsg(float dif, int index)
    {
        for (int i = 0; i < 5; ++i)
        {
            if (i == index)
            {
                continue;
            }

            if (this.promptToShow[i] == null)
            {
                continue;
            }

            if (this.promptToShow[i].msgType == EMsgType.ECombat)
            {
                continue;
            }

            this.promptToShow[i].PosY = dif;
        }
    }

    /// <summary>
    /// 脱战恢复数据
    /// </summary>
    protected void RecoverPlayerData()
    {
        // Restores base stats with full HP and MP, clears the mechanic mask and speed changes, and
        // pushes the recovery rates. Move speed is copied straight from the current velocity,
        // which equals ComputeMoveSpeed's result now that addition and reduction are 0.
        this.militaryData.iLevel = this.basicAttr.iLevel;
        this.militaryData.iMaxHP = this.basicAttr.iMaxHP;
        this.militaryData.iCurHP = this.militaryData.iMaxHP;
        this.militaryData.iRecoveryHP = this.basicAttr.iRecHP;
        this.militaryData.iMaxMP = this.basicAttr.iMaxMP;
        this.militaryData.iCurMP = this.militaryData.iMaxMP;
        this.militaryData.iRecoveryMP = this.basicAttr.iRecMP;
        this.militaryData.iAttack = this.basicAttr.iAttack;
        this.militaryData.iDefense = this.basicAttr.iDefense;
        this.militaryData.fAttackInterval = this.basicAttr.fAttInter;
        this.militaryData.fMoveSpeed = this.basicAttr.fCurrVelocity;
        this.militaryData.iPoFang = this.basicAttr.iPofang;
        this.militaryData.iHit = this.basicAttr.iHit;
        this.militaryData.iDodge = this.basicAttr.iDodge;
        this.militaryData.iCrit = this.basicAttr.iCrit;
        this.militaryData.iDefenseNeed = this.basicAttr.iDefenseNeed;
        this.militaryData.iDodgeNeed = this.basicAttr.iDodgeNeed;
        this.militaryData.iCritNeed = this.basicAttr.iCritNeed;
        this.militaryData.iMechanic = 0;
        this.militaryData.fVelAddition = 0;
        this.militaryData.fVelReduction = 0;

        this.ModifyGlobalRecover();
    }

    /// <summary>
    /// 明确目标设置
    /// </summary>
    /// <param name="id"></param>
    public bool SetTarget(long id, bool isGetHatest = false)
    {
        // Sets the target. An id with no actor may still be an attackable mechanism. With
        // isGetHatest, a target that is missing, dead or not attackable loses its hatred entry and
        // GetHatest picks again; this can repeat until hatred is empty and a nearest-enemy search
        // runs. Otherwise the id gets a hatred entry if it has none and becomes lMaxHatred
        // whatever its amount. True is returned even when no object was found.
        bool succ = false;
        this.lTarget = id;

        this.targetObject = Control.actorManager.FindActor(id);

        if (this.targetObject == null)
        {
            if (MechanismManager.MechanismStates.ContainsKey(this.lTarget))
            {
                MechanismState ms = MechanismManager.MechanismStates[this.lTarget];
                if (ms != null && ms.IsCanBeAttack)
                {
                    succ = true;
                    this.targetObject = ms.gameObject;
                }
            }
        }
        else if (isGetHatest)
        {
            MilitaryState ms = this.targetObject.GetComponent<MilitaryState>();
            if (ms != null && !ms.IsDead)
            {
                succ = true;
            }
        }

        if (isGetHatest && !succ)
        {
            this.RemoveHatred(id);
            return this.GetHatest();
        }

        this.ModifyHatred(id, 0);
        this.lMaxHatred = id;
        return true;
    }

    /// <summary>
    /// 技能冷却
    /// </summary>
    /// <param name="skill"></param>
    public void ColdSkill(int skill, int pos, float coldTime)
    {
        // Starts the skill's cooldown now. For the player's own role type, the fight GUI shows it
        // on the given slot.
        if (!this.coldSkill.ContainsKey(skill))
        {
            this.coldSkill.Add(skill, 0);
        }
        this.coldSkill[skill] = Time.realtimeSinceStartup;

        if (this.militaryData.iBigType == (int)BaseObject.TYPE.PLAYER)
        {
            Control.fightGUI.ColdSkill(pos, coldTime);
        }
    }

    /// <summary>
    /// True while less than coldTime has passed since the last use; unknown skills are never cold.
    /// </summary>
    public bool IsSkillCold(int skill, float coldTime)
    {
        if (this.coldSkill.ContainsKey(skill))
        {
            return (Time.realtimeSinceStartup - this.coldSkill[skill] > coldTime) ? false : true;
        }

        return false;
    }

    /// <summary>
    /// Unknown skills fail and never-used skills (-1) pass. Otherwise the skill is ready once its
    /// cooldown (negative counts as 0) plus the attack interval has passed; cooldown 5 and interval
    /// 1.5 need 6.5 s.
    /// </summary>
    protected bool ExistAndNotColdSkill(int id)
    {
        if (this.coldSkill.ContainsKey(id))
        {
            if (this.coldSkill[id] == -1)
            {
                return true;
            }

            float iCold = Control.skillManager.GetSkillColdTime(id);
            if (iCold < 0)
            {
                iCold = 0;
            }

            if ((Time.realtimeSinceStartup - this.coldSkill[id]) < iCold + this.militaryData.fAttackInterval)
            {
                return false;
            }

            return true;
        }

        return false;
    }

    #endregion

    #region Selector Functions

    public string MyName
    {
        get
        {
            return this.militaryData.strName;
        }
    }

    public void ModifyGlobalRecover()
    {
        if (this.stateMachine != null)
        {
            this.stateMachine.ModifyHpAndMpRecover(this.militaryData.iRecoveryHP, this.militaryData.iRecoveryMP);
        }
    }

    /// <summary>
    /// Flag -1 tests for below, any other flag for above, the threshold being ratio × max. With max
    /// 1000 and ratio 0.3, HP 299 is below and 301 is above, while 300 is neither.
    /// </summary>
    public bool CampareHp(float ratio, int flag = -1)
    {
        if (flag == -1)
        {
            return this.militaryData.iCurHP < this.militaryData.iMaxHP * ratio;
        }
        else
        {
            return this.militaryData.iCurHP > this.militaryData.iMaxHP * ratio;
        }
    }

    /// <summary>
    /// MP version of the same comparison.
    /// </summary>
    public bool CampareMp(float ratio, int flag = -1)
    {
        if (flag == -1)
        {
            return this.militaryData.iCurMP < this.militaryData.iMaxMP * ratio;
        }
        else
        {
            return this.militaryData.iCurMP > this.militaryData.iMaxMP * ratio;
        }
    }

    /// <summary>
    /// Seconds since fEnterBattleTime, compared the same way.
    /// </summary>
    public bool CampareBattleTime(float time, int flag = -1)
    {
        float diff = Time.realtimeSinceStartup - this.fEnterBattleTime;
        if (flag == -1)
        {
            return diff < time;
        }
        else
        {
            return diff > time;
        }
    }

    /// <summary>
    /// Compares squared distances; with no target the answer is true.
    /// </summary>
    public bool CampareDistance(float dist, int flag = -1)
    {
        if (this.targetObject != null)
        {
            float curDist = Vector3.SqrMagnitude(this.trans.position - this.targetObject.transform.position);
            if (flag == -1)
            {
                return curDist < dist * dist;
            }
            else
            {
                return curDist > dist * dist;
            }
        }
        else
        {
            return true;
        }
    }

    /// <summary>
    /// Compares own HP with ratio × the summed HP of allTargets; ids no longer found add nothing.
    /// Targets with 300 and 500 HP and ratio 0.5 give a threshold of 400.
    /// </summary>
    public bool HpOver(float ratio)
    {
        float mass = 0;
        foreach (long id in this.allTargets)
        {
            MilitaryState ms = (MilitaryState)Control.actorManager.FindActorScript(id);
            if (ms != null)
            {
                mass += ms.GetCurrHp();
            }
        }

        return (this.militaryData.iCurHP > mass * ratio);
    }

    /// <summary>
    /// Same sum; true when own HP is below the share.
    /// </summary>
    public bool HpLess(float ratio)
    {
        float mass = 0;
        foreach (long id in this.allTargets)
        {
            MilitaryState ms = (MilitaryState)Control.actorManager.FindActorScript(id);
            if (ms != null)
            {
                mass += ms.GetCurrHp();
            }
        }

        return (this.militaryData.iCurHP < mass * ratio);
    }

    /// <summary>
    /// Same pattern over MP; true when own MP is above the share.
    /// </summary>
    public bool MpOver(float ratio)
    {
        float mass = 0;
        foreach (long id in this.allTargets)
        {
            MilitaryState ms = (MilitaryState)Control.actorManager.FindActorScript(id);
            if (ms != null)
            {
                mass += ms.GetCurrMp();
            }
        }

        return (this.militaryData.iCurMP > mass * ratio);
    }

    /// <summary>
    /// Same MP sum; true when own MP is below the share.
    /// </summary>
    public bool MpLess(float ratio)
    {
        float mass = 0;
        foreach (long id in this.allTargets)
        {
            MilitaryState ms = (MilitaryState)Control.actorManager.FindActorScript(id);
            if (ms != null)
            {
                mass += ms.GetCurrMp();
            }
        }

        return (this.militaryData.iCurMP < mass * ratio);
    }

    /// <summary>
    /// Refreshes the countdown on every call. On first entry, an idle role replays idle in the
    /// battle pose.
    /// </summary>
    public void EnterBattle()
    {
        this.fFightingTime = EXIT_BATTLE_TIME;
        if (!this.isInBattle)
        {
            if (this.militaryData.state == (int)STATE.IDLE)
            {
                this.ChangeState((int)STATE.IDLE, true);
            }

            this.isInBattle = true;
        }
    }

    /// <summary>
    /// Stops the countdown and leaves battle.
    /// </summary>
    public virtual void ExitBattle()
    {
        this.fFightingTime = -1;
        this.isInBattle = false;
    }

    public bool IsInBattle
    {
        get
        {
            return this.isInBattle;
        }
    }

    /// <summary>
    /// No range or no target gives true. Mechanism targets with a collider use the nearest point of
    /// their bounds. Role targets have their figure radius subtracted along the line: with range 3,
    /// a target 4 away with radius 1.2 counts as 2.8 away, so it is in range.
    /// </summary>
    public bool IsInAttackRadius()
    {
        if (this.fSkillRange <= 0 || this.targetObject == null)
        {
            return true;
        }

        // 陷阱类机关。
        if (this.targetObject.GetComponent<MechanismState>() != null && this.targetObject.collider != null)
        {
            // 取对方碰撞盒到自己位置的向量。
            return this.targetObject.collider.bounds.SqrDistance(this.trans.position) < this.fSkillRange * this.fSkillRange;
        }

        Vector3 goal = this.targetObject.transform.position;
        Vector3 dir = (goal - this.trans.position).normalized;

        // 靶子为人物时减去其人物半径。
        if (this.targetObject.GetComponent<MilitaryState>() != null)
        {
            goal -= dir * (this.targetObject.GetComponent<MilitaryState>().FigureRadius);
        }

        float dist = Vector3.SqrMagnitude(this.trans.position - goal);

        return dist <= fSkillRange * fSkillRange;
    }

    /// <summary>
    /// Uses the chase radius from militaryData; false without a target.
    /// </summary>
    public bool IsInChaseRadius()
    {
        if (this.targetObject == null)
        {
            return false;
        }

        float dist = Vector3.SqrMagnitude(this.trans.position - this.targetObject.transform.position);
        return dist <= this.militaryData.fChaseRadius * this.militaryData.fChaseRadius;
    }

    /// <summary>
    /// Returns on the first hostile living actor within radius, in dictionary order rather than the
    /// nearest, and registers it in hatred with 0. Mechanisms are checked only when no actor
    /// qualifies.
    /// </summary>
    public bool IsEnemyNear(float radius = 10)
    {
        if (Control.actorManager.allActorScript == null)
        {
            return false;
        }

        // 遍历可见玩家。
        foreach (IMonoBehaviour op in Control.actorManager.allActorScript.Values)
        {
            if (op is MilitaryState)
            {
                MilitaryState to = (MilitaryState)op;
                // 目标已经死亡。
                if (to.IsDead)
                {
                    continue;
                }
                long id = to.GetData().id;
                if (id == this.militaryData.id)
                {
                    continue;
                }

                // 不是友方。 
                if (this.TargetType(to.Camp) != -1)
                {
                    continue;
                }

                float dist = Vector3.SqrMagnitude(this.trans.position - to.GetPosition());
                // 在警戒范围内。
                if (dist <= radius * radius)
                {
                    //将作为自己的仇人。
                    this.ModifyHatred(id, 0);

                    return true;
                }
            }
        }

        // 取消对玩家的搜索暂时使用陷阱存储直接寻找陷阱。 
        foreach (MechanismState ms in MechanismManager.CollisionMechanisms)
        {
            if (ms == null || ms.collider == null)
            {
                continue;
            }

            // 不是敌方。
            if (this.TargetType(ms.Info.camp) != -1)
            {
                continue;
            }

            float dist = Vector3.SqrMagnitude(this.trans.position - ms.gameObject.transform.position);
            // 在警戒范围内。
            if (dist <= radius * radius)
            {
                //将作为自己的仇人。
                this.ModifyHatred(ms.Info.id, 0);

                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Cooldown per behaviour node. The first call records the start and returns false so the node
    /// runs, and calls within cdTime return true. The first call after expiry removes the entry and
    /// returns false, and the next call starts a new cooldown. With cdTime 5: 0 s false, 3 s true,
    /// 6 s false, 7 s false with a restart.
    /// </summary>
    public bool IsNodeInCdTime(BTNode node)
    {
        if (node == null)
        {
            return false;
        }

        if (node.cdTime > 0)
        {
            if (this.cdTimeDict.ContainsKey(node.id))
            {
                float time = this.cdTimeDict[node.id];
                if (Time.realtimeSinceStartup - time < node.cdTime)
                {
                    return true;
                }
                else
                {
                    this.cdTimeDict.Remove(node.id);
                }
            }
            else
            {
                this.cdTimeDict.Add(node.id, Time.realtimeSinceStartup);
            }
        }

        return false;
    }

    #endregion

    #region Controller Functions

    /// <summary>
    /// 角色巡逻。
    /// </summary>
    /// <param name="loop"></param>
    /// <returns></returns>
    public bool Patrol(int loop = 1)
    {
        // Returns to controller movement, then patrols the stored points from the last index.
        this.CheckIsCharacterMove();
        this.stateMachine.ChangeState(new PatrolStatus(this, this.militaryData.patrols, loop, this.iLastPatrolIndex));

        return true;
    }

    /// <summary>
    /// An index of 0 or below is not stored.
    /// </summary>
    public void SetCurrRoundStatus(bool complete, int patrolindex = -1)
    {
        this.isCompleteLastRound = complete;
        if (patrolindex > 0)
        {
            this.iLastPatrolIndex = patrolindex;
        }
    }

    public bool Guard()
    {
        return false;
    }

    /// <summary>
    /// With no hatred, the nearest enemy is searched. Fixed targets keep an existing target object;
    /// otherwise the top-hatred id is checked through SetTarget.
    /// </summary>
    public bool GetHatest()
    {
        if (this.lMaxHatred == -1)
        {
            return this.FindNearestEnemy();
        }

        if (this.strFixedTarget.Count > 0 && this.targetObject != null)
        {
            return true;
        }

        return this.SetTarget(this.lMaxHatred, true);
    }

    /// <summary>
    /// Uniform pick among the hatred keys; SetTarget makes the chosen id lMaxHatred.
    /// </summary>
    public bool RandomEnemyTarget()
    {
        if (this.hatred.Count < 1)
        {
            return false;
        }

        List<long> ids = new List<long>();
        foreach (long key in this.hatred.Keys)
        {
            ids.Add(key);
        }

        int randIndex = Random.Range(0, this.hatred.Count);
        this.SetTarget(ids[randIndex], false);
        ids.Clear();

        ids = null;

        return true;
    }

    /// <summary>
    /// Clears all hatred and the top id.
    /// </summary>
    public bool ResetHarted()
    {
        this.hatred.Clear();
        this.lMaxHatred = -1;
        return true;
    }

    /// <summary>
    /// Chases the target. A radius of 0 means the chase radius; a target beyond it is dropped and
    /// false is returned. A role that cannot move reports true without moving. An attackable
    /// mechanism on the mechanism layer between them, other than the target, clears all hatred.
    /// Otherwise an existing pursue status is reused, so the chase is not restarted on each call.
    /// </summary>
    public bool Pursue(float radius = 0)
    {
        if (this.targetObject != null)
        {
            if (radius == 0)
            {
                radius = this.militaryData.fChaseRadius;
            }

            float dist = Vector3.SqrMagnitude(this.trans.position - this.targetObject.transform.position);
            if (dist > radius * radius)
            {
                this.lTarget = -1;
                this.targetObject = null;
                return false;
            }


            if (!Mechanic.IsCanMove(this.militaryData.iMechanic))
            {
                return true;
            }

            // 检测是否有机关阻挡。
            Vector3 bulletOrg = this.trans.position + Vector3.up * this.character.height * 0.5f;
            Vector3 bulletEnd = this.targetObject.transform.position + Vector3.up * this.character.height * 0.5f;

            RaycastHit hit;
            if (Physics.Linecast(bulletOrg, bulletEnd, out hit, 1 << Config.LAYER_MECHANISM))
            {
                // 有其他机关阻挡。
                if (this.targetObject.gameObject.transform != hit.transform)
                {
                    MechanismState ms = hit.transform.GetComponentInChildren<MechanismState>();
                    if (ms != null && ms.IsCanBeAttack)
                    {
                        this.ResetHarted();
                        return true;
                    }
                }
            }

            PursueStatus pursueStatus = null;
            if (this.stateMachine.isInState(EStatus.EPursue))
            {
                pursueStatus = (PursueStatus)this.stateMachine.CurrentState;
            }
            else
            {
                pursueStatus = new PursueStatus(this);
                this.stateMachine.ChangeState(pursueStatus);
            }

            pursueStatus.Pursue(this.militaryData.id, this.targetObject, this.lTarget, this.fSkillRange);

            return true;
        }

        return false;
    }

    /// <summary>
    /// Default distance 5; squared distances are compared.
    /// </summary>
    public bool Follow(float distance = 5)
    {
        if (this.masterObject != null)
        {
            float dist = Vector3.SqrMagnitude(this.trans.position - this.masterObject.transform.position);
            if (dist > distance * distance)
            {
                this.stateMachine.ChangeState(new FollowStatus(this, this.lMaster));
                return true;
            }
        }

        return false;
    }

    public bool Provoke(int effectId)
    {
        Control.skillManager.AddVisualEffect(effectId, this.gameObject, EBlindType.EBlindNotFollow, 0, 0, null);
        return true;
    }

    /// <summary>
    /// Type 1 wanders around the target; other types wander around the current position.
    /// </summary>
    public bool Wander(int type = 0, float radius = 10)
    {
        Vector3 center = this.trans.position;
        if (type == 1 && this.targetObject != null)
        {
            center = this.targetObject.transform.position;
        }

        this.stateMachine.ChangeState(new WanderStatus(this, center, radius));
        return true;
    }

    /// <summary>
    /// A positive id blanks the text, so only explicit text is shown, for 2 seconds.
    /// </summary>
    public bool Chat(int id = -1, string chat = "")
    {
        if (id > 0)
        {
            chat = string.Empty;
        }

        if (chat != null && chat != string.Empty)
        {
            this.DrawText(chat, Color.white, 2);
        }

        return true;
    }

    // 选中技能，用于怪物。
    public virtual bool SelectSkill(int skill)
    {
        // Picks a skill only when it is known and ready, and stores its range for the range
        // checks.
        if (!this.ExistAndNotColdSkill(skill))
        {
            return false;
        }

        this.iSelectedSkill = skill;
        this.fSkillRange = Control.skillManager.GetSkillRange(skill);

        return true;
    }

    /// <summary>
    /// Uses the given attack or takes the first queued one; nothing happens when both are missing.
    /// The skill's cooldown restarts when the skill is known.
    /// </summary>
    public void Attack(AttackSync att, List<AttackSync> attQueue = null)
    {
        if (att == null)
        {
            if (attQueue == null || attQueue.Count <= 0)
            {
                return;
            }

            att = attQueue[0];
            attQueue.RemoveAt(0);
        }

        this.stateMachine.ChangeState(new AttackStatus(this, att, null));

        // 技能时间从服务器端给你的时间开始计算
        if (this.coldSkill.ContainsKey(att.iSkillId))
        {
            this.coldSkill[att.iSkillId] = Time.realtimeSinceStartup;
        }
    }

    /// <summary>
    /// Builds a local attack from the selected skill toward the target's ground position, with a
    /// random seed over the whole uint range. A dead role target returns true without attacking and
    /// keeps the selection; a live one is marked selected. The selection is cleared after
    /// launching. Without a skill or target, it returns true and does nothing.
    /// </summary>
    public bool Attack()
    {
        Skill skill = Control.skillManager.GetSkill(this.iSelectedSkill);
        if (skill != null && this.targetObject != null)
        {
            AttackSync attackData = new AttackSync();
            attackData.iSkillId = this.iSelectedSkill;
            attackData.skill = Skill.Clone(skill);
            attackData.lStartTime = 0;
            attackData.goalPos = new Vector2(this.targetObject.transform.position.x, this.targetObject.transform.position.z);
            attackData.iSeed = (uint)(UnityEngine.Random.value * uint.MaxValue);
            attackData.isSync = false;
            attackData.iAttackNumber = 1;

            if (this.militaryData.iBigType == (int)BaseObject.TYPE.PLAYER)
            {
                attackData.iEquipPos = ((PlayerState)this).SelectedSkillEquipPos;
            }

            MilitaryState ms = this.targetObject.GetComponent<MilitaryState>();
            if (ms != null)
            {
                if (ms.IsDead)
                {
                    return true;
                }
                else
                {
                    ms.SetSelected(true);
                }
            }

            this.Attack(attackData);

            // 技能时间从服务器端给你的时间开始计算
            if (this.coldSkill.ContainsKey(iSelectedSkill))
            {
                this.coldSkill[iSelectedSkill] = Time.realtimeSinceStartup;
            }

            this.iSelectedSkill = -1;
        }

        return true;
    }

    /// <summary>
    /// 角色逃跑，默认为当前对象距离追击范围的两倍时，身份变为孤怪。
    /// </summary>
    /// <returns></returns>
    public bool Escape()
    {
        // Passes the chase radius to the escape status.
        this.stateMachine.ChangeState(new EscapeStatus(this, this.militaryData.fChaseRadius));
        return true;
    }

    /// <summary>
    /// Passes the target, helper count, alert and chase radii and camp to the help status.
    /// </summary>
    public bool Forhelp(int number = 10)
    {
        this.stateMachine.ChangeState(new ForHelpStatus(this, this.lTarget, number, this.militaryData.fAlert,
             this.militaryData.fChaseRadius, this.militaryData.iCamp));
        return true;
    }

    public bool ForProtest()
    {
        this.stateMachine.ChangeState(new ForProtestStatus(this, this.militaryData.fAlert,
             this.militaryData.fChaseRadius, this.militaryData.iCamp));

        return true;
    }

    public bool Summon(int summonId, int actionId = -1, int flag = 0)
    {

        return true;
    }

    /// <summary>
    /// Acts only when the target is beyond skill range.
    /// </summary>
    public bool Dodge()
    {
        if (this.targetObject != null)
        {
            float dist = Vector3.SqrMagnitude(this.trans.position - this.targetObject.transform.position);
            if (dist > this.fSkillRange * this.fSkillRange)
            {
                this.stateMachine.ChangeState(new DodgeStatus(this, this.targetObject.transform.position, this.fSkillRange));
            }
        }

        return true;
    }

    /// <summary>
    /// Removes the role by queuing a chain-type death sync for its own id.
    /// </summary>
    public bool Dispper()
    {
        DeathSync death = new DeathSync();
        death.dieType = EDieType.Chain;
        death.lRoleId = this.militaryData.id;

        Control.actorManager.SetDeathSync(death);

        return true;
    }

    /// <summary>
    /// Battle idle for the given time.
    /// </summary>
    public bool CombatStandBy(int time = 0)
    {
        this.stateMachine.ChangeState(new IdleStatus(this, true, time));
        return true;
    }

    public bool IdleStandBy()
    {
        this.stateMachine.ChangeState(new IdleStatus(this, false, 0f));
        return true;
    }

    /// <summary>
    /// Stops waypoints first when moving; the pose follows the battle flag.
    /// </summary>
    public bool Idle(float time = 0)
    {
        if (this.militaryData.state == (int)STATE.MOVE)
        {
            this.StopDoWaypoint();
        }

        this.stateMachine.ChangeState(new IdleStatus(this, this.IsInBattle, time));
        return true;
    }

    /// <summary>
    /// Setters for SelectTarget's filters; each one returns true.
    /// </summary>
    public bool SetTargetRadius(float radius = 10)
    {
        this.fTargetRadius = radius;
        return true;
    }

    public bool SetTargetCamp(int camp = (int)BaseObject.CAMP.OPPOSITE)
    {
        this.iTargetCamp = camp;
        return true;
    }

    public bool SetTargetType(int type = 2)
    {
        this.iTargetType = type;
        return true;
    }

    public bool InCludeSelf(bool ok = true)
    {
        this.isIncludeSelf = ok;
        return true;
    }

    public bool IncludeDead(bool ok = true)
    {
        this.isIncludeDead = ok;
        return true;
    }

    public bool WithBuffer(int id)
    {
        this.iTargetBuffer = id;
        return true;
    }

    /// <summary>
    /// Gathers every role that passes the filters into allTargets. Dead roles and self are kept
    /// only when included. A role must be within fTargetRadius, have a camp exactly equal to
    /// iTargetCamp and, when iTargetBuffer is set, hold that buffer. The first role gathered
    /// becomes the target.
    /// </summary>
    public bool SelectTarget()
    {
        if (Control.actorManager.allActorScript == null)
        {
            return false;
        }

        this.allTargets.Clear();
        foreach (IMonoBehaviour op in Control.actorManager.allActorScript.Values)
        {
            MilitaryState ms = (MilitaryState)op;
            if (ms == null)
            {
                continue;
            }

            if (!this.isIncludeDead && ms.IsDead)
            {
                continue;
            }

            long id = ms.GetData().id;
            if (!this.isIncludeSelf && id == this.militaryData.id)
            {
                continue;
            }

            float dist = Vector3.SqrMagnitude(this.trans.position - ms.GetPosition());
            if (dist > fTargetRadius * fTargetRadius)
            {
                continue;
            }

            if (ms.Camp != this.iTargetCamp)
            {
                continue;
            }

            if (this.iTargetBuffer > 0 && !Control.bufferManager.IsRoleExistBuffer(id, this.iTargetBuffer))
            {
                continue;
            }

            this.allTargets.Add(id);
        }

        if (this.allTargets.Count > 0)
        {
            this.SetTarget(this.allTargets[0]);
        }

        return true;
    }

    /// <summary>
    /// The search radius is dis, or the alert radius when dis ≤ 0. A hostile living candidate must
    /// be within it both from this role and from enterBattlePos. The closest wins, ties going to
    /// the later one, and each improvement enters battle. Mechanisms are checked after actors and
    /// can still win. With no result, a fixed-position player role more than 1 unit from
    /// enterBattlePos walks back and reports true.
    /// </summary>
    public bool FindNearestEnemy(float dis = -1)
    {
        if (Control.actorManager.allActorScript == null)
        {
            return false;
        }

        float maxDist = dis * dis;
        if (dis <= 0)
        {
            maxDist = this.militaryData.fAlert * this.militaryData.fAlert;
        }

        long goal = -1;

        Vector3 curPos = this.trans.position;
        float minDist = maxDist;

        // 遍历可见玩家。
        foreach (IMonoBehaviour op in Control.actorManager.allActorScript.Values)
        {
            if (op is MilitaryState)
            {
                MilitaryState ms = (MilitaryState)op;
                // 目标已经死亡。
                if (ms.IsDead)
                {
                    continue;
                }

                long id = ms.GetData().id;
                if (id == this.militaryData.id)
                {
                    continue;
                }

                if (this.strFixedTarget.Count > 0)
                {
                    if (!this.strFixedTarget.Contains(ms.MyName))
                    {
                        continue;
                    }
                }

                // 不是敌方。 
                if (this.TargetType(ms.Camp) != -1)
                {
                    continue;
                }

                // 离出生点太远。
                if (Vector3.SqrMagnitude(this.enterBattlePos - ms.GetPosition()) > maxDist)
                {
                    continue;
                }

                float dist = Vector3.SqrMagnitude(curPos - ms.GetPosition());
                if (dist <= minDist)
                {
                    minDist = dist;
                    this.EnterBattle();
                    goal = id;
                }
            }
            else continue;
        }

        // 取消对玩家的搜索暂时使用陷阱存储直接寻找陷阱。 
        foreach (MechanismState ms in MechanismManager.CollisionMechanisms)
        {
            if (ms == null || ms.collider == null)
            {
                continue;
            }

            // 不是敌方。
            if (this.TargetType(ms.Info.camp) != -1)
            {
                continue;
            }

            if (this.strFixedTarget.Count > 0)
            {
                if (!this.strFixedTarget.Contains(ms.name))
                {
                    continue;
                }
            }

            // 离出生点太远。
            if (Vector3.SqrMagnitude(this.enterBattlePos - ms.gameObject.transform.position) > maxDist)
            {
                continue;
            }

            float dist = Vector3.SqrMagnitude(curPos - ms.gameObject.transform.position);
            if (dist <= minDist)
            {
                minDist = dist;
                this.EnterBattle();
                goal = ms.MechanismData.id;
            }
        }

        if (goal != -1)
        {
            this.SetTarget(goal, false);
            return true;
        }

        if (this is PlayerState && Vector3.SqrMagnitude(this.trans.position - this.enterBattlePos) > 1.0f
            && this.isFixedPos)
        {
            ((PlayerState)this).DoWaypoint(this.enterBattlePos);
            return true;
        }

        return false;
    }

    /// <summary>
    /// Counts up to target. A new index opens at 1, or closes at -1 when target is 1, and a closed
    /// counter fails. Otherwise each call passes and increments until the count exceeds target;
    /// with target 3 the first four calls pass and the fifth fails.
    /// </summary>
    public bool Counter(int index, int target)
    {
        if (this.counterDict.ContainsKey(index))
        {
            int num = this.counterDict[index];
            if (num == -1)
            {
                return false;
            }

            if (num > target)
            {
                return false;
            }
            else
            {
                num++;
                this.counterDict[index] = num;
            }
        }
        else
        {
            if (target == 1)
            {
                this.counterDict.Add(index, -1);
            }
            else
            {
                this.counterDict.Add(index, 1);
            }
        }

        return true;
    }

    /// <summary>
    /// Creates a closed counter only when the index is absent.
    /// </summary>
    public bool InitCounter(int index)
    {
        if (this.counterDict.ContainsKey(index))
        {
            return false;
        }

        this.counterDict[index] = -1;

        return true;
    }

    /// <summary>
    /// Open counters go back to 0 and closed ones stay closed; with target 3, a reset counter again
    /// passes four calls.
    /// </summary>
    public bool ResetCounter()
    {
        foreach (int i in new List<int>(this.counterDict.Keys))
        {
            int num = this.counterDict[i];
            if (num != -1)
            {
                counterDict[i] = 0;
            }
        }

        return true;
    }

    /// <summary>
    /// Drops the entry, and also the target object if this id was the target. If it was the top id,
    /// the highest remaining entry above -1 becomes the top, or -1 stays when none remains.
    /// </summary>
    public void RemoveHatred(long role)
    {
        if (this.hatred.ContainsKey(role))
        {
            this.hatred.Remove(role);
            if (role == this.lTarget)
            {
                this.targetObject = null;
            }
        }

        if (role == this.lMaxHatred)
        {
            this.lMaxHatred = -1;
            int temp = -1;

            if (this.hatred.Count < 1)
            {
                return;
            }

            foreach (long key in this.hatred.Keys)
            {
                if (this.hatred[key] > temp)
                {
                    temp = this.hatred[key];
                    this.lMaxHatred = key;
                }
            }
        }
    }

    /// <summary>
    /// Adds hatred. A new entry on a player role triggers an alert, with the boss flag set for a
    /// monster whose small type is exactly BOSS. The top id moves to cast when the stored top is
    /// missing or cast is strictly higher: with A at 50 on top, B reaching 60 becomes the top,
    /// while B at 50 does not.
    /// </summary>
    public void ModifyHatred(long cast, int hatre)
    {
        if (!this.hatred.ContainsKey(cast))
        {
            this.hatred.Add(cast, hatre);
            if (this is PlayerState)
            {
                ((PlayerState)this).TriggerAlert(cast, this.militaryData.iBigType == (int)BaseObject.TYPE.MONSTER
                    && this.militaryData.iSmallType == (int)BaseObject.MONSTER.BOSS, true);
            }
        }
        else
        {
            this.hatred[cast] += hatre;
        }

        if (!this.hatred.ContainsKey(this.lMaxHatred))
        {
            this.lMaxHatred = cast;
        }
        else
        {
            if (this.hatred[cast] > this.hatred[this.lMaxHatred])
            {
                this.lMaxHatred = cast;
            }
        }
    }

    #endregion

    #region State System

    /// <summary>
    /// 标记当前人物是否具有血量/血条。
    /// </summary>
    /// <param name="state"></param>
    /// <returns></returns>
    public static bool HadHpAttribute(MilitaryState state)
    {
        // Mounts and catchable pets have no hp bar.
        if (state is MountState || state is PetForCatch)
        {
            return false;
        }

        return true;
    }

    #endregion
}
