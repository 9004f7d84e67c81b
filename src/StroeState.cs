/*
 * Shows an animated hand button over an object once Active is called. Clicking it asks the player
 * manager to open the store and turns the player to face the object. PlayAction plays the object's
 * open animation and hides the button for good.
 */
using System;
using UnityEngine;

public class StroeState : MonoBehaviour, IEventBehaviour
{
    private float BTN_WIDTH = 70f * Utils.scaleX;
    /// <summary>
    /// BTN_X is half the button width, so the button is centred horizontally on the object's screen
    /// point.
    /// </summary>
    private float BTN_X = 35f * Utils.scaleX;

    Vector3 clickPosition;                    // 对象在屏幕上的坐标
    string strModel;

    bool isHadOpen = false;
    bool isCanOpen = false;

    private float fpsTime;
    private int nowFrame = 0;

    void Update()
    {
        if (Control.sceneManager.mainCamera != null)
        {
            clickPosition = Control.sceneManager.mainCamera.WorldToScreenPoint(transform.position);
            // WorldToScreenPoint measures y from the bottom while GUI rectangles measure from the
            // top, so y is flipped.
            clickPosition.y = Screen.height - clickPosition.y;
        }
    }

    void OnGUI()
    {
        fpsTime += Time.deltaTime;																//更新流逝时间
        if (fpsTime >= 1d / Config.fps) {															//流逝时间大于帧持续时间，更新UV
            // The hand texture index loops from 0 to Config.frameCount - 1.
            if (nowFrame >= Config.frameCount - 1) {												//当前帧数符合条件，归零
                nowFrame = 0;
            }
            else {
                nowFrame++;
            }
            fpsTime = 0;																			//流逝时间归零
        }

        if (!isCanOpen)
        {
            return;
        }


        if (!isHadOpen)
        {
            // The button's bottom edge sits on the object's screen point.
            if (GUI.Button(new Rect(clickPosition.x - BTN_X, clickPosition.y - BTN_WIDTH, BTN_WIDTH, BTN_WIDTH), Resource.handTexture[nowFrame], MechanismManager.clickButtonStyle))
            {
                SceneManager.isTouchGUIButton = true;
                Control.playerManager.currStoreState = this;
                Control.playerManager.HandleOpenStroe(true, null);

                Vector3 lookPos = transform.position;
                // Heights are set to zero so the player turns only about the vertical axis.
                lookPos.y = 0;

                if (PlayerManager.playerPos != null)
                {
                    Vector3 myPos = PlayerManager.playerPos.position;
                    myPos.y = 0;
                    PlayerManager.playerPos.rotation = Quaternion.LookRotation((lookPos - myPos).normalized);

                }
            }
        }
    }

    // 初始化数据
    public void InitData(BornSync born)
    {
        // PlayAction uses this prefab name to look up the open action.
        strModel = born.prefabName;
        isCanOpen = false;
    }




    // 根据状态更改行为
    public void ChangeState(byte state)
    {
    }

	public void Active()
	{
		isCanOpen = true;
	}

    // 商店动画
    public void PlayAction()
    {
        const string ani_stroe_open = "open";

        if (!animation || ani_stroe_open.Length < 1)
        {
            return;
        }

        Action action = Control.skillManager.GetAction(ani_stroe_open, strModel);
        if (action != null)
        {
            Control.skillManager.DisplayAction(action, gameObject, null);
        }



        if (animation[ani_stroe_open] != null)
        {
            // ClampForever holds the last frame, so the store stays shown open.
            animation[ani_stroe_open].wrapMode = WrapMode.ClampForever;
            animation.Play(ani_stroe_open);
        }


        isHadOpen = true;
    }
}
