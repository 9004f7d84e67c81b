/*
 * Shows one step of an in-game tutorial as a small borderless window, with the step chosen by the
 * value passed to the constructor. Init lays out that step's rectangles from the GUI resource,
 * scaled to the screen. For three of the steps it also hides the on-screen joystick, which Free
 * turns back on. Each frame, Action checks a per-step timeout and a joystick touch, while Draw and
 * ShowWindow shake the window sideways and draw hints, animation frames or an invisible button.
 * Clicks, touches and timeouts all pass into GUIEvent, which runs the step's game action, closes
 * this GUI and reports the step finished to the guide manager. Init must run before Open, Draw or
 * SetFoucs, because they read the data it creates.
 */
using System;
using UnityEngine;

/// <summary>
/// An instance serves one tutorial step for its whole life, since iEnumStep is only assigned by the
/// constructor.
/// </summary>
public class GuideSceneGUI : IGUI {
	private GUIResource guiRes;
	private GuiData gdata;
	
	/// <summary>
	/// Per-step layouts. Entry 0 is the window's screen rectangle. The other entries are relative
	/// to the window's top-left corner, because content drawn inside GUI.Window uses window-local
	/// coordinates.
	/// </summary>
	private Rect[] rectMoveJoysticks = new Rect[5];
	private Rect[] rectNormalAttack = new Rect[5];
	private Rect[] rectSkillAttack = new Rect[5];
	private Rect[] rectUseHPMedicine = new Rect[5];
	private Rect[] rectFoundMonster = new Rect[5];
	/// <summary>
	/// Only three entries: 0 is the window, 1 the zoom hint area and 2 the rotate hint area.
	/// </summary>
	private Rect[] rectRotateCamera = new Rect[3];
	
	private GuideSceneManager.EnumStep iEnumStep = 0;
	/// <summary>
	/// Time.time when the step started. Action measures the timeout from it and resets it when the
	/// timeout fires, and the RotateCamera animation phases are also timed from it.
	/// </summary>
	private float fStartShowTime = 0;
	/// <summary>
	/// Seconds before Action raises the timeout event 50. Steps with no branch in Init leave it at
	/// 0, so the first Action call after time has advanced already times out.
	/// </summary>
	private float fCloseWindowTime = 0;
	
	/// <summary>
	/// Ensures a touch on the joystick step raises event 100 only once.
	/// </summary>
	private bool isTouchJoysticks = false;
	/// <summary>
	/// Counts presses of the normal-attack button; the fifth press ends the step.
	/// </summary>
	private int iNormalAttackCount = 0;
	private Texture2D[] texRotateCamera;
	private int iRotatePicIndex = 0;
	private float fRotateStepTime = 0;
	private Texture2D[] texScaleCamera;
	private int iScalePicIndex = 0;			//0-3
	private float fScaleStepTime = 0;
	/// <summary>
	/// Seconds each animation frame stays on screen. fStoreChangePicTime adds up deltaTime until it
	/// reaches this value, then the frame index advances.
	/// </summary>
	private float fChangePicTimeSpace = 0.25f;
	private float fStoreChangePicTime = 0;
	private GUIStyle rotateCameraWordStyle = null;
	private GUIStyle rotateCameraWordStyle2 = null;

	public GuideSceneGUI(GuideSceneManager.EnumStep iStep){
		iEnumStep = iStep;
	}
	
	/// <summary>
	/// Each branch takes one anchor rectangle from the resource as the window, then places the
	/// child rectangles relative to that anchor.
	/// </summary>
	public void Init() {
		gdata = new GuiData();
		gdata.isShow = false;
		gdata.id = GUIDef.GUI_GuideSceneGUI;
		guiRes = new GUIResource("GuideSceneGUI");
		fStartShowTime = Time.time;
		if (iEnumStep == GuideSceneManager.EnumStep.MoveJoysticks) {				//移动摇杆
			fCloseWindowTime = 4f;
			// Widths and heights are both multiplied by scaleX, so an element keeps its
			// proportions while its X and Y positions use separate scales.
			rectMoveJoysticks[0] = new Rect(guiRes.rects[22].x * Utils.scaleX, guiRes.rects[22].y * Utils.scaleY, guiRes.rects[22].width * Utils.scaleX, guiRes.rects[22].height * Utils.scaleX);
			// The window bounds come from the anchor rectangle. ShowWindow later rewrites gdata.x
			// for the shake effect.
			gdata.x = (int)rectMoveJoysticks[0].x;
			gdata.y = (int)rectMoveJoysticks[0].y;
			gdata.width = (int)rectMoveJoysticks[0].width;
			gdata.height = (int)rectMoveJoysticks[0].height;
			// Child offsets subtract the anchor's unscaled position before scaling. For example,
			// anchor x 200, child x 300 and scaleX 1.5 give a local x of (300-200)*1.5 = 150.
			rectMoveJoysticks[1] = new Rect((guiRes.rects[50].x - guiRes.rects[22].x) * Utils.scaleX, (guiRes.rects[50].y - guiRes.rects[22].y) * Utils.scaleY, guiRes.rects[50].width * Utils.scaleX, guiRes.rects[50].height * Utils.scaleX);
			rectMoveJoysticks[2] = new Rect((guiRes.rects[9].x - guiRes.rects[22].x) * Utils.scaleX, (guiRes.rects[9].y - guiRes.rects[22].y) * Utils.scaleY, guiRes.rects[9].width * Utils.scaleX, guiRes.rects[9].height * Utils.scaleX);
			rectMoveJoysticks[3] = new Rect((guiRes.rects[8].x - guiRes.rects[22].x) * Utils.scaleX, (guiRes.rects[8].y - guiRes.rects[22].y) * Utils.scaleY, guiRes.rects[8].width * Utils.scaleX, guiRes.rects[8].height * Utils.scaleX);
			rectMoveJoysticks[4] = new Rect((guiRes.rects[90].x - guiRes.rects[22].x) * Utils.scaleX, (guiRes.rects[90].y - guiRes.rects[22].y) * Utils.scaleY, guiRes.rects[90].width * Utils.scaleX, guiRes.rects[90].height * Utils.scaleX);
		}else if (iEnumStep == GuideSceneManager.EnumStep.NormalAttack) {			//普通攻击
			fCloseWindowTime = 5f;
			rectNormalAttack[0] = new Rect(guiRes.rects[51].x * Utils.scaleX, guiRes.rects[51].y * Utils.scaleY, guiRes.rects[51].width * Utils.scaleX, guiRes.rects[51].height * Utils.scaleX);
			gdata.x = (int)rectNormalAttack[0].x;
			gdata.y = (int)rectNormalAttack[0].y;
			gdata.width = (int)rectNormalAttack[0].width;
			gdata.height = (int)rectNormalAttack[0].height;
			rectNormalAttack[1] = new Rect((guiRes.rects[15].x - guiRes.rects[51].x) * Utils.scaleX, (guiRes.rects[15].y - guiRes.rects[51].y) * Utils.scaleY, guiRes.rects[15].width * Utils.scaleX, guiRes.rects[15].height * Utils.scaleX);
			rectNormalAttack[2] = new Rect((guiRes.rects[23].x - guiRes.rects[51].x) * Utils.scaleX, (guiRes.rects[23].y - guiRes.rects[51].y) * Utils.scaleY, guiRes.rects[23].width * Utils.scaleX, guiRes.rects[23].height * Utils.scaleX);
			rectNormalAttack[3] = new Rect((guiRes.rects[10].x - guiRes.rects[51].x) * Utils.scaleX, (guiRes.rects[10].y - guiRes.rects[51].y) * Utils.scaleY, guiRes.rects[10].width * Utils.scaleX, guiRes.rects[10].height * Utils.scaleX);
			rectNormalAttack[4] = new Rect((guiRes.rects[24].x - guiRes.rects[51].x) * Utils.scaleX, (guiRes.rects[24].y - guiRes.rects[51].y) * Utils.scaleY, guiRes.rects[24].width * Utils.scaleX, guiRes.rects[24].height * Utils.scaleX);
		}else if (iEnumStep == GuideSceneManager.EnumStep.SkillAttack) {				//技能攻击
			fCloseWindowTime = 5f;
			rectSkillAttack[0] = new Rect(guiRes.rects[52].x * Utils.scaleX, guiRes.rects[52].y * Utils.scaleY, guiRes.rects[52].width * Utils.scaleX, guiRes.rects[52].height * Utils.scaleX);
			gdata.x = (int)rectSkillAttack[0].x;
			gdata.y = (int)rectSkillAttack[0].y;
			gdata.width = (int)rectSkillAttack[0].width;
			gdata.height = (int)rectSkillAttack[0].height;
			rectSkillAttack[1] = new Rect((guiRes.rects[17].x - guiRes.rects[52].x) * Utils.scaleX, (guiRes.rects[17].y - guiRes.rects[52].y) * Utils.scaleY, guiRes.rects[17].width * Utils.scaleX, guiRes.rects[17].height * Utils.scaleX);
			rectSkillAttack[2] = new Rect((guiRes.rects[27].x - guiRes.rects[52].x) * Utils.scaleX, (guiRes.rects[27].y - guiRes.rects[52].y) * Utils.scaleY, guiRes.rects[27].width * Utils.scaleX, guiRes.rects[27].height * Utils.scaleX);
			rectSkillAttack[3] = new Rect((guiRes.rects[26].x - guiRes.rects[52].x) * Utils.scaleX, (guiRes.rects[26].y - guiRes.rects[52].y) * Utils.scaleY, guiRes.rects[26].width * Utils.scaleX, guiRes.rects[26].height * Utils.scaleX);
			rectSkillAttack[4] = new Rect((guiRes.rects[28].x - guiRes.rects[52].x) * Utils.scaleX, (guiRes.rects[28].y - guiRes.rects[52].y) * Utils.scaleY, guiRes.rects[28].width * Utils.scaleX, guiRes.rects[28].height * Utils.scaleX);
		}else if (iEnumStep == GuideSceneManager.EnumStep.UseHPMedicine) {			//使用血药
			// The joystick stays hidden while this step runs; Free turns it back on.
			if (InputManager.joySticks != null) {
				InputManager.joySticks.SetActive(false);
			}
			fCloseWindowTime = 3f;
			rectUseHPMedicine[0] = new Rect(guiRes.rects[53].x * Utils.scaleX, guiRes.rects[53].y * Utils.scaleY, guiRes.rects[53].width * Utils.scaleX, guiRes.rects[53].height * Utils.scaleX);
			gdata.x = (int)rectUseHPMedicine[0].x;
			gdata.y = (int)rectUseHPMedicine[0].y;
			gdata.width = (int)rectUseHPMedicine[0].width;
			gdata.height = (int)rectUseHPMedicine[0].height;
			rectUseHPMedicine[1] = new Rect((guiRes.rects[18].x - guiRes.rects[53].x) * Utils.scaleX, (guiRes.rects[18].y - guiRes.rects[53].y) * Utils.scaleY, guiRes.rects[18].width * Utils.scaleX, guiRes.rects[18].height * Utils.scaleX);
			rectUseHPMedicine[2] = new Rect((guiRes.rects[35].x - guiRes.rects[53].x) * Utils.scaleX, (guiRes.rects[35].y - guiRes.rects[53].y) * Utils.scaleY, guiRes.rects[35].width * Utils.scaleX, guiRes.rects[35].height * Utils.scaleX);
			rectUseHPMedicine[3] = new Rect((guiRes.rects[33].x - guiRes.rects[53].x) * Utils.scaleX, (guiRes.rects[33].y - guiRes.rects[53].y) * Utils.scaleY, guiRes.rects[33].width * Utils.scaleX, guiRes.rects[33].height * Utils.scaleX);
			rectUseHPMedicine[4] = new Rect((guiRes.rects[40].x - guiRes.rects[53].x) * Utils.scaleX, (guiRes.rects[40].y - guiRes.rects[53].y) * Utils.scaleY, guiRes.rects[40].width * Utils.scaleX, guiRes.rects[40].height * Utils.scaleX);
		}else if (iEnumStep == GuideSceneManager.EnumStep.FoundMonster) {			//寻找怪物
			if (InputManager.joySticks != null) {
				InputManager.joySticks.SetActive(false);
			}
			fCloseWindowTime = 5f;
			rectFoundMonster[0] = new Rect(guiRes.rects[54].x * Utils.scaleX, guiRes.rects[54].y * Utils.scaleY, guiRes.rects[54].width * Utils.scaleX, guiRes.rects[54].height * Utils.scaleX);
			gdata.x = (int)rectFoundMonster[0].x;
			gdata.y = (int)rectFoundMonster[0].y;
			gdata.width = (int)rectFoundMonster[0].width;
			gdata.height = (int)rectFoundMonster[0].height;
			rectFoundMonster[1] = new Rect((guiRes.rects[19].x - guiRes.rects[54].x) * Utils.scaleX, (guiRes.rects[19].y - guiRes.rects[54].y) * Utils.scaleY, guiRes.rects[19].width * Utils.scaleX, guiRes.rects[19].height * Utils.scaleX);
			rectFoundMonster[2] = new Rect((guiRes.rects[48].x - guiRes.rects[54].x) * Utils.scaleX, (guiRes.rects[48].y - guiRes.rects[54].y) * Utils.scaleY, guiRes.rects[48].width * Utils.scaleX, guiRes.rects[48].height * Utils.scaleX);
			rectFoundMonster[3] = new Rect((guiRes.rects[41].x - guiRes.rects[54].x) * Utils.scaleX, (guiRes.rects[41].y - guiRes.rects[54].y) * Utils.scaleY, guiRes.rects[41].width * Utils.scaleX, guiRes.rects[41].height * Utils.scaleX);
			rectFoundMonster[4] = new Rect((guiRes.rects[49].x - guiRes.rects[54].x) * Utils.scaleX, (guiRes.rects[49].y - guiRes.rects[54].y) * Utils.scaleY, guiRes.rects[49].width * Utils.scaleX, guiRes.rects[49].height * Utils.scaleX);
		}else if (iEnumStep == GuideSceneManager.EnumStep.RotateCamera) {			//环绕视点并缩放
			if (InputManager.joySticks != null) {
				InputManager.joySticks.SetActive(false);
			}
			fCloseWindowTime = 4.5f;
			// The rotate animation starts at frame 0. A negative index later marks the switch to
			// the zoom phase.
			iRotatePicIndex = 0;
			// With the 4.5 s limit, rotate frames play for the first 2.1 s. Zoom frames play once
			// less than 2.1 s remain, which means after 2.4 s, so for about 0.3 s neither is
			// drawn.
			fRotateStepTime = 2.1f;
			fScaleStepTime = 2.1f;
			// Two styles that differ only in text colour. ShowWindow draws the hint text with the
			// second style first, shifted one pixel, then draws it again with this style on top.
			rotateCameraWordStyle = new UnityEngine.GUIStyle();
			rotateCameraWordStyle.font = CommonFont.commonFont;
			rotateCameraWordStyle.fontSize = CommonFont.bigSize;
			rotateCameraWordStyle.alignment = UnityEngine.TextAnchor.LowerCenter;
			rotateCameraWordStyle.wordWrap = true;
			rotateCameraWordStyle.normal.textColor = CommonText.textColors[10];
			rotateCameraWordStyle2 = new UnityEngine.GUIStyle();
			rotateCameraWordStyle2.font = CommonFont.commonFont;
			rotateCameraWordStyle2.fontSize = CommonFont.bigSize;
			rotateCameraWordStyle2.alignment = UnityEngine.TextAnchor.LowerCenter;
			rotateCameraWordStyle2.wordWrap = true;
			rotateCameraWordStyle2.normal.textColor = CommonText.textColors[11];
			rectRotateCamera[0] = new Rect(guiRes.rects[55].x * Utils.scaleX, guiRes.rects[55].y * Utils.scaleY, guiRes.rects[55].width * Utils.scaleX, guiRes.rects[55].height * Utils.scaleX);
			gdata.x = (int)rectRotateCamera[0].x;
			gdata.y = (int)rectRotateCamera[0].y;
			gdata.width = (int)rectRotateCamera[0].width;
			gdata.height = (int)rectRotateCamera[0].height;
			rectRotateCamera[1] = new Rect((guiRes.rects[14].x - guiRes.rects[55].x) * Utils.scaleX, (guiRes.rects[14].y - guiRes.rects[55].y) * Utils.scaleY, guiRes.rects[14].width * Utils.scaleX, guiRes.rects[14].height * Utils.scaleX);
			rectRotateCamera[2] = new Rect((guiRes.rects[7].x - guiRes.rects[55].x) * Utils.scaleX, (guiRes.rects[7].y - guiRes.rects[55].y) * Utils.scaleY, guiRes.rects[7].width * Utils.scaleX, guiRes.rects[7].height * Utils.scaleX);
			// Five rotate frames and four zoom frames are loaded by numbered resource paths
			// starting at 1; Free unloads them.
			texRotateCamera = new Texture2D[5];
			for (int i = 0; i < texRotateCamera.Length; i++) {
				texRotateCamera[i] = Resources.Load("UI3/sys1_zhuanshijiao_" + (i + 1), typeof(Texture2D)) as Texture2D;
			}
			texScaleCamera = new Texture2D[4];
			for (int i = 0; i < texScaleCamera.Length; i++) {
				texScaleCamera[i] = Resources.Load("UI3/sys1_suofang_" + (i + 1), typeof(Texture2D)) as Texture2D;
			}
		}else {
			// Any other step uses the resource's own origin and size for the window.
			gdata.x = (int)guiRes.ox;
			gdata.y = (int)guiRes.oy;
			gdata.width = guiRes.width;
			gdata.height = guiRes.height;
		}
	}

	/// <summary>
	/// Releases the resource and clears gdata so Draw stops drawing. Unloads any loaded animation
	/// textures, and turns the joystick back on whatever the step was.
	/// </summary>
	private void Free() {
		if (guiRes != null) {
			guiRes.Free();
			guiRes = null;
		}
		gdata = null;
		if (texRotateCamera != null) {
			for (int i = 0; i < texRotateCamera.Length; i++) {
				Resources.UnloadAsset(texRotateCamera[i]);
			}
		}
		if (texScaleCamera != null) {
			for (int i = 0; i < texScaleCamera.Length; i++) {
				Resources.UnloadAsset(texScaleCamera[i]);
			}
		}
		rotateCameraWordStyle = null;
		rotateCameraWordStyle2 = null;
		if (InputManager.joySticks != null) {
			InputManager.joySticks.SetActive(true);
		}
    }
	
	/// <summary>
	/// Only marks the window visible; gdata must already exist from Init.
	/// </summary>
	public void Open() {
		gdata.isShow = true;
	}
	
	/// <summary>
	/// After Close, Open would need a fresh Init first, because Free sets gdata to null.
	/// </summary>
	public void Close() {
		Free();
    }
	
	/// <summary>
	/// Polled each frame. It checks the timeout first, then, on the joystick step only, a click or
	/// touch inside the window.
	/// </summary>
	public void Action() {
		if (Time.time - fStartShowTime > fCloseWindowTime) {
			// Resetting the start time spaces out repeated timeout events when GUIEvent returns
			// early because the window lacks focus.
			fStartShowTime = Time.time;
			GUIEvent(50);
			return;
		}
		if (iEnumStep == GuideSceneManager.EnumStep.MoveJoysticks) {
			if (!isTouchJoysticks) {
				if (Input.GetMouseButtonDown(0)) {
					// Input.mousePosition counts Y from the bottom, while GUI rectangles count it
					// from the top. So Y is flipped against Screen.height before the point is
					// tested against the window's screen rectangle.
					if (rectMoveJoysticks[0].Contains(new Vector2(Input.mousePosition.x, (Screen.height - Input.mousePosition.y)))) {
						isTouchJoysticks = true;
						GUIEvent(100);
					}
				}
			}
		}
	}

	/// <summary>
	/// Draws nothing before Init, after Free, or until Open sets isShow.
	/// </summary>
	public void Draw() {
		if(gdata == null || !gdata.isShow)
			return;
		// GUIStyle.none gives the window no background, so everything visible comes from
		// ShowWindow.
		GUI.Window(gdata.id, new Rect(gdata.x, gdata.y, gdata.width, gdata.height), ShowWindow, string.Empty, GUIStyle.none);
		// Called on every draw so this window stays in front of other GUI windows.
		GUI.BringWindowToFront(gdata.id);
	}
	
	/// <summary>
	/// Window callback that draws the current step's content. The gdata.x change made here takes
	/// effect on the next Draw.
	/// </summary>
	private void ShowWindow(int id) {
		if (iEnumStep == GuideSceneManager.EnumStep.MoveJoysticks) {
			// Shake effect: for the first 0.25 s of each 0.5 s cycle, the window moves by 10
			// scaled pixels. At Time.time 3.1 the remainder 0.1 shifts it; at 3.3 the remainder
			// 0.3 restores it. This step shifts right, the others shift left.
			if (Time.time % 0.5 < 0.25) {
				gdata.x = (int)rectMoveJoysticks[0].x + (int)(10 * Utils.scaleX);
			}else {
				gdata.x = (int)rectMoveJoysticks[0].x;
			}
			GUI.DrawTexture(rectMoveJoysticks[3], guiRes.images[8]);
			GUI.DrawTexture(rectMoveJoysticks[2], guiRes.images[9]);
			GUI.Label(rectMoveJoysticks[4], "拖动摇杆移动", CommonText.str18middleStyles[2]);
		}else if (iEnumStep == GuideSceneManager.EnumStep.NormalAttack) {
			if (Time.time % 0.5 < 0.25) {
				gdata.x = (int)rectNormalAttack[0].x - (int)(10 * Utils.scaleX);
			}else {
				gdata.x = (int)rectNormalAttack[0].x;
			}
			GUI.DrawTexture(rectNormalAttack[3], guiRes.images[8]);
			GUI.DrawTexture(rectNormalAttack[2], guiRes.images[23]);
			GUI.Label(rectNormalAttack[4], "点击普通攻击", CommonText.str18middleStyles[2]);
			// An invisible button over the hinted area; each press is reported through GUIEvent.
			if (GUI.Button(rectNormalAttack[1], string.Empty, GUIStyle.none)) {
				GUIEvent(200);
			}
		}else if (iEnumStep == GuideSceneManager.EnumStep.SkillAttack) {
			if (Time.time % 0.5 < 0.25) {
				gdata.x = (int)rectSkillAttack[0].x - (int)(10 * Utils.scaleX);
			}else {
				gdata.x = (int)rectSkillAttack[0].x;
			}
			GUI.DrawTexture(rectSkillAttack[3], guiRes.images[8]);
			GUI.DrawTexture(rectSkillAttack[2], guiRes.images[23]);
			GUI.Label(rectSkillAttack[4], "点击技能攻击", CommonText.str18middleStyles[2]);
			if (GUI.Button(rectSkillAttack[1], string.Empty, GUIStyle.none)) {
				GUIEvent(300);
			}
		}else if (iEnumStep == GuideSceneManager.EnumStep.UseHPMedicine) {
			if (Time.time % 0.5 < 0.25) {
				gdata.x = (int)rectUseHPMedicine[0].x - (int)(10 * Utils.scaleX);
			}else {
				gdata.x = (int)rectUseHPMedicine[0].x;
			}
			GUI.DrawTexture(rectUseHPMedicine[3], guiRes.images[8]);
			GUI.DrawTexture(rectUseHPMedicine[2], guiRes.images[23]);
			GUI.Label(rectUseHPMedicine[4], "点击使用血药", CommonText.str18middleStyles[2]);
			if (GUI.Button(rectUseHPMedicine[1], string.Empty, GUIStyle.none)) {
				GUIEvent(400);
			}
		}else if (iEnumStep == GuideSceneManager.EnumStep.FoundMonster) {
			if (Time.time % 0.5 < 0.25) {
				gdata.x = (int)rectFoundMonster[0].x - (int)(10 * Utils.scaleX);
			}else {
				gdata.x = (int)rectFoundMonster[0].x;
			}
			GUI.DrawTexture(rectFoundMonster[3], guiRes.images[8]);
			GUI.DrawTexture(rectFoundMonster[2], guiRes.images[23]);
			GUI.Label(rectFoundMonster[4], "点击寻找怪物", CommonText.str18middleStyles[2]);
			if (GUI.Button(rectFoundMonster[1], string.Empty, GUIStyle.none)) {
				GUIEvent(500);
			}
		}else if (iEnumStep == GuideSceneManager.EnumStep.RotateCamera) {
			// Rotate phase, active while the index is non-negative.
			if (iRotatePicIndex >= 0) {
				if (fStoreChangePicTime < fChangePicTimeSpace) {
					fStoreChangePicTime += Time.deltaTime;
				}else {
					fStoreChangePicTime = 0;
					// Wraps to 0 after the last frame, so the frames run 0,1,2,3,4,0 and so on,
					// each shown for about 0.25 s.
					if (iRotatePicIndex < texRotateCamera.Length -1) {
						iRotatePicIndex++;
					}else {
						iRotatePicIndex = 0;
					}
				}
				// Skips drawing when a frame texture failed to load, since the as-cast then yields
				// null.
				if(iRotatePicIndex >= 0 && iRotatePicIndex < texRotateCamera.Length && texRotateCamera[iRotatePicIndex] != null) {
					GUI.DrawTexture(rectRotateCamera[2], texRotateCamera[iRotatePicIndex]);
					// Shadow pass: the same text one pixel right and down in the second colour,
					// drawn before the main text so it sits underneath.
					GUI.Label(new Rect(rectRotateCamera[2].x + 1, rectRotateCamera[2].y + 1, rectRotateCamera[2].width, rectRotateCamera[2].height), "单指滑动【旋转】视角", rotateCameraWordStyle2);
					GUI.Label(rectRotateCamera[2], "单指滑动【旋转】视角", rotateCameraWordStyle);
				}
				// Checked after drawing, so the current frame still shows on the call where the
				// phase ends. Setting -1 then sends later calls to the zoom branch.
				if (Time.time - fStartShowTime > fRotateStepTime) {
					iRotatePicIndex = -1;
					fStoreChangePicTime = 0;
				}
			}else {
				// Remaining time is the limit minus elapsed time; zoom frames appear only once it
				// drops below fScaleStepTime.
				if (fCloseWindowTime - (Time.time - fStartShowTime) < fScaleStepTime) {
					if (fStoreChangePicTime < fChangePicTimeSpace) {
						fStoreChangePicTime += Time.deltaTime;
					}else {
						fStoreChangePicTime = 0;
						if (iScalePicIndex < texScaleCamera.Length -1) {
							iScalePicIndex++;
						}else {
							iScalePicIndex = 0;
						}
					}
					if(iScalePicIndex >= 0 && iScalePicIndex < texScaleCamera.Length && texScaleCamera[iScalePicIndex] != null) {
						GUI.DrawTexture(rectRotateCamera[1], texScaleCamera[iScalePicIndex]);
						GUI.Label(new Rect(rectRotateCamera[1].x + 1, rectRotateCamera[1].y + 1, rectRotateCamera[1].width, rectRotateCamera[1].height), "双指拉动进行【缩放】", rotateCameraWordStyle2);
						GUI.Label(rectRotateCamera[1], "双指拉动进行【缩放】", rotateCameraWordStyle);
					}
				}
			}
		}else if (GUI.Button(guiRes.rects[159], "退出错误引导", CommonStyle.buttonStyle2)) {
			GUIEvent(0);
		}
    }

	/// <summary>
	/// Event codes: 0 and 100 end the step and 50 is the timeout. Codes 200 to 500 run the matching
	/// game action, then end the step; 200 ends it only after five presses. The status type is
	/// recorded even when the window is unfocused and nothing else happens.
	/// </summary>
	public void GUIEvent (int eventType) {
		Control.guiManager.currentGUIStatusType = eventType;
		if (!gdata.isFocus) {
			return;
		}
		if (eventType == 0) {
			Control.guiManager.CloseGUI(GUIDef.GUI_GuideSceneGUI);
			Control.guideSceneManager.GuideStepEnd(iEnumStep);
		}else if (eventType == 50) {
			if (iEnumStep == GuideSceneManager.EnumStep.UseHPMedicine) {
				GUIEvent(400);
			}else if (iEnumStep == GuideSceneManager.EnumStep.FoundMonster) {
				GUIEvent(500);
			}else {
				Control.guiManager.CloseGUI(GUIDef.GUI_GuideSceneGUI);
				Control.guideSceneManager.GuideStepEnd(iEnumStep);
			}
		}else if (eventType == 100) {
			Control.guiManager.CloseGUI(GUIDef.GUI_GuideSceneGUI);
			Control.guideSceneManager.GuideStepEnd(iEnumStep);
		}else if (eventType == 200) {
			// Fires the first equipped skill on every press, not only the last one.
			PlayerManager.playerState.DischargeSkill(PlayerManager.skillEquip[0]);
			iNormalAttackCount++;
			// The fifth press ends the step and resets the counter to 0.
			if (iNormalAttackCount >= 5) {
				iNormalAttackCount = 0;
				Control.guiManager.CloseGUI(GUIDef.GUI_GuideSceneGUI);
				Control.guideSceneManager.GuideStepEnd(iEnumStep);
			}
		}else if (eventType == 300) {
			PlayerManager.playerState.DischargeSkill(PlayerManager.skillEquip[1]);
			Control.guiManager.CloseGUI(GUIDef.GUI_GuideSceneGUI);
			Control.guideSceneManager.GuideStepEnd(iEnumStep);
		}else if (eventType == 400) {
			// The medicine is used only when an HP buff entry exists with a stack limit above 0.
			// The step ends either way.
			if(PackageManager.HP_BUFF != null && PackageManager.HP_BUFF.iMaxStack > 0) {
				Control.packageManager.UseHpMpMedicine(true, 5, PackageManager.HP_BUFF.iBufferLevel, null, -1L);
			}
			Control.guiManager.CloseGUI(GUIDef.GUI_GuideSceneGUI);
			Control.guideSceneManager.GuideStepEnd(iEnumStep);
		}else if (eventType == 500) {
			PlayerManager.playerState.FindMonster();
			Control.guiManager.CloseGUI(GUIDef.GUI_GuideSceneGUI);
			Control.guideSceneManager.GuideStepEnd(iEnumStep);
		}
	}
	
	/// <summary>
	/// Focus controls whether GUIEvent acts; gdata must exist when this is called.
	/// </summary>
	public void SetFoucs (bool ok){
		gdata.isFocus = ok;
	}

	public int CurrentClickButton (){
		return 0;
	}

	public void DrawHintBox(Rect targetposition, bool showme, HintType type){
	}

	/// <summary>
	/// Returns null after Close, since Free clears gdata.
	/// </summary>
	public GuiData GetGUIData (){
		return gdata;
	}
}
