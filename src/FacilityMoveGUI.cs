/*
 * Lets the player move and rotate a placed facility by holding on-screen buttons, and then save or
 * cancel. InitAttribute must succeed before Init, because Init points the camera at the stored
 * transform. During setup the camera focuses on the facility, and the other HUD, the joysticks and
 * the FPS and network displays are hidden. Each frame ShowWindow records which buttons are held,
 * and Action moves or turns the transform from those flags. It blocks a move when short raycasts
 * hit something. Saving sends the terrain-snapped position to the homeland manager, and
 * FinishSavePos closes the window once that save is confirmed. Close or cancel returns the camera
 * to the player and restores the UI.
 */
using System;
using UnityEngine;

public class FacilityMoveGUI : IGUI
{
	private enum MoveType
	{
		ELeft = 1,		//向左移动
		ERight = 2,		//向右移动
		EUp = 3,		//向前移动
		EDown = 4,		//向后移动
		ETurnLeft = 5,	//左转
		ETurnRight = 6,	//右转
	}

	private const int EVENT_CLOSE = 0;

	private const int EVENT_SAVE_POS = 1;

	private GuiData guiData;								//GUI数据

	private GUIResource guiRes;								//GUI资源

	private static FacilityMoveGUI facilityLevelUpGUI; 		//GUI单实例

	private Transform trans;								//对象移动Transform

	private	GUIStyle leftStyle;								//左移动按钮样式
	private	GUIStyle rightStyle;							//右移动按钮样式
	private GUIStyle upStyle;								//前移动按钮样式
	private GUIStyle downStyle;								//后移动按钮样式
	private GUIStyle turnLeftStyle;							//左转按钮样式
	private GUIStyle turnRightStyle;						//右转按钮样式
	private GUIStyle prayBtnStyle;							//确定取消按钮样式

	private Vector3 lastPos;								//上次对象的位置坐标
	private Vector3 lastDir;								//上次对象的旋转位移
	private Vector3 pos;									//本次对象的位置坐标
	private Vector3 dir;									//本次对象的旋转位移

	private int iGuid;										//建筑物guid

	private bool moveFlag;									//是否正在移动标记
	/// <summary>
	/// Grows while a button is held and goes back to 0 when all are released, so each frame's step
	/// keeps growing. At 60 fps a move adds about 0.0167 per frame, so after 30 frames the step is
	/// about 0.5 units per frame. A turn adds ten times as fast, about 5 degrees per frame after 30
	/// frames.
	/// </summary>
	private float touchTime;								//点击按钮时间

	private bool showFps;									//摄像机帧频显示标识
	private bool showNetwork;								//摄像机网络显示标识

	private float fCameraDist;								//摄像机距离目标距离

	private MoveType moveType;								//移动的方向类型

	private bool moveBtnState;								//移动按钮状态
	private bool moveLeftState;								//左移动按钮状态
	private bool moveRightState;							//右移动按钮状态
	private bool moveUpState;								//前移动按钮状态
	private bool moveDownState;								//后移动按钮状态
	private bool moveTurnLeftState;							//左转动按钮状态
	private bool moveTurnRightState;						//右转动按钮状态

	private float fRadius;									//设施长宽中最长的边长的一半
	private float fLength;									//设施在X轴上的长度
	private float fWidth;									//设施在Z轴上的宽度
	private float fHeight;									//设施在Y轴上的高度

	private bool isFrist;									//是否第一次点击移动按纽

	private FacilityMoveGUI()
	{
	}
	//------------------------------------------------------------------------
	public static FacilityMoveGUI Instance()
	{
		if (facilityLevelUpGUI == null)
		{
			facilityLevelUpGUI = new FacilityMoveGUI();
		}

		return facilityLevelUpGUI;
	}
	//------------------------------------------------------------------------
	public FacilityMoveGUI InitAttribute(int guid, Transform tr, float length, float width, bool first)
	{
		iGuid = guid;
		trans = tr;
		isFrist = first;

		if (trans == null)
		{
			Control.guiManager.OpenGUI(new ShowInfoGUI(false, "无效对象", "警告"));
			return null;
		}
		lastPos = tr.position;
		lastDir = tr.eulerAngles;

		fCameraDist = Control.sceneManager.GetCameraDist();

		BoxCollider boxCollider = trans.gameObject.GetComponent<BoxCollider>();
		fLength = boxCollider.size.x;
		fWidth = boxCollider.size.z;

		pos = lastPos;
		dir = lastDir;

		fRadius = fLength > fWidth ? fLength * 0.5f : fWidth * 0.5f;
		fHeight = boxCollider.size.y;
		return facilityLevelUpGUI;
	}
	//------------------------------------------------------------------------
	private void HideAllUI(bool ok)
	{
		Control.fightGUI.HideAllUI = ok;
		InputManager.joySticks.SetActive(!ok);

		if (showFps) {
			Control.fps.IsShowFPS = !ok;
		}

		if (showNetwork) {
			Control.fps.IsShowNetwork = !ok;
		}
	}

	public void Init()
	{
		guiRes = new GUIResource("FacilityMoveGUI", true, -1, -1);
		guiData = new GuiData();
		guiData.isShow = false;
		guiData.id = GUIDef.GUI_FacilityMoveGUI;
		// The window area is 50 smaller in each dimension than the resource size.
		guiData.width = guiRes.width - 50;
		guiData.height = guiRes.height - 50;
		guiData.isSingleUI = true;

		//移动按纽初始化
		leftStyle = new GUIStyle();
		leftStyle.normal.background = (Texture2D)Resources.Load("UI3/sys1_jtz_up", typeof(Texture2D));
		leftStyle.active.background = (Texture2D)Resources.Load("UI3/sys1_jtz_down", typeof(Texture2D));

		rightStyle = new GUIStyle();
		rightStyle.normal.background = (Texture2D)Resources.Load("UI3/sys1_jty_up", typeof(Texture2D));
		rightStyle.active.background = (Texture2D)Resources.Load("UI3/sys1_jty_down", typeof(Texture2D));

		upStyle = new GUIStyle();
		upStyle.normal.background = (Texture2D)Resources.Load("UI3/sys1_jts_up", typeof(Texture2D));
		upStyle.active.background = (Texture2D)Resources.Load("UI3/sys1_jts_down", typeof(Texture2D));

		downStyle = new GUIStyle();
		downStyle.normal.background = (Texture2D)Resources.Load("UI3/sys1_jtx_up", typeof(Texture2D));
		downStyle.active.background = (Texture2D)Resources.Load("UI3/sys1_jtx_down", typeof(Texture2D));

		turnLeftStyle = new GUIStyle();
		turnLeftStyle.normal.background = (Texture2D)Resources.Load("UI3/sys1_jtyou_up", typeof(Texture2D));
		turnLeftStyle.active.background = (Texture2D)Resources.Load("UI3/sys1_jtyou_down", typeof(Texture2D));

		turnRightStyle = new GUIStyle();
		turnRightStyle.normal.background = (Texture2D)Resources.Load("UI3/sys1_jtzuo_up", typeof(Texture2D));
		turnRightStyle.active.background = (Texture2D)Resources.Load("UI3/sys1_jtzuo_down", typeof(Texture2D));

		//移动建造确认取消按纽GUIStyle初始化
		prayBtnStyle = new GUIStyle();
		prayBtnStyle.font = CommonFont.commonFont;
		prayBtnStyle.fontSize = CommonFont.normalSize;
		prayBtnStyle.clipping = TextClipping.Overflow;
		prayBtnStyle.wordWrap = true;
		prayBtnStyle.normal.textColor = new Color(209f / 255f, 163f / 255f, 86f / 255f, 255f / 255f);
		prayBtnStyle.active.textColor = new Color(255f / 255f, 254f / 255f, 190f / 255f, 255f / 255f);
		prayBtnStyle.normal.background = (Texture2D)Resources.Load("UI3/sys1_qirang_01btn_up", typeof(Texture2D));
		prayBtnStyle.active.background = (Texture2D)Resources.Load("UI3/sys1_qirang_01btn_down", typeof(Texture2D));
		prayBtnStyle.alignment = TextAnchor.MiddleCenter;

		// The camera retargets to the facility at distance 30. The FPS and network flags are read
		// before HideAllUI(true) so they hold the player's real settings rather than the hidden
		// state.
		Control.sceneManager.SetCamera(trans, 30f, trans.position, -1);
		Control.sceneManager.SetTargetFlag(true);  
		Control.sceneManager.mainCameraScript.SetPullDistance(50, 5);
		showFps = Control.fps.IsShowFPS;
		showNetwork = Control.fps.IsShowNetwork;

		HideAllUI(true);
	}

	/// <summary>
	/// Unloads every button texture loaded in Init and clears the singleton, so a later Instance
	/// call needs the full setup again.
	/// </summary>
	public void Free()
	{
		guiRes.Free();

		Resources.UnloadAsset(prayBtnStyle.normal.background);
		Resources.UnloadAsset(prayBtnStyle.active.background);
		prayBtnStyle = null;
		Resources.UnloadAsset(turnRightStyle.normal.background);
		Resources.UnloadAsset(turnRightStyle.active.background);
		turnRightStyle = null;
		Resources.UnloadAsset(turnLeftStyle.normal.background);
		Resources.UnloadAsset(turnLeftStyle.active.background);
		turnLeftStyle = null;
		Resources.UnloadAsset(downStyle.normal.background);
		Resources.UnloadAsset(downStyle.active.background);
		downStyle = null;
		Resources.UnloadAsset(upStyle.normal.background);
		Resources.UnloadAsset(upStyle.active.background);
		upStyle = null;
		Resources.UnloadAsset(leftStyle.normal.background);
		Resources.UnloadAsset(leftStyle.active.background);
		leftStyle = null;
		Resources.UnloadAsset(rightStyle.normal.background);
		Resources.UnloadAsset(rightStyle.active.background);
		rightStyle = null;

		facilityLevelUpGUI = null;
	}

	public void Open()
	{
		guiData.isShow = true;
	}

	public void Close()
	{
		// The camera returns to the player at the distance saved by InitAttribute.
		Control.sceneManager.SetCamera(PlayerManager.playerPos, fCameraDist, PlayerManager.playerPos.position, -1);
		Control.sceneManager.SetTargetFlag(false);
		guiData.isShow = false;
		HideAllUI(false);
		Control.sceneManager.mainCameraScript.ResetPullDistance();

		// A facility still flagged as first, meaning not yet saved, is destroyed and its script
		// entry is cleared. FinishSavePos clears this flag before closing, so a saved facility
		// survives.
		if (isFrist)
		{
			UnityEngine.Object.Destroy(trans.gameObject);
			Control.homelandManager.AddFacilityScript(iGuid, null, false);
		}

		Free();
	}

	public void Draw()
	{
		if (guiData != null && guiData.isShow)
		{
			ShowWindow();
		}
	}

	private void ShowWindow()
	{
		//持续点击状态判断
		if (GUI.RepeatButton(guiRes.rects[3], string.Empty, turnRightStyle))
		{
			moveTurnRightState = true;
			moveType = MoveType.ETurnRight;
		}
		else
		{
			moveTurnRightState = false;
		}
		if (GUI.RepeatButton(guiRes.rects[4], string.Empty, turnLeftStyle))
		{
			moveTurnLeftState = true;
			moveType = MoveType.ETurnLeft;
		}
		else
		{
			moveTurnLeftState = false;
		}
		if (GUI.RepeatButton(guiRes.rects[5], string.Empty, upStyle))
		{
			moveUpState = true;
			moveType = MoveType.EUp;
		}
		else
		{
			moveUpState = false;
		}
		if (GUI.RepeatButton(guiRes.rects[6], string.Empty, downStyle))
		{
			moveDownState = true;
			moveType = MoveType.EDown;
		}
		else
		{
			moveDownState = false;
		}
		if (GUI.RepeatButton(guiRes.rects[7], string.Empty, leftStyle))
		{
			moveLeftState = true;
			moveType = MoveType.ELeft;
		}
		else
		{
			moveLeftState = false;
		}
		if (GUI.RepeatButton(guiRes.rects[8], string.Empty, rightStyle))
		{
			moveRightState = true;
			moveType = MoveType.ERight;
		}
		else
		{
			moveRightState = false;
		}

		if (GUI.Button(guiRes.rects[9], "保存", prayBtnStyle))
		{
			GUIEvent(EVENT_SAVE_POS);
		}
		if (GUI.Button(guiRes.rects[32], "取消", prayBtnStyle))
		{
			GUIEvent(EVENT_CLOSE);
		}

		// Action reads this combined flag. It is false only when no direction button is held.
		moveBtnState = moveDownState || moveLeftState || moveRightState || moveUpState || moveTurnLeftState || moveTurnRightState;
	}

	public GuiData GetGUIData()
	{
		return guiData;
	}

	public void GUIEvent(int eventType)
	{
		Control.guiManager.currentGUIStatusType = eventType;
		if (!guiData.isFocus || !Control.inputManager.GetState())
		{
			return;
		}

		switch (eventType)
		{
			case EVENT_CLOSE:
				{
					Control.guiManager.CloseGUI(guiData.id);
					//恢复原来的位置
					trans.position = lastPos;
					trans.eulerAngles = lastDir;
				}
				break;
			case EVENT_SAVE_POS:
				{
					pos = trans.position;
					// The current position is snapped to the terrain before it is sent with the
					// current rotation. The window stays open until FinishSavePos confirms the
					// save.
					Utils.GetTerrainPos(ref pos);
					Control.homelandManager.HandleSetFacilityPos(true, iGuid, 1, pos, dir);
				}
				break;
		}
	}

	public void SetFoucs(bool ok)
	{
		guiData.isFocus = ok;
	}
	//------------------------------------------------------------------------
	public void Action()
	{
		if (guiData == null || !guiData.isFocus)
		{
			return;
		}
		if (moveBtnState)
		{
			moveFlag = true;
			// pos starts each frame at the current position, so moveDir is zero until a move case
			// sets it. Turns never use it. The rays start at half the facility height, one from
			// the centre and two offset sideways by half the length.
			pos = trans.position;
			Vector3 moveDir = pos - trans.position;
			Vector3 rayPos = pos + Vector3.up * fHeight * 0.5f;
			Vector3 rayLeft = rayPos + trans.right * fLength * 0.5f;
			Vector3 rayRight = rayPos - trans.right * fLength * 0.5f;
			switch (moveType)
			{
				case MoveType.ETurnLeft://左转
				case MoveType.ETurnRight://右转
					touchTime += Time.deltaTime * 10;
					// Turn-left adds to the yaw and turn-right subtracts from it, by the growing
					// touchTime, and the result is applied to the transform directly without any
					// collision check.
					dir.y += (moveType == MoveType.ETurnLeft ? touchTime : -touchTime);
					trans.eulerAngles = dir;
					break;
				case MoveType.EDown:
					touchTime += Time.deltaTime * 1f;
					pos += -trans.forward * touchTime;
					moveDir = -trans.forward;
					break;
				case MoveType.EUp:
					touchTime += Time.deltaTime * 1f;
					pos += trans.forward * touchTime;
					moveDir = trans.forward;
					break;
				case MoveType.ELeft:
					touchTime += Time.deltaTime * 1f;
					pos += -trans.right * touchTime;
					moveDir = -trans.right;
					// For sideways moves the side rays are offset along the forward axis by half
					// the width, so they still cover the face that leads the move.
					rayLeft = rayPos + trans.forward * fWidth * 0.5f;
					rayRight = rayPos - trans.forward * fWidth * 0.5f;
					break;
				case MoveType.ERight:
					touchTime += Time.deltaTime * 1f;
					pos += trans.right * touchTime;
					moveDir = trans.right;
					rayLeft = rayPos + trans.forward * fWidth * 0.5f;
					rayRight = rayPos - trans.forward * fWidth * 0.5f;
					break;
			}

			if (moveType != MoveType.ETurnLeft && moveType != MoveType.ETurnRight)
			{
				RaycastHit hitInfo;
				//一条从建筑物下方的方形射向移动方向的线；
				if ((Physics.Raycast(rayPos, moveDir, out hitInfo, fRadius)))
				{
					Control.guiManager.OpenGUI(new TipsInfoGUI(1, 2, "移动方向上存在阻挡物", false));
				}
				else if ((Physics.Raycast(rayLeft, moveDir, out hitInfo, fRadius)))
				{
					Control.guiManager.OpenGUI(new TipsInfoGUI(1, 2, "移动方向上存在阻挡物", false));
				}
				else if ((Physics.Raycast(rayRight, moveDir, out hitInfo, fRadius)))
				{
					Control.guiManager.OpenGUI(new TipsInfoGUI(1, 2, "移动方向上存在阻挡物", false));
				}
				else
				{
					trans.position = pos;
				}
			}
		}
		else if (moveFlag)
		{
			// Runs once after release and resets the speed ramp for the next press.
			touchTime = 0;
			moveFlag = false;
		}
	}

	public int CurrentClickButton()
	{
		return -1;
	}

	public void DrawHintBox(Rect targetposition, bool showme, HintType type)
	{
	}

	//---------------------------------------------------------------------------
	public void FinishSavePos(int guid, Vector3 pos, Vector3 dir)
	{
		if (iGuid == guid)
		{
			isFrist = false;
			lastPos = pos;
			lastDir = dir;
			Control.guiManager.CloseGUI(guiData.id);
		}
	}
}
