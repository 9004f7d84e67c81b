/*
 * Queues camera animation steps and plays them one at a time from Update, and separately shakes
 * the main camera with a sine offset. Each public PlayAnimation, MoveCamera and CutCamera overload
 * builds a CameraStep and enqueues it. A step holds a downloaded asset to instantiate later, a
 * caller-supplied object, or a new GameObject carrying CameraRoam or CameraCut. UpdateAnimations
 * takes the next step only when none is current, starts it or waits for its asset, keeps attached
 * objects on their target, and calls StopCurrent once the animation reports IsDone. Shake state
 * lives in the shack* fields set by playShake; within this class, Shacking runs from LateUpdate
 * only when isForceShock is set.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class CameraAnimationManager : MonoBehaviour
{
    /// <summary>
    /// A needLoad step has no animation until the asset named animationName is loaded. An
    /// isAttachment step keeps animationObject at targetPosition, which is refreshed from
    /// targetObject when one is set. An isCustom step holds a caller-owned object that StopCurrent
    /// does not destroy.
    /// </summary>
    class CameraStep
    {
        public bool isAttachment = false;
        public bool needLoad = false; // 是否需要额外加载
        public GameObject animationObject = null; // 播放的动画对象
        public bool isCustom = false;
        public CameraAnimationBase animation = null;

        public string animationName = string.Empty;
        public GameObject targetObject = null;
        public Vector3 targetPosition = Vector3.zero;
    }

    /// <summary>
    /// Pending steps in first-in, first-out order; only currCameraStep plays, so the next one waits
    /// until it is cleared.
    /// </summary>
    Queue<CameraStep> camera_step_queue = new Queue<CameraStep>();

    bool isShowUI = true;

    void Start()
    {
    }

    void Update()
    {
        UpdateAnimations();
    }

    private float shackPlayTime = 0.0f; // 整个震动过程的起始时间
    private float shackRemain = 0.0f; //持续时间
    private float shackTimes = 0.0f; //震动次数
    private float changeTime = 0.0f; //震动单次起始时间
    private float singleTime = 0.0f; //震动单次
    /// <summary>
    /// Peak distance added to the camera position along the shake direction during one cycle.
    /// </summary>
    private float shackAmplitude = 0.0f;
    private float shackAngle = 0.0f; //震动角度
    private bool isShocking = false; //是否开始震动
    private bool isForceShock = false; // 强制震动（使用其他物件的摇晃去控制）
    /// <summary>
    /// Progress over the whole shake is elapsed time divided by shackRemain; past 1 the shake ends.
    /// Inside each cycle of length singleTime, the camera moves by sin(2π·singleRate)·amplitude
    /// along a direction at shackAngle in the camera's own XY plane. Example: remainTime 1 and
    /// times 4 give singleTime 0.25, so 0.0625 s into a cycle singleRate is 0.25 and the offset
    /// equals the full amplitude.
    /// </summary>
    public void Shacking()
    {
        if (isShocking)
        {
            float totalRate = (Time.time - shackPlayTime) / shackRemain;
            if (totalRate <= 1.0f)
            {
                float singleRate = (Time.time - changeTime) / singleTime;
                if (singleRate < 1.0f) 
                {
                    Camera mainCam = Camera.main;
                    if (mainCam != null)
                    {
                        float delta = Mathf.Sin(singleRate * Mathf.PI * 2) * shackAmplitude;
                        Vector3 dir = Quaternion.Euler(new Vector3(0, 0, shackAngle)) * Vector3.right;
                        dir = mainCam.transform.rotation * dir;
                        mainCam.transform.position += dir * delta;
                    }
                }
                else
                {
                    // Random.Range(0, 2) returns 0 or 1, so each half is taken equally often. The
                    // new angle lies within 60° of local right or within 60° of local left, never
                    // within 30° of straight up or down.
                    if(Random.Range(0, 2) == 1)
                    {
                        shackAngle = Random.Range(-60f, 60f);
                    }
                    else
                    {
                        shackAngle = Random.Range(120f, 240f);
                    }
                    // The frame on which a cycle rolls over applies no offset; the new cycle
                    // starts on the next frame.
                    changeTime = Time.time;
                }
            }
            else {
                // Clearing the flag lets playShake accept a new shake.
                isShocking = false;
            }
        }
    }

    /// <summary>
    /// The step now playing or still waiting for its asset; null when nothing is active.
    /// </summary>
    CameraStep currCameraStep = null; // 当前的动画对象
    /// <summary>
    /// The finish check comes first, so a step that reports IsDone is stopped and the next one is
    /// dequeued in the same frame.
    /// </summary>
    void UpdateAnimations()
    {
        if (currCameraStep != null && null != currCameraStep.animation)
        {
            if (currCameraStep.animation.IsDone)
            {
                StopCurrent();
            }
            else if (currCameraStep.isAttachment)
            {
                // Uses targetPosition as it was refreshed further down during the previous Update.
                currCameraStep.animationObject.transform.position = currCameraStep.targetPosition;
            }
        }

        // Only load-pending steps wait here; MoveCamera, CutCamera and custom steps already have
        // an animation and start at once.
        if (currCameraStep == null && camera_step_queue.Count > 0)
        {
            // 把下一步替换到此
            currCameraStep = camera_step_queue.Dequeue();
            if (!currCameraStep.needLoad)
            {
                currCameraStep.animation.Play();
            }
        }

        if (currCameraStep == null)
            return;

        // 如果需要attachment, 更新位置
        if (currCameraStep.isAttachment && null != currCameraStep.targetObject)
        {
            // PlayAnimation(name, pos) leaves targetObject null, so its fixed targetPosition is
            // never overwritten here.
            currCameraStep.targetPosition = currCameraStep.targetObject.transform.position;
        }

        // 如果需要加载
        if (currCameraStep.needLoad && Control.downloader.loadedGameObject.ContainsKey(currCameraStep.animationName))
        {
            // This is checked every frame until the downloader lists the name. The loaded asset is
            // cloned rather than used directly, so StopCurrent can destroy the clone.
            currCameraStep.animationObject = Instantiate(Control.downloader.loadedGameObject[currCameraStep.animationName].mainAsset) as GameObject;

            if (currCameraStep.isAttachment)
            {
                currCameraStep.animationObject.transform.position = currCameraStep.targetPosition;
            }

            // If the clone has no CameraAnimationBase, it is destroyed and the whole queue is
            // dropped. StopAll finds currCameraStep already null, so it only clears the queue.
            currCameraStep.animation = currCameraStep.animationObject.GetComponent(typeof(CameraAnimationBase)) as CameraAnimationBase;
            if (currCameraStep.animation)
            {
                currCameraStep.animation.Play(); // 播放动画
            }
            else {
                GameObject.DestroyImmediate(currCameraStep.animationObject);
                currCameraStep = null;
                StopAll();
                return;
            }

            // Cleared so this step never enters the load branch again.
            currCameraStep.needLoad = false;
        }
    }

    /// <summary>
    /// LateUpdate runs after every Update, so the shake offset is added on top of any camera
    /// movement made earlier in the frame.
    /// </summary>
    void LateUpdate()
    {
        if(isForceShock && isShocking) {
            Shacking();
        }
    }

    /// <summary>
    /// Also true while a step is still waiting for its asset to load.
    /// </summary>
    public bool IsPlayingAnimaion
    {
        get
        {
            return (null != currCameraStep);
        }

    }

    /// <summary>
    /// Nothing is queued and no download starts unless the file exists under Resource.S_DIR plus
    /// "/a/". The download starts now, even if the step must wait behind others in the queue.
    /// </summary>
    public void PlayAnimation(string name)
    {
        if (System.IO.File.Exists(Resource.S_DIR + "/a/" + name))
        {
            // 预加载
            StartCoroutine(Control.downloader.NewDownload2(name, false));

            // 插入之前创建的对象
            CameraStep step = new CameraStep();
            step.animationName = name;
            step.targetObject = null;
            step.isAttachment = false;
            step.needLoad = true;

            camera_step_queue.Enqueue(step);
        }
    }

    /// <summary>
    /// A non-null go makes the loaded object follow go's position every frame; a null go gives an
    /// unattached step.
    /// </summary>
    public void PlayAnimation(string name, GameObject go)
    {
        if (System.IO.File.Exists(Resource.S_DIR + "/a/" + name))
        {
            StartCoroutine(Control.downloader.NewDownload2(name, false));

            CameraStep step = new CameraStep();
            step.animationName = name;
            step.isAttachment = false;
            step.targetObject = go;

            if (null != step.targetObject)
            {
                step.isAttachment = true;
            }
            step.needLoad = true;

            camera_step_queue.Enqueue(step);
        }
    }

    /// <summary>
    /// isAttachment is set true with no targetObject, so the loaded object is held at pos for the
    /// whole step.
    /// </summary>
    public void PlayAnimation(string name, Vector3 pos)
    {
        if (System.IO.File.Exists(Resource.S_DIR + "/a/" + name))
        {
            StartCoroutine(Control.downloader.NewDownload2(name, false));
            CameraStep step = new CameraStep();
            step.animationName = name;
            step.isAttachment = false;
            step.targetObject = null;
            step.targetPosition = pos;
            step.isAttachment = true;
            step.needLoad = true;

            camera_step_queue.Enqueue(step);
        }
    }

    /// <summary>
    /// 播放自定义动画
    /// </summary>
    public void PlayAnimation(GameObject animationObject, GameObject go)
    {
        // The caller's object is played as given and never destroyed here. A null object, or one
        // without CameraAnimationBase, is ignored silently.
        if (null == animationObject || animationObject.GetComponent<CameraAnimationBase>() == null)
            return;
        CameraStep step = new CameraStep();

        step.animationName = animationObject.name;
        step.isAttachment = false;
        step.targetObject = go;
        step.animationObject = animationObject;
        step.animation = animationObject.GetComponent<CameraAnimationBase>();
        step.isCustom = true;
        if (null != step.targetObject)
        {
            step.isAttachment = true;
        }
        step.needLoad = false;

        camera_step_queue.Enqueue(step);
    }

    // 摄像机移动动画，fromPosition, toPosition
    public void MoveCamera(float remainTime, Vector3 from, Vector3 to, bool bFadeInOut)
    {
        // Each MoveCamera call creates its own host GameObject, which StopCurrent destroys when
        // the step ends. This overload overwrites the first two path nodes and leaves the facing
        // to CameraRoam's autoRotation.
        CameraStep camstep = new CameraStep();
        camstep.animationObject = new GameObject();
        camstep.animationObject.AddComponent(typeof(CameraRoam));
        camstep.animation = camstep.animationObject.GetComponent(typeof(CameraRoam)) as CameraRoam;

        (camstep.animation as CameraRoam).posNode[0] = from;
        (camstep.animation as CameraRoam).posNode[1] = to;
        (camstep.animation as CameraRoam).autoRotation = true;
        (camstep.animation as CameraRoam).bIsEndFade = (camstep.animation as CameraRoam).bIsStartFade = bFadeInOut;
        (camstep.animation as CameraRoam).duration = remainTime;
        camstep.animationName = "movecamera";

        camera_step_queue.Enqueue(camstep);
    }

    /// <summary>
    /// Both end rotations face lookAt, computed as LookRotation(lookAt − position); autoRotation is
    /// off so CameraRoam uses these rotations.
    /// </summary>
    public void MoveCamera(float remainTime, Vector3 from, Vector3 to, Vector3 lookAt ,bool bFadeInOut)
    {
        CameraStep camstep = new CameraStep();
        camstep.animationObject = new GameObject();
        camstep.animationObject.AddComponent(typeof(CameraRoam));
        camstep.animation = camstep.animationObject.GetComponent(typeof(CameraRoam)) as CameraRoam;

        (camstep.animation as CameraRoam).posNode[0] = from;
        (camstep.animation as CameraRoam).posNode[1] = to;
		(camstep.animation as CameraRoam).rotNode[0] = Quaternion.LookRotation(lookAt - from);
		(camstep.animation as CameraRoam).rotNode[1] = Quaternion.LookRotation(lookAt - to);

        (camstep.animation as CameraRoam).autoRotation = false;
        (camstep.animation as CameraRoam).bIsEndFade = (camstep.animation as CameraRoam).bIsStartFade = bFadeInOut;
        (camstep.animation as CameraRoam).duration = remainTime;
        camstep.animationName = "movecamera";

        camera_step_queue.Enqueue(camstep);
    }

    /// <summary>
    /// The path nodes are a copy of paths. With no lookat points, autoRotation stays on. With one
    /// point, every node faces it. With several, each node faces a Catmull-Rom-style spline through
    /// lookat, sampled at i/Count.
    /// </summary>
    public void MoveCamera(float remainTime, Vector3[] paths, Vector3[] lookat, bool bFadeInOut)
    {
        CameraStep camstep = new CameraStep();
        camstep.animationObject = new GameObject();
        camstep.animationObject.AddComponent(typeof(CameraRoam));
        camstep.animation = camstep.animationObject.GetComponent(typeof(CameraRoam)) as CameraRoam;

        (camstep.animation as CameraRoam).posNode = new List<Vector3>(paths);
        (camstep.animation as CameraRoam).autoRotation = true;
        if (null != lookat && lookat.Length > 0)
        {
            if (lookat.Length > 1)
            {
                CRSpline cmline = new CRSpline(lookat);
                (camstep.animation as CameraRoam).rotNode = new List<Quaternion>();
                for (int i = 0; i < (camstep.animation as CameraRoam).posNode.Count; i++)
                {
                    // Example: 4 path nodes sample the spline at 0, 0.25, 0.5 and 0.75, so the
                    // last node faces the point at 0.75, not the spline's end.
                    float length = (float)i / (float)((camstep.animation as CameraRoam).posNode.Count);
                    (camstep.animation as CameraRoam).rotNode.Add(Quaternion.LookRotation(cmline.Interp(length) - (camstep.animation as CameraRoam).posNode[i]));
                }
            }
            else {
                (camstep.animation as CameraRoam).rotNode = new List<Quaternion>();
                for (int i = 0; i < (camstep.animation as CameraRoam).posNode.Count; i++)
                {
                    (camstep.animation as CameraRoam).rotNode.Add(Quaternion.LookRotation(lookat[0] - (camstep.animation as CameraRoam).posNode[i]));
                }
            }
            (camstep.animation as CameraRoam).autoRotation = false;
        }

        (camstep.animation as CameraRoam).bIsEndFade = (camstep.animation as CameraRoam).bIsStartFade = bFadeInOut;
        (camstep.animation as CameraRoam).duration = remainTime;
        camstep.animationName = "movecamera";
        camera_step_queue.Enqueue(camstep);
    }

    /// <summary>
    /// A single cut: one position, facing lookAt, with cutTime passed to CameraCut.
    /// </summary>
    public void CutCamera(float cutTime, Vector3 pos, Vector3 lookAt, bool bFadeInOut)
    {
        CameraStep camstep = new CameraStep();
        camstep.animationObject = new GameObject();
        camstep.animationObject.AddComponent(typeof(CameraCut));
        camstep.animation = camstep.animationObject.GetComponent(typeof(CameraCut)) as CameraCut;

        (camstep.animation as CameraCut).posList.Add(pos);
        (camstep.animation as CameraCut).lookList.Add(Quaternion.LookRotation(lookAt - pos));

        (camstep.animation as CameraCut).cutTime = cutTime;
        (camstep.animation as CameraCut).bIsEndFade = (camstep.animation as CameraCut).bIsStartFade = bFadeInOut;
        camstep.animationName = "cutcamera";
        camera_step_queue.Enqueue(camstep);
    }

    /// <summary>
    /// pos and lookAt are paired by index, so lookAt must be at least as long as pos or the loop
    /// throws IndexOutOfRangeException.
    /// </summary>
    public void CutCamera(float cutTime, Vector3[] pos, Vector3[] lookAt, bool bFadeInOut)
    {
        CameraStep camstep = new CameraStep();
        camstep.animationObject = new GameObject();
        camstep.animationObject.AddComponent(typeof(CameraCut));
        camstep.animation = camstep.animationObject.GetComponent(typeof(CameraCut)) as CameraCut;

        for (int i = 0; i < pos.Length; i++)
        {
            (camstep.animation as CameraCut).posList.Add(pos[i]);
            (camstep.animation as CameraCut).lookList.Add(Quaternion.LookRotation(lookAt[i] - pos[i]));
        }

        (camstep.animation as CameraCut).cutTime = cutTime;
        (camstep.animation as CameraCut).bIsEndFade = (camstep.animation as CameraCut).bIsStartFade = bFadeInOut;
        camstep.animationName = "cutcamera";
        camera_step_queue.Enqueue(camstep);
    }

    /// <summary>
    /// Takes the orientation directly as Euler angles instead of a point to look at.
    /// </summary>
    public void CutCameraEuler(float cutTime, Vector3 pos, Vector3 euler, bool bFadeInOut)
    {
        CameraStep camstep = new CameraStep();
        camstep.animationObject = new GameObject();
        camstep.animationObject.AddComponent(typeof(CameraCut));
        camstep.animation = camstep.animationObject.GetComponent(typeof(CameraCut)) as CameraCut;

        (camstep.animation as CameraCut).posList.Add(pos);
        (camstep.animation as CameraCut).lookList.Add(Quaternion.Euler(euler));

        (camstep.animation as CameraCut).cutTime = cutTime;
        (camstep.animation as CameraCut).bIsEndFade = (camstep.animation as CameraCut).bIsStartFade = bFadeInOut;
        camstep.animationName = "cutcamera";
        camera_step_queue.Enqueue(camstep);
    }

    /// <summary>
    /// euler is paired with pos by index, with the same length rule as the lookAt array overload.
    /// </summary>
    public void CutCameraEuler(float cutTime, Vector3[] pos, Vector3[] euler, bool bFadeInOut)
    {
        CameraStep camstep = new CameraStep();
        camstep.animationObject = new GameObject();
        camstep.animationObject.AddComponent(typeof(CameraCut));
        camstep.animation = camstep.animationObject.GetComponent(typeof(CameraCut)) as CameraCut;

        for (int i = 0; i < pos.Length; i++)
        {
            (camstep.animation as CameraCut).posList.Add(pos[i]);
            (camstep.animation as CameraCut).lookList.Add(Quaternion.Euler(euler[i]));
        }

        (camstep.animation as CameraCut).cutTime = cutTime;
        (camstep.animation as CameraCut).bIsEndFade = (camstep.animation as CameraCut).bIsStartFade = bFadeInOut;
        camstep.animationName = "cutcamera";
        camera_step_queue.Enqueue(camstep);
    }

    /// <summary>
    /// A new request is ignored while a shake is running.
    /// </summary>
    public void playShake(float remainTime, int times, float amplitude)
    {
        if (isShocking)
        {
            return;
        }
        // A zero duration, count or amplitude starts nothing.
        if (remainTime == 0 || times == 0 || amplitude == 0)
        {
            return;
        }

        // isForceShock is true when there is no main camera or it lacks CameraFollow; only then
        // does this class's LateUpdate call Shacking.
        if(Camera.main && Camera.main.GetComponent<CameraFollow>())
        {
            isForceShock = false;
        }
        else
        {
            isForceShock = true;
        }        
        shackPlayTime = Time.time;
        shackRemain = remainTime;
        shackTimes = times;
        shackAmplitude = amplitude;
        changeTime = Time.time;
        // Example: remainTime 0.5 and times 5 give 0.1 s per cycle.
        singleTime = remainTime / shackTimes;
        if(Random.Range(0, 2) == 1)
        {
            shackAngle = Random.Range(-60f, 60f);
        }
        else
        {
            shackAngle = Random.Range(120f, 240f);
        }
        isShocking = true;
    }

    //按震动频率控制
    public void playShake(float remainTime, float rate, float amplitude)
    {
        if (isShocking)
        {
            return;
        }
        if (remainTime == 0 || amplitude == 0)
        {
            return;
        }

        if (Camera.main && Camera.main.GetComponent<CameraFollow>())
        {
            isForceShock = false;
        }
        else
        {
            isForceShock = true;
        }
        shackPlayTime = Time.time;
        shackRemain = remainTime;
        // Example: rate 20 over 0.5 s gives 10 cycles of 0.05 s. A rate of 0 is not rejected:
        // shackTimes becomes 0 and singleTime infinite, so singleRate stays 0 and the offset
        // sin(0) is zero for the whole shake.
        shackTimes = rate * remainTime;
        shackAmplitude = amplitude;
        changeTime = Time.time;
        singleTime = remainTime / shackTimes;
        if (Random.Range(0, 2) == 1)
        {
            shackAngle = Random.Range(-60f, 60f);
        }
        else
        {
            shackAngle = Random.Range(120f, 240f);
        }
        isShocking = true;
    }

    /// <summary>
    /// Stops the current step, then drops every queued step without playing it.
    /// </summary>
    public void StopAll()
    {
        StopCurrent();
        camera_step_queue.Clear();
    }

    void StopCurrent()
    {
        // A step still waiting for its asset has no animation yet. It is left as current and still
        // starts once its asset loads.
        if (null == currCameraStep || null == currCameraStep.animation)
        {
            return;
        }
        currCameraStep.animation.Stop();
        // Objects this class instantiated or created are destroyed immediately.
        if (!currCameraStep.isCustom)
        {
            // Objects passed in by the caller are not destroyed here.
            GameObject.DestroyImmediate(currCameraStep.animationObject);
        }
        // These references are cleared before the step itself is dropped.
        currCameraStep.animation = null;
        currCameraStep.animationObject = null;
        currCameraStep.animationName = string.Empty;
        currCameraStep = null;
    }

    /// <summary>
    /// Returns the current step's name: "movecamera" or "cutcamera" for generated steps, the
    /// object's name for custom steps, or the asset name otherwise. Returns null when no step is
    /// active.
    /// </summary>
    public string CurrentAnimation
    {
        get
        {
            if (currCameraStep != null)
            {
                return currCameraStep.animationName;
            }
            return null;
        }
    }
}
