/*
 * Shows the reward summary at the end of a dungeon run, with value rewards, up to six item rewards
 * and a star rating. The static InitAttribute must run first. It parses the server message into
 * static fields, applies the value rewards to the player and can spawn a chest actor. The
 * singleton's Init then builds the layout from those fields. Each frame, Action moves the star
 * animation and the auto-close countdown forward, and Window draws the result. CloseSelf and Close
 * tear everything down and clear the singleton, so the next Instance() call builds a fresh object.
 */
using System;
using UnityEngine;
public class CompleteFubenGUI : IGUI
{
	/// <summary>
	/// One reward entry. Value rewards fill only iType, strName and iCount. Item rewards fill the
	/// id, name, quality, icon key and count, and Init loads the icon texture.
	/// </summary>
	private class Award
	{
		public int iAwardID;
		public byte iType;
		public Texture2D icon;
		public string strIcon;
		public string strName;
		public int iCount;
		public int iQuality;
	}
	public const float AUTO_EXIT_TIME = 60f;
	private GuiData guiData;
	private GUIResource guiRes;
	private float fAutoClose;
	private int iCurScaleApp;
	private float fCurScale;
	private Vector2 appPivot;
	private float lastTime;
	private Rect[] awardIconsRect;
	private Rect[] awardCountRect;
	private Rect[] apprRect;
	private Rect[][] valueAwardRect;
	private static CompleteFubenGUI completeFubenGUI;
	/// <summary>
	/// Number of stars earned. It is static so InitAttribute can set it before any instance exists,
	/// and it keeps its value across instances until the next message.
	/// </summary>
	private static int iAppraisal = 3;
	private static bool isHadStroe;
	private static CompleteFubenGUI.Award[] awardData;
	private static CompleteFubenGUI.Award[] valueAward;
	/// <summary>
	/// The constructor is private, so instances come only from Instance().
	/// </summary>
	private CompleteFubenGUI()
	{
	}
	public static CompleteFubenGUI Instance()
	{
		if (CompleteFubenGUI.completeFubenGUI == null)
		{
			CompleteFubenGUI.completeFubenGUI = new CompleteFubenGUI();
		}
		return CompleteFubenGUI.completeFubenGUI;
	}
	/// <summary>
	/// Reads fields in a fixed order: a discarded string, the appraisal byte, the chest flag byte,
	/// a short count of positions, then value rewards as byte type plus int count, then item
	/// rewards as int id, string name, byte quality, string icon key and short count. Changing this
	/// order breaks parsing of everything after the change.
	/// </summary>
	public static void InitAttribute(Message reMsg)
	{
		reMsg.GetString();
		CompleteFubenGUI.iAppraisal = (int)reMsg.GetByte();
		CompleteFubenGUI.isHadStroe = (reMsg.GetByte() == 1);
		int positionCount = (int)reMsg.GetShort();
		Vector3 position = Vector3.zero;
		Vector3 direction = Vector3.zero;
		for (int i = 0; i < positionCount; i++)
		{
			// Only the first position entry reads six floats from the message. Its direction is
			// reused for the chest.
			if (i == 0)
			{
				position = new Vector3(reMsg.GetFloat(), reMsg.GetFloat(), reMsg.GetFloat());
				direction = new Vector3(reMsg.GetFloat(), reMsg.GetFloat(), reMsg.GetFloat());
			}
		}
		int valueAwardCount = (int)reMsg.GetShort();
		CompleteFubenGUI.valueAward = new CompleteFubenGUI.Award[valueAwardCount];
		for (int i = 0; i < valueAwardCount; i++)
		{
			CompleteFubenGUI.valueAward[i] = new CompleteFubenGUI.Award();
			CompleteFubenGUI.valueAward[i].iType = reMsg.GetByte();
			CompleteFubenGUI.valueAward[i].strName = PackageManager.strEnumReward[(int)CompleteFubenGUI.valueAward[i].iType];
			CompleteFubenGUI.valueAward[i].iCount = reMsg.GetInt();
			// Value rewards are applied to the player here, while the message is parsed, not when
			// the window opens.
			Control.playerManager.AddOrReducePlayerValue((PlayerManager.EnumPlayerValue)CompleteFubenGUI.valueAward[i].iType, CompleteFubenGUI.valueAward[i].iCount, 1);
			Statistics.OnReward(CompleteFubenGUI.valueAward[i].iCount, "副本>" + PackageManager.strEnumReward[(int)CompleteFubenGUI.valueAward[i].iType]);
		}
		int awardCount = (int)reMsg.GetShort();
		CompleteFubenGUI.awardData = new CompleteFubenGUI.Award[awardCount];
		for (int i = 0; i < awardCount; i++)
		{
			CompleteFubenGUI.awardData[i] = new CompleteFubenGUI.Award();
			CompleteFubenGUI.awardData[i].iAwardID = reMsg.GetInt();
			CompleteFubenGUI.awardData[i].strName = reMsg.GetString();
			CompleteFubenGUI.awardData[i].iQuality = (int)reMsg.GetByte();
			CompleteFubenGUI.awardData[i].strIcon = reMsg.GetString();
			CompleteFubenGUI.awardData[i].iCount = (int)reMsg.GetShort();
		}
		FubenMapGUI.ModifySubPortState(SceneManager.serverSceneID, (byte)CompleteFubenGUI.iAppraisal);
		ChooseTrialsGUI.ModifyCrossingState(SceneManager.serverSceneID, (byte)CompleteFubenGUI.iAppraisal);
		Control.sevenStarManager.ModifyCrossingState(SceneManager.serverSceneID);
		Control.taskManager.UpdateAchievementTask();
		// The chest position comes from the local player, two units in front, rather than from the
		// message. Only the message direction is kept.
		if (CompleteFubenGUI.isHadStroe)
		{
			position = PlayerManager.playerPos.position + PlayerManager.playerPos.forward * 2f;
			Control.actorManager.SetActorBornSyncState(new BornSync
			{
				position = position,
				dir = direction,
				prefabName = "JG_HDJG_xianjiebaoxiang",
				bigType = 9,
				smallType = 0,
				scale = new Vector3(1f, 1f, 1f)
			});
		}
	}
	/// <summary>
	/// Depends on InitAttribute having filled iAppraisal and awardData. Those statics size the star
	/// animation and the icon loading done here.
	/// </summary>
	public void Init()
	{
		this.guiData = new GuiData();
		this.guiData.isShow = false;
		this.guiData.id = GUIDef.GUI_CompleteFubenGUI;
		this.guiData.isSingleUI = true;
		this.guiRes = new GUIResource("CompleteFubenGUI", true, 0, 0);
		this.guiData.width = this.guiRes.width;
		this.guiData.height = this.guiRes.height;
		this.guiData.x = (Screen.width - this.guiData.width) / 2;
		this.guiData.y = (Screen.height - this.guiData.height) / 2;
		this.awardIconsRect = new Rect[6];
		this.awardCountRect = new Rect[6];
		float offsetX = 0f;
		for (int i = 0; i < this.awardIconsRect.Length; i++)
		{
			// Slot i is moved right by i times the width of rects[153]. For example, with a width
			// of 70, slot 3 sits 210 units right of rects[151].
			offsetX = (float)i * this.guiRes.rects[153].width;
			this.awardIconsRect[i] = new Rect(this.guiRes.rects[151].x + offsetX, this.guiRes.rects[151].y, this.guiRes.rects[151].width, this.guiRes.rects[151].height);
			this.awardCountRect[i] = new Rect(this.guiRes.rects[34].x + offsetX, this.guiRes.rects[34].y, this.guiRes.rects[34].width, this.guiRes.rects[34].height);
		}
		this.apprRect = new Rect[5];
		this.apprRect[0] = this.guiRes.rects[42];
		this.apprRect[1] = this.guiRes.rects[41];
		this.apprRect[2] = this.guiRes.rects[40];
		this.apprRect[3] = this.guiRes.rects[6];
		this.apprRect[4] = this.guiRes.rects[39];
		this.valueAwardRect = new Rect[4][];
		// The name and count columns step by rowStep, while separator lines step by their own
		// lineStep. Each of the four rows therefore holds a name, a count and a separator.
		float rowStep = this.guiRes.rects[18].y - this.guiRes.rects[14].y;
		float lineStep = this.guiRes.rects[12].y - this.guiRes.rects[11].y;
		for (int j = 0; j < 4; j++)
		{
			this.valueAwardRect[j] = new Rect[3];
			this.valueAwardRect[j][0] = new Rect(this.guiRes.rects[14].x, this.guiRes.rects[14].y + rowStep * (float)j, this.guiRes.rects[14].width, this.guiRes.rects[14].height);
			this.valueAwardRect[j][1] = new Rect(this.guiRes.rects[16].x, this.guiRes.rects[16].y + rowStep * (float)j, this.guiRes.rects[16].width, this.guiRes.rects[16].height);
			this.valueAwardRect[j][2] = new Rect(this.guiRes.rects[11].x, this.guiRes.rects[11].y + lineStep * (float)j, this.guiRes.rects[11].width, this.guiRes.rects[11].height);
		}
		// A value of -1 for iCurScaleApp or fAutoClose means that the star animation or the
		// countdown is inactive.
		this.iCurScaleApp = -1;
		this.fAutoClose = -1f;
		this.lastTime = Time.time;
		// With at least one star, the animation starts on star 0 and the countdown starts only
		// after it finishes. With no stars, the window counts down 5 seconds at once.
		if (CompleteFubenGUI.iAppraisal > 0)
		{
			this.iCurScaleApp = 0;
			this.appPivot = new Vector2(this.apprRect[this.iCurScaleApp].x + this.apprRect[this.iCurScaleApp].width / 2f, this.apprRect[this.iCurScaleApp].y + this.apprRect[this.iCurScaleApp].height / 2f);
			this.fCurScale = 2f;
		}
		else
		{
			this.fAutoClose = 5f;
		}
		if (CompleteFubenGUI.awardData != null)
		{
			for (int k = 0; k < CompleteFubenGUI.awardData.Length; k++)
			{
				CompleteFubenGUI.awardData[k].icon = Resource.GetIcon(CompleteFubenGUI.awardData[k].strIcon, 60, 60, false, false);
			}
		}
	}
	public void Open()
	{
		this.guiData.isShow = true;
		Control.audioManager.PlayMusic(EMUSIC_TYPE.EMUSIC_FINISH);
	}
	public void Close()
	{
		// FreeIcons must run before awardData is cleared, because it finds the icons through that
		// array.
		this.awardIconsRect = null;
		this.awardCountRect = null;
		this.apprRect = null;
		this.valueAwardRect = null;
		this.guiData.isShow = false;
		this.FreeIcons();
		CompleteFubenGUI.awardData = null;
		// Clearing the singleton makes the next Instance() call create a new object that needs
		// Init again.
		CompleteFubenGUI.completeFubenGUI = null;
		this.guiData = null;
		this.guiRes.Free();
	}
	/// <summary>
	/// Returns c times (t/d) to the fifth power, plus b. Action calls it with b=2.5, c=-1.5 and
	/// d=0.5, so the scale goes from 2.5 at t=0 to 1.0 at t=0.5. At t=0.25 it is 2.5 - 1.5*0.03125
	/// ≈ 2.45.
	/// </summary>
	private float QuintEaseIn(float t, float b, float c, float d)
	{
		float change = c;
		float ratio = t / d;
		t = ratio;
		return change * ratio * t * t * t * t + b;
	}
	public void Action()
	{
		if (this.guiData != null && this.guiData.isShow)
		{
			// The animation runs only while the scale is above 1. When no stars are earned, Init
			// never sets fCurScale, so a fresh instance starts at 0 and this block is skipped.
			if (this.fCurScale > 1f)
			{
				this.fCurScale = this.QuintEaseIn(Time.time - this.lastTime, 2.5f, -1.5f, 0.5f);
				if (this.fCurScale <= 1f)
				{
					// When a star lands, the next star starts if it is both earned and within the
					// five slots. Otherwise the sequence ends.
					this.iCurScaleApp++;
					if (this.iCurScaleApp < CompleteFubenGUI.iAppraisal && this.iCurScaleApp < this.apprRect.Length)
					{
						this.appPivot = new Vector2(this.apprRect[this.iCurScaleApp].x + this.apprRect[this.iCurScaleApp].width / 2f, this.apprRect[this.iCurScaleApp].y + this.apprRect[this.iCurScaleApp].height / 2f);
						this.fCurScale = 2f;
						this.lastTime = Time.time;
					}
					else
					{
						// Adding 100 pushes the index past every slot. In Window no star matches
						// the scaling index any more, and every earned star passes i <
						// iCurScaleApp, so all of them draw at rest.
						this.iCurScaleApp += 100;
						this.fAutoClose = 5f;
					}
				}
			}
			if (this.fAutoClose != -1f)
			{
				// The countdown uses frame time. When it reaches zero it is reset to -1 so that
				// CloseSelf runs once.
				this.fAutoClose -= Time.deltaTime;
				if (this.fAutoClose <= 0f)
				{
					this.fAutoClose = -1f;
					this.CloseSelf();
				}
			}
		}
	}
	public void Draw()
	{
		if (this.guiData != null && this.guiData.isShow)
		{
			this.guiData.OnStatus();
			GUI.Window(this.guiData.id, new Rect((float)this.guiData.x, (float)this.guiData.y, (float)this.guiData.width, (float)this.guiData.height), new GUI.WindowFunction(this.Window), string.Empty, GUIStyle.none);
			// Brought to the front every frame so this window stays above others.
			GUI.BringWindowToFront(this.guiData.id);
		}
		if (!this.guiData.isFocus)
		{
			FadeInOut.DrawAlpha(new Rect(0f, 0f, (float)Screen.width, (float)Screen.height), -1f);
		}
	}
	private void Window(int id)
	{
		GUI.DrawTexture(this.guiRes.rects[1], this.guiRes.images[1]);
		GUI.DrawTexture(this.guiRes.rects[4], this.guiRes.images[4]);
		GUI.DrawTexture(this.guiRes.rects[2], this.guiRes.images[2]);
		GUI.Label(this.guiRes.rects[46], "奖励结算", CommonText.str22middleStyles[0]);
		GUI.DrawTexture(this.guiRes.rects[8], this.guiRes.images[4]);
		if (CompleteFubenGUI.valueAward != null && CompleteFubenGUI.valueAward.Length > 0)
		{
			GUI.DrawTexture(this.guiRes.rects[9], this.guiRes.images[4]);
			for (int i = 0; i < CompleteFubenGUI.valueAward.Length; i++)
			{
				// At most four value rewards are shown, one per layout row. Extra entries are not
				// drawn.
				if (i >= this.valueAwardRect.Length)
				{
					break;
				}
				GUI.Label(this.valueAwardRect[i][0], CompleteFubenGUI.valueAward[i].strName, CommonText.str18leftStyles[2]);
				GUI.Label(this.valueAwardRect[i][1], string.Empty + CompleteFubenGUI.valueAward[i].iCount, CommonText.str18rightStyles[2]);
				GUI.DrawTexture(this.valueAwardRect[i][2], this.guiRes.images[4]);
			}
		}
		if (CompleteFubenGUI.awardData != null && CompleteFubenGUI.awardData.Length > 0)
		{
			// All six slot frames are drawn. Only slots with a matching award get an icon and a
			// count.
			for (int i = 0; i < this.awardIconsRect.Length; i++)
			{
				GUI.DrawTexture(this.awardIconsRect[i], this.guiRes.images[27]);
				if (i < CompleteFubenGUI.awardData.Length && CompleteFubenGUI.awardData[i] != null)
				{
					GUI.DrawTexture(this.awardIconsRect[i], this.guiRes.images[27]);
					if (CompleteFubenGUI.awardData[i].icon != null)
					{
						GUI.DrawTexture(this.awardIconsRect[i], CompleteFubenGUI.awardData[i].icon);
					}
					GUI.Label(this.awardCountRect[i], string.Empty + CompleteFubenGUI.awardData[i].iCount, CommonText.str18rightStyles[2]);
				}
			}
		}
		if (this.fAutoClose != -1f)
		{
			GUI.Label(this.guiRes.rects[25], "倒计时：", CommonText.str18leftStyles[3]);
			// The remaining time is truncated for display, so 4.7 seconds shows as 4.
			GUI.Label(this.guiRes.rects[26], string.Empty + (int)this.fAutoClose, CommonText.str18leftStyles[2]);
		}
		GUI.Label(this.guiRes.rects[38], "战斗评星：", CommonText.str18leftStyles[2]);
		for (int i = 0; i < this.apprRect.Length; i++)
		{
			GUI.DrawTexture(this.apprRect[i], this.guiRes.images[39]);
		}
		if (CompleteFubenGUI.iAppraisal > 0)
		{
			for (int i = 0; i < this.apprRect.Length; i++)
			{
				// The star at iCurScaleApp is drawn scaled around its centre. The GUI matrix is
				// saved and restored so the scaling does not affect later drawing.
				if (i == this.iCurScaleApp)
				{
					Matrix4x4 matrix = GUI.matrix;
					GUIUtility.ScaleAroundPivot(new Vector2(this.fCurScale, this.fCurScale), this.appPivot);
					GUI.DrawTexture(this.apprRect[i], this.guiRes.images[42]);
					GUI.matrix = matrix;
				}
				else if (i < this.iCurScaleApp && i < CompleteFubenGUI.iAppraisal)
				{
					GUI.DrawTexture(this.apprRect[i], this.guiRes.images[42]);
				}
			}
		}
		if (GUI.Button(this.guiRes.rects[7], string.Empty, GUIStyle.none))
		{
			this.GUIEvent(1);
		}
	}
	public int CurrentClickButton()
	{
		return 0;
	}
	public void DrawHintBox(Rect targetposition, bool showme, HintType type)
	{
	}
	public GuiData GetGUIData()
	{
		return this.guiData;
	}
	/// <summary>
	/// The status type and the touch flag are set even when the event is then ignored. Actions run
	/// only while the window has focus and the input state allows it.
	/// </summary>
	public void GUIEvent(int eventType)
	{
		Control.guiManager.currentGUIStatusType = eventType;
		SceneManager.isTouchGUIButton = true;
		if (!this.guiData.isFocus || !Control.inputManager.GetState())
		{
			return;
		}
		switch (eventType)
		{
		case 1:
			this.CloseSelf();
			break;
		}
	}
	/// <summary>
	/// If no guide is active and the scene is set to exit automatically, the fight countdown is
	/// armed for AUTO_EXIT_TIME seconds. If a guide is active, the guide is advanced instead.
	/// </summary>
	private void CloseSelf()
	{
		if (!Control.guideManager.GetState())
		{
			if (Control.sceneManager.isAutoExit)
			{
				Control.fightGUI.fFubenCountDownTime = AUTO_EXIT_TIME;
			}
		}
		else
		{
			Control.guideManager.ProcessGuide();
		}
		ShowInfoGUI showInfoGUI = (ShowInfoGUI)Control.guiManager.FindGUI(GUIDef.GUI_ShowInfoGUI);
		if (showInfoGUI != null)
		{
			Control.guiManager.CloseGUI(GUIDef.GUI_ShowInfoGUI);
		}
		Control.guiManager.CloseGUI(GUIDef.GUI_CompleteFubenGUI);
		Control.sceneManager.ActiveAllStroe();
		// A dead player gets a relive window after the summary closes, unless one is already open.
		// All other windows are closed first.
		if (PlayerManager.playerState.IsDead && Control.guiManager.FindGUI(GUIDef.GUI_ReliveGUI) == null)
		{
			Control.guiManager.CloseAllGUI();
			ReliveGUI iGUI = new ReliveGUI();
			Control.guiManager.OpenGUI(iGUI);
		}
	}
	public void SetFoucs(bool ok)
	{
		this.guiData.isFocus = ok;
	}
	/// <summary>
	/// Restarts the 5-second countdown from outside, whatever state the star animation is in.
	/// </summary>
	public void TriggerAutoClose()
	{
		this.fAutoClose = 5f;
	}
	private void FreeIcons()
	{
		if (CompleteFubenGUI.awardData != null)
		{
			for (int i = 0; i < CompleteFubenGUI.awardData.Length; i++)
			{
				// Only entries whose icon was loaded are freed, using the same key passed to
				// Resource.GetIcon. The icon is then set to null.
				if (CompleteFubenGUI.awardData[i] != null && CompleteFubenGUI.awardData[i].icon != null)
				{
					Resource.FreeIcon(CompleteFubenGUI.awardData[i].strIcon);
					CompleteFubenGUI.awardData[i].icon = null;
				}
			}
		}
	}
}
