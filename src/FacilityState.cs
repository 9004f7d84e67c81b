/*
 * Drives one homeland facility object from the data passed to InitData. It keeps a private
 * Facility record, sets the object's layer, texture and rotation, and decides whether clicking the
 * object opens a menu. For crops, Update advances the growth timer, switches between seed, flower
 * and fruit animations, and positions the on-screen buttons; OnGUI then draws either an
 * acceleration button or an animated harvest hand that calls into Control.homelandManager.
 * LevelUpLand and the extra-facility methods re-run CheckCanBeSelected when selectability can
 * change. InitData must run before Update, because Update reads basicAttr without a null check.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 设施状态
/// </summary>
public class FacilityState : MonoBehaviour
{
    protected const int HOUSE_CLICK_DIS = 10;
    protected const int LAND_CLICK_DIS = 15;
    protected const int CROP_CLICK_DIS = 15;
    protected const int STATE_SEED = 1;
    protected const int STATE_FLOWER = 2;
    protected const int STATE_FRUIT = 3;

    protected Facility basicAttr;					//基本属性
    protected bool canBeSelected;					//是否可被选中
    protected Transform trans;						//对象Transform组件
    protected int iState;							//状态

    protected GUIStyle accStyle;					//加速样式
    protected Rect buttonRect;						//状态Rect
    protected Rect pickRect;						//收获Rect

    protected float fpsTime;						//fps计时
    protected int nowFrame = 0;						//动态显示图片计数

    protected FacilityState extraFacility;			//额外设施
    protected bool isHeadVisibleToCamera;			//是否显示头顶血条
    protected float fDistWithLocalPlayer;			//主角相距距离
    protected Transform playerTrans;				//主角Transform
    protected bool isSelfHomeland;					//是否是自己土地
    protected BoxCollider boxCollider;				//碰撞盒组件
    protected string strAccDes;						//加速描述

    protected const string ANI_SEED = "youmiao";
    protected const string ANI_FLOWER = "shengzhang";
    protected const string ANI_FRUIT = "chengshu";

    void Awake()
    {
        // Initial rect sizes, scaled by Utils.scaleX and scaleY. For crops, InitData later
        // replaces buttonRect's size, and Update overwrites both positions every frame.
        buttonRect = new Rect(133, 50, 57 * Utils.scaleX, 32 * Utils.scaleY);
        pickRect = new Rect(133, 50, 70 * Utils.scaleX, 35 * Utils.scaleY);
        
        // Default layer; InitData moves crops to Config.LAYER_CROP.
        gameObject.layer = Config.LAYER_FACILITY;
    }

    void Update()
    {
        // Only crops grow, so every other type does no per-frame work.
        if (basicAttr.iType != EFacilityType.ECrop)
        {
            return;
        }

        isHeadVisibleToCamera = Utils.IsVisibleFromCamera(trans.position, Control.sceneManager.mainCamera);

        if (playerTrans != null)
            fDistWithLocalPlayer = Vector3.Distance(trans.position, playerTrans.position);

        // Growth time accumulates per frame on top of whatever value the record arrived with.
        basicAttr.fLastTime += Time.deltaTime;

        // Stage thresholds: with iSumTime 100, fLastTime from 50 up to below 100 is flower (2),
        // and above 100 is fruit (3). Below 50, the stage InitData chose stays. Checking iState
        // first restarts the animation only on a change.
        if(basicAttr.fLastTime >= basicAttr.iSumTime * 0.5f && basicAttr.fLastTime < basicAttr.iSumTime)
        {
            if (iState != 2)
            {
                iState = 2;
                PlayAnimation(ANI_FLOWER);
            }
        }
        else if(basicAttr.fLastTime > basicAttr.iSumTime)
        {
            if(iState != 3)
            {
                iState = 3;
                // Once ripe, the crop no longer opens a selection menu; harvesting goes through
                // the OnGUI button instead.
                canBeSelected = false;
                PlayAnimation(ANI_FRUIT);
            }
        }

        if(iState != 3)
        {
            // Places the acceleration button just below the screen rect computed for the crop's
            // position.
            Rect r = Utils.GetRect(buttonRect.width, buttonRect.height, Control.sceneManager.mainCamera, trans.position);
            buttonRect.x = r.x;
            buttonRect.y = r.y + r.height;
        }
        else
        {
            pickRect = Utils.GetRect(pickRect.width, pickRect.height, Control.sceneManager.mainCamera, trans.position);

            // Advances the hand-icon frame at Config.fps frames per second, wrapping to 0 after
            // frame Config.frameCount - 1. For example, a frameCount of 4 gives the sequence 0, 1,
            // 2, 3, 0.
            fpsTime += Time.deltaTime;

            if (fpsTime >= 1.0 / Config.fps)
            {
                if (nowFrame >= Config.frameCount - 1)
                {
                    nowFrame = 0;
                }
                else
                {
                    nowFrame = nowFrame + 1;
                }

                fpsTime = 0f;
            }
        }
    }

    void OnGUI()
    {
        // Skips drawing when the crop is off-screen or too far away, when names are disabled, or
        // when the local player is dead.
        if (!IsHeadVisibleToCamera())
        {
            return;
        }

        if (basicAttr.iType != EFacilityType.ECrop)
        {
            return;
        }

        if (iState == 3)
        {
            // Resource.handTexture is indexed by nowFrame, which Update keeps below
            // Config.frameCount.
            if (GUI.Button(pickRect, Resource.handTexture[nowFrame], MechanismManager.clickButtonStyle))
            {

                // On someone else's homeland a click steals the crop; on one's own it harvests.
                // Index and level are narrowed to byte for these calls.
                if (!isSelfHomeland)
                {
                    Control.homelandManager.StealCrop((byte)basicAttr.iIndex, (byte)basicAttr.iLevel, basicAttr.iGuid);
                }
                else
                {
                    Control.homelandManager.HandleHarvestCrop(true, (byte)basicAttr.iIndex, 0, (byte)basicAttr.iLevel, basicAttr.iGuid);
                }
            }
        }
        else
        {
            // The acceleration button appears only on the viewer's own homeland.
            if (!isSelfHomeland)
                return;

            if (GUI.Button(buttonRect, string.Empty, accStyle))
            {
                // An iAccIngot of -1 marks a crop that cannot be accelerated, so a red tip is
                // shown instead of the confirmation.
                if (basicAttr.iAccIngot == -1)
                {
                    Control.guiManager.OpenGUI(new TipsInfoGUI(1, 2, "该作物无法进行加速!", Color.red));
                    return;
                }

                AccHarvestQuestion question = new AccHarvestQuestion(0, basicAttr.iIndex, (byte)(basicAttr.iLevel), basicAttr.iGuid);

                // strAccDes, built in InitData, carries the ingot cost shown in the confirmation
                // dialog.
                QuestionGUI gui = new QuestionGUI(strAccDes, question);

                Control.guiManager.OpenGUI(gui);
            }
        }
    }

    /// <summary>
    /// 判断角色头顶是否需要显示到屏幕
    /// </summary>
    /// <returns>是否需要显示</returns>
    protected bool IsHeadVisibleToCamera()
    {
        // Each check can hide the head UI. Together, the two distance checks make the limit the
        // smaller of 4.5 and VisibilityManager.ROLE_HIDE_DISTANCE.
        if (!isHeadVisibleToCamera)
            return false;

        if (Config.isDisableShowName)
            return false;

        if (fDistWithLocalPlayer > 4.5f)
            return false;

        if (fDistWithLocalPlayer > VisibilityManager.ROLE_HIDE_DISTANCE)
            return false;

        if (Control.playerManager.IsLocalPlayerDeath())
            return false;

        return true;
    }

    /// <summary>
    /// 销毁响应方法
    /// </summary>
    void OnDestroy()
    {
        // accStyle is created only for crops in InitData, so this releases the two textures loaded
        // there.
        if (accStyle != null)
        {
            Resources.UnloadAsset(accStyle.normal.background);
            Resources.UnloadAsset(accStyle.active.background);
            accStyle = null;
        }
    }

    /// <summary>
    /// 播放动画
    /// </summary>
    void PlayAnimation(string name)
    {
        // Does nothing when there is no Animation component or no clip of that name, so facilities
        // without these clips still work.
        if (animation == null)
        {
            return;
        }

        if(animation[name] == null)
        {
            return;
        }

        animation.clip = animation[name].clip;
        animation.Play();
    }

    /// <summary>
    /// 额外设施属性
    /// </summary>
    private bool HadExtraFacility{
        set
        {
            // Writes the flag into the record, then recomputes selectability, since a plot holding
            // an extra facility cannot be selected.
            basicAttr.hadExtraFacility = value;
            CheckCanBeSelected();
        }
    }

    /// <summary>
    /// 等级属性
    /// </summary>
    public int Level{
        get
        {
            return basicAttr.iLevel;
        }
    }

    /// <summary>
    /// 检测能否被选中
    /// </summary>
    private void CheckCanBeSelected()
    {
        // Starts as selectable and turns false on the first failing rule: the viewer is not the
        // homeland's owner, the plot already holds an extra facility, or the cropland is not yet
        // open.
        canBeSelected = true;

        if(Control.homelandManager.iMaster != PlayerManager.player.id)
        {
            canBeSelected = false;
            return;
        }

        if(basicAttr.hadExtraFacility)
        {
            canBeSelected = false;
            return;
        }

        if(basicAttr.iType == EFacilityType.ECropland && !basicAttr.isOpen)
        {
            canBeSelected = false;
        }
    }
   
    /// <summary>
    /// 初始化服务器设施属性
    /// </summary>
    /// <param name="fa">后台下发设施对象</param>
    public virtual void InitData(Facility fa)
    {
        trans = transform;
        // basicAttr holds what Facility.Clone returns, and every other member reads and writes
        // that record rather than fa.
        basicAttr = Facility.Clone(fa);

        // Needs basicAttr set first, because ModifyAppearance compares against strOldTex and
        // records it.
        ModifyAppearance(fa.strSkinTex, string.Empty);

        CheckCanBeSelected();

        // The server direction is applied as Euler angles in degrees.
        Quaternion ator = Quaternion.identity;
        ator.eulerAngles = new Vector3(fa.dir.x, fa.dir.y, fa.dir.z);
        trans.rotation = ator;

        if (fa.iType == EFacilityType.ECrop)
        {
            // Picks the starting growth stage from the time already elapsed. For example, iSumTime
            // 60 with fLastTime 70 starts as fruit.
            if(basicAttr.fLastTime >= basicAttr.iSumTime * 0.5f && basicAttr.fLastTime < basicAttr.iSumTime)
            {
                iState = 2;
                PlayAnimation(ANI_FLOWER);
            }
            else if(basicAttr.fLastTime >= basicAttr.iSumTime)
            {
                iState = 3;
                PlayAnimation(ANI_FRUIT);
            }
            else
            {
                iState = 1;
                PlayAnimation(ANI_SEED);
            }

            //加速图片
			accStyle = new GUIStyle();
			accStyle.normal.background = (Texture2D)Resources.Load("UI3/sys1_jiasu1_up",typeof(Texture2D));
			accStyle.active.background = (Texture2D)Resources.Load("UI3/sys1_jiasu1_down",typeof(Texture2D));

			// Sizes the button to the pressed-state texture, replacing the width and height set in
			// Awake.
			buttonRect.width = accStyle.active.background.width * Utils.imageScaleX;
			buttonRect.height = accStyle.active.background.height * Utils.imageScaleY;

            gameObject.layer = Config.LAYER_CROP;

            if(basicAttr.isGoldenIngot)
            {
                // Cost text for gold-ingot or silver-ingot acceleration, filled with iAccIngot.
                strAccDes = string.Format("确认消耗<color=yellow>金元宝X{0}</color>直接收获?", basicAttr.iAccIngot);
            }
            else
            {
                strAccDes = string.Format("确认消耗银元宝X{0}直接收获?\n\n<color=red>银元宝不足的部分，将用金元宝代替</color>", basicAttr.iAccIngot);
            }
        }
        else if(fa.iType == EFacilityType.EAddCropland)
        {
            // An expansion plot registers itself with the homeland manager.
            Control.homelandManager.SetExtendFlag(this);
        }

        playerTrans = PlayerManager.playerPos;
        // Compares the homeland owner with the local player id. OnGUI uses this to choose between
        // stealing and harvesting, and to decide whether to show acceleration.
        isSelfHomeland = Control.homelandManager.iMaster == (int)PlayerManager.player.id;
        boxCollider = gameObject.GetComponent<BoxCollider>();
    }

    /// <summary>
    /// 设施选中状态
    /// </summary>
	/// <param name="select">选中(true)|取消(false)</param>
	public virtual void SetSelected(bool select)
    {
        // Does nothing unless CheckCanBeSelected allowed selection and the player's transform is
        // known.
        if (!canBeSelected || PlayerManager.playerPos == null)
            return;

        // Distance is measured on the horizontal plane and kept squared. A player 12 units away
        // gives 144: within the 225 limit for cropland, but beyond the house limit of 100.
        Vector3 dis = trans.position - PlayerManager.playerPos.position;
        dis.y = 0;
        float d = dis.sqrMagnitude;

        switch (basicAttr.iType)
        {
            case EFacilityType.EAddCropland:
                if (d > 15 * 15)
                    return;

                // An expansion plot opens the planting GUI with level 0, while cropland passes its
                // own level.
                Control.guiManager.OpenGUI(PlantCropGUI.Instance().InitAttribute(basicAttr.hadExtraFacility, 0, basicAttr.iIndex));
                break;
            case EFacilityType.ECropland:
                if (d > 15 * 15)
                    return;

                Control.guiManager.OpenGUI(PlantCropGUI.Instance().InitAttribute(basicAttr.hadExtraFacility, basicAttr.iLevel, basicAttr.iIndex));
                break;
            case EFacilityType.EHouse:
                if (d > 10 * 10)
                    return;

                // Parallel lists: the label at each index goes with the action code at the same
                // index, and the last entry carries code 0.
                List<string> items = new List<string>();
                List<int> types = new List<int>();

                if (basicAttr.canLevelUp)
                {
                    items.Add("升级");
                    types.Add(601);
                }

                if (basicAttr.canChangePos)
                {
                    items.Add("移动");
                    types.Add(602);
                }

                items.Add("回收");
                types.Add(603);

                if (items.Count > 0)
                {
                    items.Add("取消");
                    types.Add(0);

                    // The menu's handlers reach the chosen facility through these static fields.
                    GameMenuItem.facility = basicAttr;
                    GameMenuItem.facilityScript = this;
                    Control.guiManager.OpenGUI(new PlayerMenuGUI(-1, -1, 1, "", items.ToArray(), types.ToArray(), null));
                }
                else
                {
                    Control.guiManager.OpenGUI(new ShowInfoGUI(false, "无相关操作", "提示", null));
                }

                break;
            case EFacilityType.ECrop:
                // Crops are handled through OnGUI buttons, not through selection.
                break;

            default:
                break;
        }
    }

    /// <summary>
    /// 获取设施基本信息
    /// </summary>
	public Facility GetData()
    {
        return basicAttr;
    }

    /// <summary>
    /// 土地升级
	/// </summary>
	/// <param name="level">等级</param>
	/// <param name="tex">贴图</param>
	/// <param name="model">模型</param>
	public void LevelUpLand(int level, string tex, string model)
    {
        basicAttr.iLevel = level;

        // A closed plot opens as soon as it gets a positive level, which lets CheckCanBeSelected
        // pass the open-cropland rule.
        if (!basicAttr.isOpen && level > 0)
        {
            basicAttr.isOpen = true;
        }

        CheckCanBeSelected();

        ModifyAppearance(tex, model);
    }

    /// <summary>
    /// 修改贴图
    /// </summary>
	public void ModifyAppearance(string tex, string model, bool isFirst = false)
    {
        // Returns early for a null or empty name, or for the texture already applied, so repeated
        // calls neither reload nor free the same icon.
        if (tex == null || tex == string.Empty || basicAttr.strOldTex == tex)
        {
            return;
        }

        Texture2D texture = Resource.GetIcon(tex, 60, 60, true, true);

        MeshRenderer[] mrs = gameObject.GetComponentsInChildren<MeshRenderer>();

        if(mrs != null)
        {
            foreach(MeshRenderer mr in mrs)
            {
                // Sets the texture on the material of every child MeshRenderer.
                mr.material.mainTexture = texture;
            }
        }

        // Frees the previously applied icon only after the new one is in place.
        if(basicAttr.strOldTex != null && basicAttr.strOldTex != string.Empty)
        {
            Resource.FreeIcon(basicAttr.strOldTex);
        }

        basicAttr.strOldTex = tex;

        // A model name that differs from the record's queues an EModifyUpModel request, keyed by
        // iGuid, for the homeland manager.
        if(model != basicAttr.strModel)
        {
            Facility sync = new Facility();
            sync.iType = EFacilityType.EModifyUpModel;
            sync.id = basicAttr.iGuid;
            sync.iGuid = basicAttr.iGuid;
            sync.strModel = model;

            Control.homelandManager.SetFacilityBornQueue(sync, false);
        }
    }

    /// <summary>
    /// 后台设置设施位置
    /// </summary>
	/// <param name="pos">位置</param>
	/// <param name="dir">朝向</param>
	public void SetPos(Vector3 pos, Vector3 dir)
    {
        trans.position = pos;
        trans.eulerAngles = new Vector3(dir.x, dir.y, dir.z);
    }

    /// <summary>
    /// 设置设施服务器下标
    /// </summary>
	public void SetIndex(int index)
    {
        basicAttr.iIndex = index;
    }

    /// <summary>
    /// 添加额外设施
    /// </summary>
	/// <param name="state">额外设施脚本</param>
	public void AddExtraFacility(FacilityState state)
    {
        // Destroys any existing extra facility first, so at most one is attached; a null argument
        // therefore just clears it.
        RemoveExtraFacility();

        if(state == null)
        {
            return;
        }

        extraFacility = state;

        HadExtraFacility = true;
    }

    /// <summary>
    /// 移除额外设施
    /// </summary>
	public void RemoveExtraFacility()
    {
        if(extraFacility != null)
        {
            Destroy(extraFacility.gameObject);
        }

        HadExtraFacility = false;
    }

    /// <summary>
    /// 处理设施升级
    /// </summary>
	/// <param name="tran">设施升级后的模型</param>
	/// <param name="facility">后台下发设施对象</param>
	public void HandleLevelUp(Transform tran, Facility facility)
    {
        if (tran == null)
        {
            return;
        }

        // Old child models are destroyed before the new model is parented, so this loop cannot
        // catch the new one.
        foreach (Transform tr in trans)
        {
            Destroy(tr.gameObject);
        }

        // The root collider takes on the new model's collider shape, and the model's own collider
        // is disabled, leaving only the root's collider active.
        BoxCollider bc = tran.GetComponent<BoxCollider>();

        if (boxCollider != null && bc != null)
        {
            boxCollider.center = bc.center;
            boxCollider.size = bc.size;
            bc.enabled = false;
        }

        tran.rotation = trans.rotation;
        tran.parent = trans;
        tran.localPosition = Vector3.zero;

        // A null facility only swaps the model and leaves the record untouched.
        if (facility == null)
        {
            return;
        }

        // Deducts the previous level's upgrade cost before that requirement is replaced below.
        if (basicAttr.levelUpNeed != null)
        {
            basicAttr.levelUpNeed.DeductConsume();
        }

        gameObject.name = facility.strName;
        basicAttr.strName = facility.strName;
        basicAttr.strIcon = facility.strIcon;
        basicAttr.strModel = facility.strModel;
        basicAttr.strSkinTex = facility.strSkinTex;
        basicAttr.canChangePos = facility.canChangePos;
        basicAttr.canLevelUp = facility.canLevelUp;
        basicAttr.strNewModel = facility.strNewModel;

        // Rebuilds levelUpNeed field by field into new objects, so the record does not hold the
        // incoming requirement or its prop array.
        if (facility.levelUpNeed != null)
        {
            basicAttr.levelUpNeed = new FacilityNeed("设施升级");
            basicAttr.levelUpNeed.iMoney = facility.levelUpNeed.iMoney;
            basicAttr.levelUpNeed.SetIngotConsume(facility.levelUpNeed.IsGoldenIngot, facility.levelUpNeed.Ingot);

            if (facility.levelUpNeed.props != null)
            {
                basicAttr.levelUpNeed.props = new HouseProp[facility.levelUpNeed.props.Length];

                for (int i = 0; i < facility.levelUpNeed.props.Length; i++)
                {
                    basicAttr.levelUpNeed.props[i] = new HouseProp();
                    basicAttr.levelUpNeed.props[i].iProp = facility.levelUpNeed.props[i].iProp;
                    basicAttr.levelUpNeed.props[i].strName = facility.levelUpNeed.props[i].strName;
                    basicAttr.levelUpNeed.props[i].strIcon = facility.levelUpNeed.props[i].strIcon;
                    basicAttr.levelUpNeed.props[i].iNeedCount = facility.levelUpNeed.props[i].iNeedCount;
                }
            }
        }

        basicAttr.length = facility.length;
        basicAttr.width = facility.width;
        basicAttr.strFuction = facility.strFuction;
        basicAttr.strDes = facility.strDes;
    }

    /// <summary>
    /// 销毁自身
    /// </summary>
    public void DestroySelf()
    {
        Destroy(gameObject);
    }
}
