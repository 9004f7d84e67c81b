/*
 * Runs a trigger-area portal that fires a scene event after the player stands in it for a
 * countdown. InitData reads the spawn record, adds a sphere trigger and puts the portal on the
 * mini-map. ChangeState then shows or hides the object and arms the trigger handlers.
 * OnTriggerEnter checks the level and the portal type, then either opens a scene-entry window or
 * starts a 3 or 10 second countdown. Update runs that countdown down and, after the team and death
 * checks, calls HandleTriggerEvent, while OnGUI draws the countdown text and the name from the
 * distance and head position Update keeps current.
 */
using System;
using UnityEngine;

public class PortalState : MonoBehaviour, IEventBehaviour
{
    GUIStyle txtStyle;
    Rect rect;

    SphereCollider box;

    int iEventId;

    bool isCountDown = false;                           // 是否已经倒计时完,激发事件
    public float fDuration = 0;

    bool isOpen = false;

    int iState = 0;

    bool isPortalToOtherFuben;      // 是不是传送到其他副本?(凡人的话则为另外的场景;仙人则为副本)

    string strName = null;

    Transform localTrans = null;
    Transform trans = null;
    /// <summary>
    /// Distance to the player's transform; it is refreshed only every sixth frame in Update, and
    /// OnGUI uses it to hide the labels when the player is far away.
    /// </summary>
    float fDisWithLocalPlayer = 0.0f;
    int iFrameCount = 0;

    Rect myNameRect;
    bool isHeadVisibleToCamera;
    Vector3 headPos;

    Color myNameColor = Color.white;


    int iGoalScene;
    EPortalType type;
    int iNeedLevel;


    void Awake()
    {
        // Starts hidden, so no Update, OnGUI or trigger callback runs until ChangeState receives
        // the running state.
        gameObject.SetActive(false);
    }

    // Use this for initialization
    void Start()
    {
        ResultantManager.SetLayer(transform, Config.LAYER_RESULTANT);

        txtStyle = new GUIStyle();
        txtStyle.font = CommonFont.commonFont;
        txtStyle.fontSize = CommonFont.normalSize;
        txtStyle.normal.textColor = new Color(101f / 255, 252f / 255, 1f / 255);
        txtStyle.alignment = TextAnchor.MiddleCenter;
        rect = new Rect(176f * Utils.scaleX, 119f * Utils.scaleY, 448f * Utils.scaleX, 44f * Utils.scaleY);
    }

    // Update is called once per frame
    void Update()
    {
        // localTrans is set only by InitData, so nothing runs before the portal is initialised.
        if (localTrans == null)
        {
            return;
        }

        ++iFrameCount;
        // The counter reaches 6 on the sixth frame, so the distance is recomputed once every six
        // frames, e.g. on frames 6, 12 and 18.
        if (iFrameCount > 5)
        {
            fDisWithLocalPlayer = Vector3.Distance(trans.position, localTrans.position);
            iFrameCount = 0;
        }

        // 处理名字的位置信息
        isHeadVisibleToCamera = (Control.sceneManager.mainCamera != null) && Utils.IsVisibleFromCamera(headPos, Control.sceneManager.mainCamera);
        if (isHeadVisibleToCamera)
        {
            myNameRect = Utils.GetStringRect(strName, Control.sceneManager.mainCamera, headPos, CommonText.NameTextStyle1);
        }

        // Counting stops at zero. If a check below returns early, fDuration stays at 0 and the
        // event is not fired until OnTriggerExit resets the timer and the player enters again.
        if (isCountDown && fDuration > 0.0f)
        {
            fDuration -= Time.deltaTime;
            if (fDuration <= 0.0f)
            {
                fDuration = 0.0f;

                if (isPortalToOtherFuben && !PlayerManager.isInScene)
                {
                    // 检测是否所有队友都来到了这里
                    int layermask = 1 << Config.LAYER_OTHERPLAYER | 1 << Config.LAYER_PLAYER;
                    
                    // Counts colliders within 10 units on the player layers whose MilitaryState id
                    // is in the team. With GroupManager.iCount at 3 and only two members nearby,
                    // team is 2, so the tip is shown and no teleport happens.
                    Collider[] cols = Physics.OverlapSphere(transform.position, 10f, layermask);
                    if (cols != null)
                    {
                        int team = 0;
                        for (int i = 0; i < cols.Length; ++i)
                        {
                            MilitaryState state = cols[i].gameObject.GetComponent<MilitaryState>();
                            if (state && Control.groupManager.IsInTeam((int)state.GetData().id))
							{
								++team;
							}
                        }

                        if (team != GroupManager.iCount)
                        {
                            Control.guiManager.OpenGUI(new TipsInfoGUI(TipsInfoGUI.AREA_MID, TipsInfoGUI.TYPE_ERROR, "队友不在范围内,请先进行集合",false));
                            return;
                        }
                    }
                }

                
                if (PlayerManager.playerState != null && PlayerManager.playerState.IsDead)
                {
                    Control.guiManager.OpenGUI(new TipsInfoGUI(TipsInfoGUI.AREA_MID, TipsInfoGUI.TYPE_ERROR, "您已死亡！无法传送！", false));
                    return;
                }

                Control.sceneManager.HandleTriggerEvent(true, iEventId, null);
            }



        }
    }


    void OnTriggerEnter(Collider other)
    {
        if (iState == 0)
        {
            return;
        }

        if (!IsTriggerLocalPlayer(other))
        {
            return;
        }

        // 这里,等级应该不够的就只是提示,不能传送离开
        if (iNeedLevel > PlayerManager.player.iLevel)
        {
            Control.guiManager.OpenGUI(new TipsInfoGUI(TipsInfoGUI.AREA_MID, TipsInfoGUI.TYPE_ERROR, string.Format("等级达到{0}级才可进入!", iNeedLevel),false));
            return;
        }


        if (type == EPortalType.NotOpen)
        {
            Control.guiManager.OpenGUI(new TipsInfoGUI(TipsInfoGUI.AREA_MID, TipsInfoGUI.TYPE_ERROR, strName + "尚未开启!",false));
            return;
        }

        // OpenGUI portals never count down. They open the entry window for iGoalScene only when it
        // isn't already open and no other window is, and they stop the player's waypoint walk.
        if (type == EPortalType.OpenGUI)
        {
            // 打开GUI界面
            if (Control.guiManager.FindGUI(GUIDef.GUI_EnterFieldGUI) == null && !Control.guiManager.IsHaveOpenGUI())
            {
                Control.guiManager.OpenGUI(new EnterFieldGUI(iGoalScene));
                PlayerManager.playerState.StopDoWaypoint();
                PlayerManager.playerState.Idle(0f);
            }

            return;
        }



        // 倒计时
 
        if (!isCountDown)
        {
            // Entering again while counting does not restart the timer. Portals flagged
            // isPortalToOtherFuben wait 10 seconds and others wait 3.
            isCountDown = true;
            if (isPortalToOtherFuben)
            {
                fDuration = 10f;
            }
            else
            {
                fDuration = 3f;
            }
        }
    }


    void OnTriggerExit(Collider other)
    {
        if (iState == 0)
        {
            return;
        }

        if (!IsTriggerLocalPlayer(other))
        {
            return;
        }

        isCountDown = false;
        if (isPortalToOtherFuben)
        {
            fDuration = 10f;
        }
        else
        {
            fDuration = 3f;
        }
    }

    /// <summary>
    /// Returns true when the collider's object or any of its children carries a living
    /// MilitaryState that is a PlayerState. A null collider, or an object with no MilitaryState,
    /// gives false.
    /// </summary>
    bool IsTriggerLocalPlayer(Collider other)
    {
        if (other == null)
        {
            return false;
        }

        MilitaryState[] ss = other.gameObject.GetComponentsInChildren<MilitaryState>();
        if (ss == null || ss.Length <= 0)
        {
            return false;
        }

        foreach (var s in ss)
        {
            if (s != null && s is PlayerState && !s.IsDead)
            {
                return true;
            }
        }

        return false;
    }







    void OnGUI()
    {
        if (Config.isDisableShowName) return;

        if (!isHeadVisibleToCamera)
        {
            return;
        }

        // The labels hide beyond 15 units or beyond the shared role hide distance, whichever is
        // smaller.
        if (fDisWithLocalPlayer > 15.0f || fDisWithLocalPlayer > VisibilityManager.ROLE_HIDE_DISTANCE)
        {
            return;
        }

        // ---------------- 处理字体 ------------------------
        if (isCountDown)
        {
            if (!isPortalToOtherFuben || PlayerManager.isInScene)
            {
                // The cast truncates, so 2.7 seconds left shows as 2.
                GUI.Label(rect, (int)fDuration + "秒后进行传送!请勿离开法阵", txtStyle);
            }
            else
            {
                GUI.Label(rect, (int)fDuration + "秒后进行传送!请通知队友到此处集合", txtStyle);
            }
        }

        // ------ 画名字 ---------
        Graphics.DrawName(strName, myNameRect, myNameColor, CommonText.NameTextStyle1, CommonText.NameTextStyle2);
    }

    protected bool IsHeadVisibleToCamera()
    {
        if (!isHeadVisibleToCamera)
        {
            return false;
        }

        if (fDisWithLocalPlayer > 15.0f)
        {
            return false;
        }



        return true;
    }




    // 初始化数据
    public void InitData(BornSync born)
    {
        iEventId = (int)born.id;


        // 获取传送的地点
        try
        {
            // A nextWarp that is not a number makes int.Parse throw. The catch then leaves the
            // goal scene, name and level limit at their defaults, and an unknown warp id does the
            // same.
            int iNextWarp = int.Parse(born.nextWarp);
            MigrateData data = Control.sceneManager.GetMigrate(iNextWarp);

            if (data != null)
            {
                isPortalToOtherFuben = false;
                iGoalScene = data.sceneID;
                strName = data.name;
                iNeedLevel = data.levelLimit;
            }
        }
        catch (Exception)
        {
            isPortalToOtherFuben = false;
        }


        trans = transform;

        type = (EPortalType)born.serialNumber;


        // -------------------------------------------------------
        SetCollider();

        // Destroy takes effect later, so the rest of InitData still runs on this object.
        localTrans = PlayerManager.playerPos;
        if (localTrans == null)
        {
            GameObject.Destroy(gameObject);
        }


        // 名字的位置
        headPos = trans.position;
        // The name anchor sits born.scale.y above the portal, e.g. a portal at y 2 with scale y 3
        // shows its name at y 5.
        headPos.y += born.scale.y;


        Control.sceneManager.miniMap.AddPortal(trans.position, strName);
    }

    // 设置碰撞体
    void SetCollider()
    {
        box = gameObject.AddComponent<SphereCollider>();
        box.radius = 2f;
        box.isTrigger = true;
    }





    public void ChangeState(byte state)
    {
        if (state == ParamData.EVENT_OFF)
        {
            gameObject.SetActive(false);
        }
        else if (state == ParamData.EVENT_RUNNING)
        {
            gameObject.SetActive(true);
            // Entering the running state switches off the player's auto attack and tells them to
            // turn it back on after teleporting.
            if (PlayerManager.playerState != null && PlayerManager.playerState.AutoAttack)
            {
                Control.guiManager.OpenGUI(new TipsInfoGUI(TipsInfoGUI.AREA_MID, TipsInfoGUI.TYPE_ERROR, "传送阵开启,暂时中止自动攻击,请进行传送后手动开启!",false));
                PlayerManager.playerState.AutoAttack = false;
            }
        }

        // Stored for the trigger handlers, which act only while this is non-zero.
        iState = state;
    }
}
