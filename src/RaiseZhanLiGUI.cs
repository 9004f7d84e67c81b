/*
 * A panel that lists the ways the player can raise their ZhanLi and sends each choice to the
 * matching screen. Init builds the window layout and calls CheckCanRaise, which turns each set
 * TipsGuildManager flag into an icon placed in a horizontal strip. Action scrolls the strip
 * through a SliderControl and slides icons in from the right one after another. Window draws the
 * panel and the ready icons, and turns clicks into codes for GUIEvent. GUIEvent closes the GUIs
 * and opens the chosen screen or starts its data load.
 */
using System.Collections.Generic;
using UnityEngine;

public class RaiseZhanLiGUI : IGUI
{
	/// <summary>
	/// Each value cast to int is the code GUIEvent switches on, from 0 (close) to 9, so the order
	/// of these members must match the switch cases.
	/// </summary>
	private enum EnventType
	{
		CloseGUI,
		EquipStrengthen,
		InsertStone,
		NewStone,
		EquipLevelUp,
		SkillLevelUp,
		SpiritStrengthen,
		GeneralLevelUp,
		AlphardLevelUp,
		RidTraining
	}

	/// <summary>
	/// One clickable icon in the strip, with rectangles in the coordinates of the scrolled inner
	/// group drawn in Window.
	/// </summary>
	private class RaiseTarget
	{
		public Texture2D texIcon;

		/// <summary>
		/// Final resting place of the icon once its slide-in has finished.
		/// </summary>
		public Rect rectIcon;

		/// <summary>
		/// Animated copy of rectIcon that starts fIconAppreaX to the right and moves left each
		/// frame in Action.
		/// </summary>
		public Rect rectIconAppear;

		/// <summary>
		/// Becomes true when rectIconAppear reaches rectIcon; only then does Window draw a button
		/// over the icon.
		/// </summary>
		public bool isReadyToShow;

		/// <summary>
		/// Click area drawn over the icon with btnStyle, offset the same way as rectIcon.
		/// </summary>
		public Rect rectBtn;

		public EnventType iEnventType;

		public float fMoveSpeed = 100f;
	}

	/// <summary>
	/// Set to null by Close, and Draw and Action test for null before they use it.
	/// </summary>
	private GuiData gdata;

	private GUIResource guiRes;

	private GUIStyle btnStyle;

	/// <summary>
	/// Filled in CheckCanRaise in a fixed display order, which is not the order of EnventType.
	/// </summary>
	private List<RaiseTarget> lRaiseTarget;

	/// <summary>
	/// Set at the end of CheckCanRaise so Action does not animate a list that is still being built.
	/// </summary>
	private bool isAllreadyToShow;

	private SliderControl sliderControl;

	private Rect rectSlider;

	/// <summary>
	/// Horizontal offset of the inner group that SliderControl returns, used to scroll the strip.
	/// </summary>
	private float fSliderX;

	/// <summary>
	/// Count of targets times the slot width rects[14].width; it stays 0 when no target was added.
	/// </summary>
	private float fTotalWidth;

	/// <summary>
	/// How far to the right an icon starts its slide, set to four slot widths.
	/// </summary>
	private float fIconAppreaX;

	/// <summary>
	/// Must run before Open, Action or Draw, since they all read gdata, guiRes and sliderControl
	/// set up here.
	/// </summary>
	public void Init()
	{
		gdata = new GuiData();
		gdata.id = GUIDef.GUI_RaiseZhanLiGUI;
		guiRes = new GUIResource("RaiseZhanLiGUI", true);
		// Centres the window on the screen using the size of the loaded layout.
		gdata.x = (Screen.width - guiRes.width) / 2;
		gdata.y = (Screen.height - guiRes.height) / 2;
		gdata.width = guiRes.width;
		gdata.height = guiRes.height;
		btnStyle = new GUIStyle();
		btnStyle.normal.background = (Texture2D)Resources.Load("UI3/sys1_zlts_ts_up", typeof(Texture2D));
		btnStyle.active.background = (Texture2D)Resources.Load("UI3/sys1_zlts_ts_down", typeof(Texture2D));
		// The slider gets screen coordinates (window origin plus rects[15]), while Window draws
		// the same area with window-relative rects[15].
		rectSlider = new Rect((float)gdata.x + guiRes.rects[15].x, (float)gdata.y + guiRes.rects[15].y, guiRes.rects[15].width, guiRes.rects[15].height);
		sliderControl = new SliderControl(rectSlider, Control.inputManager);
		// Runs before CheckCanRaise, which reads the static TipsGuildManager flags that decide
		// which icons appear.
		Control.tipsGuildManager.CheckRaiseZhanLiSystem(true);
		CheckCanRaise();
	}

	public void Open()
	{
		gdata.isShow = true;
	}

	/// <summary>
	/// Frees the layout and unloads the two button textures that Init loaded; after this gdata is
	/// null, so Draw shows nothing.
	/// </summary>
	public void Close()
	{
		gdata = null;
		if (guiRes != null)
		{
			guiRes.Free();
			guiRes = null;
		}
		Resources.UnloadAsset(btnStyle.normal.background);
		Resources.UnloadAsset(btnStyle.active.background);
		btnStyle = null;
		sliderControl = null;
	}

	/// <summary>
	/// Called each frame. It updates the scroll position while focused, then moves the icons that
	/// are still sliding in.
	/// </summary>
	public void Action()
	{
		if (gdata != null && gdata.isShow && gdata.isFocus)
		{
			// The slider is told the full strip width and the width of one slot, and returns the
			// group x offset.
			fSliderX = sliderControl.SliderLeftRight(fTotalWidth, guiRes.rects[14].width);
		}
		if (lRaiseTarget != null && lRaiseTarget.Count > 0 && isAllreadyToShow)
		{
			for (int i = 0; i < lRaiseTarget.Count; i++)
			{
				// Icons slide in one at a time: the first moves at once, and each later one waits
				// until the one before it is in place.
				if (lRaiseTarget[i] != null && !lRaiseTarget[i].isReadyToShow)
				{
					if (i == 0)
					{
						// Speed is 4 × fIconAppreaX = 16 slot widths per second. With a slot of
						// 100 the start offset is 400, so an icon arrives in about 0.25 s.
						lRaiseTarget[i].rectIconAppear.x -= Time.deltaTime * fIconAppreaX * 4f;
					}
					else if (lRaiseTarget[i - 1].isReadyToShow)
					{
						lRaiseTarget[i].rectIconAppear.x -= Time.deltaTime * fIconAppreaX * 4f;
					}
					// Snaps to the exact spot so no frame overshoots, then marks the icon as
					// ready.
					if (lRaiseTarget[i].rectIconAppear.x <= lRaiseTarget[i].rectIcon.x)
					{
						lRaiseTarget[i].rectIconAppear.x = lRaiseTarget[i].rectIcon.x;
						lRaiseTarget[i].isReadyToShow = true;
					}
				}
			}
		}
	}

	/// <summary>
	/// The window is brought to the front every frame so other GUIs do not cover it.
	/// </summary>
	public void Draw()
	{
		if (gdata != null && gdata.isShow)
		{
			GUI.Window(gdata.id, new Rect(gdata.x, gdata.y, gdata.width, gdata.height), Window, string.Empty, GUIStyle.none);
			GUI.BringWindowToFront(gdata.id);
		}
	}

	/// <summary>
	/// Draws the fixed frame textures and labels first, then the strip, then the bottom buttons, so
	/// later drawing lies on top.
	/// </summary>
	private void Window(int windowID)
	{
		GUI.DrawTexture(guiRes.rects[24], guiRes.images[24]);
		GUI.DrawTexture(guiRes.rects[129], guiRes.images[129]);
		GUI.DrawTexture(guiRes.rects[3], guiRes.images[3]);
		GUI.DrawTexture(guiRes.rects[4], guiRes.images[4]);
		GUI.DrawTexture(guiRes.rects[8], guiRes.images[8]);
		GUI.DrawTexture(guiRes.rects[39], guiRes.images[39]);
		GUI.DrawTexture(guiRes.rects[40], guiRes.images[40]);
		GUI.DrawTexture(guiRes.rects[41], guiRes.images[41]);
		GUI.DrawTexture(guiRes.rects[45], guiRes.images[45]);
		GUI.DrawTexture(guiRes.rects[46], guiRes.images[46]);
		GUI.DrawTexture(guiRes.rects[42], guiRes.images[42]);
		GUI.Label(guiRes.rects[47], "战力提升", CommonText.str22middleStyles[0]);
		GUI.Label(guiRes.rects[22], "只有不断提升战力，才可以立足于这神魔乱舞的世界！", CommonText.str18middleStyles[0]);
		GUI.DrawTexture(guiRes.rects[131], guiRes.images[131]);
		GUI.DrawTexture(guiRes.rects[132], guiRes.images[131]);
		if (lRaiseTarget != null && lRaiseTarget.Count > 0)
		{
			// The outer group clips to the slider area; the inner group is shifted by fSliderX and
			// is fTotalWidth wide, so scrolling moves all icons together.
			GUI.BeginGroup(guiRes.rects[15]);
			GUI.BeginGroup(new Rect(fSliderX, 0f, fTotalWidth, guiRes.rects[15].height));
			for (int i = 0; i < lRaiseTarget.Count; i++)
			{
				if (lRaiseTarget[i].isReadyToShow)
				{
					GUI.DrawTexture(lRaiseTarget[i].rectIcon, lRaiseTarget[i].texIcon);
					// A press counts only if sliderControl.IsClick is also true, so a drag of the
					// strip does not trigger a target.
					if (GUI.Button(lRaiseTarget[i].rectBtn, string.Empty, btnStyle) && sliderControl.IsClick)
					{
						GUIEvent((int)lRaiseTarget[i].iEnventType);
						// The GUI stack has just been replaced, so both groups are closed and the
						// rest of this panel is not drawn this frame.
						GUI.EndGroup();
						GUI.EndGroup();
						return;
					}
				}
				else
				{
					// Icons still animating are drawn at their moving position and have no button
					// yet.
					GUI.DrawTexture(lRaiseTarget[i].rectIconAppear, lRaiseTarget[i].texIcon);
				}
			}
			GUI.EndGroup();
			if (sliderControl != null)
			{
				sliderControl.DrawFlashingArrow(true);
			}
			GUI.EndGroup();
		}
		GUI.DrawTexture(guiRes.rects[77], guiRes.images[77]);
		// The else-if chain handles at most one of these buttons per frame; code 100 also turns
		// off the reminder icon.
		if (GUI.Button(guiRes.rects[35], "不再提醒", CommonStyle.buttonStyle2))
		{
			GUIEvent(100);
		}
		else if (GUI.Button(guiRes.rects[56], "继续游戏", CommonStyle.buttonStyle2))
		{
			GUIEvent(101);
		}
		else if (GUI.Button(guiRes.rects[29], string.Empty, CommonStyle.closeButtonStyle2))
		{
			GUIEvent(0);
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
		return gdata;
	}

	/// <summary>
	/// Any screen-changing case closes all GUIs first, which removes this panel too.
	/// </summary>
	public void GUIEvent(int eventType)
	{
		// The status type is recorded even when the focus or input check below returns early.
		Control.guiManager.currentGUIStatusType = eventType;
		// Nothing happens unless this panel has focus and the input manager state is true.
		if (!gdata.isFocus || !Control.inputManager.GetState())
		{
			return;
		}
		Control.audioManager.PlayUISound("ui/sg_yx_dianji");
		switch (eventType)
		{
		case 0:
			Control.guiManager.CloseGUI();
			break;
		case 1:
		{
			Control.guiManager.CloseAllGUI();
			if (Control.equipmentManager.DressEquipment == null)
			{
				break;
			}
			Props[] dressEquipment = Control.equipmentManager.DressEquipment;
			// Opens the strengthen screen for the first equipped item with id > 0 whose strengthen
			// level is below its maximum, next to a package view filtered to iEnumBigType[1].
			foreach (Props props4 in dressEquipment)
			{
				if (props4.id > 0 && props4.iCurStrengthen < props4.iMaxStrengthen)
				{
					EquipStrengthenGUI equipStrengthenGUI = new EquipStrengthenGUI(0, 0);
					equipStrengthenGUI.SetMainEquip(props4);
					List<int> list = new List<int>();
					list.Add(PackageManager.iEnumBigType[1]);
					PackageGUI packageGUI = new PackageGUI(true);
					packageGUI.SetToBeShowTypes(list);
					FullScreenGUI guiTmp = new FullScreenGUI(equipStrengthenGUI, packageGUI);
					Control.guiManager.OpenGUI(guiTmp);
					// This break leaves only the foreach; the break after the loop then leaves the
					// case.
					break;
				}
			}
			break;
		}
		case 2:
		{
			Control.guiManager.CloseAllGUI();
			if (Control.equipmentManager.DressEquipment == null)
			{
				break;
			}
			Props[] dressEquipment = Control.equipmentManager.DressEquipment;
			foreach (Props props3 in dressEquipment)
			{
				if (props3.id <= 0 || props3.aStones == null)
				{
					continue;
				}
				for (int j = 0; j < props3.aStones.Length; j++)
				{
					// A stone slot with iPropsId of -1 is taken as empty. The first equipped item
					// that has one gets the insert screen, and return ends the method.
					if (props3.aStones[j].iPropsId == -1)
					{
						EquipInsertStonesGUI equipInsertStonesGUI = new EquipInsertStonesGUI(0, 0);
						equipInsertStonesGUI.SetMainEquip(props3);
						List<int> list2 = new List<int>();
						list2.Add(PackageManager.iEnumBigType[2]);
						PackageGUI packageGUI2 = new PackageGUI(true);
						packageGUI2.SetToBeShowTypes(list2);
						FullScreenGUI guiTmp2 = new FullScreenGUI(equipInsertStonesGUI, packageGUI2);
						Control.guiManager.OpenGUI(guiTmp2);
						return;
					}
				}
			}
			break;
		}
		case 3:
			Control.guiManager.CloseAllGUI();
			// Opens the store list filtered to the BaoShi props type.
			Control.guiManager.OpenGUI(new StoreBusinessGUI(BusinessManager.EnumStoreSellList.NormalList, BusinessManager.EnumStorePropsType.BaoShi));
			break;
		case 4:
		{
			Control.guiManager.CloseAllGUI();
			if (Control.equipmentManager.DressEquipment == null)
			{
				break;
			}
			Props[] dressEquipment = Control.equipmentManager.DressEquipment;
			foreach (Props props5 in dressEquipment)
			{
				// No GUI is opened here: the first item that can level up becomes SelectProps, and
				// InitEquipmentLevelUpData is passed its iPropsId.
				if (props5.id > 0 && props5.isEnableUpLevel)
				{
					Control.packageManager.SelectProps = props5;
					Control.equipmentManager.InitEquipmentLevelUpData(true, props5.iPropsId);
					break;
				}
			}
			break;
		}
		case 5:
			Control.guiManager.CloseAllGUI();
			Control.guiManager.OpenGUI(PlayerSkillDataGUI.Instance());
			break;
		case 6:
			Control.guiManager.CloseAllGUI();
			// If spirit data is not loaded yet, isNeedOpenGUI is set before Init(true) so the
			// panel can open once loading finishes; otherwise the panel opens at once.
			if (Control.spiritManager.spirits == null)
			{
				SpiritManager.isNeedOpenGUI = true;
				Control.spiritManager.Init(true);
			}
			else
			{
				Control.guiManager.OpenGUI(new SpiritGUI());
			}
			break;
		case 7:
			Control.guiManager.CloseAllGUI();
			Control.recommendManager.InitRecommendData(true);
			break;
		case 8:
			Control.guiManager.CloseAllGUI();
			Control.alphardSystemManager.OpenAlphardSystemGUI();
			break;
		case 9:
			Control.guiManager.CloseAllGUI();
			Control.guiManager.OpenGUI(MountGUI.Instance());
			break;
		// Turns off the reminder icon flag and closes this panel.
		case 100:
			Control.guiManager.CloseGUI();
			TipsGuildManager.isShowRaiseZhanLiIcon = false;
			break;
		case 101:
			Control.guiManager.CloseGUI();
			break;
		}
	}

	/// <summary>
	/// Focus goes to the slider as well so it ignores input while the panel is in the background.
	/// </summary>
	public void SetFoucs(bool ok)
	{
		gdata.isFocus = ok;
		if (sliderControl != null)
		{
			sliderControl.SetFoucs(ok);
		}
	}

	/// <summary>
	/// Each set flag takes the next slot index num, starting at 0, so slots stay packed with no
	/// gaps for unset flags.
	/// </summary>
	private void CheckCanRaise()
	{
		lRaiseTarget = new List<RaiseTarget>();
		int num = -1;
		float num2 = 0f;
		// Subtracting rects[14].y (and rects[14].x below) moves the layout's rects[2] and
		// rects[13] positions into coordinates relative to the strip group.
		float num3 = 0f - guiRes.rects[14].y;
		// Start offset of four slot widths, so each icon begins off to the right of its slot.
		fIconAppreaX = 4f * guiRes.rects[14].width;
		if (TipsGuildManager.isEquipStreng)
		{
			num++;
			// Example: with rects[14] at x = 20 and width 100, slot 0 is shifted by -20 and slot 2
			// by 180.
			num2 = (float)num * guiRes.rects[14].width - guiRes.rects[14].x;
			RaiseTarget raiseTarget = new RaiseTarget();
			raiseTarget.texIcon = guiRes.images[2];
			raiseTarget.rectIcon = new Rect(guiRes.rects[2].x + num2, guiRes.rects[2].y + num3, guiRes.rects[2].width, guiRes.rects[2].height);
			// Rect is a struct, so the appear rect is an independent copy and moving it leaves
			// rectIcon unchanged.
			raiseTarget.rectIconAppear = raiseTarget.rectIcon;
			raiseTarget.rectIconAppear.x += fIconAppreaX;
			raiseTarget.rectBtn = new Rect(guiRes.rects[13].x + num2, guiRes.rects[13].y + num3, guiRes.rects[13].width, guiRes.rects[13].height);
			raiseTarget.iEnventType = EnventType.EquipStrengthen;
			lRaiseTarget.Add(raiseTarget);
		}
		if (TipsGuildManager.isLevelUpEquip)
		{
			num++;
			num2 = (float)num * guiRes.rects[14].width - guiRes.rects[14].x;
			RaiseTarget raiseTarget2 = new RaiseTarget();
			raiseTarget2.texIcon = guiRes.images[6];
			raiseTarget2.rectIcon = new Rect(guiRes.rects[2].x + num2, guiRes.rects[2].y + num3, guiRes.rects[2].width, guiRes.rects[2].height);
			raiseTarget2.rectIconAppear = raiseTarget2.rectIcon;
			raiseTarget2.rectIconAppear.x += fIconAppreaX;
			raiseTarget2.rectBtn = new Rect(guiRes.rects[13].x + num2, guiRes.rects[13].y + num3, guiRes.rects[13].width, guiRes.rects[13].height);
			raiseTarget2.iEnventType = EnventType.EquipLevelUp;
			lRaiseTarget.Add(raiseTarget2);
		}
		if (TipsGuildManager.isInsertStone)
		{
			num++;
			num2 = (float)num * guiRes.rects[14].width - guiRes.rects[14].x;
			RaiseTarget raiseTarget3 = new RaiseTarget();
			raiseTarget3.texIcon = guiRes.images[1];
			raiseTarget3.rectIcon = new Rect(guiRes.rects[2].x + num2, guiRes.rects[2].y + num3, guiRes.rects[2].width, guiRes.rects[2].height);
			raiseTarget3.rectIconAppear = raiseTarget3.rectIcon;
			raiseTarget3.rectIconAppear.x += fIconAppreaX;
			raiseTarget3.rectBtn = new Rect(guiRes.rects[13].x + num2, guiRes.rects[13].y + num3, guiRes.rects[13].width, guiRes.rects[13].height);
			raiseTarget3.iEnventType = EnventType.InsertStone;
			lRaiseTarget.Add(raiseTarget3);
		}
		if (TipsGuildManager.isHighLevelStone)
		{
			num++;
			num2 = (float)num * guiRes.rects[14].width - guiRes.rects[14].x;
			RaiseTarget raiseTarget4 = new RaiseTarget();
			raiseTarget4.texIcon = guiRes.images[5];
			raiseTarget4.rectIcon = new Rect(guiRes.rects[2].x + num2, guiRes.rects[2].y + num3, guiRes.rects[2].width, guiRes.rects[2].height);
			raiseTarget4.rectIconAppear = raiseTarget4.rectIcon;
			raiseTarget4.rectIconAppear.x += fIconAppreaX;
			raiseTarget4.rectBtn = new Rect(guiRes.rects[13].x + num2, guiRes.rects[13].y + num3, guiRes.rects[13].width, guiRes.rects[13].height);
			raiseTarget4.iEnventType = EnventType.NewStone;
			lRaiseTarget.Add(raiseTarget4);
		}
		if (TipsGuildManager.isSpiritStreng)
		{
			num++;
			num2 = (float)num * guiRes.rects[14].width - guiRes.rects[14].x;
			RaiseTarget raiseTarget5 = new RaiseTarget();
			raiseTarget5.texIcon = guiRes.images[7];
			raiseTarget5.rectIcon = new Rect(guiRes.rects[2].x + num2, guiRes.rects[2].y + num3, guiRes.rects[2].width, guiRes.rects[2].height);
			raiseTarget5.rectIconAppear = raiseTarget5.rectIcon;
			raiseTarget5.rectIconAppear.x += fIconAppreaX;
			raiseTarget5.rectBtn = new Rect(guiRes.rects[13].x + num2, guiRes.rects[13].y + num3, guiRes.rects[13].width, guiRes.rects[13].height);
			raiseTarget5.iEnventType = EnventType.SpiritStrengthen;
			lRaiseTarget.Add(raiseTarget5);
		}
		if (TipsGuildManager.isHolyBeastGrow)
		{
			num++;
			num2 = (float)num * guiRes.rects[14].width - guiRes.rects[14].x;
			RaiseTarget raiseTarget6 = new RaiseTarget();
			raiseTarget6.texIcon = guiRes.images[11];
			raiseTarget6.rectIcon = new Rect(guiRes.rects[2].x + num2, guiRes.rects[2].y + num3, guiRes.rects[2].width, guiRes.rects[2].height);
			raiseTarget6.rectIconAppear = raiseTarget6.rectIcon;
			raiseTarget6.rectIconAppear.x += fIconAppreaX;
			raiseTarget6.rectBtn = new Rect(guiRes.rects[13].x + num2, guiRes.rects[13].y + num3, guiRes.rects[13].width, guiRes.rects[13].height);
			raiseTarget6.iEnventType = EnventType.AlphardLevelUp;
			lRaiseTarget.Add(raiseTarget6);
		}
		if (TipsGuildManager.isGeneralGrow)
		{
			num++;
			num2 = (float)num * guiRes.rects[14].width - guiRes.rects[14].x;
			RaiseTarget raiseTarget7 = new RaiseTarget();
			raiseTarget7.texIcon = guiRes.images[9];
			raiseTarget7.rectIcon = new Rect(guiRes.rects[2].x + num2, guiRes.rects[2].y + num3, guiRes.rects[2].width, guiRes.rects[2].height);
			raiseTarget7.rectIconAppear = raiseTarget7.rectIcon;
			raiseTarget7.rectIconAppear.x += fIconAppreaX;
			raiseTarget7.rectBtn = new Rect(guiRes.rects[13].x + num2, guiRes.rects[13].y + num3, guiRes.rects[13].width, guiRes.rects[13].height);
			raiseTarget7.iEnventType = EnventType.GeneralLevelUp;
			lRaiseTarget.Add(raiseTarget7);
		}
		if (TipsGuildManager.isRidingGrow)
		{
			num++;
			num2 = (float)num * guiRes.rects[14].width - guiRes.rects[14].x;
			RaiseTarget raiseTarget8 = new RaiseTarget();
			raiseTarget8.texIcon = guiRes.images[12];
			raiseTarget8.rectIcon = new Rect(guiRes.rects[2].x + num2, guiRes.rects[2].y + num3, guiRes.rects[2].width, guiRes.rects[2].height);
			raiseTarget8.rectIconAppear = raiseTarget8.rectIcon;
			raiseTarget8.rectIconAppear.x += fIconAppreaX;
			raiseTarget8.rectBtn = new Rect(guiRes.rects[13].x + num2, guiRes.rects[13].y + num3, guiRes.rects[13].width, guiRes.rects[13].height);
			raiseTarget8.iEnventType = EnventType.RidTraining;
			lRaiseTarget.Add(raiseTarget8);
		}
		if (TipsGuildManager.isLevelUpSkill)
		{
			num++;
			num2 = (float)num * guiRes.rects[14].width - guiRes.rects[14].x;
			RaiseTarget raiseTarget9 = new RaiseTarget();
			raiseTarget9.texIcon = guiRes.images[10];
			raiseTarget9.rectIcon = new Rect(guiRes.rects[2].x + num2, guiRes.rects[2].y + num3, guiRes.rects[2].width, guiRes.rects[2].height);
			raiseTarget9.rectIconAppear = raiseTarget9.rectIcon;
			raiseTarget9.rectIconAppear.x += fIconAppreaX;
			raiseTarget9.rectBtn = new Rect(guiRes.rects[13].x + num2, guiRes.rects[13].y + num3, guiRes.rects[13].width, guiRes.rects[13].height);
			raiseTarget9.iEnventType = EnventType.SkillLevelUp;
			lRaiseTarget.Add(raiseTarget9);
		}
		// Strip width is count × slot width; 3 targets with 100-wide slots give 300.
		if (lRaiseTarget.Count > 0)
		{
			fTotalWidth = (float)lRaiseTarget.Count * guiRes.rects[14].width;
		}
		// Only set now, so Action starts the slide-in once the list is complete.
		isAllreadyToShow = true;
	}
}
