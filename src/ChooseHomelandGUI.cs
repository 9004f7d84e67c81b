/*
 * Shows a swipeable carousel of one owner's homelands, with the selected homeland in the middle
 * and its neighbours on either side. The view shows timers and an enter button for open homelands,
 * or the unlock cost for locked ones. Callers chain Instance(), then SetOwer and then Init,
 * because Init fetches homeland data for the stored owner. After that, Open makes it visible and
 * the GUI manager calls Action and Draw every frame. Action advances timers and turns drags into
 * changes of iMiddle, loading and freeing icons so that only a window around the middle entry
 * holds textures. Close frees everything and clears the singleton.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Singleton window; Close clears the static instance, so the next Instance() call builds a fresh
/// object that needs Init again.
/// </summary>
public class ChooseHomelandGUI : IGUI
{
	private GuiData guiData;

	private GUIResource guiRes;

	private GUIStyle toolbarStyle;

	private GUIStyle selectedStyle;

	private Rect toolbarRect;

	private string[] toolbarLabel;

	private Vector2 lastTouchPos;

	/// <summary>
	/// Set only when a touch begins inside touchRect while the description panel is hidden; Moved
	/// events are ignored unless it is set.
	/// </summary>
	private bool isTouchRightRect;

	/// <summary>
	/// Becomes true once a drag passes the 20-pixel threshold; a touch that ends without it leaves
	/// the selection unchanged.
	/// </summary>
	private bool isTouchMove;

	/// <summary>
	/// Inclusive range of homeland indexes whose icons are loaded, from iLoadedFirstIcon to
	/// iLoadedLastIcon; first = Count and last = -1 mean nothing is loaded.
	/// </summary>
	private int iLoadedLastIcon;

	private int iLoadedFirstIcon;

	/// <summary>
	/// Horizontal drag offset in pixels added to every card's x while dragging; reset to 0 when the
	/// touch ends.
	/// </summary>
	private float fStartX;

	/// <summary>
	/// Width of one carousel slot, used for the swipe thresholds and for converting the drag offset
	/// into a number of slots.
	/// </summary>
	private float fSingleWidth;

	private Rect[] upPropIconRect;

	private Rect[] upPropNumberRect;

	private List<Homeland> homeLands;

	private bool isFriend;

	/// <summary>
	/// Id of the homeland owner; it is compared with the local player's id to decide whether cached
	/// data and timer bookkeeping apply.
	/// </summary>
	private int iOwer;

	private int iSelectedPropsId;

	private Rect touchRect;

	private GUIStyle prayBtnStyle;

	private bool isShowDes;

	private GUIResource desRes;

	/// <summary>
	/// Index of the centred homeland. It is static, so it outlives Close and a reopened window
	/// starts on the last selection; -1 means nothing has been chosen yet.
	/// </summary>
	private static int iMiddle = -1;

	private static ChooseHomelandGUI chooseHomelandGUI;

	/// <summary>
	/// Drag distance not yet used for loading icons; every 0.75 slot widths it loads one more icon
	/// at the edge the drag reveals.
	/// </summary>
	private float fTouchMove;

	private ChooseHomelandGUI()
	{
	}

	public static ChooseHomelandGUI Instance()
	{
		if (chooseHomelandGUI == null)
		{
			chooseHomelandGUI = new ChooseHomelandGUI();
		}
		return chooseHomelandGUI;
	}

	/// <summary>
	/// Returns the singleton so calls can chain; it must run before Init, since InitHomelandInfo
	/// reads iOwer.
	/// </summary>
	public ChooseHomelandGUI SetOwer(int id)
	{
		iOwer = id;
		return chooseHomelandGUI;
	}

	public void Init()
	{
		guiData = new GuiData();
		guiData.isShow = false;
		guiData.id = GUIDef.GUI_ChooseHomelandGUI;
		guiData.isSingleUI = true;
		guiRes = new GUIResource("ChooseHomelandGUI", true, -1, -1);
		// The window origin comes from the layout resource; all rects in guiRes are relative to
		// it.
		guiData.x = (int)guiRes.ox;
		guiData.y = (int)guiRes.oy;
		guiData.width = guiRes.width;
		guiData.height = guiRes.height;
		toolbarStyle = new GUIStyle();
		toolbarStyle.normal.textColor = new Color(0.8745098f, 0.7411765f, 0.35686275f);
		toolbarStyle.onNormal.textColor = Color.white;
		toolbarStyle.font = CommonFont.commonFont;
		toolbarStyle.fontSize = CommonFont.bigSize;
		toolbarStyle.alignment = TextAnchor.MiddleCenter;
		toolbarStyle.normal.background = guiRes.images[4];
		toolbarStyle.onNormal.background = guiRes.images[6];
		desRes = new GUIResource("HomelandDesGUI", true, -1, -1);
		selectedStyle = new GUIStyle();
		selectedStyle.alignment = TextAnchor.MiddleCenter;
		selectedStyle.active.background = guiRes.images[40];
		// Slot width is taken from the right-hand card template (rects[33]).
		fSingleWidth = guiRes.rects[33].width;
		upPropIconRect = new Rect[3];
		upPropNumberRect = new Rect[3];
		upPropIconRect[0] = guiRes.rects[24];
		upPropIconRect[1] = guiRes.rects[27];
		upPropIconRect[2] = guiRes.rects[36];
		upPropNumberRect[0] = guiRes.rects[26];
		upPropNumberRect[1] = guiRes.rects[29];
		upPropNumberRect[2] = guiRes.rects[69];
		// Touch positions are in screen space, so the window origin is added to turn this
		// window-relative drag area into screen coordinates.
		touchRect = guiRes.rects[32];
		touchRect.x += guiData.x;
		touchRect.y += guiData.y;
		prayBtnStyle = new GUIStyle();
		prayBtnStyle.font = CommonFont.commonFont;
		prayBtnStyle.fontSize = CommonFont.normalSize;
		prayBtnStyle.clipping = TextClipping.Overflow;
		prayBtnStyle.wordWrap = true;
		prayBtnStyle.normal.textColor = new Color(0.81960785f, 0.6392157f, 0.3372549f);
		prayBtnStyle.active.textColor = new Color(1f, 0.99607843f, 0.74509805f);
		prayBtnStyle.normal.background = Resources.Load("UI3/sys1_qirang_01btn_up", typeof(Texture2D)) as Texture2D;
		prayBtnStyle.active.background = Resources.Load("UI3/sys1_qirang_01btn_down", typeof(Texture2D)) as Texture2D;
		prayBtnStyle.alignment = TextAnchor.MiddleCenter;
		// Runs last because it may call SetHomelandInfo, which needs guiRes rects for the toolbar
		// layout.
		InitHomelandInfo();
	}

	public void Open()
	{
		guiData.isShow = true;
	}

	public void Close()
	{
		// Icons are freed before guiRes is released; the textures belong to the homeland objects,
		// which can outlive this window when they come from the manager's cache.
		FreeIcons();
		guiData.isShow = false;
		chooseHomelandGUI = null;
		guiData = null;
		toolbarStyle = null;
		selectedStyle = null;
		guiRes.Free();
		Resources.UnloadAsset(prayBtnStyle.normal.background);
		Resources.UnloadAsset(prayBtnStyle.active.background);
		prayBtnStyle = null;
		// For the player's own homelands, the close time is stored so that SetHomelandInfo can
		// later subtract the time that passed while the window was closed.
		if (iOwer == (int)PlayerManager.player.id && homeLands != null && homeLands.Count >= 1)
		{
			foreach (Homeland homeLand in homeLands)
			{
				if (homeLand != null)
				{
					homeLand.fishRecordTime = Utils.GetMatchTime();
					homeLand.cropRecordTime = Utils.GetMatchTime();
				}
			}
		}
	}

	/// <summary>
	/// The countdowns run before the current-GUI check, so they keep ticking while another GUI is
	/// on top.
	/// </summary>
	public void Action()
	{
		if (guiData == null || !guiData.isShow)
		{
			return;
		}
		if (homeLands == null || homeLands.Count < 1)
		{
			return;
		}
		foreach (Homeland homeLand in homeLands)
		{
			if (homeLand == null || !homeLand.isOpen)
			{
				continue;
			}
			// Only positive timers count down; -1 marks no crop or fish and 0 marks ready, and
			// both stay as they are.
			if (homeLand.fCropSurTime > 0f)
			{
				homeLand.fCropSurTime -= Time.deltaTime;
				if (homeLand.fCropSurTime < 0f)
				{
					homeLand.fCropSurTime = 0f;
				}
			}
			if (homeLand.fFishSurTime > 0f)
			{
				homeLand.fFishSurTime -= Time.deltaTime;
				if (homeLand.fFishSurTime < 0f)
				{
					homeLand.fFishSurTime = 0f;
				}
			}
		}
		// Touch input is handled only when this window is the current GUI, so drags on an
		// overlaying window do not scroll the carousel.
		if (Control.guiManager.GetCurrentGUI().GetGUIData().id != guiData.id)
		{
			return;
		}
		if (Control.inputManager.GetTouchCount() > 0)
		{
			Vector2 touchPos = Control.inputManager.GetTouchPos(0);
			// The touch y is flipped because touch coordinates start at the bottom, while IMGUI
			// and touchRect start at the top.
			touchPos.y = (float)Screen.height - touchPos.y;
			switch (Control.inputManager.GetTouch(0).phase)
			{
			case TouchPhase.Began:
				if (touchRect.Contains(touchPos) && !isShowDes)
				{
					isTouchRightRect = true;
					lastTouchPos = touchPos;
				}
				else
				{
					isTouchRightRect = false;
				}
				break;
			case TouchPhase.Moved:
				// lastTouchPos only moves after a step longer than 20 pixels, so the small jitter
				// of a tap never counts as a drag.
				if (isTouchRightRect && Vector2.Distance(lastTouchPos, touchPos) > 20f)
				{
					isTouchMove = true;
					fStartX += touchPos.x - lastTouchPos.x;
					fTouchMove += touchPos.x - lastTouchPos.x;
					// A rightward drag of three quarters of a slot shows the card to the left, so
					// the icon just before the loaded range is loaded. With a slot of 100, 75
					// pixels triggers one load and the leftover carries over.
					if (fTouchMove >= fSingleWidth * 0.75f)
					{
						int num = iLoadedFirstIcon - 1;
						if (num >= 0)
						{
							FacilityNeed.ComputeNeed(ref homeLands[num].buyNeed, -1);
							LoadHomelandIcon(homeLands[num]);
							iLoadedFirstIcon = num;
						}
						fTouchMove -= fSingleWidth * 0.75f;
					}
					else if (fTouchMove <= (0f - fSingleWidth) * 0.75f)
					{
						int num2 = iLoadedLastIcon + 1;
						if (num2 < homeLands.Count)
						{
							FacilityNeed.ComputeNeed(ref homeLands[num2].buyNeed, -1);
							LoadHomelandIcon(homeLands[num2]);
							iLoadedLastIcon = num2;
						}
						fTouchMove += fSingleWidth * 0.75f;
					}
					lastTouchPos = touchPos;
				}
				break;
			case TouchPhase.Ended:
				if (!isTouchMove)
				{
					break;
				}
				// Converts the drag offset into whole slots, rounding at half a slot. With a slot
				// of 100 and fStartX 160: 1 plus a 0.6 fraction gives 2, so iMiddle drops by 2.
				// With -160 the result is -2, so iMiddle rises by 2.
				int num3 = (int)(fStartX / fSingleWidth);
				bool flag = false;
				float f = fStartX % fSingleWidth / fSingleWidth;
				if (f >= 0f)
				{
					num3 += ((f > 0.5f) ? 1 : 0);
				}
				else
				{
					// A negative offset means the drag went left toward higher indexes; the flag
					// picks which side's icons get freed below.
					flag = true;
					num3 += ((f < -0.5f) ? (-1) : 0);
				}
				// Dragging right shows earlier homelands, so the slot count is subtracted; the
				// result is clamped to a valid index.
				iMiddle -= num3;
				iMiddle = Mathf.Clamp(iMiddle, 0, homeLands.Count - 1);
				fStartX = 0f;
				isTouchRightRect = false;
				isTouchMove = false;
				int num4 = iMiddle;
				// After a leftward swipe, icons more than two slots before the new middle are
				// freed. For example, middle 6 with loaded range 1..8 frees 1..3 and the range
				// becomes 4..8.
				if (flag)
				{
					int num5 = ((num4 >= 2) ? (num4 - 2) : 0);
					if (num5 > iLoadedFirstIcon)
					{
						for (int i = iLoadedFirstIcon; i < num5; i++)
						{
							FreeHomelandIcon(homeLands[i]);
						}
						iLoadedFirstIcon = num5;
					}
				}
				else
				{
					// After a rightward swipe, icons more than two slots after the new middle are
					// freed. For example, middle 2 with loaded range 0..7 frees 5..7 and the range
					// becomes 0..4.
					int num6 = num4 + 2;
					if (num6 < iLoadedLastIcon)
					{
						for (int j = num6 + 1; j <= iLoadedLastIcon; j++)
						{
							FreeHomelandIcon(homeLands[j]);
						}
						iLoadedLastIcon = num6;
					}
				}
				break;
			}
		}
	}

	public void Draw()
	{
		if (guiData != null && guiData.isShow)
		{
			// The window is re-raised every frame so it stays above other IMGUI windows while
			// shown.
			guiData.OnStatus();
			GUI.Window(guiData.id, new Rect(guiData.x, guiData.y, guiData.width, guiData.height), Window, string.Empty, GUIStyle.none);
			GUI.BringWindowToFront(guiData.id);
		}
	}

	private void Window(int windowId)
	{
		Graphics.DrawUIGB(0);
		GUI.DrawTexture(guiRes.rects[46], guiRes.images[46]);
		GUI.Label(guiRes.rects[5], "家园", CommonText.str22middleStyles[0]);
		GUI.DrawTexture(guiRes.rects[8], guiRes.images[8]);
		DrawHomelands();
		Graphics.DrawUIGBElement(0, guiData.width, guiData.height);
		// Event 100 opens the description panel; while it is open, GUIEvent ignores events 100 and
		// below, so only its own close button (101) does anything.
		if (GUI.Button(guiRes.rects[163], "说明", prayBtnStyle))
		{
			GUIEvent(100);
		}
		if (isShowDes)
		{
			DrawDes();
		}
		if (GUI.Button(guiRes.rects[47], string.Empty, CommonStyle.closeButtonStyle2))
		{
			GUIEvent(0);
		}
	}

	/// <summary>
	/// Description overlay built from a separate layout resource, desRes, with a fixed list of help
	/// lines and its own close button.
	/// </summary>
	private void DrawDes()
	{
		GUI.DrawTexture(desRes.rects[17], desRes.images[17]);
		GUI.DrawTexture(desRes.rects[42], desRes.images[42]);
		GUI.Label(desRes.rects[43], "说明", CommonText.str18middleStyles[0]);
		GUI.DrawTexture(desRes.rects[44], desRes.images[44]);
		GUI.DrawTexture(desRes.rects[45], desRes.images[44]);
		GUI.DrawTexture(desRes.rects[111], desRes.images[111]);
		GUI.DrawTexture(desRes.rects[112], desRes.images[112]);
		GUI.DrawTexture(desRes.rects[113], desRes.images[113]);
		GUI.DrawTexture(desRes.rects[115], desRes.images[115]);
		GUI.DrawTexture(desRes.rects[39], desRes.images[39]);
		GUI.DrawTexture(desRes.rects[117], desRes.images[117]);
		GUI.DrawTexture(desRes.rects[118], desRes.images[118]);
		GUI.DrawTexture(desRes.rects[114], desRes.images[114]);
		if (GUI.Button(desRes.rects[9], string.Empty, CommonStyle.closeButtonStyle2))
		{
			GUIEvent(101);
		}
		GUI.Label(desRes.rects[4], "1）鱼塘养殖可收获角色经验和大量鱼产品；", CommonText.str18leftStyles[14]);
		GUI.Label(desRes.rects[12], "2）鱼产品可以出售并获得大量黄金，也可以在家园商人NPC处兑换成银元宝；", CommonText.str18leftStyles[14]);
		GUI.Label(desRes.rects[5], "3）在自己家园或他人家园钓鱼都有几率召唤出家园商人NPC；", CommonText.str18leftStyles[14]);
		GUI.Label(desRes.rects[1], "4）农田种植可以喂养精灵和圣兽，能非常迅速的提高战力；", CommonText.str18leftStyles[14]);
	}

	private void DrawHomelands()
	{
		// With no data yet, for example while the request from InitHomelandInfo is pending, a
		// placeholder with zero costs and a disabled button is drawn; the button's result is
		// ignored.
		if (homeLands == null || homeLands.Count < 1)
		{
			GUI.DrawTexture(guiRes.rects[2], guiRes.images[2]);
			GUI.DrawTexture(guiRes.rects[3], guiRes.images[3]);
			GUI.DrawTexture(guiRes.rects[20], guiRes.images[2]);
			GUI.DrawTexture(guiRes.rects[22], guiRes.images[22]);
			GUI.DrawTexture(guiRes.rects[24], guiRes.images[24]);
			GUI.DrawTexture(guiRes.rects[27], guiRes.images[24]);
			GUI.DrawTexture(guiRes.rects[36], guiRes.images[24]);
			GUI.Label(guiRes.rects[70], "道具：", CommonText.str18leftStyles[14]);
			GUI.Label(guiRes.rects[7], "0", CommonText.str18rightStyles[2]);
			GUI.Label(guiRes.rects[23], "0", CommonText.str18rightStyles[2]);
			GUI.Button(guiRes.rects[75], "进入", CommonStyle.buttonGrayStyle2);
			return;
		}
		// Each card part is placed at the anchor's x plus the drag offset, plus that part's
		// distance from the anchor in the layout template (rects[34] for the centre card).
		float num = fStartX + guiRes.rects[34].x;
		// Locked homelands show lock artwork and a name in style 9; open ones show their icon,
		// which is skipped when it lies outside the loaded range and is still null.
		if (!homeLands[iMiddle].isOpen)
		{
			GUI.DrawTexture(new Rect(num + (guiRes.rects[11].x - guiRes.rects[34].x), guiRes.rects[11].y, guiRes.rects[11].width, guiRes.rects[11].height), guiRes.images[11]);
			GUI.DrawTexture(new Rect(num + (guiRes.rects[61].x - guiRes.rects[34].x), guiRes.rects[61].y, guiRes.rects[61].width, guiRes.rects[61].height), guiRes.images[61]);
			GUI.Label(new Rect(num + (guiRes.rects[17].x - guiRes.rects[34].x), guiRes.rects[17].y, guiRes.rects[17].width, guiRes.rects[17].height), homeLands[iMiddle].strName, CommonText.str18middleStyles[9]);
		}
		else
		{
			if (homeLands[iMiddle].icon != null)
			{
				GUI.DrawTexture(new Rect(num + (guiRes.rects[11].x - guiRes.rects[34].x), guiRes.rects[11].y, guiRes.rects[11].width, guiRes.rects[11].height), homeLands[iMiddle].icon);
			}
			GUI.DrawTexture(new Rect(num + (guiRes.rects[18].x - guiRes.rects[34].x), guiRes.rects[18].y, guiRes.rects[18].width, guiRes.rects[18].height), guiRes.images[18]);
			GUI.Label(new Rect(num + (guiRes.rects[17].x - guiRes.rects[34].x), guiRes.rects[17].y, guiRes.rects[17].width, guiRes.rects[17].height), homeLands[iMiddle].strName, CommonText.str18middleStyles[2]);
		}
		GUI.DrawTexture(new Rect(num + (guiRes.rects[12].x - guiRes.rects[34].x), guiRes.rects[12].y, guiRes.rects[12].width, guiRes.rects[12].height), guiRes.images[12]);
		GUI.DrawTexture(new Rect(num + (guiRes.rects[57].x - guiRes.rects[34].x), guiRes.rects[57].y, guiRes.rects[57].width, guiRes.rects[57].height), guiRes.images[57]);
		GUI.DrawTexture(new Rect(num + (guiRes.rects[63].x - guiRes.rects[34].x), guiRes.rects[63].y, guiRes.rects[63].width, guiRes.rects[63].height), guiRes.images[63]);
		// Cards to the left go from iMiddle-1 down to 0, each one slot width (rects[37]) further
		// left, drawn with the left template anchored at rects[37].
		num -= guiRes.rects[37].width;
		for (int num2 = iMiddle - 1; num2 >= 0; num2--)
		{
			if (!homeLands[num2].isOpen)
			{
				GUI.DrawTexture(new Rect(num + (guiRes.rects[9].x - guiRes.rects[37].x), guiRes.rects[9].y, guiRes.rects[9].width, guiRes.rects[9].height), guiRes.images[11]);
				GUI.DrawTexture(new Rect(num + (guiRes.rects[19].x - guiRes.rects[37].x), guiRes.rects[19].y, guiRes.rects[19].width, guiRes.rects[19].height), guiRes.images[61]);
				GUI.Label(new Rect(num + (guiRes.rects[30].x - guiRes.rects[37].x), guiRes.rects[30].y, guiRes.rects[30].width, guiRes.rects[30].height), homeLands[num2].strName, CommonText.str18middleStyles[9]);
			}
			else
			{
				if (homeLands[num2].icon != null)
				{
					GUI.DrawTexture(new Rect(num + (guiRes.rects[9].x - guiRes.rects[37].x), guiRes.rects[9].y, guiRes.rects[9].width, guiRes.rects[9].height), homeLands[num2].icon);
				}
				GUI.DrawTexture(new Rect(num + (guiRes.rects[21].x - guiRes.rects[37].x), guiRes.rects[21].y, guiRes.rects[21].width, guiRes.rects[21].height), guiRes.images[18]);
				GUI.Label(new Rect(num + (guiRes.rects[30].x - guiRes.rects[37].x), guiRes.rects[30].y, guiRes.rects[30].width, guiRes.rects[30].height), homeLands[num2].strName, CommonText.str18middleStyles[2]);
			}
			GUI.DrawTexture(new Rect(num + (guiRes.rects[10].x - guiRes.rects[37].x), guiRes.rects[10].y, guiRes.rects[10].width, guiRes.rects[10].height), guiRes.images[12]);
			GUI.DrawTexture(new Rect(num + (guiRes.rects[64].x - guiRes.rects[37].x), guiRes.rects[64].y, guiRes.rects[64].width, guiRes.rects[64].height), guiRes.images[57]);
			GUI.DrawTexture(new Rect(num + (guiRes.rects[65].x - guiRes.rects[37].x), guiRes.rects[65].y, guiRes.rects[65].width, guiRes.rects[65].height), guiRes.images[63]);
			num -= guiRes.rects[37].width;
		}
		// Cards to the right start at the right template anchor (rects[33]) plus the drag offset
		// and step one slot width further right.
		num = fStartX + guiRes.rects[33].x;
		for (int i = iMiddle + 1; i < homeLands.Count; i++)
		{
			if (!homeLands[i].isOpen)
			{
				GUI.DrawTexture(new Rect(num + (guiRes.rects[13].x - guiRes.rects[33].x), guiRes.rects[13].y, guiRes.rects[13].width, guiRes.rects[13].height), guiRes.images[11]);
				GUI.DrawTexture(new Rect(num + (guiRes.rects[31].x - guiRes.rects[33].x), guiRes.rects[31].y, guiRes.rects[31].width, guiRes.rects[31].height), guiRes.images[61]);
				GUI.Label(new Rect(num + (guiRes.rects[48].x - guiRes.rects[33].x), guiRes.rects[48].y, guiRes.rects[48].width, guiRes.rects[48].height), homeLands[i].strName, CommonText.str18middleStyles[9]);
			}
			else
			{
				if (homeLands[i].icon != null)
				{
					GUI.DrawTexture(new Rect(num + (guiRes.rects[13].x - guiRes.rects[33].x), guiRes.rects[13].y, guiRes.rects[13].width, guiRes.rects[13].height), homeLands[i].icon);
				}
				GUI.DrawTexture(new Rect(num + (guiRes.rects[35].x - guiRes.rects[33].x), guiRes.rects[35].y, guiRes.rects[35].width, guiRes.rects[35].height), guiRes.images[18]);
				GUI.Label(new Rect(num + (guiRes.rects[48].x - guiRes.rects[33].x), guiRes.rects[48].y, guiRes.rects[48].width, guiRes.rects[48].height), homeLands[i].strName, CommonText.str18middleStyles[2]);
			}
			GUI.DrawTexture(new Rect(num + (guiRes.rects[14].x - guiRes.rects[33].x), guiRes.rects[14].y, guiRes.rects[14].width, guiRes.rects[14].height), guiRes.images[12]);
			GUI.DrawTexture(new Rect(num + (guiRes.rects[66].x - guiRes.rects[33].x), guiRes.rects[66].y, guiRes.rects[66].width, guiRes.rects[66].height), guiRes.images[57]);
			GUI.DrawTexture(new Rect(num + (guiRes.rects[67].x - guiRes.rects[33].x), guiRes.rects[67].y, guiRes.rects[67].width, guiRes.rects[67].height), guiRes.images[63]);
			num += guiRes.rects[37].width;
		}
		DrawOpenNeed(homeLands[iMiddle]);
		// The toolbar's return value is not stored, so it shows which index is centred without
		// changing iMiddle.
		GUI.Toolbar(toolbarRect, iMiddle, toolbarLabel, toolbarStyle);
	}

	private void DrawOpenNeed(Homeland home)
	{
		// Three states: no data or no cost shows the placeholder; open shows timers and an enter
		// button; locked shows the unlock cost and an open button.
		if (home == null || home.buyNeed == null)
		{
			GUI.DrawTexture(guiRes.rects[2], guiRes.images[2]);
			GUI.DrawTexture(guiRes.rects[3], guiRes.images[3]);
			GUI.DrawTexture(guiRes.rects[20], guiRes.images[2]);
			GUI.DrawTexture(guiRes.rects[22], guiRes.images[22]);
			GUI.DrawTexture(guiRes.rects[24], guiRes.images[24]);
			GUI.DrawTexture(guiRes.rects[27], guiRes.images[24]);
			GUI.DrawTexture(guiRes.rects[36], guiRes.images[24]);
			GUI.Label(guiRes.rects[70], "道具：", CommonText.str18leftStyles[14]);
			GUI.Label(guiRes.rects[7], "0", CommonText.str18rightStyles[2]);
			GUI.Label(guiRes.rects[23], "0", CommonText.str18rightStyles[2]);
			GUI.Button(guiRes.rects[75], "进入", CommonStyle.buttonGrayStyle2);
		}
		else if (home.isOpen)
		{
			GUI.DrawTexture(guiRes.rects[96], guiRes.images[2]);
			GUI.Label(guiRes.rects[93], "作物成熟时间：", CommonText.str16leftStyles[14]);
			// -1 means nothing planted, exactly 0 means ready, and any other value is shown as the
			// remaining seconds, cut to a whole number.
			if (home.fCropSurTime == -1f)
			{
				GUI.Label(guiRes.rects[94], "无种植", CommonText.str16rightStyles[2]);
			}
			else if (home.fCropSurTime == 0f)
			{
				GUI.Label(guiRes.rects[94], "已成熟", CommonText.str16rightStyles[3]);
			}
			else
			{
				GUI.Label(guiRes.rects[94], Utils.TimeFormate((int)home.fCropSurTime, true), CommonText.str16rightStyles[2]);
			}
			GUI.DrawTexture(guiRes.rects[39], guiRes.images[2]);
			GUI.Label(guiRes.rects[41], "鱼塘可钓时间：", CommonText.str16leftStyles[14]);
			if (home.fFishSurTime == -1f)
			{
				GUI.Label(guiRes.rects[42], "无养殖", CommonText.str16rightStyles[2]);
			}
			else if (home.fFishSurTime == 0f)
			{
				GUI.Label(guiRes.rects[42], "可钓", CommonText.str16rightStyles[3]);
			}
			else
			{
				GUI.Label(guiRes.rects[42], Utils.TimeFormate((int)home.fFishSurTime, true), CommonText.str16rightStyles[2]);
			}
			// Both labels send event 1; only the wording and style differ between a friend's
			// homeland and someone else's.
			if (isFriend)
			{
				if (GUI.Button(guiRes.rects[75], "进入", CommonStyle.buttonGreenStyle2))
				{
					GUIEvent(1);
				}
			}
			else if (GUI.Button(guiRes.rects[75], "潜入", CommonStyle.buttonStyle2))
			{
				GUIEvent(1);
			}
			return;
		}
		GUI.DrawTexture(guiRes.rects[2], guiRes.images[2]);
		GUI.DrawTexture(guiRes.rects[3], guiRes.images[3]);
		GUI.DrawTexture(guiRes.rects[20], guiRes.images[2]);
		GUI.DrawTexture(guiRes.rects[24], guiRes.images[24]);
		GUI.DrawTexture(guiRes.rects[27], guiRes.images[24]);
		GUI.DrawTexture(guiRes.rects[36], guiRes.images[24]);
		GUI.Label(guiRes.rects[70], "道具：", CommonText.str18leftStyles[14]);
		// The currency icon for the ingot cost depends on IsGoldenIngot; text colours come from
		// colour indexes in the cost data.
		if (home.buyNeed.IsGoldenIngot)
		{
			GUI.DrawTexture(guiRes.rects[22], guiRes.images[22]);
		}
		else
		{
			GUI.DrawTexture(guiRes.rects[22], guiRes.images[38]);
		}
		GUI.Label(guiRes.rects[7], "" + home.buyNeed.iMoney, CommonText.str18rightStyles[home.buyNeed.iMoneyColor]);
		GUI.Label(guiRes.rects[23], "" + home.buyNeed.Ingot, CommonText.str18rightStyles[home.buyNeed.iIngotColor]);
		if (home.buyNeed.props != null)
		{
			// At most three required props are shown, matching the three icon/number rect slots
			// set up in Init.
			for (int i = 0; i < home.buyNeed.props.Length && i < 3; i++)
			{
				if (home.buyNeed.props[i] != null)
				{
					if (home.buyNeed.props[i].icon != null)
					{
						GUI.DrawTexture(upPropIconRect[i], home.buyNeed.props[i].icon);
					}
					GUI.Label(upPropNumberRect[i], "" + home.buyNeed.props[i].iNeedCount, CommonText.str14rightStyles[home.buyNeed.props[i].iColor]);
					// An invisible button over the prop icon remembers its id and sends event 4 to
					// open that prop's info window.
					if (GUI.Button(upPropIconRect[i], string.Empty, GUIStyle.none))
					{
						iSelectedPropsId = home.buyNeed.props[i].iProp;
						GUIEvent(4);
					}
				}
			}
		}
		// When the cost is not met, a gray button is drawn whose click is ignored.
		if (home.buyNeed.isSatisfy)
		{
			if (GUI.Button(guiRes.rects[75], "开启", CommonStyle.buttonStyle2))
			{
				GUIEvent(2);
			}
		}
		else
		{
			GUI.Button(guiRes.rects[75], "开启", CommonStyle.buttonGrayStyle2);
		}
	}

	public int CurrentClickButton()
	{
		return -1;
	}

	public void DrawHintBox(Rect targetposition, bool showme, HintType type)
	{
	}

	public GuiData GetGUIData()
	{
		return guiData;
	}

	/// <summary>
	/// currentGUIStatusType is recorded before the focus and input checks, so it changes even when
	/// the event is then dropped.
	/// </summary>
	public void GUIEvent(int eventType)
	{
		Control.guiManager.currentGUIStatusType = eventType;
		if (!guiData.isFocus || !Control.inputManager.GetState())
		{
			return;
		}
		if (eventType <= 100 && isShowDes)
		{
			return;
		}
		switch (eventType)
		{
		case 0:
			Control.guiManager.CloseGUI();
			break;
		// Enter and create use the centred homeland; the iMiddle check guards against the -1 start
		// value.
		case 1:
			if (iMiddle >= 0)
			{
				Control.homelandManager.HandleEnterHomeland(true, iOwer, homeLands[iMiddle].iHomeland, null);
			}
			break;
		case 2:
			if (iMiddle >= 0)
			{
				Control.homelandManager.HandleCreateHomeland(true, homeLands[iMiddle].iHomeland, null);
			}
			break;
		case 4:
			if (iSelectedPropsId > 0)
			{
				Control.guiManager.OpenGUI(new PropsInfoGUI(iSelectedPropsId, false));
			}
			break;
		case 100:
			isShowDes = true;
			break;
		case 101:
			isShowDes = false;
			break;
		}
	}

	public void SetFoucs(bool ok)
	{
		if (guiData != null)
		{
			guiData.isFocus = ok;
		}
	}

	/// <summary>
	/// Loads icons and unlock costs for a window around iMiddle: from iMiddle-2 (at least 0), five
	/// entries, or three entries from 0 when iMiddle is below 2. For example, iMiddle 4 loads 2..6,
	/// while iMiddle -1, 0 or 1 loads 0..2.
	/// </summary>
	private void FirstLoadCrossingsIcons()
	{
		iLoadedFirstIcon = homeLands.Count;
		iLoadedLastIcon = -1;
		int num = iMiddle;
		int num2 = ((num >= 2) ? (num - 2) : 0);
		int num3 = num2 + ((num >= 2) ? 5 : 3);
		if (num2 > iLoadedFirstIcon && num3 < iLoadedLastIcon)
		{
			return;
		}
		if (homeLands.Count > num2)
		{
			// The unlock cost is computed here for entries inside this preload window; other
			// entries get theirs when their icons are loaded during a swipe.
			FacilityNeed.ComputeNeed(ref homeLands[num2].buyNeed, -1);
			// The first entry sets both ends of the range, so that a list with one entry still
			// leaves first and last at 0.
			LoadHomelandIcon(homeLands[num2]);
			iLoadedFirstIcon = num2;
			if (iLoadedLastIcon == -1)
			{
				iLoadedLastIcon = num2;
			}
			for (int i = num2 + 1; i < homeLands.Count && i < num3; i++)
			{
				FacilityNeed.ComputeNeed(ref homeLands[i].buyNeed, -1);
				LoadHomelandIcon(homeLands[i]);
				iLoadedLastIcon = i;
			}
		}
	}

	/// <summary>
	/// Loads a 60×60 icon for the homeland and for each required prop; the cost data must be
	/// computed first, so the props list exists.
	/// </summary>
	private void LoadHomelandIcon(Homeland cro)
	{
		if (cro != null)
		{
			cro.icon = Resource.GetIcon(cro.strIcon, 60, 60, false, false);
			if (cro.buyNeed != null && cro.buyNeed.props != null)
			{
				HouseProp[] props = cro.buyNeed.props;
				foreach (HouseProp houseProp in props)
				{
					houseProp.icon = Resource.GetIcon(houseProp.strIcon, 60, 60, false, false);
				}
			}
		}
	}

	/// <summary>
	/// The homeland icon marks the loaded state; the prop icons are freed only when it was set,
	/// which matches how LoadHomelandIcon loads them together.
	/// </summary>
	private void FreeHomelandIcon(Homeland cro)
	{
		if (cro == null)
		{
			return;
		}
		if (cro.icon != null)
		{
			Resource.FreeIcon(cro.strIcon);
			cro.icon = null;
			if (cro.buyNeed != null && cro.buyNeed.props != null)
			{
				HouseProp[] props = cro.buyNeed.props;
				foreach (HouseProp houseProp in props)
				{
					if (houseProp.icon != null)
					{
						Resource.FreeIcon(houseProp.strIcon);
						houseProp.icon = null;
					}
				}
			}
		}
	}

	private void FreeIcons()
	{
		if (homeLands == null || homeLands.Count < 1)
		{
			return;
		}
		foreach (Homeland homeLand in homeLands)
		{
			FreeHomelandIcon(homeLand);
		}
	}

	/// <summary>
	/// For the player's own homelands, the manager's cached list is used directly (treated as
	/// friend and self); otherwise the list is requested from the manager, and the window shows the
	/// placeholder until data arrives.
	/// </summary>
	private void InitHomelandInfo()
	{
		if (iOwer == (int)PlayerManager.player.id && Control.homelandManager.HadGetAllHomelandInfo)
		{
			SetHomelandInfo(Control.homelandManager.Homelands, true, true);
		}
		else
		{
			Control.homelandManager.HandleGetHomelandInfo(true, iOwer, null);
		}
	}

	/// <summary>
	/// Stores the list and lays out the toolbar. For self, elapsed time since Close is taken off
	/// each timer set on an open homeland. The time difference is divided by 1000 first, so 90000
	/// elapsed takes a timer of 120 down to 30, and the result is floored at 0.
	/// </summary>
	public void SetHomelandInfo(List<Homeland> lands, bool friend, bool self)
	{
		homeLands = lands;
		isFriend = friend;
		if (homeLands == null)
		{
			return;
		}
		if (self)
		{
			foreach (Homeland homeLand in homeLands)
			{
				if (homeLand.isOpen)
				{
					if (homeLand.fCropSurTime != -1f)
					{
						homeLand.fCropSurTime -= (Utils.GetMatchTime() - homeLand.cropRecordTime) / 1000;
						if (homeLand.fCropSurTime <= 0f)
						{
							homeLand.fCropSurTime = 0f;
						}
					}
					if (homeLand.fFishSurTime != -1f)
					{
						homeLand.fFishSurTime -= (Utils.GetMatchTime() - homeLand.fishRecordTime) / 1000;
						if (homeLand.fFishSurTime <= 0f)
						{
							homeLand.fFishSurTime = 0f;
						}
					}
				}
			}
		}
		toolbarLabel = new string[homeLands.Count];
		// Centres the toolbar: with a label width of 40 and 5 homelands it is 200 wide, starting
		// at half the screen width minus 100.
		toolbarRect = new Rect((float)(Screen.width / 2) - guiRes.rects[4].width * (float)toolbarLabel.Length / 2f, guiRes.rects[4].y, guiRes.rects[4].width * (float)toolbarLabel.Length, guiRes.rects[4].height);
		// Runs before iMiddle is raised from -1 to 0; with -1 the window still starts at index 0
		// and covers 0..2.
		FirstLoadCrossingsIcons();
		if (iMiddle < 0)
		{
			iMiddle = 0;
		}
	}
}
