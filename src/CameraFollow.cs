using UnityEngine;

/// <summary>
/// The main camera's follow script: it keeps the camera at a distance behind and above its target
/// (the player, or for a while another object), turned around the target by a horizontal angle.
/// With the view not locked a one-finger swipe (or the right mouse button) in the rotate area turns
/// the camera; a pinch changes the distance within the pull range. Camera animations take the
/// camera over while they play, and the camera shake is applied after the camera is placed.
/// </summary>
public class CameraFollow : MonoBehaviour
{
    //锁定视角时的水平角度
    public static float lockAngle = 0f;

    const float DEFAULT_PITCH = 35f;        //默认俯视角度
    const float DEFAULT_MIN_DIST = 5f;      //默认最近拉伸距离
    const float DEFAULT_MAX_DIST = 20f;     //默认最远拉伸距离
    const float LOOK_HEIGHT = 1.2f;         //观察点相对目标的高度
    const float TOUCH_ROTATE_SPEED = 0.3f;  //手指每移动一个像素旋转的角度
    const float MOUSE_ROTATE_SPEED = 3f;
    const float SHAKE_AMPLITUDE = 0.1f;     //震动幅度

    Transform target;
    float dist = 10f;                       //相机与观察点的距离
    float angle = 0f;                       //水平角度
    float pitch = DEFAULT_PITCH;            //俯视角度
    float minDist = DEFAULT_MIN_DIST;
    float maxDist = DEFAULT_MAX_DIST;
    int mode = 0;                           //0跟随目标，其它不跟随
    bool isOtherTarget = false;             //相机是否对准玩家以外的目标
    bool isLocked = false;                  //是否锁定视角

    void LateUpdate()
    {
        if (Control.cameraAnimationManager != null && Control.cameraAnimationManager.IsPlayingAnimaion)
        {
            return;
        }
        UpdateRotate();
        if (mode == 0 && target != null)
        {
            Place(target.position);
        }
        if (Control.cameraAnimationManager != null)
        {
            Control.cameraAnimationManager.Shacking();
        }
    }

    void UpdateRotate()
    {
        if (isLocked || InputManager.isInLimitArea)
        {
            return;
        }
        if (Input.touchCount == 1)
        {
            Touch touch = Input.GetTouch(0);
            if (touch.phase == TouchPhase.Moved && InputManager.isFirstTouchCanRotate)
            {
                angle += touch.deltaPosition.x * TOUCH_ROTATE_SPEED;
            }
        }
        else if (Input.touchCount == 0 && Input.GetMouseButton(1) && InputManager.isCanRotateCamera)
        {
            angle += Input.GetAxis("Mouse X") * MOUSE_ROTATE_SPEED;
        }
    }

    /// <summary>
    /// Puts the camera at dist from the look point (lookPos raised by LOOK_HEIGHT), looking down at
    /// pitch and turned by angle.
    /// </summary>
    void Place(Vector3 lookPos)
    {
        Quaternion rot = Quaternion.Euler(pitch, angle, 0f);
        Vector3 look = lookPos + Vector3.up * LOOK_HEIGHT;
        transform.rotation = rot;
        transform.position = look - rot * Vector3.forward * dist;
    }

    public void SetMode(int mode)
    {
        this.mode = mode;
    }

    public int GetMode()
    {
        return mode;
    }

    /// <summary>
    /// The locked state is taken from the settings here: Config.setVisualAngle stores it before
    /// calling this.
    /// </summary>
    public void SetAngle(float angle)
    {
        this.angle = angle;
        isLocked = Config.GetIsLockedVisualAngle();
    }

    public void SetDist(float dist)
    {
        this.dist = dist;
    }

    public float GetDist()
    {
        return dist;
    }

    /// <summary>
    /// Follows the player again after a move. Ignored while the camera is on another target.
    /// </summary>
    public void SetTarget(Transform target)
    {
        if (isOtherTarget)
        {
            return;
        }
        this.target = target;
    }

    /// <summary>
    /// Moves the camera to a new target at once, looking at lookPos. An angle below 0 returns to
    /// the default pitch.
    /// </summary>
    public void SetTarget(Transform target, float dist, Vector3 lookPos, float angle = -1)
    {
        this.target = target;
        this.dist = dist;
        pitch = angle >= 0 ? angle : DEFAULT_PITCH;
        Place(lookPos);
    }

    /// <summary>
    /// true while the camera looks at something other than the player.
    /// </summary>
    public void SetTargetFlag(bool ok)
    {
        isOtherTarget = ok;
    }

    /// <summary>
    /// Shakes the camera for keeptime seconds, cycle times.
    /// </summary>
    public void StartShake(float keeptime, float cycle)
    {
        Control.cameraAnimationManager.playShake(keeptime, (int)cycle, SHAKE_AMPLITUDE);
    }

    public void SetPullDistance(float max, float min)
    {
        maxDist = max;
        minDist = min;
    }

    public void ResetPullDistance()
    {
        maxDist = DEFAULT_MAX_DIST;
        minDist = DEFAULT_MIN_DIST;
    }

    public void ZoomDistance(float delta)
    {
        dist = Mathf.Clamp(dist + delta, minDist, maxDist);
    }
}
