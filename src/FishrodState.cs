/*
 * Extends FacilityState for fishing. A rod checks the local player's distance and tells the
 * homeland manager whether fishing applies. AddDriftModel puts a second FishrodState on the float
 * object. Hook changes on the rod play float animations and are forwarded to that float script.
 * TriggerFishing moves the camera to the float when fishing begins, and back to the player at the
 * distance saved in InitData when a hook is resolved.
 */
using UnityEngine;

/// <summary>
/// 钓竿状态管理
/// </summary>
public class FishrodState : FacilityState
{
    private GameObject fishDrift;						// 浮漂物体
    private Animation fishdriftAnimation;				// 浮漂动画
    private FishrodState fishDriftScript;				// 浮漂状态脚本
	private int frameCount;								
    public const int STATE_BEGIN = 1;					// 等待上钩
    public const int STATE_HOOK = 2;					// 上钩

    private int iCurrState;								// 当前状态	
    private float fCameraDist;							// 摄像机与主角的距离
    public float DIS_CAMERA = 5.0f;						// 上钩时摄像机距离

    /// <summary>
    /// 初始化方法
    /// </summary>
    private void Awake()
    {
        // Unity calls this Awake instead of FacilityState's private one, so only the layer is set
        // here.
        gameObject.layer = Config.LAYER_FACILITY;
    }

    private void Update()
    {
        if (basicAttr == null || basicAttr.iType != EFacilityType.EFishRod)
        {
            return;
        }

        // Work runs every fifth frame; the counter wraps at 10000, which is itself divisible by 5.
        frameCount++;
        if (frameCount > 10000)
            frameCount = 0;

        if (frameCount % 5 == 0 && playerTrans != null)
        {
            fDistWithLocalPlayer = Vector3.Distance(trans.position, playerTrans.position);

            // Within 3 units counts as in range for fishing.
            if (fDistWithLocalPlayer > 3)
            {
                Control.homelandManager.TriggetFishing(basicAttr.iTemplate, basicAttr.iBlindEvent, false);
            }
            else
            {
                Control.homelandManager.TriggetFishing(basicAttr.iTemplate, basicAttr.iBlindEvent, true);
            }
        }
    }

    /// <summary>
    /// 播放动画
    /// </summary>
    private void PlayAnimation(string name)
    {
        if (fishdriftAnimation == null)
        {
            return;
        }

        if (fishdriftAnimation[name] == null)
        {
            return;
        }

        // Hook and idle animations loop until the next state change.
        fishdriftAnimation[name].wrapMode = WrapMode.Loop;

        fishdriftAnimation.clip = fishdriftAnimation[name].clip;
        fishdriftAnimation.Play();
    }

    /// <summary>
    /// 初始化服务器设施属性
    /// </summary>
	public override void InitData(Facility fa)
    {
        base.InitData(fa);

        // Remembers the normal camera distance so TriggerFishing can restore it.
        fCameraDist = Control.sceneManager.GetCameraDist();
    }

    /// <summary>
    /// 添加鱼浮物体
    /// </summary>
	public void AddDriftModel(GameObject gb,Facility sync)
    {
        fishDrift = gb;

        if (gb != null)
        {
            fishdriftAnimation = gb.animation;
            PlayAnimation("putong");

            gb.AddComponent<BoxCollider>();

            fishDriftScript = gb.GetComponent<FishrodState>();

            if (fishDriftScript == null)
            {
                fishDriftScript = gb.AddComponent<FishrodState>();
            }

            // The float's script gets its own record from sync rather than from the rod's data.
            fishDriftScript.InitData(sync);
        }

        iCurrState = STATE_BEGIN;
    }

    /// <summary>
    /// 触发上勾方法
    /// </summary>
	public void TriggerHook(int state)
    {
        if (iCurrState == state)
        {
            return;
        }

        iCurrState = state;

        if (iCurrState == FishrodState.STATE_HOOK)
        {
            PlayAnimation("shanggou");
        }
        else
        {
            PlayAnimation("putong");
        }

        // Only the rod forwards the change to its float, so the float's own call does not forward
        // again.
        if (basicAttr.iType == EFacilityType.EFishRod && fishDriftScript != null)
        {
            fishDriftScript.TriggerHook(state);
        }
    }

    /// <summary>
    /// 设施选中状态
    /// </summary>
	/// <param name="select">选中(true)|取消(false)</param>
	public override void SetSelected(bool select)
    {
        // Clicks count only while a fish is hooked, and only a click on the float finishes the
        // catch.
        if (iCurrState != FishrodState.STATE_HOOK)
        {
            return;
        }

        switch (basicAttr.iType)
        {
		    case EFacilityType.EFishDrift:
			    Control.homelandManager.HandleFinishFishing(true,null);
			    break;
            default:
                break;
        }
    }

    /// <summary>
    /// 处理钓鱼事件
    /// </summary>
	public void TriggerFishing(int type)
    {
        if (type == FishrodState.STATE_BEGIN)
        {
            if (fishDrift != null)
            {
                Control.sceneManager.SetCamera(fishDrift.transform, DIS_CAMERA, fishDrift.transform.position, 60);
                Control.sceneManager.SetTargetFlag(true);
            }
        }
        else if (type == FishrodState.STATE_HOOK)
        {
            Control.sceneManager.SetCamera(PlayerManager.playerPos,fCameraDist,PlayerManager.playerPos.position,-1);
            Control.sceneManager.SetTargetFlag(false);

            // Returns the rod and float to the idle animation after the camera moves back.
            TriggerHook(STATE_BEGIN);
        }
    }
}
