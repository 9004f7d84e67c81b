/*
 * Moves the player character with a CharacterController, either toward a point set ahead of the
 * move joystick or toward a stored target, and keeps AnimationControl's idle and move clips in
 * step. Awake adds AnimationControl and RoleTransparent and sets the player layer; InitData must
 * then set the speed and load animation data. Each Update either steers 5 units ahead along the
 * camera-relative stick direction, or, once the stick is released, ends that move a single time.
 * TouchMove follows targetLocation with arrival, overshoot and blocked checks, while FinishMove
 * resets state and returns the character to idle.
 */
using UnityEngine;

[RequireComponent(typeof(CharacterController))]
public class AvatarState : MonoBehaviour
{
    // 对象
    private CharacterController character;
    private AnimationControl animationControl;

    /// <summary>
    /// Scratch vector rebuilt every frame: first the horizontal direction, then the per-frame
    /// displacement passed to character.Move.
    /// </summary>
    private Vector3 movement;     		
    private Vector3 targetLocation;     // 最终目标点
    
    /// <summary>
    /// While true, Update skips TouchMove, so joystick steering and target following never both
    /// move the character in the same frame.
    /// </summary>
    bool isJoyMoving = false;
    bool isMoving = false;          // 是否正在移动
    float fMoveSpeed = 0;

    //移动阻塞判定
    Vector3 lastPos;
    Vector3 startPos;
    Transform trans;
    int iStayCount;

    // 震动控制一定要一帧一个效果
    bool needToJoyStop = false;

    // 不同坐骑的显示处理
    RoleTransparent roleTransparent;

    void Awake()
    {
        this.trans = transform;

        character = GetComponent<CharacterController>();
        // 给个坡度限制防止主角跳起来
        character.slopeLimit = 90;
        // 动画组件
        this.animationControl = gameObject.AddComponent<AnimationControl>();

        // 坐骑显示处理，一开始就需要加载肯能进度更加高效点
        roleTransparent = gameObject.AddComponent<RoleTransparent>();

        // 设置成主角
        gameObject.layer = Config.LAYER_PLAYER;
    }

    // 设置移动位置
    void Update()
    {
        // Each stick axis has a 0.01 dead zone; only when both axes fall inside it does the stick
        // count as released.
        if (Mathf.Abs(InputManager.moveJoystick.position.x) < 0.01 && Mathf.Abs(InputManager.moveJoystick.position.y) < 0.01)
        {
            // Makes FinishMove run only on the first released frame after joystick movement, not
            // on every idle frame.
            if (needToJoyStop)
            {
                FinishMove();
                needToJoyStop = false;
            }

            if (!InputManager.isInLimitArea && Control.sceneManager.isHasRay && Control.guiManager.IsHaveOpenGUI())
            {
                Control.sceneManager.isHasRay = false;
                return;
            }
        }
        else
        {
            // The stick's x maps to the camera's right and its y to the camera's forward. Dropping
            // y and normalizing keeps camera pitch from shortening the step: stick (0,1) with the
            // camera facing +X gives direction (1,0,0).
            movement = Control.sceneManager.mainCameraScript.transform.TransformDirection(new Vector3(InputManager.moveJoystick.position.x, 0, InputManager.moveJoystick.position.y));

            movement.y = 0;
            movement.Normalize();
            needToJoyStop = true;

            // The target is refreshed 5 units ahead every frame, so while the stick is held the
            // 0.1 arrival check in JoyMove does not trigger.
            targetLocation = this.trans.position + movement * 5f;

            JoyMove(this.targetLocation);
        }

        if (isMoving && !isJoyMoving)
        {
            TouchMove();
        }
    }

    // 返回true 继续后续的地图寻路操作
    private bool HandlerClickEntry(TouchObject obj)
    {
        // Returns true when no object was touched. For a touched object, it returns true only when
        // that object's id equals its last selected id and its type is 2 or 3. The scene ray flag
        // is cleared in every case.
        bool bReturn = false;

        // 判定是否能够点击OBJECT
        Control.sceneManager.isHasRay = false;

        // 当前点击物体是否合法:第一次点击的物体，不能直接移动

        if (obj != null && obj.hasTouch)
        {
            bool bHasCurr = (obj.script.GetData().id == obj.lastSelectObjectID);

            if (!bHasCurr)
            {
                bReturn = false;
            }
            else
            {
                if (obj.type == 3 || obj.type == 2)
                {
                    // 对怪物npc，地图寻路
                    bReturn = true;
                }
                else
                {
                    bReturn = false;
                }
            }

            return bReturn;
        }
        else
        {
            bReturn = true;
        }

        return bReturn;
    }

    private void TouchMove()
    {
        if (!isMoving)
        {
            isMoving = true;
            this.animationControl.DisplayMove(fMoveSpeed, 2);
        }

        movement = this.targetLocation - this.trans.position;
        movement.y = 0;

        // 目标位置足够近的时候就可以认为到达目标
        if (movement.sqrMagnitude <= 0.01f)
        {
            FinishMove();
            return;
        }

        Vector3 tempMovement = this.targetLocation - this.startPos;
        tempMovement.y = movement.y;
        // A negative dot product between the distance still to go and the start-to-target vector
        // means the character has passed the target, so the move ends there.
        if (Vector3.Dot(movement, tempMovement) < 0f)
        {
            FinishMove();
            return;
        }

        // Blocked check: on each frame speed stays under 0.1 units/s, the counter rises, and the
        // third such frame stops the move at the current spot. The counter is cleared when
        // movement resumes or the move ends.
        Vector3 diff = (this.trans.position - this.lastPos) / Time.deltaTime;
        diff.y = 0;

        if (this.trans.InverseTransformDirection(diff).sqrMagnitude <= 0.01)
        {
            ++this.iStayCount;
            if (this.iStayCount > 2)
            {
                this.iStayCount = 0;
                // Pinning the target to the current spot means the stopped move does not try to
                // reach the blocked point again.
                this.targetLocation = this.trans.position;

                FinishMove();
            }
        }
        else
        {
            this.lastPos = this.trans.position;
            this.iStayCount = 0;
        }

        // Facing is set from the unscaled direction; gravity is added after scaling so it does not
        // reduce horizontal speed. With speed 6, gravity (0,-9.81,0) and a frame of 0.02 s, the
        // step is 0.12 horizontally and -0.196 vertically.
        this.trans.forward = movement;
        movement = movement.normalized * fMoveSpeed;

        // 模拟重力
        movement += Physics.gravity;
        movement *= Time.deltaTime;
        character.Move(movement);
    }

    private void JoyMove(Vector3 targetPos)
    {
        // Hides the move target marker, since joystick movement has no fixed destination.
        Control.actorManager.moveTarget.SetActive(false);

        isJoyMoving = true;

        // The move animation starts only on the change from standing to moving, not on every
        // frame.
        if (!this.isMoving)
        {
            isMoving = true;
            this.animationControl.DisplayMove(this.fMoveSpeed, 2);
        }

        this.targetLocation = targetPos;
        movement = this.targetLocation - this.trans.position;
        movement.y = 0;

        // 目标位置足够近的时候就可以认为到达目标
        if (movement.sqrMagnitude <= 0.1f)
        {
            // fast display
            animationControl.DisplayIdle(false, 0);
            isJoyMoving = false;

            return;
        }
        else
        {
            this.trans.forward = movement;
            movement = movement.normalized * this.fMoveSpeed;

            // 模拟重力
            movement += Physics.gravity;
            movement *= Time.deltaTime;
            character.Move(movement);
        }
    }

    /// <summary>
    /// Clears the blocked counter so the next move starts its stay check from zero, then crossfades
    /// to idle with state 0.
    /// </summary>
    private void FinishMove()
    {
        this.isMoving = false;
        this.iStayCount = 0;
        Control.actorManager.moveTarget.SetActive(false);
        this.animationControl.DisplayIdle(false, 0);
    }

    public void InitData(float speed, string model, string skin)
    {
        // 移动速度＊2，猜猜因为哪个我要＊2
        this.fMoveSpeed = speed * 2;

        // 动作数据
        this.animationControl.InitAnimationData();

        // 皮肤显示处理
        if (roleTransparent)
        {
            roleTransparent.Init(model);
            roleTransparent.Hide(false);
        }

        ResultantManager.ModifyFashionVisual(ExtraVisual.EChothes, string.Empty, skin, gameObject);

        Idle();
    }



    public void Idle()
    {
        // Null check because Idle is public and may be called before Awake has added the
        // component.
        if (this.animationControl != null)
        {
            this.animationControl.DisplayIdle(false, 0);
        }
    }
}
