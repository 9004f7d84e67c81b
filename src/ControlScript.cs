/*
 * Collects three kinds of game-client code. Several EventTimer subclasses each override OnTimeUp
 * so that, when the timer manager fires them, they update state held by the static Control
 * managers (buffs, item expiry, stamina, online rewards, heartbeat, cooldowns, flashing UI icons).
 * A set of Unity MonoBehaviour components drive visual effects each frame: timed self-destruction,
 * facing the camera, particle emission and size, renderer visibility, curve-driven clips and UV
 * rotation or sprite-sheet animation. GM, GMGroup and GMItem are plain containers that form a
 * two-level list of groups and items.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using UnityEngine;
using Object = UnityEngine.Object;

/// <summary>
/// Timer that fires when a timed buff's use period ends. For the XiuXingKa buff it either consumes
/// the buff straight away or, while a scene is loading, postpones itself by rebuilding that buff's
/// timers.
/// </summary>
public class PropsBufferUseTimeEvent : EventTimer
{
    /// <summary>
    /// Stays at the enum's default value until SetBufferData is called, so callers set it right
    /// after construction.
    /// </summary>
    PackageManager.emumBufferBigType iBuffType;
    
    public PropsBufferUseTimeEvent(int endTime, bool isRemove) : base(endTime, isRemove) 
    {
    }

    public override void OnTimeUp()
    {

        if (iBuffType == PackageManager.emumBufferBigType.XiuXingKa)
        {
            if (Control.sceneManager.isLoadingScene())
            {
                // Length of the postponement in timer units, used both as extra remaining time and
                // as the retry interval.
                int delay = 15;

                if (Control.packageManager.PropsBufferList == null)
                    return;

                // Acts only on the first buffer entry of the matching type, because of the break
                // below.
                for (int i = 0; i < Control.packageManager.PropsBufferList.Count; i++)
                {
                    if (Control.packageManager.PropsBufferList[i].iBufferType == iBuffType)
                    {
                        if (Control.packageManager.PropsBufferList[i].leftTimeEvent != null)
                        {
                            // Keeps the unused time and adds the delay so the postponement costs
                            // the player nothing. Example: 100 units left gives iLeftTime = 115.
                            // The old timer is deleted after its time is read.
                            Control.packageManager.PropsBufferList[i].iLeftTime = Control.packageManager.PropsBufferList[i].leftTimeEvent.GetSurplusTime() + delay;
                            Control.eventTimerManager.Del(Control.packageManager.PropsBufferList[i].leftTimeEvent);
                        }

                        // If there was no left-time event, iLeftTime keeps its stored value and
                        // the new timer starts from it.
                        Control.packageManager.PropsBufferList[i].leftTimeEvent = new PropsBufferLeftTimeEvent(Control.packageManager.PropsBufferList[i].iLeftTime, true);
                        Control.packageManager.PropsBufferList[i].leftTimeEvent.SetBuffData(iBuffType);
                        Control.eventTimerManager.Add(Control.packageManager.PropsBufferList[i].leftTimeEvent);

                        if (Control.packageManager.PropsBufferList[i].useTimeEvent != null)
                        {
                            Control.eventTimerManager.Del(Control.packageManager.PropsBufferList[i].useTimeEvent);
                        }

                        // Schedules a fresh copy of this event 15 units later, so the check
                        // repeats until loading ends. Any old use timer is deleted first so only
                        // one is pending.
                        Control.packageManager.PropsBufferList[i].useTimeEvent = new PropsBufferUseTimeEvent(delay, true);
                        Control.packageManager.PropsBufferList[i].useTimeEvent.SetBufferData(iBuffType);
                        Control.eventTimerManager.Add(Control.packageManager.PropsBufferList[i].useTimeEvent);

                        break;
                    }
                }
            }
            else
            {
                // Outside scene loading, the buff is applied at once through the package manager.
                Control.packageManager.UseDaZuoExp(true, null);
            }
        }

    }

    public void SetBufferData(PackageManager.emumBufferBigType buffType)
    {
        iBuffType = buffType;
    }
}
/// <summary>
/// Timer that reports an item's time limit running out, identified by its server item id.
/// </summary>
public class PropsLimitTimeEvent : EventTimer
{
    private long lpropsGuid; //服务器道具唯一id

    public PropsLimitTimeEvent(int endTime, bool isRemove)
        : base(endTime, isRemove)
    {
    }

    public override void OnTimeUp()
    {
        // A guid of -1 means no item is attached, so nothing is reported.
        if (lpropsGuid == -1)
            return;
        Control.packageManager.PropsTimeOut(true, lpropsGuid, null);
      
    }

    public void SetPropsGuid(long guid)
    {
        lpropsGuid = guid;
    }
}
/// <summary>
/// Timer that asks the player manager to refresh stamina when it fires.
/// </summary>
public class RefreshTiliEvent : EventTimer
{
    public RefreshTiliEvent(int endTime, bool isRemove)
        : base(endTime, isRemove)
    {
    }

    public override void OnTimeUp()
    {
        Control.playerManager.HandleRefreshTili(true, null);
    }
}
/// <summary>
/// Timer that hands work to resultSyncManager.Process each time it fires.
/// </summary>
public class ResultSyncTimer : EventTimer
{
    public ResultSyncTimer(int endTime, bool isRemove)
        : base(endTime, isRemove)
    {
    }
    public override void OnTimeUp()
    {
        Control.resultSyncManager.Process();
    }
}
/// <summary>
/// Timer that marks one online-reward round as ready when its waiting time has passed.
/// </summary>
public class RewardOnLineTimeEvent : EventTimer
{
    /// <summary>
    /// Round number matched against OnLineAwardManager.aOnLineRewards entries. It is set through
    /// SetRewardData.
    /// </summary>
    private int iRound;

    public RewardOnLineTimeEvent(int endTime, bool isRemove)
        : base(endTime, isRemove)
    {
    }

    public override void OnTimeUp()
    {
        if (OnLineAwardManager.aOnLineRewards == null)
            return;

        for (int i = 0; i < OnLineAwardManager.aOnLineRewards.Length; i++)
        {
            // Only the first reward with this round is updated.
            if (OnLineAwardManager.aOnLineRewards[i].iOnLineRound == iRound)
            {
                // Clears the countdown, raises iFlag to 1 and drops the reference to this finished
                // timer.
                OnLineAwardManager.aOnLineRewards[i].iOnLineLeftTime = 0;
                OnLineAwardManager.aOnLineRewards[i].iFlag = 1;
                OnLineAwardManager.aOnLineRewards[i].leftTimeEvent = null;

                // Makes the reward button flash in the fight GUI.
                Control.fightGUI.HandleMultiTwinkler(FightGUI.Func.jiangli, true, 1);

                break;
            }
        }

        // Runs even when no round matched, so timing moves on to the current round. It is skipped
        // only when the reward array is null.
        Control.onLineAwardManager.SetCurRoundTiming();
    }

    public void SetRewardData(int iRound)
    {
        this.iRound = iRound;
    }
}
/// <summary>
/// Timer that sends a heartbeat packet through the message handler.
/// </summary>
public class SendHeartPacketEvent : EventTimer
{
    public SendHeartPacketEvent(int endTime, bool isRemove)
        : base(endTime, isRemove)
    {
        this.isDonnotDel = true;
    }

    public override void OnTimeUp()
    {
        // No packet is sent while Control.messageHandler is null.
        if (Control.messageHandler != null)
        {
            Control.messageHandler.HeardPacket();
        }
    }
}
/// <summary>
/// Timer that ends the seven-star event for the scene number given at construction.
/// </summary>
public class SevenStarTimeEvent:EventTimer
{
    private int iScene;

    public SevenStarTimeEvent(int endTime,bool isRemove,int scene):base(endTime,isRemove)
    {
        this.iScene = scene;
    }
    public override void OnTimeUp()
    {
        Control.sevenStarManager.EndSevenStar(iScene);
    }
}
/// <summary>
/// Timer that clears both spirit cooldown fields to zero when it fires.
/// </summary>
public class SpiritTimer : EventTimer
{
    public SpiritTimer(int endTime, bool isRemove)
        : base(endTime, isRemove)
    {
    }

    public override void OnTimeUp()
    {
        Control.spiritManager.cool_down_time = 0;
        Control.spiritManager.cool_down_lock = 0;
    }
}
/// <summary>
/// Timer that starts flashing an activity icon. When it has a duration, it also schedules the
/// matching StopActiviteTimer.
/// </summary>
public class StartActiviteTimer : EventTimer
{
    private FightGUI.Func func;
    /// <summary>
    /// Flashing time in timer units. Zero or below means no stop timer is created.
    /// </summary>
    private int chixushijian;

    public StartActiviteTimer(int endTime, bool isRemove,FightGUI.Func func,int chixushijian)
        : base(endTime, isRemove)
    {
        this.func = func;
        this.chixushijian = chixushijian;
    }

    public override void OnTimeUp()
    {
        Control.fightGUI.HandleSingleTwinkler(func);
        if (chixushijian > 0)
        {
            StopActiviteTimer timer = new StopActiviteTimer(chixushijian, true,func);
            Control.eventTimerManager.Add(timer);
            // The stop timer goes to both the event timer manager and the schedule helper's
            // timer_list.
            Control.scheduleHelperManager.timer_list.Add(timer);
        }
    }
}
/// <summary>
/// Timer that switches off the flashing flag for one FightGUI function.
/// </summary>
public class StopActiviteTimer : EventTimer
{
    private FightGUI.Func func;

    public StopActiviteTimer(int endTime, bool isRemove, FightGUI.Func func)
        : base(endTime, isRemove)
    {
        this.func = func;
    }

    public override void OnTimeUp()
    {
        // Writes false only when the flag is currently set.
        if (Control.fightGUI.singleTwinklers[func])
        {
            Control.fightGUI.singleTwinklers[func] = false;
        }
    }
}
/// <summary>
/// Timer that sets the static PackageManager.isCanUseMedicine flag back to true.
/// </summary>
public class UseMedicineTimeEvent : EventTimer
{
    public UseMedicineTimeEvent(int endTime, bool isRemove)
        : base(endTime, isRemove)
    {
    }
    public override void OnTimeUp()
    {
        PackageManager.isCanUseMedicine = true;
    }
}
/// <summary>
/// Destroys its GameObject once a countdown in seconds reaches zero. A duration of -1 means it
/// never runs out.
/// </summary>
public class AutoDestroy : MonoBehaviour
{

    // Use this for initialization
    public bool isStartAtBegin = true;
    public float duration = -1f;

    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        // Counting is paused while isStartAtBegin is false.
        if (!isStartAtBegin)
        {
            return;
        }
        if (duration == -1f)
            return;

        // Counts down in real frame time. Example: duration 2 at 60 fps destroys the object after
        // about 120 frames.
        duration -= Time.deltaTime;
        if (duration <= 0f)
        {
            Destroy(gameObject);
        }
    }

    /// <summary>
    /// Arms the countdown with a new lifetime. A value of -1 is ignored, so neither the current
    /// duration nor the start flag changes.
    /// </summary>
    public void SetDuration(float life)
    {
        if (life == -1f)
            return;

        duration = life;
        isStartAtBegin = true;
    }
}
/// <summary>
/// Turns this object toward the main camera every frame, in the way chosen by followMode.
/// </summary>
public class FollowCamera : MonoBehaviour
{

    public enum FollowMode
    {
        Billboard,
        XZ_Y,
        VerticalBillboard,
        EFFFF,
        Efaf,
    }

    public FollowMode followMode;

    private Transform cameraToLookAt;
    private Transform trans;

    // Use this for initialization
    void Start()
    {
        trans = transform;

        // Without a main camera the component removes itself, and Update then has nothing to
        // follow.
        if (!Camera.main)
        {
            Destroy(this);
        }
        else
        {
            cameraToLookAt = Camera.main.transform;
        }
    }

    // Update is called once per frame
    void Update()
    {
        // Also covers the camera being destroyed later.
        if (!cameraToLookAt)
        {
            return;
        }

        switch (followMode)
        {
            case FollowMode.Billboard:
                trans.LookAt(cameraToLookAt.position);
                break;

            case FollowMode.XZ_Y:
                // Target uses this object's own height, so it only turns around the vertical axis.
                Vector3 dest = new Vector3(cameraToLookAt.position.x, trans.position.y, cameraToLookAt.position.z);
                trans.LookAt(dest);
                break;

            case FollowMode.VerticalBillboard:
                trans.LookAt(cameraToLookAt, Vector3.zero);
                break;

            case FollowMode.EFFFF:
                Vector3 ls = cameraToLookAt.position - trans.position;
                ls.y = trans.position.y;
                Quaternion rot = Quaternion.LookRotation(ls, Vector3.up);
                trans.rotation = rot;
                break;
        }
    }
}
/// <summary>
/// Draws a "Click" button that clones every prefab in the list at that prefab's own position and
/// rotation.
/// </summary>
public class Look : MonoBehaviour {

    public GameObject[] prefabs;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    void OnGUI()
    {
        if (GUI.Button(new Rect(10, 10, 60, 30), "Click"))
        {
            if (prefabs != null && prefabs.Length > 0)
            {
                foreach (GameObject prefab in prefabs)
                {
                    Instantiate(prefab, prefab.transform.position, prefab.transform.rotation);
                }
            }
        }
    }
}
/// <summary>
/// Right-mouse-button viewer. It either moves the object along its local Z axis or rotates it with
/// mouse movement.
/// </summary>
public class MouseLook : MonoBehaviour {

    public bool isMove = false;
    public Transform target;
    public float xSpeed = 2;
    public float ySpeed = 2;

    // Use this for initialization
    void Awake()
    {
        // Faces the target once at startup; later updates do not track it.
        if (target != null)
        {
            transform.LookAt(target);
        }
    }

    // Update is called once per frame
    void Update()
    {
        //鼠标控制观察点的位置和方向
        if (Input.GetMouseButton(1))
        {
            if (isMove)
            {
                // Vertical mouse movement pushes the object forward or back along its facing
                // direction.
                transform.Translate(0, 0, Input.GetAxis("Mouse Y"));
            }
            else
            {
                float rotationYAxis = Input.GetAxis("Mouse X") * xSpeed;
                float rotationXAxis = Input.GetAxis("Mouse Y") * ySpeed;
                // Mouse Y gives pitch and mouse X gives yaw, each scaled by its speed.
                transform.Rotate(rotationXAxis, rotationYAxis, 0);
            }
        }
    }
}
/// <summary>
/// Controls a legacy particle emitter: it delays the start, optionally stops after a duration, and
/// can take over particle size from the ParticleAnimator.
/// </summary>
public class ParticleControl : MonoBehaviour
{
    public bool isOneShot = false;
    public bool isControlSize = false;
    public float startTime;

    public float firstSizeGrow;
    public float firstGrowTime;
    public float secondSizeGrow;
    public float secondGrowTime;

    /// <summary>
    /// Emission time in seconds. It counts only while continuous emission is on, and -1 means
    /// unlimited.
    /// </summary>
    public float duration = -1f;

    private ParticleAnimator particleAnimator;

    // Use this for initialization
    void Awake()
    {
        particleAnimator = GetComponent<ParticleAnimator>();
        // Emission is held off here and turned on later by the Emitter coroutine after startTime.
        particleEmitter.emit = false;
        StartCoroutine(Emitter());
    }

    // Update is called once per frame
    void Update()
    {
        // Also skips one-shot mode, where emit stays false, so duration has no effect there.
        if (!particleEmitter.emit)
            return;
        if (duration == -1f)
            return;

        duration -= Time.deltaTime;
        if (duration <= 0f)
        {
            particleEmitter.emit = false;
        }
    }

    void LateUpdate()
    {
        if (!isControlSize)
            return;

        // The array is a copy of particle structs, so changes apply only when it is written back
        // at the end.
        Particle[] particles = particleEmitter.particles;

        for (int i = 0; i < particles.Length; i++)
        {
            // Energy counts down from startEnergy, so this branch covers the first firstGrowTime
            // seconds of each particle's life.
            if (particles[i].energy > particles[i].startEnergy - firstGrowTime)
            {
                // Rate is chosen so the size reaches firstSizeGrow in firstGrowTime. Example: 2
                // over 0.5 s is 4 per second, about 0.067 per frame at 60 fps.
                float sizeGrow = Time.deltaTime * (firstSizeGrow / firstGrowTime);
                // Shrinks once the size is above the target instead of clamping, so the size
                // wobbles around the target.
                sizeGrow = particles[i].size > firstSizeGrow ? -sizeGrow : sizeGrow;
                particles[i].size += sizeGrow;
            }
            else
            {
                // After the first phase, the size moves toward secondSizeGrow at
                // secondSizeGrow/secondGrowTime per second.
                float sizeGrow = Time.deltaTime * (secondSizeGrow / secondGrowTime);
                sizeGrow = particles[i].size > secondSizeGrow ? -sizeGrow : sizeGrow;
                particles[i].size += sizeGrow;
            }
        }

        particleEmitter.particles = particles;
    }

    /// <summary>
    /// Waits startTime seconds, then either emits one burst or switches on continuous emission.
    /// </summary>
    IEnumerator Emitter()
    {
        yield return new WaitForSeconds(startTime);

        if (isOneShot)
        {
            particleEmitter.Emit();
        }
        else
        {
            particleEmitter.emit = true;
        }

        if (isControlSize)
        {
            // Turns off the animator's own growth so that only LateUpdate changes particle size.
            particleAnimator.sizeGrow = 0;
        }
    }

}
/// <summary>
/// Hides the renderer at start, shows it after startTime seconds, and hides it again duration
/// seconds later.
/// </summary>
public class ShowControl : MonoBehaviour 
{
    public float startTime;
    public float duration;

	// Use this for initialization
	void Start () 
    {
        renderer.enabled = false;
        StartCoroutine("Visible");
	}
	
	// Update is called once per frame
	void Update () 
    {
	}

    IEnumerator Visible()
    {
        yield return new WaitForSeconds(startTime);
        // The hide countdown starts when the object becomes visible, so duration is measured from
        // that point.
        StartCoroutine("NotVisible");
        renderer.enabled = true;
    }


    IEnumerator NotVisible()
    {
        yield return new WaitForSeconds(duration);
        renderer.enabled = false;
    }
}
/// <summary>
/// Builds a legacy animation clip from simple linear curves set in the inspector and plays it on
/// the required Animation component.
/// </summary>
[RequireComponent(typeof(Animation))]
public class SimpleCurveAnimation : MonoBehaviour 
{

    public enum EAffectAttr
    {
        ETransform = 0,
        EMaterial = 1,

    }

    public enum EProperty
    {
        localPosition,
        localRotation,
        localScale,
        MainColor,
        Color,
        TintColor,
        SpecColor,
        MainTex,
        BumpMap,
        Cube,

    }

    public enum EVariable
    {
        x, y, z, w,
        r, g, b, a,
        rotation, offset, scale,
        Null,

    }

    [System.Serializable]
    public class SimpleCurve
    {
        public EAffectAttr affectAttr = EAffectAttr.ETransform;
        public EProperty property;
        public EVariable fVariable;
        public EVariable sVariable = EVariable.Null;
        public float startTime;
        public float startValue;
        public float endTime;
        public float endValue;
        /// <summary>
        /// Extra keys added after the start and end keys. The array must be non-null, because
        /// InitCure reads its Length.
        /// </summary>
        public Key[] moreKeys;
    }

    [System.Serializable]
    public class Key
    {
        public float time;
        public float value;
    }

    public SimpleCurve[] simpleCurves;

    private AnimationClip materialClip;


    public WrapMode wrapMode = WrapMode.Loop;

	// Use this for initialization
	void Start () 
    {
        // Uses the component's existing clip if there is one. Only a newly created clip gets
        // wrapMode applied.
        materialClip = animation.clip;
        if (materialClip == null)
        {
            materialClip = new AnimationClip();
            materialClip.name = "SimpleCurveClip";
            materialClip.wrapMode = wrapMode;
            animation.AddClip(materialClip, materialClip.name);
        }


        // Curves must be set before Play so that the clip contains them.
        InitCure();

        animation.Play(materialClip.name);

	}
	
	// Update is called once per frame
	void Update () 
    {
	}


    /// <summary>
    /// Turns each SimpleCurve into an AnimationCurve and attaches it to the clip under a property
    /// path built from the enum names.
    /// </summary>
    void InitCure()
    {
        if (simpleCurves.Length <= 0)
            return;

        foreach (SimpleCurve simCurve in simpleCurves)
        {

            // Straight line between (startTime, startValue) and (endTime, endValue).
            AnimationCurve curve = AnimationCurve.Linear(simCurve.startTime, simCurve.startValue, simCurve.endTime, simCurve.endValue);

            if(simCurve.moreKeys.Length >0)
            {
                for (int i = 0; i < simCurve.moreKeys.Length; i++)
                {
                    curve.AddKey(simCurve.moreKeys[i].time, simCurve.moreKeys[i].value);
                }
            }


            switch (simCurve.affectAttr)
            {
                case EAffectAttr.ETransform:
                    // Example: localPosition with x gives the path "localPosition.x" on Transform.
                    string pathT = simCurve.property.ToString() + "." + simCurve.fVariable.ToString();
                    // An empty relative path targets this GameObject itself.
                    materialClip.SetCurve(string.Empty, typeof(Transform), pathT, curve);
                    break;

                case EAffectAttr.EMaterial:
                     // Material property names get a leading underscore. Example: TintColor with a
                     // gives "_TintColor.a".
                     string pathM = "_" + simCurve.property.ToString() + "." + simCurve.fVariable.ToString();
                     if (simCurve.fVariable == EVariable.offset || simCurve.fVariable == EVariable.scale)
                     {
                         // Offset and scale need one more component. Example: MainTex, offset, x
                         // gives "_MainTex.offset.x".
                         pathM += "." + simCurve.sVariable.ToString();
                     }
                     materialClip.SetCurve(string.Empty, typeof(Material), pathM, curve);
                    break;
            }
        }
    }


}
/// <summary>
/// Changes the mesh UVs once at start according to the chosen mode. The remapped UVs are applied to
/// the mesh instance returned by MeshFilter.mesh.
/// </summary>
public class UVRotate : MonoBehaviour {

    public enum RotationMode
    {
        ENull = 0,
        E90 = 1,
        E180 = 2,
        E270 = 3
    }

    public RotationMode rotation = RotationMode.ENull;
    private Mesh myMesh;

	// Use this for initialization
	void Start () {
        myMesh = GetComponent<MeshFilter>().mesh;
        Vector2[] uvs = myMesh.uv;

        switch(rotation)
        {
            case RotationMode.ENull:
                break;

            case RotationMode.E90:
                for (int i = 0; i < uvs.Length; i++)
                {
                    // Swaps u and v. Example: (0.2, 0.3) becomes (0.3, 0.2).
                    uvs[i] = new Vector2(uvs[i].y, uvs[i].x);
                }
                break;

            case RotationMode.E180:
                for (int i = 0; i < uvs.Length; i++)
                {
                    // Mirrors both axes. Example: (0.2, 0.3) becomes (0.8, 0.7).
                    uvs[i] = new Vector2(1f - uvs[i].x, 1f - uvs[i].y);
                }
                break;

            case RotationMode.E270:
                for (int i = 0; i < uvs.Length; i++)
                {
                    // Swaps and mirrors. Example: (0.2, 0.3) becomes (0.7, 0.8).
                    uvs[i] = new Vector2(1f - uvs[i].y, 1f - uvs[i].x);
                }
                break;
        }

        myMesh.uv = uvs;
	}

	
	// Update is called once per frame
	void Update () 
    {
	
	}
}
/// <summary>
/// Animates the main texture's offset in one of two ways: stepping through a sprite sheet of
/// uvAnimationTileX by uvAnimationTileY tiles, or, for a single tile, scrolling along U. Either way
/// it can play once or loop after an optional delay.
/// </summary>
public class UvAnimation : MonoBehaviour
{
    public enum RotationMode
    {
        ENull = 0,
        E90 = 1,
        E180 = 2,
        E270 = 3
    }

    public enum PlayMode
    {
        Once = 0,
        Loop = 1,
    }

    public RotationMode rotation = RotationMode.ENull;
    public PlayMode playMode = PlayMode.Once;
    public float delay = 0f;
    /// <summary>
    /// Keeps the original delay, because the delay field itself is counted down in Update.
    /// </summary>
    private float fDelay = 0f;

    private bool isFinish = false;
    /// <summary>
    /// True when there is more than one tile, which selects frame stepping instead of scrolling.
    /// </summary>
    private bool isGrid = false;

    private Mesh myMesh;
    private float fStartTime;

    public int uvAnimationTileX = 1; //Here you can define the amounts of frames in x and y axis of your spritesheet
    public int uvAnimationTileY = 1; //Here you can define the amounts of frames in x and y axis of your spritesheet
    public float framesPerSecond = 10.0f;
    public float offsetSpeed = 0.03f;

    Vector2 size = Vector2.zero;
    Vector2 offset = Vector2.zero;

    /// <summary>
    /// Current U offset for scrolling mode. It runs from 1 down past 0.
    /// </summary>
    float step = 1f;

    void Awake()
    {
        fDelay = delay;
        //Set the tilesize for example like 1/4 if you need 4 tiles on your uv texture
        size = new Vector2(1.0f / uvAnimationTileX, 1.0f / uvAnimationTileY);

        //Allocate TextureSize
        renderer.material.SetTextureScale("_MainTex", size);

        //判断是否是序列UV
        isGrid = uvAnimationTileX > 1 || uvAnimationTileY > 1;


        //初始化UV旋转
        MeshFilter meshFilter = GetComponent<MeshFilter>();
        if (meshFilter)
        {
            myMesh = meshFilter.mesh;
        }
        if (myMesh)
        {
            Vector2[] uvs = myMesh.uv;

            switch (rotation)
            {
                case RotationMode.ENull:
                    break;

                case RotationMode.E90:
                    for (int i = 0; i < uvs.Length; i++)
                    {
                        uvs[i] = new Vector2(uvs[i].y, uvs[i].x);
                    }
                    break;

                case RotationMode.E180:
                    for (int i = 0; i < uvs.Length; i++)
                    {
                        uvs[i] = new Vector2(1f - uvs[i].x, 1f - uvs[i].y);
                    }
                    break;

                case RotationMode.E270:
                    for (int i = 0; i < uvs.Length; i++)
                    {
                        uvs[i] = new Vector2(1f - uvs[i].y, 1f - uvs[i].x);
                    }
                    break;
            }

            myMesh.uv = uvs;

        }

        if (delay > 0f)
        {
            // While waiting, and after a single play ends, the offset is held at (-1, 0).
            renderer.material.SetTextureOffset("_MainTex", new Vector2(-1,0));
        }

        //记录起始时间
        fStartTime = Time.time;
    }

    void Update()
    {

        delay -= Time.deltaTime;
        if (delay > 0f || isFinish)
        {
            renderer.material.SetTextureOffset("_MainTex", new Vector2(-1, 0));
            return;
        }

        if (isGrid)
        {
            // Frame number from time elapsed since Awake minus the original delay. Example: 0.35 s
            // at 10 fps gives frame 3.
            int index = (int)((Time.time - fStartTime - fDelay) * framesPerSecond);

            // Finishes once the last frame is reached. That frame is still drawn in this update,
            // and the offset is held from the next update on. Example: 4x4 tiles finish at index
            // 15.
            if (playMode == PlayMode.Once && index > uvAnimationTileX * uvAnimationTileY - 2)
            {
                isFinish = true;
            }

            //repeat when exhausting all frames
            index = index % (uvAnimationTileX * uvAnimationTileY);

            // Size of every tile
            int u = index % uvAnimationTileX;
            // Rows are counted from the top of the texture, hence the flipped V below. Example:
            // 4x4 tiles with index 5 give u 1, v 1 and offset (0.25, 0.5).
            int v = index / uvAnimationTileX;

            offset = new Vector2(u * size.x, (1.0f - size.y) - v * size.y);
        }
        else
        {
            switch (playMode)
            {
                case PlayMode.Once:
                    if (step < 0f)
                    {
                        isFinish = true;
                        // The reset step is still drawn once in this update before finishing takes
                        // effect.
                        step = 1f;
                    }
                    break;
                case PlayMode.Loop:
                    if (step < 0f)
                    {
                        step = 1f;
                    }
                    break;
                default:
                    break;
            }

            offset = new Vector2(step, 0);
            // Moves a fixed amount per rendered frame, not per second, so scrolling speed depends
            // on frame rate.
            step -= offsetSpeed;
        }

        renderer.material.SetTextureOffset("_MainTex", offset);

    }

}
/// <summary>
/// Root container of GM groups. The list starts empty, so callers can add to it without a null
/// check.
/// </summary>
public class GM
{
    public List<GMGroup> GMGroupList;

    public GM()
    {
        this.GMGroupList = new List<GMGroup>();
    }
}


/// <summary>
/// A GM group with an id, a name and its items. The item list starts empty.
/// </summary>
public class GMGroup
{
    public int id;
    public string name;
    public List<GMItem> GMItemList;

    public GMGroup()
    {
        this.GMItemList = new List<GMItem>();
    }
}

/// <summary>
/// One GM entry. Its text fields (format, function name, parameters and result description) are
/// held as plain strings.
/// </summary>
public class GMItem
{
    public int id;
    public string name;
    public string name_desc;//格式化后的显示汉字
    public string format;
    public string func;
    public string param;
    public string ret_desc;
    
    public GMItem()
    {
       
    }
}
