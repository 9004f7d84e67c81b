/*
 * A wild pet that the local player can catch within its 50-second lifetime. iCatchState drives the
 * flow: 1 shows an animated hand button when within 3 units, 2 runs a 5-second cast with a
 * progress bar, and 3 waits for the server and falls back to 1 after 5 seconds. If the required
 * goods are short, the button opens a payment question instead, whose handler receives this pet;
 * PayForCatchPet then starts the cast with the pay flag set. When the bar fills, HandleCatchPet is
 * sent once with a pay or no-pay flag. On expiry the pet destroys itself and leaves
 * actorManager.petForCatch.
 */
using System;
using UnityEngine;

public class PetForCatch : MilitaryState
{
	private long lMasterId;						// 主人ID
	private Vector3 clickPosition;
	private float startUseTime;
	private float fLife;						// 生命时间
	/// <summary>
	/// Holds 1 (available), 2 (casting) or 3 (waiting for the server).
	/// </summary>
	private int iCatchState;				// 捕捉状态
 private float BTN_WIDTH = 70f * Utils.scaleX;  // 按钮大小
	/// <summary>
	/// Half of BTN_WIDTH, so the button sits centred on the anchor.
	/// </summary>
	private float BTN_X = 35f * Utils.scaleX;
	/// <summary>
	/// Seconds to wait in state 3 before the pet becomes catchable again.
	/// </summary>
	private float fWaitServer;			// 等待服务器返回

	private bool isPayForCatchPet;
	private float fpsTime;  // 动画计时
	private int nowFrame; // 当前的帧位置
	// Use this for initialization
	private void Awake()
	{
		InitComponent();
		gameObject.layer = Config.LAYER_DAEMON;	// 设置层
		lastPos = trans.position;
		fLife = 50;
		iCatchState = 1;
		fWaitServer = 5;
	}

	// Update is called once per frame
	private void Update()
	{
		if(!Action()) return;
        

		// Anchor point: horizontal centre of the name rect, one name-height above its top.
		clickPosition.x = myNameRect.x + myNameRect.width / 2;
		clickPosition.y = myNameRect.y - myNameRect.height;
		
		if (iCatchState == 3)
		{
			fWaitServer -= Time.deltaTime;
			if (fWaitServer <= 0)
			{
				fWaitServer = 5;
				iCatchState = 1;
			}
		}

		fLife -= Time.deltaTime;
		if (fLife <= 0)
		{
			// If the pet expires mid-cast, the local player is returned to idle.
			if (iCatchState == 2)
			{
				PlayerManager.playerState.Idle(0);
			}
            DestroySelf(false);

            if (Control.actorManager.petForCatch.ContainsKey(militaryData.id))
            {
                Control.actorManager.petForCatch.Remove(militaryData.id);
            }
		}
	}

	void LateUpdate()
	{
		LateAction();
	}
    void OnGUI()
    {
        // Moves the hand animation one frame every 1/Config.fps seconds, wrapping to 0 after
        // Config.frameCount-1; with 4 frames it shows 0,1,2,3,0. This runs before the early
        // returns.
        fpsTime += Time.deltaTime;  // 记录时间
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
            fpsTime = 0;
        }
        if (isDestroySelf) return;	

		if(fDistWithLocalPlayer >= VisibilityManager.ROLE_HIDE_DISTANCE) return;
		if (Draw())
		{
			if (iCatchState == 1)
			{
				// At 3 units or more, no button is shown.
				if (fDistWithLocalPlayer >= 3)	// 超出范围 不能够捕捉
				{
					return;
				}

				if (PlayerManager.playerState != null && PlayerManager.playerState.IsDead)	// 死亡不能捕捉
				{
					return;
				}

                if (GUI.Button(new Rect(clickPosition.x - BTN_X, clickPosition.y - BTN_WIDTH, BTN_WIDTH, BTN_WIDTH), Resource.handTexture[nowFrame], MechanismManager.clickButtonStyle)) // 手形
				{
					SceneManager.isTouchGUIButton = true;

					if(PetManager.catchNeedGoods!=null)
					{
						// Short goods open a pay prompt and stop here. Only when the goods are
						// enough is the carry limit checked; with no catchNeedGoods, neither check
						// runs.
						int numInPackage = Control.packageManager.GetPropsNumByID(PetManager.catchNeedGoods.iGoods, (int)Constant.EPackType.PACK_ISBAG);
						if(numInPackage<PetManager.catchNeedGoods.iNeedCount)
						{
							string tipStr= string.Format("{0} 不足,是否花费{1}银元宝进行捕捉!\n\n<color=red>银元宝不足的部分，将用金元宝代替</color>",
							                             PetManager.catchNeedGoods.strName,PetManager.iCatchMoney);
							QuestionGUI question = new QuestionGUI(tipStr,new PayForCatchPetQuestion(this));
							Control.guiManager.OpenGUI(question);
							return;
						}
						else
						{
							if(PetManager.iCurrPetCount>=PetManager.iMaxPetCount)
							{
								Control.guiManager.OpenGUI(new TipsInfoGUI(1,2,"宠物已达携带上限,无法继续捕捉！",false));
								return;
							}
						}
					}


					PlayerManager.playerState.DisplayAction("yinchang", WrapMode.Loop, 5);
					startUseTime = Time.time;
					// Starts the cast without the pay flag; the progress bar measures time from
					// startUseTime.
					iCatchState = 2;
					isPayForCatchPet = false;

					PlayerManager.petManager.currCatchPet = this;
				}
			}
			else if (iCatchState == 2)
			{
				
				// Progress is elapsed time over 5 seconds, e.g. 2.5 s gives 0.5, a half-filled bar
				// and the label "50.0%".
				float fValue = (Time.time - startUseTime) / 5f;
				if (fValue >= 1)
				{
					fValue = 1;			
					// 开始抓取请求技能释放

					if(isPayForCatchPet)
					{
						// Sent only on the frame the bar fills, because the state moves to 3 at
						// once.
						PlayerManager.petManager.HandleCatchPet(true,this.militaryData.id,(int)Constant.ECaptureNeedType.NeedEpay);
					}
					else
					{
						PlayerManager.petManager.HandleCatchPet(true,this.militaryData.id,(int)Constant.ECaptureNeedType.NoNeedEpay);
					}

					iCatchState = 3;
				}
                float width = 110 * Utils.scaleX;
                float height = 11 * Utils.scaleX;
                float minus_x = 55 * Utils.scaleX;
                float minus_y = 55 * Utils.scaleX;
				// 绘制进度条
				GUI.DrawTexture(new Rect(clickPosition.x - minus_x , clickPosition.y - minus_y, width, height), MechanismManager.processBarBG);
                // Clipping the group to fValue times the width reveals that fraction of the
                // full-width bar texture.
                GUI.BeginGroup(new Rect(clickPosition.x - minus_x, clickPosition.y - minus_y, fValue * width, height));
                GUI.DrawTexture(new Rect(0, 0, width, height), MechanismManager.processBar);
				GUI.EndGroup();
				GUI.Label(new Rect(clickPosition.x - minus_x , clickPosition.y - minus_y, width, height), "" + (fValue * 100).ToString("F1") + "%", CommonText.HpTextStyle);
			}
		}
	}

	// 候选宠使用银子抓取
	public void PayForCatchPet()
	{
		// The paid flag stays set until a catch is started again from the button.
		isPayForCatchPet = true;
		PlayerManager.playerState.DisplayAction("yinchang", WrapMode.Loop, 5);
		startUseTime = Time.time;
		iCatchState = 2;
	}

	/// <summary>
	/// 申请基本参数
	/// </summary>
	/// <param name="tarData"></param>
	public override void InitData(BornSync state)
	{
		militaryData = new Military(state);
        basicAttr = new BasicAttr();
        // Builds the display name, e.g. a normal level-1 pet named X becomes "1级 X宝宝"; smallType 1
        // adds the mutation marker after the level.
        string levelStr = militaryData.iLevel + "级 ";
        if (state.smallType == 1)
        {
            levelStr += "变异";
        }
        ChangeSkinColor(state.skinColor);
		militaryData.strName = levelStr + militaryData.strName;		// 增加级别显示		

		if (militaryData.iLevel == 1)
		{
			militaryData.strName += "宝宝";
		}
		
        base.InitData(state);	// 副类初始化

		ChangeCurrentPos(GetAbsTerrainPos(trans.position), true);// 我的影子位置
		Idle(0);
		// Appears at half opacity, the same value FrameCountAction uses when re-emerging it.
		Emerge(false, 0.5f);
		hadFinishLoaded = true;
	}

	// 设置宠名字颜色
	public override void SetNameColor()
	{
		myNameColor = new Color(110/(float)255,161/(float)255,120/(float)255);
	}

	public override void FrameCountAction()
	{
		base.FrameCountAction();
		// Uses a strict greater-than, so at exactly ROLE_HIDE_DISTANCE the pet stays visible,
		// though OnGUI already stops drawing at that distance.
		if (fDistWithLocalPlayer > VisibilityManager.ROLE_HIDE_DISTANCE)
		{
			Hide(true);
		}
		else 
		{
            if(!isDestroySelf && !isInvisible)
            {
                Emerge(true, 0.5f);
            }
		}
	}
	
	//中断抓宠
	public void InterruptCatch()
	{
		// Only the state is reset; isPayForCatchPet and startUseTime keep their values.
		iCatchState = 1;
	}
}
